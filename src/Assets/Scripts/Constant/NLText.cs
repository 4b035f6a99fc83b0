/// <summary>
/// Holds the game's fixed Japanese interface text as compile-time constants: button labels, short
/// status captions, dialog messages for network, maintenance, shop, friend and battle flows, and
/// attribute names. Most dialog messages begin with "\n", so the text starts one line down. Many
/// messages carry composite-format slots such as {0}, {1} or {2}, which are filled with
/// String.Format. Strings joined with + from literals are folded into one constant at compile time,
/// so they can still be used wherever a const is required. Because const values are copied into the
/// code that reads them, that code must be rebuilt after a text change.
/// </summary>
public static class NLText
{
	/// <summary>
	/// Short button captions with no placeholders, so they can be assigned to a label directly
	/// without formatting.
	/// </summary>
	public const string RETRY = "リトライ";
	public const string TITLE_SCENE = "タイトルへ";

	public const string OK = "OK";
	public const string CANCEL = "キャンセル";
	public const string AGREE = "同意する";
	public const string REJECT = "同意しない";
	public const string UPDATE = "更新する";

	public const string YES = "はい";
	public const string NO = "いいえ";

	public const string BOX_EXTENSION = "拡張する";
	public const string DELETE = "削除";
	public const string GIVE_UP = "あきらめる";
	public const string BTN_RETURN = "戻る";
	public const string CLOSE = "閉じる";
	public const string RETIRE = "リタイア";

	/// <summary>
	/// SELL and MIXED are action labels; the captions that follow name why an action is blocked (no
	/// material, too few materials, level or money too low, no base chosen) or that evolution is
	/// possible.
	/// </summary>
	public const string SELL = "売却する";
	public const string MIXED = "合成する";
	public const string MATERIAL_NOSELECT = "素材未選択";
	public const string MATERIAL_SHORTAGE = "素材不足";
	public const string LEVEL_SHORTAGE = "レベル不足";
	public const string MONEY_SHORTAGE = "所持金不足";
	public const string EVOLUTION = "進化可能";
	public const string BASE_NOSELECT = "ベース未選択";

	
	/// <summary>
	/// The + joins only literals, so the compiler stores one finished string; the separate "\n"
	/// pieces just mark the line breaks in the dialog.
	/// </summary>
	public const string NEW_VERSION = "\n" + "新しいバージョンがあります。" +"\n"+ "アップデートを行ってください。";
	public const string MAINTENANCE = "\n" + "ただいまメンテナンス中です。" + "\n" + "\n" + "終了時間は未定となっております。";
	/// <summary>
	/// Unlike MAINTENANCE, this takes one argument, which is shown after two line breaks in place
	/// of the fixed "end time undecided" text.
	/// </summary>
	public const string MAINTENANCE_MESSAGE = "ただいまメンテナンス中です。" + "\n" + "\n" + "{0}";

	// 配信中エラー
	public const string NETWORK_ERROR = "\n通信エラーが発生しました。\nもういちど通信環境のよい場所で\nおためしください。\ncode:{0}/{1}\ntag:{2}";
	// 通信できたがうまくいなかった系
	public const string RESPONSE_ERROR = "\nデータの取得に失敗しました。\nもういちど通信環境のよい場所で\nおためしください。\ntag:{0}";
	// ログインする
	public const string RELOGIN_MESSAGE = "\n" + "再ログインが必要です。" + "\nタイトル画面へ戻ります。";
	// 更新データ有り
	public const string NEW_ASSETBUNDLE = "\n" + "最新の更新データがあります。" + "\n" + "タイトル画面へ戻ります。";

	// HTTPエラー系
	public const string ERROR_HTTP_RETRY = "\n通信エラーが発生しました。\n通信環境の良い場所で\nもう一度お試しください。\ncode:{0}";
	/// <summary>
	/// Same format as ERROR_HTTP_RETRY, with a single {0} code slot, but it tells the player to
	/// wait a while rather than to move somewhere with a better connection.
	/// </summary>
	public const string ERROR_HTTP_RETRY_GIVEUP = "\n通信エラーが発生しました。\nしばらく時間を置いてから\nもう一度お試しください。\ncode:{0}";

