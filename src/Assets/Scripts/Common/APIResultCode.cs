/// <summary>
/// API結果種別
/// サーバーの result : 0 が成功、それ以外は失敗 (NLEnumUtility.GetResultCode)
/// </summary>
public enum APIResultCode
{
    OK = 0,         // 成功
    NG = 1,         // 失敗
    /// <summary>
    /// This is an alias of OK. Both names compare equal, and ToString may return either name.
    /// </summary>
    Success = OK,   // 成功 (OKと同じ値)
}
