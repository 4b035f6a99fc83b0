/*
 * Setters that change a RectTransform's anchoredPosition or sizeDelta, for both axes or for one,
 * by filling one shared static Vector2 and assigning it.
 */
using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Vector2 is a struct, so each assignment copies this scratch value, and reusing it never ties
    /// two transforms together.
    /// </summary>
    private static Vector2 vector2;

    public static void SetAnchoredPosition(this RectTransform rectTransform, float x, float y)
    {
        vector2.Set(x, y);
        rectTransform.anchoredPosition = vector2;
    }

    public static void SetAnchoredPositionX(this RectTransform rectTransform, float x)
    {
        // The other axis is read back from the current value, so only x changes; the single-axis
        // setters below follow the same pattern.
        vector2.Set(x, rectTransform.anchoredPosition.y);
        rectTransform.anchoredPosition = vector2;
    }

    public static void SetAnchoredPositionY(this RectTransform rectTransform, float y)
    {
        vector2.Set(rectTransform.anchoredPosition.x, y);
        rectTransform.anchoredPosition = vector2;
    }

    public static void SetSizeDelta(this RectTransform rectTransform, float x, float y)
    {
        vector2.Set(x, y);
        rectTransform.sizeDelta = vector2;
    }

    public static void SetSizeDeltaX(this RectTransform rectTransform, float x)
    {
        vector2.Set(x, rectTransform.sizeDelta.y);
        rectTransform.sizeDelta = vector2;
    }

    public static void SetSizeDeltaY(this RectTransform rectTransform, float y)
    {
        vector2.Set(rectTransform.sizeDelta.x, y);
        rectTransform.sizeDelta = vector2;
    }
}
