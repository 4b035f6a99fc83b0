/*
 * Cancels long presses on child ScrollLongPressButtons once the view starts dragging. It keeps
 * isDragging so that a button released during a drag is told its press has ended.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 長押しボタンを載せるスクロールビュー
/// ドラッグ(スクロール)が始まったら、押されているボタンの長押しを取り消す。
/// </summary>
public class NLScrollRect : ScrollRect
{
	/// <summary>ドラッグ中か</summary>
	protected bool isDragging = false;

	/// <summary>
	/// ボタンを離した時、押下を続けるかどうか
	/// ドラッグ中はスクロール側が押下を預かり、ボタンの長押しは取り消す。
	/// </summary>
	/// <returns>押下を続ける(ボタン側で押下を解除しない)場合はtrue</returns>
	public bool CheckPressedStill(ScrollLongPressButton button)
	{
		if (isDragging)
		{
			button.EndPress();
			return true;
		}
		return false;
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		isDragging = true;
		// Every ScrollLongPressButton under this view gets EndPress when a drag starts, not only
		// the one being pressed.
		foreach (ScrollLongPressButton button in GetComponentsInChildren<ScrollLongPressButton>())
		{
			button.EndPress();
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		isDragging = false;
	}
}
