using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A test button that runs GameManager's start sequence, with the stored coroutine blocking a
/// second start while one is running.
/// </summary>
public class TestGacha : MonoBehaviour
{
	private Coroutine coroutine = null;

	public void GachaButtonTapped()
	{
		if (coroutine == null)
			coroutine = StartCoroutine(GachaSimulatorStart());
	}

	private IEnumerator GachaSimulatorStart()
	{
		yield return StartCoroutine(GameManager.Instance.GameStart());
		if(!GameManager.Instance.GameStartReady)
		{
			// Cleared whether or not the start succeeded, so the button works again.
			coroutine = null;
			yield break;
		}

		coroutine = null;
	}
}
