/// <summary>
/// 通信エラー種別
/// </summary>
public enum NLHTTPError
{
	None = 0,       // エラーなし
	Undefined,      // 未定義の通信エラー
	Request,        // リクエスト失敗
	Timeout,        // タイムアウト
	Deserialize,    // JSON変換失敗
	NullResponse,   // レスポンスが空
	DataParseError, // レスポンスデータの解析失敗
	ResultError,    // APIの結果がエラー
}
