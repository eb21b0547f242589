/*
 * Schedules and cancels Android local notifications by calling static methods on a Java
 * notification class through AndroidJavaClass. The public send path turns a TimeSpan into whole
 * seconds, the private overload fills in white colour, sound, vibration and lights, and the Java
 * call receives milliseconds. Every scheduled id is recorded in an in-memory list, which
 * CancelLocalNotification walks to cancel each id before emptying it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AOSLocalNotification : LocalNotificationSystem
{
    /// <summary>
    /// Ids scheduled by this instance. The list lives only in memory, so it holds just the ids sent
    /// since this object was created.
    /// </summary>
    private List<int> m_listLocalNotificationID = new List<int>();

    public enum NotificationExecuteMode
    {
        Inexact = 0,
        Exact = 1,
        ExactAndAllowWhileIdle = 2
    }

    public static string fullClassName = "net.agasper.unitynotification.UnityNotificationManager";
    private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

    public AOSLocalNotification()
    {
    }

    public override void SendLocalNotification(int id, TimeSpan delay, string title, string message)
    {
        SendNotification(id, delay, title, message);
    }

    private void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        // The cast truncates fractional seconds, so a delay of 90.7 seconds becomes 90 and a delay
        // of 90 minutes becomes 5400.
        SendNotification(id, (long)delay.TotalSeconds, title, message, Color.white, true, true, true);
    }

    private void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        var cls_UnityNotification = new AndroidJavaClass(fullClassName);

        if (cls_UnityNotification != null)
        {
            m_listLocalNotificationID.Add(id);
            // The delay is passed in milliseconds, so 5400 s becomes 5,400,000. The colour is
            // packed as 0xRRGGBB, so white (255,255,255) becomes 16777215. Each flag is sent as 1
            // or 0.
            cls_UnityNotification.CallStatic("SetNotification", id, delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", (bgColor.r * 65536 + bgColor.g * 256 + bgColor.b), (int)executeMode, mainActivityClassName);
        }
    }

    // 반복 기능에는 문제가 많음. 사용하지 않도록 한다.
    private void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
    {
        var cls_UnityNotification = new AndroidJavaClass(fullClassName);

        if (cls_UnityNotification != null)
        {
            m_listLocalNotificationID.Add(id);
            cls_UnityNotification.CallStatic("SetRepeatingNotification", id, delay * 1000, title, message, message, timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", (bgColor.r * 65536 + bgColor.g * 256 + bgColor.b), mainActivityClassName);
        }    
    }

    public override void CancelLocalNotification()
    {
        // An id that appears twice in the list is cancelled once per entry. Clearing the list
        // afterwards keeps a later call from cancelling the same ids again.
        int nLen = m_listLocalNotificationID.Count;
        for (int i = 0; i < nLen; ++i)
        {
            CancelNotification(m_listLocalNotificationID[i]);
        }

        m_listLocalNotificationID.Clear();
    }

    private void CancelNotification(int id)
    {
        var cls_UnityNotification = new AndroidJavaClass(fullClassName);

        if (cls_UnityNotification != null)
        {
            cls_UnityNotification.CallStatic("CancelNotification", id);
        }    
    }
}
