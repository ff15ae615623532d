using System;
using UnityEngine;


public class CustomMovingEvent
{
    public GameObject sender;
    public ButtonTriggerType buttonTriggerType;
    public Action action;
    /// <summary>
    /// Whether action has already run for this event.
    /// </summary>
    public bool executed;
}
