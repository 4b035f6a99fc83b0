/*
 * Holds one gacha entry read from a server dictionary. DeserializeResponse fills the fields in a
 * fixed order and returns false at the first key it cannot read. The seven-argument constructor
 * and GachaDataCopy set the same fields directly, and IsDiaGacha derives a flag from costType.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャ情報
/// </summary>
public class GachaData
{
	//-------------------------------------------------------
	//	constructor / destructor
	//-------------------------------------------------------

	/// <summary>
	/// Initializes a new instance of the <see cref="GachaData"/> class.
	/// </summary>
	public GachaData() {}

	/// <summary>
	/// Initializes a new instance of the <see cref="GachaData"/> class.
	/// </summary>
	/// <param name='gachaId'>ガチャID</param>
	/// <param name='name'>ガチャ名</param>
	/// <param name='gachaType'>ガチャ排出率タイプ</param>
	/// <param name='costType'>コストタイプ</param>
	/// <param name='costNum'>コスト量</param>
	/// <param name='lotteryCount'>くじ引き回数</param>
	/// <param name='bannerID'>バナーID</param>
    public GachaData(int gachaId, string name, int gachaType, int costType, int costNum, int lotteryCount, string bannerID)
    {
        // The values are stored as given, with none of the checks that DeserializeResponse
        // applies.
        this.gachaID = gachaId;
        this.name = name;
        this.gachaType = gachaType;
        this.costType = costType;
        this.costNum = costNum;
        this.lotteryCount = lotteryCount;
        this.bannerID = bannerID;
    }

	//-------------------------------------------------------
	//	Members
	//-------------------------------------------------------
	#region MEMBER
	protected int gachaID;
	public int GachaID {get{ return this.gachaID;}}

	protected string name;
	public string Name {get{ return this.name;}}

	protected int gachaType;
	/// <summary>
	/// Held as a raw int; callers compare it against casts of the GachaType enum.
	/// </summary>
	public int GachaType {get{ return gachaType;}}

	protected int costType;
	public int CostType {get{ return this.costType;}}

	protected int costNum;
	public int CostNum {get{ return this.costNum;}}

	protected int lotteryCount;
	public int LotteryCount {get{ return this.lotteryCount;}}

	protected string bannerID;
	public string BannerID {get{ return bannerID;}}

	/// <summary>
	/// True only when costType equals (int)GachaCostType.dia; for example, an entry built with
	/// (int)GachaCostType.topaz gives false.
	/// </summary>
	public bool IsDiaGacha {get { return this.costType == (int)GachaCostType.dia; }}
	#endregion

	//-------------------------------------------------------
	//	public
	//-------------------------------------------------------
	#region PUBLIC

	/// <summary>
	/// サーバーから受け取ったディクショナリからデシリアライズし、自身に値をセット
	/// </summary>
	/// <returns><c>true</c>, if response was deserialized, <c>false</c> otherwise.</returns>
	/// <param name='dic'>Dic.</param>
	public bool DeserializeResponse(Dictionary<string, object> dic) {
		// A null dictionary, such as a non-dictionary list element passed through an as cast, is
		// rejected before any field changes.
		if(dic == null) {
			return false;
		}

		// Fields are overwritten one by one. If name fails, gachaID already holds the new value
		// and the later fields keep their old ones.
		if(JsonConverter.TryParseInt(dic, "gacha_id", out this.gachaID) == false) {
			return false;
		}
	   	if(JsonConverter.TryParseString(dic, "name", out this.name) == false) {
	   		return false;
	   	}
	   	if(JsonConverter.TryParseInt(dic, "gacha_type", out this.gachaType) == false) {
	   		return false;
	   	}
		if(JsonConverter.TryParseInt(dic, "cost_type", out this.costType) == false) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "cost_num", out this.costNum) == false) {
			return false;
		}
		if(JsonConverter.TryParseInt(dic, "lottery_count", out this.lotteryCount) == false) {
			return false;
		}
      // banner_id is the last required field; true is returned only when all seven keys have been
      // read.
      if(JsonConverter.TryParseString(dic, "banner_id", out this.bannerID) == false) {
          return false;
      }
		return true;
	}

   /// <summary>
   /// 新しいインスタンスのコピーの作成
   /// </summary>
   public GachaData GachaDataCopy()
   {
		// The copy is a new instance with the same field values; the two string fields share the
		// same immutable string instances.
		return new GachaData(
			this.gachaID,
			this.Name,
			this.gachaType,
			this.CostType,
			this.CostNum,
			this.LotteryCount,
         this.BannerID
		);
   }
	#endregion
}
