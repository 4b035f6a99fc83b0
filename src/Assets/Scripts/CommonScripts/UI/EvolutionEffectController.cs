/*
 * Plays a unit evolution animation on a UI panel. Show resets the base unit image to the centre,
 * hidden, sets the starting sprite and activates the object. The caller then runs StartAnimation
 * as a coroutine: it bobs the unit, swaps in the evolved sprite, drops it back to the centre and
 * shows a rarity logo. Particle and logo objects are cloned from serialized prefabs, and the
 * coroutine destroys the auras and the logo before it ends. Hide clears the sprite and deactivates
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EvolutionEffectController : MonoBehaviour
{
	[SerializeField]
	private Canvas particleCanvas;
	[SerializeField]
	private Canvas frontParticleCanvas;
	[SerializeField]
	private GameObject lightEffect;
	[SerializeField]
	private GameObject aura1Effect;
	[SerializeField]
	private GameObject aura2Effect;
	[SerializeField]
	private Image baseUnit;
	[SerializeField]
	private GameObject rareLogo;
	[SerializeField]
	private GameObject superRareLogo;
	[SerializeField]
	private GameObject ultraRareLogo;

	public void Show(Sprite baseUnitImage, SlammerEvolutionArgument arg)
	{
		// Reset runs before the sprite is assigned, so the new sprite starts centred and invisible
		// until StartAnimation enables it.
		UIReset();
		baseUnit.sprite = baseUnitImage;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Show and StartAnimation both call this, so every run begins from the same centred, hidden
	/// state.
	/// </summary>
	private void UIReset()
	{
		// ベースとなるユニットの位置を初期位置へ移動
		baseUnit.transform.localPosition = Vector3.zero;

		// ベースとなるユニットの描画を不可視へ変更
		baseUnit.enabled = false;
	}

	public void Hide()
	{
		baseUnit.sprite = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Total run time is about one frame + 21 × 0.1 s + 0.5 s + 20 × 0.05 s + the final hold, i.e.
	/// roughly 5.1 s for rare up to 3 and 6.1 s above.
	/// </summary>
	public IEnumerator StartAnimation(Sprite evolutionUnitImage, int rare)
	{
		UIReset();
		GameObject aura1 = GenerateAura1Particle();
		// The unit stays hidden until the end of the frame in which the first aura was spawned.
		yield return new WaitForEndOfFrame();

		baseUnit.enabled = true;

		for (int i = 0; i <= 20; i++)
		{
			// PingPong(i, 10) rises 0→10 and falls back to 0 over i = 0..20, so y goes 25, 20, …
			// -25 at i = 10, then back to 25; e.g. i = 3 gives (5 - 3) × 5 = 10.
			baseUnit.transform.SetLocalPositionY((5 - Mathf.PingPong(i, 10)) * 5f);
			yield return new WaitForSeconds(0.1f);

			// The check follows the wait, so the light particle appears after 14 waits, about 1.4
			// s into the bob.
			if (i == 13)
			{
				GenerateLightParticle();
			}
		}

		if (aura1 != null) Destroy(aura1);

		baseUnit.enabled = false;
		// The evolved sprite starts hidden at y = 200; the 20 steps of -10 below bring it back to
		// 0.
		baseUnit.transform.SetLocalPositionY(200);
		baseUnit.sprite = evolutionUnitImage;

		GameObject aura2 = GenerateAura2Particle();
		yield return new WaitForSeconds(0.5f);

		GameObject logo = GenerateLogo(rare);

		baseUnit.enabled = true;
		for (int i = 0; i <= 19; i++)
		{
			yield return new WaitForSeconds(0.05f);
			baseUnit.transform.SetLocalPositionY(baseUnit.transform.localPosition.y - 10);
		}
		// This also resets x and z, which the bob loop never touched.
		baseUnit.transform.localPosition = Vector3.zero;

		// Rare 4 and above, which get the super or ultra rare logo, hold 2.5 s; everything else
		// holds 1.5 s.
		if (rare > 3)
		{
			yield return new WaitForSeconds(2.5f);
		}
		else
		{
			yield return new WaitForSeconds(1.5f);
		}

		if (logo != null) Destroy(logo);
		if (aura2 != null) Destroy(aura2);
	}

	private GameObject GenerateLightParticle()
	{
		GameObject effect = Instantiate(lightEffect);
		// SetParent keeps the world position by default, so scale and local position are
		// reassigned afterwards to the prefab's own local values.
		effect.transform.SetParent(frontParticleCanvas.transform);
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = lightEffect.transform.localPosition;

		return effect;
	}

	private GameObject GenerateAura1Particle()
	{
		GameObject effect = Instantiate(aura1Effect);
		effect.transform.SetParent(particleCanvas.transform);
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = aura1Effect.transform.localPosition;

		return effect;
	}

	private GameObject GenerateAura2Particle()
	{
		GameObject effect = Instantiate(aura2Effect);
		effect.transform.SetParent(particleCanvas.transform);
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = aura2Effect.transform.localPosition;

		return effect;
	}

    /// <summary>
    /// Above 4 gives ultra rare, 4 super rare, 3 rare; any other value, e.g. 2 or 0, returns null
    /// and no logo is shown.
    /// </summary>
    private GameObject GenerateLogo(int rarity)
    {
        GameObject logo = null;
        if (rarity > 4)
        {
            logo = GenerateUltraRareLogo();
        }
        else if (rarity == 4)
        {
            logo = GenerateSuperRareLogo();
        }
        else if (rarity == 3)
        {
            logo = GenerateRareLogo();
        }

        return logo;
    }

	private GameObject GenerateRareLogo()
	{
        return GenerateLogoImpl(rareLogo);
	}

	private GameObject GenerateSuperRareLogo()
	{
        return GenerateLogoImpl(superRareLogo);
	}

	private GameObject GenerateUltraRareLogo()
	{
        return GenerateLogoImpl(ultraRareLogo);
	}


	/// <summary>
	/// ロゴ生成
	/// </summary>
	/// <param name="origin_logo">ロゴの元</param>
	private GameObject GenerateLogoImpl(GameObject origin_logo)
	{
        GameObject logo = Instantiate(origin_logo);
		// The logo is parented to this object, not a particle canvas, and scale is reset for the
		// same reason as the particles.
		logo.transform.SetParent(this.transform);
		logo.transform.localScale = Vector3.one;
		// ロゴのサイズ取得
		RectTransform rectTransform = logo.GetComponent<RectTransform>();
		// RectTransformが無い場合の補正値
		float addition_value = 100f;
		if(null != rectTransform)
		{
			// The logo's centre is placed half its height above the top of the base unit rect, so
			// its bottom edge meets that top; e.g. height 80 and yMax 150 give y = 190. Without a
			// RectTransform the offset stays 100.
			addition_value = rectTransform.sizeDelta.y / 2;
		}
		// 配置
		logo.transform.localPosition = new Vector3(0, baseUnit.rectTransform.rect.yMax + addition_value, 0);

		return logo;
	}
}
