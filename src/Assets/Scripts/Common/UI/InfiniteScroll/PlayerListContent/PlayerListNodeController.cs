/*
 * Holds one player row's data and the node that draws it. The list content finds a
 * PlayerListNodeData for a row and passes it to UpdateItem, which fills the ambition, name, rank
 * and remark texts, the friend mark and the unit icon, or blanks all of them when no data was
 * found. The isPoint flag makes the remark show either friend points or elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>NodeDataクラス</summary>
[System.Serializable]
public class PlayerListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>プレイヤー固有ID</summary>
	public int Id;
	/// <summary>UserId</summary>
	public string UserId;
	/// <summary>プレイヤー名.</summary>
	public string NickName;
	/// <summary>プレイヤーランク.</summary>
	public int PlayerLevel;
	/// <summary>経過時間（今日からの日数）.</summary>
	public int ElapsedTime;
	/// <summary>フレンドポイント.</summary>
	public int FriendPoint;
	/// <summary>代表ユニット.</summary>
	public UnitCoreData CoreData;
	/// <summary>友達状態</summary>
	public FriendCondition Condition;
	/// <summary>全部初期化されたデータを生成.</summary>
	public PlayerListNodeData( int index, int id, string userId, string name, int level, int time, int point, FriendCondition condition, UnitCoreData unit )
	{
		Index = index;
		Id = id;
		UserId = userId;
		NickName = name;
		PlayerLevel = level;
		ElapsedTime = time;
		FriendPoint = point;
		Condition = condition;
		CoreData = unit;
	}
}

public class PlayerListNodeController : NodeController
{
	[SerializeField]
	protected SlammerIconController slammerIcon;

	/// <summary>覇気.</summary>
	public Text AmbitionText;
	/// <summary>名前.</summary>
	public Text NameText;
	/// <summary>Lv.</summary>
	public Text LevelText;
	/// <summary>備考欄.</summary>
	public Text RemarkText;
	/// <summary>フレンドマーク.</summary>
	public GameObject FriendMark;
	/// <summary>FriendPlayerとの紐付け.</summary>
	public int? Id;

	/// <summary>
	/// 更新
	/// </summary>
	public override void UpdateItem( int rowCount )
	{
		base.UpdateItem( rowCount );
	}
	
	/// <summary>
	/// 終了化
	/// </summary>
	public override void Deactivate()
	{
		base.Deactivate();
	}

	/// <summary>
	/// ノードをタップしたら通知.
	/// </summary>
	public void CellTapped()
	{
		OnNodeSelected();
	}
	
	public void UpdateItem( int rowCount, PlayerListNodeData data, bool isPoint )
	{
		base.UpdateItem( rowCount );

		if ( data == null )
		{
			// Id becomes null so a blank recycled node keeps no link to a player, and the icon is
			// emptied so nothing from the node's previous row stays visible.
			Id = null;
			AmbitionText.text = string.Empty;
			NameText.text = string.Empty;
			LevelText.text = string.Empty;
			RemarkText.text = string.Empty;
			FriendMark.SetActive( false );

			slammerIcon.SetEmpty();
		}
		else
		{
			Id = data.Id;
			// Ambition is read from the representative unit, so CoreData has to be set whenever
			// data is non-null.
			AmbitionText.text = string.Format( "覇気{0}", data.CoreData.Ambition );
			NameText.text = data.NickName;
			LevelText.text = string.Format( "ランク：{0}", data.PlayerLevel );
			if ( isPoint )
			{
				// In point mode the mark shows only for FriendCondition.Friend, and the remark
				// stays empty unless the points are positive, e.g. 10 shows the +10 text and 0
				// shows nothing.
				FriendMark.SetActive( data.Condition == FriendCondition.Friend );
				RemarkText.text = ( data.FriendPoint > 0 ) ? string.Format("フレンドポイント+{0}", data.FriendPoint) : string.Empty;
			}
			else
			{
				FriendMark.SetActive( false );
				// Otherwise the remark is built from ElapsedTime, which counts days, and the
				// friend mark stays hidden.
				RemarkText.text = Utility.GetElapsedTimeString( data.ElapsedTime );
			}

			slammerIcon.SetupIconFriendData( data.Id, data.CoreData, IconTextTypes.Level );
		}
	}
}
