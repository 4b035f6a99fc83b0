/*
 * Reads a list of presents into PresentData objects and exposes them together with their count.
 * DeserializeResponse rebuilds the list from the "present_list" array after the base class
 * succeeds and the result is not NG. OutputText prints the count and each entry for development.
 * SetTestData builds a one-entry mock and passes it through DeserializeResponse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;



/// <summary>
/// Present get list response.
/// </summary>
public class PresentListResponse : APIResponse
{
	#region Member
	/// <summary>プレゼントリスト</summary>
	protected List<PresentData> presentList = new List<PresentData>();
	
	#endregion Member
	#region Constructor
	#endregion Constructor
	
	
	
	#region Propety
	/// <summary>プレゼントリスト</summary>
	public List<PresentData> PresentList
	{
		get { return presentList; }
	}

	/// <summary>プレゼント数</summary>
	public int PresentCount
	{
		// The count comes from the parsed list, not from the "present_num" value in the response,
		// which DeserializeResponse never reads.
		get { return presentList.Count; }
	}

	#endregion Property
	
	
	
	#region MethodPublic
	/// <summary>
	/// シリアライズ用メソッド
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		bool _result = base.DeserializeResponse(dic);
		if (!_result) return _result;
		if (ResultCode == APIResultCode.NG)
		{
			return true;			
		}
		
		// Unlike MissionListResponse, a missing or non-list "present_list" still returns true with
		// an empty list. Entries that PresentData rejects are skipped rather than failing the
		// parse.
		this.presentList = new List<PresentData>();
		
		if (dic.ContainsKey("present_list"))
		{
			IList _list = dic["present_list"] as IList;
			if (_list != null)
			{
				foreach (var item in _list)
				{
					PresentData _data = new PresentData();
					if (_data.DeserializeResponse(item as Dictionary<string, object>))
					{
						this.presentList.Add(_data);
					}
				}	
			}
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
			// present_num is printed from PresentCount, so it counts only the entries that parsed.
			_builder.AppendLine(string.Format("{0}:{1}", "present_num", this.PresentCount));

			_builder.AppendLine(string.Format("{0}:[", "present_list"));
			
			foreach(PresentData data in this.PresentList)
			{
				_builder.Append("{");
				
				_builder.Append(string.Format("{0}:{1},", "present_id", data.PresentID));
				_builder.Append(string.Format("{0}:{1},", "title", data.Title));
				_builder.Append(string.Format("{0}:{1},", "comment", data.Comment));
				_builder.Append(string.Format("{0}:{1},", "type", Enum.GetName(typeof(PresentTypes), data.PresentType)));
				_builder.Append(string.Format("{0}:{1},", "id", data.UnitID));
				_builder.Append(string.Format("{0}:{1},", "num", data.Num));
				// PresentDate is a nullable DateTime, so an absent date prints as empty text.
				_builder.Append(string.Format("{0}:{1}", "date", data.PresentDate));
				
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
		json.Add("present_num", 1);
		
		#region present_list		
		
		string presentListName = "present_list";
		
		List<object> presentList = new List<object>();
		
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("present_id",  1);
		data.Add("title",  "ログイン５日目達成");
		data.Add("comment",  "ログイン日数が５日になりました。\nダイヤを１個プレゼント");
		data.Add("type",  2);
		data.Add("id",  0);
		data.Add("num",  1);
		// The date is the current local time formatted by the current culture.
		// JsonConverter.TryParseTime must accept that text, or PresentData rejects the entry and
		// the mock list ends up empty.
		data.Add("date",  System.DateTime.Now.ToString());

		presentList.Add(data);
		
		json.Add(presentListName, presentList);

		#endregion


		return this.DeserializeResponse(json);
	}
	
	//モックここまで
	#endregion MethodPublic
	
	
	
	#region MethodPrivate
	#endregion MethodPrivate
}
