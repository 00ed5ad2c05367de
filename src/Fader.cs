/*
 * Draws a full-screen tinted overlay, animates its alpha, and then runs the registered finish
 * callbacks. Fade sets the color, direction, duration and delay and enables the component. Update
 * waits out the delay, advances m_Factor by amountPerDelta times the frame time, and lerps
 * fadeAlpha. When the factor passes its end, Update disables itself and runs the callbacks. OnGUI
 * draws the one-pixel texture with the overlay color and fadeAlpha.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fade管理者
/// </summary>
public class Fader : SingletonDontDestroyOnLoadMonoBehaviour<Fader>
{
    /// <summary>
    /// Non-null only while finish callbacks are running, so the callback block is skipped if it is
    /// entered again during that run.
    /// </summary>
    Fader current;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private Texture2D m_FadeTexture;
    private Color m_CurrentScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    private float delay;                //Fadeを開始するまでの時間
    private float duration;              //Fadeにかかる時間
    private List<EventDelegate> m_Temp;

    bool m_Started = false;
    float m_StartTime = 0f;
    float m_Duration = 0f;
    float m_Factor = 0f;

    /// <summary>
    /// Starts positive and keeps its sign through amountPerDelta, so the factor only ever grows
    /// from 0 toward 1.
    /// </summary>
    float m_AmountPerDelta = 1000f;

    //Fadeを実施する時間
    public float amountPerDelta
    {
        get
        {
            if (m_Duration != duration)
            {
                m_Duration = duration;
                // Recomputed only when duration changes. Example: a duration of 0.5 gives 2 per
                // second, so at about 60 fps the factor reaches 1 after roughly 30 frames; a
                // duration of 0 gives 1000, which finishes in one frame.
                m_AmountPerDelta =
                  Mathf.Abs((duration > 0.0f ? (1.0f / duration) : 1000f)) * Mathf.Sign(m_AmountPerDelta);
            }

            return m_AmountPerDelta;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // RGB24 has no alpha channel, so transparency comes only from the alpha of GUI.color in
        // OnGUI.
        m_FadeTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
    }

    void OnEnable()
    {
        Debug.Log("Fade中はタッチ不可");
    }

    void OnDisable()
    {
        Debug.Log("Fade中のタッチオフ解除");
    }

    void Start()
    {
        Debug.Log("FadeManagerがスタート");
    }

    //Fadeを開始する
    public void Fade(bool fadein, Color newScreenOverlayColor, float duration, float delay, EventDelegate act)
    {
        this.fadein = fadein;

        SetScreenOverlayColor(newScreenOverlayColor);
        this.duration = duration;
        this.delay = delay;
        // Clearing m_Started makes the next Update restart the delay from that frame, so calling
        // Fade again mid-fade starts over from factor 0.
        m_Started = false;
        m_Factor = 0;
        if (act != null)
        {
            AddOnFinished(act);
        }
        enabled = true;
    }

    public void Fade(bool fadein, Color newScreenOverlayColor, float duration, float delay, EventDelegate.Callback act)
    {
        this.fadein = fadein;

        // Unlike the EventDelegate overload, this sets the starting alpha at once, so the frames
        // spent waiting out the delay already show the start state instead of the previous alpha.
        if (fadein)
        {
            fadeAlpha = 1.0f;
        }
        else
        {
            fadeAlpha = 0.0f;
        }

        SetScreenOverlayColor(newScreenOverlayColor);
        this.duration = duration;
        this.delay = delay;
        m_Started = false;
        m_Factor = 0;
        if (act != null)
        {
            AddOnFinished(act);
        }
        enabled = true;
    }

    //フード終了時のコールバックをセット
    public void SetOnFinished(EventDelegate.Callback del) 
    { 
        // NGUI's Set replaces the whole list with this one delegate. It is not flagged one-shot,
        // so it is re-added after each finish and runs on every later fade.
        EventDelegate.Set(onFinished, del);
    }
    
    public void SetOnFinished(EventDelegate del) 
    { 
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        // Registered as one-shot, so it runs at the next finish only and is then dropped.
        EventDelegate.Add(onFinished, del, true);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del, true);
    }

    /// <summary>
    /// 終了時のイベント削除
    /// </summary>
    /// <param name="del"></param>
    public void RemoveOnFinished(EventDelegate del)
    {
        // m_Temp is non-null only while callbacks are running. Removing a delegate from it there
        // stops a repeating delegate from being re-added after the current run.
        if (onFinished != null) 
            onFinished.Remove(del);
        if (m_Temp != null)
            m_Temp.Remove(del);
    }

    //Fadeを実施する
    void Update()
    {
        float delta = Time.deltaTime;
        float time = Time.time;

        if (!m_Started)
        {
            m_Started = true;
            // The delay is counted from the first Update after Fade, not from the Fade call
            // itself.
            m_StartTime = time + delay;
        }

        if (time < m_StartTime)
            return;

        m_Factor += amountPerDelta * delta;

        if (fadein)
        {
            // Lerp clamps its factor, so alpha stays between 0 and 1 even when m_Factor
            // overshoots. A fade in goes from opaque to clear, and a fade out goes from clear to
            // opaque.
            fadeAlpha = Mathf.Lerp(1.0f, 0.0f, m_Factor);
        }
        else
        {
            fadeAlpha = Mathf.Lerp(0.0f, 1.0f, m_Factor);
        }

        //経過済みの場合
        if (duration == 0f || m_Factor > 1f || m_Factor < 0f)
        {

            // Clamping after the lerp leaves the factor at exactly 1 for the equality test below.
            m_Factor = Mathf.Clamp01(m_Factor);

            if (duration == 0 ||
                m_Factor == 1 && m_AmountPerDelta > 0f ||
                m_Factor == 0 && m_AmountPerDelta < 0f)
            {
                enabled = false;
            }

            if (current == null)
            {
                current = this;

                if (onFinished != null)
                {
                    //イベントを取得
                    m_Temp = onFinished;

                    // The list is swapped out before the callbacks run. Callbacks added during the
                    // run go to the new list and wait for the next finish, and repeating ones are
                    // re-added after it.
                    onFinished = new List<EventDelegate>();

                    //コールバック送信
                    EventDelegate.Execute(m_Temp);

                    //リピートする場合は再登録
                    for (int i = 0; i < m_Temp.Count; ++i)
                    {
                        EventDelegate ed = m_Temp[i];

                        if (ed != null && !ed.oneShot)
                        {
                            EventDelegate.Add(onFinished, ed, ed.oneShot);
                        }
                    }

                    m_Temp = null;
                }
                current = null;
            }
        }
    }

    float fadeAlpha;
    bool fadein;

    public void OnGUI()
    {
        GUI.color = new Color(m_CurrentScreenOverlayColor.r, m_CurrentScreenOverlayColor.g, m_CurrentScreenOverlayColor.b, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_FadeTexture);
    }

    void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        // Apply uploads the changed pixel to the GPU; without it the texture keeps its old color.
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();
    }

}
