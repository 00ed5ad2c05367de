/*
 * Drives the stage clear screen's labels and buttons. Awake looks up the free-pantama,
 * clear-reward and colopan-get controllers and subscribes InitLabel to each one's
 * stateChangedEvent. Any state change then re-reads the stage number and pantama total and makes
 * the colopan-get controller refresh its state and text. The buttons retry the stage, move to the
 * next stage, or share a screenshot with the game-clear message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StageClearController : MonoBehaviour {

    [SerializeField] private GameObject pantamaFreeObject;
    [SerializeField] private GameObject clearRewardObject;
    [SerializeField] private GameObject colopanGetObject;
    [SerializeField] private SendMessageSNS sendMessageSNS;

    private PantamaFreeController pantamaFreeController;
    private ClearRewardController clearRewardController;
    private ColopanGetController colopanGetController;

    public Text pantamaLabel;
    public Text stageLabel;

    void Awake () {
        pantamaFreeController = pantamaFreeObject.GetComponent<PantamaFreeController>();
        clearRewardController = clearRewardObject.GetComponent<ClearRewardController>();
        colopanGetController = colopanGetObject.GetComponent<ColopanGetController>();

        pantamaFreeController.stateChangedEvent += InitLabel;
        clearRewardController.stateChangedEvent += InitLabel;
        colopanGetController.stateChangedEvent += InitLabel;
    }

	// Use this for initialization
	void Start () {
        InitLabel ();
        Debug.Log ("debug log test");
	}

    void InitLabel () {
        SetStage (ClearData.instance.Stage);
        SetPantama (PersonalData.playData.GetPantama ());
        // Runs on every state change from the three controllers, not only at Start.
        colopanGetController.SwitchState ();
        colopanGetController.SwitchText ();
    }

	// Update is called once per frame
	void Update () {
	
	}

    void SetStage (int stage) {
        stageLabel.text = stage.ToString ();
    }

    void SetPantama (int pantamaCount) {
        pantamaLabel.text = pantamaCount.ToString();
    }

    public void OnRetryClicked () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("clicked");
        // Both retry and next stage add one to untilRetryOrNextInterstitialShow before the level
        // loads.
        PersonalData.playData.untilRetryOrNextInterstitialShow += 1;
        SingletonMonoBehaviour<GAManager>.Instance.TrackGameRetry (ClearData.instance.Stage);
        MadLevelManager.MadLevel.LoadLevelByName (MadLevelHelper.GetLevelName (ClearData.instance.Stage));
    }

    public void OnNextStageClicked () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("clicked");
        PersonalData.playData.untilRetryOrNextInterstitialShow += 1;
        // MadLevelHelper derives the next stage number from the current one, and that number is
        // then turned into a level name to load.
        int nextStage = MadLevelHelper.GetNextStage (ClearData.instance.Stage);
        MadLevelManager.MadLevel.LoadLevelByName (MadLevelHelper.GetLevelName (nextStage));
    }

    public void OnShareClicked () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("clicked");
        StartCoroutine(ShareEnumerator());
    }

    IEnumerator ShareEnumerator () {
        var screenShot = Camera.main.GetComponent<ScreenShot>();
        screenShot.TakeScreenShot();

        // Polls the static ScreenShot.success flag once per frame, and the share is sent only
        // after it turns true, using the image at Config.captureImagefilePath.
        while (!ScreenShot.success) {
            Debug.Log ("screenshot success: " + ScreenShot.success);
            yield return null;
        }
        sendMessageSNS.SendMessageSocialNetwork(
            new ShareText (ShareText.TextType.GameClear),
            Config.captureImagefilePath
        );
    }
}
