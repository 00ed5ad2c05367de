using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WebConnector : MonoBehaviour
{
    /// <summary>
    /// 通信結果
    /// </summary>
    public bool finished { get; private set; }

    /// <summary>
    /// エラー情報
    /// </summary>
    public bool error { get; private set; }

    /// <summary>
    /// 結果
    /// </summary>
    public string result { get; private set; }

    /// <summary>
    /// Measured against realtimeSinceStartup, so pausing or slowing Time.timeScale does not stretch
    /// the timeout.
    /// </summary>
    private float timeoutSecond = 60f;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    public static WebConnector CreateInstance()
    {
        GameObject obj = new GameObject("WebConnector");
        return obj.AddComponent<WebConnector>();

    }

    /// <summary>
    /// 通信【GET】
    /// </summary>
    public void GET(string url)
    {
        this.finished = false;
        this.error = false;
        this.result = null;
        StartCoroutine(Connect(url));
    }

    /// <summary>
    /// 通信【POST】
    /// </summary>
    public void POST(string url, Dictionary<string, string> form, Dictionary<string, string> headers = null)
    {
        this.finished = false;
        this.error = false;
        this.result = null;
        StartCoroutine(Connect(url, form, headers));
    }

    /// <summary>
    /// 通信処理【GET】
    /// </summary>
    IEnumerator Connect(string url)
    {
        yield return Connect(url, null, null);
    }

    /// <summary>
    /// 通信処理【POST】
    /// </summary>
    IEnumerator Connect(string url, Dictionary<string, string> form, Dictionary<string, string> headers)
	{
		// GET通信とPOST通信を分岐
		WWW www = (form == null || !form.Any()) ? ConnectGET (url, headers) : ConnectPOST (url, form, headers);

        // Started by name, so the string must match the ResponceCheckForTimeOutWWW method.
        yield return StartCoroutine("ResponceCheckForTimeOutWWW", www);
        // 通信結果処理
        if (www.isDone)
        {
			// WWW sets error for failed transfers and HTTP error statuses, and result then holds
			// the error text instead of the body.
			this.error = (www.error != null);
			this.result = error ? www.error : www.text;
        }
        else
        {
            // Still not done after 60 seconds, so it is reported as an error with a fixed message.
            this.error = true;
            this.result = "Connection TimeOut";
        }

        this.finished = true;
        // 通信後は破棄
        Destroy(this.gameObject);
    }

    //レスポンスが返ってくるまで待ちます
    IEnumerator ResponceCheckForTimeOutWWW(WWW www)
    {
        float timeout = Time.realtimeSinceStartup + timeoutSecond;
        while (!www.isDone)
        {
            if (Time.realtimeSinceStartup < timeout)
            {
                yield return null;
            }
            else
            {
                Debug.Log("TimeOut");
                break;
            }
        }
    }

    WWW ConnectGET(string url, Dictionary<string, string> headers)
    {
        return new WWW(url, null, headers);
    }

    WWW ConnectPOST(string url, Dictionary<string, string> form, Dictionary<string, string> headers)
    {
        WWWForm pData = new WWWForm();
        foreach (KeyValuePair<string, string> pair in form)
        {
            // Each pair becomes one form field; RequestController sends just the single "data"
            // field.
            pData.AddField(pair.Key, pair.Value);
        }
        
        return new WWW(url, pData.data, headers);
    }
}
