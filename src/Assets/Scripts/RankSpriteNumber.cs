/*
 * Draws a rank as one child Image per decimal digit. Images made by earlier calls are reused, and
 * those that a shorter number does not need are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランクを数字スプライトで表示する
/// 桁ごとにImageを子に持ち、足りなければ作る。
/// </summary>
public class RankSpriteNumber : MonoBehaviour
{
	/// <summary>数字スプライト (0〜9)</summary>
	[SerializeField]
	private Sprite[] numberSprites = null;

	/// <summary>桁ごとの画像 (上の桁から)</summary>
	private List<Image> digitImages = new List<Image>();

	/// <summary>
	/// ランクをセット
	/// </summary>
	public void SetRank(int rank)
	{
		// A negative rank is shown as 0.
		string digits = Mathf.Max(rank, 0).ToString();
		while (digitImages.Count < digits.Length)
		{
			GameObject digitObject = new GameObject("Digit" + digitImages.Count);
			digitObject.transform.SetParent(transform, false);
			digitImages.Add(digitObject.AddComponent<Image>());
		}

		for (int i = 0; i < digitImages.Count; i++)
		{
			bool use = i < digits.Length;
			digitImages[i].gameObject.SetActive(use);
			if (use)
			{
				// digits[i] - '0' turns the character into 0-9, so numberSprites must hold ten
				// sprites in digit order. For example, rank 305 uses sprites 3, 0 and 5.
				digitImages[i].sprite = numberSprites[digits[i] - '0'];
			}
		}
	}
}
