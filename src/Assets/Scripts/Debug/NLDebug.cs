/*
 * Static logging front end that writes to the Unity console only in debug builds and always
 * forwards data to the DebugMenuScript overlay when one exists. Asset bundle counts and load
 * timing go to the overlay's matching setters. StartTime and ElapsedTime pair up to log how long a
 * step took.
 */
using System;
using UnityEngine;

public class NLDebug
{
    /// <summary>
    /// Makes the debug-build check run once and be cached for later calls.
    /// </summary>
    private static bool isDebugBuildSet = false;

    private static bool isDebugBuild = false;

    public static void AssetBundleLog(string message)
    {
        return;
    }

    public static void APILog(string message)
    {
        return;
    }

    public static void Log(string message)
    {
        if (!isDebugBuildSet)
        {
            try
            {
                isDebugBuild = UnityEngine.Debug.isDebugBuild;
            }
            catch (Exception exception)
            {
                // If reading the flag throws, console logging is treated as on.
                isDebugBuild = true;
                Debug.Log(exception.Message);
            }

            isDebugBuildSet = true;
        }

        if (isDebugBuild)
            Debug.Log(message);

        // Sent to the overlay whether or not this is a debug build.
        if(DebugMenuScript.Instance != null)
            DebugMenuScript.Instance.SetMessage(message);
    } 
    public static void SetAssetBundleCount(int count)
    {
        AssetBundleLog("TotalAssetBundle Count = " + count);

        if (DebugMenuScript.Instance != null)
		{
            DebugMenuScript.Instance.SetAssetBundleCount(count);
		}
    }
    public static void SetAssetBundleUpdateCount(int count)
    {
        AssetBundleLog("Update AssetBundle Count = " + count);

        if (DebugMenuScript.Instance != null)
        {
            DebugMenuScript.Instance.SetAssetBundleUpdateCount(count);
        }
    }
    public static void StartAssetBundleLoad()
    {
        if (DebugMenuScript.Instance != null)
        {
            DebugMenuScript.Instance.StartAssetBundleLoad();
        }
    }
    public static void EndAssetBundleLoad()
    {
        if (DebugMenuScript.Instance != null)
        {
            DebugMenuScript.Instance.EndAssetBundleLoad();
        }
    }
    public static void AddAssetBundleLoadSize(int size)
    {
        if (DebugMenuScript.Instance != null)
        {
            DebugMenuScript.Instance.LoadSize(size);
        }
    }
    public static void SetAssetBundleRemoveCount(int count)
    {
        AssetBundleLog("RemoveAssetBundle Count = " + count);

        if (DebugMenuScript.Instance != null)
        {
            DebugMenuScript.Instance.SetAssetBundleRemoveCount(count);
        }
    }

    public static float StartTime()
    {
        return Time.realtimeSinceStartup;
    }

	/// <summary>
	/// Logs "label:seconds" since a StartTime value; a start of 10.0 read at 12.5 logs "label:2.5".
	/// </summary>
	public static void ElapsedTime( float startTime, string labelText)
	{
		Log(string.Format("{0}:{1}", labelText, Time.realtimeSinceStartup - startTime));
	}
}
