/*
 * Handles a reply that has only the base fields: it parses them through the base class, prints
 * them inside a TypeName[...] wrapper, and builds a minimal sample for tests.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// フレンド申請拒否／解消レスポンス
/// </summary>
public class FriendReleaseResponse : APIResponse
{
   //-------------------------------------------------------
   //	constructor / destructor
   //-------------------------------------------------------
   #region CONSTRUCTOR

	public FriendReleaseResponse() {}

   #endregion

   //-------------------------------------------------------
   //	public
   //-------------------------------------------------------
	#region PUBLIC

    // Jsonデータからオブジェクトへの変換
    public override bool DeserializeResponse(Dictionary<string, object> dic)
   {
       // This class adds no fields, so success depends only on the base parse, and NG codes get no
       // special handling here.
       if (base.DeserializeResponse(dic) == false) {
           return false;
       }
		
		return true;
	}

    // 出力データの変換
    public override string OutputText()
    {
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.AppendLine(string.Format("{0}[", GetType().Name));
        strBuilder.AppendLine(base.OutputText());
        strBuilder.AppendLine("]");
        return strBuilder.ToString();
    }

    // テスト用データの作成
    public override bool SetTestData()
    {
        base.SetTestData();

 		// The sample holds just result and error_cd, the only keys this class reads through its
 		// base.
 		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("result", 0 );
		dic.Add("error_cd", string.Empty );
		return DeserializeResponse(dic);
	}

   #endregion
}
