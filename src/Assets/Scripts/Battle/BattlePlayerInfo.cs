/*
 * Shows one battle participant's HP as a slider ratio and "current / max" text, plus a turn
 * counter. Init must run before SetHp or Revival so maxHp is set. SetHp stops running tweens,
 * punches the text, then tweens the slider, with iTween calling UpdateHandler each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePlayerInfo : MonoBehaviour {
	
	[SerializeField]
	private Slider hpSlider;
	[SerializeField]
	private Text hpText;
	[SerializeField]
	private Transform center;
	[SerializeField]
	private Text turnCountText;
	
	//	istances
	private int maxHp;

	//===============================================
	// プロパティ
	//===============================================
	public Vector3 CenterPosition
	{
		get
		{
			if (center)
				return center.position;
			
			return Vector3.zero;
		}
		
	}
	//	ヒットポイントスライダーの場所
	public Vector3 HPSliderPosition
	{
		get
		{
			if (hpSlider)
				return hpSlider.transform.position;
			
			return Vector3.zero;
		}
	}
	
	public void Init(int totalHp) 
	{
		maxHp = totalHp;
		
		// Clamping to 1 keeps SetHp's ratio from dividing by zero.
		if (maxHp <= 0) {
			maxHp = 1;
		}
		
		hpSlider.maxValue = 1f;
		hpSlider.value    = 1f;

		hpText.text 	  = string.Format("{0} / {0}", maxHp.ToString("N0"));

		//	ターン数初期化
		turnCountText.text = string.Format("{0} {1}", "ターン数", 1);
	}

	// 復活メソッド
	public void Revival()
	{
		SetHp(maxHp);
	}
	
	public void SetHp(int hp) 
	{
		//	演出
		iTween.Stop(gameObject, "value");
		// Stopping old tweens first keeps two animations from driving the slider at once.
		iTween.Stop(gameObject, "punch");

		// Rounded to three decimals, e.g. 1234 / 5000 gives 0.247.
		float ratio = (float)System.Math.Round((double)hp / (double)maxHp ,3);

		hpText.text = string.Format("{0} / {1}", hp.ToString("N0"), maxHp.ToString("N0"));

		//	振動
		iTween.PunchScale(hpText.gameObject, iTween.Hash("x", 0.2f, "y", 0.2, "time", 2f));
						
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", hpSlider.value, 
			"to", ratio, 
			"time", 0.75f,
			"onupdate", "UpdateHandler",
			"onupdatetarget", gameObject
		));

	}

	//	ターンカウントセット
	public void SetTurnCount(int turn)
	{
		if (turnCountText) {
			turnCountText.text = string.Format("{0} {1}", "ターン数", turn);	
		}
	}

	//	value更新
	private void UpdateHandler(float value)
	{
		// Called by ValueTo's onupdate with each interpolated value.
		hpSlider.value = value;
	}
}
