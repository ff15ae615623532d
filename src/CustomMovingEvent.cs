/*
 * Holds a callback with the GameObject that raised it, its button trigger type, and an executed
 * flag that callers can set.
 */
using System;
using UnityEngine;


public class CustomMovingEvent
{
    public GameObject sender;
    public ButtonTriggerType buttonTriggerType;
    public Action action;
    public bool executed;

    public CustomMovingEvent(GameObject sender, ButtonTriggerType buttonTriggerType, Action action)
    {
        this.sender = sender;
        this.buttonTriggerType = buttonTriggerType;
        this.action = action;
    }
}
