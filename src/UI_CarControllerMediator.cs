/*
 * Mediates between a car-control UI panel and a CarController over PureMVC notifications. The
 * constructor binds notification names to handlers: Initialize stores the controller and opens the
 * panel, and the other handlers update the panel or its buttons from status, turning and
 * transform-state messages. Once the panel exists, AddComponentEvents wires pointer events on its
 * buttons to the input methods. Most of those methods build a car state object and pass it to
 * ChangeState. Accelerate and brake instead queue their changes through AddMovingEvent. The wheel
 * methods turn drag movement into turning requests and share the press position and pointer id
 * between calls.
 */
using UnityEngine;
using GarbeVel.Car;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PureMVC.Interfaces;

public class UI_CarControllerMediator : UIMediator
{
    public const string MEDIATOR_NAME = "UI_CarControllerMediator";
    /// <summary>
    /// The "as" cast yields null when m_Panel is unset or is not a UI_CarController, which is why
    /// the notification handlers test Panel before touching it.
    /// </summary>
    public UI_CarController Panel { get { return m_Panel as UI_CarController; } }

    CarController carController;

    public UI_CarControllerMediator() : base(MEDIATOR_NAME, "UI_CarController")
    {
        // Each registration pairs a notification name with the handler below that receives it.
        RegNotificationAndHandler(NotificationName.Car_Initialized, Initialize);
        RegNotificationAndHandler(NotificationName.Car_TurningRequest, Turning);
        RegNotificationAndHandler(NotificationName.Car_Disposed, Close);
        RegNotificationAndHandler(GarbeVel.Car.Notification.CarStatus, SetButtonEnable);
        RegNotificationAndHandler(NotificationName.Common_ResumeButtonProcessing, SetFunctionButtonEnable);
        RegNotificationAndHandler(NotificationName.Control_DirectionChanged, SetControlPanelByState);
        RegNotificationAndHandler(NotificationType.ApplicationFous, ShowTurnEffectChanged);
    }
    /// <summary>
    /// Written by TurnStart and read by Turning and TurnEnd, so one finger owns the wheel from
    /// press to release. Turning overwrites initialPos on every drag event.
    /// </summary>
    Vector2 initialPos;
    int pointerId;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="notification"></param>
    public void Initialize(INotification notification)
    {
        // The body must be a CarController. Anything else is logged and ignored, and any
        // controller stored earlier is kept.
        CarController newCarController = notification.Body as CarController;

        if (newCarController == null)
        {
            Debug.LogError("Error:columeller==null");
            return;
        }

        // The controller is stored before the panel opens, and Panel.Initialize is only called
        // once OpenPanel has run.
        carController = newCarController;
        OpenPanel(notification);
        Panel.Initialize(carController);

        // The panel opens visible only in car form. Any other transform state hides it, the same
        // rule SetControlPanelByState applies later.
        if (carController.TransformingState != GarbeVel.Car.TransformingState.Car)
            Panel.Hide(false);
    } 
   
    public void Turning(INotification notification)
    {
        // Unboxing requires the body to be a boxed float. A boxed double or int throws
        // InvalidCastException here.
        float Angle = (float)notification.Body;
        if (Panel != null)
        {
            GarbeVel.Car.ControlType type = carController.ControlType;
            // Gesture control moves the on-screen wheel and Gravity control moves the arrow. Any
            // other control type changes nothing.
            if (type == GarbeVel.Car.ControlType.Gesture)
            {
                Panel.UpdateWheel(Angle);
            }
            else if (type == GarbeVel.Car.ControlType.Gravity)
            {
                Panel.UpdateArrow(Angle);
            }
        }
    }

    public void Close(INotification notification)
    {
        ClosePanel(notification);
    }

