/*
 * Parses a list of gacha entries into GachaData objects and prints them. On OK replies,
 * DeserializeResponse requires the gacha_list key. It parses each element with
 * GachaData.DeserializeResponse and keeps only those that succeed. OutputText prints the kept
 * list, and SetTestData sends a three-entry sample through the same parse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ガチャ一覧取得レスポンス
/// </summary>
public class GachaListResponse : APIResponse
{
   //-------------------------------------------------------
   //	constructor / destructor
   //-------------------------------------------------------
   #region CONSTRUCTOR

	public GachaListResponse() {}

   #endregion

   //-------------------------------------------------------
   //	public
   //-------------------------------------------------------
	#region PUBLIC
	/// ガチャ情報リスト
	protected List<GachaData> gachaList = new List<GachaData>();
	/// <summary>
	/// Each OK parse assigns a new list, so a reference taken earlier keeps the old entries.
	/// </summary>
	public List<GachaData> GachaList {get {return this.gachaList;}}

    // Jsonデータからオブジェクトへの変換
    public override bool DeserializeResponse(Dictionary<string, object> dic)
   {
	   bool result = base.DeserializeResponse(dic);
		if(result == false) {
			return result;
		}
		// NG returns before the list is reset, so the previous entries remain.
		if(this.ResultCode == APIResultCode.NG) {
			return true;
		}
		
		// ガチャ情報リスト
		this.gachaList = new List<GachaData>();
		// A missing key fails the parse. A value that is not a list only yields an empty list, and
		// the method still returns true.
		if( dic.ContainsKey("gacha_list") ) {
			IList listJson = dic["gacha_list"] as IList;
			if(listJson != null) {
				foreach ( object json in listJson ) {
					GachaData info = new GachaData();
					// Elements that fail to parse are skipped without failing the whole reply; a
					// non-dictionary element reaches GachaData as null and is rejected there. For
					// example, three elements with one bad one give two entries and true.
					if(info.DeserializeResponse(json as Dictionary<string, object>)) {
						this.gachaList.Add(info);
					}
				}
			}
		} else {
			result = false;
		}
		return result;
	}

    // 出力データの変換
    public override string OutputText()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendLine(string.Format("{0}[", GetType().Name));
        strBuilder.AppendLine(base.OutputText());
        if(this.ResultCode == APIResultCode.OK) {
            // Each entry prints on its own line as {gacha_id:..,...,banner_id:..} between
            // gacha_list:[ and ].
            strBuilder.AppendLine(string.Format("{0}:[", "gacha_list"));
            foreach(GachaData work in this.GachaList) {
                strBuilder.Append("{");
                strBuilder.Append(string.Format("{0}:{1},", "gacha_id", work.GachaID));
                strBuilder.Append(string.Format("{0}:{1},", "name", work.Name));
                strBuilder.Append(string.Format("{0}:{1},", "gacha_type", work.GachaType));
                strBuilder.Append(string.Format("{0}:{1},", "cost_type", work.CostType));
                strBuilder.Append(string.Format("{0}:{1},", "cost_num", work.CostNum));
                strBuilder.Append(string.Format("{0}:{1},", "lottery_count", work.LotteryCount));
                strBuilder.Append(string.Format("{0}:{1}", "banner_id", work.BannerID));
                strBuilder.AppendLine("}");
            }
            // No newline is added here, so the list's ] and the outer closing bracket appear
            // together as ]].
            strBuilder.Append("]");
        }
        strBuilder.AppendLine("]");
        return strBuilder.ToString();
    }

    // テスト用データの作成
    public override bool SetTestData()
    {
        base.SetTestData();

 		// The sample holds three entries; the parse keeps all three if each passes GachaData's
 		// field checks.
 		Dictionary<string, object> dic = new Dictionary<string, object>();
 		dic.Add("result", 0 );
 		dic.Add("error_cd", string.Empty );
		
		// ガチャ情報リスト
		dic.Add("gacha_list", new List<object>{
			new Dictionary<string, object>{
				{"gacha_id",		1},
				{"name",			"フレンドガチャ"},
				{"gacha_type",		(int)GachaType.Unit},
				{"cost_type",		(int)GachaCostType.topaz},
				{"cost_num",		200},
				{"lottery_count",	1},
				{"banner_id",		"banner/gacha/1"}
			},
			new Dictionary<string, object>{
				{"gacha_id",		3},
				{"name",			"課金レアガチャ"},
				{"gacha_type",		(int)GachaType.Big},
				{"cost_type",		(int)GachaCostType.dia},
				{"cost_num",		5},
				{"lottery_count",	1},
				{"banner_id",		"banner/gacha/2"}
			},
			new Dictionary<string, object>{
				{"gacha_id",		6},
				{"name",			"クリスマス10連ガチャ"},
				{"gacha_type",		(int)GachaType.Big},
				{"cost_type",		(int)GachaCostType.dia},
				{"cost_num",		50},
				{"lottery_count",	10},
				{"banner_id",		"banner/gacha/3"}
			}
		});
 		return DeserializeResponse(dic);
 	}

   #endregion
}
