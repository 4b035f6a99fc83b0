/*
 * Sets the attached Image's sizeDelta to its sprite's pixel size times the larger of the two
 * modal-to-sprite ratios, once at Start, so the aspect ratio is kept and one axis matches
 * ParentModal while the other extends past it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Image))]
public class ModalBackgroundImageScaler : MonoBehaviour {
	public RectTransform ParentModal;
	protected Image backgroundImage;
	protected RectTransform rectTransform;

	public Image BackgroundImage {
		get {
			if (backgroundImage == null) {
				backgroundImage = GetComponent<Image> ();
			}
			return backgroundImage;
		}
	}

	public RectTransform _RectTransform { 
		get {
			if (rectTransform == null) {
				rectTransform = GetComponent<RectTransform> ();
			}
			return rectTransform;
		} 
	}

	private float imageWidth;
	private float imageHeight;

	private void Start ()
	{
		SizeFit ();
	}

	private void Update ()
	{
	}
	
	private void SizeFit ()
	{
		imageWidth = BackgroundImage.sprite.rect.width;
		imageHeight = BackgroundImage.sprite.rect.height;
		
		float magnificationX = ParentModal.rect.width / imageWidth;
		float magnificationY = ParentModal.rect.height / imageHeight;
		
		// Example: a modal of 800x600 and a sprite of 400x400 give ratios 2 and 1.5, so the else
		// branch uses 2 and sets 800x800.
		if (magnificationX < magnificationY) {
			_RectTransform.sizeDelta = new Vector2 (imageWidth * magnificationY, imageHeight * magnificationY);
		} else {
			_RectTransform.sizeDelta = new Vector2 (imageWidth * magnificationX, imageHeight * magnificationX);
		}
	}
}
