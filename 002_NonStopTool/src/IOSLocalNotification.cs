/*
 * Implements LocalNotificationSystem for iOS with empty bodies, so initialization, sending and
 * cancelling do nothing.
 */
using UnityEngine;
using System;

public class IOSLocalNotification : LocalNotificationSystem {

    public override void InitLocalNotification()
    {
	}

    public override void SendLocalNotification(int id, TimeSpan delay, string title, string message)
    {
    }

    public override void CancelLocalNotification()
    {
	}
}
