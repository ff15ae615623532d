using PureMVC.Interfaces;

/// <summary>
/// Mediator for the message panel; it shows a message with no button and closes on request.
/// </summary>
public class UI_MessageListMediator : UIMediator
{
	public const string MEDIATOR_NAME = "UI_MessageListMediator";

	private string m_Message;

	public UI_MessageListMediator() : base(MEDIATOR_NAME, AssetBundleDefine.UI_MessageList_OTHER)
	{
		RegNotificationAndHandler(NotificationName.SHOW_MESSAGE_NO_BUTTON, ShowMessage);
		RegNotificationAndHandler(NotificationDefine.CLOSE_MessageList, CloseMessageList);
		RegNotificationAndHandler(NotificationName.SHOW_MESSAGE_TIP, ClosePanel);
	}

	public UI_MessageList Panel
	{
		get { return m_Panel as UI_MessageList; }
	}

	/// <summary>
	/// The text is kept, so a message sent before the panel has loaded shows once it opens.
	/// </summary>
	public void ShowMessage(INotification notification)
	{
		m_Message = notification.Body as string;
		OpenPanel(notification);
	}

	public void CloseMessageList(INotification notification)
	{
		if (notification.Body as string == m_PanelName && m_Panel != null)
			OnPanelShow(false, false);
	}

	override protected void OnRefreshPanel()
	{
		Panel.SetMessage(m_Message);
	}
}
