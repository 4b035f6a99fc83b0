/*
 * Runs a persistent on-screen debug overlay that shows Unity and app versions, FPS, memory, asset
 * bundle counts and load timing, recent log messages, the last error and the network mode. Other
 * code feeds it through the public setters, mostly by way of NLDebug. Update refreshes FPS and
 * memory every Interval seconds. A button cycles between three panel layouts, and the overlay
 * subscribes to Unity's log callback while it is enabled so that errors appear on screen.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DebugMenuScript : Singleton<DebugMenuScript>
{
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject detailPanel;
    [SerializeField]
    private Text buttonText;
    [SerializeField]
    private Text m_VersionText;
    [SerializeField]
    private Text m_AppVersionText;
    [SerializeField]
    private Text m_FPSText;
    [SerializeField]
    private Text m_MonoHeapSizeText;
    [SerializeField]
    private Text m_TotalHeapSizeText;
    [SerializeField]
    private Text m_ABCountText;
    [SerializeField]
    private Text m_ABUpdateCountText;
    [SerializeField]
    private Text m_ABRemoveCountText;
    [SerializeField]
    private Text m_ABLoadTimeText;
    [SerializeField]
    private Text m_ABLoadSizeText;
    [SerializeField]
    private Text m_MessageText;
    [SerializeField]
    private Text m_ExceptionText;
    [SerializeField]
    private Scrollbar m_ScrollBar;
    [SerializeField]
    private Text m_NetworkText;
    /// <summary>
    /// Seconds between FPS and memory refreshes.
    /// </summary>
    public float Interval = 0.5f;

    /// <summary>
    /// Panel layout: 0 shows the main panel only, 1 shows main and detail, and 2 hides both.
    /// </summary>
    private int showMode;
    private StringBuilder messages = new StringBuilder();
    /// <summary>
    /// Holds up to the last 10 messages shown in m_MessageText.
    /// </summary>
    private Queue<string> messageQueue = new Queue<string>();

    private int m_Frame;
    private float m_OldTime;
    private DateTime m_StartLoadTime;
    private bool m_IsLoadStart;
    private int m_LoadSize;

    private uint m_MonoUsed;
    private uint m_MonoSize;
    private uint m_TotalUsed;
    private uint m_TotalSize;
    private void OnEnable()
    {
        Application.logMessageReceived += HandleException;
    }
    private void OnDisable()
    {
        Application.logMessageReceived -= HandleException;
    }
    /// <summary>
    /// Only errors and exceptions are shown, and each one replaces the previous text. The message
    /// combines Unity's stack trace with a managed trace, including file information, that is
    /// captured inside this handler.
    /// </summary>
    private void HandleException(string condition, string stackTrace, LogType type)
    {
        if (m_ExceptionText == null)
            return;
        if (type == LogType.Exception || type == LogType.Error)
        {
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true);
            m_ExceptionText.text = string.Format("Message:{0}{1}Trace:{2}{3}SystemTrace:{4}",
                condition, Environment.NewLine, stackTrace, Environment.NewLine, trace.ToString());
        }
    }
    public void ErrorTapped()
    {
    }
    void Awake()
    {
        // A duplicate whose object is not the singleton Instance destroys itself, so the kept
        // overlay survives scene loads alone.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        m_VersionText.text = "UnityVersion: " + Application.unityVersion;
        m_AppVersionText.text = "AppVersion: " + "1.0";
        m_OldTime = Time.realtimeSinceStartup;
        // Starts hidden; the first button press moves to mode 0.
        showMode = 2;
        SetShowMode();
    }


    void Start()
    {
        m_NetworkText.text = string.Format("通信:{0}", Singleton<HTTPConnection>.Instance.DebugMode ? "Local" : "Server");
    }
    void Update()
    {
        m_Frame++;
        float elapsed = Time.realtimeSinceStartup - m_OldTime;
        if (elapsed < Interval)
            return;

        // Frames counted since the last refresh, divided by the real time elapsed; for example, 30
        // frames over 0.5 s shows 60.
        m_FPSText.text = "FPS " + (float)m_Frame / elapsed;
        m_OldTime = Time.realtimeSinceStartup;
        m_Frame = 0;
        // Divides bytes by 1048576 with integer division, so 3,500,000 bytes shows as 3MB.
        m_MonoHeapSizeText.text = string.Format("MonoMemory: {0}MB", GC.GetTotalMemory(false) / 1048576);
        m_TotalHeapSizeText.text = string.Format("UnityMemory: {0}MB", Profiler.usedHeapSize / 1048576);
    }
    public void SetAssetBundleCount(int count)
    {
        m_ABCountText.text = "AssetBundle Count: " + count;
    }
    public void SetAssetBundleUpdateCount(int count)
    {
        m_ABUpdateCountText.text = "Update Count: " + count;
    }
    public void SetAssetBundleRemoveCount(int count)
    {
        m_ABRemoveCountText.text = "Remove Count: " + count;
    }
    public void StartAssetBundleLoad()
    {
        // Resets the accumulated size so that LoadSize totals only this load run.
        m_LoadSize = 0;
        m_StartLoadTime = DateTime.Now;
        m_IsLoadStart = true;
        m_ABLoadTimeText.text = "Total LoadTime: 計測中...";
        m_ABLoadSizeText.text = "Total LoadSize: 計測中...";
    }
    public void EndAssetBundleLoad()
    {
        // Ignored until StartAssetBundleLoad has run. The flag is never cleared, so later calls
        // measure from the most recent start.
        if (!m_IsLoadStart)
            return;
        TimeSpan loadTime = DateTime.Now.Subtract(m_StartLoadTime);
        m_ABLoadTimeText.text = "Total LoadTime: " + Utility.GetCountDownString(loadTime);
    }
    public void LoadSize(int size)
    {
        m_LoadSize += size;
        m_ABLoadSizeText.text = "Total LoadSize: " + Utility.GetByteString(m_LoadSize);
    }
    public void SetMessage(string message)
    {

        // Drops the oldest entry before adding, so at most 10 remain.
        if (messageQueue.Count >= 10)
        {
            messageQueue.Dequeue();
        }
        // Messages over 3000 characters are cut and marked so that one long entry cannot swamp the
        // text.
        if (message != null && message.Length > 3000)
        {
            message = message.Substring(0, 3000) + "[LimitOver]...";

        }
        messageQueue.Enqueue(message);
        // Rebuilds the whole text from the queue in oldest-first order.
        messages.Length = 0;
        foreach (string putMessage in messageQueue.ToArray())
            messages.AppendLine(putMessage);

        m_MessageText.text = messages.ToString();
        // Resets the scrollbar to 0 after each new message.
        m_ScrollBar.value = 0f;
    }
    public void DeleteButtonTapped()
    {
        NLDebug.Log("LocalVersionList Delete...");
        Singleton<AssetBundles.AssetBatchLoader>.Instance.DeleteLocalAssetVersion();
    }
    public void DetailButtonTapped()
    {
        // Cycles 0 → 1 → 2 → 0.
        showMode++;
        if (showMode > 2)
            showMode = 0;
        SetShowMode();
    }
    public void NetworkButtonTapped()
    {
        // SetDebugMode's return value decides the label, with true shown as Local.
        m_NetworkText.text = string.Format("通信:{0}", Singleton<HTTPConnection>.Instance.SetDebugMode() ? "Local" : "Server");
    }
    private void SetShowMode()
    {
        switch (showMode)
        {
            case 0:
                // The button text names the layout that the next press moves to.
                buttonText.text = "detail";
                mainPanel.SetActive(true);
                detailPanel.SetActive(false);
                break;
            case 1:
                buttonText.text = "debug off";
                mainPanel.SetActive(true);
                detailPanel.SetActive(true);
                break;
            case 2:
                buttonText.text = "debug on";
                mainPanel.SetActive(false);
                detailPanel.SetActive(false);
                break;
        }
    }
}
