/*
 * Parses the server's application-info reply into read-only values: the app, review and asset
 * bundle versions, the maintenance flag with optional maintenance details, the server time, and
 * switches that stop quests, gacha and diamond purchase. DeserializeResponse lets the base class
 * read the common result first and fills these fields only when that result is not NG. OutputText
 * prints them in the same key order for debugging, and SetTestData sends a hand-built dictionary
 * through the same parsing path.
 */
using System.Collections.Generic;

/// <summary>
/// アプリケーション情報レスポンス
/// </summary>
public class AppInfoResponse : APIResponse
{
	/// <summary>
	/// アプリケーションバージョン
	/// </summary>
	protected string appVersion;

	/// <summary>
	/// 審査中のアプリケーションバージョン
	/// </summary>
	protected string reviewAppVersion;

	/// <summary>
	/// アセットバンドルバージョン
	/// </summary>
	protected string assetBundleVersion;

	/// <summary>
	/// メンテナンス中かどうか
	/// </summary>
	protected bool isMaintenance;

	/// <summary>
	/// メンテナンス情報 (無い場合はnull)
	/// </summary>
	protected MaintenanceInfo maintenance;

	/// <summary>
	/// サーバー現在日時
	/// </summary>
	protected System.DateTime? serverTime;

	/// <summary>
	/// クエスト停止中かどうか
	/// </summary>
	protected bool questDisabled;

	/// <summary>
	/// ガチャ停止中かどうか
	/// </summary>
	protected bool gachaDisabled;

	/// <summary>
	/// ダイヤ購入停止中かどうか
	/// </summary>
	protected bool purchaseDisabled;

	///	<summary>
	///	アプリケーションバージョン
	///	</summary>
	public string AppVersion { get { return this.appVersion; } }

	///	<summary>
	///	審査中のアプリケーションバージョン
	///	</summary>
	public string ReviewAppVersion { get { return this.reviewAppVersion; } }

	///	<summary>
	///	アセットバンドルバージョン
	///	</summary>
	public string AssetBundleVersion { get { return this.assetBundleVersion; } }

	///	<summary>
	///	メンテナンス中かどうか
	///	</summary>
	public bool IsMaintenance { get { return this.isMaintenance; } }

	///	<summary>
	///	メンテナンス情報 (無い場合はnull)
	///	</summary>
	public MaintenanceInfo Maintenance { get { return this.maintenance; } }

	///	<summary>
	///	サーバー現在日時
	///	</summary>
	public System.DateTime? ServerTime { get { return this.serverTime; } }

	///	<summary>
	///	クエスト停止中かどうか
	///	</summary>
	public bool QuestDisabled { get { return this.questDisabled; } }

	///	<summary>
	///	ガチャ停止中かどうか
	///	</summary>
	public bool GachaDisabled { get { return this.gachaDisabled; } }

	///	<summary>
	///	ダイヤ購入停止中かどうか
	///	</summary>
	public bool PurchaseDisabled { get { return this.purchaseDisabled; } }

	public AppInfoResponse()
	{
	}

