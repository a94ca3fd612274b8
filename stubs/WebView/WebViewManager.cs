// Stand-in for the web-view plug-in (WebViewManager, WebUrlData): opens the page of the given
// URL, keeps the pages it showed for back(), closes on end(), and prints each page it shows.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebUrlData
{
    public string url;
    public int[] size;
    public string webPageName;
}

public class WebViewManager
{
    static WebViewManager s_Instance;
    readonly List<string> m_History = new List<string>();
    WebUrlData m_Data;

    public static WebViewManager Instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new WebViewManager();
            return s_Instance;
        }
    }

    public static bool isExistInstance() { return s_Instance != null; }

    public void init(Transform parent, WebUrlData data) { m_Data = data; }

    public void start()
    {
        m_History.Add(m_Data.url);
        Console.WriteLine("[webview] show " + m_Data.url);
    }

    public void back()
    {
        if (m_History.Count > 1) m_History.RemoveAt(m_History.Count - 1);
        if (m_History.Count > 0) Console.WriteLine("[webview] show " + m_History[m_History.Count - 1]);
    }

    public void end()
    {
        m_History.Clear();
        s_Instance = null;
        Console.WriteLine("[webview] closed");
    }
}
