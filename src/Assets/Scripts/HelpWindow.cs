/*
 * Shows a help image in a popup. ShowHelp opens the window with the image and close button hidden,
 * then loads the named image through NLResourceManager in a coroutine. The close button appears
 * once loading ends, whatever the result, so the window can still be closed when the image fails
 * to load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HelpWindow : MonoBehaviour
{
    [SerializeField]
    Image helpImage = null;

    [SerializeField]
    GameObject closeButton = null;

    public void ShowHelp(string assetName)
    {
        helpImage.enabled = false;
        closeButton.SetActive(false);
        gameObject.SetActive(true);
        StartCoroutine(LoadImage(assetName));
    }

    public void CloseButtonTapped()
    {
        Singleton<NLSoundManager>.Instance.SEButtonPlay();
        helpImage.enabled = false;
        helpImage.sprite = null;
        closeButton.SetActive(false);
        gameObject.SetActive(false);
    }

    IEnumerator LoadImage(string assetName)
    {
        var imageRequest = Singleton<NLResourceManager>.Instance.GetHelpImage(assetName);
        yield return StartCoroutine(imageRequest);

        // The load result is read from the enumerator's Current after it finishes; the image is
        // shown only when a sprite actually came back.
        var response = imageRequest.Current as ResourceLoadResponse;
        if (response.LoadCompleted)
        {
            helpImage.sprite = response.LoadImage;
            helpImage.enabled = response.LoadImage != null;
        }

        closeButton.SetActive(true);
    }
}
