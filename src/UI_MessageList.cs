/*
 * A panel whose SetMessage puts the given text into Text_Message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MessageList : BasePanel
{
    public Text Text_Message;

    public void SetMessage(string message)
    {
        Text_Message.text = message;
    }
}
