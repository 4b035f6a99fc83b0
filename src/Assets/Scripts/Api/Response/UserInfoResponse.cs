/*
 * Parses the full player status reply, covering nickname, level, currencies, stamina timing,
 * limits, experience, deck choice, tutorial progress, server time and billing amount, and prints
 * them as debug text. DeserializeResponse lets the base class read the result fields and returns
 * true at once on NG. After that every payload key is required, in a fixed order. SetTestData
 * builds a complete successful reply and sends it through the same parser.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザー情報レスポンス
/// </summary>
public class UserInfoResponse : APIResponse 
{
	/// <summary>
	/// ニックネーム
	/// </summary>
	protected string nickName;
	
	/// <summary>
	/// レベル
	/// </summary>
	protected int playerLevel;
	
	/// <summary>
	/// 所持金
	/// </summary>
	protected int money;
	
	/// <summary>
	/// 所持ポイント
	/// </summary>
	protected int point;
	
	/// <summary>
	/// 所持有料ポイント
	/// </summary>
	protected int paidPoint;
	
	/// <summary>
	/// 所持無料ポイント
	/// </summary>
	protected int freePoint;

	/// <summary>
	/// フレンドポイント
	/// </summary>
	protected int friendPoint;
	
	/// <summary>
	/// スタミナ
	/// </summary>
	protected int stamina;
	
	/// <summary>
	/// スタミナ最大値
	/// </summary>
	protected int maxStamina;
	
	/// <summary>
	/// スタミナの回復間隔
	/// </summary>
	protected float updateStaminaSec;
	
	/// <summary>
	/// 次回のスタミナ回復までの時間
	/// </summary>
	protected float nextUpdateStaminaSec;
	
	/// <summary>
	/// ユニット最大数
	/// </summary>
	protected int maxUnitCount;
	
	/// <summary>
	/// フレンド最大数
	/// </summary>
	protected int maxFriendCount;
	
	/// <summary>
	/// 経験値
	/// </summary>
	protected int exp;
	
	/// <summary>
	/// 次のレベルまでの経験値
	/// </summary>
	protected int nextExp;
	
	/// <summary>
	/// 選択デッキ番号(0～2)
	/// </summary>
	protected int selectedDeck;
	
	/// <summary>
	/// サーバー現在日時
	/// </summary>
	protected System.DateTime? serverTime;
	
	/// <summary>
	/// チュートリアル経過（0未実施,1カットイン,2初戦,3操作説明,4魔王,5ガチャ,6本戦,7終了）
	/// </summary>
	protected int tutorialStatus; 
	
	/// <summary>
	/// 課金額
	/// </summary>
	protected int billingAmount;
	
	///	<summary>
	///	ニックネーム
	///	</summary>
	public string NickName { get { return this.nickName; } }
	
	/// <summary>
	///	レベル
	///	</summary>
	public int PlayerLevel { get { return this.playerLevel; } }

	///	<summary>
	///	所持金
	///	</summary>
	public int Money { get { return this.money; } }

	///	<summary>
	///	所持ポイント
	///	</summary>
	public int Point { get { return this.point; } }
	
	///	<summary>
	///	所持有料ポイント
	///	</summary>
	public int PaidPoint { get { return this.paidPoint; } }
	
	///	<summary>
	///	所持無料ポイント
	///	</summary>
	public int FreePoint { get { return this.freePoint; } }

	///	<summary>
	///	フレンドポイント
	///	</summary>
	public int FriendPoint { get { return this.friendPoint; } }
	
	///	<summary>
	///	スタミナ
	///	</summary>
	public int Stamina { get { return this.stamina; } }
	
	///	<summary>
	///	スタミナ最大値
	///	</summary>
	public int MaxStamina { get { return this.maxStamina; } }
	
	///	<summary>
	///	スタミナの回復間隔
	///	</summary>
	public float UpdateStaminaSec { get { return this.updateStaminaSec; } }
	
	///	<summary>
	///	次回のスタミナ回復までの時間
	///	</summary>
	public float NextUpdateStaminaSec { get { return this.nextUpdateStaminaSec; } }
	
	///	<summary>
	///	ユニット最大数
	///	</summary>
	public int MaxUnitCount { get { return this.maxUnitCount; } }
	
	///	<summary>
	///	フレンド最大数
	///	</summary>
	public int MaxFriendCount { get { return this.maxFriendCount; } }
	
	///	<summary>
	///	経験値
	///	</summary>
	public int Exp { get { return  this.exp; } }
	
	///	<summary>
	///	次のレベルまでの経験値
	///	</summary>
	public int NextExp { get { return this.nextExp; } }
	
	///	<summary>
	///	選択デッキ番号(0～2)
	///	</summary>
	public int SelectedDeck { get { return selectedDeck; } }
	
	///	<summary>
	///	サーバー現在日時
	///	</summary>
	public System.DateTime? ServerTime { get { return this.serverTime; } }
	
	/// <summary>
	/// チュートリアル経過（0未実施,1カットイン,2初戦,3操作説明,4魔王,5ガチャ,6本戦,7終了）
	/// </summary>
	public int TutorialStatus { get { return this.tutorialStatus; } }
	
	/// <summary>
	/// 課金額
	/// </summary>
	public int BillingAmount { get { return this.billingAmount; } }
	
	public UserInfoResponse()
	{
	}
	
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		// Each key below is required: the first one missing or unparsable returns false, so fields
		// read before it hold new values while later fields keep their earlier ones.
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		// success
		if (!JsonConverter.TryParseString(dic, "nickname", out this.nickName)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "level", out this.playerLevel)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "money", out this.money)) { return false; }
		// Points are read as free_point, paid_point, then point; the total is taken as sent and is
		// not summed from the other two.
		if (!JsonConverter.TryParseInt(dic, "free_point", out this.freePoint)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "paid_point", out this.paidPoint)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "point", out this.point)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "friend_point", out this.friendPoint)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "stamina", out this.stamina)) { return false; }
		// The two stamina timing values are parsed as floats, while stamina and its maximum are
		// integers.
		if (!JsonConverter.TryParseFloat(dic, "next_update_stamina_sec", out this.nextUpdateStaminaSec)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "max_stamina", out this.maxStamina)) { return false; }
		if (!JsonConverter.TryParseFloat(dic, "update_stamina_sec", out this.updateStaminaSec)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "max_unit_count", out this.maxUnitCount)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "max_friend_count", out this.maxFriendCount)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "selected_deck", out this.selectedDeck)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "tutorial_status", out this.tutorialStatus)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "exp", out this.exp)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "next_exp", out this.nextExp)) { return false; }
		// server_time is converted by TryParseTime into the nullable serverTime field and is
		// checked before billing_amount, the last required key.
		if (!JsonConverter.TryParseTime(dic, "server_time", out this.serverTime)) { return false; }
		if (!JsonConverter.TryParseInt(dic, "billing_amount", out this.billingAmount)) { return false; }
		return true;
	}
	
	public override string OutputText()
	{
		// Keys are printed one per line in the same order DeserializeResponse reads them.
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		if (this.ResultCode == APIResultCode.OK)
		{
			// success
			builder.AppendLine(string.Format ("{0}:{1}", "nickname", NickName));
			builder.AppendLine(string.Format ("{0}:{1}", "level", PlayerLevel));
			builder.AppendLine(string.Format ("{0}:{1}", "money", Money));
			builder.AppendLine(string.Format ("{0}:{1}", "free_point", FreePoint));
			builder.AppendLine(string.Format ("{0}:{1}", "paid_point", PaidPoint));
			builder.AppendLine(string.Format ("{0}:{1}", "point", Point));
			builder.AppendLine(string.Format ("{0}:{1}", "friend_point", FriendPoint));
			builder.AppendLine(string.Format ("{0}:{1}", "stamina", Stamina));
			builder.AppendLine(string.Format ("{0}:{1}", "next_update_stamina_sec", NextUpdateStaminaSec));
			builder.AppendLine(string.Format ("{0}:{1}", "max_stamina", MaxStamina));
			builder.AppendLine(string.Format ("{0}:{1}", "update_stamina_sec", UpdateStaminaSec));
			builder.AppendLine(string.Format ("{0}:{1}", "max_unit_count", MaxUnitCount));
			builder.AppendLine(string.Format ("{0}:{1}", "max_friend_count", MaxFriendCount));
			builder.AppendLine(string.Format ("{0}:{1}", "selected_deck", SelectedDeck));
			builder.AppendLine(string.Format ("{0}:{1}", "tutorial_status", TutorialStatus));
			builder.AppendLine(string.Format ("{0}:{1}", "exp", Exp));
			builder.AppendLine(string.Format ("{0}:{1}", "next_exp", NextExp));
			// ServerTime is nullable, so ToString yields an empty string when no time was parsed
			// instead of throwing.
			builder.AppendLine(string.Format ("{0}:{1}", "server_time", ServerTime.ToString()));
			builder.AppendLine(string.Format ("{0}:{1}", "billing_amount", BillingAmount));
		}
		builder.AppendLine("]");
		return builder.ToString();
	}
	
	/// <summary>
	/// テストデータ作成
	/// </summary>
	public override bool SetTestData()
	{
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		json.Add("nickname", "てすとゆーざー");
		json.Add("level", 5);
		json.Add("money", 10000);
		// The test values keep point equal to free_point plus paid_point (80 + 20 = 100), and set
		// stamina 15 of a maximum of 18, with 120 left of a 180 interval.
		json.Add("free_point", 80);
		json.Add("paid_point", 20);
		json.Add("point", 100);
		json.Add("friend_point", 100);
		json.Add("stamina", 15);
		// The stamina timings are boxed ints although the fields are floats, so this reply parses
		// only if TryParseFloat accepts an int value.
		json.Add("next_update_stamina_sec", 120);
		json.Add("max_stamina", 18);
		json.Add("update_stamina_sec", 180);
		json.Add("max_unit_count", 60);
		json.Add("max_friend_count", 10);
		json.Add("selected_deck", 1);
		json.Add("tutorial_status", 1);
		json.Add("exp", 1200);
		json.Add("next_exp", 3000);
		// DateTime.Now.ToString() uses the current culture's pattern, so this reply parses only if
		// TryParseTime reads that pattern.
		json.Add("server_time", System.DateTime.Now.ToString());
		json.Add("billing_amount", 9000);
		return DeserializeResponse(json);
	}
}
