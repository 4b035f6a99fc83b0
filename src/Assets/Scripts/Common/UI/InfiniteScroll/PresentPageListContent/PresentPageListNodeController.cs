/*
 * Holds one present row's data and the node that shows it. UpdateItem fills the sender title, a
 * reward icon and label chosen by present type, and how long ago the present arrived. When given
 * null data it blanks everything.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>NodeDataクラス</summary>
[System.Serializable]
public class PresentPageListNodeData
{
	/// <summary>データ番号</summary>
	public int Index;
	/// <summary>プレゼント固有ID</summary>
	public int Id;

	/// <summary>プレゼントデータ.</summary>
	public PresentData Present;

	public PresentPageListNodeData( int index, int id, PresentData presentData )
	{
		Index = index;
		Id = id;
		Present = presentData;
	}
}

public class PresentPageListNodeController : NodeController
{
	/// <summary>送信元テキスト.</summary>
	public Text CommentText;
	/// <summary>プレゼント内容（数も含む）テキスト.</summary>
	public Text RewardText;
	/// <summary>受取り日付.</summary>
	public Text DateText;
	/// <summary>プレゼント画像.</summary>
	public Image RewardImage;

	/// <summary>MessageDataとの紐付け.</summary>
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
	
	public void UpdateItem( int rowCount, PresentPageListNodeData data )
	{
		base.UpdateItem( rowCount );

		if ( data == null )
		{
			// A null Id marks the recycled node as showing no present.
			Id = null;
			CommentText.text = string.Empty;
			RewardText.text = string.Empty;
			DateText.text = string.Empty;
			RewardImage.enabled = false;
		}
		else
		{
			Id = data.Id;
			CommentText.text = data.Present.Title;
			// Each known reward type sets its own icon and label, e.g. a Money present with Num
			// 500 shows the money icon and a 500G label; unit presents use the character's own
			// icon and name instead of an amount.
			switch ( data.Present.PresentType )
			{
				case PresentTypes.Unit:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetSlammerIcon( data.Present.UnitCharacter.CharacterParam.character_id );
					RewardImage.enabled = true;
					RewardText.text = data.Present.UnitCharacter.CharacterParam.name;
					break;
				case PresentTypes.Money:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.Money );
					RewardImage.enabled = true;
					RewardText.text = string.Format( "金 {0}G", data.Present.Num );
					break;
				case PresentTypes.Diamond:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.Diamond );
					RewardImage.enabled = true;
					RewardText.text = string.Format( "ダイヤ{0}個", data.Present.Num );
					break;
				case PresentTypes.FriendPoint:
					RewardImage.sprite = Singleton<NLResourceManager>.Instance.GetRewardIconImage( PresentTypes.FriendPoint );
					RewardImage.enabled = true;
					RewardText.text = string.Format( "フレンドポイント{0}p", data.Present.Num );
					break;
				// Any other type hides the image and clears the reward text, so nothing from a
				// previous row remains.
				default:
					RewardText.text = string.Empty;
					RewardImage.enabled = false;
					break;
			}
			if ( data.Present.PresentDate.HasValue )
			{
				// Age is measured from PresentDate to the local clock, e.g. a present dated three
				// days ago gives a three-day TimeSpan for the elapsed-time text.
				var todayTimeSpan = System.DateTime.Now.Subtract( data.Present.PresentDate.Value );
				DateText.text = Utility.GetElapsedTimeString( todayTimeSpan );
			}
			else
			{
				// A present without a date shows no age.
				DateText.text = string.Empty;
			}
		}
	}
}
