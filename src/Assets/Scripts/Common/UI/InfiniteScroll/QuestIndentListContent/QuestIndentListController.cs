/*
 * List node for one quest row. The two-argument UpdateItem fills the name, stamina, achievement
 * mark and the clear and event markers from a QuestIndentListNodeData, or blanks them all for
 * null. CellTapped reports the tap to the owning InfiniteScroll.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエスト一覧(字下げ表示)のノード
/// </summary>
public class QuestIndentListController : NodeController
{
	/// <summary>クエスト名.</summary>
	public Text TitleText;
	/// <summary>消費スタミナ.</summary>
	public Text StaminaText;
	/// <summary>達成度 (金・銀・銅).</summary>
	public Text AchievementText;
	/// <summary>クリアマーク.</summary>
	public GameObject ClearObject;
	/// <summary>イベントクエストマーク.</summary>
	public GameObject EventObject;
	/// <summary>QuestIndentListNodeDataとの紐付け.</summary>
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

	/// <summary>
	/// 更新
	/// </summary>
	public void UpdateItem( int rowCount, QuestIndentListNodeData data )
	{
		base.UpdateItem( rowCount );

		if ( data == null )
		{
			// A null row clears Id too, so a tap handler cannot link it back to stale data.
			Id = null;
			TitleText.text = string.Empty;
			StaminaText.text = string.Empty;
			AchievementText.text = string.Empty;
			ClearObject.SetActive( false );
			EventObject.SetActive( false );
		}
		else
		{
			Id = data.Id;
			TitleText.text = data.TitleString;
			// For example, a stamina of 10 shows as スタミナ 10.
			StaminaText.text = string.Format( "スタミナ {0}", data.Stamina );
			AchievementText.text = GetAchievementString( data.AchievementType );
			ClearObject.SetActive( data.IsClear );
			EventObject.SetActive( data.IsEventQuest );
		}
	}

	/// <summary>達成度の文字列</summary>
	protected string GetAchievementString( QuestAchievementTypes achievementType )
	{
		switch ( achievementType )
		{
			case QuestAchievementTypes.Gold:
				return "金";
			case QuestAchievementTypes.Silver:
				return "銀";
			case QuestAchievementTypes.Bronze:
				return "銅";
			// Any value other than gold, silver or bronze shows no mark.
			default:
				return string.Empty;
		}
	}
}
