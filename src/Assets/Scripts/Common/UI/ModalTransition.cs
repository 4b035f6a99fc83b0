using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// モーダルのトランジション.
/// </summary>
public class ModalTransition : MonoBehaviour
{
	/// <summary>
	/// アニメーションフレーム.
	/// </summary>
	public int AnimationFrame = 5;

	/// <summary>
	/// 背景用キャンバスグループ.
	/// </summary>
	[SerializeField]
	private CanvasGroup canvasGroup;

	/// <summary>
	/// トランジション開始.
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator StartTransition()
	{
		this.gameObject.SetActive(true);

		canvasGroup.alpha = 1f;

		// Steps alpha down one step per frame. With 5 frames it goes 1, 0.8, 0.6, 0.4, 0.2, then
		// the object is hidden. Zero or fewer frames hide it at once.
		for (int i = AnimationFrame; 0 < i; i--) {
			//表示しながら薄くしていく
			canvasGroup.alpha = 1f / AnimationFrame * i;

			yield return null;
		}

		this.gameObject.SetActive(false);
	}
}
