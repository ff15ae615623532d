/*
 * Runs one car each frame: Update watches touch counts, runs the head of a queue of button events,
 * ticks the AI controller once it exists, and hands the rest of the frame to the current state
 * object through OnStayState. External code calls the public motion methods, which change speed,
 * turn speed and a sideways offset measured from a fixed start position, and switches states
 * through ChangeState. Changes in turning, max turning and transform form are reported outward
 * with APIUtility commands and GlobalFunction notifications. Initialize must run first, because
 * every tuning property reads the stored car data and the model, model animation and AI controller
 * are only set once the prefab load callback runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GarbeVel.Car;
using UnityEngine;
using Random = UnityEngine.Random;

public class CarController : MonoBehaviour
{
    #region Self Fields

    /// <summary>
    /// Set only by Initialize from SerializeUtility.DeepCopy; the tuning properties dereference it,
    /// so they throw until Initialize has succeeded and again after Dispose.
    /// </summary>
    private CarData m_data;

    /// <summary>
    /// Fixed in Initialize; Reset returns here, and Turning places the car and camera point
    /// relative to its x.
    /// </summary>
    private Vector3 m_startPosition;

    private float m_currentAccelerate;

    private float m_currentSpeed;

    private float m_currentTurnSpeed;

    /// <summary>
    /// Sideways displacement from the start x, kept within plus or minus Offset_Max by Turning.
    /// </summary>
    private float m_currentOffset;

    /// <summary>
    /// Turn speed as it was at the end of the previous Update; Turning and BackTurning compare it
    /// with the current value to detect a crossing of TurningSpeedFlag within one frame.
    /// </summary>
    private float m_lastTurnSpeed;

    private StateBase m_currentState;

    private bool m_isTurning;

    private bool m_isTurningMax;

    private bool m_isWheelControlling;

    private Transform m_trans;

    private Transform m_cameraPointTrans;

    private TransformingState m_transformingState;

    /// <summary>
    /// Queue of button events; only index 0 is ever run by UpdateMovingEvent, and AddMovingEvent
    /// pairs each Down with the later event of the same sender.
    /// </summary>
    private List<CustomMovingEvent> mCustomMovingEvents = new List<CustomMovingEvent>();

    public Transform sceneCameraTrans;

    public GameObject modelObj;

    public Animation modelAnim;

    public Animation cameraAnim;

    /// <summary>
    /// Local camera pose applied by SyncTransformingState for car form; the two Transformer fields
    /// below are used for transformer form.
    /// </summary>
    public Vector3 m_CameraPos_Car;

    public Vector3 m_CameraRot_Car;

    public Vector3 m_CameraPos_Transformer;

    public Vector3 m_CameraRot_Transformer;

    #endregion

    #region Public Fields

    public CarType CarType
    {
        get { return m_data.type; }
    }

    public float Speed_Max
    {
        get { return m_data.speed_Max; }
    }

    public float Speed_Min
    {
        get { return m_data.speed_Min; }
    }

    public float Accelerate
    {
        get { return m_data.accelerate; }
    }

    public float BrakeAcc
    {
        get { return m_data.brakeAcc; }
    }

    public float Resistance
    {
        get { return m_data.resistance; }
    }

    public float AccResistanceRatio
    {
        get { return m_data.accResistanceRatio; }
    }

    public float Offset_Max
    {
        get { return m_data.offset_Max; }
    }

    public float TurnSpeed_Max
    {
        get { return m_data.turnSpeed_Max; }
    }

    /// <summary>
    /// Turn speed magnitude above which the car counts as turning left (negative) or right
    /// (positive); RequestTurning and the IsTurning setter use it as band edges.
    /// </summary>
    public float TurningFlag
    {
        get { return m_data.turningFlag; }
    }

    /// <summary>
    /// Turn speed magnitude at which Turning raises TurningFlag_Max and below which it lowers it
    /// again.
    /// </summary>
    public float TurningSpeedFlag
    {
        get { return m_data.turningSpeedFlag_Max; }
    }

    public float CurrentAccelerate
    {
        get { return m_currentAccelerate; }
        set { m_currentAccelerate = value; }
    }

    public float CurrentSpeed
    {
        get { return m_currentSpeed; }
        set { m_currentSpeed = value; }
    }

    public float CurrentTurnSpeed
    {
        get { return m_currentTurnSpeed; }
    }

    public float CurrentOffset
    {
        get { return m_currentOffset; }
    }

    public StateBase CurrentState
    {
        get { return m_currentState; }
    }

    public bool IsTurning
    {
        get { return m_isTurning; }
        // Sends its commands on every assignment, even when the value is unchanged, so callers
        // assign only when the turn band changes.
        set
        {
            m_isTurning = value;

            // Left or right is chosen from the current turn speed, so it must already hold the new
            // value; inside the neutral band no direction command is sent.
            if (value)
            {
                if (m_currentTurnSpeed < -TurningFlag)
                {
                    SendTurningCommand(true);
                }
                else if (m_currentTurnSpeed > TurningFlag)
                {
                    SendTurningCommand(false);
                }

                // In Fire state a turn asks to move to a slide state; ChangeState still lets the
                // Fire state's CheckExitState refuse.
                if (m_currentState.State == CarState.Fire)
                {
                    var state = new StateSlide(this);
                    ChangeState(CarState.Fire, state);
                }
            }
            else
            {
                APIUtility.SendCommand(APICommand.TurnEnd);

                // Undoes the pause sent by SendTurningCommand, unless CheckFunctionEnable says a
                // blocking state is active.
                if (CheckFunctionEnable())
                    GlobalFunction.SendNotification(NotificationName.Common_ResumeButtonProcessing, true);
            }
        }
    }

    public bool TurningFlag_Max
    {
        get { return m_isTurningMax; }
        // Sends the start or end command on every assignment; Turning and BackTurning assign only
        // when the turn speed crosses TurningSpeedFlag.
        set
        {
            m_isTurningMax = value;

            if (m_isTurningMax)
            {
                APIUtility.SendCommand(APICommand.TurnMaxStart);
            }
            else
            {
                APIUtility.SendCommand(APICommand.TurnMaxEnd);
            }
        }
    }

    public bool IsWheelControlling
    {
        get { return m_isWheelControlling; }
        set { m_isWheelControlling = value; }
    }

    public Transform Transform
    {
        get { return m_trans; }
    }

    public int CameraState { get; set; }

    public ControlType ControlType { get; set; }

    public TransformingState TransformingState
    {
        get { return m_transformingState; }
        set
        {
            // Listeners are told first, then the form is mirrored as an integer in GlobalVariable
            // (Car 1, Transforming and Reset 2, Transformer 3), which SyncTransformingState reads
            // back as a fallback.
            m_transformingState = value;
            GlobalFunction.SendNotification(NotificationName.Control_DirectionChanged, m_transformingState);

            switch (m_transformingState)
            {
                case TransformingState.Car:
                    GlobalVariable.transformingState = 1;
                    break;
                case TransformingState.Transforming:
                case TransformingState.Reset:
                    GlobalVariable.transformingState = 2;
                    break;
                case TransformingState.Transformer:
                    GlobalVariable.transformingState = 3;
                    break;
            }
        }
    }

    /// <summary>
    /// Stays null until the model prefab has loaded, and for Voice cars, whose model is never
    /// loaded.
    /// </summary>
    public IM_AIController AIController
    {
        get { return m_AIController; }
    }

    public bool IsPerformancing
    {
        get { return m_isPerformancing; }
        // With no AI controller the flag is only stored; with one, true starts its default
        // instruction and false stops and clears it.
        set
        {
            m_isPerformancing = value;

            if (m_AIController == null)
                return;

            if (m_isPerformancing)
                m_AIController.ExecuteDefaultInstruction();
            else
                m_AIController.StopAndClear();
        }
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Returns early, leaving the car uninitialised, when data is null or the copy fails; nothing
    /// else is set in that case.
    /// </summary>
    public void Initialize(CarData data, ControlType controlType)
    {
        if (data == null)
        {
            Debug.LogError("Car data is null");
            return;
        }

        m_data = SerializeUtility.DeepCopy<CarData>(data);
        if (m_data == null)
        {
            Debug.LogError("Failed to copy car data");
            return;
        }

        m_trans = transform;
        m_currentSpeed = 0f;
        m_currentAccelerate = 0f;
        m_currentTurnSpeed = 0f;
        ControlType = controlType;

        // The start position is always x = 144 whatever the object's prior position; Turning later
        // writes x as 144 plus the offset.
        m_trans.position = new Vector3(144f, 0f, 0f);
        m_startPosition = m_trans.position;

        // Assigned before ChangeState because ChangeState reads m_currentState.State; the idle
        // state is passed as both current and next, so its own CheckExitState decides whether its
        // exit and enter hooks run.
        m_currentState = new StateIdle(this);
        ChangeState(m_currentState);

        m_cameraPointTrans = m_trans.FindChild("CameraPoint");
        sceneCameraTrans = m_trans.FindChild("SceneCamera");
        // If SceneCamera is missing, cameraAnim keeps whatever was assigned in the inspector; if
        // it is found without an Animation, the method returns before model loading and before
        // Car_Initialized is sent.
        if (sceneCameraTrans != null)
        {
            cameraAnim = sceneCameraTrans.gameObject.GetComponent<Animation>();
            if (cameraAnim == null)
            {
                Debug.LogError("Camera animation is null");
                return;
            }
        }

        // Voice cars skip model loading, so modelAnim and the AI controller stay unset for them.
        if (CarType != CarType.Voice)
        {
            // The callback may run after Car_Initialized below has already been sent, so listeners
            // of that notification cannot rely on the model.
            XPrefabLoader.LoadPrefab(data.resCar, obj =>
            {
                Transform modelRoot = m_trans.FindChild("ModelRoot");
                if (modelRoot != null)
                {
                    obj.transform.SetParent(modelRoot);
                }
                else
                {
                    obj.transform.SetParent(m_trans);
                }

                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                modelObj = obj;

                // The transformer model is hidden and the car model shown, then the whole prefab
                // is deactivated until other code activates it.
                Transform model = obj.transform.FindChild(data.modelTransformer);
                if (model != null)
                {
                    model.gameObject.SetActive(false);
                }

                model = obj.transform.FindChild(data.modelCar);
                if (model != null)
                {
                    modelAnim = model.GetComponent<Animation>();
                    // Returning here skips Car_ModelLoaded, SyncTransformingState and AI creation,
                    // leaving AIController null.
                    if (modelAnim == null)
                    {
                        Debug.LogError("Model animation is null");
                        return;
                    }

                    model.gameObject.SetActive(true);
                }

                obj.SetActive(false);
                GlobalFunction.SendNotification(NotificationName.Car_ModelLoaded, this);
                // SyncTransformingState needs sceneCameraTrans, so this relies on the SceneCamera
                // child found earlier.
                SyncTransformingState();
                m_AIController = new IM_AIController(this);
            }, null);
        }

        GlobalFunction.SendNotification(NotificationName.Car_Initialized, this);
    }

    #region Update

    /// <summary>
    /// Touch count from the previous frame, used to detect transitions between touching and not
    /// touching.
    /// </summary>
    private int touchCount;

    private IM_AIController m_AIController;

    private bool m_isPerformancing;

    /// <summary>
    /// Fingers all lifted since last frame send NoFingerTouched; a new touch after none ends a
    /// running AI performance.
    /// </summary>
    private void Update()
    {
        int currentTouchCount = Input.touchCount;
        if (currentTouchCount == 0 && touchCount > 0)
        {
            APIUtility.SendCommand(APICommand.NoFingerTouched);
        }

        UpdateMovingEvent();

        if (m_AIController != null)
        {
            m_AIController.Update();

            if (IsPerformancing && currentTouchCount > 0 && touchCount == 0)
                IsPerformancing = false;
        }

        if (m_currentState != null)
            m_currentState.OnStayState();

        // Stored after the state's work so that next frame's Turning and BackTurning compare
        // against this frame's final turn speed.
        m_lastTurnSpeed = m_currentTurnSpeed;
        touchCount = currentTouchCount;
    }

    #endregion

    #endregion

    #region Call Functions

    #region Car Motion

    #region Move

    /// <summary>
    /// Moves speed toward zero without crossing it; example: resistance 2 and deltaTime 0.02 remove
    /// 0.04 per frame, or 0.12 while Transforming or Reset, so speed 0.1 becomes 0.06 and 0.03
    /// becomes 0.
    /// </summary>
    public void ApplyResistance()
    {
        float resistance = Resistance;
        if (m_currentState.State == CarState.Transforming || m_currentState.State == CarState.Reset)
        {
            resistance *= 3f;
        }

        if (m_currentSpeed > 0.0f)
        {
            m_currentSpeed -= resistance * Time.deltaTime;
            if (m_currentSpeed < 0.0f)
                m_currentSpeed = 0.0f;
        }
        else if (CurrentSpeed < 0.0f)
        {
            m_currentSpeed += resistance * Time.deltaTime;
            if (m_currentSpeed > 0.0f)
                m_currentSpeed = 0.0f;
        }
    }

    public void Moving()
    {
        // Moves along the car's local forward axis at CurrentSpeed units per second; negative
        // speed moves it backward.
        m_trans.Translate(Vector3.forward * m_currentSpeed * Time.deltaTime);

        var nowPos = m_trans.position;

        if (nowPos.z > Single.MaxValue)
        {
            m_trans.position = new Vector3(m_trans.position.x, m_trans.position.y, 0f);
        }
        else if (nowPos.z < Single.MinValue)
        {
            m_trans.position = new Vector3(m_trans.position.x, m_trans.position.y, 0f);
        }
    }

    /// <summary>
    /// Only position, speed, turn speed and offset are reset; state, acceleration and
    /// TurningFlag_Max are left as they are.
    /// </summary>
    public void Reset()
    {
        m_trans.position = m_startPosition;

        m_currentSpeed = 0.0f;
        m_currentTurnSpeed = 0.0f;
        m_currentOffset = 0.0f;
    }

    #endregion

    #region State

    /// <summary>
    /// Passes the active state's own kind as the expected current state, so only CheckExitState
    /// decides.
    /// </summary>
    public void ChangeState(StateBase nextState)
    {
        ChangeState(m_currentState.State, nextState);
    }

    /// <summary>
    /// A switch happens only when the caller's expected state matches the active one and the active
    /// state's CheckExitState accepts the next kind; otherwise nextState is dropped silently. Exit
    /// runs before the swap and enter after it.
    /// </summary>
    public void ChangeState(CarState currentState, StateBase nextState)
    {
        if (currentState == m_currentState.State)
        {
            if (m_currentState.CheckExitState(nextState.State))
            {
                m_currentState.OnExitState();
                m_currentState = nextState;
                m_currentState.OnEnterState();
            }

            return;
        }

        return;
    }

    #endregion

    #region Turn

    /// <summary>
    /// With isDelta the value is added to the current turn speed, otherwise it replaces it.
    /// </summary>
    public void RequestTurning(float value, bool isDelta)
    {
        float target;
        if (isDelta)
        {
            target = m_currentTurnSpeed + value;
        }
        else
        {
            target = value;
        }

        // The old speed is placed in the left band (below -TurningFlag), neutral band, or right
        // band; 0 means a move to neutral, 1 a move into left, 2 into right, and -1 leaves
        // IsTurning untouched. Example: TurningFlag 5, current 3, delta +4 gives target 7 and code
        // 2.
        int turnChange = -1;
        if (m_currentTurnSpeed < -TurningFlag)
        {
            if (target >= -TurningFlag && target <= TurningFlag)
                turnChange = 0;
            else if (target > TurningFlag)
                turnChange = 2;
        }
        else if (m_currentTurnSpeed <= TurningFlag)
        {
            if (target > TurningFlag)
                turnChange = 2;
            else if (target < -TurningFlag)
                turnChange = 1;
        }
        else
        {
            if (target >= -TurningFlag && target <= TurningFlag)
                turnChange = 0;
            else if (target < -TurningFlag)
                turnChange = 1;
        }

        // The band is judged on the unclamped target, then the stored speed is clamped; example:
        // TurnSpeed_Max 10 and target 12 store 10.
        if (target > TurnSpeed_Max)
        {
            m_currentTurnSpeed = TurnSpeed_Max;
        }
        else if (target < -TurnSpeed_Max)
        {
            m_currentTurnSpeed = -TurnSpeed_Max;
        }
        else
        {
            m_currentTurnSpeed = target;
        }

        // Runs after the clamped value is stored because the IsTurning setter reads it to pick the
        // left or right command.
        switch (turnChange)
        {
            case 1:
            case 2:
                IsTurning = true;
                break;
            case 0:
                IsTurning = false;
                break;
        }

        GlobalFunction.SendNotification(NotificationName.Car_TurningRequest, m_currentTurnSpeed);
    }

    /// <summary>
    /// Offset grows by turn speed per second only while the car moves; example: Offset_Max 3,
    /// offset 2.9, turn speed 10, deltaTime 0.02 gives 3.1, stored as 3.
    /// </summary>
    public void Turning()
    {
        if (m_currentTurnSpeed != 0.0f)
        {
            if (m_currentSpeed != 0f)
            {
                float offset = m_currentOffset + m_currentTurnSpeed * Time.deltaTime;
                if (offset < -Offset_Max)
                {
                    m_currentOffset = -Offset_Max;
                }
                else if (offset > Offset_Max)
                {
                    m_currentOffset = Offset_Max;
                }
                else
                {
                    m_currentOffset = offset;
                }

                // Outward crossings of plus or minus TurningSpeedFlag since the last frame raise
                // the max flag and inward crossings lower it.
                if (m_lastTurnSpeed < TurningSpeedFlag && m_currentTurnSpeed >= TurningSpeedFlag)
                {
                    TurningFlag_Max = true;
                }
                else if (m_lastTurnSpeed > -TurningSpeedFlag && m_currentTurnSpeed <= -TurningSpeedFlag)
                {
                    TurningFlag_Max = true;
                }
                else if (m_lastTurnSpeed <= -TurningSpeedFlag && m_currentTurnSpeed > -TurningSpeedFlag)
                {
                    TurningFlag_Max = false;
                }
                else if (m_lastTurnSpeed >= TurningSpeedFlag && m_currentTurnSpeed < TurningSpeedFlag)
                {
                    TurningFlag_Max = false;
                }
            }
            else if (TurningFlag_Max)
            {
                TurningFlag_Max = false;
            }
        }

        // X is rewritten every call, even with zero turn speed, so this also restores x after
        // Reset or other moves.
        m_trans.position = new Vector3(m_currentOffset + m_startPosition.x, m_trans.position.y, m_trans.position.z);

        if (m_cameraPointTrans != null)
        {
            // The camera point moves the opposite way by a fifth of the offset; offset 3 puts it
            // at start x minus 0.6.
            m_cameraPointTrans.position = new Vector3(-m_currentOffset * 0.2f + m_startPosition.x,
                m_cameraPointTrans.position.y, m_cameraPointTrans.position.z);
        }
    }

    /// <summary>
    /// Eases turn speed back to zero at 10 per second only when neither the wheel nor a turn holds
    /// it; example: -0.15 with deltaTime 0.02 becomes 0.05, clamped to 0.
    /// </summary>
    public void BackTurning()
    {
        if (m_isWheelControlling)
            return;

        if (m_isTurning)
            return;

        if (m_currentTurnSpeed < 0.0f)
        {
            m_currentTurnSpeed += Time.deltaTime * 10f;
            if (m_currentTurnSpeed > 0f)
            {
                m_currentTurnSpeed = 0f;
            }

            GlobalFunction.SendNotification(NotificationName.Car_TurningRequest, m_currentTurnSpeed);
        }
        else if (m_currentTurnSpeed > 0.0f)
        {
            m_currentTurnSpeed -= Time.deltaTime * 10.0f;
            if (m_currentTurnSpeed < 0f)
            {
                m_currentTurnSpeed = 0f;
            }

            GlobalFunction.SendNotification(NotificationName.Car_TurningRequest, m_currentTurnSpeed);
        }

        // Only inward crossings are checked here, and only while moving, so a stopped car keeps
        // its max flag.
        if (m_currentSpeed != 0f)
        {
            if (m_lastTurnSpeed <= -TurningSpeedFlag && m_currentTurnSpeed > -TurningSpeedFlag)
            {
                TurningFlag_Max = false;
            }
            else if (m_lastTurnSpeed >= TurningSpeedFlag && m_currentTurnSpeed < TurningSpeedFlag)
            {
                TurningFlag_Max = false;
            }
        }
    }

    /// <summary>
    /// Also pauses button processing; the IsTurning setter resumes it when turning ends.
    /// </summary>
    public void SendTurningCommand(bool isLeft)
    {
        if (isLeft)
        {
            APIUtility.SendCommand(APICommand.TurnLeft);
        }
        else
        {
            APIUtility.SendCommand(APICommand.TurnRight);
        }

        GlobalFunction.SendNotification(NotificationName.Common_ResumeButtonProcessing, false);
    }

    #endregion

    #region Animation

    /// <summary>
    /// Both animations must exist; only Reset and Transforming play anything, and the model clip
    /// starts before the camera clip is looked up, so a missing camera clip leaves the model clip
    /// playing alone.
    /// </summary>
    public void PlayAnimation(CarState state)
    {
        if (modelAnim == null)
        {
            Debug.LogError("Model animation is null");
            return;
        }

        if (cameraAnim == null)
        {
            Debug.LogError("Camera animation is null");
            return;
        }

        if (state == CarState.Reset)
        {
            AnimationClip modelClip = modelAnim.GetClip(m_data.modelAnim_Reset);
            if (modelClip == null)
            {
                Debug.LogError(string.Format("Animation clip {0} not found on {1}", m_data.modelAnim_Reset, modelAnim.gameObject.name));
                return;
            }

            modelAnim.Play(modelClip.name);

            AnimationClip cameraClip = cameraAnim.GetClip(m_data.cameraAnim_Reset);
            if (cameraClip == null)
            {
                Debug.LogError(string.Format("Reset animation clip not found on {0}", cameraAnim.gameObject.name));
                return;
            }

            cameraAnim.Play(cameraClip.name);
        }
        else if (state == CarState.Transforming)
        {
            AnimationClip modelClip = modelAnim.GetClip(m_data.modelAnim_Transforming);
            if (modelClip == null)
            {
                Debug.LogError(string.Format("Animation clip {0} not found on {1}", m_data.modelAnim_Transforming, modelAnim.gameObject.name));
                return;
            }

            modelAnim.Play(modelClip.name);

            AnimationClip cameraClip = cameraAnim.GetClip(m_data.cameraAnim_Transforming);
            if (cameraClip == null)
            {
                Debug.LogError(string.Format("Animation clip {0} not found on {1}", m_data.cameraAnim_Transforming, cameraAnim.gameObject.name));
                return;
            }

            cameraAnim.Play(cameraClip.name);
        }
    }

    /// <summary>
    /// Returns false, and logs, when either animation is missing; otherwise true while either is
    /// still playing, so callers can wait for both to finish.
    /// </summary>
    public bool IsAnimationPlaying()
    {
        if (modelAnim == null)
        {
            Debug.LogError("Model animation is null");
            return false;
        }

        if (cameraAnim == null)
        {
            Debug.LogError("Camera animation is null");
            return false;
        }

        return cameraAnim.isPlaying || modelAnim.isPlaying;
    }

    #endregion
    #endregion

    #region Apis From App

    /// <summary>
    /// False while turning or while in Accelerate or Brake state; the IsTurning setter uses it to
    /// decide whether button processing may resume.
    /// </summary>
    public bool CheckFunctionEnable()
    {
        if (m_isTurning)
        {
            return false;
        }
        if (m_currentState.State == CarState.Accelerate || m_currentState.State == CarState.Brake)
        {
            return false;
        }
        return true;
    }

    public void SyncTransformingState()
    {
        // Results 1 and 2 both give car form and 3 gives transformer form; any other result falls
        // back to the value the TransformingState setter stored, with the same mapping, so a
        // stored Transforming (2) comes back as Car.
        int ret = APIUtility.SendCommand_Int(APICommand.GetCarState, null);
        switch (ret)
        {
            case 1:
            case 2:
                sceneCameraTrans.localPosition = m_CameraPos_Car;
                sceneCameraTrans.localEulerAngles = m_CameraRot_Car;
                TransformingState = TransformingState.Car;
                break;
            case 3:
                sceneCameraTrans.localPosition = m_CameraPos_Transformer;
                sceneCameraTrans.localEulerAngles = m_CameraRot_Transformer;
                TransformingState = TransformingState.Transformer;
                break;
            // If both numbers are unknown, the camera pose and TransformingState keep their
            // current values.
            default:
                {
                    switch (GlobalVariable.transformingState)
                    {
                        case 1:
                        case 2:
                            sceneCameraTrans.localPosition = m_CameraPos_Car;
                            sceneCameraTrans.localEulerAngles = m_CameraRot_Car;
                            TransformingState = TransformingState.Car;
                            break;
                        case 3:
                            sceneCameraTrans.localPosition = m_CameraPos_Transformer;
                            sceneCameraTrans.localEulerAngles = m_CameraRot_Transformer;
                            TransformingState = TransformingState.Transformer;
                            break;
                    }
                }
                break;
        }

        // Always followed by a fresh idle state, whatever form was chosen.
        m_currentState = new StateIdle(this);
        ChangeState(m_currentState);
    }

    #endregion

    #region Moving event

    /// <summary>
    /// Only the head of the queue runs, once; it stays at the head after running until
    /// AddMovingEvent removes it on the matching release, holding back every event behind it.
    /// </summary>
    public void UpdateMovingEvent()
    {
        if (mCustomMovingEvents.Count > 0)
        {
            CustomMovingEvent movingEvent = mCustomMovingEvents[0];
            if (!movingEvent.executed)
            {
                movingEvent.action();
                movingEvent.executed = true;
            }
        }
    }

    /// <summary>
    /// An empty queue accepts only Down events; a repeat of the same sender and trigger type is
    /// ignored, and further Down events are appended.
    /// </summary>
    public void AddMovingEvent(CustomMovingEvent newEventData)
    {
        if (mCustomMovingEvents.Count == 0)
        {
            if (newEventData.buttonTriggerType == ButtonTriggerType.Down)
            {
                mCustomMovingEvents.Add(newEventData);
            }

            return;
        }

        for (int i = 0; i < mCustomMovingEvents.Count; i++)
        {
            CustomMovingEvent queuedEvent = mCustomMovingEvents[i];
            if (queuedEvent.sender == newEventData.sender && queuedEvent.buttonTriggerType == newEventData.buttonTriggerType)
            {
                return;
            }
        }

        if (newEventData.buttonTriggerType == ButtonTriggerType.Down)
        {
            mCustomMovingEvents.Add(newEventData);
            return;
        }

        // Any other event type is never queued: it is paired with its sender's Down, and dropped
        // if there is none.
        int downIndex = -1;
        CustomMovingEvent downEvent = null;
        for (int k = 0; k < mCustomMovingEvents.Count; k++)
        {
            CustomMovingEvent queuedEvent = mCustomMovingEvents[k];
            if (queuedEvent.sender == newEventData.sender && queuedEvent.buttonTriggerType == ButtonTriggerType.Down)
            {
                downIndex = k;
                downEvent = queuedEvent;
                break;
            }
        }

        if (downEvent == null)
        {
            return;
        }

        // A Down not at the head has never run, so it is removed and neither it nor the new event
        // runs.
        if (downIndex != 0)
        {
            mCustomMovingEvents.RemoveAt(downIndex);
            return;
        }

        // At the head, the Down runs now if Update has not run it yet, so the pair always runs in
        // order; example: queue A down, B down, and A's release removes A down, runs the release,
        // and B down runs next Update.
        if (!downEvent.executed)
        {
            downEvent.action();
        }

        mCustomMovingEvents.RemoveAt(0);
        newEventData.action();
    }

    #endregion

    #endregion

    /// <summary>
    /// IsTurning is cleared first because its setter calls CheckFunctionEnable, which reads
    /// m_currentState before it is set to null.
    /// </summary>
    public void Dispose()
    {
        if (IsTurning)
            IsTurning = false;
        if (m_currentState != null)
        {
            m_currentState.OnExitState();
            m_currentState = null;
        }
        m_data = null;
        m_cameraPointTrans = null;
        sceneCameraTrans = null;
        cameraAnim = null;
        modelAnim = null;
        if (modelObj != null)
        {
            Destroy(modelObj);
            modelObj = null;
        }
        if (m_AIController != null)
        {
            m_AIController.Dispose();
            m_AIController = null;
        }

        // Destroy takes effect at the end of the frame, so the notifications below still run
        // within this call.
        Destroy(gameObject);
        AudioManager.Instance.StopAllSound();

        GlobalFunction.SendNotification(NotificationName.Game_ForceSkip, true);
        GlobalFunction.SendNotification(NotificationName.Car_Disposed, true);
        GlobalFunction.SendNotification(NotificationName.Common_OpenPanel, "MainPanel");
        GlobalFunction.SendNotification(NotificationName.Game_Exit);
    }
}
