/*
 * Shows the quest clear result window and holds the calling coroutine until the player taps.
 * ShowResult fills every text from the clear response, the helper and the flags, then shows the
 * window. It waits tapWaitTime, sets isWaitTap, and polls isTapped each frame. A LeanTouch tap
 * anywhere or NextButtonTapped sets isTapped, but only while isWaitTap is on, so taps during the
 * delay are ignored. After the tap it plays the button sound and hides the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean;

/// <summary>
/// クエストクリア時のリザルト表示
/// 獲得経験値・お金・レベル・ドロップ・初回クリア報酬・助っ人を表示し、タップで閉じる。
/// </summary>
public class BattleResultController : Singleton<BattleResultController>
{
    // リザルト画面全体
    [SerializeField] private GameObject resultWindow;

    /// <summary>
    /// Any of these texts may be unassigned; SetText then skips it.
    /// </summary>
    [SerializeField] private Text titleText;
    [SerializeField] private Text expText;
    [SerializeField] private Text moneyText;
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject levelUpObject;
    [SerializeField] private Text achievementText;
    [SerializeField] private Text dropText;

    // 初回クリア報酬
    [SerializeField] private GameObject rewardObject;
    [SerializeField] private Text rewardText;

    // 助っ人
    [SerializeField] private Text helperText;

    // 「タップで次へ」
    [SerializeField] private GameObject tapObject;

    // タップを受け付けるまでの時間
    [SerializeField] private float tapWaitTime = 1.0f;

    /// <summary>
    /// タップ待ち中
    /// </summary>
    private bool isWaitTap;

    /// <summary>
    /// タップされた
    /// </summary>
    private bool isTapped;

    void Awake()
    {
        // Only the registered singleton survives, and it starts with the window hidden.
        if (this != Singleton<BattleResultController>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        if (resultWindow)
        {
            resultWindow.SetActive(false);
        }
    }

    void OnEnable()
    {
        // A tap anywhere on the screen counts as pressing the next button.
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    /// <summary>
    /// リザルトを表示し、タップされるまで待つ
    /// </summary>
    /// <param name="result">クエストクリアAPIのレスポンス</param>
    /// <param name="helper">助っ人</param>
    /// <param name="isEvent">イベントクエストか</param>
    /// <param name="isNotClear">初回クリアか</param>
    public IEnumerator ShowResult(QuestResultClearResponse result, QuestHelperData helper, bool isEvent, bool isNotClear)
    {
        // Both flags are reset at the start, so a tap left over from an earlier result cannot skip
        // this one.
        isWaitTap = false;
        isTapped = false;

        SetText(titleText, isEvent ? "EVENT QUEST CLEAR" : "QUEST CLEAR");

        if (result != null)
        {
            // N0 formats with group separators and no decimals. For example, 12345 becomes
            // "+12,345" in cultures that group with commas.
            SetText(expText, string.Format("+{0}", result.Exp.ToString("N0")));
            SetText(moneyText, string.Format("+{0}", result.Money.ToString("N0")));
            // The level change shows only on a level up. Before 5 and after 7 gives "Lv 5 → 7",
            // while equal levels give "Lv 7".
            SetText(levelText, result.AfterLevel > result.BeforeLevel
                ? string.Format("Lv {0} → {1}", result.BeforeLevel, result.AfterLevel)
                : string.Format("Lv {0}", result.AfterLevel));
            SetActive(levelUpObject, result.AfterLevel > result.BeforeLevel);
            SetText(achievementText, GetAchievementName(result.Achievement));
            SetText(dropText, GetDropString(result.UnitList));

            // The reward shows only on a first clear with a known reward type. Otherwise its text
            // is emptied and its object hidden.
            bool showReward = isNotClear && result.RewardType != PresentTypes.Unknown;
            SetText(rewardText, showReward ? GetRewardString(result) : string.Empty);
            SetActive(rewardObject, showReward);
        }
        else
        {
            // Without a response, every result field is cleared so nothing from an earlier result
            // stays on screen.
            SetText(expText, string.Empty);
            SetText(moneyText, string.Empty);
            SetText(levelText, string.Empty);
            SetActive(levelUpObject, false);
            SetText(achievementText, string.Empty);
            SetText(dropText, string.Empty);
            SetText(rewardText, string.Empty);
            SetActive(rewardObject, false);
        }

        if (helper != null)
        {
            // The helper line is emptied when there is no helper, as with the result fields.
            SetText(helperText, string.Format("助っ人 {0}  フレンドポイント +{1}", helper.NickName, helper.FriendPoint));
        }
        else
        {
            SetText(helperText, string.Empty);
        }

        // The tap prompt stays hidden during the delay and appears only once taps are accepted.
        SetActive(tapObject, false);
        SetActive(resultWindow, true);

        // 演出を見せる時間
        yield return new WaitForSeconds(tapWaitTime);

        // タップ待ち
        SetActive(tapObject, true);
        isWaitTap = true;
        // The coroutine stays here until NextButtonTapped sets isTapped; there is no timeout.
        while (!isTapped)
        {
            yield return null;
        }
        isWaitTap = false;

        if (NLSoundManager.Instance)
        {
            NLSoundManager.Instance.SEButtonPlay();
        }
        SetActive(tapObject, false);
        SetActive(resultWindow, false);
    }

    /// <summary>
    /// 次へボタン、押下
    /// </summary>
    public void NextButtonTapped()
    {
        // Taps outside the waiting window are dropped, not queued.
        if (isWaitTap)
        {
            isTapped = true;
        }
    }

    private void OnFingerTap(LeanFinger finger)
    {
        NextButtonTapped();
    }

    private static string GetAchievementName(QuestAchievementTypes achievement)
    {
        switch (achievement)
        {
            case QuestAchievementTypes.Bronze:
                return "達成度 銅";
            case QuestAchievementTypes.Silver:
                return "達成度 銀";
            case QuestAchievementTypes.Gold:
                return "達成度 金";
            default:
                // Unknown achievement values give an empty line.
                return string.Empty;
        }
    }

    private static string GetDropString(List<UnitData> units)
    {
        // A null list and an empty list both show the no-drop text. Otherwise it shows the count
        // and the names joined with "、"; for two units that is "ドロップ 2体 A、B".
        if (units == null || units.Count == 0)
        {
            return "ドロップ なし";
        }

        var names = new List<string>();
        foreach (var unit in units)
        {
            names.Add(GetUnitName(unit.UnitID));
        }
        return string.Format("ドロップ {0}体 {1}", units.Count, string.Join("、", names.ToArray()));
    }

    private static string GetRewardString(QuestResultClearResponse result)
    {
        switch (result.RewardType)
        {
            case PresentTypes.Unit:
                // A unit reward without an id shows the label with an empty name.
                return string.Format("初回クリア報酬 {0}", result.RewardUnitID.HasValue ? GetUnitName(result.RewardUnitID.Value) : string.Empty);
            case PresentTypes.Money:
                return string.Format("初回クリア報酬 お金 x{0}", result.RewardCount.ToString("N0"));
            case PresentTypes.Diamond:
                return string.Format("初回クリア報酬 ダイヤ x{0}", result.RewardCount.ToString("N0"));
            case PresentTypes.FriendPoint:
                return string.Format("初回クリア報酬 フレンドポイント x{0}", result.RewardCount.ToString("N0"));
            default:
                return string.Empty;
        }
    }

    private static string GetUnitName(int unitId)
    {
        // Without DataManager or a character entry, the id itself is shown; for example, 15
        // appears as "15".
        var unit = DataManager.Instance != null ? DataManager.Instance.GetUnitCharacterDataOfId(unitId) : null;
        if (unit == null || unit.CharacterParam == null)
        {
            return unitId.ToString();
        }
        return unit.CharacterParam.name;
    }

    private static void SetText(Text text, string value)
    {
        // The same null check as SetActive, applied to texts.
        if (text)
        {
            text.text = value;
        }
    }

    private static void SetActive(GameObject target, bool active)
    {
        if (target)
        {
            target.SetActive(active);
        }
    }
}
