using GarbeVel.Car;
using UnityEngine;
using UnityEngine.UI;

public class UI_TransformerController : BasePanel {

    public Button Button_Accelerate;                            //서행 버튼
    public Button Button_Brake;                                 //브레이크 버튼
    public Button Button_Fire;                                  //발사 버튼
    public Text Text_Speed;                                     //속도 텍스트
    public Slider Slider_Speed;                                 //속도 Slider
    public Button Button_OpenDoor;                              //차 문 버튼
    public Button Button_Reset;                                 //차 리셋 버튼
    public Button Button_Transform;                             //변신 버튼

    public Button Button_Performance;                           //퍼포먼스 버튼
    public Button Button_Back;                                  //나가기 버튼
    public Image Image_LeftArror;                               //왼쪽 방향 표시 이미지
    public Image Image_RightArror;                              //오른쪽 방향 표시 이미지
    public ETCJoystick Joystick_Wheel;                          //조이스틱

    public Image Image_JoystickNormal;
    public Image Image_JoystickEnable;
    public Image Image_JoystickThumbNormal;
    public Image Image_JoystickThumbEnable;

    public Image Image_AccNormal;
    public Image Image_AccEnable;
    public Image Image_AccDisable;

    public Image Image_BrakeNormal;
    public Image Image_BrakeEnable;
    public Image Image_BrakeDisable;

    private CarController _carController;                                  //캐릭터에게서 조종받는 차량 컨트롤러
    private float _CurrentWheelAngle;                                      //현 제어하는 휠의 각도
    public float CurrentWheelAngle
    {
        get { return _CurrentWheelAngle; }
        set { _CurrentWheelAngle = value; }
    }

    /// <summary>
    /// 컨트롤러 초기화 수행 함수
    /// </summary>
    public void Initialize(CarController carController)
    {
        // Without a controller the panel is left untouched and Update does nothing, since
        // _carController stays null.
        if (carController == null)                                    //조종 객체가 없을 시 조건 수행
        {
            _CurrentWheelAngle = 0.0f;                                //휠 각도 초기화
            return;
        }

        _carController = carController;                               //조종 객체 설정

        CarType carType = _carController.CarType;                     //카테고리 타입

        // Car types not listed here keep every button their scene setup gives them.
        switch (carType)                                              //차량 타입에 따른 버튼들 UI 셋팅
        {
            case CarType.Bluetooth:
                {
                    Button_OpenDoor.gameObject.SetActive(false);            //[문] 버튼 숨김
                }
                break;

            case CarType.Transforming:
                {
                    Button_OpenDoor.gameObject.SetActive(false);            //[문] 버튼 숨김
                    Button_Fire.gameObject.SetActive(false);                //[발사] 버튼 숨김
                }
                break;

            case CarType.Voice:
                {
                    Button_Transform.gameObject.SetActive(false);           //[변신] 버튼 숨김
                    Button_Reset.gameObject.SetActive(false);               //[리셋] 버튼 숨김
                    Button_Performance.gameObject.SetActive(false);         //[퍼모먼스] 버튼 숨김
                    Button_Fire.gameObject.SetActive(false);                //[발사] 버튼 숨김
                }
                break;
        }

        ControlType controlType = _carController.ControlType;                       //조종 타입

        switch (controlType)                                                  //조종 타입에 따라 UI 제거
        {
            case ControlType.Gravity:
                {
                    Joystick_Wheel.gameObject.SetActive(false);               //[조이스틱] 숨김
                }
                break;
        }

        // The transform button is hidden for every car type, whatever the switch above did.
        Button_Transform.gameObject.SetActive(false);                         //[변신] 버튼 숨김
        Image_LeftArror.gameObject.SetActive(false);                          //[좌회전 아이콘] 숨김
        Image_RightArror.gameObject.SetActive(false);                         //[우회전 아이콘] 숨김

        // The joystick needs the root canvas to work out touch positions; it is assigned after the
        // joystick may have been hidden, which does not stop the assignment.
        Joystick_Wheel.CachedRootCanvas = GlobalFunction.GetCanvas();

        // Passing false shows the normal joystick images and hides the drag images.
        SetJoystickBG(false);                                                 //[조이스틱] 이미지 표시

        // The slider only displays speed; turning interaction off keeps touches from changing it.
        Slider_Speed.interactable = false;                                    //속도 Slider 조작 비활성화

        _CurrentWheelAngle = 0.0f;                                            //휠 각도 초기화
    }