	/// <summary>
	/// String.Format ignores extra arguments but throws FormatException when a slot has no
	/// argument, so NETWORK_ERROR above needs three values and this one needs one.
	/// </summary>
	public const string ERROR_API_ERROR = "\nエラーが発生しました。\ncode:{0}";
	/// <summary>
	/// Has no slot, so it can be shown as is, or passed through String.Format with any number of
	/// arguments.
	/// </summary>
	public const string ERROR_API_LOGIN = "\nログインエラーが発生しました。\n";

	public const string ERROR_HTTP_FATAL = "\nエラーが発生しました。\nタイトル画面へ戻ります。\ncode:{0}";
	public const string ERROR_MAINTENANCE = "\nただいまメンテナンス中です。\nタイトル画面へ戻ります。";
	public const string ERROR_ACCOUNT = "\nご利用のアカウントは無効です。\nタイトル画面へ戻ります。";

	/// <summary>
	/// Each message in this group ends with one {0} code line, so a caller can format every one of
	/// them with the same single argument.
	/// </summary>
	public const string ERROR_GACHA_POINT = "\nガチャを実行できませんでした。\ncode:{0}";
	public const string ERROR_STAMINA_SHORTAGE = "\nスタミナが足りません。\ncode:{0}";
	public const string ERROR_MONEY_SHORTAGE = "\n所持金が足りません。\ncode:{0}";
	public const string ERROR_DIAMOND_SHORTAGE = "\nダイヤが足りません。\ncode:{0}";
	/// <summary>
	/// Same wording as SHOP_STAMINA_MAX, plus a trailing code line.
	/// </summary>
	public const string ERROR_STAMINA_MAX = "\nスタミナはMAXです。\n回復の必要はありません。\ncode:{0}";
	public const string ERROR_PRESENT_ID = "\n無効なプレゼントです。\ncode:{0}";
	public const string ERROR_PRESENT_RECEIVE = "\n受取済のプレゼントです。\ncode:{0}";
	public const string ERROR_EVENTQUEST_TIMEOUT = "\nイベントは終了しているため、\nクエストを開始できません。\ncode:{0}";
	public const string ERROR_QUEST_ID = "\nクエストを開始できません。\ncode:{0}";
	public const string ERROR_UNIT_UNIQUEID = "\nデータエラーが発生しました。\ncode:{0}";
	public const string ERROR_GACHA_TIMEOUT = "\n無効なガチャです。\ncode:{0}";

	/// <summary>
	/// The friend errors below also each take exactly one code argument.
	/// </summary>
	public const string ERROR_INVALID_USER = "\n該当するプレイヤーがいません\ncode:{0}";
	public const string ERROR_ALREADY_FRIEND = "\n既にフレンドになっています。\ncode:{0}";
	public const string ERROR_PERMIT_FRIEND = "\n既にフレンド承認されています。\ncode:{0}";
	public const string ERROR_REJECT_FRIEND = "\nフレンド申請を取り消しました。\ncode:{0}";
	public const string ERROR_OPPCANCEL_FRIEND = "\nフレンド承認に失敗しました。\ncode:{0}";

	public const string ERROR_FRAME_MAX = "\n既に最大まで拡張しています。\nこれ以上拡張できません。\ncode:{0}";

	public const string ERROR_FRIEND_FRAME_MAX = "\nフレンド枠がいっぱいです。\ncode:{0}";
	public const string ERROR_OPPFRIEND_FRAME_MAX = "\n相手のフレンド枠がいっぱいです。\ncode:{0}";

	// DEVELOPMENT時にユーザID/Tokenを使ってログイン(使いまわし用)
	public const string LOGIN_ERROR = "ログインに失敗しました\nもういちど通信環境のよい場所で\nおためしください\ncode:{0}/{1}";

	// ホスト有効ではないシーンでのログインはパスワード必須
	public const string PASSWORD_NULL = "\n" + "パスワードを入力してください" + "\n";

	// 機種変更処理 完了
	public const string TRANSFER_REQUEST_SUCCESS = "\n機種変更が完了しました。\n\n新しいあなたのIDは\n{0}\n";

	// 機種変更処理 パスワード不一致
	public const string ERROR_TRANSFER_PASSWORD = "\n無効なパスワードです。\n";


