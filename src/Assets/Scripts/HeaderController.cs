/*
 * Keeps the header bar in step with DataManager. Start fixes both sliders to the range 0..1 and
 * schedules UIReflection every second after 0.1 s. Each tick does nothing until user info is
 * loaded, then updates the stamina countdown and bar. When IsUpdateUserInfo is set, the tick
 * clears it and redraws name, rank, money, diamonds and experience. The Reflection methods are
 * public so they can also be called directly, and the two button handlers forward to DataManager's
 * stamina methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderController : MonoBehaviour
{
    [SerializeField]
    Text playerNameText = null;

    [SerializeField]
    RankSpriteNumber playerRank = null;

    [SerializeField]
    Slider expSlider = null;

    [SerializeField]
    Text expText = null;

    [SerializeField]
    Text moneyText = null;

    [SerializeField]
    Text diamondText = null;

    [SerializeField]
    Text timeText = null;

    [SerializeField]
    Text staminaText = null;

    [SerializeField]
    Slider staminaSlider = null;

    void Start()
    {
        expSlider.maxValue = 1;
        expSlider.minValue = 0;

        staminaSlider.maxValue = 1;
        staminaSlider.minValue = 0;

        // InvokeRepeating finds the method by its name string, so renaming UIReflection stops the
        // refresh without a compile error.
        InvokeRepeating("UIReflection", 0.1f, 1f);
    }

    void UIReflection()
    {
        if (!Singleton<DataManager>.Instance.UserInfoLoadCompleted) return;

        // Seconds until the next stamina repair are floored to whole seconds, so 59.7 shows as 59.
        var nextRepair = new System.TimeSpan(0, 0, Mathf.FloorToInt(Singleton<DataManager>.Instance.NextStaminaRepair));

        timeText.text = Utility.GetCountDownString(nextRepair);

        float stamina = Singleton<DataManager>.Instance.Stamina;
        float maxStamina = Singleton<DataManager>.Instance.MaxStamina;
        // A max stamina of zero would divide by zero, so the bar shows empty instead.
        if (maxStamina > 0)
        {
            staminaSlider.value = stamina / maxStamina;
        }
        else
        {
            staminaSlider.value = 0;
        }
        staminaText.text = string.Format("{0} / {1}", stamina, maxStamina);

        if (Singleton<DataManager>.Instance.IsUpdateUserInfo)
        {
            // The flag is cleared before redrawing, so one change in DataManager causes one full
            // redraw.
            Singleton<DataManager>.Instance.IsUpdateUserInfo = false;
            ReflectionHeaderInfo();
        }
    }

    public void ReflectionHeaderInfo()
    {
        playerNameText.text = Singleton<DataManager>.Instance.NickName;

        playerRank.SetRank(Singleton<DataManager>.Instance.PlayerLevel);
        ReflectionMoney();
        ReflectionDia();
        ReflectionExp();
    }

    public void ReflectionExp()
    {
        var _exp = Singleton<DataManager>.Instance.Exp;
        var _nextExp = Singleton<DataManager>.Instance.NextExp;
        // NextExp is treated as the experience still needed, so the bar is Exp / (Exp + NextExp).
        // For example, 30 and 70 give 0.30 and the text "70"; when NextExp is 0 the bar is full
        // and the text is "-".
        var _maxExp = _exp + _nextExp;

        if (_nextExp > 0 && _maxExp > 0)
        {
            expSlider.value = (float)System.Math.Round((double)_exp / (double)_maxExp, 2);
        }
        else
        {
            expSlider.value = 1;
        }

        expText.text = _nextExp > 0 ? _nextExp.ToString() : "-";
    }

    public void ReflectionMoney()
    {
        moneyText.text = Singleton<DataManager>.Instance.Money.ToString("N0");
    }

    public void ReflectionDia()
    {
        diamondText.text = Singleton<DataManager>.Instance.Dia.ToString();
    }

    public void ConsumptionButtonTapped()
    {
        Singleton<DataManager>.Instance.StaminaConsumption(1);
    }

    public void RepairButtonTapped()
    {
        Singleton<DataManager>.Instance.StaminaRepair();
    }
}
