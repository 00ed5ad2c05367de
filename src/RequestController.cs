/*
 * Wraps one API call in its own GameObject. Create builds the controller and its Api object and
 * can attach post data. The caller then yields SendRequest, which sends through a WebConnector,
 * parses the JSON reply, and sets error, result, errorType and the code fields before destroying
 * the GameObject. A static flag shared by every controller allows one request at a time; a request
 * made while another runs fails at once with ErrorType.Exit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RequestController : MonoBehaviour
{

    public bool error { get; private set; }
    public string result { get; private set; }
    public bool finished;

    public Dictionary<string, object> apiResult = new Dictionary<string, object>();

    public enum ErrorType
    {
        TimeOut = 1,
        Exit,
        ApiFailed,
        VersionUp,
        MasterVersionUp,
    }

    public ErrorType errorType;

    public Api.FailedCode apiFailedCode;

    public string errorCode;

    public string maintenanceMes;

    private Api.ApiBase api;

    private string sendUrl;

    private Dictionary<string, string> sendParams;

    /// <summary>
    /// Shared by all controllers. It is set while a request is in flight and cleared when that
    /// request ends, on retry, or in OnPushOK.
    /// </summary>
    private static bool aliveApiRequest = false;

    /// <summary>
    /// With both counts at 1, the test retryCount &lt; maxRetryCount is false, so a failed request
    /// is never retried.
    /// </summary>
    private bool retryFlg = true;
    private int retryCount = 1;
    private int maxRetryCount = 1;

    private static RequestController MakeRequestController()
    {
        GameObject obj = new GameObject("RequestController");
        return obj.AddComponent<RequestController>();
    }

    static public RequestController Create(Api.RequestApi apiKey)
    {
        Debug.Log("request Api: " + apiKey);

        RequestController requestController = MakeRequestController();

        requestController.api = Api.Factory(apiKey);

        return requestController;
    }

    static public RequestController Create(Api.RequestApi apiKey, Dictionary<string, object> data)
    {
        Debug.Log("korezikkou");

        RequestController requestController = Create(apiKey);

        // Null or empty data attaches nothing, and the request then goes out as a GET.
        if (data != null && data.Any())
        {
            requestController.api.PostData(data);
        }

        return requestController;
    }

    void Awake()
    {
        error = false;
        result = null;
        finished = false;
    }

    void SetRequestParameter()
    {
        this.sendUrl = this.api.SendUrl();
        this.sendParams = MakeSendParam(this.api.SendParams());
    }

    public IEnumerator SendRequest()
    {
        
        bool retry = false;
        do
        {
            //連続するAPIリクエストを制限
            if (aliveApiRequest)
            {
                error = true;
                errorType = ErrorType.Exit;
            }
            else
            {
                //APIリクエスト　ON
                aliveApiRequest = true;
                StartIndicator();
                TouchController.Instance.SwitchLoadingEffect(true);
                yield return StartCoroutine(Request());
                TouchController.Instance.SwitchLoadingEffect(false);
                StopIndicator();
            }
            
            if (!error)
            {
                break;
            }
            
            retry = retryCount < maxRetryCount;

            if (retry)
            {
                // The flag is released before looping so the next attempt is not refused by this
                // same controller's own flag.
                retryCount++;
                retryFlg = true;
                //リトライ時にアウトにしとく
                aliveApiRequest = false;
            }
            else
            {
                retryFlg = false;
            }
        }
        while (retry);

        // Cleared on every exit path but a refusal, including a failure that used up all retries.
        if (errorType != ErrorType.Exit) aliveApiRequest = false;

        finished = true;
        // Destroy removes the GameObject at frame end. Callers read error and result from the
        // reference they hold after yielding this coroutine.
        Destroy(gameObject);
    }
    //リクエスト処理
    private IEnumerator Request()
    {
        WebConnector connector = WebConnector.CreateInstance();
        SetRequestParameter();
        Debug.Log("request post. " + this.sendUrl + " " + this.sendParams);
        // The Api object's user info header goes along as the HTTP headers.
        connector.POST(this.sendUrl, this.sendParams, api.UserInfoHeader);
        while (!connector.finished)
        {
            // Polls once per frame until the connector reports that it has finished.
            yield return 0;
        }
        //通信失敗
        if (connector.error)
        {
            Debug.Log("request failed. " + connector.result);
            result = connector.result;
            error = true;
            Debug.Log("connectError");
            // Every transport failure, including HTTP errors from WWW, is reported as TimeOut with
            // code "500".
            this.errorType = ErrorType.TimeOut;
            errorCode = "500";
            yield break;
        }
        
        //通信成功
        Debug.Log("request succeed. " + connector.result);
        result = connector.result;
        apiResult = ResultParam(connector.result);

        // Throws if the response has no "failed" key or it is not an integer; only Success counts
        // as success.
        Api.FailedCode failed = (Api.FailedCode)int.Parse(apiResult["failed"].ToString());
        switch (failed)
        {
            case Api.FailedCode.Success:
                error = false;
                break;
            default:
                error = true;
                this.errorType = ErrorType.ApiFailed;
                this.apiFailedCode = failed;
                // Keeps the raw failed value as text for the error modal.
                this.errorCode = apiResult["failed"].ToString();
                break;
        }
    }

    //送信パラメーター作成
    private Dictionary<string, string> MakeSendParam(Dictionary<string, object> postData)
    {
        Dictionary<string, string> sendParam = new Dictionary<string, string>();

        // An empty result means WebConnector sees an empty form and sends a GET instead of a POST.
        if (!postData.Any())
        {
            Debug.Log("Postdata is null");
        }
        else
        {
            Debug.Log("PostData is Not Null");
            var sendJson = Conversion.Json.Encode(postData);
            Debug.Log("sendParam: " + sendJson);

            // The whole payload is sent as one JSON string in a single form field named "data".
            sendParam.Add("data", sendJson);
        }

        return sendParam;
    }
    //受け取ったパラメータをDictionaryに変換
    private Dictionary<string, object> ResultParam(string resulText)
    {
        var backData = (Dictionary<string, object>)Conversion.Json.Decode(resulText);
        Debug.Log("ResultParam -> jsonDecode: " + backData);
        return backData;
    }

    public void OnPushOK()
    {
        retryFlg = false;
        // Releasing the shared flag lets the next request through.
        aliveApiRequest = false;
    }
    
    
    void StartIndicator()
    {
        // Started by name, so the string must match the Loading method.
        StartCoroutine("Loading");
    }

    void StopIndicator()
    {
        Handheld.StopActivityIndicator();
    }

    IEnumerator Loading()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        // Returns straight after starting the indicator; StopIndicator turns it off once the
        // request finishes.
        yield return new WaitForSeconds(0f);
    }
}
