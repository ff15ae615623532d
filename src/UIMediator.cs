/*
 * Drives one UI panel for a mediator. The first OpenPanel loads the panel's prefab asynchronously.
 * The load callback attaches the panel under the UI root, binds it, localizes it, shows it and
 * starts a timer that calls AddComponentEvents after EVENT_BIND_DELAY seconds. The mediator name
 * serves as the panel's dispose ID and as the notification that clears the panel and stops that
 * timer. Language changes re-localize a loaded panel. Subclasses supply OnRefreshPanel and
 * AddComponentEvents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;

public class UIMediator : BaseMediator
{
    #region 属性及接口

    /// <summary>
    /// 面板名称
    /// </summary>
    protected string m_PanelName = string.Empty;
    
    #endregion


    #region 常量

    protected const float EVENT_BIND_DELAY = 0.5f;

    #endregion


    #region 字段

    /// <summary>
    /// 面板管理器
    /// </summary>
    protected BasePanel m_Panel = null;

    /// <summary>
    /// Equal to the mediator name; used both as a notification to listen for and as the panel's
    /// dispose ID.
    /// </summary>
    private string m_OpenPanelNotification = string.Empty;

    /// <summary>
    /// True from the start of a prefab load until its success or error callback runs, blocking a
    /// second load meanwhile.
    /// </summary>
    private bool m_IsOpening = false;

    /// <summary>
    /// Zero means no binding timer has been started.
    /// </summary>
    private uint m_AddEventTimerID = 0;

    #endregion

    /// <summary>
    /// Registers the panel's dispose notification, named like the mediator, and the language
    /// change that re-localizes the panel.
    /// </summary>
    public UIMediator(string mediatorName, string panelName)
    {
        m_mediatorName = mediatorName;
        m_PanelName = panelName;
        m_OpenPanelNotification = mediatorName;
        RegNotificationAndHandler(m_OpenPanelNotification, OnClosePanelAni);
        RegNotificationAndHandler(LocalizationNotify.ChangeLanguageFinish, OnChangeLanguageN);
    }

    #region MVC

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OpenPanel(INotification notification)
    {
        // A panel that is already loaded is shown and refreshed again without reloading.
        if (m_Panel != null)
        {
            OnPanelShow(true, false);
            return;
        }

        if (m_IsOpening)
        {
            Debug.LogError(string.Format(LocalizationManager.Instance.GetLocalizationStr(5307), m_PanelName));
            return;
        }

        if (string.IsNullOrEmpty(m_PanelName))
            return;

        m_IsOpening = true;
        XPrefabLoader.LoadPrefab(m_PanelName, (go) =>
        {
            GlobalFunction.AttachToUIRoot(go.transform);
            go.transform.localScale = Vector3.one;
            m_Panel = ScriptUtility.AutoBindField(go, m_PanelName);
            m_Panel.SetDisposeID(m_OpenPanelNotification);

            LocalizationPanel();
            OnPanelShow(true, false);
            // Events are bound half a second after the panel shows; the timer ID is kept so that
            // disposal can stop the timer.
            m_AddEventTimerID = TimeManager.Instance.AddTimer(EVENT_BIND_DELAY, AddComponentEvents);
            m_IsOpening = false;
        }, OnPackError);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void ClosePanel(INotification notification)
    {
        if (m_Panel != null)
        {
            // The body must be a boxed bool; it tells Hide whether to destroy the panel.
            OnPanelShow(false, (bool)notification.Body);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnPanelShow(bool bShow, bool bDestory)
    {
        if (bShow)
        {
            m_Panel.Show();
            OnRefreshPanel();
            return;
        }

        m_Panel.Hide(bDestory);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnRefreshPanel()
    { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void AddComponentEvents()
    { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void LocalizationPanel()
    {
        if (m_Panel == null)
            return;

        LocalizationProxy proxy = Facade.RetrieveProxy(LocalizationProxy.PROXY_NAME) as LocalizationProxy;
        if (proxy == null)
            return;

        m_Panel.LocalizationPanel(proxy.GetLocalizationUIData(m_PanelName));
    }

    /// <summary>
    /// 资源打包出错处理
    /// </summary>
    /// <param name="assetName"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnPackError(string assetName)
    {
        Debug.LogError(assetName + LocalizationManager.Instance.GetLocalizationStr(5308));
        // Clearing the flag lets a later open retry the load.
        m_IsOpening = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnChangeLanguageN(INotification notification)
    {
        if (m_Panel != null)
            LocalizationPanel();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnClosePanelAni(INotification notification)
    {
        // Dropping the reference makes the next OpenPanel load the prefab again.
        m_Panel = null;
        if (m_AddEventTimerID != 0)
        {
            TimeManager.Instance.StopTimer(m_AddEventTimerID);
        }
    }

    #endregion
}
