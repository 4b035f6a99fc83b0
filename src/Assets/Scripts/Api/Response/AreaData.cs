using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エリアデータ (quest_list の各エリア)
/// </summary>
[System.Serializable]
public class AreaData
{
	protected int index;
	protected int areaID;
	protected bool isRelease;
	/// <summary>
	/// Starts as an empty list so a default-constructed area has no schools instead of null. The
	/// full constructor may still store null.
	/// </summary>
	protected List<SchoolData> schoolList = new List<SchoolData>();
	protected Entity_AreaMaster.Param masterData;

	/// <summary>
	/// Initializes a new instance of the <see cref="AreaData"/> class.
	/// </summary>
	public AreaData()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="AreaData"/> class.
	/// </summary>
	/// <param name="index">1until,2until,3...index.</param>
	/// <param name="areaId">Area id.</param>
	/// <param name="isRelease">If set to <c>true</c> is release.</param>
	/// <param name="schoolList">School list.</param>
	/// <param name="areaMaster">Area master.</param>
	public AreaData(int index, int areaId, bool isRelease, List<SchoolData> schoolList, Entity_AreaMaster.Param areaMaster)
	{
		this.index = index;
		this.areaID = areaId;
		this.isRelease = isRelease;
		// The given list is kept by reference, not copied. AreaDataCopy builds a fresh list before
		// calling this.
		this.schoolList = schoolList;
		this.masterData = areaMaster;
	}

	/// <summary>
	/// エリアID
	/// </summary>
	public int AreaID
	{
		get { return this.areaID; }
	}

	/// <summary>
	/// エリア開放フラグ(true:解放,false:未解放)
	/// </summary>
	public bool IsRelease
	{
		get { return this.isRelease; }
	}

	/// <summary>
	/// 校舎一覧
	/// </summary>
	public List<SchoolData> SchoolList
	{
		get { return this.schoolList; }
	}

	/// <summary>
	/// area master entity
	/// </summary>
	public Entity_AreaMaster.Param MasterData
	{
		get { return this.masterData; }
	}

	/// <summary>
	/// json形式の文字列からデータを取得する
	/// </summary>
	/// <param name="dic">セットアップする情報.</param>
	/// <param name="index">1until,2until,3...index.</param>
	/// <returns><c>true</c>, if deserialize response was set up, <c>false</c> otherwise.</returns>
	public virtual bool DeserializeResponse(Dictionary<string, object> dic, int index)
	{
		if (dic == null) {
			return false;
		}

		// Fields are written as they are parsed, so a failed parse leaves this area partly
		// overwritten.
		this.index = index;
		if (!JsonConverter.TryParseInt(dic, "area_id", out this.areaID)) { return false; }
		if (!JsonConverter.TryParseBool(dic, "release_flag", out this.isRelease)) { return false; }

		// Reset before the key check so a failed parse never keeps the previous schools.
		this.schoolList = new List<SchoolData>();
		if (!dic.ContainsKey("school"))
		{
			return false;
		}
		IList schoolListObject = dic["school"] as IList;
		// A "school" value that is not a list gives an empty school list and still succeeds. Only
		// a missing key fails.
		if (schoolListObject != null)
		{
			int schoolIndex = 0;
			foreach (object schoolObject in schoolListObject)
			{
				SchoolData schoolData = new SchoolData();
				// The first school that fails aborts the area. Schools parsed before it stay in
				// the list.
				if (!schoolData.DeserializeResponse(schoolObject as Dictionary<string, object>, schoolIndex))
				{
					return false;
				}
				this.schoolList.Add(schoolData);
				schoolIndex++;
			}
		}
		return true;
	}

	/// <summary>
	/// area data copy
	/// </summary>
	/// <returns>The data copy.</returns>
	/// <param name="areaMaster">Area master.</param>
	public AreaData AreaDataCopy(Entity_AreaMaster.Param areaMaster)
	{
		// 校舎一覧
		List<SchoolData> nextSchools = new List<SchoolData>();
		foreach (SchoolData school in this.schoolList)
		{
			SchoolData nextSchool = school.SchoolDataCopy();
			// Schools whose copy is null are dropped, so the copy can hold fewer schools than this
			// area.
			if (nextSchool != null) {
				nextSchools.Add(nextSchool);
			}
		}
		// The master passed in replaces this.masterData in the copy.
		return new AreaData(this.index, this.areaID, this.isRelease, nextSchools, areaMaster);
	}

	/// <summary>
	/// update area isRelease
	/// </summary>
	/// <param name="isRelease"></param>
	public void UpdateIsRelease(bool isRelease)
	{
		this.isRelease = isRelease;
	}

	/// <summary>
	/// AllQuestClear
	/// </summary>
	/// <value><c>true</c> if all quest of all school clear; otherwise, <c>false</c>.</value>
	public bool AllQuestClear()
	{
		// A null list counts as cleared. An empty list is also cleared, since Exists finds
		// nothing.
		if (this.schoolList == null) {
			return true;
		}
		return !this.schoolList.Exists(x => x.AllQuestClear() == false);
	}
}
