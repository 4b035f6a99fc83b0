/*
 * Shows a rarity as up to eight images, turning image k on when Rare is at least k. A value of 3
 * shows images 1 to 3, 0 or less hides all, and above 8 shows all. Setting Rare before Awake only
 * stores it. Awake then sets isSetup and reassigns the stored value so the images catch up.
 */
using UnityEngine;
using UnityEngine.UI;

public class RareText : MonoBehaviour {

	[SerializeField] private Image rareImage1;
	[SerializeField] private Image rareImage2;
	[SerializeField] private Image rareImage3;
	[SerializeField] private Image rareImage4;
	[SerializeField] private Image rareImage5;
	[SerializeField] private Image rareImage6;
	[SerializeField] private Image rareImage7;
	[SerializeField] private Image rareImage8;

	private bool isSetup;
	protected int rare;
	public int Rare {
		get {
			return rare;
		}
		set {
			this.rare = value;
			if (this.isSetup) {
				this.rareImage1.gameObject.SetActive((this.rare - 1 >= 0));
				this.rareImage2.gameObject.SetActive((this.rare - 2 >= 0));
				this.rareImage3.gameObject.SetActive((this.rare - 3 >= 0));
				this.rareImage4.gameObject.SetActive((this.rare - 4 >= 0));
				this.rareImage5.gameObject.SetActive((this.rare - 5 >= 0));
				this.rareImage6.gameObject.SetActive((this.rare - 6 >= 0));
				this.rareImage7.gameObject.SetActive((this.rare - 7 >= 0));
				this.rareImage8.gameObject.SetActive((this.rare - 8 >= 0));
			}
		}
	}

	void Awake ()
	{
		this.isSetup = true;
		this.Rare = this.rare;
	}
}
