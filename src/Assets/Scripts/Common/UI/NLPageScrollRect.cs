using UnityEngine;

/// <summary>
/// ページ単位で止まる横スクロールビュー
/// </summary>
public class NLPageScrollRect : NLScrollRect
{
    /// <summary>
    /// 現在のページのノード番号 (0から。ループするリストでは負にもなる)
    /// </summary>
    protected int currentPage = 0;

    /// <summary>
    /// 現在のページのノード番号
    /// </summary>
    public int CurrentPage
    {
        get { return currentPage; }
    }

    /// <summary>
    /// ページを指定する (1から)
    /// </summary>
    public void SetCurrentPage(int page)
    {
        // Pages are 1-based here and stored 0-based; values below 1 become page 0. StopMovement
        // drops any remaining scroll velocity.
        currentPage = Mathf.Max(page, 1) - 1;
        StopMovement();
    }
}
