/*
 * Mediates the user-guide panel. A guide message that arrives before the panel exists is held and
 * shown on the next refresh, and a bool from the EnableUserGuide notification sets both whether
 * the panel opens and the toggle's state. Clicks on the touch mask advance the guide, and toggle
 * changes go back out as an EnableUserGuide command.
 */
using UnityEngine;
using PureMVC.Interfaces;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 引导界面的中介
/// </summary>
public class UI_UserGuideMediator : UIMediator
{
    public const string MEDIATOR_NAME = "UI_UserGuideMediator";
    public UI_UserGuide Panel { get { return m_Panel as UI_UserGuide; } }

    // 不再显示引导的标记
    bool m_bDontShow = false;

    // 引导消息
    string m_strUserGuideMsg;

    public UI_UserGuideMediator() : base(MEDIATOR_NAME, "UI_UserGuide")
    {
        // ShowUserGuide reads LOAD_PANEL bodies as the guide message string.
        RegNotificationAndHandler(NotificationName.LOAD_PANEL, ShowUserGuide);
        RegNotificationAndHandler(E_NotificationType.GuideEffect_OldPlayer, Close);
        RegNotificationAndHandler(APICommand.EnableUserGuide.ToString(), EnableUserGuide);
    }

    // 更新Panel
    protected override void OnRefreshPanel()
    {
        // 初始化引导界面
        Panel.Initialize();

        // 设置Toggle是否打开
        Panel.SetToggleValue(!m_bDontShow);

        // 显示引导
        if (!string.IsNullOrEmpty(m_strUserGuideMsg))
        {
            // The message held by ShowUserGuide while Panel was null is shown here and then
            // cleared, so a later refresh does not show it again.
            Panel.ShowUserGuide(m_strUserGuideMsg);

            // 清空引导消息
            m_strUserGuideMsg = string.Empty;
        }
    }

    // ----------------------------------------------------------------------类外方法
    // 是否允许显示引导界面
    public void EnableUserGuide(INotification notification)
    {
        // 记录是否启用引导
        m_bDontShow = (bool)notification.Body;

        // 打开引导面板
        if (m_bDontShow)
        {
            // The body must be a bool, or the cast above throws. A true body opens the panel, and
            // the toggle always shows the inverse, so true leaves it off.
            OpenPanel(notification);
        }

        // 设置Toggle是否打开
        if (Panel != null)
        {
            // The panel may not exist yet; OnRefreshPanel applies the same inverse value once it
            // does.
            Panel.SetToggleValue(!m_bDontShow);
        }
    }

    // 显示引导
    public void ShowUserGuide(INotification notification)
    {
        var msg = notification.Body as string;

        //如果已经创建了,则直接显示
        if (Panel != null)
        {
            Panel.ShowUserGuide(msg);
        }
        else
        {
            // A non-string body gives null here, which OnRefreshPanel treats as no message.
            m_strUserGuideMsg = msg;
        }
    }

    // 关闭释放资源
    public void Close(INotification notification)
    {
        // Unused assets are unloaded only after the panel is closed.
        ClosePanel(notification);

        // 释放未使用资源
        Resources.UnloadUnusedAssets();
    }

    // ----------------------------------------------------------------------相关事件函数
    // 添加事件
    protected override void AddComponentEvents()
    {
        // 点击遮罩板
        EventTriggerListener.Get(Panel.Image_Touch.gameObject).onPointerClick = OnPointerClick_Next;

        // 不再提示
        Panel.Toggle_DontShow.onValueChanged.AddListener(OnValueChanged_DontShow);
    }

    // 点击遮罩显示下一个节点
    public void OnPointerClick_Next(PointerEventData eventData)
    {
        Panel.Next();
    }

    // Toggle不再显示值改变
    public void OnValueChanged_DontShow(bool value)
    {
        // The toggle's current state is sent rather than the handler's argument, as a bool string
        // such as "True".
        APIUtility.SendCommand(APICommand.EnableUserGuide, new string[] { Panel.GetToggleValue().ToString() });
    }
}
