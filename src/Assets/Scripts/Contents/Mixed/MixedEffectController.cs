/*
 * Drives the merge effect. Show fills a base image and up to ten material slots. StartAnimation
 * then spins and shrinks the material group, spawns one particle clone partway through, and pulses
 * the base image by an amount set by resultType. Both call UIReset first, so the effect can be
 * replayed after a run left the materials shrunk, rotated or hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 合成エフェクトコントロールクラス.
/// </summary>
public class MixedEffectController : MonoBehaviour
{
	/// <summary>
	/// 親キャンバス.
	/// </summary>
	[SerializeField]
	private Canvas parentCanvas;	

	/// <summary>
	/// エフェクト用.
	/// </summary>
	[SerializeField]
	private GameObject mixedEffect;

	/// <summary>
	/// 素材ユニット表示用.
	/// </summary>
	[SerializeField]
	private Transform materialUnits;

	/// <summary>
	/// 元になるユニット画像.
	/// </summary>
	[SerializeField]
	private Image baseUnit;

	/// <summary>
	/// 素材の元ユニット画像1.
	/// </summary>
	[SerializeField]
	private Image materialUnit1;

	/// <summary>
	/// 素材の元ユニット画像2.
	/// </summary>
	[SerializeField]
	private Image materialUnit2;

	/// <summary>
	/// 素材の元ユニット画像3.
	/// </summary>
	[SerializeField]
	private Image materialUnit3;

	/// <summary>
	/// 素材の元ユニット画像4.
	/// </summary>
	[SerializeField]
	private Image materialUnit4;

	/// <summary>
	/// 素材の元ユニット画像5.
	/// </summary>
	[SerializeField]
	private Image materialUnit5;

	/// <summary>
	/// 素材の元ユニット画像6.
	/// </summary>
	[SerializeField]
	private Image materialUnit6;

	/// <summary>
	/// 素材の元ユニット画像7.
	/// </summary>
	[SerializeField]
	private Image materialUnit7;

	/// <summary>
	/// 素材の元ユニット画像8.
	/// </summary>
	[SerializeField]
	private Image materialUnit8;

	/// <summary>
	/// 素材の元ユニット画像9.
	/// </summary>
	[SerializeField]
	private Image materialUnit9;

	/// <summary>
	/// 素材の元ユニット画像10.
	/// </summary>
	[SerializeField]
	private Image materialUnit10;

	/// <summary>
	/// 表示処理.
	/// </summary>
	public void Show(Sprite baseUnitImage, SlammerMixedResultArgument arg)
	{
		this.baseUnit.sprite = baseUnitImage;
		// The base image is drawn only when a sprite is given.
		this.baseUnit.enabled = baseUnitImage != null;

		this.UIReset();

		// 全て表示から外す.
		this.HideMaterialImage();
			
		// 利用素材IDから画像を設定.
		if (arg != null && arg.MaterialList != null) {
			// Slots are filled in list order from 1. Ids past the tenth match no switch case and
			// are dropped, and unused slots stay hidden from HideMaterialImage.
			int index = 1;
			foreach (int id in arg.MaterialList) {
				this.SetMaterialImage(index, Singleton<NLResourceManager>.Instance.GetSlammerIcon(id));
				index++;
			}
		}

		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// UIリセット.
	/// </summary>
	private void UIReset()
	{
		this.baseUnit.transform.localScale = Vector3.one;
		this.materialUnits.localScale = Vector3.one;
		this.materialUnits.localRotation = Quaternion.identity;
		// Re-activates the material group that StartAnimation hides near the end of a run.
		this.materialUnits.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 表示していた素材画像を非表示.
	/// </summary>
	private void HideMaterialImage()
	{
		this.materialUnit1.enabled = false;
		this.materialUnit2.enabled = false;
		this.materialUnit3.enabled = false;
		this.materialUnit4.enabled = false;
		this.materialUnit5.enabled = false;
		this.materialUnit6.enabled = false;
		this.materialUnit7.enabled = false;
		this.materialUnit8.enabled = false;
		this.materialUnit9.enabled = false;
		this.materialUnit10.enabled = false;
	}
	
	/// <summary>
	/// 素材品画像を設定.
	/// </summary>
	/// <param name='imageSprite'>
	/// Image sprite.
	/// </param>
	private void SetMaterialImage(int number, Sprite imageSprite)
	{
		// Numbers outside 1 to 10 match no case and change nothing.
		switch(number)
		{
		case 1:
			this.materialUnit1.sprite = imageSprite;
			this.materialUnit1.enabled = true;
			break;
		case 2:
			this.materialUnit2.sprite = imageSprite;
			this.materialUnit2.enabled = true;
			break;
		case 3:
			this.materialUnit3.sprite = imageSprite;
			this.materialUnit3.enabled = true;
			break;
		case 4:
			this.materialUnit4.sprite = imageSprite;
			this.materialUnit4.enabled = true;
			break;
		case 5:
			this.materialUnit5.sprite = imageSprite;
			this.materialUnit5.enabled = true;
			break;
		case 6:
			this.materialUnit6.sprite = imageSprite;
			this.materialUnit6.enabled = true;
			break;
		case 7:
			this.materialUnit7.sprite = imageSprite;
			this.materialUnit7.enabled = true;
			break;
		case 8:
			this.materialUnit8.sprite = imageSprite;
			this.materialUnit8.enabled = true;
			break;
		case 9:
			this.materialUnit9.sprite = imageSprite;
			this.materialUnit9.enabled = true;
			break;
		case 10:
			this.materialUnit10.sprite = imageSprite;
			this.materialUnit10.enabled = true;
			break;
		}
	}
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		this.baseUnit.sprite = null;
		this.baseUnit.enabled = false;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 演出用処理開始.
	/// </summary>
	public IEnumerator StartAnimation(int resultType)
	{
		// UIリセット.
		this.UIReset();

		yield return new WaitForSeconds(0.5f);


		float animationTime = 1.0f;
		
		// Over one second the group turns 540 degrees and loses 0.9 of its scale, leaving it near
		// 0.1.
		float rotatePerSecond = 540f / animationTime;
		float scalePerSecond = 0.9f / animationTime;
		
		float startTime = Time.time;
		float deltaTime = 0f;
		
		// エフェクト生成フラグ.
		bool generateParticle = false;


		// 吸い込まれる動き.
		while (animationTime > 0)
		{
			// Elapsed time comes from Time.time differences. The last step can take animationTime
			// below zero, so the group may end just past 0.1 scale and 540 degrees.
			yield return new WaitForEndOfFrame();

			deltaTime = Time.time - startTime;
			startTime = Time.time;
			animationTime -= deltaTime;
			
			// スケール減算.
			materialUnits.localScale = new Vector3(
				this.materialUnits.localScale.x - (scalePerSecond * deltaTime), 
				this.materialUnits.localScale.y - (scalePerSecond * deltaTime), 
				this.materialUnits.localScale.z);
			
			// 進化時エフェクトと同じ回転処理.
			materialUnits.Rotate(Vector3.back, (rotatePerSecond * deltaTime));

			// 0.7秒を切ったら.
			if(animationTime < 0.7f && generateParticle == false)
			{
				// エフェクト生成.
				generateParticle = true;
				// Spawned once, on the first frame with under 0.7 seconds left, about 0.3 seconds
				// into the motion. The flag stops repeats.
				GenerateParticle();
			}
		}


		// 結果によってスケール値を変更.
		float maxScale = 1.4f + (resultType * 0.4f);

		// The base image then steps through 1.1, 1.2, maxScale, maxScale minus 0.2 and maxScale
		// minus 0.4, then 1, one frame each. With resultType 0 the maxScale steps are 1.4, 1.2 and
		// 1.0. With 2 they are 2.2, 2.0 and 1.8.
		this.baseUnit.transform.SetLocalScale(1.1f, 1.1f, 1.1f);

		// The materials are hidden one frame after the pulse begins.
		yield return new WaitForEndOfFrame();

		// 吸い込まれた画像を非表示.
		this.materialUnits.gameObject.SetActive(false);

		this.baseUnit.transform.SetLocalScale(1.2f, 1.2f, 1.2f);
		yield return new WaitForEndOfFrame();
		
		this.baseUnit.transform.SetLocalScale(maxScale, maxScale, maxScale);
		yield return new WaitForEndOfFrame();
		
		maxScale -= 0.2f;
		this.baseUnit.transform.SetLocalScale(maxScale, maxScale, maxScale);
		yield return new WaitForEndOfFrame();
		
		maxScale -= 0.2f;
		this.baseUnit.transform.SetLocalScale(maxScale, maxScale, maxScale);
		
		yield return new WaitForEndOfFrame();
		this.baseUnit.transform.localScale = Vector3.one;

		// A final 0.3-second hold, so a caller yielding on this coroutine resumes after it.
		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// パーティクル生成.
	/// </summary>
	/// <returns>The particle.</returns>
	public GameObject GenerateParticle()
	{
		// Clones the mixedEffect template under parentCanvas and copies the template's local
		// position onto the clone. StartAnimation discards the returned object.
		GameObject effect = Instantiate(mixedEffect);
		
		// SetParent keeps the world position by default, so the local scale and position are set
		// explicitly afterwards.
		effect.transform.SetParent(this.parentCanvas.transform);
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = this.mixedEffect.transform.localPosition;
		
		return effect;
	}
}
