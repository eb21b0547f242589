using System;

// 로컬 알림 기반 클래스 : 플랫폼별(AOS/IOS) 클래스가 예약과 취소를 구현한다.
public abstract class LocalNotificationSystem
{
    public virtual void InitLocalNotification()
    {
    }

    public abstract void SendLocalNotification(int id, TimeSpan delay, string title, string message);

    public abstract void CancelLocalNotification();
}
