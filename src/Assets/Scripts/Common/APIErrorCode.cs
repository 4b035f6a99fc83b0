/// <summary>
/// APIエラー種別
/// サーバーの error_cd "E00nn" を nn の値で持つ (NLEnumUtility.GetErrorCode)
/// </summary>
public enum APIErrorCode
{
    /// <summary>
    /// Each value must equal the nn of the server's E00nn code. For example, E0013 maps to 13,
    /// StaminaShortage.
    /// </summary>
    None = 0,               // エラーなし (error_cd が空)
    DB = 1,                 // E0001 DBエラー
    Parameter = 2,          // E0002 パラメータエラー
    Hash = 3,               // E0003 ハッシュエラー
    Login = 4,              // E0004 ログインエラー
    GachaPoint = 5,         // E0005 ガチャポイント不足
    Inconsistent = 6,       // E0006 データ不整合
    Maintenance = 7,        // E0007 メンテナンス中
    ServiceEnd = 8,         // E0008 サービス終了
    Account = 9,            // E0009 アカウント無効
    PHPError = 10,          // E0010 サーバー内部エラー
    InvalidPresentId = 11,  // E0011 無効なプレゼント
    ReceivePresent = 12,    // E0012 受取済のプレゼント
    StaminaShortage = 13,   // E0013 スタミナ不足
    EventQuestTimeout = 14, // E0014 イベント終了
    InvalidQuestId = 15,    // E0015 無効なクエスト
    InvalidUnitUniqueId = 16, // E0016 無効なユニット
    MoneyShortage = 17,     // E0017 所持金不足
    StaminaMax = 18,        // E0018 スタミナ最大
    DiaShortage = 19,       // E0019 ダイヤ不足
    GachaTimeout = 20,      // E0020 無効なガチャ
    FrameMax = 21,          // E0021 枠拡張上限
    InvalidUser = 22,       // E0022 該当プレイヤーなし
    AlreadyFriend = 23,     // E0023 既にフレンド
    FriendFrameMax = 24,    // E0024 フレンド枠上限
    OppFriendFrameMax = 25, // E0025 相手のフレンド枠上限
    PermitFriend = 26,      // E0026 既にフレンド承認済
    RejectFriend = 27,      // E0027 フレンド申請取り消し
    OppCancelFriend = 28,   // E0028 相手が申請を取り消し
    ReceiptError = 29,      // E0029 レシートエラー
    ReceiptDuplicate = 30,  // E0030 レシート重複
    /// <summary>
    /// Another and UnExpected have no server code of their own. A server code without a value above
    /// falls into Another.
    /// </summary>
    Another = 31,           // 上記以外のエラーコード
    UnExpected = 32,        // 想定外のエラー
}
