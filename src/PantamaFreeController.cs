/*
 * Runs a free-pantama offer: a button that grants AD_GAIN_PANTAMA_NUM (5) free pantama, either at
 * once or after a Unity Ads video or a Zucks interstitial. The state property records which path
 * was taken, and each path ends by adding 5 to PersonalData.playData.freePantama, calling
 * SetState(Got) and SetText(5). SetState switches which of the notice, button, image and got label
 * are visible and raises stateChangedEvent, which listeners use to refresh their own labels. Start
 * registers this object as the interstitial's event delegate, so the Zucks callbacks land here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PantamaFreeController : MonoBehaviour, IZucksAdNetworkInterstitialDelegate {

    public delegate void OnStateChanged ();

    /// <summary>
    /// Raised at the end of every SetState call, including the one in Awake and calls for states
    /// that change no UI.
    /// </summary>
    public event OnStateChanged stateChangedEvent;

    public enum PantamaFreeState {
        Notice,
        InterstitialClicked,
        UnityAdsClicked,
        Got
    };

    public PantamaFreeState state { get; private set; }

    [SerializeField] private Text pantamaNoticeLabel;
    [SerializeField] private Text pantamaGotLabel;
    [SerializeField] private Image pantamaImage;
    [SerializeField] private Button pantamaFreeButton;
    [SerializeField] private ColopanZucksAdInterstitial zucksInterstitial;

    private const int AD_GAIN_PANTAMA_NUM = 5;

    void Awake () {
        SetState(PantamaFreeState.Notice);
    }

    // Use this for initialization
    void Start () {
        Debug.Log("PantamaFreeController.Start");
        // Routes the Zucks interstitial callbacks, ZucksAdInterstitialShow and the logging
        // handlers below, to this object.
        zucksInterstitial.eventDelegate = this;
        SetText();
    }
	
    // Update is called once per frame
    void Update () {
        // Grants the reward on the first Update after OnCoinFreeClicked sets UnityAdsClicked; the
        // grant does not check any ad completion result.
        if (state == PantamaFreeState.UnityAdsClicked) {
            PersonalData.playData.freePantama += AD_GAIN_PANTAMA_NUM;
            SetState(PantamaFreeState.Got);
            SetText(AD_GAIN_PANTAMA_NUM);
        }
    }

    public void SetText (int pantamaCount = 0) {
        // A count of zero or less, as in the call from Start, falls back to the notice text and
        // button; in Got, SetText(5) shows the image and a label that begins with 5.
        if (state == PantamaFreeState.Notice || pantamaCount <= 0) {
            pantamaNoticeLabel.text = "ぱん玉無料獲得!";

            pantamaNoticeLabel.gameObject.SetActive(true);
            pantamaFreeButton.gameObject.SetActive(true);
        } else {
            pantamaImage.gameObject.SetActive(true);
            pantamaGotLabel.gameObject.SetActive(true);
            pantamaGotLabel.text = pantamaCount + "こ獲得!";
        }
    }

    public void SetState (PantamaFreeState state) {
        this.state = state;
        // Only Notice and Got change visibility; the two clicked states leave the notice and
        // button as they were, so an interstitial that reports an error leaves the offer on
        // screen.
        switch (state) {
        case PantamaFreeState.Notice:
            pantamaImage.gameObject.SetActive(false);
            pantamaGotLabel.gameObject.SetActive(false);
            pantamaNoticeLabel.gameObject.SetActive(true);
            pantamaFreeButton.gameObject.SetActive(true);
            break;
        case PantamaFreeState.Got:
            pantamaNoticeLabel.gameObject.SetActive(false);
            pantamaFreeButton.gameObject.SetActive(false);
            pantamaImage.gameObject.SetActive(true);
            pantamaGotLabel.gameObject.SetActive(true);
            break;
        }

        if (stateChangedEvent != null) {
            stateChangedEvent();
        }
    }

    public void OnCoinFreeClicked () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log("clicked");
        // Players without the advertisement flag get the reward at once; otherwise Unity Ads is
        // used when its IsReady check passes, and the Zucks interstitial is the fallback.
        if (!PersonalData.playData.IsAdvertisement) {
            PersonalData.playData.freePantama += AD_GAIN_PANTAMA_NUM;
            SetState(PantamaFreeState.Got);
            SetText(AD_GAIN_PANTAMA_NUM);
        } else if (SingletonMonoBehaviour<UnityAdsManager>.Instance.IsReady()) {
            Debug.Log("show unity ads");
            SetState(PantamaFreeState.UnityAdsClicked);
            SingletonMonoBehaviour<UnityAdsManager>.Instance.Show();
        } else {
            Debug.Log("zucks interstitial");
            SetState(PantamaFreeState.InterstitialClicked);
            zucksInterstitial.Show("YOUR_ZUCKS_FRAME_ID_CLEAR", "ColopanZucksAdInterstitial");
        }
    }

    public void ZucksAdInterstitialShow () {
        // The reward is tied to the interstitial being shown, not closed; in any other state this
        // callback does nothing, and moving to Got stops a second grant.
        if (state == PantamaFreeState.InterstitialClicked) {
            Debug.Log("ZucksAdInterstitialShow get pantama");
            PersonalData.playData.freePantama += AD_GAIN_PANTAMA_NUM;
            SetState(PantamaFreeState.Got);
            SetText(AD_GAIN_PANTAMA_NUM);
        }
    }

    public void ZuckdAdInterstitialTap () {
        Debug.Log("ZuckdAdInterstitialTap");
    }

    public void ZucksAdInterstitialClose () {
        Debug.Log("ZucksAdInterstitialClose");
    }

    public void ZucksAdInterstitialCancel () {
        Debug.Log("ZucksAdInterstitialCancel");
    }

    public void ZucksAdInterstitialGetConfigError () {
        Debug.Log("ZucksAdInterstitialGetConfigError");
    }
    public void ZucksAdInterstitialMediaIDError () {
        Debug.Log("ZucksAdInterstitialMediaIDError");
    }
    public void ZucksAdInterstitialNoConfig () {
        Debug.Log("ZucksAdInterstitialNoConfig");
    }
    public void ZucksAdInterstitialOffline () {
        Debug.Log("ZucksAdInterstitialOffline");
    }
    public void ZucksAdInterstitialOtherError () {
        Debug.Log("ZucksAdInterstitialOtherError");
    }
    public void ZucksAdInterstitialSizeError () {
        Debug.Log("ZucksAdInterstitialSizeError");
    }
}
