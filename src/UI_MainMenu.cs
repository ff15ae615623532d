/*
 * Main menu panel. Start asks for the version through APIUtility, hides the information button and
 * language dropdown, and shows the car image, touch image or Bluetooth text depending on the
 * global version type. It then schedules a delayed call. Every time the panel is enabled it sends
 * OpenMainMenuPanel, and Escape quits the application. The setters write incoming text into their
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenu : BasePanel
{
    public Button Button_Back;
    public Button Button_Control;
    public Button Button_Gravity;
    public Button Button_Pattern;
    public Button Button_Voice;
    public Button Button_Share;
    public Button Button_Information;
    public Image Panel_Information;
    public Button Button_Close;
    public Button Button_Left;
    public Button Button_Right;

    public Text Text_Version;
    public Image Image_Touch;
    public RawImage RawImage_Car;

    public Transform CarSelection;
    public Button Button_Setting;
    public Text Text_BluetoothDevice;
    public Image Image_TouchObstruct;
    public Dropdown Dropdown_Language;

    private void Start()
    {
        APIUtility.SendCommand(APICommand.RequestVersion, null);
        Button_Information.gameObject.SetActive(false);
        Dropdown_Language.gameObject.SetActive(false);
        // The enum value is used directly as the dropdown index, so the dropdown's option order
        // must match the enum's order.
        Dropdown_Language.value = (int)GlobalVariable.languageType;

        CarType versionType = GlobalVariable.versionType;
        // Version types not listed leave all three elements in their authored state.
        switch (versionType)
        {
            case CarType.Bluetooth:
                RawImage_Car.gameObject.SetActive(false);
                Image_Touch.gameObject.SetActive(true);
                Text_BluetoothDevice.gameObject.SetActive(true);
                break;

            case CarType.Voice:
                RawImage_Car.gameObject.SetActive(true);
                Image_Touch.gameObject.SetActive(false);
                Text_BluetoothDevice.gameObject.SetActive(false);
                break;

            case CarType.Transforming:
                RawImage_Car.gameObject.SetActive(false);
                Image_Touch.gameObject.SetActive(true);
                Text_BluetoothDevice.gameObject.SetActive(false);
                break;

            default:
                break;
        }
        // Invoke looks up a method with this name on this component and calls it after 0.5
        // seconds.
        Invoke(StringDefine.ClearSlowDown, 0.5f);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// In Unity, OnEnable runs before Start on the first activation, so OpenMainMenuPanel is sent
    /// before RequestVersion. It is sent again on every later re-enable.
    /// </summary>
    private void OnEnable()
    {
        APIUtility.SendCommand(APICommand.OpenMainMenuPanel, null);
    }

    public void SetVersion(string version)
    {
        // The null check lets the panel work when the label is not assigned.
        if (Text_Version != null)
        {
            Text_Version.text = version;
        }
    }

    public void SetBluetoothState(string content)
    {
        if (Text_BluetoothDevice != null)
        {
            Text_BluetoothDevice.text = content;
        }
    }

    /// <summary>
    /// 设置车型
    /// </summary>
    /// <param name="enabled"></param>
    public void EnableSelection(bool enabled)
    {
        if (CarSelection != null)
        {
            CarSelection.gameObject.SetActive(enabled);
        }
    }

    public void HideTouchObstruct()
    {
        Image_TouchObstruct.gameObject.SetActive(false);
    }
}
