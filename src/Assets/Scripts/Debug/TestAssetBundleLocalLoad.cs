/*
 * Test screen that times loading sprites from local asset bundles. It loads a normal or HD single
 * image into one Image, and five icons either from five separate bundles or from one pack bundle.
 * Each button handler clears the images, locks its buttons and starts a coroutine. The coroutine
 * first checks that AssetBatchLoader has finished and unlocks the buttons if it has not. After a
 * successful load it unloads the bundle and logs the elapsed time through NLDebug.
 */
using System.Collections;

using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

public class TestAssetBundleLocalLoad : MonoBehaviour
{
	public string AssetBundleName;
	public string Assetname;

	public string HDAssetBundleName;
	public string HDAssetname;

	[SerializeField]
	protected Image LoadedImage;
	[SerializeField]
	protected Button LoadButton;
	[SerializeField]
	protected Button HdLoadButton;
	[SerializeField]
	protected Button ResetButton;

	[SerializeField]
	protected Image IconImage1;
	[SerializeField]
	protected Image IconImage2;
	[SerializeField]
	protected Image IconImage3;
	[SerializeField]
	protected Image IconImage4;
	[SerializeField]
	protected Image IconImage5;
	[SerializeField]
	protected Button IconLoadButton;
	[SerializeField]
	protected Button IconPackLoadButton;
	[SerializeField]
	protected Button IconResetButton;

	private IEnumerator LoadAsset(string assetbundleName, string assetName)
	{
		// Nothing can load before the batch loader finishes, so the buttons return to their idle
		// state.
		if(!AssetBatchLoader.Instance.AssetBundlesLoadCompleted)
		{
			LoadedImage.sprite = null;

			LoadButton.interactable = true;
			HdLoadButton.interactable = true;
			ResetButton.interactable = false;
			yield break;
		}
		float startTime = NLDebug.StartTime();
		AssetBundleLoadOperationLocalAsset request = LocalAssetLoader.Instance.LoadAsset<Sprite>(assetbundleName, assetName);

		if (request == null)
		{
			ResetButton.interactable = true;
			yield break;
		}

		// Waits for the load operation to finish before the sprite is read from it.
		yield return StartCoroutine(request);

		Sprite image = request.GetAsset<Sprite>();

		if (image == null)
		{
			NLDebug.Log("Sprite Asset Load Null");
			ResetButton.interactable = true;
			yield break;
		}

		// The bundle is unloaded once the sprite has been taken from it, and the image is assigned
		// after that.
		LocalAssetLoader.Instance.UnloadAsset(assetbundleName);
		NLDebug.ElapsedTime(startTime, "Asset LoadTime");
		LoadedImage.sprite = image;
		ResetButton.interactable = true;
	}
	/// <summary>
	/// Load, HD load and reset stay locked until the coroutine ends; reset is then the way back to
	/// the idle state.
	/// </summary>
	public void LoadImage()
	{
		LoadedImage.sprite = null;
		LoadButton.interactable = false;
		HdLoadButton.interactable = false;
		ResetButton.interactable = false;
		StartCoroutine(LoadAsset(AssetBundleName, Assetname));
	}
	public void HDLoadImage()
	{
		LoadedImage.sprite = null;
		LoadButton.interactable = false;
		HdLoadButton.interactable = false;
		ResetButton.interactable = false;
		StartCoroutine(LoadAsset(HDAssetBundleName, HDAssetname));
	}
	public void ResetImage()
	{
		LoadedImage.sprite = null;
		LoadButton.interactable = true;
		HdLoadButton.interactable = true;
		ResetButton.interactable = false;
	}

