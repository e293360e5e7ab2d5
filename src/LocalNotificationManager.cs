/*
 * Schedules local Android notifications around app focus. Whenever the app loses focus or quits,
 * every pending notification is canceled and four new ones are scheduled for 1, 3, 7 and 14 days
 * later, so the delays count from the last time the player left. Each of the four gets a different
 * text because the four text indices are shuffled first. Regaining focus cancels them all. Init
 * runs through MonoSingleton and keeps the object alive across scene loads.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class LocalNotificationManager : MonoSingleton<LocalNotificationManager>
{
    public override void Init()
    {
        base.Init();
        Init_Notification();
        DontDestroyOnLoad(gameObject);
    }

    public void Init_Notification()
    {
    }

    /// <summary>
    /// Shuffles in place by swapping each slot with a random slot at or after it. The integer
    /// Random.Range excludes its upper bound, so r lies in i..Length-1 and {0,1,2,3} always comes
    /// out as a permutation with no repeats.
    /// </summary>
    private void reshuffle(int[] arr)
    {
        for (var i = 0; i < arr.Length; i++)
        {
            var tmp = arr[i];
            var r = UnityEngine.Random.Range(i, arr.Length);
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    private string GetNotiText(int index)
    {
        // Any index other than 0 to 3 falls back to this default text.
        string ret = "Strike!";

        switch (index)
        {
            case 0:
                ret = "Strike!!";
                break;

            case 1:
                ret = "Boost up!";
                break;

            case 2:
                ret = "Fire~~!!";
                break;

            case 3:
                ret = "Pow!!!";
                break;
        }

        return ret;
    }

    private void SetNotification()
    {
        Debug.Log("SetNotification");
        // 여기서, 알림을 설정합니다.
        int[] indexArr = { 0, 1, 2, 3 };
        reshuffle(indexArr);
        // Delays are in seconds: 1 * 24 * 60 * 60 = 86400 is one day, so the four calls land at 1,
        // 3, 7 and 14 days, each with its own shuffled text.
        ScheduleNotification(1, "Speedy Bowl", "Speedy Bowl", GetNotiText(indexArr[0]), 1 * 24 * 60 * 60);
        ScheduleNotification(2, "Speedy Bowl", "Speedy Bowl", GetNotiText(indexArr[1]), 3 * 24 * 60 * 60);
        ScheduleNotification(3, "Speedy Bowl", "Speedy Bowl", GetNotiText(indexArr[2]), 7 * 24 * 60 * 60);
        ScheduleNotification(4, "Speedy Bowl", "Speedy Bowl", GetNotiText(indexArr[3]), 14 * 24 * 60 * 60);
    }

    public void ScheduleNotification(int id, string ticker, string title, string body, int second)
    {
        var notificationParams = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromSeconds(second),
            Title = title,
            Message = body,
            Ticker = ticker,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void CancelAllNotification()
    {
        NotificationManager.CancelAll();
    }

    private void OnApplicationFocus(bool focusStatus)
    {// 위에서 초기화 한 NOTIFICATION들을 모두 재배치 한다. 
        Debug.Log("OnApplicationFocus / focusStatus / " + focusStatus);
        // Canceling before scheduling keeps earlier schedules from piling up each time the player
        // leaves.
        if (!focusStatus)
        { //앱이 꺼질 때
            CancelAllNotification();
            // 예약 시간 갱신
            SetNotification();
        }

        else
        { // 앱이 켜 질 때
            CancelAllNotification();
        }
    }

    private void OnApplicationQuit()
    {
        CancelAllNotification();
        SetNotification();
    }
}
