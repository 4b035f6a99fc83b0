/*
 * Turns the quest-start API reply, a dictionary already decoded from JSON, into quest settings
 * plus a list of BattleData, each holding enemies with actions and drop units. DeserializeResponse
 * lets the base class read the shared result fields first and stops early on an NG result. It then
 * reads each scalar key and finally walks the parameters array, handing each battle to BattleData.
 * OutputText dumps the same tree for debugging, and SetTestData builds a two-battle sample
 * dictionary and parses it through DeserializeResponse exactly like a server reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// クエスト開始APIのレスポンスデータ
/// </summary>
public class QuestStartResponse : APIResponse
{
	/// <summary>
	/// Only DeserializeResponse writes these fields; until then they keep these defaults, and the
	/// string fields stay null.
	/// </summary>
	protected int questID = 0;
	protected int questMode = 0;
	protected string normalBGM;
	protected string bossBGM;
	protected string background;
	protected int battleCount = 0;
	protected string questIdentifier;
	/// <summary>
	/// DeserializeResponse replaces this with a fresh list on every non-NG parse. BattleList hands
	/// out this same list reference, so a caller that changes it changes this response.
	/// </summary>
	protected List<BattleData> battleList = new List<BattleData>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public QuestStartResponse() : base()
	{
	}

	public int QuestID { get { return questID; } }
	public int QuestMode { get { return questMode; } }
	public string NormalBGM { get { return normalBGM; } }
	public string BossBGM { get { return bossBGM; } }
	public string Background { get { return background; } }
	public int BattleCount { get { return battleCount; } }
	public string QuestIdentifier { get { return questIdentifier; } }
	public List<BattleData> BattleList { get { return battleList; } }

	/// <summary>
	/// json形式の文字列からデータを取得する
	/// </summary>
	/// <param name="dic">セットアップする情報</param>
	/// <returns>処理に成功 : true / 処理に失敗 : false</returns>
	public override bool DeserializeResponse( Dictionary<string, object> dic )
	{
		// If the base parse fails, none of the quest fields are touched.
		if ( !base.DeserializeResponse( dic ) ) {
			return false;
		}
		// An NG reply still counts as parsed and the quest keys are not read, so the fields keep
		// their previous values. Callers must check ResultCode to tell an error reply from a
		// quest.
		if ( ResultCode == APIResultCode.NG ) {
			return true;
		}
		// Every key here is required. The first failure returns false at once, leaving earlier
		// fields set and later ones unchanged. Because out parameters must be assigned, the field
		// being parsed is overwritten even when its parse fails.
		if ( !JsonConverter.TryParseInt( dic, "quest_id", out questID ) )  { return false; }
		if ( !JsonConverter.TryParseInt( dic, "mode", out questMode ) )  { return false; }
		if ( !JsonConverter.TryParseString( dic, "nml_bgm", out normalBGM ) )  { return false; }
		if ( !JsonConverter.TryParseString( dic, "boss_bgm", out bossBGM ) )  { return false; }
		if ( !JsonConverter.TryParseString( dic, "quest_bg", out background ) )  { return false; }
		// battle_count is stored as sent and is not compared with the number of entries in
		// parameters; BattleList.Count comes from the array alone.
		if ( !JsonConverter.TryParseInt( dic, "battle_count", out battleCount ) )  { return false; }
		if ( !JsonConverter.TryParseString( dic, "identifier", out questIdentifier ) ) { return false; }

		// The list is reset before filling so a second call does not append to battles from an
		// earlier parse. If a later battle fails, the list keeps only the battles read before it.
		battleList = new List<BattleData>();
		if ( dic.ContainsKey( "parameters" ) ) {
			// The as cast yields null when parameters is not a list, which is rejected below. An
			// empty list is accepted and leaves BattleList empty.
			IList battleListObject = dic[ "parameters" ] as IList;
			if ( battleListObject != null ) {
				foreach ( object battleObject in battleListObject ) {
					BattleData battleData = new BattleData();
					// Elements that are not dictionaries reach BattleData as null. The first
					// battle that fails to parse makes the whole parse return false.
					if ( battleData.DeserializeResponse( battleObject as Dictionary<string, object> ) ) {
						battleList.Add( battleData );
					} else {
						return false;
					}
				}
			}	else {
				return false;
			}
		}	else {
			// A missing parameters key is a failure even though the scalar fields have already
			// been filled.
			return false;
		}

		return true;
	}

	/// <summary>
	/// リクエスト結果の内容を文字列で取得
	/// ※デバッグ用
	/// </summary>
	public override string OutputText()
	{
		StringBuilder sb = new StringBuilder();
		// The output is a bracketed tree headed by the runtime type name, so a subclass prints its
		// own name.
		sb.AppendLine( string.Format( "{0}[", GetType().Name ) );
		sb.AppendLine( base.OutputText() );
		// Quest fields are printed only for OK results; for any other code only the base text
		// appears.
		if ( ResultCode == APIResultCode.OK ) {
			sb.AppendLine( string.Format( "{0}:{1}", "quest_id", QuestID ) );
			sb.AppendLine( string.Format( "{0}:{1}", "mode", QuestMode ) );
			sb.AppendLine( string.Format( "{0}:{1}", "nml_bgm", NormalBGM ) );
			sb.AppendLine( string.Format( "{0}:{1}", "boss_bgm", BossBGM ) );
			sb.AppendLine( string.Format( "{0}:{1}", "quest_bg", Background ) );
			sb.AppendLine( string.Format( "{0}:{1}", "battle_count", BattleCount ) );
			sb.AppendLine( string.Format( "{0}:{1}", "identifier", QuestIdentifier ) );
			sb.AppendLine( string.Format( "{0}[", "parameters" ) );
			foreach ( BattleData battledata in BattleList ) {
				sb.AppendLine( "{" );
				sb.AppendLine( string.Format( "  {0}:{1}", "battle_no", battledata.BattleNo ) );
				sb.AppendLine( string.Format( "  {0}[", "units"  ) );
				foreach ( EnemyData enemyData in battledata.EnemyList ) {
					sb.Append( "  {" );
					sb.AppendLine( string.Format( " {0}:{1},", "unit_id", enemyData.UnitID ) );
					sb.Append( string.Format( "    {0}:{1},", "x", enemyData.PositionX ) );
					sb.AppendLine( string.Format( "{0}:{1},", "y", enemyData.PositionY ) );
					sb.AppendLine( string.Format( "    {0}:{1},", "hp", enemyData.Hp ) );
					sb.AppendLine( string.Format( "    {0}:{1},", "atk", enemyData.Attack ) );
					sb.AppendLine( string.Format( "    {0}:{1},", "heal_count", enemyData.HealCount ) );
					sb.AppendLine( string.Format( "    {0}[", "actions" ) );
					foreach ( EnemyAction action in enemyData.ActionList ) {
						sb.Append( "    {" );
						// Enum.GetName turns the stored action type into its member name; a value
						// with no matching member prints as empty.
						sb.Append( string.Format( "{0}:{1},", "type", Enum.GetName( typeof( EnemyActionTypes ), action.ActionType ) ) );
						sb.Append( string.Format( "{0}:{1},", "turn", action.Turn ) );
						sb.AppendLine( "}" );
					}
					sb.AppendLine( "    ]" );
					sb.AppendLine( string.Format( "    {0}[", "drop_units" ) );
					foreach ( DropUnit dropUnit in enemyData.DropList ) {
						sb.Append( "    {" );
						sb.Append( string.Format( "{0}:{1},", "unit_id", dropUnit.UnitID ) );
						sb.Append( string.Format( "{0}:{1},", "rate", dropUnit.DropRate ) );
						sb.AppendLine( "}" );
					}
					sb.AppendLine( "    ]" );
					sb.AppendLine( string.Format( "    {0}:{1}", "is_boss", enemyData.IsBoss.ToString() ) );
					sb.Append( string.Format( "    {0}:{1}", "boss_name", enemyData.BossName ) );
					sb.AppendLine( "}" );
				}
				sb.AppendLine( "]}" );
			}
			sb.Append( "]" );
		}

		sb.AppendLine( "]" );
		return sb.ToString();
	}

	/// <summary>
	/// テスト用のデータをセットする
	/// </summary>
	/// <returns>処理に成功 : true / 処理に失敗 : false</returns>
	public override bool SetTestData()
	{
		// The return value of base.SetTestData is ignored; only the parse of the dictionary built
		// below decides the result.
		base.SetTestData();

		// Each enemy is a nested dictionary shaped like the server reply: position is an x/y
		// sub-dictionary, and actions and drop_units are lists of dictionaries. It also carries
		// keys such as size and def, which OutputText does not print.
		Dictionary<string, object> jsonDicBoss1 = new Dictionary<string, object>();
		jsonDicBoss1.Add ("unit_id", 1);
		Dictionary<string, object> jsonDicBoss1Position = new Dictionary<string, object>();
		jsonDicBoss1Position.Add ("x", 2.0f);
		jsonDicBoss1Position.Add ("y", 2.0f);
		jsonDicBoss1.Add ("position", jsonDicBoss1Position);
		jsonDicBoss1.Add ("size", 1);
		jsonDicBoss1.Add ("def", 0.3f);
		jsonDicBoss1.Add ("hp", 3000);
		jsonDicBoss1.Add ("atk", 800);
		jsonDicBoss1.Add ("heal_count", 3);
		List<object> boss1ActionList = new List<object>();
		Dictionary<string, object> jsonDicBoss1Action1 = new Dictionary<string, object>();
		jsonDicBoss1Action1.Add ("type", (int)EnemyActionTypes.Move);
		jsonDicBoss1Action1.Add ("turn", 3);
		boss1ActionList.Add ((object)jsonDicBoss1Action1);
		jsonDicBoss1.Add ("actions", boss1ActionList);
		List<object> boss1DropList = new List<object>();
		Dictionary<string, object> jsonDicBoss1Drop = new Dictionary<string, object>();
		jsonDicBoss1Drop.Add ("unit_id", 1);
		jsonDicBoss1Drop.Add ("rate", 0.1f);
		boss1DropList.Add ((object)jsonDicBoss1Drop);
		jsonDicBoss1.Add ("drop_units", boss1DropList);
		// is_boss is sent as the integer 0 or 1 rather than a bool; only the third enemy is set to
		// 1 and given a boss name.
		jsonDicBoss1.Add ("is_boss", 0);
		jsonDicBoss1.Add ("boss_name", string.Empty);
		List<object> bossList1 = new List<object>();
		bossList1.Add (jsonDicBoss1);

		Dictionary<string, object> jsonDicBoss2 = new Dictionary<string, object>();
		jsonDicBoss2.Add ("unit_id", 2);
		Dictionary<string, object> jsonDicBoss2Position = new Dictionary<string, object>();
		jsonDicBoss2Position.Add ("x", 5.0f);
		jsonDicBoss2Position.Add ("y", 2.0f);
		jsonDicBoss2.Add ("position", jsonDicBoss2Position);
		jsonDicBoss2.Add ("size", 2);
		jsonDicBoss2.Add ("def", 0.3f);
		jsonDicBoss2.Add ("hp", 3000);
		jsonDicBoss2.Add ("atk", 800);
		jsonDicBoss2.Add ("heal_count", 3);
		List<object> boss2ActionList = new List<object>();
		Dictionary<string, object> jsonDicBoss2Action1 = new Dictionary<string, object>();
		jsonDicBoss2Action1.Add ("type", (int)EnemyActionTypes.Skill);
		jsonDicBoss2Action1.Add ("turn", 5);
		boss2ActionList.Add ((object)jsonDicBoss2Action1);
		jsonDicBoss2.Add ("actions", boss2ActionList);
		List<object> boss2DropList = new List<object>();
		Dictionary<string, object> jsonDicBoss2Drop = new Dictionary<string, object>();
		jsonDicBoss2Drop.Add ("unit_id", 2);
		jsonDicBoss2Drop.Add ("rate", 0.05f);
		boss2DropList.Add ((object)jsonDicBoss2Drop);
		jsonDicBoss2.Add ("drop_units", boss2DropList);
		jsonDicBoss2.Add ("is_boss", 0);
		jsonDicBoss2.Add ("boss_name", string.Empty);
		bossList1.Add (jsonDicBoss2);

		// Battle 1 holds the first two enemies and battle 2, built next, holds only the third,
		// which agrees with battle_count 2 below.
		Dictionary<string, object> jsonDicBattle1 = new Dictionary<string, object>();
		jsonDicBattle1.Add ("battle_no", 1);
		jsonDicBattle1.Add ("units", bossList1);
		List<object> battleList = new List<object>();
		battleList.Add (jsonDicBattle1);

		Dictionary<string, object> jsonDicBoss3 = new Dictionary<string, object>();
		jsonDicBoss3.Add ("unit_id", 3);
		Dictionary<string, object> jsonDicBoss3Position = new Dictionary<string, object>();
		jsonDicBoss3Position.Add ("x", 0.0f);
		jsonDicBoss3Position.Add ("y", 0.0f);
		jsonDicBoss3.Add ("position", jsonDicBoss3Position);
		jsonDicBoss3.Add ("size", 3);
		jsonDicBoss3.Add ("def", 0.3f);
		jsonDicBoss3.Add ("hp", 3000);
		jsonDicBoss3.Add ("atk", 800);
		jsonDicBoss3.Add ("heal_count", 3);
		List<object> boss3ActionList = new List<object>();
		Dictionary<string, object> jsonDicBoss3Action1 = new Dictionary<string, object>();
		jsonDicBoss3Action1.Add ("type", (int)EnemyActionTypes.Skill);
		jsonDicBoss3Action1.Add ("turn", 5);
		boss3ActionList.Add ((object)jsonDicBoss3Action1);
		jsonDicBoss3.Add ("actions", boss3ActionList);
		List<object> boss3DropList = new List<object>();
		Dictionary<string, object> jsonDicBoss3Drop = new Dictionary<string, object>();
		jsonDicBoss3Drop.Add ("unit_id", 3);
		jsonDicBoss3Drop.Add ("rate", 0.02f);
		boss3DropList.Add ((object)jsonDicBoss3Drop);
		jsonDicBoss3.Add ("drop_units", boss3DropList);
		jsonDicBoss3.Add ("is_boss", 1);
		jsonDicBoss3.Add ("boss_name", "ボス");
		List<object> bossList2 = new List<object>();
		bossList2.Add (jsonDicBoss3);

		Dictionary<string, object> jsonDicBattle2 = new Dictionary<string, object>();
		jsonDicBattle2.Add ("battle_no", 2);
		jsonDicBattle2.Add ("units", bossList2);
		battleList.Add (jsonDicBattle2);

		Dictionary<string, object> jsonDic = new Dictionary<string, object>();
		jsonDic.Add ("result", 0);
		jsonDic.Add ("error_cd", string.Empty);
		jsonDic.Add ("quest_id", 1);
		jsonDic.Add ("mode", 0);
		jsonDic.Add ("nml_bgm", "normal_bgm1");
		jsonDic.Add ("boss_bgm", "boss_bgm1");
		jsonDic.Add ("quest_bg", "background1");
		jsonDic.Add ("battle_count", 2);
		jsonDic.Add ("identifier", "test");
		// parameters is a List<object>, which implements IList, so the as cast in
		// DeserializeResponse succeeds for this sample.
		jsonDic.Add ("parameters", battleList);

		return DeserializeResponse( jsonDic );
	}
}