	/// <summary>
	/// Returns false as soon as the base parse or any required key fails, so fields parsed before
	/// that point are set and later ones are untouched. An NG result returns true without reading
	/// any of this class's fields, so callers must check ResultCode before using them.
	/// </summary>
	public override bool DeserializeResponse(Dictionary<string, object> dic)
	{
		if (!base.DeserializeResponse(dic)) { return false; }
		// エラーの場合は、ここで終了
		if (this.ResultCode == APIResultCode.NG) { return true; }
		// success
		if (!JsonConverter.TryParseString(dic, "app_version", out this.appVersion)) { return false; }
		if (!JsonConverter.TryParseString(dic, "review_app_version", out this.reviewAppVersion)) { return false; }
		if (!JsonConverter.TryParseString(dic, "asset_bundle_version", out this.assetBundleVersion)) { return false; }
		if (!JsonConverter.TryParseBool(dic, "is_maintenance", out this.isMaintenance)) { return false; }
		// Cleared before the optional block so a reused instance never keeps details from an
		// earlier reply; without a dictionary value under maintenance it stays null.
		this.maintenance = null;
		if (dic.IsContainsKeyOrNullValue("maintenance"))
		{
			Dictionary<string, object> maintenanceDic = dic["maintenance"] as Dictionary<string, object>;
			if (maintenanceDic != null)
			{
				this.maintenance = new MaintenanceInfo();
				// The nested parse's return value does not affect this method's result, so a
				// MaintenanceInfo is kept whenever the value is a dictionary.
				this.maintenance.DeserializeResponse(maintenanceDic);
			}
		}
		// Read after maintenance, so a reply missing server_time fails only after maintenance has
		// already been replaced.
		if (!JsonConverter.TryParseTime(dic, "server_time", out this.serverTime)) { return false; }
		if (!JsonConverter.TryParseBool(dic, "quest_disabled", out this.questDisabled)) { return false; }
		if (!JsonConverter.TryParseBool(dic, "gacha_disabled", out this.gachaDisabled)) { return false; }
		if (!JsonConverter.TryParseBool(dic, "purchase_disabled", out this.purchaseDisabled)) { return false; }
		return true;
	}

	public override string OutputText()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.AppendLine(string.Format ("{0}[", this.GetType().Name));
		builder.AppendLine(base.OutputText());
		// Payload lines are written only for OK, matching DeserializeResponse, which does not read
		// them for NG.
		if (this.ResultCode == APIResultCode.OK)
		{
			// success
			builder.AppendLine(string.Format ("{0}:{1}", "app_version", AppVersion));
			builder.AppendLine(string.Format ("{0}:{1}", "review_app_version", ReviewAppVersion));
			builder.AppendLine(string.Format ("{0}:{1}", "asset_bundle_version", AssetBundleVersion));
			builder.AppendLine(string.Format ("{0}:{1}", "is_maintenance", IsMaintenance));
			if (Maintenance != null)
			{
				builder.AppendLine(string.Format ("{0}:[{1}:{2},{3}:{4},{5}:{6}]", "maintenance",
					"message", Maintenance.Message, "start_time", Maintenance.StartTime, "end_time", Maintenance.EndTime));
			}
			// A null ServerTime prints as an empty value, because ToString on an empty nullable
			// returns an empty string.
			builder.AppendLine(string.Format ("{0}:{1}", "server_time", ServerTime.ToString()));
			builder.AppendLine(string.Format ("{0}:{1}", "quest_disabled", QuestDisabled));
			builder.AppendLine(string.Format ("{0}:{1}", "gacha_disabled", GachaDisabled));
			builder.AppendLine(string.Format ("{0}:{1}", "purchase_disabled", PurchaseDisabled));
		}
		builder.AppendLine("]");
		return builder.ToString();
	}

	/// <summary>
	/// テストデータ作成
	/// </summary>
	public override bool SetTestData()
	{
		// The base result is ignored; the return value comes only from parsing the dictionary
		// below.
		base.SetTestData();
		Dictionary<string, object> json = new Dictionary<string, object>();
		json.Add("result", 0);
		json.Add("error_cd", string.Empty);
		json.Add("app_version", "1.0");
		json.Add("review_app_version", "1.0");
		json.Add("asset_bundle_version", "1");
		json.Add("is_maintenance", 0);
		// An empty-valued maintenance dictionary is supplied, so test data always takes the branch
		// that creates a MaintenanceInfo.
		json.Add("maintenance", new Dictionary<string, object>
		{
			{ "message", string.Empty },
			{ "start_time", string.Empty },
			{ "end_time", string.Empty },
		});
		json.Add("server_time", System.DateTime.Now.ToString());
		json.Add("quest_disabled", 0);
		json.Add("gacha_disabled", 0);
		json.Add("purchase_disabled", 0);
		return DeserializeResponse(json);
	}
}
