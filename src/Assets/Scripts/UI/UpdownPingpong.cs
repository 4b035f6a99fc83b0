/*
 * Bobs the object between its height when enabled and 0.5 units above it, following Time.time.
 */
using UnityEngine;

public class UpdownPingpong : MonoBehaviour
{
    private Vector3 initPosition;

    private void OnEnable()
    {
        initPosition = transform.position;
    }

    private void Update()
    {
        transform.SetPositionY(initPosition.y + Mathf.PingPong(Time.time, 0.5f));
    }
}
