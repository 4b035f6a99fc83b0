using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランクを数字スプライトで表示する
/// 桁ごとにImageを子に持ち、足りなければ作る。
/// </summary>
public class RankSpriteNumber : MonoBehaviour
{
	/// <summary>数字スプライト (0〜9)。無い数字は数字名のスプライトを作って代用</summary>
	[SerializeField]
	private Sprite[] numberSprites = null;

	/// <summary>代用スプライト (数字ごと)</summary>
	private Sprite[] substituteSprites = new Sprite[10];

	/// <summary>桁ごとの画像 (上の桁から)</summary>
	private List<Image> digitImages = new List<Image>();

	/// <summary>表示中のランク</summary>
	private int rank = 0;

	/// <summary>表示中のランク</summary>
	public int Rank
	{
		get { return rank; }
	}

	/// <summary>
	/// ランクをセット
	/// </summary>
	public void SetRank(int rank)
	{
		this.rank = rank;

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
				digitImages[i].sprite = GetNumberSprite(digits[i] - '0');
			}
		}
	}

	/// <summary>数字スプライトを取得</summary>
	private Sprite GetNumberSprite(int number)
	{
		if (numberSprites != null && numberSprites.Length > number && numberSprites[number] != null)
		{
			return numberSprites[number];
		}
		if (substituteSprites[number] == null)
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.name = number.ToString();
			substituteSprites[number] = Sprite.Create(texture, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			substituteSprites[number].name = number.ToString();
		}
		return substituteSprites[number];
	}
}
