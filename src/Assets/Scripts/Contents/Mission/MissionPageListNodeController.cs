/*
 * One reused row of the mission list. UpdateItem shows the mission number, count, achieved state
 * and icon, then picks the reward icon and label from the reward type of the mission's master
 * data. Taps are forwarded unconditionally to the base node selection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミッション一覧のノード
/// </summary>
public class MissionPageListNodeController : NodeController
{
	/// <summary>ミッション名.</summary>
	public Text TitleText;
	/// <summary>回数.</summary>
	public Text CountText;
	/// <summary>報酬.</summary>
	public Text RewardText;
	/// <summary>達成状況.</summary>
	public Text StatusText;
	/// <summary>達成状況アイコン.</summary>
	public Image MissionImage;
	/// <summary>報酬画像.</summary>
	public Image RewardImage;

	/// <summary>MissionDataとの紐付け.</summary>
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

	public void UpdateItem( int rowCount, MissionPageListNodeData data )
	{
		base.UpdateItem( rowCount );

		// A row with no data, or with data but no mission, is emptied and its reward icon hidden.
		if ( data == null || data.Mission == null )
		{
			Id = null;
			TitleText.text = string.Empty;
			CountText.text = string.Empty;
			RewardText.text = string.Empty;
			StatusText.text = string.Empty;
			MissionImage.sprite = null;
			RewardImage.enabled = false;
			return;
		}

		MissionData mission = data.Mission;
		// Only the Achieved status counts as achieved; any other status shows as not achieved.
		bool achieved = mission.Status == MissionStatusTypes.Achieved;

		Id = data.Id;
		// The title is built from the mission id; for example, id 12 gives the mission label
		// followed by 12.
		TitleText.text = string.Format( "ミッション{0}", mission.MissionID );
		CountText.text = string.Format( "{0}回", mission.Count );
		StatusText.text = achieved ? "達成済" : "未達成";
		MissionImage.sprite = Singleton<NLResourceManager>.Instance.GetMissionIconImage( achieved );

		// Reward text and icon start cleared, so an unknown reward type, missing master data, or a
		// unit reward with no character shows no reward.
		RewardText.text = string.Empty;
		RewardImage.enabled = false;
		if ( mission.MasterData != null )
		{
			switch ( mission.MasterData.reward_type )
			{
				case RewardType.Unit:
					// A unit reward shows the character's icon and name, and is left empty when
					// the character is missing.
					if ( mission.UnitCharacter != null )
					{
						RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetSlammerIcon( mission.UnitCharacter.CharacterParam.character_id );
						RewardImage.enabled = true;
						RewardText.text = mission.UnitCharacter.CharacterParam.name;
					}
					break;
				case RewardType.Gold:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.Money );
					RewardImage.enabled = true;
					RewardText.text = "お金";
					break;
				case RewardType.Diamond:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.Diamond );
					RewardImage.enabled = true;
					RewardText.text = "ダイヤ";
					break;
				case RewardType.FriendPoint:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.FriendPoint );
					RewardImage.enabled = true;
					RewardText.text = "フレンドポイント";
					break;
			}
		}
	}
}
