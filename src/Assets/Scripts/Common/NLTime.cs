/*
 * Reports seconds since NLTime was first used, when its static constructor records the UTC start
 * time, using wall-clock DateTime rather than Unity's timers.
 */
using UnityEngine;
using System;

/// <summary>
/// アプリケーションが実行開始してからの時間を秒で計算します
/// </summary>
public class NLTime : MonoBehaviour
{
    private static DateTime m_StartTime;

    static NLTime()
    {
        m_StartTime = System.DateTime.UtcNow;
    }

    public static float realtimeSinceStartup
    {
        get
        {
            return (float)System.DateTime.UtcNow.Subtract(m_StartTime).TotalSeconds;
        }
    }
}
