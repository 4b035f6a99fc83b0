/*
 * Plays a capsule-opening reveal for a unit of a given rarity. Show puts the capsule sprite on
 * screen, and the caller then runs StartAnimation as a coroutine: it shakes the capsule, lifts it
 * off with a light burst, drops the unit sprite in with aura particles and a rarity logo, then
 * holds before destroying the spawned effects. isActive and effectCancel are shared with the
 * LeanTouch tap handler. A tap while active sets effectCancel, which the coroutine checks after
 * the shake to abort and during the final hold to cut it short. Hide clears both sprites and
 * deactivates the object.
 */
using Lean;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GachaOpenEffectController : MonoBehaviour
{
    [SerializeField]
    Canvas particleCanvas = null;

    [SerializeField]
    Canvas frontParticleCanvas = null;

    [SerializeField]
    GameObject lightEffect = null;

    [SerializeField]
    GameObject aura1Effect = null;

    [SerializeField]
    GameObject aura2Effect = null;

    [SerializeField]
    Image capsuleImage = null;

    [SerializeField]
    Image unitImage = null;

    [SerializeField]
    GameObject rareLogo = null;

    [SerializeField]
    GameObject superRareLogo = null;

    [SerializeField]
    GameObject ultraRareLogo = null;

    /// <summary>
    /// isActive makes OnFingerTap act only while an animation runs and only once per run;
    /// effectCancel is the request the coroutine polls.
    /// </summary>
    bool isActive = false;
    bool effectCancel = false;

    public void Show(int rarity)
    {
        UIReset();
        capsuleImage.sprite = Singleton<NLResourceManager>.Instance.GetCapsuleImage(rarity);
        capsuleImage.enabled = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears any cancel left from the last run and re-centres both images; the unit image stays
    /// hidden until the reveal step enables it.
    /// </summary>
    void UIReset()
    {
        effectCancel = false;
        capsuleImage.transform.localPosition = Vector3.zero;
        unitImage.enabled = false;
        unitImage.transform.localPosition = Vector3.zero;
    }

    public void Hide()
    {
        isActive = false;
        capsuleImage.sprite = null;
        unitImage.sprite = null;
        capsuleImage.enabled = false;
        unitImage.enabled = false;
        gameObject.SetActive(false);
    }

    public IEnumerator StartAnimation(int rarity, Sprite unitSprite)
    {
        UIReset();
        isActive = true;

        GameObject aura1 = GenerateAura1Particle();

        yield return new WaitForEndOfFrame();

        capsuleImage.enabled = true;

        // Shake: Mathf.PingPong(j, 6) for j = 0..7 gives 0,1,2,3,4,5,6,5, so y goes 30, 20, 10, 0,
        // -10, -20, -30, -20, one step per 0.1 s.
        for (var j = 0; j < 8; j++)
        {
            capsuleImage.transform.SetLocalPositionY((3f - Mathf.PingPong(j, 6)) * 10);
            yield return new WaitForSeconds(0.1f);
        }

        // Cancel is read only here and in the final hold, so a tap during the lift or the unit
        // drop does not stop those steps; it only shortens the hold. Aborting here leaves the
        // capsule visible.
        if (effectCancel)
        {
            isActive = false;
            if (aura1 != null)
            {
                Destroy(aura1);
            }
            yield break;
        }

        // Lift: each step adds 50 + 80·i, which is 50, 130, 210, 290 and 370, or 1050 in total
        // from the last shake position. The light burst spawns after the third step.
        for (var i = 0; i < 5; i++)
        {
            capsuleImage.transform.SetLocalPositionY(capsuleImage.transform.localPosition.y + 50f + i * 80);
            yield return new WaitForSeconds(0.05f);
            if (i == 2)
            {
                GenerateLightParticle();
            }
        }

        if (aura1 != null)
        {
            Destroy(aura1);
        }

        capsuleImage.enabled = false;
        // The unit starts hidden at y = 200. After the 1 s wait it is shown, and 20 steps of -10
        // bring it to 0; the reset to zero afterwards snaps it exactly there.
        unitImage.transform.SetLocalPositionY(200f);
        unitImage.sprite = unitSprite;
        GameObject aura2 = GenerateAura2Particle();

        yield return new WaitForSeconds(1.0f);

        GameObject logo = GenerateLogo(rarity);
        unitImage.enabled = true;

        for (var i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(0.05f);
            unitImage.transform.SetLocalPositionY(unitImage.transform.localPosition.y - 10f);
        }

        unitImage.transform.localPosition = Vector3.zero;

        // The hold lasts 2.5 s for rarity above 3 and 1.5 s otherwise, measured against Time.time
        // and polled every frame so a tap can break out early.
        var waitTime = Time.time;
        if (rarity > 3)
        {
            waitTime += 2.5f;
        }
        else
        {
            waitTime += 1.5f;
        }

        while (waitTime > Time.time)
        {
            if (effectCancel) break;
            yield return new WaitForEndOfFrame();
        }

        // GenerateLogo returns null for rarity below 3, so there may be no logo to destroy.
        if (logo != null)
        {
            Destroy(logo);
        }

        if (aura2 != null)
        {
            Destroy(aura2);
        }

        // isActive is left true after a normal finish; it is reset by Hide or by a tap.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// SetParent keeps the world transform, so scale and local position are reset afterwards to
    /// place the copy where the template sits relative to the canvas.
    /// </summary>
    GameObject GenerateLightParticle()
    {
        var effect = Instantiate(lightEffect);
        effect.transform.SetParent(frontParticleCanvas.transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = lightEffect.transform.localPosition;
        return effect;
    }

    GameObject GenerateAura1Particle()
    {
        var effect = Instantiate(aura1Effect);
        effect.transform.SetParent(particleCanvas.transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = aura1Effect.transform.localPosition;
        return effect;
    }

    GameObject GenerateAura2Particle()
    {
        var effect = Instantiate(aura2Effect);
        effect.transform.SetParent(particleCanvas.transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = aura2Effect.transform.localPosition;
        return effect;
    }

    /// <summary>
    /// Rarity above 4 gets the ultra-rare logo, 4 the super-rare, 3 the rare, and anything lower
    /// gets no logo.
    /// </summary>
    GameObject GenerateLogo(int rarity)
    {
        GameObject logo = null;
        if (rarity > 4)
        {
            logo = GenerateUltraRareLogo();
        }
        else if (rarity == 4)
        {
            logo = GenerateSuperRareLogo();
        }
        else if (rarity == 3)
        {
            logo = GenerateRareLogo();
        }
        return logo;
    }

    /// <summary>
    /// The logo is placed above the top edge of the unit image, offset by half its own height (100
    /// if it has no RectTransform). For example, a yMax of 150 and a logo height of 80 give y =
    /// 190. The three logo methods differ only in their prefab.
    /// </summary>
    GameObject GenerateRareLogo()
    {
        var logo = Instantiate(rareLogo);
        logo.transform.SetParent(transform);
        logo.transform.localScale = Vector3.one;
        var rectTransform = logo.GetComponent<RectTransform>();
        var height = 100f;
        if (rectTransform != null)
        {
            height = rectTransform.sizeDelta.y / 2;
        }
        logo.transform.localPosition = new Vector3(0, unitImage.rectTransform.rect.yMax + height, 0);

        return logo;
    }

    GameObject GenerateSuperRareLogo()
    {
        var logo = Instantiate(superRareLogo);
        logo.transform.SetParent(transform);
        logo.transform.localScale = Vector3.one;
        var rectTransform = logo.GetComponent<RectTransform>();
        var height = 100f;
        if (rectTransform != null)
        {
            height = rectTransform.sizeDelta.y / 2;
        }
        logo.transform.localPosition = new Vector3(0, unitImage.rectTransform.rect.yMax + height, 0);

        return logo;
    }

    GameObject GenerateUltraRareLogo()
    {
        var logo = Instantiate(ultraRareLogo);
        logo.transform.SetParent(transform);
        logo.transform.localScale = Vector3.one;
        var rectTransform = logo.GetComponent<RectTransform>();
        var height = 100f;
        if (rectTransform != null)
        {
            height = rectTransform.sizeDelta.y / 2;
        }
        logo.transform.localPosition = new Vector3(0, unitImage.rectTransform.rect.yMax + height, 0);

        return logo;
    }

    /// <summary>
    /// The tap handler is subscribed only while the object is enabled, so a hidden controller
    /// ignores taps.
    /// </summary>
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
        if (!isActive) return;
        isActive = false;
        effectCancel = true;
    }

}