	// アセットダウンロード中 ヘッダ１
	public const string ADW_HEADERLABEL1 = "更新ファイルチェック中";
	// アセットダウンロード中 ヘッダ２
	public const string ADW_HEADERLABEL2 = "データをダウンロードしています";
	// アセットダウンロード中 ヘッダ３
	public const string ADW_HEADERLABEL3 = "ダウンロードが完了しました";

	// アプリ終了確認
	public const string APPLICATION_QUIT_CONFIRM = "\nアプリケーションを終了します\nよろしいですか？" + "\n" + "\nクエスト途中で終了すると、\nリタイアとなります。";

	// 更新データのダウンロード失敗
	public const string ASSET_DOWNLOAD_ERROR = "\nダウンロードに失敗しました\n通信環境の良い場所で\nもう一度お試しください";
	/// <summary>
	/// The download counterpart of ERROR_HTTP_RETRY_GIVEUP: it asks the player to wait instead of
	/// moving.
	/// </summary>
	public const string ASSET_DOWNLOAD_RETRY_ERROR = "\nダウンロードに失敗しました\nしばらく時間を置いてから\nもう一度お試しください";
	// マスターデータの読み込み失敗
	public const string MASTER_LOAD_ERROR = "\nデータの読み込みに失敗しました\nデータが破損している可能性がある為\nデータ修復からやり直します";
	// リソースの読み込み失敗
	public const string RESOURCE_LOAD_ERROR = "\nリソースの読み込みに失敗しました\nデータが破損している可能性がある為\nデータ修復からやり直します";

	// 新規ユーザ登録で名前未入力
	public const string NAME_EMPTYERROR = "\n名前が入力されていません。\n";

	// 新規ユーザ登録で名前に絵文字等が入っている
	public const string NAME_SURROGATE =  "\n特殊文字は使用できません。\n";

	// 新規ユーザ登録で処理失敗
	public const string USERENTRY_ERROR = "\nユーザ登録処理に失敗しました\nもういちど通信環境のよい場所で\nおためしください\ncode:{0}/{1}";


	// スラマー合成で上限値
	public const string SLAMMER_MIXED_LEVELMAX = "\nこのスラマーは既にLv.MAXです。\n本当によろしいですか？\n";
	// スラマー獲得後にBOX枠オーバー
	public const string SLAMMER_BOX_OVER = "\nスラマーがいっぱいです。\nBOXの拡張を行うかスラマーの\n合成売却を行ってください";
	// スラマー自動合成売却メッセージ
	public const string SLAMMER_MIXEDSELL = "合成売却";

	// ショップ 商品(アイテム)チェック等
	// ショップ→スタミナ回復時　スタミナ上限の場合
	public const string SHOP_STAMINA_MAX = "\nスタミナはMAXです。\n回復の必要はありません。";
	// ショップ→スタミナ回復問い合せ
	public const string SHOP_STAMINA_CONFIRM = "スタミナ回復\n\nダイヤ{0}個を消費して\nスタミナを全回復できます。\nスタミナを回復しますか？";
	// ショップ→スタミナ回復完了
	public const string SHOP_STAMINA_REPAIR = "\n" + "スタミナが全回復しました。" + "\n";
	// ショップ→BOX拡張時 BOX上限
	public const string SHOP_SLAMMERBOX_MAX = "\n" + "既にBOX枠を最大数拡張しています。" + "\n" + "これ以上、拡張することはできません。" + "\n";
	// ショップ→BOX拡張問い合せ
	public const string SHOP_SLAMMERBOX_EXTENSION = "スラマーBOX拡張\n\nダイヤ{0}個を消費して\nBOXを{1}枠拡張します";
	// ショップ→商品購入不足
	public const string SHOP_POINT_SHORTAGE = "\n" + "ダイヤが足りません。" + "\n";

	// ショップ サーバサイドバリデーション 購入完了
	// ショップ→サーバサイドバリデーション スタミナ回復処理完了
	public const string SHOP_STAMINAREPAIR_SUCCESS = "\n" + "スタミナが全回復しました。" + "\n";
	// ショップ→サーバサイドバリデーション BOX拡張処理完了
	public const string SHOP_BOXEXTENSION_SUCCESS = "\nBOX枠を拡張しました。\n\n{0}  →  {1}\n";
	// ショップ→サーバサイドバリデーション 商品購入処理完了
	public const string SHOP_PURCHASE_COMPLETE = "\n{0}\n購入処理が完了しました。\n";

