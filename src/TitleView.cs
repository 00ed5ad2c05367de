/*
 * Waits on the title view, then loads the user's info and picks the next scene. Update adds up
 * timer, and the Waiting coroutine holds until timer passes waitTime and then runs
 * StartLoginConnect. It loads the title scene again if PersonalData.UserID parses to zero or less,
 * and the stage select scene otherwise.
 */
using UnityEngine;
using System.Collections;

public class TitleView : MonoBehaviour {
    private float timer;
    public float waitTime = 3;

    private bool isLoginConnectEnd;

    void Awake () {
        isLoginConnectEnd = false;
        SingletonMonoBehaviour<GameStateManager>.Instance.SwitchState(GameStates.State.Title);
    }

    // Use this for initialization
    void Start() {
        StartCoroutine (Waiting());
    }

    // Update is called once per frame
    void Update() {
        timer += Time.deltaTime;
    }

    IEnumerator Waiting () {
        // Loops while timer is at most waitTime, so with the default of 3 the wait ends on the
        // first frame past 3 seconds.
        while (waitTime >= timer) {
            yield return null;
        }
        yield return StartCoroutine(StartLoginConnect());
        while (!isLoginConnectEnd) {
            yield return null;
        }
        if (int.Parse(PersonalData.UserID) <= 0) { // ログインが終了していない(新規登録)なら
            SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadTitleScene();
        } else {
            SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
        }
        yield break;
    }

    IEnumerator StartLoginConnect () {
        RequestController req = RequestController.Create(Api.RequestApi.GetUserInfo);
        yield return StartCoroutine(req.SendRequest());

        Debug.Log("req error " + req.error);
        // On a request error, an error modal shows the error type and the failed label, and the
        // coroutine waits for it to close while user data stays as it was.
        if (req.error) {
            var errorModal = SingletonMonoBehaviour<ModalManager>.Instance.Open(Modal.ModalType.Error, null, null);
            ErrorModal errorModalScript = errorModal.GetComponent<ErrorModal>();
            errorModalScript.Initialize(string.Format("ErrorType: {0}\nFailed: {1}\n", req.errorType.ToString(), Api.SearchFailedLabel(req.apiFailedCode)), int.Parse(req.errorCode));
            while (!errorModalScript.isClosed) {
                yield return null;
            }
            isLoginConnectEnd = true;
            yield break;
        }

        ResponseUserInfoData res = JsonMapper.ToObject<ResponseUserInfoData>(req.result);
        // The server's user id is registered only when it differs; paid pantama and the
        // advertisement flag are then copied from the response and saved.
        if (PersonalData.playData.UserID != res.user_id) {
            PersonalData.RegisterUserID(res.user_id);
        }

        PersonalData.playData.paidPantama = res.charge_point;
        PersonalData.playData.IsAdvertisement = res.IsAdvertisement();
        SaveLoad.Save (PersonalData.playData);

        isLoginConnectEnd = true;
        yield return null;
    }
}
