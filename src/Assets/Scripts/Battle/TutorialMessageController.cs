/*
 * Keeps one numbered child message visible at a time: ShowMessage activates this object and swaps
 * in the requested item, ignoring numbers past the array, and HideMessage hides both.
 */
using UnityEngine;

public class TutorialMessageController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] MessageItems;

	GameObject currentMessage;

	public void ShowMessage(int messageNo)
	{
		this.gameObject.SetActive(true);
		if(MessageItems != null && MessageItems.Length > messageNo)
		{
			if(currentMessage != null)
			{
				currentMessage.SetActive(false);
			}
			currentMessage = MessageItems[messageNo];
			currentMessage.SetActive(true);
		}
	}

	public void HideMessage()
	{
		this.gameObject.SetActive(false);
		if(currentMessage != null)
		{
			currentMessage.SetActive(false);
		}
		currentMessage = null;
	}
}
