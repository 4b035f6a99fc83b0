/*
 * Spawns a copy of the tap effect prefab under this object at each finger press reported by
 * LeanTouch, placed at the press's world position at the canvas plane distance; the handler is
 * subscribed only while the component is enabled.
 */
using UnityEngine;
using Lean;

/// <summary>
/// 画面がタップされたらエフェクトを発生させるクラス
/// </summary>
public class TapEffect : MonoBehaviour {

  [SerializeField]
  private Canvas parentCanvas;
  [SerializeField]
  private GameObject tapEffect;

  protected virtual void OnEnable () {
    LeanTouch.OnFingerDown += OnFingerDown;
  }
  protected virtual void OnDisable () {
    LeanTouch.OnFingerDown -= OnFingerDown;
  }
  private void OnFingerDown (LeanFinger finger) {
    GameObject go = GameObject.Instantiate(tapEffect);
    go.transform.SetParent(transform);
    go.transform.localScale = Vector3.one;
    go.transform.position = finger.GetWorldPosition(parentCanvas.planeDistance);
  }
}
