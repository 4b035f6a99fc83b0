/*
 * Draws the lottery effect: a capsule image that shakes up and down, plus an extra overlay for a
 * rare effect type. Show prepares the images and activates the object. StartAnimation is a
 * coroutine that shakes the capsule for a fixed time, and a finger tap through LeanTouch can end
 * the shaking early. The isActive and effectCancel flags are shared between the coroutine and the
 * tap handler. The tap handler is only subscribed while the object is enabled.
 */
using Lean;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ抽選演出.
/// </summary>
public class GachaEffectController : MonoBehaviour
{
    /// <summary>
    /// 抽選中のカプセル.
    /// </summary>
    [SerializeField]
    Image capsuleImage = null;

    /// <summary>
    /// 全確定演出.
    /// </summary>
    [SerializeField]
    Image rareImage = null;

    bool isActive = false;
    bool effectCancel = false;

    /// <summary>
    /// 演出の準備 (演出タイプが0より大きい時は全確定演出).
    /// </summary>
    public void Show(GachaResultArgument param, Sprite rareObjImage)
    {
        effectCancel = false;
        capsuleImage.sprite = Singleton<NLResourceManager>.Instance.GetCapsuleImage(0);
        capsuleImage.enabled = true;
        capsuleImage.transform.localPosition = Vector3.zero;
        rareImage.sprite = rareObjImage;
        // The overlay shows only when the argument exists, its effect type is above 0, and a
        // sprite was given.
        rareImage.enabled = param != null && param.EffectType > 0 && rareObjImage != null;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isActive = false;
        capsuleImage.sprite = null;
        rareImage.sprite = null;
        capsuleImage.enabled = false;
        rareImage.enabled = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// カプセルを揺らす (タップで終了).
    /// </summary>
    public IEnumerator StartAnimation(GachaResultArgument param)
    {
        isActive = true;

        // Rare effects shake for 2.5 seconds and others for 1.5 seconds, unless a tap cancels them
        // first.
        var waitTime = Time.time + ((param != null && param.EffectType > 0) ? 2.5f : 1.5f);
        for (var j = 0; waitTime > Time.time && !effectCancel; j++)
        {
            // PingPong makes j cycle 0 to 6 and back, so the offset swings between 30 and -30: j =
            // 0 gives 30, j = 3 gives 0, j = 6 gives -30. At 0.1 seconds per step, a full swing
            // takes 1.2 seconds.
            capsuleImage.transform.SetLocalPositionY((3f - Mathf.PingPong(j, 6)) * 10);
            yield return new WaitForSeconds(0.1f);
        }

        capsuleImage.transform.localPosition = Vector3.zero;
        isActive = false;
    }

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    void OnFingerTap(LeanFinger finger)
    {
        // Taps outside a running animation are ignored. During one, effectCancel stops the loop at
        // its next check, after the current 0.1-second wait.
        if (!isActive) return;
        isActive = false;
        effectCancel = true;
    }
}
