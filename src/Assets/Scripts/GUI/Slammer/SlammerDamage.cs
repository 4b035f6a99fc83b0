/*
 * Shows a damage total that counts up with a tween and fades the text out before destroying the
 * object. Each AddDamage stops any running tween, adds to the total and animates the displayed
 * number from the old total plus one up to the new one. DestroyDamage fades the text alpha from 1
 * to 0 and then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlammerDamage : MonoBehaviour
{
	[SerializeField]
	private Text DamageText;

	private int m_Damage;


	private void Start()
	{
		m_Damage = 0;
		// If no Text is assigned, the first Text found in the children is used.
		if(DamageText == null)
		{
			DamageText = GetComponentInChildren<Text>();
		}
		DamageText.text = string.Empty;
	}


	public void SetPosition(Vector3 pos)
	{
		this.transform.position = pos;
	}


	public void AddDamage(int damage, float time = 0.6f)
	{
		iTween.Stop(this.gameObject);

		m_Damage += damage;
		DamageText.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		// For example, a total of 10 plus a hit of 5 gives 15, so the text counts from 11 to 15
		// while scaled up to 1.4, and DamageComplete restores the scale.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", m_Damage - (damage - 1), "to", m_Damage, "time", time, "onUpdate", "UpdateDamage", "oncomplete", "DamageComplete", "oncompletetarget", this.gameObject));
	}


	public void ResetDamage()
	{
		iTween.Stop(this.gameObject);
		m_Damage = 0;
		DamageText.text = string.Empty;
	}


	private void UpdateDamage(float damage)
	{
		DamageText.text = Mathf.RoundToInt(damage).ToString("N0");
	}


	private void DamageComplete()
	{
		DamageText.transform.localScale = Vector3.one;
		DamageText.text = m_Damage.ToString("N0");
	}


	public void DestroyDamage()
	{
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.75f, "onupdate", "UpdateHandler", "onupdatetarget", this.gameObject, "oncomplete", "FinishDestroyAnimation", "oncompletetarget", this.gameObject));
	}


	private void UpdateHandler(float value)
	{
		var color = DamageText.color;
		color.a = value;
		DamageText.color = color;
	}


	public void FinishDestroyAnimation()
	{
		Destroy(this.gameObject);
	}
}