    /// <summary>
    /// 设置物理按钮
    /// </summary>
    /// <param name="notification"></param>
    public void SetButtonEnable(INotification notification)
    {
        bool[] buttonState = notification.Body as bool[];

        if(Panel != null)
        {
            // Arrays of any length other than 7 are silently ignored. Index 0 is accelerate and 1
            // is brake. Indices 2 to 6 map, in order, to open door, reset, transform, performance
            // and fire.
            if (buttonState != null && buttonState.Length == 7)
            {
                // Acc and brake states use 1 when the car is currently in that state, 0 when the
                // button is usable but idle, and 2 when it is disabled.
                if(buttonState[0] )
                {
                    Panel.ChangeAccState((carController.CurrentState.State == GarbeVel.Car.CarState.Accelerate) ? 1 : 0);
                }
                else
                {
                    Panel.ChangeAccState(2);
                }

                if(buttonState[1])
                {
                    Panel.ChangeBrakeState((carController.CurrentState.State == GarbeVel.Car.CarState.Brake) ? 1 : 0);
                }
                else
                {
                    Panel.ChangeBrakeState(2);
                }

                // SetInteractable is called only when the flag actually differs from the button's
                // current interactable value.
                if (Panel.Button_OpenDoor.interactable != buttonState[2])
                    EventTriggerListener.SetInteractable(Panel.Button_OpenDoor.gameObject, Panel.Button_OpenDoor.GetType(), buttonState[2]);
                if (Panel.Button_Reset.interactable != buttonState[3])
                    EventTriggerListener.SetInteractable(Panel.Button_Reset.gameObject, Panel.Button_Reset.GetType(), buttonState[3]);
                if (Panel.Button_Transform.interactable != buttonState[4])
                    EventTriggerListener.SetInteractable(Panel.Button_Transform.gameObject, Panel.Button_Transform.GetType(), buttonState[4]);
                if (Panel.Button_Performance.interactable != buttonState[5])
                    EventTriggerListener.SetInteractable(Panel.Button_Performance.gameObject, Panel.Button_Performance.GetType(), buttonState[5]);
                if (Panel.Button_Fire.interactable != buttonState[6])
                    EventTriggerListener.SetInteractable(Panel.Button_Fire.gameObject, Panel.Button_Fire.GetType(), buttonState[6]);
            }
        }
    }

    /// <summary>
    /// 设置控制键是否显示
    /// </summary>
    /// <param name="notification"></param>
    public void SetControlPanelEnable(INotification notification)
    {
        // The bool body is passed to OnPanelShow with false as the second argument.
        if(Panel != null)
            OnPanelShow((bool)notification.Body,false);
        
    }

    /// <summary>
    /// 设置功能键
    /// </summary>
    /// <param name="notification"></param>
    public void SetFunctionButtonEnable(INotification notification)
    {
        bool buttonState;

        if(Panel != null)
        {
            // Unlike SetButtonEnable, this sets all five function buttons to the same value
            // without comparing first. Accelerate and brake are left alone.
            buttonState = (bool)notification.Body;
            EventTriggerListener.SetInteractable(Panel.Button_OpenDoor.gameObject, Panel.Button_OpenDoor.GetType(), buttonState);
            EventTriggerListener.SetInteractable(Panel.Button_Reset.gameObject, Panel.Button_Reset.GetType(), buttonState);
            EventTriggerListener.SetInteractable(Panel.Button_Transform.gameObject, Panel.Button_Transform.GetType(), buttonState);
            EventTriggerListener.SetInteractable(Panel.Button_Performance.gameObject, Panel.Button_Performance.GetType(), buttonState);
            EventTriggerListener.SetInteractable(Panel.Button_Fire.gameObject, Panel.Button_Fire.GetType(), buttonState);
        }
     }

    /// <summary>
    /// 根据动画状态显示控制键
    /// </summary>
    /// <param name="notification"></param>
    public void SetControlPanelByState(INotification notification)
    {
        if(Panel != null)
        {
            // The body must be a boxed TransformingState or int.
            TransformingState state = (TransformingState)notification.Body;

            // Transformer, Transforming and Reset all hide the panel. Car shows it, and any other
            // value leaves it as it is.
            switch (state)
            {
                case TransformingState.Car:
                    Panel.Show();
                    break;
                case TransformingState.Transformer:
                case TransformingState.Transforming:
                case TransformingState.Reset:
                    Panel.Hide(false);
                    break;
                default: break;
            }
        }
    }

    void ShowTurnEffectChanged(INotification notification)
    {
        if (Panel == null)
            return;

        // Only a false body acts: the turning, wheel-control and performance flags are all
        // cleared, and the wheel effect is hidden. A true body does nothing.
        bool boolValue = (bool)notification.Body;

        if (boolValue == false)
        {
            carController.IsTurning = carController.IsWheelControlling = carController.IsPerformancing = false;
            Panel.ShowWheelEffect(false);
        }
    }

