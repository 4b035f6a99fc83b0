using System.Collections;
using UnityEngine;

/// <summary>
/// コンテンツ切り替え時のスライド演出
/// 描画がないので演出は待ち時間なしで終わる (コンテンツの位置は動かさない)。
/// </summary>
public class ContentsSlider : MonoBehaviour
{
	/// <summary>RectTransform</summary>
	protected RectTransform rectTransform;
	/// <summary>RectTransform</summary>
	protected RectTransform SliderRectTransform
	{
		get
		{
			// Looked up on first use and kept. Unity's == null also holds for a destroyed
			// component, so the lookup is repeated after that.
			if (rectTransform == null)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			return rectTransform;
		}
	}

	/// <summary>
	/// 縦サイズに基づいて横幅を変更する
	/// </summary>
	public void ContentsSizeFit(float width, float height)
	{
		SliderRectTransform.SetSizeDelta(width, height);
	}

	/// <summary>
	/// 非表示演出 (画面外へスライド)
	/// </summary>
	public IEnumerator DeactiveAnimation()
	{
		yield break;
	}

	/// <summary>
	/// 表示演出 (画面内へスライド)
	/// </summary>
	public IEnumerator ActiveAnimation()
	{
		yield break;
	}
}
