/*
 * Drives the main menu, which has car selection, control-mode buttons, version and Bluetooth
 * display, and the language dropdown. Button clicks mostly send API commands. Results come back as
 * notifications named after APICommand values and are handled by the registered methods.
 * OnRefreshPanel redraws the panel from CarProxy and GlobalVariable. It also resets
 * m_ChosenControlMode, so the next CheckDevice reply is acted on. A user-guide request that
 * arrives while the panel is hidden waits in m_EnableUserGuide until the next refresh.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using DG.Tweening;
using GarbeVel.Car;

public class UI_MainMenuMediator : UIMediator
{
	public const string MEDIATOR_NAME = "UI_MainMenuMediator";

	private CarProxy m_CarProxy;

	private CarData m_CurrentCarData;
    
    /// <summary>
    /// Holds a pending user-guide request until the panel is active. It is cleared once the message
    /// is shown.
    /// </summary>
    private bool m_EnableUserGuide = default;

    /// <summary>
    /// Stays -1 until a CheckDevice reply is accepted. After that, further replies are ignored
    /// until OnRefreshPanel resets it.
    /// </summary>
    private int m_ChosenControlMode = default;

	public UI_MainMenuMediator() : base(MEDIATOR_NAME, "UI_MainMenu")
	{
		m_CarProxy = Facade.RetrieveProxy(CarProxy.PROXY_NAME) as CarProxy;
		RegNotificationAndHandler(NotificationDefine.CLOSE_SceneLoading, OpenPanel);
		RegNotificationAndHandler(NotificationName.Common_OpenPanel, OpenPanel);
		RegNotificationAndHandler(NotificationName.NAVIGATOR_RETURN, OpenPanel);
		RegNotificationAndHandler(NotificationName.CLOSE_UI_PANEL_END, OpenPanel);
		RegNotificationAndHandler(NotificationName.SHOW_MESSAGE_TIP, ClosePanel);
		RegNotificationAndHandler(APICommand.RequestVersion.ToString(), RequesetVersion);
		RegNotificationAndHandler(APICommand.Bluetooth.ToString(), SetBluetoothState);
		RegNotificationAndHandler(APICommand.CheckDevice.ToString(), SwitchMessageTip);
		RegNotificationAndHandler(APICommand.EnableUserGuide.ToString(), EnableUserGuide);
	}

	public UI_MainMenu Panel
	{
		get { return m_Panel as UI_MainMenu; }
	}

	/// <summary>
	/// Only the first non-empty version is kept, and later replies do not overwrite it. The panel
	/// shows the stored value whenever the panel exists.
	/// </summary>
	public void RequesetVersion(INotification notification)
	{
		if (string.IsNullOrEmpty(GlobalVariable.version))
			GlobalVariable.version = notification.Body as string;
	    
	    if (Panel != null)
			Panel.SetVersion(GlobalVariable.version);
	}

	public void SetBluetoothState(INotification notification)
	{
		GlobalVariable.blueToothStatus = notification.Body as string;

		if (Panel != null)
			Panel.SetBluetoothState(GlobalVariable.blueToothStatus);
	}

	/// <summary>
	/// The body must be a bool, or the cast throws. If the panel is missing or inactive, the flag
	/// stays set and OnRefreshPanel shows the message later. Otherwise the message is shown now and
	/// the flag is cleared, so it appears once.
	/// </summary>
	public void EnableUserGuide(INotification notification)
	{
		var enableUserGuide = (bool)notification.Body;
	        
	    m_EnableUserGuide = enableUserGuide;

		if (Panel == null) return;
		if (!Panel.gameObject.activeSelf)
			return;

		if (enableUserGuide)
		{
	        SendNotification(NotificationName.SHOW_MESSAGE_NO_BUTTON, String.Format("The {0} and control types depend on {1} release.",
                m_PanelName, GlobalVariable.versionType.ToString()));
			m_EnableUserGuide = false;
	    }
	}
	
	#region 派生函数
	override protected void OnRefreshPanel()
	{
		var carConfig = m_CarProxy.Config;
		// Selection is enabled only with more than one configured car. For example, a length of 1
		// disables it and a length of 3 enables it.
		if (carConfig != null)
		{
			var carDataCount = carConfig.array_CarData.Length;
			Panel.EnableSelection(carDataCount > 1);
		}

		// The version is filled in only if the label is still empty, so a value set earlier is
		// kept.
		if (string.IsNullOrEmpty(Panel.Text_Version.text))
			Panel.SetVersion(GlobalVariable.version);

		Panel.SetBluetoothState(GlobalVariable.blueToothStatus);

		m_CurrentCarData = m_CarProxy.GetSelectedCarData();
		if (m_CurrentCarData == null)
			return;

		// Voice cars show no car object in the front view.
		if (m_CurrentCarData.type != CarType.Voice)
		{
			Singleton<UIFrontManager>.Instance.ShowOneOnly(m_CurrentCarData.resCar);
		}

		if (m_EnableUserGuide)
		{
            SendNotification(NotificationName.SHOW_MESSAGE_NO_BUTTON, String.Format("The {0} and control types depend on {1} release.",
                m_PanelName, GlobalVariable.versionType.ToString()));
			m_EnableUserGuide = false;
		}

		// Unlocks SwitchMessageTip for the next CheckDevice reply.
		m_ChosenControlMode = -1;
	}
	#endregion

	#region 自定义函数
	#region 添加触发事件
	override protected void AddComponentEvents()
	{
		EventTriggerListener.Get(Panel.Button_Setting.gameObject).onPointerClick = OnPointerClick_Bluetooth;
		EventTriggerListener.Get(Panel.Button_Information.gameObject).onPointerClick = OnPointerClick_OpenInformation;

		EventTriggerListener.Get(Panel.Button_Pattern.gameObject).onPointerClick = OnPointerClick_Pattern;
		EventTriggerListener.Get(Panel.Button_Gravity.gameObject).onPointerClick = OnPointerClick_Gravity;
		EventTriggerListener.Get(Panel.Button_Control.gameObject).onPointerClick = OnPointerClick_Control;
		EventTriggerListener.Get(Panel.Image_Touch.gameObject).onDrag = OnDrag_Rotate;
		EventTriggerListener.Get(Panel.Button_Voice.gameObject).onPointerClick = OnPointerClick_Voice;
		EventTriggerListener.Get(Panel.Button_Share.gameObject).onPointerClick = OnPointerClick_Share;

		EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = OnPointerClick_Back;
        EventTriggerListener.Get(Panel.Button_Left.gameObject).onPointerClick = OnPointerClick_Left;
		EventTriggerListener.Get(Panel.Button_Right.gameObject).onPointerClick = OnPointerClick_Right;
        Panel.Dropdown_Language.onValueChanged.AddListener(OnValueChanged_ChangeLanguage);
    }
	#endregion

	#region 添加触发事件的方法
	#region 单击
	public void OnPointerClick_Back(PointerEventData eventData)
	{
		Application.Quit();
	}

	public void OnPointerClick_Bluetooth(PointerEventData eventData)
	{
		APIUtility.SendCommand(APICommand.Bluetooth, null);
	}

	/// <summary>
	/// Acts on a CheckDevice reply only once per refresh. The body must be an int, or the cast
	/// throws. Values 0 to 3 close the tip, start a control or open a follow-up panel, and hide the
	/// front objects. Any other value is logged, and m_ChosenControlMode stays -1.
	/// </summary>
	private void SwitchMessageTip(INotification notification)
	{
		if (m_ChosenControlMode != -1)
		{
			UnityEngine.Debug.LogError("Enmascaramiento todo.");
			return;
		}

        int controlMode = (int)notification.Body;
		switch (controlMode)
		{
			case 0:
				SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
				m_CarProxy.CreateController(ControlType.Touch);
				Singleton<UIFrontManager>.Instance.HideAll();
				break;
			case 1:
				SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
				m_CarProxy.CreateController(ControlType.Gravity);
				Singleton<UIFrontManager>.Instance.HideAll();
				break;
			case 2:
				SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
				SendNotification(NotificationName.UI_OPEN_PATTERN);
				Singleton<UIFrontManager>.Instance.HideAll();
				break;
			case 3:
				SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
				SendNotification(NotificationName.SHOW_MESSAGE_NEED_INPUT);
				Singleton<UIFrontManager>.Instance.HideAll();
				break;
			default:
				UnityEngine.Debug.LogError(String.Format("Unknown control type: {0}", controlMode));
				return;
		}

		// Recording the mode here blocks repeat replies until the next refresh. Unknown values
		// return earlier, so they never reach this line.
		m_ChosenControlMode = controlMode;
		Singleton<UIFrontManager>.Instance.HideAll();
	}

    /// <summary>
    /// Each control button asks the device check with its own code string. The reply arrives later
    /// through SwitchMessageTip.
    /// </summary>
    public void OnPointerClick_Control(PointerEventData eventData)
    {
        APIUtility.SendCommand(APICommand.CheckDevice, new string[] { "2" });
    }

    public void OnPointerClick_Gravity(PointerEventData eventData)
	{
        APIUtility.SendCommand(APICommand.CheckDevice, new string[] { "3" });
    }

	public void OnPointerClick_Pattern(PointerEventData eventData)
	{
        APIUtility.SendCommand(APICommand.CheckDevice, new string[] { "4" });
    }

    public void OnPointerClick_Voice(PointerEventData eventData)
	{
        APIUtility.SendCommand(APICommand.CheckDevice, new string[] { "8" });
    }

    public void OnPointerClick_Share(PointerEventData eventData)
    {
        APIUtility.SendCommand(APICommand.Share, null);
    }

    public void OnPointerClick_OpenInformation(PointerEventData eventData)
	{
		SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
		SendNotification(NotificationName.UI_OPEN_INFORMATION);
		Singleton<UIFrontManager>.Instance.HideAll();
	}

	/// <summary>
	/// After the car index steps by -1 or +1, the panel is refreshed to show the new car. The
	/// refresh also re-arms the control-mode choice.
	/// </summary>
	public void OnPointerClick_Left(PointerEventData eventData)
    {
        m_CarProxy.ChangeCar(-1);
		OnRefreshPanel();
    }

    public void OnPointerClick_Right(PointerEventData eventData)
    {
        m_CarProxy.ChangeCar(1);
		OnRefreshPanel();
    }

    /// <summary>
    /// The horizontal drag is negated before rotating. For example, a 10-pixel drag to the right
    /// passes -10.
    /// </summary>
    public void OnDrag_Rotate(PointerEventData eventData)
    {
        Singleton<UIFrontManager>.Instance.RotateObjectRoot(-eventData.delta.x);
    }

    /// <summary>
    /// The dropdown index is forwarded unchanged as the body of the language-change notification.
    /// </summary>
    public void OnValueChanged_ChangeLanguage(int index)
    {
        GlobalFunction.SendNotification(NotificationName.CHANGE_LANGUAGE, index);
    }
	#endregion
	#endregion
	#endregion
}
