/*
 * A long-press button whose release can be held back: PointerUp keeps pressed set while the
 * NLScrollRect's CheckPressedStill returns true.
 */
using UnityEngine;

public class ScrollLongPressButton : LongPressButton {

	public NLScrollRect Scroll { get; set; }

	protected override void PointerDown()
	{
		this.pressed = true;
		this.tapped = true;
		this.triggerTime = Time.time + this.longPressTime;
	}

	protected override void PointerUp()
	{
		// The scroll rect is looked up once and cached if unset.
		var scroll = this.Scroll ?? (this.Scroll = FindObjectOfType<NLScrollRect>());
		if (scroll.CheckPressedStill(this))
		{
			return;
		}
		this.pressed = false;
	}

	protected override void PointerExit()
	{
		this.pressed = false;
	}
}
