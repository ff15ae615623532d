/*
 * Shows the information panel and closes it again through notifications. Opening comes from
 * UI_OPEN_INFORMATION, and the back button sends ROTATE_NAVIGATE, which this mediator routes to
 * its own Close. Close then hands control back to the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;

public class UI_InformationMediator : UIMediator
{
	public const string MEDIATOR_NAME = "UI_InformationMediator";

	private InformationProxy m_InformationProxy;

	public UI_InformationMediator() : base(MEDIATOR_NAME, "UI_Information")
	{
		// The proxy may be absent, so OnRefreshPanel checks for null before filling the panel.
		m_InformationProxy = Facade.RetrieveProxy(InformationProxy.PROXY_NAME) as InformationProxy;
		RegNotificationAndHandler(NotificationName.UI_OPEN_INFORMATION, Initialize);
		RegNotificationAndHandler(NotificationName.ROTATE_NAVIGATE, Close);
	}

	public UI_Information Panel
	{
		get { return m_Panel as UI_Information; }
	}

	#region 派生函数
	override protected void OnRefreshPanel()
	{
		if (m_InformationProxy == null)
			return;
		Panel.SetInformation(m_InformationProxy.GetInformation());
	}
	#endregion


	#region 自定义函数(Notification-Called)
	public void Initialize(INotification notification)
	{
		OpenPanel(notification);
	}

	/// <summary>
	/// The order matters. NAVIGATOR_RETURN with the main menu's name goes out first, and the main
	/// menu mediator maps it to OpenPanel, so the menu reopens before this panel closes. The
	/// rotate-range notification follows last.
	/// </summary>
	public void Close(INotification notification)
	{
		SendNotification(NotificationName.NAVIGATOR_RETURN, UIMediatorName.UI_MAINMENU);

		ClosePanel(notification);

		SendNotification(NotificationName.UI_FRONT_CHANGE_ROTATE_RANGE);
	}
	#endregion

	#region 自定义函数
	#region 添加触发事件
	override protected void AddComponentEvents()
	{
		EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = OnPointerClick_Back;
	}
	#endregion

	#region 添加触发事件的方法
	#region 单击
	/// <summary>
	/// No panel is closed directly here. This mediator also handles ROTATE_NAVIGATE, so the
	/// notification reaches Close.
	/// </summary>
	public void OnPointerClick_Back(PointerEventData eventData)
	{
		SendNotification(NotificationName.ROTATE_NAVIGATE, true);
	}
	#endregion
	#endregion
	#endregion
}
