/*
 * Drives a command-sequence panel. Palette buttons map to commands, and each chosen command is
 * shown as a cloned step button in a vertical list. Start must run first: it builds both lookup
 * tables, adds the open-door or transforming button depending on the version type, and sizes the
 * palette pages before calling Refresh. AddInstruction appends steps to the shared _selected list.
 * UpdateState and ResetAll read that list to move the arrow, lock finished steps, and swap the
 * Pause and Confirm buttons.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UI_Pattern : BasePanel
{
    /// <summary>
    /// Number of palette buttons shown per page; Refresh uses it to pick which entries of _commands
    /// are active.
    /// </summary>
    public const int maxCount = 6;
    public Button Button_Back;
    public Button Button_Forward;
    public Button Button_Backward;
    public Button Button_ForwardLeft;
    public Button Button_ForwardRight;
    public Button Button_Transforming;
    public Button Button_OpenDoor;
    public Button Selection_Forward;
    public Button Selection_Backward;
    public Button Selection_ForwardLeft;
    public Button Selection_ForwardRight;
    public Button Selection_Transform;
    public Button Selection_OpenDoor;
    public Button Button_Left;
    public Button Button_Right;
    public HorizontalLayoutGroupExtends LayoutGroup_Index;
    public VerticalLayoutGroup LayoutGroup_Selection;
    public Button Button_Confirm;
    public Button Button_Pause;
    public Button Button_Resetting;
    public Image Image_Selection_Arror;

    private int _maxPage;
    private int _indexPage;

    /// <summary>
    /// Palette button object to the command it issues, in the order Start adds them; paging walks
    /// this dictionary.
    /// </summary>
    private Dictionary<GameObject, APICommand> _commands = new Dictionary<GameObject, APICommand>();
    /// <summary>
    /// Command to the hidden template button that AddInstruction clones for that command.
    /// </summary>
    private Dictionary<APICommand, Button> _commandObjects = new Dictionary<APICommand, Button>();

    /// <summary>
    /// Step buttons cloned by AddInstruction, in the order they were added; UpdateState indexes
    /// into it by step number.
    /// </summary>
    private List<Button> _selected = new List<Button>();

    void Start()
    {
        // The templates stay hidden and only their clones appear, so each clone must be activated
        // in AddInstruction.
        Selection_Forward.gameObject.SetActive(false);
        Selection_Backward.gameObject.SetActive(false);
        Selection_ForwardLeft.gameObject.SetActive(false);
        Selection_ForwardRight.gameObject.SetActive(false);
        Selection_Transform.gameObject.SetActive(false);
        Selection_OpenDoor.gameObject.SetActive(false);

        _commandObjects.Add(APICommand.Forward, Selection_Forward);
        _commandObjects.Add(APICommand.Backward, Selection_Backward);
        _commandObjects.Add(APICommand.ForwardLeft, Selection_ForwardLeft);
        _commandObjects.Add(APICommand.ForwardRight, Selection_ForwardRight);
        _commandObjects.Add(APICommand.Transforming, Selection_Transform);
        _commandObjects.Add(APICommand.OpenDoor, Selection_OpenDoor);

        _commands.Add(Button_Forward.gameObject, APICommand.Forward);
        _commands.Add(Button_Backward.gameObject, APICommand.Backward);
        _commands.Add(Button_ForwardLeft.gameObject, APICommand.ForwardLeft);
        _commands.Add(Button_ForwardRight.gameObject, APICommand.ForwardRight);

        // Reset stays disabled until AddInstruction adds a first step.
        EventTriggerListener.SetInteractable(Button_Resetting.gameObject, typeof(Button), false);

        switch(GlobalVariable.versionType)
        {
            case CarType.Voice:
                Button_OpenDoor.gameObject.SetActive(true);
                _commands.Add(Button_OpenDoor.gameObject, APICommand.OpenDoor);
                Button_Transforming.gameObject.SetActive(false);
                break;
            case CarType.Bluetooth:
            case CarType.Transforming:
                Button_Transforming.gameObject.SetActive(true);
                _commands.Add(Button_Transforming.gameObject, APICommand.Transforming);
                Button_OpenDoor.gameObject.SetActive(false);
                break;
        }

        SetPauseEnable(false);

        // Floor division: with five or six palette entries this gives 0, so there is one page
        // numbered 0; seven entries would give 1.
        _maxPage = Mathf.FloorToInt(_commands.Count / (float)maxCount);
        _indexPage = 0;

        // With at most two pages, the left and right arrows are hidden.
        if (_maxPage <= 1)
        {
            //不显示
            Button_Left.gameObject.SetActive(false);
            Button_Right.gameObject.SetActive(false);
        }

        // Adds one index marker per page, which is _maxPage + 1 markers.
        for (int i= 0;i<= _maxPage;i++)
        {
            LayoutGroup_Index.AddChild();
        }
        Refresh(0);
    }

    void Update()
    {
        // Releasing Escape sends the OPEN_PatternList notification with true.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GlobalFunction.SendNotification(NotificationDefine.OPEN_PatternList, true);
        }
    }


    /// <summary>
    /// 设置按钮页数
    /// </summary>
    /// <param name="offsetPage"></param>
    public void Refresh(int offsetPage)
    {
        // Wraps the page index once in either direction. With _maxPage 1, index 2 becomes 2 % 2 =
        // 0, and index -1 becomes -1 + 2 = 1.
        _indexPage += offsetPage;
        if(_indexPage > _maxPage)
        {
            _indexPage %= _maxPage + 1;
        }
        else if(_indexPage < 0)
        {
            _indexPage += _maxPage + 1;
        }

        // Page 1 covers entries 6 through 11 in the dictionary's enumeration order; every other
        // entry is deactivated.
        int start = maxCount * _indexPage;
        int end = maxCount * (_indexPage + 1) - 1;
        int count = 0;
        foreach (var item in _commands)
        {
            if(count < start || count > end)
            {
                item.Key.gameObject.SetActive(false);
            }
            else
            {
                item.Key.gameObject.SetActive(true);
            }
            count++;
        }
    }

    /// <summary>
    /// 添加指令
    /// </summary>
    public void AddInstruction(APICommand command)
    {
        Button item = null;
        // A command with no template is ignored, and no step is added.
        if (!_commandObjects.TryGetValue(command, out item))
        {
            return;
        }

        GameObject instance = Instantiate(item.gameObject);
        if (instance != null)
        {
            // The clone joins the selection layout. Its local scale is then set to one, because
            // the parent change may leave a different scale.
            instance.transform.SetParent(LayoutGroup_Selection.transform);
            instance.transform.localScale = Vector3.one;
            instance.SetActive(true);
        }

        Button instanceButton = instance.GetComponent<Button>();
        if (instanceButton != null)
        {
            _selected.Add(instanceButton);
        }

        // After a clone is recorded, Reset becomes available.
        if (_selected.Count > 0)
        {
            EventTriggerListener.SetInteractable(Button_Resetting.gameObject, typeof(Button), true);
        }
    }

    /// <summary>
    /// 按片更新图片选择框
    /// </summary>
    /// <param name="index"></param>
    public void UpdateState(int index)
    {
        // The step before index has finished, so its button is made non-interactable. This check
        // skips index 0.
        int previous = index - 1;
        if (previous > -1 && _selected.Count > previous)
        {
            EventTriggerListener.SetInteractable(_selected[previous].gameObject, typeof(Button), false);
        }

        if (_selected.Count > index)
        {
            Button target = _selected[index];
            Vector3 vector = Image_Selection_Arror.transform.position;
            // Only the arrow's y changes, so it stays in its column and lines up with the current
            // step.
            vector.y = target.transform.position.y;
            Image_Selection_Arror.transform.position = vector;

            if (!Image_Selection_Arror.gameObject.activeSelf)
            {
                Image_Selection_Arror.gameObject.SetActive(true);
            }
            // While a step is current, Pause replaces Confirm.
            SetPauseEnable(true);
        }
        else
        {
            //隐藏图片
            if (Image_Selection_Arror.gameObject.activeSelf)
            {
                Image_Selection_Arror.gameObject.SetActive(false);
            }

            // Index at or past the list end means the run is over: every step is made interactable
            // again and Confirm returns.
            for (int i = 0; i < _selected.Count; i++)
            {
                EventTriggerListener.SetInteractable(_selected[i].gameObject, typeof(Button), true);
            }
            SetPauseEnable(false);
        }
    }

    public void ResetAll()
    {
        // Iterates a copy, so the list is not walked while its buttons are being destroyed; the
        // list is emptied afterwards.
        foreach (Button icon in _selected.ToArray())
        {
            GameObject.Destroy(icon.gameObject);
        }
        _selected.Clear();
        Image_Selection_Arror.gameObject.SetActive(false);
        EventTriggerListener.SetInteractable(Button_Resetting.gameObject, typeof(Button), false);
        SetPauseEnable(false);
    }

    public APICommand GetPatternAPICommand(GameObject selectedObject)
    {
        APICommand command = APICommand.None;
        // On a miss, TryGetValue writes default(APICommand) into command, so unmapped objects
        // return the enum's default value.
        _commands.TryGetValue(selectedObject, out command);
        return command;
    }

    public void SetPauseEnable(bool bPaused)
    {
        // Pause and Confirm are shown one at a time. False shows Confirm, and true shows Pause.
        if (bPaused == false)
        {
            if (Button_Pause.gameObject.activeSelf)
            {
                Button_Pause.gameObject.SetActive(false);
            }
            if (Button_Confirm.gameObject.activeSelf == false)
            {
                Button_Confirm.gameObject.SetActive(true);
            }
        }
        else
        {
            //暂停
            if (Button_Pause.gameObject.activeSelf == false)
            {
                Button_Pause.gameObject.SetActive(true);
            }
            if (Button_Confirm.gameObject.activeSelf)
            {
                Button_Confirm.gameObject.SetActive(false);
            }
        }
    }
}