    private void Update()
    {
        // All per-frame work, including the back key, waits until Initialize has been given a
        // controller.
        if (_carController != null)                                           //조종 객체 존재 시 조건 수행
        {
            Turning();

            UpdateInstrumentBoard();

            // The back key on Android arrives as Escape; releasing it ends the session through the
            // controller.
            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))                     //ESC 키 입력 시 조건 수행
            {
                _carController.Dispose();
            }
        }
    }

    /// <summary>
    /// 방향 아이코 UI 갱신
    /// </summary>
    /// <param name="currentTurnSpeed">현재 회전 속도 (- | +)표시로 좌회전 | 우회전 체크</param>
    public void UpdateArrow(float currentTurnSpeed)
    {
        // Turn speeds between -1 and 1 count as straight, so neither arrow shows.
        if (currentTurnSpeed < -1.0f)                                           //음수의 값으로 조건 수행
        {
            Image_LeftArror.gameObject.SetActive(true);                         //[좌회전 아이콘] 표시

            Image_RightArror.gameObject.SetActive(false);                       //[우회전 아이콘] 숨김
        }
        else if (currentTurnSpeed > 1.0f)                                       //양수의 값으로 조건 수행
        {
            Image_RightArror.gameObject.SetActive(true);                        //[우회전 아이콘] 표시

            Image_LeftArror.gameObject.SetActive(false);                        //[좌회전 아이콘] 숨김
        }
        else
        {
            Image_RightArror.gameObject.SetActive(false);                       //[우회전 아이콘] 숨김

            Image_LeftArror.gameObject.SetActive(false);                        //[좌회전 아이콘] 숨김
        }
    }

    /// <summary>
    /// 핸드 조이스틱 UI 갱신
    /// </summary>
    /// <param name="currentTurnSpeed">현재 회전 속도 (- | +)표시로 좌회전 | 우회전 체크</param>
    public void UpdateWheel(float currentTurnSpeed)
    {
        // The ratio of current to maximum turn speed drives the thumb offset; this divides by
        // TurnSpeed_Max, so a zero maximum yields an infinite or NaN offset.
        float turnAni = currentTurnSpeed / _carController.TurnSpeed_Max;      //현재 회전하는 속도의 비율

        Vector2 normalImageSize = Joystick_Wheel.rectTransform().sizeDelta;   //조이스틱 UI 이미지 크기 체크

        float moveWidth = normalImageSize.x / 2;                              //조이스틱을 움직일수있는 X축(Horizon) 최대 값 설정

        float moveAni = moveWidth * turnAni;                                  //조이스틱 X축(Horizon)을 이동하는 애니메이션

        // The bound is rounded up only after moveAni is computed, so the offset itself uses the
        // unrounded half width; for a width of 101 the offset scales by 50.5 while the limit check
        // uses 51.
        moveWidth = Mathf.CeilToInt(moveWidth);                               //조이스틱을 움직일수있는 X축(Horizon) 최대 값 설정

        // An offset that would carry the thumb past either edge is dropped to zero rather than
        // clamped, so the thumb image snaps back to centre instead of resting at the edge.
        if (Joystick_Wheel.thumb.localPosition.x + moveAni > moveWidth)       //오른쪽으로 확장할 수 없는 경우 조건 수행
        {
            moveAni = 0;                                                      //이동하는 가중치 값 초기화
        }
        else if (Joystick_Wheel.thumb.localPosition.x + moveAni < -moveWidth) //각 축에 끝에 도달할 시 조건 수행
        {
            moveAni = 0;                                                      //이동하는 가중치 값 초기화
        }

        Image_JoystickThumbNormal.transform.localPosition = new Vector3(moveAni, 0.0f, 0.0f);       //조이스틱 이동
    }

    /// <summary>
    /// 차량 회전 수행 
    /// </summary>
    public void Turning()
    {
        float turnSpeed = 0.0f;                                                           //회전 속도 가중치 값

        // Only tilt control is steered here; joystick steering is driven elsewhere, so turnSpeed
        // stays unused for other control types.
        if (_carController.ControlType == ControlType.Gravity)                            //자이로센서 이용 시 조건 수행
        {
            // While a performance is running, tilt steering is skipped entirely and no turn
            // request is sent, leaving the car's own turning untouched.
            if (_carController.IsPerformancing == true)                                   //퍼포먼스 시 조건 수행
            {
                return;
            }

            Vector3 accelerationValue = UnityEngine.Input.acceleration;                   //현재 센서 값 체크

            // Tilt is scaled by 1.5 before the maximum, so a sideways tilt of about two thirds of
            // gravity already asks for full turn speed; e.g. x = 0.5 with TurnSpeed_Max 40 gives
            // 30.
            turnSpeed = accelerationValue.x * 1.5f * _carController.TurnSpeed_Max;        //회전 속도 설정

            // Values within plus or minus 1 are sent as zero so small hand tremor does not steer;
            // the same 1.0 threshold is used by UpdateArrow for showing arrows.
            if (Mathf.Abs(turnSpeed) > 1.0f)                                              //회전하는 경우 조건 수행
            {
                _carController.RequestTurning(turnSpeed, false);                          //회전 요청
            }
            else                                                                          //회전하지 않는 경우 조건 수행
            {
                _carController.RequestTurning(0.0f, false);                               //회전 요청
            }
        }
    }

    /// <summary>
    /// 계기판 UI 갱신
    /// </summary>
    public void UpdateInstrumentBoard()
    {
        // Abs makes reverse speed fill the gauge the same as forward speed; a zero Speed_Max would
        // give an infinite or NaN ratio.
        float ratio = Mathf.Abs(_carController.CurrentSpeed / _carController.Speed_Max);//속도 비율 값 체크

        Slider_Speed.value = ratio;                                           //속도 Slider UI 갱신

        if (Text_Speed != null)                                               //속도 Text 컴포넌트 존재 시 조건 수행
        {
            float speed = 0.0f;

            // Rounding away from zero keeps any movement from reading as zero before halving; e.g.
            // -3.2 becomes -4 and 3.2 becomes 4, shown as 2KM.
            if (_carController.CurrentSpeed <= 0.0f)                          //현재 속도가 0.0 이하일 시 조건 수행
            {
                speed = Mathf.Floor(_carController.CurrentSpeed);             //소수점 자리 버림 수행
            }
            else
            {
                speed = Mathf.Ceil(_carController.CurrentSpeed);              //소수점을 올림
            }

            // The speed shown is half the rounded controller speed, truncated toward zero by the
            // int cast; 7 becomes 3.5 and is shown as 3KM.
            Text_Speed.text = string.Format("{0}KM", (int)Mathf.Abs(speed * 0.5f));
        }
    }

    /// <summary>
    /// 조이스틱 이미지 설정
    /// </summary>
    /// <param name="enabled">조이스틱 이미지 표시 여부</param>
    public void SetJoystickBG(bool enabled)
    {
        // Each background pair is kept mutually exclusive: the normal image shows only when
        // enabled is false and the drag image only when it is true; each call toggles only images
        // whose state differs.
        if (Image_JoystickNormal.gameObject.activeSelf == enabled)            //조이스틱 Normal BG 이미지 활성화 상태가 다를경우 조건 수행
        {
            Image_JoystickNormal.gameObject.SetActive(!enabled);              //조이스틱 BG 이미지 상태 설정
        }

        if (Image_JoystickEnable.gameObject.activeSelf != enabled)            //조이스틱 BG 이미지 활성화 상태가 다를경우 조건 수행
        {
            Image_JoystickEnable.gameObject.SetActive(enabled);               //조이스틱 BG Drag 이미지 상태 설정
        }

        if (Image_JoystickThumbNormal.gameObject.activeSelf == enabled)       //조이스틱 Thumb 이미지 활성화 상태가 다를경우 조건 수행
        {
            Image_JoystickThumbNormal.gameObject.SetActive(!enabled);         //조이스틱 Thumb 이미지 상태 설정
        }

        if (Image_JoystickThumbEnable.gameObject.activeSelf != enabled)       //조이스틱 Thumb Drag 이미지 활성화 상태가 다를경우 조건 수행
        {
            Image_JoystickThumbEnable.gameObject.SetActive(enabled);          //조이스틱 Thumb Drag 이미지 상태 설정
        }
    }

    /// <summary>
    /// 상태에 따른 가속 UI 배경 이미지 색상 변경
    /// </summary>
    /// <param name="state">서행 상태에 따른 UI 이미지 변경 수행 파라미터 값</param>
    public void ChangeAccState(int state)
    {
        // State 0 is normal, 1 is active and 2 is limited; any other value leaves the images as
        // they were.
        switch (state)
        {
            case 0:                                             //[노말 상태] 상태
                {
                    Image_AccNormal.gameObject.SetActive(true);                     //Normal BG 이미지  상태 활성화

                    Image_AccEnable.gameObject.SetActive(false);                    //Drag BG 이미지  상태 추가 비활성화

                    Image_AccDisable.gameObject.SetActive(false);                   //Limit Drag BG 이미지  상태 추가 비활성화
                }
                break;

            case 1:                                             //[서행 중] 상태
                {
                    Image_AccNormal.gameObject.SetActive(false);                    //Normal BG 이미지 상태 비활성화

                    Image_AccEnable.gameObject.SetActive(true);                     //Drag BG 이미지  상태 활성화

                    Image_AccDisable.gameObject.SetActive(false);                   //Limit Drag BG 이미지  상태 비활성화
                }
                break;

            case 2:                                             //[감속 상태] 상태
                {
                    Image_AccNormal.gameObject.SetActive(false);                    //Normal BG 이미지 상태 비활성화

                    Image_AccEnable.gameObject.SetActive(false);                    //Drag BG 이미지 상태 비활성화

                    Image_AccDisable.gameObject.SetActive(true);                    //Limit Drag BG 이미지 상태 활성화
                }
                break;
        }
    }

    /// <summary>
    /// 상태에 따른 감속 UI 배경 이미지 색상 변경
    /// </summary>
    /// <param name="state">감속 상태에 따른 UI 이미지 변경 수행 파라미터 값</param>
    public void ChangeBrakeState(int state)
    {
        // Same states as ChangeAccState: 0 normal, 1 active, 2 limited; other values change
        // nothing.
        switch (state)
        {
            case 0:                                             //[노말 상태] 상태
                {
                    Image_BrakeNormal.gameObject.SetActive(true);                    //Normal BG 이미지  상태 활성화

                    Image_BrakeEnable.gameObject.SetActive(false);                   //Drag BG 이미지  상태 추가 비활성화

                    Image_BrakeDisable.gameObject.SetActive(false);                  //Limit Drag BG 이미지  상태 추가 비활성화
                }
                break;

            case 1:                                             //[감속 중] 상태
                {
                    Image_BrakeNormal.gameObject.SetActive(false);                   //Normal BG 이미지 상태 비활성화

                    Image_BrakeEnable.gameObject.SetActive(true);                    //Drag BG 이미지  상태 활성화

                    Image_BrakeDisable.gameObject.SetActive(false);                  //Limit Drag BG 이미지  상태 비활성화
                }
                break;

            case 2:                                             //[서행 상태] 상태
                {
                    Image_BrakeNormal.gameObject.SetActive(false);                   //Normal BG 이미지 상태 비활성화

                    Image_BrakeEnable.gameObject.SetActive(false);                   //Drag BG 이미지 상태 비활성화

                    Image_BrakeDisable.gameObject.SetActive(true);                   //Limit Drag BG 이미지 상태 활성화
                }
                break;
        }
    }
}
