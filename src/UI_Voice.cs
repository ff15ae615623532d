using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Voice : BasePanel {

    public Button Button_Back;
    public Button Button_Record;
    public Button Button_Left;
    public Button Button_Right;

    public RectTransform RectTrans_Instruction;
    public GridLayoutGroup LayoutGroup_Instruction;

    /// <summary>
    /// Only x is used, as the local target position for the slide tween.
    /// </summary>
    public Vector3 hidePosition;            //隐藏时说明的坐标
    public Vector3 showPosition;            //显示时的坐标

    public Button Button_Left_Voice;
    public Button Button_Right_Voice;
    public RectTransform RectTrans_Instruction_Voice;
    public GridLayoutGroup LayoutGroup_Instruction_Voice;

    public Vector3 hidePosition_Voice;            //隐藏时说明的坐标
    public Vector3 showPosition_Voice;            //显示时的坐标

    public Image Image_RecordingEffect;
    public Image Image_SucceesEffect;
    public Image Image_ErrorEffect;

    public float rotateSpeed;

    public Text Text_CopyRight;
    //复制不成功的回显时间
    public float showTime_CopyRight;
    private float time_CopyRight;

    private bool m_OldTextCopyRightEnable;

    void Start()
    {
        // Voice shows the voice panel, and Bluetooth and Transforming show the standard one. Any
        // other type leaves both panels as they were set in the scene.
        switch (GlobalVariable.versionType)
        {
            case CarType.Voice:
                RectTrans_Instruction.gameObject.SetActive(false);
                ShowInstruction_Voice();
                break;
            case CarType.Bluetooth:
            case CarType.Transforming:
                RectTrans_Instruction_Voice.gameObject.SetActive(false);
                ShowInstruction();
                break;
            default:
                break;
        }
        //获取当前时间
        time_CopyRight = Time.time;

        // The text is hidden by timeout only if it was active when Start ran.
        m_OldTextCopyRightEnable = Text_CopyRight.gameObject.activeSelf;
    }

	void Update () 
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {//返回
            GlobalFunction.SendNotification(E_NotificationType.UI_Voice, true);
        }
        //旋转类型
        if (Image_RecordingEffect != null)
        {
            if (Image_RecordingEffect.gameObject.activeSelf)
            {
                // A negative angle around the forward axis turns the effect clockwise on screen at
                // rotateSpeed degrees per second, independent of frame rate.
                Image_RecordingEffect.transform.Rotate(Vector3.forward, -rotateSpeed * Time.deltaTime);
            }
        }
        //回显
        if (m_OldTextCopyRightEnable)
        {
            // For example, with Start at 10 s and showTime_CopyRight at 3, the text hides on the
            // first frame after 13 s. Clearing the flag stops the check from repeating.
            if (Time.time - time_CopyRight > showTime_CopyRight)
            {
                Text_CopyRight.gameObject.SetActive(false);
                m_OldTextCopyRightEnable = false;
            }
        }
    }

    public void StartRecording()
    {
        Image_RecordingEffect.gameObject.SetActive(true);
        Image_SucceesEffect.gameObject.SetActive(false);
        Image_ErrorEffect.gameObject.SetActive(false);
    }

    public void StopRecording()
    {
        Image_RecordingEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 0: not understood, shows the error effect; any other value shows the success effect.
    /// </summary>
    public void ShowResult(int result)
    {
        // Stops the spinner so that exactly one result icon stays visible.
        Image_RecordingEffect.gameObject.SetActive(false);
        Image_SucceesEffect.gameObject.SetActive(result != 0);
        Image_ErrorEffect.gameObject.SetActive(result == 0);
    }

    public void Reset()
    {
        Image_RecordingEffect.gameObject.SetActive(false);
        Image_SucceesEffect.gameObject.SetActive(false);
        Image_ErrorEffect.gameObject.SetActive(false);
    }
    //隐藏老师傅
    public void HideInstruction()
    {
        // Tweens local x over 1 second. The left button is visible only while the panel is shown,
        // and the right button only while it is hidden.
        RectTrans_Instruction.DOLocalMoveX(hidePosition.x, 1);
        Button_Right.gameObject.SetActive(true);
        Button_Left.gameObject.SetActive(false);
    }
    //展示老师傅
    public void ShowInstruction()
    {
        RectTrans_Instruction.DOLocalMoveX(showPosition.x, 1);
        Button_Left.gameObject.SetActive(true);
        Button_Right.gameObject.SetActive(false);
    }

    //隐藏老司机
    public void HideInstruction_Voice()
    {
        // The same one-second slide and button swap as HideInstruction, applied to the voice
        // panel.
        RectTrans_Instruction_Voice.DOLocalMoveX(hidePosition_Voice.x, 1);
        Button_Right_Voice.gameObject.SetActive(true);
        Button_Left_Voice.gameObject.SetActive(false);
    }
    //展示老司机
    public void ShowInstruction_Voice()
    {
        RectTrans_Instruction_Voice.DOLocalMoveX(showPosition_Voice.x, 1);
        Button_Left_Voice.gameObject.SetActive(true);
        Button_Right_Voice.gameObject.SetActive(false);
    }
}