	/// <summary>
	/// Loads the five icons one after another, each from its own bundle, so the logged time covers
	/// all five requests in sequence.
	/// </summary>
	private IEnumerator IconLoadAsset()
	{
		if(!AssetBatchLoader.Instance.AssetBundlesLoadCompleted)
		{
			IconImage1.sprite = null;
			IconImage2.sprite = null;
			IconImage3.sprite = null;
			IconImage4.sprite = null;
			IconImage5.sprite = null;

			IconLoadButton.interactable = true;
			IconPackLoadButton.interactable = true;
			IconResetButton.interactable = false;
			yield break;
		}
		float startTime = NLDebug.StartTime();

		// 読むファイル名はハードコードします.
		yield return StartCoroutine(IconLoadAsset(IconImage1, "sprite/iconimage1", "iconimage1"));
		yield return StartCoroutine(IconLoadAsset(IconImage2, "sprite/iconimage2", "iconimage2"));
		yield return StartCoroutine(IconLoadAsset(IconImage3, "sprite/iconimage3", "iconimage3"));
		yield return StartCoroutine(IconLoadAsset(IconImage4, "sprite/iconimage4", "iconimage4"));
		yield return StartCoroutine(IconLoadAsset(IconImage5, "sprite/iconimage5", "iconimage5"));

		NLDebug.ElapsedTime(startTime, "Asset IconLoadTime");
		IconResetButton.interactable = true;
	}
	/// <summary>
	/// Loads one sprite into the given Image. A failed request or a null sprite leaves that Image
	/// empty and lets the caller continue with the next icon.
	/// </summary>
	private IEnumerator IconLoadAsset(Image imageComponent, string assetbundleName, string assetName)
	{
		AssetBundleLoadOperationLocalAsset request = LocalAssetLoader.Instance.LoadAsset<Sprite>(assetbundleName, assetName);

		if (request == null)
			yield break;

		yield return StartCoroutine(request);

		Sprite image = request.GetAsset<Sprite>();

		if (image == null)
		{
			NLDebug.Log("Sprite Asset Load Null");
			yield break;
		}

		LocalAssetLoader.Instance.UnloadAsset(assetbundleName);

		imageComponent.sprite = image;
	}

	/// <summary>
	/// Loads every sprite from one pack bundle in a single request for comparison with
	/// IconLoadAsset. It stops at the first missing sprite, before unloading and before timing is
	/// logged.
	/// </summary>
	private IEnumerator IconPackLoadAsset()
	{
		if(!AssetBatchLoader.Instance.AssetBundlesLoadCompleted)
		{
			IconImage1.sprite = null;
			IconImage2.sprite = null;
			IconImage3.sprite = null;
			IconImage4.sprite = null;
			IconImage5.sprite = null;

			IconLoadButton.interactable = true;
			IconPackLoadButton.interactable = true;
			IconResetButton.interactable = false;
			yield break;
		}
		float startTime = NLDebug.StartTime();
		AssetBundleLoadOperationLocalAllAsset request = LocalAssetLoader.Instance.LoadAllAssets<Sprite>("slammer/iconpack1");

		if (request == null)
			yield break;

		yield return StartCoroutine(request);

		IconImage1.sprite = request.GetAsset<Sprite>("iconimage1");

		if (IconImage1.sprite == null)
		{
			NLDebug.Log("Sprite Asset Load Null : iconimage1");
			yield break;
		}

		IconImage2.sprite = request.GetAsset<Sprite>("iconimage2");

		if (IconImage2.sprite == null)
		{
			NLDebug.Log("Sprite Asset Load Null : iconimage2");
			yield break;
		}

		IconImage3.sprite = request.GetAsset<Sprite>("iconimage3");

		if (IconImage3.sprite == null)
		{
			NLDebug.Log("Sprite Asset Load Null : iconimage3");
			yield break;
		}

		IconImage4.sprite = request.GetAsset<Sprite>("iconimage4");

		if (IconImage4.sprite == null)
		{
			NLDebug.Log("Sprite Asset Load Null : iconimage4");
			yield break;
		}
		IconImage5.sprite = request.GetAsset<Sprite>("iconimage5");

		if (IconImage5.sprite == null)
		{
			NLDebug.Log("Sprite Asset Load Null : iconimage5");
			yield break;
		}

		LocalAssetLoader.Instance.UnloadAsset("slammer/iconpack1");
		NLDebug.ElapsedTime(startTime, "Asset IconPackLoadTime");
		IconResetButton.interactable = true;
	}

	public void LoadIconImage()
	{
		IconImage1.sprite = null;
		IconImage2.sprite = null;
		IconImage3.sprite = null;
		IconImage4.sprite = null;
		IconImage5.sprite = null;

		IconLoadButton.interactable = false;
		IconPackLoadButton.interactable = false;
		IconResetButton.interactable = false;
		StartCoroutine(IconLoadAsset());
	}
	public void PackLoadIconImage()
	{
		IconImage1.sprite = null;
		IconImage2.sprite = null;
		IconImage3.sprite = null;
		IconImage4.sprite = null;
		IconImage5.sprite = null;

		IconLoadButton.interactable = false;
		IconPackLoadButton.interactable = false;
		IconResetButton.interactable = false;
		StartCoroutine(IconPackLoadAsset());
	}
	public void ResetIconImage()
	{
		IconImage1.sprite = null;
		IconImage2.sprite = null;
		IconImage3.sprite = null;
		IconImage4.sprite = null;
		IconImage5.sprite = null;

		IconLoadButton.interactable = true;
		IconPackLoadButton.interactable = true;
		IconResetButton.interactable = false;
	}
}