    #region 指令发送

    public void SendInstruction(INotification notification)
    {
        if (Panel == null)
        {
            return;
        }
        // IsTurning is true only for the duration of this single RequestTurning(30, false) call.
        carController.IsTurning = true;
        carController.RequestTurning(30, false);
        carController.IsTurning = false;
        UnityEngine.Debug.Log("Forward 30");
    }

    public void AccelerateStart(PointerEventData eventData)
    {
        // The state change is wrapped in a lambda handed to AddMovingEvent together with the
        // button object and a Down trigger, rather than being made directly here. Pressing
        // accelerate also ends any running performance.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Accelerate.gameObject, ButtonTriggerType.Down, () =>
        {
            if (carController.IsPerformancing)
            {
                carController.IsPerformancing = false;
            }
            StateAccelerate state = new StateAccelerate(carController);
            carController.ChangeState(state);
        }));
    }

    public void AccelerateEnd(PointerEventData eventData)
    {
        // Release queues an Up event that passes CarState.Accelerate together with a fresh slide
        // state to ChangeState.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Accelerate.gameObject, ButtonTriggerType.Up, () =>
        {
            StateSlide state = new StateSlide(carController);
            carController.ChangeState(CarState.Accelerate, state);
        }));
    }

    public void BrakeStart(PointerEventData eventData)
    {
        // Brake follows the same queued pattern as accelerate, including clearing IsPerformancing
        // on press.
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Brake.gameObject, ButtonTriggerType.Down, () =>
        {
            if (carController.IsPerformancing)
            {
                carController.IsPerformancing = false;
            }
            StateBrake state = new StateBrake(carController);
            carController.ChangeState(state);
        }));
    }

    public void BrakeEnd(PointerEventData eventData)
    {
        carController.AddMovingEvent(new CustomMovingEvent(Panel.Button_Brake.gameObject, ButtonTriggerType.Up, () =>
        {
            StateSlide state = new StateSlide(carController);
            carController.ChangeState(CarState.Brake, state);
        }));
    }

    public void TurnStart(PointerEventData eventData)
    {
        // Performance is cleared even when the early return below follows.
        if (carController.IsPerformancing)
        {
            carController.IsPerformancing = false;
        }

        // While a pointer already controls the wheel, a second press is ignored, so it cannot
        // replace initialPos or pointerId.
        if (carController.IsWheelControlling)
        {
            return;
        }
        carController.IsWheelControlling = true;
        carController.IsTurning = true;

        Panel.ShowWheelEffect(true);

        //初始位置
        initialPos = eventData.position;

        //计算pointerId
        pointerId = eventData.pointerId;
    }

    public void Turning(PointerEventData eventData)
    {
        Vector2 initialVector, towardsVector;
        float angle;
        Vector3 crossVector;
        float value;

        //每个事件都需要检测id是否是同一个。
        if (pointerId != eventData.pointerId)
        {
            return;
        }

        initialVector = initialPos - Panel.WheelScreenPos;
        towardsVector = eventData.position - Panel.WheelScreenPos;
        // Vector2.Angle is unsigned, from 0 to 180, so the z of the cross product of the two
        // vectors gives the sign. For example, initial (100,0) and towards (0,100) give an angle
        // of 90 and a cross z of 10000. That is positive, so the angle becomes -90. A
        // counter-clockwise drag therefore steers negative.
        angle = Vector2.Angle(initialVector, towardsVector);
        crossVector = Vector3.Cross(initialVector, towardsVector);
        if (crossVector.z > 0)
        {
            angle = -angle;
        }
        // The angle is scaled so that 30 degrees equals TurnSpeed_Max. The -90 above becomes -3 ×
        // TurnSpeed_Max. The value is not clamped here.
        value = angle / 30 * carController.TurnSpeed_Max;

        carController.RequestTurning(value, true);

        //更新位置
        initialPos = eventData.position;
    }

    public void TurnEnd(PointerEventData eventData)
    {

        // Only the pointer that started the turn can release wheel control. The wheel has no exit
        // handler, so only pointer-up ends steering.
        if (pointerId == eventData.pointerId)
        {
            //拿掉控制权
            carController.IsWheelControlling = false;
            carController.IsTurning = false;
            Panel.ShowWheelEffect(false);
        }

    }

    public void OpenDoorDown(PointerEventData eventData)
    {
        StateOpenDoor state = new StateOpenDoor(carController);
        carController.ChangeState(state);
    }

    /// <summary>
    /// Each "Up" handler passes the button's own CarState with a new slide state to the
    /// two-argument ChangeState. The matching "Down" handler instead passes only the new state.
    /// </summary>
    public void OpenDoorUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);

        carController.ChangeState(CarState.OpenDoor, state);
    }


    public void ResetDown(PointerEventData eventData)
    {
        StateReset state = new StateReset(carController);
        carController.ChangeState(state);
    }

    public void ResetUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Reset, state);
    }

    public void TransformingDown(PointerEventData eventData)
    {
        StateTransforming state = new StateTransforming(carController);
        carController.ChangeState(state);
    }

    public void TransformingUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Transforming, state);
    }

    public void PerformanceDown(PointerEventData eventData)
    {
        StatePerformance state = new StatePerformance(carController);
        carController.ChangeState(state);
    }

    public void Performance(PointerEventData eventData)
    {
        // Performance just raises the flag. Pressing accelerate, brake or the wheel, or a false
        // body in ShowTurnEffectChanged, clears it again.
        carController.IsPerformancing = true;
    }

    public void PerformanceUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);
        carController.ChangeState(CarState.Performance, state);
    }


    public void FireDown(PointerEventData eventData)
    {
        StateFire state = new StateFire(carController);

        carController.ChangeState(state);
    }

    public void FireUp(PointerEventData eventData)
    {
        StateSlide state = new StateSlide(carController);

        carController.ChangeState(CarState.Fire, state);
    }

    public void Back(PointerEventData eventData)
    {
        // Only the controller is disposed here. Closing the panel happens in Close, the handler
        // registered for Car_Disposed.
        carController.Dispose();
    }

    #endregion

    /// <summary>
    /// Accelerate, brake, open door, performance (in down/up mode) and fire also treat leaving the
    /// button while pressed as a release. Reset, transform and the wheel end only on pointer-up.
    /// </summary>
    protected override void AddComponentEvents()
    {
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerDown = AccelerateStart;
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerUp = AccelerateEnd;
        EventTriggerListener.Get(Panel.Button_Accelerate.gameObject).onPointerExitPressed = AccelerateEnd;

        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerDown = BrakeStart;
        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerUp = BrakeEnd;
        EventTriggerListener.Get(Panel.Button_Brake.gameObject).onPointerExitPressed = BrakeEnd;

        EventTriggerListener.Get(Panel.Button_Wheel.gameObject).onPointerDown = TurnStart;
        EventTriggerListener.Get(Panel.Button_Wheel.gameObject).onDrag = Turning;
        EventTriggerListener.Get(Panel.Button_Wheel.gameObject).onPointerUp = TurnEnd;

        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerDown = OpenDoorDown;
        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerUp = OpenDoorUp;
        EventTriggerListener.Get(Panel.Button_OpenDoor.gameObject).onPointerExitPressed = OpenDoorUp;

        EventTriggerListener.Get(Panel.Button_Reset.gameObject).onPointerDown = ResetDown;
        EventTriggerListener.Get(Panel.Button_Reset.gameObject).onPointerUp = ResetUp;

        CarType type = GlobalVariable.versionType;

        // The performance button's binding depends on the car type. Bluetooth toggles the flag on
        // click, while Transforming and Voice use the down/up state pair. Any other type leaves
        // the button without a handler.
        switch (type)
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
        }


        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerDown = FireDown;
        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerUp = FireUp;
        EventTriggerListener.Get(Panel.Button_Fire.gameObject).onPointerExitPressed = FireUp;

        EventTriggerListener.Get(Panel.Button_Transform.gameObject).onPointerDown = TransformingDown;
        EventTriggerListener.Get(Panel.Button_Transform.gameObject).onPointerUp = TransformingUp;

        // Back fires on click rather than on press, so a press that is released elsewhere does not
        // dispose the car.
        EventTriggerListener.Get(Panel.Button_Back.gameObject).onPointerClick = Back;

    }
}
