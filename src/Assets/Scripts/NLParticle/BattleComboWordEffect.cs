/*
 * Shows a combo count as text and gives the whole object a half-second punch-scale; removing it is
 * left to other components on the prefab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コンボ数の表示エフェクト. 消えるのはプレハブのAutoDestroy.
/// </summary>
public class BattleComboWordEffect : MonoBehaviour
{
    [SerializeField]
    private Text numberText;

    /// <summary>
    /// コンボ数を設定.
    /// </summary>
    /// <param name="comboCount">コンボ数.</param>
    public void SetNumber(int comboCount)
    {
        numberText.text = comboCount.ToString();

        iTween.PunchScale(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
    }
}
