/*
 * Lets a developer load a list of scenes additively, in array order, from the component's
 * inspector context menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
	public string[] scenelist;
    [ContextMenu("Load Scenes")]
	void Load ()
	{
		foreach(string scene in scenelist)
		{
			SceneManager.LoadScene(scene, LoadSceneMode.Additive);
		}
	}
}
