using UnityEngine;
using System;

/// <summary>
/// バナーリストノードのデータ。
/// </summary>
[Serializable]
public class EventBannerListNodeData
{
    /// <summary>
    /// 番号。
    /// </summary>
    public int Index;

    /// <summary>
    /// EventBannerData.
    /// </summary>
    public int Id;

    /// <summary>
    /// タイトルテキスト。
    /// </summary>
    public string Title;

    /// <summary>
    /// 期間。
    /// </summary>
    public string LimitTime;

    /// <summary>
    /// クリアしているかどうか。
    /// </summary>
    public bool IsClear;

    /// <summary>
    /// バナー画像。
    /// </summary>
    public Sprite BannerSprite;

    /// <summary>
    /// The sprite may be null; the node's BannerSprite then returns the default banner image.
    /// </summary>
    public EventBannerListNodeData(int index, int id, string title, string limitTime, bool clear, Sprite imageSprite)
    {
        Index = index;
        Id = id;
        Title = title;
        LimitTime = limitTime;
        IsClear = clear;
        BannerSprite = imageSprite;
    }
}
