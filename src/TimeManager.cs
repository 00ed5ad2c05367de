/*
 * Tracks Unix-second timestamps in PersonalData.playData.saveTime to measure the time since the
 * last save. Reading saveTime first stamps the current time if none is stored, and
 * startApplicationElapsedTime subtracts it from now. SaveApplicationEndTime and SaveTime both
 * overwrite it with the current time.
 */
using UnityEngine;
using System;

public class TimeManager : SingletonMonoBehaviour<TimeManager> {

    private int m_saveTime;
    private int m_startApplicationElapsedTime;

    private DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region プロパティ
    public int saveTime {
        get {
            m_saveTime = PersonalData.playData.saveTime;
            // A stored value of zero or less counts as never saved, so the first read stamps now
            // and the elapsed time then comes out near zero.
            if (m_saveTime <= 0) {
                PersonalData.playData.saveTime = m_saveTime = (int)ToUnixTime (DateTime.UtcNow);
            }
            Debug.Log ("saveされた時間" + m_saveTime);
            return m_saveTime;
        }
    }

    public int startApplicationElapsedTime {
        get {
            int nowUnixtime = (int)ToUnixTime (DateTime.UtcNow);
            // For example, a saved 1000 and a current time of 1600 give 600 seconds.
            m_startApplicationElapsedTime = nowUnixtime - saveTime;
            Debug.Log ("前回終了もしくはポーズ時からの経過時間は" + m_startApplicationElapsedTime);
            return m_startApplicationElapsedTime;
        }
    }
    #endregion プロパティ

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    void OnApplicationPause (bool isPause) {
    }

    private long ToUnixTime(DateTime dateTime)
    {
        dateTime = dateTime.ToUniversalTime();
        return (long)dateTime.Subtract(UnixEpoch).TotalSeconds;
    }

    private DateTime FromUnixTime(long unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime);
    }

    public void SaveApplicationEndTime () {
        PersonalData.playData.saveTime = m_saveTime = (int)ToUnixTime (DateTime.UtcNow);
    }

    public void SaveTime () {
        SaveApplicationEndTime ();
    }
}
