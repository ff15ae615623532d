/*
 * Runs the on-screen driving controls for one CarController. Initialize stores the controller,
 * records where the wheel button sits on screen, and hides buttons based on the car type and
 * control type. Update does nothing until Initialize has stored a non-null controller. After that,
 * each frame it turns device tilt into steering requests in gravity mode, rotates the speedometer
 * needle, and disposes the controller when Escape is released. The remaining public methods are
 * called from elsewhere to rotate the wheel, show the turn arrows, toggle the wheel effect and
 * switch the accelerator and brake images.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlType = GarbeVel.Car.ControlType;

public class UI_CarController : BasePanel
{
    public Button Button_Accelerate;
    public Button Button_Brake;
    public Button Button_Wheel;
    public Button Button_Fire;
    public Image Image_Point;

    public Text Text_Speed;

    public Button Button_OpenDoor;
    public Button Button_Reset;
    public Button Button_Transform;
    public Button Button_Performance;
    public Button Button_Back;

    public Image Image_LeftArror;
    public Image Image_RightArror;

    public Image Image_Wheel;

    #region ACC Image

    public Image Image_AccNormal;
    public Image Image_AccEnable;
    public Image Image_AccDisable;

    #endregion ACC Image

    #region BrakeImage

    public Image Image_BrakeNormal;
    public Image Image_BrakeEnable;
    public Image Image_BrakeDisable;

    #endregion BrakeImage

    /// <summary>
    /// Set only by Initialize; while it is null, Update skips all per-frame work.
    /// </summary>
    private CarController m_CarController;

    /// <summary>
    /// Screen-space position of the wheel button, computed once in Initialize through the UI
    /// camera. It stays at (0,0) if Initialize returns before reaching that step.
    /// </summary>
    private Vector2 wheelScreenPos;

    public Vector2 WheelScreenPos { get { return wheelScreenPos; } }

    public void Initialize(CarController carController)
    {
        if (carController == null)
        {
            return;
        }
        // Stored before the camera check, so with no UI camera Update still runs, but the wheel
        // position and button visibility are left as authored.
        m_CarController = carController;
        Camera cam = GlobalFunction.GetUICamera();
        if (cam == null)
        {
            return;
        }
        wheelScreenPos = cam.WorldToScreenPoint(Button_Wheel.transform.position);
        // Bluetooth hides only the door button. Transforming hides door and fire. Voice hides
        // transform, reset, performance and fire. Any other type keeps every button.
        switch (m_CarController.CarType)
        {
            case CarType.Bluetooth:
                {
                    Button_OpenDoor.gameObject.SetActive(false);
                    break;
                }
            case CarType.Transforming:
                {
                    Button_OpenDoor.gameObject.SetActive(false);
                    Button_Fire.gameObject.SetActive(false);
                    break;
                }
            case CarType.Voice:
                {
                    Button_Transform.gameObject.SetActive(false);
                    Button_Reset.gameObject.SetActive(false);
                    Button_Performance.gameObject.SetActive(false);
                    Button_Fire.gameObject.SetActive(false);
                    break;
                }
            default:
                {
                    break;
                }
        }
        // With gravity steering the phone's tilt steers, so the wheel button is removed.
        if (m_CarController.ControlType == ControlType.Gravity)
        {
            Button_Wheel.gameObject.SetActive(false);
        }
        // These run for every car type after the switch, so Reset ends up hidden even for types
        // the switch leaves alone. The arrows and speed text start hidden; UpdateArrow can show
        // the arrows later.
        Button_Reset.gameObject.SetActive(false);
        Image_LeftArror.gameObject.SetActive(false);
        Image_RightArror.gameObject.SetActive(false);
        Text_Speed.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (m_CarController != null)
        {
            Turning();
            UpdateInstrumentBoard();
            // Checked every frame; the controller reference is not cleared here, so Update keeps
            // calling into the disposed controller.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                m_CarController.Dispose();
            }
        }
    }

    /// <summary>
    /// Acts only in gravity mode and sends nothing while the car is performing. Turn speed is tilt
    /// x times 1.5 times TurnSpeed_Max. For example, with a max of 40 and x = 0.5 the request is
    /// 30. With x = 0.01 the value is 0.6, which is inside the ±1 dead zone, so 0 is requested
    /// instead.
    /// </summary>
    public void Turning()
    {
        float currentTurnSpeed = 0;

        if (m_CarController.ControlType == ControlType.Gravity)
        {
            if (m_CarController.IsPerformancing)
            {
                return;
            }
            Vector3 acceleration = Input.acceleration;
            currentTurnSpeed = acceleration.x * 1.5f * m_CarController.TurnSpeed_Max;
            if (Mathf.Abs(currentTurnSpeed) > 1)
            {
                m_CarController.RequestTurning(currentTurnSpeed, false);
            }
            else
            {
                m_CarController.RequestTurning(0, false);
            }
        }
    }

    /// <summary>
    /// 更新方向盘
    /// </summary>
    /// <param name="currentTurnSpeed"></param>
    public void UpdateWheel(float currentTurnSpeed)
    {
        // The angle is 30 degrees times the fraction of max turn speed, and the sign follows the
        // turn. With a max of 40 and a turn of -20: the fraction is -0.5, the axis is 15 then -15,
        // and the Z angle becomes 15. Nothing clamps the result, so turns above the max rotate
        // past 30 degrees.
        float turnPercent = currentTurnSpeed / m_CarController.TurnSpeed_Max;
        float axis = Mathf.Abs(30 * turnPercent);
        if (currentTurnSpeed < 0)
        {
            axis = -axis;
        }
        Button_Wheel.transform.localEulerAngles = Vector3.forward * -axis;
    }

    /// <summary>
    /// 更新方向指示箭头
    /// </summary>
    /// <param name="currentTurnSpeed"></param>
    public void UpdateArrow(float currentTurnSpeed)
    {
        // Uses the same ±1 dead zone as Turning; values from -1 to 1 inclusive hide both arrows.
        if (currentTurnSpeed < -1)
        {
            Image_LeftArror.gameObject.SetActive(true);
            Image_RightArror.gameObject.SetActive(false);
        }
        else if (currentTurnSpeed > 1)
        {
            Image_LeftArror.gameObject.SetActive(false);
            Image_RightArror.gameObject.SetActive(true);
        }
        else
        {
            Image_LeftArror.gameObject.SetActive(false);
            Image_RightArror.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 更新仪表盘
    /// </summary>
    public void UpdateInstrumentBoard()
    {
        // The needle angle is the absolute speed ratio times 240 degrees, so reversing reads the
        // same as forward. Speed 30 with a max of 60 gives 0.5, which is 120 degrees. Speed above
        // the max turns the needle past 240.
        float percent = Mathf.Abs(m_CarController.CurrentSpeed / m_CarController.Speed_Max);
        float roate = percent * 240;
        Image_Point.transform.localEulerAngles = Vector3.forward * roate;
    }

    public void ShowWheelEffect(bool enabled)
    {
        // Calls SetActive only when the state actually changes.
        if (Image_Wheel.gameObject.activeSelf != enabled)
        {
            Image_Wheel.gameObject.SetActive(enabled);
        }
    }

    /// <param name="state">0 正常, 1 激活, 2 禁止 </param>
    public void ChangeAccState(int state)
    {
        // States 0, 1 and 2 each leave exactly one of the three accelerator images active. Any
        // other value leaves all three unchanged. Each SetActive call runs only when that image's
        // state differs.
        switch (state)
        {
            case 0:
                {
                    if (!Image_AccNormal.gameObject.activeSelf)
                    {
                        Image_AccNormal.gameObject.SetActive(true);
                    }
                    if (Image_AccEnable.gameObject.activeSelf)
                    {
                        Image_AccEnable.gameObject.SetActive(false);
                    }
                    if (Image_AccDisable.gameObject.activeSelf)
                    {
                        Image_AccDisable.gameObject.SetActive(false);
                    }
                    break;
                }
            case 1:
                {
                    if (Image_AccNormal.gameObject.activeSelf)
                    {
                        Image_AccNormal.gameObject.SetActive(false);
                    }
                    if (!Image_AccEnable.gameObject.activeSelf)
                    {
                        Image_AccEnable.gameObject.SetActive(true);
                    }
                    if (Image_AccDisable.gameObject.activeSelf)
                    {
                        Image_AccDisable.gameObject.SetActive(false);
                    }
                    break;
                }
            case 2:
                {
                    if (Image_AccNormal.gameObject.activeSelf)
                    {
                        Image_AccNormal.gameObject.SetActive(false);
                    }
                    if (Image_AccEnable.gameObject.activeSelf)
                    {
                        Image_AccEnable.gameObject.SetActive(false);
                    }
                    if (!Image_AccDisable.gameObject.activeSelf)
                    {
                        Image_AccDisable.gameObject.SetActive(true);
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <param name="state">0 正常, 1 激活, 2 禁止 </param>
    public void ChangeBrakeState(int state)
    {
        // Same mapping as ChangeAccState, applied to the three brake images.
        switch (state)
        {
            case 0:
                {
                    if (!Image_BrakeNormal.gameObject.activeSelf)
                    {
                        Image_BrakeNormal.gameObject.SetActive(true);
                    }
                    if (Image_BrakeEnable.gameObject.activeSelf)
                    {
                        Image_BrakeEnable.gameObject.SetActive(false);
                    }
                    if (Image_BrakeDisable.gameObject.activeSelf)
                    {
                        Image_BrakeDisable.gameObject.SetActive(false);
                    }
                    break;
                }
            case 1:
                {
                    if (Image_BrakeNormal.gameObject.activeSelf)
                    {
                        Image_BrakeNormal.gameObject.SetActive(false);
                    }
                    if (!Image_BrakeEnable.gameObject.activeSelf)
                    {
                        Image_BrakeEnable.gameObject.SetActive(true);
                    }
                    if (Image_BrakeDisable.gameObject.activeSelf)
                    {
                        Image_BrakeDisable.gameObject.SetActive(false);
                    }
                    break;
                }
            case 2:
                {
                    if (Image_BrakeNormal.gameObject.activeSelf)
                    {
                        Image_BrakeNormal.gameObject.SetActive(false);
                    }
                    if (Image_BrakeEnable.gameObject.activeSelf)
                    {
                        Image_BrakeEnable.gameObject.SetActive(false);
                    }
                    if (!Image_BrakeDisable.gameObject.activeSelf)
                    {
                        Image_BrakeDisable.gameObject.SetActive(true);
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}
