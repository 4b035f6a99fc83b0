/*
 * Turns a dictionary-shaped API response into a list of MissionData objects, and for development
 * can also print that list as text or fill itself from a built-in mock. DeserializeResponse first
 * lets the base class read the common fields. Then, only when ResultCode is not NG, it rebuilds
 * the list from the "mission_list" array. SetTestData builds a dictionary of three missions and
 * routes it through DeserializeResponse, so the mock passes the same checks as live data.
 * OutputText reads the resulting list back out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class MissionListResponse : APIResponse
{
	#region Member
	/// <summary>ミッションリスト</summary>
	protected List<MissionData> missionList = new List<MissionData>();
	
	#endregion Member
	#region Constructor
	#endregion Constructor
	
	
	
	#region Propety
	/// <summary>ミッションリスト</summary>
	public List<MissionData> MissionList
	{
		get { return missionList; }
	}
	#endregion Property
	
	
	
	#region MethodPublic
	/// <summary>
	/// シリアライズ用メソッド
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		bool _result = base.DeserializeResponse(dic);
		// A failed base parse is returned as is, before the list is touched.
		if (!_result) return _result;
		// An NG response counts as a successful parse: the method returns true and missionList
		// keeps whatever it held before.
		if (ResultCode == APIResultCode.NG)
		{
			return true;			
		}
		
		this.missionList = new List<MissionData>();
		
		if (dic.ContainsKey("mission_list"))
		{
			// If "mission_list" exists but is not a list, _result stays true and the list is left
			// empty.
			IList _list = dic["mission_list"] as IList;
			if (_list != null)
			{
				foreach (var item in _list)
				{
					MissionData _data = new MissionData();
					// Each element must be a dictionary that MissionData accepts. Entries already
					// added stay in the list when a later one fails, so a false return can come
					// with a partial list.
					if (_data.DeserializeResponse(item as Dictionary<string, object>))
					{
						this.missionList.Add(_data);
					}
					else
					{
						_result = false;
						break;
					}
				}	
			}
		}
		else
		{
			// A missing key is a failure, unlike an empty array, which succeeds with zero
			// missions.
			_result = false;
		}
		
		return _result;
	}
	
	/// <summary>
	/// Pythonリクエスト用のテキストを出力
	/// APIの開発に使用。
	/// テキストを出力する。
	/// </summary>
	/// <returns>The text.</returns>
	public override string OutputText()
	{
		StringBuilder _builder = new StringBuilder();
		_builder.AppendLine(string.Format("{0}[", this.GetType().Name));
		_builder.AppendLine(base.OutputText());
		
		if(this.ResultCode == APIResultCode.OK)
		{
			_builder.AppendLine(string.Format("{0}:[", "mission_list"));

			foreach(MissionData data in this.MissionList)
			{
				_builder.Append("{");
				
				_builder.Append(string.Format("{0}:{1},", "mission_id", data.MissionID));
				// Enum.GetName returns null for a value with no named member, and string.Format
				// writes that as empty text.
				_builder.Append(string.Format("{0}:{1},", "mission_type", Enum.GetName(typeof(MissionTypes), data.MissionType)));
				_builder.Append(string.Format("{0}:{1},", "count", data.Count));
				_builder.Append(string.Format("{0}:{1},", "status", Enum.GetName(typeof(MissionStatusTypes), data.Status)));

				_builder.AppendLine("}");
			}
			
			_builder.Append("]");
		}
		_builder.AppendLine("]");
		
		return _builder.ToString();
	}
	
	/// <summary>
	/// テストデータ設定
	/// APIの開発に使用。
	/// 擬似データを設定する。
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();

		Dictionary<string,object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		
		#region missionList		

		string missionListName = "mission_list";
		
		List<object> missionList = new List<object>();

		Dictionary<string,object> data1 = new Dictionary<string, object>();
		data1.Add("mission_id",  1);
		data1.Add("mission_type",  0);
		data1.Add("count",  0);
		data1.Add("status",  0);
		missionList.Add(data1);

		Dictionary<string,object> data2 = new Dictionary<string, object>();
		data2.Add("mission_id",  2);
		data2.Add("mission_type",  2);
		data2.Add("count",  0);
		data2.Add("status",  0);
		missionList.Add(data2);

		Dictionary<string,object> data3 = new Dictionary<string, object>();
		data3.Add("mission_id",  3);
		data3.Add("mission_type",  3);
		data3.Add("count",  0);
		data3.Add("status",  1);
		missionList.Add(data3);
		
		json.Add(missionListName, missionList);
		#endregion
		
		return this.DeserializeResponse(json);
	}
	
	//モックここまで
	#endregion MethodPublic
	
	
	
	#region MethodPrivate
	#endregion MethodPrivate
}
