/*
 * Schedules and cancels local notifications through a FelloPush component on the same GameObject.
 * It uses three fixed tags so each notification can be cancelled by name. All scheduling goes
 * through SceduleNotification, which drops the request while the player's notification setting in
 * PersonalData.playData is off.
 */
using System;
using UnityEngine;

public class FelloPushManager : SingletonDontDestroyOnLoadMonoBehaviour<FelloPushManager>
{
    private const string EVENTPT_MAX = "eventpt_max";
    private const string REMIND_LOGIN_SHORT = "remind_login_s";
    private const string REMIND_LOGIN_LONG = "remind_login_l";
    
    /// <summary>
    /// Login reminders are due 72 hours (3 days) and 168 hours (7 days) after UpdateRemindLogin
    /// runs.
    /// </summary>
    private const int REMIND_LOGIN_HOURS_SHORT = 72;
    private const int REMIND_LOGIN_HOURS_LONG = 168;

    private FelloPush _felloPush;
    private FelloPush felloPush
    {
        get
        {
            if (_felloPush == null)
            {
                // Looked up on first use and then cached.
                _felloPush = this.gameObject.GetComponent<FelloPush>();
            }
            return _felloPush;
        }
    }

    public bool IsSettingNotifiationEnable
    {
        get
        {
            return PersonalData.playData.configNotificationIsEnable;
        }
    }

    //通知設定のオンオフ
    public void SetNotificationsEnabled(bool enabled)
    {
         // Turning off cancels all three known tags; turning on schedules the login reminders again.
         felloPush.SetNotificationsEnabled(enabled);

        // UpdateRemindLogin still checks the stored setting, so enabling here schedules nothing
        // unless configNotificationIsEnable is already true.
        if (enabled)
        {
            UpdateRemindLogin();
        }
        else
        {
            CancelAllNotification();
        }
    }

    //通知を全て解除
    public void CancelAllNotification()
    {
        felloPush.CancelLocalNotification(EVENTPT_MAX);
        felloPush.CancelLocalNotification(REMIND_LOGIN_SHORT);
        felloPush.CancelLocalNotification(REMIND_LOGIN_LONG);
    }

    /// <summary>
    /// 通知のスケジュール
    /// </summary>
    private void SceduleNotification(string message, DateTime date, string tag)
    {
        if (!IsSettingNotifiationEnable)
        {
            return;
        }

        // The date passed in is in UTC, as every caller in this class builds it from
        // DateTime.UtcNow.
        Debug.Log(string.Format("通知設定: {0} | {1}", tag, date.ToString()));
        felloPush.ScheduleLocalNotification(message, date, tag);
    }

    /// <summary>
    /// ログインを促す通知を登録または更新
    /// ゲーム起動時に呼びこみ通知を更新
    /// </summary>
    public void UpdateRemindLogin()
    {
        // Both times are computed from the moment of the call, so each run sets the reminders 72
        // and 168 hours from now under the same two tags.
        DateTime shortTime = DateTime.UtcNow.AddHours(REMIND_LOGIN_HOURS_SHORT);
        this.SceduleNotification("ボスだ。いや、殉職してやしないかと心配になってな。", shortTime, REMIND_LOGIN_SHORT);
        DateTime longTime = DateTime.UtcNow.AddHours(REMIND_LOGIN_HOURS_LONG);
        this.SceduleNotification("ボスだ。元気か？こっちが寂しくて殉職してしまいそうだ・・・！", longTime, REMIND_LOGIN_LONG);
    }

        /// <summary>
    /// テスト用通知設定したい時だけ呼んでね
    /// </summary>
    /// <param name="second"></param>
    public void TestNotification(int second)
    {
        // Runs only in debug builds. The "test" tag is not one of the three that
        // CancelAllNotification removes.
        if (Debug.isDebugBuild)
        {
            Debug.Log("SetUpTestNotification");
            var date = DateTime.UtcNow;
            date = date.AddSeconds(second);
            this.SceduleNotification(second + "秒経過", date, "test");
        }
    }
}
