using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Opens panels from the ui bundle under WindRoot and drives the Window object made for each.
/// Windows are kept by window name.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private RectTransform windRoot;

    //已打开的窗口
    private Dictionary<string, Window> allWindowDic = new Dictionary<string, Window>();
    //已隐藏的窗口
    private List<string> hideWindowList = new List<string>();

    private string UIPath
    {
        get { return PathEditor.abStremingPath + "/GameRes/ui"; }
    }

    /// <summary>
    /// Panels go under windRoot; the other roots are not needed here.
    /// </summary>
    public void Init(RectTransform uiRoot, RectTransform windRoot, EventSystem ev, Camera cam)
    {
        this.windRoot = windRoot;
    }

    /// <summary>
    /// A hidden window is shown again and a shown one is left as it is. A window whose panel a
    /// scene change destroyed counts as closed and is opened fresh.
    /// </summary>
    public void OpenWindow(string panelName, bool isLoadNewSceneDestroy, string windowName, bool isTop)
    {
        Window window;
        if (allWindowDic.TryGetValue(windowName, out window))
        {
            if (window.MyGameObj == null)
            {
                RemoveWindow(windowName);
                window.OnClose();
            }
            else
            {
                if (isTop)
                {
                    window.MyTransform.SetAsLastSibling();
                }
                if (hideWindowList.Contains(windowName))
                {
                    hideWindowList.Remove(windowName);
                    window.MyGameObj.SetActive(true);
                    window.OnShow();
                }
                return;
            }
        }

        Type type = Type.GetType(windowName);
        if (type == null)
        {
            Debug.LogError("窗口类不存在:" + windowName);
            return;
        }
        GameObject obj = Singleton<ResManager>.Instance.ResLoadInstanceGameObjct(panelName, UIPath, isLoadNewSceneDestroy, windRoot);
        if (obj == null)
        {
            Debug.LogError("窗口加载失败:" + panelName);
            return;
        }
        if (isTop)
        {
            obj.transform.SetAsLastSibling();
        }
        window = (Window)Activator.CreateInstance(type);
        window.MyGameObj = obj;
        window.MyTransform = obj.transform;
        window.MyWindowName = windowName;
        allWindowDic.Add(windowName, window);
        window.OnAwake();
        window.OnShow();
    }

    /// <summary>
    /// 关闭窗口并释放面板
    /// </summary>
    public void CloseWindow(string windowName)
    {
        Window window;
        if (!allWindowDic.TryGetValue(windowName, out window))
        {
            return;
        }
        RemoveWindow(windowName);
        window.OnClose();
        // A panel that a scene change destroyed was released by ResManager already.
        if (window.MyGameObj != null)
        {
            Singleton<ResManager>.Instance.ReleaseInsGameObject(UIPath, window.MyGameObj);
        }
    }

    /// <summary>
    /// 只隐藏，不释放
    /// </summary>
    public void HideWindow(string windowName)
    {
        Window window;
        if (!allWindowDic.TryGetValue(windowName, out window) || hideWindowList.Contains(windowName))
        {
            return;
        }
        if (window.MyGameObj != null)
        {
            hideWindowList.Add(windowName);
            window.MyGameObj.SetActive(false);
            window.OnHide();
        }
    }

    /// <summary>
    /// Walks a copy, since windows open and close others while they update.
    /// </summary>
    public void OnUpdate()
    {
        List<Window> windows = new List<Window>(allWindowDic.Values);
        foreach (Window window in windows)
        {
            Window now;
            if (!allWindowDic.TryGetValue(window.MyWindowName, out now) || now != window)
            {
                continue;
            }
            if (window.MyGameObj == null)
            {
                RemoveWindow(window.MyWindowName);
                window.OnClose();
                continue;
            }
            if (!hideWindowList.Contains(window.MyWindowName))
            {
                window.OnUpdate();
            }
        }
    }

    public void CloseAllWindow()
    {
        List<string> names = new List<string>(allWindowDic.Keys);
        foreach (string name in names)
        {
            CloseWindow(name);
        }
    }

    private void RemoveWindow(string windowName)
    {
        allWindowDic.Remove(windowName);
        hideWindowList.Remove(windowName);
    }
}
