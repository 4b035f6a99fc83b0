/// <summary>
/// コンテンツ種別
/// </summary>
public enum ContentTypes
{
	/// <summary>
	/// None maps to the home content in ContentsManager.GetContents, and ReturnContents lands here
	/// when the history is empty. A member with no case there gets null, and showing it does
	/// nothing.
	/// </summary>
	None = 0,               // なし (ホーム扱い)

	// HOME
	HomeMain,               // ホーム
	// PRESENT
	PresentList,            // プレゼント一覧
	PresentDetail,          // プレゼント詳細
	// QUEST
	MissionList,            // ミッション一覧
	QuestArea,              // エリア選択
	QuestSchool,            // 校舎選択
	QuestList,              // クエスト一覧
	EventList,              // イベント一覧
	EventQuestList,         // イベントクエスト一覧
	QuestHelper,            // 助っ人選択
	QuestDetail,            // クエスト詳細

	// SLAMMER
	SlammerMain,            // スラマー
	SlammerList,            // スラマー一覧
	SlammerDetail,          // スラマー詳細
	DeckEdit,               // デッキ編成
	DeckSelect,             // デッキ選択
	MixedBaseSelect,        // 合成ベース選択
	Mixed,                  // 合成
	MixedSelect,            // 合成素材選択
	MixedEffect,            // 合成演出
	MixedResult,            // 合成結果
	EvolutionBaseSelect,    // 進化ベース選択
	Evolution,              // 進化
	EvolutionEffect,        // 進化演出
	EvolutionResult,        // 進化結果
	SellSlammer,            // 売却

	// SHOP
	ShopMain,               // ショップ
	ProductList,            // ダイヤ購入

	// GACHA
	GachaMain,              // ガチャ
	GachaDetail,            // ガチャ詳細
	GachaEffect,            // ガチャ演出
	GachaResult,            // ガチャ結果
	GachaOpenEffect,        // ガチャ開封演出

	// FRIEND
	FriendMain,             // フレンド
	FriendList,             // フレンド一覧
	FriendSearch,           // フレンド検索
	FriendPermit,           // フレンド承認
	FriendRequest,          // フレンド申請中
	FriendInfo,             // フレンド情報

	// OTHER
	OtherMain,              // その他
	Help,                   // ヘルプ
	Settings,               // 設定
	TransferPassword,       // ユーザー情報引き継ぎ
	Support,                // お問い合わせ

	// SETTING
	UserInfoEdit,           // ユーザー情報編集
}
