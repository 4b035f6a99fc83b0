/*
 * Resizes the attached Image once at Start so its sprite covers the whole screen while keeping its
 * aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Titleの背景画像を画面の大きさに応じて調整するクラス
/// 画面全体に表示する。
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class TitleImageScaler : MonoBehaviour {

  public RectTransform parentCanvas;

  protected Image titleImage;
  public Image TitleImage {
    get {
      if (titleImage == null) {
        titleImage = GetComponent <Image> ();
      }
      return titleImage;
    }
  }
  protected RectTransform rectTransform;
  public RectTransform _RectTransform {
    get {
      if (rectTransform == null) {
        rectTransform = GetComponent <RectTransform>();
      }
      return rectTransform;
    }
  }

  /// <summary>
  /// スプライトの画像サイズ
  /// </summary>
  float imageWidth;
  float imageHeight;

  /// <summary>
  /// 画面サイズ（Canvas基準に拡縮される）
  /// </summary>
  float screenWidth;
  float screenHeight;

  /// <summary>
  /// 現在の画像のスケール
  /// </summary>
  float scale;

  // Use this for initialization
  void Start () {
    SizeFit ();
  }
  
  // Update is called once per frame
  void Update () {
  }

  /// <summary>
  /// 画面全体にスプライトを表示するための関数
  /// </summary>
  void SizeFit () {
    //画像（スプライト）のサイズ
    imageWidth = TitleImage.sprite.rect.width;
    imageHeight = TitleImage.sprite.rect.height;
    //ディスプレイ（アプリ）のサイズ
    screenWidth = Screen.width / parentCanvas.localScale.x;
    screenHeight = Screen.height / parentCanvas.localScale.y;

    float scaleX = screenWidth / imageWidth;
    float scaleY = screenHeight / imageHeight;
    // The larger of the two factors is used so both dimensions reach the screen edges and the
    // other overflows. For a 1000x1000 sprite on a 1080x1920 screen at scale 1, scaleX is 1.08 and
    // scaleY is 1.92, giving 1920x1920.
    if (scaleX < scaleY) {
      _RectTransform.sizeDelta = new Vector2 (imageWidth * scaleY, imageHeight * scaleY);
    } else {
      _RectTransform.sizeDelta = new Vector2 (imageWidth * scaleX, imageHeight * scaleX);
    }
  }
}
