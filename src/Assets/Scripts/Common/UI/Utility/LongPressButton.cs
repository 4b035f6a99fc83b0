/*
 * Tells a short tap from a long press on one control. A pointer down arms a timer, and Update
 * raises the long-press events once that timer has passed while the press is still held. OnClick
 * raises the tap events only if no long press has used up the touch. The pressed and tapped flags
 * are shared by these paths, and each event is raised for both the long id and the int id.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

/// <summary>
/// ボタンの短押し・長押しイベントを管理するクラス
/// </summary>
public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	#region Types
	[Serializable] public class ItemPressEvent : UnityEngine.Events.UnityEvent<long> { }
	[Serializable] public class ItemLongPressEvent : UnityEngine.Events.UnityEvent<long> { }
	[Serializable] public class ItemPressEvent_Int : UnityEngine.Events.UnityEvent<int> { }
	[Serializable] public class ItemLongPressEvent_Int : UnityEngine.Events.UnityEvent<int> { }
	#endregion
	
	#region Delegate
	public ItemPressEvent OnItemPress;
	public ItemLongPressEvent OnItemLongPress;
	public ItemPressEvent_Int OnItemPress_Int;
	public ItemLongPressEvent_Int OnItemLongPress_Int;
	#endregion
	
	#region SerializeField
	[SerializeField]
	protected Button iconButton = null;
	
	[SerializeField]
	protected Image iconImage = null;
	
	[SerializeField]
	protected Text bottomText = null;
	#endregion
	
	#region Member Variables
	protected bool pressed = false;
	protected bool tapped = false;
	protected float triggerTime = 0f;
	protected bool tapDisabled = false;
	[SerializeField]
	protected float longPressTime = 0.5f;
	protected long id = -1;
	protected int id_int = -1;
	#endregion
	
	#region Callback from Button
	/// <summary>
	/// ボタンが押された場合
	/// </summary>
	public void OnClick()
	{
		if ( !tapDisabled && tapped )
		{
			// タップ
			if ( OnItemPress != null )
			{
				OnItemPress.Invoke( id );
			}
			
			if ( OnItemPress_Int != null )
			{
				OnItemPress_Int.Invoke( id_int );
			}
		}
		
		// Both flags are reset whether or not a tap fired, so each press is handled once.
		pressed = false;
		tapped = false;
	}
	#endregion
	
	#region IPointerDownHandler Registered Methods
	public void OnPointerDown(PointerEventData eventData)
	{
		PointerDown();
	}
	#endregion
	
	#region IPointerUpHandler Registered Methods
	public void OnPointerUp(PointerEventData eventData)
	{
		PointerUp();
	}
	#endregion
	
	#region IPointerExitHandler Registered Methods
	public void OnPointerExit(PointerEventData eventData)
	{
		PointerExit();
	}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// 長押しのキャンセル
	/// </summary>
	public void EndPress()
	{
		pressed = false;
	}
	#endregion
	
	#region Private Methods
	protected virtual void PointerDown()
	{
		// 時間で判定.
		pressed = true;
		tapped = true;
		// The long press is due longPressTime seconds after the press, e.g. pressed at 10.0 with
		// 0.5 gives 10.5.
		triggerTime = Time.time + longPressTime;
	}
	
	protected virtual void PointerUp()
	{
		// Only pressed is cleared, so a release before the timer keeps tapped true and the next
		// OnClick counts as a tap.
		pressed = false;
	}
	
	protected virtual void PointerExit()
	{
		// Dragging off the control cancels the long press but leaves a tap pending.
		pressed = false;
	}
	
	protected virtual void Update()
	{
		// Fires strictly after triggerTime, e.g. on the first frame past 10.5. Both flags are then
		// cleared, so the long press fires once and a later OnClick raises no tap.
		if (pressed && triggerTime < Time.time)
		{
			// 長押し
			
			if ( OnItemLongPress != null )
			{
				OnItemLongPress.Invoke( id );
			}

			if ( OnItemLongPress_Int != null )
			{
				OnItemLongPress_Int.Invoke( id_int );
			}
			
			pressed = false;
			tapped = false;
		}
	}
	#endregion
}