	// ショップ StoreKit ハンドリング
	// StoreKit 購入キャンセル
	public const string SHOP_PURCHASE_CANCEL = "\n購入処理がキャンセルされました。\n";
	// StoreKit 購入失敗
	public const string SHOP_PURCHASE_ERROR = "\n購入処理に失敗しました。\ncode:{0}";
	// StoreKit 購入不可時
	public const string SHOP_AVAILABLE_PURCHASE_ERROR = "\n購入処理を開始できませんでした。\n";
	// StoreKit レシート不正時
	public const string SHOP_PURCHASE_RECEIPT_ERROR = "\n購入情報が正しくありません。\n購入処理に失敗しました。\n";
	// StoreKit レシート重複時
	public const string SHOP_PURCHASE_RECEIPT_DUPLICATE = "\n既に処理済みの購入情報です。\n";

	// StoreKit 保留中
	public const string SHOP_PURCHASE_RETRY_ERROR = "\n購入処理に失敗しました。\n\n※購入は通信環境の良い場所で\n行ってください。";

	// StoreKit 保留中購入
	public const string SHOP_RESEND_DATAERROR = "\n購入データが正しくないため、\n再送できませんでした。";
	/// <summary>
	/// SHOP_RESEND_CONFIRM asks whether unfinished purchase data should be resent; SHOP_RESEND and
	/// SHOP_REMOVE are the resend and discard choices for that dialog, and SHOP_RESEND_SUCCESS
	/// reports the result.
	/// </summary>
	public const string SHOP_RESEND_SUCCESS = "\n未完了の購入分を反映しました。\n";
	public const string SHOP_RESEND_CONFIRM = "\n未完了の購入データがあります。\n再送しますか？";
	public const string SHOP_RESEND = "再送する";
	public const string SHOP_REMOVE = "破棄する";

	// StoreKit 上限超過
	public const string SHOP_AMOUNT_LIMIT = "\n今月の購入限度額を超えているため、\n購入することができません。";
	// StoreKit Mix
	public const string SHOP_PURCHASE_DISABLE = "\n" + "ただいまのお時間は、"+ "\n"+ "ダイヤ購入をご利用いただけません。"+ "\n";
	/// <summary>
	/// None of these purchase failure texts has a slot. SHOP_SIGNATURE_INVALID repeats
	/// SHOP_PURCHASE_RECEIPT_ERROR word for word, and SHOP_USER_CANCELLED repeats
	/// SHOP_PURCHASE_CANCEL.
	/// </summary>
	public const string SHOP_PURCHASING_UNAVAILABLE = "\nシステムの購入機能が利用できません。\n";
	public const string SHOP_EXISTING_PURCHASEPENDING = "\n新たに購入をリクエストしましたが、\nすでに購入処理中です。\n";
	public const string SHOP_PRODUCT_UNABAILABLE = "\n購入できる商品ではありません。\n";
	public const string SHOP_SIGNATURE_INVALID = "\n購入情報が正しくありません。\n購入処理に失敗しました。\n";
	public const string SHOP_USER_CANCELLED = "\n購入処理がキャンセルされました。\n";
	public const string SHOP_PAYMENT_DECLINED = "\n支払いに問題がありました。\n購入処理に失敗しました。\n";
	public const string SHOP_PURCHASE_UNKNOWN_ERROR = "\n購入処理に失敗しました。\n";

	// ガチャ
	// ガチャ利用不可
	public const string GACHA_DISABLE = "\n" + "ただいまのお時間は、"+ "\n"+ "ガチャをご利用いただけません。" + "\n";

	// フレンド
	// 指定されたIDのプレイヤーが存在しない
	public const string FRIEND_SEARCH_NOTFOUND = "\n該当IDのプレイヤーは\n見つかりませんでした。";
	// IDが入力されていない
	public const string FRIEND_SEARCH_IDNULL = "\n" + "IDを入力してください。" + "\n";
	// 自身のユーザIDがさがされた(入力された)場合
	public const string FRIEND_SEARCH_MYUSERID = "\n" + "あなたのIDです。" + "\n";

