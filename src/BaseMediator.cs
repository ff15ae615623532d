/*
 * Dispatches PureMVC notifications to delegate handlers keyed by notification name. Subclasses
 * call RegNotificationAndHandler, usually in their constructors. It adds the name to the list that
 * ListNotificationInterests hands out and attaches the handler to that name's delegate.
 * HandleNotification finds the delegate for an incoming notification's name and invokes it.
 * UnRegNotificationAndHandler detaches a handler and drops the name from both collections once
 * nothing is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class BaseMediator : Mediator
{
    #region Notification

    /// <summary>
    /// Entries are created by RegNotificationAndHandler and removed once subtraction leaves their
    /// delegate null.
    /// </summary>
    private Dictionary<string, Action<INotification>> m_dicHandler = new Dictionary<string, Action<INotification>>();
    /// <summary>
    /// Holds each name once, in first-registration order, and is kept in step with the dictionary
    /// keys.
    /// </summary>
    private List<string> m_listNotifications = new List<string>();
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override IList<string> ListNotificationInterests()
    {
        // This is the live list, not a copy, so later registrations or removals show up in a
        // reference a caller already holds.
        return m_listNotifications;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void RegNotificationAndHandler(string notificationID, Action<INotification> action)
    {
        if(!m_listNotifications.Contains(notificationID))
            m_listNotifications.Add(notificationID);

        // A second handler for the same name is combined into the existing delegate, so both run,
        // in registration order, for one notification.
        if(m_dicHandler.ContainsKey(notificationID))
        {
            m_dicHandler[notificationID] += action;
            return;
        }
        m_dicHandler.Add(notificationID, action);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void UnRegNotificationAndHandler(string notificationID, Action<INotification> action)
    {
        if(m_dicHandler.ContainsKey(notificationID))
        {
            // Subtraction removes the last matching occurrence of the handler, and an action that
            // was never attached leaves the delegate unchanged.
            m_dicHandler[notificationID] -= action;
            // Removing the last handler drops the name, so a notification the facade still
            // delivers finds no handler and is ignored.
            if(m_dicHandler[notificationID] == null)
            {
                m_dicHandler.Remove(notificationID);
                m_listNotifications.Remove(notificationID);
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void HandleNotification(INotification notification)
    {
        Action<INotification> action;
        // Names without an entry are ignored.
        if (m_dicHandler.TryGetValue(notification.Name, out action))
        {
            action(notification);
        }
    }

    #endregion
}
