using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enemy info panel over an enemy slammer: hp and the turns left before each of its actions (recast).
/// </summary>
public class BattleEnemyInfo : MonoBehaviour
{
	[SerializeField]
	private Slider hpSlider;

	[SerializeField]
	private Text hpText;

	[SerializeField]
	private Text recast1Text;

	[SerializeField]
	private Text recast2Text;

	[SerializeField]
	private Text recast3Text;

	[SerializeField]
	private Text recast4Text;

	[SerializeField]
	private Text recast5Text;

	[SerializeField]
	private Color recastColor = Color.white;

	[SerializeField]
	private Color attackColor = Color.red;

	private int maxHp;


	/// <summary>
	/// Sets the hp, the recast counts and the size of the panel.
	/// </summary>
	public void Init(int hp, int? recast1, int? recast2, int? recast3, int? recast4, int? recast5, float size)
	{
		maxHp = hp > 0 ? hp : 1;

		if(hpSlider)
		{
			hpSlider.minValue = 0f;
			hpSlider.maxValue = 1f;
			hpSlider.value = 1f;
		}

		if(hpText)
			hpText.text = maxHp.ToString("N0");

		SetRecast(recast1, recast2, recast3, recast4, recast5);

		this.transform.localScale = new Vector3(size, size, size);
	}


	public void Show()
	{
		this.gameObject.SetActive(true);
	}


	public void Hide()
	{
		this.gameObject.SetActive(false);
	}


	/// <summary>
	/// Hides the panel when the enemy is down (asphyxia).
	/// </summary>
	public void HideInfo()
	{
		if(hpText)
			hpText.text = string.Empty;

		this.gameObject.SetActive(false);
	}


	public void DestroyInfo()
	{
		Destroy(this.gameObject);
	}


	public void SetPosition(Vector3 pos)
	{
		this.transform.position = pos;
	}


	public void SetHp(int hp)
	{
		if(hp < 0)
			hp = 0;

		if(hpSlider)
			hpSlider.value = (float)hp / (float)maxHp;

		if(hpText)
			hpText.text = hp.ToString("N0");
	}


	public void SetRecast(int? recast1, int? recast2, int? recast3, int? recast4, int? recast5)
	{
		SetRecastText(recast1Text, recast1);
		SetRecastText(recast2Text, recast2);
		SetRecastText(recast3Text, recast3);
		SetRecastText(recast4Text, recast4);
		SetRecastText(recast5Text, recast5);
	}


	/// <summary>
	/// Marks the action that the enemy is making now.
	/// </summary>
	public void Attack(int recastNo)
	{
		var text = GetRecastText(recastNo);
		if(text == null)
			return;

		text.color = attackColor;
		iTween.Stop(text.gameObject, "punch");
		iTween.PunchScale(text.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
	}


	/// <summary>
	/// The action is over: shows its next recast count.
	/// </summary>
	public void FinishAttack(int recastNo, int? recastCount)
	{
		var text = GetRecastText(recastNo);
		if(text == null)
			return;

		SetRecastText(text, recastCount);
	}


	private void SetRecastText(Text text, int? count)
	{
		if(text == null)
			return;

		text.color = recastColor;

		if(count.HasValue)
		{
			text.text = Mathf.Max(count.Value, 0).ToString();
			text.gameObject.SetActive(true);
		}
		else
		{
			text.text = string.Empty;
			text.gameObject.SetActive(false);
		}
	}


	private Text GetRecastText(int recastNo)
	{
		switch(recastNo)
		{
			case 1:
				return recast1Text;
			case 2:
				return recast2Text;
			case 3:
				return recast3Text;
			case 4:
				return recast4Text;
			case 5:
				return recast5Text;
		}

		return null;
	}
}
