/*
 * Floating battle text. SetText sets its string, colour and size, Start schedules its destruction
 * after lifeTime seconds, and each frame Update moves it along FlyDirection and fades it out over
 * the second half of its life.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 上に飛んで消えていく文字（ダメージ・回復量・Dodge等）.
/// </summary>
public class BattleFlyText : MonoBehaviour
{
    [SerializeField]
    private Text messageText;

    // 表示時間.
    [SerializeField]
    private float lifeTime = 1.0f;

    // 飛ぶ速さ（スクリーン座標/秒）.
    [SerializeField]
    private float flySpeed = 80.0f;

    private Color baseColor = Color.white;

    // 飛ぶ向き.
    protected virtual Vector3 FlyDirection { get { return Vector3.up; } }
    private float startTime;

    /// <summary>
    /// 表示する文字を設定.
    /// </summary>
    /// <param name="message">文字列.</param>
    /// <param name="textColor">色.</param>
    /// <param name="fontSize">文字の大きさ.</param>
    public void SetText(string message, Color textColor, int fontSize)
    {
        baseColor = textColor;
        messageText.text = message;
        messageText.color = textColor;
        messageText.fontSize = fontSize;
    }

    void Start()
    {
        startTime = Time.time;
        Invoke("Dead", lifeTime);
    }

    protected void Update()
    {
        transform.position += FlyDirection * flySpeed * Time.deltaTime;

        // 後半で薄くする.
        if (messageText != null && lifeTime > 0)
        {
            float rate = (Time.time - startTime) / lifeTime;
            Color color = baseColor;
            // Alpha stays full until half of lifeTime has passed, then falls linearly to zero at
            // the end. At rate 0.75 it is (1 - 0.75) * 2 = 0.5 of the base alpha.
            color.a = baseColor.a * Mathf.Clamp01((1.0f - rate) * 2.0f);
            messageText.color = color;
        }
    }

    void Dead()
    {
        Destroy(gameObject);
    }
}
