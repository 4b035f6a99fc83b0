/*
 * Shows one word sprite in an Image and gives the whole object a half-second punch-scale; removing
 * it is left to other components on the prefab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 攻撃時の擬音・文字画像のエフェクト（リバース等）. 消えるのはプレハブのAutoDestroy.
/// </summary>
public class BattleWordEffect : MonoBehaviour
{
    [SerializeField]
    private Image wordImage;

    /// <summary>
    /// 表示する文字画像を設定.
    /// </summary>
    /// <param name="wordSprite">文字画像.</param>
    public void SetWordSprite(Sprite wordSprite)
    {
        wordImage.sprite = wordSprite;

        iTween.PunchScale(gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
    }
}
