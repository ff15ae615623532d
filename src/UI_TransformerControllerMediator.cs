/*
 * Connects the transformer control panel to a CarController. The constructor registers handlers
 * for car and control notifications, and AddComponentEvents wires the panel's buttons and joystick
 * to handlers that ask the controller to change state. The Car_Initialized notification supplies
 * the controller and opens the panel, so the pointer and joystick handlers depend on Initialize
 * having run first. Pedal presses and releases are handed over through AddMovingEvent, while door,
 * reset, transform, performance and fire change state at once, and each release moves the car to a
 * fresh StateSlide. Other notifications decide which buttons are interactable and whether the
 * panel is shown, based on the car's transforming state.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine.EventSystems;
using GarbeVel.Car;

public class UI_TransformerControllerMediator : UIMediator
{
    /// <summary>
    /// Identifier passed to the base constructor together with the panel name string.
    /// </summary>
    public const string MEDIATOR_NAME = "UI_TransformerControllerMediator";

    /// <summary>
    /// Set only by Initialize from the Car_Initialized body; every control handler calls through
    /// it.
    /// </summary>
    private CarController carController;

    public UI_TransformerControllerMediator() : base(MEDIATOR_NAME, "UI_TransformerController")
    {
        // Each call pairs a notification name with its handler. Initialize must handle
        // Car_Initialized before the other handlers reach carController, because they read it.
        RegNotificationAndHandler(NotificationName.Car_Initialized, Initialize);
        RegNotificationAndHandler(NotificationName.Car_TurningRequest, Turning);
        RegNotificationAndHandler(NotificationName.Car_Disposed, Close);
        RegNotificationAndHandler(GarbeVel.Car.Notification.CarStatus, SetButtonEnable);
        RegNotificationAndHandler(NotificationName.Common_ResumeButtonProcessing, SetFunctionButtonEnable);
        RegNotificationAndHandler(NotificationName.Control_DirectionChanged, SetControlPanelByState);
        RegNotificationAndHandler(NotificationType.ApplicationFous, ResetExternal);
    }

    public UI_TransformerController Panel
    {
        // Null until the base class has assigned m_Panel, or when m_Panel holds another panel
        // type, since the as cast yields null; several handlers test this before acting.
        get{ return m_Panel as UI_TransformerController; }
    }

    /// <summary>
    /// Pedals, door, fire and performance bind onPointerExitPressed to the same release handler as
    /// onPointerUp, so dragging a finger off a held button still ends its state. Reset and
    /// transform bind only the down and exit-pressed events.
    /// </summary>
    protected override void AddComponentEvents()
    {
        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerDown = BrakeStart;
        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerUp = BrakeEnd;
        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerExitPressed = BrakeEnd;
        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerDown = OpenDoorDown;
        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerUp = OpenDoorUp;
        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerExitPressed = OpenDoorUp;
        EventTriggerListener.Get(Panel.Button_Reset.gameObject).onPointerDown = ResetDown;
        EventTriggerListener.Get(Panel.Button_Reset.gameObject).onPointerExitPressed = ResetUp;
        EventTriggerListener.Get(Panel.Button_Transform.gameObject).onPointerDown = TransformingDown;
        EventTriggerListener.Get(Panel.Button_Transform.gameObject).onPointerExitPressed = TransformingUp;
        // Performance button behaviour depends on the build's car type: Bluetooth gets a single
        // click that sets IsPerformancing, Transforming and Voice get press-and-hold into
        // StatePerformance, and any other type leaves the button unbound.
        switch (GlobalVariable.versionType)
        {
            case CarType.Bluetooth:
                EventTriggerListener.Get(Panel.Button_Performance.gameObject).onPointerClick = Performance;
                break;
            case CarType.Transforming:
            case CarType.Voice:
                EventTriggerListener.Get(Panel.Button_Performance.gameObject).onPointerDown = PerformanceDown;
                EventTriggerListener.Get(Panel.Button_Performance.gameObject).onPointerUp = PerformanceUp;
                EventTriggerListener.Get(Panel.Button_Performance.gameObject).onPointerExitPressed = PerformanceUp;
                break;
            default:
                break;
        }
        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerDown = FireDown;
        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerUp = FireUp;
        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerExitPressed = FireUp;
        EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = Back;
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerDown = AccelerateStart;
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerUp = AccelerateEnd;
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerExitPressed=AccelerateEnd;
        // Joystick events arrive as touch start, move with a Vector2 offset, and touch up; they
        // drive steering directly rather than through notifications.
        Panel.Joystick_Wheel.onTouchStart.AddListener(JoyStickTurnStart);
        
        Panel.Joystick_Wheel.onMove.AddListener(JoyStickTurning);
        Panel.Joystick_Wheel.onTouchUp.AddListener(JoyStickTurnEnd);
    }

    public void Initialize(INotification notification)
    {
        // The body must be the CarController; any other body is logged and ignored, leaving the
        // panel closed and carController unchanged.
        CarController controller = notification.Body as CarController;
        if(controller != null)
        {
            carController = controller;
            base.OpenPanel(notification);
            Panel.Initialize(carController);
        }
        else
        {
            Debug.LogError("Invalid controller");
            return;
        }
        // The panel stays visible only when the car starts in Transformer state; in any other
        // state it is hidden straight after opening, and SetControlPanelByState shows it again for
        // Transformer.
        if(carController.TransformingState != TransformingState.Transformer)
        {
            Panel.Hide(false);
        }
    }

    /// <summary>
    /// 转弯事件响应，更新方向轮盘
    /// </summary>
    /// <param name="notification"></param>
    public void Turning(INotification notification)
    {
        // The body must be a boxed float, because the unboxing cast throws for any other type. The
        // value drives the wheel graphic under Wheel control or the arrow under Gravity control;
        // other control types ignore it.
        float turnValue = (float)notification.Body;
        if (Panel != null)
        {
            switch (carController.ControlType)
            {
                case ControlType.Wheel:
                    Panel.UpdateWheel(turnValue);
                    break;
                case ControlType.Gravity:
                    Panel.UpdateArrow(turnValue);
                    break;
                default:
                    break;
            }
        }
    }

    public void Close(INotification notification)
    {
        ClosePanel(notification);
    }
    /// <summary>
    /// 设置按钮可用性 参数接受7位数组,若数组不是7位，则函数return
    /// </summary>
    /// <param name="notification"></param>
    public void SetButtonEnable(INotification notification)
    {
        // The seven flags are read in order: accelerate, brake, open door, reset, transform,
        // performance, fire. Any other length or a non-array body returns without change.
        bool[] values = notification.Body as bool[];
        if (values == null || values.Length != 7)
        {
            return;
        }
        if (Panel == null)
        {
            return;
        }
        // Pedals have three visual states: 1 when enabled and the car is in that pedal's state, 0
        // when enabled but idle, 2 when disabled. For example values[0] true while
        // CurrentState.State is Accelerate gives ChangeAccState(1).
        if (values[0])
        {
            if (carController.CurrentState.State == CarState.Accelerate)
            {
                Panel.ChangeAccState(1);
            }
            else
            {
                Panel.ChangeAccState(0);
            }
        }
        else
        {
            Panel.ChangeAccState(2);
        }
        if (values[1])
        {
            if (carController.CurrentState.State == CarState.Brake)
            {
                Panel.ChangeBrakeState(1);
            }
            else
            {
                Panel.ChangeBrakeState(0);
            }
        }
        else
        {
            Panel.ChangeBrakeState(2);
        }
        // The other five buttons are updated only when their interactable flag differs from the
        // wanted value, so repeated status notifications with the same flags make no calls.
        if (Panel.Button_OpenDoor.interactable != values[2])
        {
            EventTriggerListener.SetInteractable(Panel.Button_OpenDoor.gameObject, Panel.Button_OpenDoor.GetType(), values[2]);
        }

        if (Panel.Button_Reset.interactable != values[3])
        {
            EventTriggerListener.SetInteractable(Panel.Button_Reset.gameObject, Panel.Button_Reset.GetType(), values[3]);

        }
        if (Panel.Button_Transform.interactable != values[4])
        {
            EventTriggerListener.SetInteractable(Panel.Button_Transform.gameObject, Panel.Button_Transform.GetType(), values[4]);

        }
        if (Panel.Button_Performance.interactable != values[5])
        {
            EventTriggerListener.SetInteractable(Panel.Button_Performance.gameObject, Panel.Button_Performance.GetType(), values[5]);

        }
        if (Panel.Button_Fire.interactable != values[6])
        {
            EventTriggerListener.SetInteractable(Panel.Button_Fire.gameObject, Panel.Button_Fire.GetType(), values[6]);
        }
    }
    /// <summary>
    /// Shows or hides the panel through OnPanelShow with the boxed bool body; the second argument
    /// is always false here.
    /// </summary>
    public void SetControlPanelEnable(INotification notification)
    {
        if (Panel != null)
        {
            OnPanelShow((bool)notification.Body, false);
        }
    }
    /// <summary>
    /// Applies one boxed bool to all five function buttons at once, without the differs check
    /// SetButtonEnable uses, and leaves both pedals untouched.
    /// </summary>
    public void SetFunctionButtonEnable(INotification notification)
    {
        if (Panel == null)
        { return; }
        bool buttonState = (bool)notification.Body;
        EventTriggerListener.SetInteractable(Panel.Button_OpenDoor.gameObject, Panel.Button_OpenDoor.GetType(), buttonState);
        EventTriggerListener.SetInteractable(Panel.Button_Reset.gameObject, Panel.Button_Reset.GetType(), buttonState);
        EventTriggerListener.SetInteractable(Panel.Button_Transform.gameObject, Panel.Button_Transform.GetType(), buttonState);
        EventTriggerListener.SetInteractable(Panel.Button_Performance.gameObject, Panel.Button_Performance.GetType(), buttonState);
        EventTriggerListener.SetInteractable(Panel.Button_Fire.gameObject, Panel.Button_Fire.GetType(), buttonState);
    }
    /// <summary>
    /// 根据变形状态设置按钮显示
    /// </summary>
    /// <param name="notification"></param>
    public void SetControlPanelByState(INotification notification)
    {
        if (Panel == null)
        {
            return;
        }
        // The body is expected to be a boxed TransformingState or int.
        TransformingState state = (TransformingState)notification.Body;
        // Car, Transforming and Reset hide the panel, Transformer shows it, and any other enum
        // value leaves it as it is.
        switch (state)
        {
            case TransformingState.Car:
            case TransformingState.Transforming:
            case TransformingState.Reset:
                Panel.Hide(false);
                break;
            case TransformingState.Transformer:
                Panel.Show();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 重置外部情况
    /// </summary>
    /// <param name="notification"></param>
    private void ResetExternal(INotification notification)
    {
        if (Panel == null)
            return;

        // Only a false body acts: it clears the wheel, turning and performance flags and resets
        // the joystick background, so the controller does not stay in a turning or performing
        // state set by an earlier touch. A true body returns without change.
        bool value = (bool)notification.Body;
        if (value)
            return;
        carController.IsWheelControlling = false;
        carController.IsTurning = false;
        carController.IsPerformancing = false;
        Panel.SetJoystickBG(false);
    }
    /// <summary>
    /// 发送控制指令
    /// </summary>
    /// <param name="notification"></param>
    public void SendInstruction(INotification notification)
    {
        if (Panel == null)
        {
            return;
        }
        // IsTurning is raised only around the RequestTurning(30f, false) call and lowered right
        // after it.
        carController.IsTurning = true;
        carController.RequestTurning(30f, false);
        carController.IsTurning = false;
        Debug.Log("No Instruction");
    }

    /// <summary>
    /// 加速踏板开始时创建状态StateAccelerate
    /// </summary>
    /// <param name="eventData"></param>
    public void AccelerateStart(PointerEventData eventData)
    {
        // The state change is handed to AddMovingEvent as a callback tagged with the accelerate
        // button and a Down trigger rather than applied here; the callback first clears
        // IsPerformancing, so accelerating ends any performance.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Accelerate.gameObject,
            ButtonTriggerType.Down, () =>
            {
                if (carController.IsPerformancing)
                    carController.IsPerformancing = false;
                StateAccelerate state = new StateAccelerate(carController);
                carController.ChangeState(state);
            }));
    }

    /// <summary>
    /// 加速踏板结束时还原状态
    /// </summary>
    /// <param name="eventData"></param>
    public void AccelerateEnd(PointerEventData eventData)
    {
        // Pairs with AccelerateStart: it hands over an Up-tagged event whose callback moves to
        // StateSlide through the overload that also names CarState.Accelerate.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Accelerate.gameObject,
            ButtonTriggerType.Up, () =>
            {
                StateSlide state = new StateSlide(carController);
                carController.ChangeState(CarState.Accelerate, state);
            }));
    }

    /// <summary>
    /// 刹车踏板开始时创建状态StateBrake
    /// </summary>
    /// <param name="eventData"></param>
    public void BrakeStart(PointerEventData eventData)
    {
        // Same pattern as AccelerateStart, tagged with the brake button, and it also clears
        // IsPerformancing before entering StateBrake.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Brake.gameObject,
            ButtonTriggerType.Down, () =>
            {
                if (carController.IsPerformancing)
                    carController.IsPerformancing = false;
                StateBrake state = new StateBrake(carController);
                carController.ChangeState(state);
            }));
    }

    /// <summary>
    /// 刹车踏板结束时还原状态
    /// </summary>
    /// <param name="eventData"></param>
    public void BrakeEnd(PointerEventData eventData)
    {
        // Pairs with BrakeStart, naming CarState.Brake when moving to StateSlide.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Brake.gameObject, 
            ButtonTriggerType.Up, () =>
            {
                StateSlide state = new StateSlide(carController);
                carController.ChangeState(CarState.Brake, state);
            }));
    }

    /// <summary>
    /// 车门按钮按下时打开车门
    /// </summary>
    /// <param name="eventData"></param>
    public void OpenDoorDown(PointerEventData eventData)
    {
        // Unlike the pedals, door, reset, transform, performance and fire change state
        // immediately, without AddMovingEvent.
        StateOpenDoor state = new StateOpenDoor(carController);
        carController.ChangeState(state);
    }

    /// <summary>
    /// 车门按钮结束时关闭车门
    /// </summary>
    /// <param name="eventData"></param>
    public void OpenDoorUp(PointerEventData eventData)
    {
        // Each release handler builds a fresh StateSlide and passes the CarState of the button
        // being released, so the controller is told which press this release matches.
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.OpenDoor, state);
    }

    /// <summary>
    /// 重置按钮按下时复位
    /// </summary>
    /// <param name="eventData"></param>
    public void ResetDown(PointerEventData eventData)
    {
        StateReset state = new StateReset(carController);
        carController.ChangeState(state);
    }

    /// <summary>
    /// 重置按钮结束时结束复位
    /// </summary>
    /// <param name="eventData"></param>
    public void ResetUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Reset, state);
    }

    /// <summary>
    /// 变形按钮按下时变形
    /// </summary>
    /// <param name="eventData"></param>
    public void TransformingDown(PointerEventData eventData)
    {
        StateTransforming state = new StateTransforming(carController);
        carController.ChangeState(state);
    }

    /// <summary>
    /// 变形按钮结束时变回汽车
    /// </summary>
    /// <param name="eventData"></param>
    public void TransformingUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Transforming, state);
    }

    /// <summary>
    /// 换挡按钮按下时创建变速状态
    /// </summary>
    /// <param name="eventData"></param>
    public void PerformanceDown(PointerEventData eventData)
    {
        StatePerformance state = new StatePerformance(carController);
        carController.ChangeState(state);
    }
    /// <summary>
    /// 表演按钮点击时标记为表演中
    /// </summary>
    /// <param name="eventData"></param>
    public void Performance(PointerEventData eventData)
    {
        // Only sets the flag; pressing a pedal or touching the joystick clears it again.
        carController.IsPerformancing = true;
    }

    /// <summary>
    /// 换挡按钮结束时变回汽车
    /// </summary>
    /// <param name="eventData"></param>
    public void PerformanceUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Performance, state);
    }

    /// <summary>
    /// 炮弹按钮按下时发射炮弹
    /// </summary>
    /// <param name="eventData"></param>
    public void FireDown(PointerEventData eventData)
    {
        StateFire state = new StateFire(carController);
        carController.ChangeState(state);
    }

    /// <summary>
    /// 炮弹按钮结束时发射炮弹完成
    /// </summary>
    /// <param name="eventData"></param>
    public void FireUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Fire, state);
    }

    /// <summary>
    /// 返回按钮，关闭当前界面
    /// </summary>
    /// <param name="eventData"></param>
    public void Back(PointerEventData eventData)
    {
        // Does not close the panel itself; Close does that when Car_Disposed arrives.
        carController.Dispose();
    }

    /// <summary>
    /// 方向轮盘手指按下时操作
    /// </summary>
    public void JoyStickTurnStart()
    {
        // Starts a steering touch: ends any performance, centres the steering with a zero request,
        // then sets the flags that JoyStickTurnEnd and ResetExternal clear.
        if (carController.IsPerformancing)
            carController.IsPerformancing = false;
        carController.RequestTurning(0, false);
        carController.IsWheelControlling = true;
        carController.IsTurning = true;
        Panel.SetJoystickBG(true);
    }

    /// <summary>
    /// 方向轮盘手指移动时更新轮子
    /// </summary>
    public void JoyStickTurning(Vector2 offset)
    {
        Panel.SetJoystickBG(true);
        // The request scales the stick's horizontal offset by TurnSpeed_Max, so with TurnSpeed_Max
        // 30 an offset.x of -0.5 requests -15; the vertical component is ignored.
        carController.RequestTurning(offset.x * carController.TurnSpeed_Max, false);
    }

    /// <summary>
    /// 方向轮盘手指抬起时还原状态
    /// </summary>
    public void JoyStickTurnEnd()
    {
        // Clears the flags set in JoyStickTurnStart but sends no turning request, so the last
        // requested turn value is not reset here.
        carController.IsWheelControlling = false;
        carController.IsTurning = false;
        Panel.SetJoystickBG(false);
    }
}
