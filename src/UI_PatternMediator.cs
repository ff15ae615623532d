/*
 * Connects the pattern panel to PatternProxy through PureMVC notifications. Panel button clicks
 * call the proxy to add instructions, start, pause or reset. Notifications such as AddInstruction,
 * ResetUI, Showdown and ShutdownEnd come back to update the panel. The panel opens on
 * UI_OPEN_PATTERN and closes when the pattern list is opened, which also resets the proxy.
 */
#region Using Declarations
#endregion

using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_PatternMediator : UIMediator
{
    #region Member Properties
    /// <summary>
    /// The base panel as a UI_Pattern; null when the panel is not of this type or not open.
    /// </summary>
    public UI_Pattern Panel { get { return m_Panel as UI_Pattern; } }
    #endregion

    #region Public Properties
    public const string MEDIATOR_NAME = "UI_PatternMediator";
    #endregion

    #region Private Properties
    private PatternProxy m_PatternProxy;
    #endregion

    #region Methods
    public UI_PatternMediator() : base(MEDIATOR_NAME, "UI_Pattern")
    {
        // The proxy is looked up only here, so PatternProxy must be registered with the facade
        // before this mediator is constructed.
        m_PatternProxy = Facade.RetrieveProxy(PatternProxy.PROXY_NAME) as PatternProxy;
        // Close is bound to the pattern list's open notification, so opening the list closes and
        // resets this screen.
        RegNotificationAndHandler(NotificationName.UI_OPEN_PATTERN, Initialize);
        RegNotificationAndHandler(NotificationDefine.OPEN_PatternList, Close);
        RegNotificationAndHandler(PatternNotify.AddInstruction, AddInstruction);
        RegNotificationAndHandler(PatternNotify.ResetUI, Reset);
        RegNotificationAndHandler(PatternNotify.Showdown, UpdateState);
        RegNotificationAndHandler(PatternNotify.ShutdownEnd, PatternShowPause);
        RegNotificationAndHandler(APICommand.Pattern_Finish.ToString(), PatterFinish);
        RegNotificationAndHandler(APICommand.Pattern_Pause.ToString(), PatternPause);
        RegNotificationAndHandler(NotificationType.ApplicationFous, OnApplicationFocus);
    }

    public void Initialize(INotification notification)
    {
        OpenPanel(notification);
    }

    public void AddInstruction(INotification notification)
    {
        // The body arrives as a boxed APICommand; a boxed int unboxes to the enum as well.
        APICommand commandType = (APICommand)notification.Body;

        Panel.AddInstruction(commandType);
    }

    public void Reset(INotification notification)
    {
        Panel.ResetAll();
    }

    public void PatterFinish(INotification notification)
    {
        if (Panel != null)
        {
            APICommand commandType = (APICommand)notification.Body;

            m_PatternProxy.PatternFinish(commandType);
        }
    }

    public void UpdateState(INotification notification)
    {
        if (Panel != null)
        {
            // Unboxing requires a boxed int body; any other type throws.
            int index = (int)notification.Body;

            Panel.UpdateState(index);
        }
    }

    public void PatternPause(INotification notification)
    {
        int currentState = (int)notification.Body;

        // Only 0 and 1 act; any other value is ignored. Resuming passes true to StartExecute,
        // whereas the Confirm button passes false.
        if (currentState == 0)
        {
            m_PatternProxy.StartExecute(true);
        }
        else if (currentState == 1)
        {
            m_PatternProxy.Pause();
        }
    }

    public void PatternShowPause(INotification notification)
    {
        bool show = (bool)notification.Body;

        Panel.SetPauseEnable(show);
    }

    public void OnApplicationFocus(INotification notification)
    {
        bool hasFocus = (bool)notification.Body;

        // Losing focus pauses the pattern, but regaining focus does not resume it.
        if (!hasFocus)
        {
            m_PatternProxy.Pause();
        }
    }

    public void Close(INotification notification)
    {
        // The proxy is reset before the panel closes, and the scene loading screen is closed last.
        m_PatternProxy.Reset();

        SendNotification(NotificationDefine.CLOSE_MessageList, AssetBundleDefine.UI_MessageList_OTHER);

        base.ClosePanel(notification);

        SendNotification(NotificationDefine.CLOSE_SceneLoading);
    }

    protected override void OnRefreshPanel()
    {

    }

    /// <summary>
    /// Every handler here reads Panel, so the panel must be open. Each assignment replaces any
    /// earlier onPointerClick handler on that object.
    /// </summary>
    protected override void AddComponentEvents()
    {
        EventTriggerListener.Get(Panel.Button_Resetting.gameObject).onPointerClick = OnPointerClick_Resetting;
        EventTriggerListener.Get(Panel.Button_Confirm.gameObject).onPointerClick = OnPointerClick_Confirm;

        EventTriggerListener.Get(Panel.Button_Left.gameObject).onPointerClick = OnPointerClick_Left;
        EventTriggerListener.Get(Panel.Button_Pause.gameObject).onPointerClick = OnPointerClick_Pause;

        // Six command buttons share one handler, which tells them apart by the pressed object
        // rather than by separate methods.
        EventTriggerListener.Get(Panel.Button_ForwardLeft.gameObject).onPointerClick = OnPointerClick_Select;
        EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = OnPointerClick_Back;

        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerClick = OnPointerClick_Select;
        EventTriggerListener.Get(Panel.Button_Backward.gameObject).onPointerClick = OnPointerClick_Select;
        EventTriggerListener.Get(Panel.Button_Forward.gameObject).onPointerClick = OnPointerClick_Select;
        EventTriggerListener.Get(Panel.Button_ForwardRight.gameObject).onPointerClick = OnPointerClick_Select;
        EventTriggerListener.Get(Panel.Button_Transforming.gameObject).onPointerClick = OnPointerClick_Select;

        EventTriggerListener.Get(Panel.Button_Right.gameObject).onPointerClick = OnPointerClick_Right;
    }

    public void OnPointerClick_Back(PointerEventData eventData)
    {
        // This notification also reaches Close in this mediator, so the Back button opens the list
        // and closes this screen in one step.
        this.SendNotification(NotificationDefine.OPEN_PatternList, true);
    }

    public void OnPointerClick_Left(PointerEventData eventData)
    {
        // Left passes -1 and Right passes +1 to the panel's Refresh.
        Panel.Refresh(-1);
    }

    public void OnPointerClick_Right(PointerEventData eventData)
    {
        Panel.Refresh(1);
    }

    public void OnPointerClick_Select(PointerEventData eventData)
    {
        // Clicks are ignored while the proxy reports that it is executing, so no instruction is
        // added mid-run.
        if (m_PatternProxy.CheckExecuting())
        {
            return;
        }

        APICommand commandType = Panel.GetPatternAPICommand(eventData.pointerPress);

        // Objects the panel does not map to a command yield None and are ignored.
        if (commandType == APICommand.None)
        {
            return;
        }
        else
        {
            m_PatternProxy.AddInstruction(commandType);
        }
    }

    public void OnPointerClick_Confirm(PointerEventData eventData)
    {
        m_PatternProxy.StartExecute(false);
    }

    public void OnPointerClick_Pause(PointerEventData eventData)
    {
        m_PatternProxy.Pause();
    }

    public void OnPointerClick_Resetting(PointerEventData eventData)
    {
        m_PatternProxy.Reset();
    }
    #endregion
}