	// フレンド解除確認
	public const string FRIEND_CONFIRM_RELEASE = "\n{0}を\nフレンドから削除しますか？";

	// 処理成功
	public const string FRIEND_RELEASE_SUCCESS      = "\n{0}を\nフレンドから削除しました。\n";
	/// <summary>
	/// Each success text puts its one argument at the very start of the sentence, directly before
	/// the Japanese particle.
	/// </summary>
	public const string FRIEND_REQUEST_SUCCESS      = "\n{0}に\nフレンド申請を行いました。\n";
	public const string FRIEND_REQUESTCANCEL_SUCCESS = "\n{0}への\nフレンド申請を取り消しました。\n";
	public const string FRIEND_PERMIT_SUCCESS		= "\n{0}と\nフレンドになりました。";
	public const string FRIEND_PERMITCANCEL_SUCCESS = "\n{0}の\nフレンド申請を拒否しました。";

	// 処理失敗
	public const string FRIEND_PERMIT_ERROR = "\n承認ができませんでした。\n";
	/// <summary>
	/// Fixed failure texts with no argument, unlike the success texts above.
	/// </summary>
	public const string FRIEND_REQUEST_ERROR = "\nフレンド申請できませんでした。\n";

	// 名前の変更完了
	public const string USER_NAME_UPDATE = "\n" + "名前を変更しました。" + "\n";

	// プレゼント画面開いた直後に受取可能プレース数が０件
	public const string PRESENT_COUNT_ZERO = "\n" + "プレゼントはありません" + "\n";

	// デッキ１メインが未設定
	public const string DECK1_EMPTY = "\nデッキ１のメインが未設定のため、\n更新できません。";

	// 属性名
	public const string ATTR_GENBU = "玄武";
	/// <summary>
	/// Five attribute display names, one constant each.
	/// </summary>
	public const string ATTR_BYAKKO = "白虎";
	public const string ATTR_SEIRYU = "青龍";
	public const string ATTR_SUZAKU = "朱雀";
	public const string ATTR_KIRIN = "麒麟";

	// 自動補充時
	// スタミナ最大不足
	public const string STAMINA_MAXSHORTAGE = "\n" + "スタミナの上限値が足りません" + "\n" + "ランクを上げて上限値を増やそう。";
	// スタミナ不足
	public const string STAMINA_SHORTAGE = "\nスタミナが足りません" + "\n";

	// スタミナ回復ボタンのタイトル
	public const string STAMINA_SHOP_REPAIR = "スタミナ回復";

	// バトル終了時
	// リタイア確認時
	public const string BATTLE_RETIRE = "\nクエストリタイア\n取得した経験値、お金、宝箱は\n入手できなくなります。";
	/// <summary>
	/// A second, shorter confirmation with no argument, separate from the BATTLE_RETIRE warning.
	/// </summary>
	public const string BATTLE_RETIRE_CONFIRM = "\nリタイアします。\n本当によろしいですか？\n";

	/// <summary>
	/// {0} is the player's diamond count; the fixed text states that one diamond restores full HP.
	/// </summary>
	public const string BATTLE_CONTINUE = "\nコンティニュー確認\n\nダイヤ１個でHP全回復\n所持ダイヤ数:{0}個\n\nコンティニューしますか？";
	/// <summary>
	/// Shown in place of BATTLE_CONTINUE and takes no argument.
	/// </summary>
	public const string BATTLE_CONTINUE_DIASHOTAGE = "\nダイヤが不足しています。\nコンティニューできません。";

	/// <summary>
	/// Uses the same "not available at this time" layout as GACHA_DISABLE and
	/// SHOP_PURCHASE_DISABLE.
	/// </summary>
	public const string QUEST_DISABLE = "\n" + "ただいまのお時間は、" + "\n" + "バトルをご利用いただけません。" + "\n";

	/// <summary>
	/// {0} is the number of friend points earned as the helper reward.
	/// </summary>
	public const string GET_HELPER_FRIENDPOINT = "\n助っ人報酬として" + "\n" + "フレンドポイント{0}獲得";
}
