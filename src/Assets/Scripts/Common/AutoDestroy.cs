/*
 * Destroys its own GameObject once lifeTime seconds have passed after Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField]
    private float lifeTime = 1.5f;

    void Start()
    {
        Invoke("Dead", lifeTime);
    }

    void Dead()
    {
        Destroy(gameObject);
    }
}
