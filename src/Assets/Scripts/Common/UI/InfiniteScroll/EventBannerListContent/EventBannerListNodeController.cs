/*
 * Shows one event banner row: banner image, title, time-limit text and a clear marker. UpdateItem
 * fills the row from EventBannerListNodeData, Reset clears it, and a tap is forwarded to the base
 * node's selection handling.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バナーリストノード。
/// </summary>
public class EventBannerListNodeController : NodeController
{

    /// <summary>
    /// EventBannerData.
    /// </summary>
    public int? Id;

    /// <summary>
    /// バナー画像。
    /// </summary>
    public Image BannerImage;

    /// <summary>
    /// タイトルテキスト。
    /// </summary>
    public Text TitleText;

    /// <summary>
    /// 期間。
    /// </summary>
    public Text LimitTimeText;

    /// <summary>
    /// クリアしているかどうか。
    /// </summary>
    public GameObject ClearObject;

    /// <summary>
    /// Returns the set sprite. While none is set, for example after Reset or after UpdateItem with
    /// null data, it returns the shared default banner from NLResourceManager.
    /// </summary>
    public Sprite BannerSprite
    {
        get
        {
            if (BannerImage.sprite != null)
            {
                return BannerImage.sprite;
            }
            return Singleton<NLResourceManager>.Instance.EventBannerImage;
        }
    }

    public override void UpdateItem(int rowCount)
    {
        base.UpdateItem(rowCount);
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    public override void Reset()
    {
        base.Reset();
        Id = null;
        // Clearing the sprite makes BannerSprite fall back to the default banner.
        BannerImage.sprite = null;
    }

    // バナーアイコンがタップされた時の処理
    public void CellTapped()
    {
        // 必要があればonSelectedを実行。
        OnNodeSelected();
    }

    public void UpdateItem(int rowCount, EventBannerListNodeData data)
    {
        base.UpdateItem(rowCount);
        if (data == null)
        {
            Id = null;
            BannerImage.sprite = null;

            TitleText.text = string.Empty;
            LimitTimeText.text = string.Empty;
            // The clear marker is hidden for empty rows, so a reused node does not keep the
            // previous banner's state.
            ClearObject.SetActive(false);
        }
        else
        {
            Id = data.Id;
            BannerImage.sprite = data.BannerSprite;
            TitleText.text = data.Title;
            LimitTimeText.text = data.LimitTime;
            ClearObject.SetActive(data.IsClear);
        }
    }

    /// <summary>
    /// 画像を設定する。
    /// </summary>
    public void SetImage(Sprite image)
    {
        // Replaces only the image; Id and texts stay as UpdateItem set them.
        BannerImage.sprite = image;
    }
}
