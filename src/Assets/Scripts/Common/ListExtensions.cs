/*
 * Paging helpers for lists: one counts how many pages of a given size the list fills, and the
 * other copies out the items of a window chosen by position.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    /// <summary>
    /// リスト区間分割の合計ページ数を取得する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="rangeCount"></param>
    /// <returns></returns>
    public static int GetRangeDataCount<T>(this List<T> list, int rangeCount)
    {
        // An empty list has no pages, whatever the page size.
        if (list.Count == 0)
        {
            return 0;
        }
        // A page size of 0 is treated as 1, so the division below is never by zero.
        if (rangeCount == 0)
        {
            rangeCount = 1;
        }
        // Rounds up, so 25 items at 10 per page give 3 pages.
        return Mathf.CeilToInt(list.Count / (float)(rangeCount));
    }

    /// <summary>
    /// リストを区間分割して取得する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="skip"></param>
    /// <param name="take"></param>
    /// <returns></returns>
    public static List<T> GetRangeData<T>(this List<T> list, int skip, int take)
    {
        var index = 0;
        var range = skip;
        var end = range + take;

        var rangeList = new List<T>();

        // Walks the list by position, adding items from index skip onward and breaking once the
        // index passes skip + take; a skip at or beyond the list length returns an empty list.
        foreach (var obj in list)
        {
            if (end < index)
            {
                break;
            }
            if (range <= index)
            {
                rangeList.Add(obj);
            }
            index++;
        }
        return rangeList;
    }
}
