/*
 * A slammer used only for show. InitSlammer sets its texture, position and scale, turns physics
 * off and hides it. The StampAction coroutine then drops it onto the ground, shakes the camera and
 * schedules its removal.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 演出用のスラマー（巨大スタンプ攻撃等）
/// 戦闘には参加せず、上空から落ちて地面を叩き、しばらくして消える。
/// </summary>
public class DummySlammerComponent : SlammerComponent
{
  [SerializeField]
  protected float stampTime = 0.4f;
  [SerializeField]
  protected float stayTime = 0.3f;
  [SerializeField]
  protected float destroyDelay = 1.0f;

  protected Vector3 startPosition;

  /// <summary>
  /// 演出用の初期化
  /// </summary>
  /// <param name="tx">スラマーのテクスチャ</param>
  /// <param name="position">開始位置（ローカル）</param>
  /// <param name="scale">大きさ</param>
  public void InitSlammer(Texture tx, Vector3 position, Vector3 scale)
  {
    if (_MeshRenderer == null)
    {
      gameObject.AddComponent<MeshRenderer>();
    }
    if (_Rigidbody == null)
    {
      gameObject.AddComponent<Rigidbody>();
    }
    SetMaterialTexture(tx);

    startPosition = position;
    transform.localPosition = position;
    transform.localScale = scale;

    // 物理挙動はさせない
    DisableRagdoll();
    IsEnemy = false;
    PlayerNo = 0;
    HideSlammer();
  }

  /// <summary>
  /// Left empty and not calling the base Start, so the base setup for status and damage display
  /// does not run.
  /// </summary>
  protected override void Start()
  {
    // 状態表示・ダメージ表示は持たない
  }

  /// <summary>
  /// 落下して地面を叩く
  /// </summary>
  public IEnumerator StampAction()
  {
    ShowSlammer();

    Vector3 from = startPosition;
    Vector3 to = new Vector3(startPosition.x, transform.localScale.y * 0.5f, startPosition.z);
    float startTime = Time.time;
    while (Time.time - startTime < stampTime)
    {
      // Squaring t makes the fall speed up. With stampTime 0.4, at 0.2 s t is 0.5 and the slammer
      // has covered only a quarter of the way.
      float t = (Time.time - startTime) / stampTime;
      transform.localPosition = Vector3.Lerp(from, to, t * t);
      yield return null;
    }
    // The loop exits before t reaches 1, so the exact end position is set here.
    transform.localPosition = to;

    Singleton<BattleBridgeManager>.Instance.ShakeCamera(1.0f);
    yield return new WaitForSeconds(stayTime);

    // 呼び出し側が着地位置を参照するため、少し遅れて破棄
    Destroy(gameObject, destroyDelay);
  }
}
