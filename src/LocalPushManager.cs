/*
 * Keeps two reminder notifications scheduled only while the app is away. Both are booked for 3 and
 * 10 days ahead when the app is paused or quits, and both are cancelled when it starts or resumes.
 * All scheduling goes through the FelloPush component on the same GameObject, which Awake fetches
 * before Start first uses it.
 */
using UnityEngine;
using System;

/// <summary>
/// ローカルプッシュ通知を管理するクラス
/// </summary>
public class LocalPushManager : SingletonDontDestroyOnLoadMonoBehaviour<LocalPushManager>
{
    /// <summary>
    /// The labels identify each reminder, so the cancel calls can find the ones booked earlier.
    /// </summary>
    public	const string LABEL_NON_APP_LAUNCH_3 = "nonAppLaunch_3";  // 3日 
    public	const string LABEL_NON_APP_LAUNCH_10 = "nonAppLaunch_10"; // 10日

    const string MESSAGE_NON_APP_LAUNCH_3 = "ころぱんたちが寂しがっているようです。";
    const string MESSAGE_NON_APP_LAUNCH_10 = "ころぱんたちがあなたの帰りを待っているようです。";

    FelloPush felloPush;

    void Awake()
    {
        // Called explicitly because this Awake takes the place of the base class's one.
        base.Awake ();
		felloPush = GetComponent<FelloPush>();
    }

    void Start()
    {
        Debug.Log("LocalPushManager Start");
        CancelLocalNotification();
    }

    void Update()
    {
    }

    void OnApplicationQuit()
    {
        Debug.Log("LocalPushManager OnApplicationQuit");
        SetLocalNotification();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("LocalPushManager OnApplicationPause status " + pauseStatus);
        if (!pauseStatus)
        {
            // 復帰した場合、ローカルプッシュ通知を取り消す
            CancelLocalNotification();
        } else
        {
            // 中断した場合、ローカルプッシュ通知を予約する
            SetLocalNotification();
        }
    }

    /// <summary>
    /// ローカルプッシュ通知を設定
    /// </summary>
    void SetLocalNotification()
    {
        // Dates are taken at the moment of pausing, so each pause pushes both reminders out again.
        // For example, pausing on day 0 and again on day 2 moves the first reminder to day 5.
        DateTime date3 = DateTime.UtcNow;
        DateTime date10 = DateTime.UtcNow;
        date3 = date3.AddDays(3);
        date10 = date10.AddDays(10);
        SetLocalNotification(MESSAGE_NON_APP_LAUNCH_3, date3, LABEL_NON_APP_LAUNCH_3);
        SetLocalNotification(MESSAGE_NON_APP_LAUNCH_10, date10, LABEL_NON_APP_LAUNCH_10);
    }

    /// <summary>
    /// ローカルプッシュ通知を取り消す
    /// </summary>
    void CancelLocalNotification()
    {
        felloPush.CancelLocalNotification(LABEL_NON_APP_LAUNCH_3);
        felloPush.CancelLocalNotification(LABEL_NON_APP_LAUNCH_10);
    }

    public void SetLocalNotification(String message, DateTime date, String label)
    {
        Debug.Log(string.Format("LocalPushManager SetLocalNotification message {0} date {1} label {2}", message, date.ToString(), label));
        // The label is cancelled before scheduling, so a repeated pause replaces the earlier
        // reminder with that label.
        felloPush.CancelLocalNotification(label);
        felloPush.ScheduleLocalNotification(message, date, label);
    }
}
