/*
 * Mediates the voice panel. It opens the panel on an input request and closes it on the reset or
 * voice notifications, announcing the close before and after. Recognition results and finish
 * signals reach the panel only if it exists. Pressing and releasing the record button drives the
 * panel's recording state and sends start and end voice commands. It also tracks whether the user
 * guide should load for this panel, sending LOAD_PANEL at once when the panel is visible, or on
 * the next refresh otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// 语音界面的中介
/// </summary>
public class UI_VoiceMediator : UIMediator
{
    public const string MEDIATOR_NAME = "UI_VoiceMediator";
    public UI_Voice Panel { get { return m_Panel as UI_Voice; } }

    // ----------------------------------------------------------------------类内变量   
    bool m_showInstruction = false;


    public UI_VoiceMediator() : base(MEDIATOR_NAME, "UI_Voice")
    {
        RegNotificationAndHandler(NotificationName.SHOW_MESSAGE_NEED_INPUT, Initialize);
        RegNotificationAndHandler(UINotificationNames.RESET_START_STOP_BUTTON, Close);
        RegNotificationAndHandler(E_NotificationType.UI_Voice, Close);
        RegNotificationAndHandler(APICommand.VoiceControl_ShowResult.ToString(), ShowVoiceEffect);
        RegNotificationAndHandler(APICommand.VoiceControl_Finish.ToString(), Reset);
        RegNotificationAndHandler(APICommand.EnableUserGuide.ToString(), EnableUserGuide);
    }

    // ----------------------------------------------------------------------类外方法
    // 初始化语音界面
    public void Initialize(INotification notification)
    {
        OpenPanel(notification);
    }

    // 显示识别结果
    public void ShowVoiceEffect(INotification notification)
    {
        if (Panel != null)
        {
            // The body must be a boxed int, or the cast throws. Results that arrive while Panel is
            // null are dropped, not queued.
            int voiceType = (int)notification.Body;

            Panel.ShowResult(voiceType);
        }
    }

    // 重置
    public void Reset(INotification notification)
    {
        if (Panel != null)
        {
            // A finish signal is ignored while the panel does not exist.
            Panel.Reset();
        }
    }

    // 启用用户引导时调用
    public void EnableUserGuide(INotification notification)
    {
        // 是否启用了用户引导
        bool enabled = (bool)notification.Body;

        // The flag is kept so that OnRefreshPanel can load the guide later if the panel is hidden
        // or not yet created.
        m_showInstruction = enabled;

        // 界面已显示且启用用户引导时，加载
        if (Panel != null && Panel.gameObject.activeSelf && enabled)
        {
            // The guide key is the panel name and the version type joined by a hyphen, and
            // ShowUserGuide in UI_UserGuideMediator receives it as the guide message. The flag is
            // cleared so OnRefreshPanel does not send it a second time.
            SendNotification(NotificationName.LOAD_PANEL, string.Format("{0}-{1}", m_PanelName, GlobalVariable.versionType.ToString()));
            m_showInstruction = false;
        }
    }

    // 关闭时调用
    public void Close(INotification notification)
    {
        // Another UI is closed by name before this panel closes, and CLOSE_UI_PANEL_END is sent
        // only after ClosePanel returns.
        SendNotification(NotificationName.CLOSE_UI, "jiaoxuelun-UI");

        ClosePanel(notification);

        SendNotification(NotificationName.CLOSE_UI_PANEL_END);
    }

    // 刷新UI
    protected override void OnRefreshPanel()
    {
        // 用户引导禁用再启用时，加载
        if (m_showInstruction)
        {
            // This covers a guide that was enabled while the panel was hidden or missing. The flag
            // is consumed, so only one load is sent.
            SendNotification(NotificationName.LOAD_PANEL, string.Format("{0}-{1}", m_PanelName, GlobalVariable.versionType.ToString()));
            m_showInstruction = false;
        }
    }

    // ----------------------------------------------------------------------相关事件函数
    // 添加事件
    protected override void AddComponentEvents()
    {
        // 录制
        EventTriggerListener.Get(Panel.Button_Record.gameObject).onPointerDown = OnPointerDown_Record;
        EventTriggerListener.Get(Panel.Button_Record.gameObject).onPointerUp = OnPointerUp_Record;
        // Releasing the button and leaving it while pressed both go to the same stop handler, so a
        // recording ends either way.
        EventTriggerListener.Get(Panel.Button_Record.gameObject).onPointerExitPressed = OnPointerUp_Record;

        // 显示隐藏指引
        EventTriggerListener.Get(Panel.Button_Left.gameObject).onPointerClick = OnPointerClick_HideInstruction;
        EventTriggerListener.Get(Panel.Button_Right.gameObject).onPointerClick = OnPointerClick_ShowInstruction;

        EventTriggerListener.Get(Panel.Button_Left_Voice.gameObject).onPointerClick = OnPointerClick_HideInstruction_Voice;
        EventTriggerListener.Get(Panel.Button_Right_Voice.gameObject).onPointerClick = OnPointerClick_ShowInstruction_Voice;

        // 返回
        EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = OnPointerClick_Back;
    }

    // 点击返回
    public void OnPointerClick_Back(PointerEventData eventData)
    {
        // This notification is also registered to Close, so Back closes the panel through the same
        // path as an external reset.
        SendNotification(UINotificationNames.RESET_START_STOP_BUTTON, true);
    }

    // 开始录制
    public void OnPointerDown_Record(PointerEventData eventData)
    {
        Panel.StartRecording();

        // The panel starts recording before the command is sent, and the command carries no
        // arguments.
        APIUtility.SendCommand(APICommand.VoiceControl_Start, null);
    }

    // 停止录制
    public void OnPointerUp_Record(PointerEventData eventData)
    {
        Panel.StopRecording();

        // This may run twice for one press, on exit and then on release, so the panel and the
        // command may each see a second stop.
        APIUtility.SendCommand(APICommand.VoiceControl_End, null);
    }

    // 隐藏语音识别指引
    public void OnPointerClick_HideInstruction(PointerEventData eventData)
    {
        Panel.HideInstruction();
    }

    // 显示语音识别指引
    public void OnPointerClick_ShowInstruction(PointerEventData eventData)
    {
        Panel.ShowInstruction();
    }

    // 隐藏语音评测指引
    public void OnPointerClick_HideInstruction_Voice(PointerEventData eventData)
    {
        Panel.HideInstruction_Voice();
    }

    // 显示语音评测指引
    public void OnPointerClick_ShowInstruction_Voice(PointerEventData eventData)
    {
        Panel.ShowInstruction_Voice();
    }
}
