/*
 * Shows a scrollable information text. Start moves the vertical scrollbar to 1, and SetInformation
 * replaces the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Information : BasePanel
{
    public Button Button_Back;

    public Scrollbar Scrollbar_Vertical;
    public Text Text_Information;

    private void Start()
    {
        Scrollbar_Vertical.value = 1;
    }

    public void SetInformation(string information)
    {
        Text_Information.text = information;
    }
}
