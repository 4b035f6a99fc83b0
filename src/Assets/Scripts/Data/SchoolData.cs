using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A school with its quests in parse order. questList starts empty rather than null on the default
/// constructor.
/// </summary>
[System.Serializable]
public class SchoolData
{
	protected int index;
	protected int schoolID;
	protected bool isRelease;
	protected List<QuestData> questList = new List<QuestData>();
	protected Entity_SchoolMaster.Param schoolMasterData;

	/// <summary>
	/// Initializes a new instance of the <see cref="SchoolData"/> class.
	/// </summary>
	public SchoolData()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SchoolData"/> class.
	/// </summary>
	/// <param name="index">1until,2until,3...index.</param>
	/// <param name="schoolId">School id.</param>
	/// <param name="isRelease">If set to <c>true</c> is release.</param>
	/// <param name="questList">Quest list.</param>
	/// <param name="schoolMaster">School master.</param>
	public SchoolData (int index,int schoolId, bool isRelease, List<QuestData> questList, Entity_SchoolMaster.Param schoolMaster)
	{
		this.index = index;
		this.schoolID = schoolId;
		this.isRelease = isRelease;
		// The list is stored by reference, so later changes through the caller's list show up
		// here.
		this.questList = questList;
		this.schoolMasterData = schoolMaster;
	}	
		
	/// <summary>
	/// Gets the index.
	/// </summary>
	/// <value>1until,2until,3...index.</value>
	public int Index
	{
		get { return this.index; }
	}

	/// <summary>
	/// Gets the school I.
	/// </summary>
	/// <value>The school I.</value>
	public int SchoolID
	{
		get { return this.schoolID; }
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="SchoolData"/> is release.
	/// </summary>
	/// <value><c>true</c> if is release; otherwise, <c>false</c>.</value>
	public bool IsRelease
	{
		get { return this.isRelease; }
	}

	/// <summary>
	/// Gets the quest list.
	/// </summary>
	/// <value>The quest list.</value>
	public List<QuestData> QuestList
	{
		get { return this.questList; }
	}

	/// <summary>
	/// school master entity
	/// </summary>
	public Entity_SchoolMaster.Param SchoolMasterData
	{
		get { return this.schoolMasterData; }
	}

	/// <summary>
	/// json形式の文字列からデータを取得する
	/// </summary>
	/// <param name="dic">セットアップする情報.</param>
	/// <param name="index">1until,2until,3...index.</param>
	/// <returns><c>true</c>, if deserialize response was set up, <c>false</c> otherwise.</returns>
	public virtual bool DeserializeResponse( Dictionary<string, object> dic, int index )
	{
		if ( dic == null ) {
			return false;
		}

		// index is set before validation, so it changes even when the parse fails.
		this.index = index;
		if ( !JsonConverter.TryParseInt( dic, "school_id", out this.schoolID ) )  { return false; }
		if ( !JsonConverter.TryParseBool( dic, "release_flag", out this.isRelease ) )  { return false; }

		bool questDataSetUpResult = true;
		// The list is rebuilt on every call, so earlier quests are discarded even if parsing fails
		// below.
		this.questList = new List<QuestData>();
		if ( dic.ContainsKey( "quest" ) )
		{
			// A quest value that is not a list counts as zero quests and still succeeds. A missing
			// key fails.
			IList questListObject = dic[ "quest" ] as IList;
			if ( questListObject != null )
			{
				int questIndex = 0;
				foreach ( object questObject in questListObject )
				{
					QuestData questData = new QuestData ();
					if ( questData.DeserializeResponse (questObject as Dictionary<string, object> , questIndex) )
					{
						this.questList.Add( questData );
						// questIndex advances only on success, and the loop stops at the first
						// failure, so kept quests are numbered 0, 1, 2 in list order.
						questIndex++;
					}
					else
					{
						questDataSetUpResult = false;
						// Quests parsed before the failure stay in questList even though the
						// method returns false.
						break;
					}
				}
			}
		}
		else
		{
			questDataSetUpResult = false;
		}
			
		return questDataSetUpResult;
	}

	/// <summary>
	/// school data copy
	/// </summary>
	/// <returns>The data copy.</returns>
	public SchoolData SchoolDataCopy() 
	{ 
	    // 学校
		Entity_SchoolMaster.Param schoolMaster = Singleton<DataManager>.Instance.GetSchoolValueOfId (SchoolID);
		// Without a master entry the whole school copy is abandoned, not just its quests.
		if (schoolMaster == null){
			return null;
		}

		//クエスト一覧
		List<QuestData> nextQuests = new List<QuestData>();
		// Quests without a master entry are dropped. The copy can therefore hold fewer quests than
		// this school, with gaps in their original indexes.
		foreach (QuestData quest in this.questList)
		{
			QuestData nextQuest = quest.QuestDataCopy();
			if (nextQuest != null){
				nextQuests.Add(nextQuest);
			}
		}	

		// 学校一覧
		SchoolData nextSchool = new SchoolData(index,SchoolID,isRelease, nextQuests, schoolMaster);

		// 学校
		return nextSchool;

	}
			
	/// <summary>
	/// update school isRelease
	/// </summary>
	/// <param name="isRelease"></param>
	public void UpdateIsRelease(bool isRelease)
	{
		this.isRelease = isRelease;        
	}

	/// <summary>
	/// 1until,2until,3...index
	/// </summary>
	/// <returns>The by index.</returns>
	/// <param name="x">First school.</param>
	/// <param name="y">Second school.</param>
	public static int CompareByIndex(SchoolData x, SchoolData y)
	{
		if (x == null && y == null) {
			return 0;
		}
		if (x == null) {
			return -1;
		}
		if (y == null) {
			return 1;
		}

		// Same ordering as QuestData.CompareByIndex: null first, then descending Index, with ties
		// broken by ascending SchoolID.
		int resultCompare = y.Index.CompareTo(x.Index);
		if (resultCompare == 0) {

			return x.SchoolID.CompareTo (y.SchoolID);
		}

		return resultCompare;  
	}

	/// <summary>
	/// AllQuestClear
	/// </summary>
	/// <value><c>true</c> if all quest clear; otherwise, <c>false</c>.</value>
	public bool AllQuestClear() 
	{ 
		if (this.questList == null) {
			return true;
		}
		// True for an empty list as well as a null one. Example: a school with no quests counts as
		// all cleared.
		return !this.questList.Exists(x=>x.IsClear == false);  
	}
}
