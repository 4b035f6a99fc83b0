/*
 * Drives one unit icon on an evolution screen, built on LongPressButton. SetupIcon fills it from
 * unit data, and its second overload adds a held/required counter that greys the icon until the
 * requirement is met. SetEmpty and Hide return it to a blank grey state, with -1 in both ids
 * meaning no unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvolutionIconController : LongPressButton
{

    [SerializeField]
    Text slammerCountText;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        SetEmpty();

        gameObject.SetActive(false);
    }

    public void SetEmpty()
    {
        // -1 in both ids marks the icon as holding no unit.
        this.id = -1;
        this.id_int = -1;
        this.tapDisabled = false;
        this.pressed = false;
        this.tapped = false;

        bottomText.text = string.Empty;
        iconImage.sprite = null;
        iconImage.color = Color.gray;
    }

    public void SetupIcon(UnitCharacterData data)
    {
        // Null data is treated as an empty slot rather than an error.
        if (data == null)
        {
            SetEmpty();
            return;
        }

        this.id = data.UnitId;
        this.id_int = data.UnitId;

        iconImage.sprite = Singleton<NLResourceManager>.Instance.GetSlammerIcon(data.CharacterParam.character_id);
        iconButton.interactable = true;
        iconImage.color = Color.white;

        // The plain overload hides both texts; the counting overload turns them back on after
        // calling this one.
        bottomText.gameObject.SetActive(false);
        slammerCountText.gameObject.SetActive(false);
    }

    public void SetupIcon(UnitCharacterData data, int totalCount, int useCount, int requiredCount)
    {
        SetupIcon(data);

        bottomText.gameObject.SetActive(true);
        slammerCountText.gameObject.SetActive(true);

        // At or above the requirement the counter is capped, e.g. 5 used of 3 shows "3 / 3" in
        // white, while 2 of 3 shows "2 / 3" in grey.
        if (useCount >= requiredCount)
        {
            bottomText.text = string.Format("{0} / {0}", requiredCount);
            iconImage.color = Color.white;
        }
        else
        {
            bottomText.text = string.Format("{0} / {1}", useCount, requiredCount);
            iconImage.color = Color.gray;
        }

        slammerCountText.text = string.Format("{0}個所持", totalCount);
    }


}
