/*
 * Converts a world-space position into a canvas anchoredPosition by taking the camera's viewport
 * coordinates and scaling them by the canvas RectTransform size.
 */
using UnityEngine;

public static class CanvasExtensions
{
    /// <summary>
    /// 引数に指定したワールド空間の座標をキャンバス上の座標に変換する
    /// </summary>
    /// <param name="canvas">Canvasインスタンス</param>
    /// <param name="worldPosition">3D空間上（ワールド空間）に置いてあるオブジェクトの座標</param>
    /// <param name="camera">キャンバスを写しているカメラ(nullの場合はメインカメラ)</param>
    /// <returns>Canvas上の座標(RectTransformのanchoredPosition)</returns>
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 worldPosition, Camera camera = null)
    {
        if (camera == null)
        {
            camera = Camera.main;
        }

        //  ビューポート座標を取得する
        var viewPos = camera.WorldToViewportPoint(worldPosition);
        
        //  Canvasの比率計算を行う
        var rectTransform = canvas.GetComponent<RectTransform>();
        // Viewport values run from 0 to 1 starting at the bottom-left, so multiplying by sizeDelta
        // and subtracting half re-centres them on the canvas middle; with a width of 800, viewport
        // x 0.5 gives 0 and 0.75 gives 200.
        return new Vector2(
            viewPos.x * rectTransform.sizeDelta.x - rectTransform.sizeDelta.x * 0.5f,
            viewPos.y * rectTransform.sizeDelta.y - rectTransform.sizeDelta.y * 0.5f);
    }
}
