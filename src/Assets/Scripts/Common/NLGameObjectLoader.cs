/*
 * Offers an Inspector context-menu command on a singleton that instantiates each required prefab
 * whose tag is not already present in the scene, parenting the copy under itself.
 */
using UnityEngine;

/// <summary>
/// このプロジェクトで必須となるGameObjectを遷移ゼロ目から持ってくる役割を担う
/// </summary>
public class NLGameObjectLoader : Singleton<NLGameObjectLoader>
{
    public GameObject[] RequiredGameObjectList;
    
    [ContextMenu("Load Required GameObject")]
    void LoadRequiredGameObject()
    {
        foreach (GameObject go in RequiredGameObjectList) 
        {
            if(GameObject.FindGameObjectWithTag(go.tag) == null)
            {
                GameObject loadedObject = Instantiate(go, Vector3.zero, Quaternion.identity);
                // Keeps the prefab's name instead of the "(Clone)" suffix that Instantiate adds.
                loadedObject.name = go.name;
                loadedObject.transform.parent = this.gameObject.transform;
            }
        }
    }
    
    [ContextMenu("Show DebugWindow")]
    void ShowDebug()
    {
    }
}
