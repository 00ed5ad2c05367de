/*
 * Drives a clear-reward panel that switches between a notice view and a got view. SetState shows
 * and hides the panel's objects and raises stateChangedEvent, and SetText fills the labels from
 * ClearData. Awake puts the panel in Notice before Start writes the text, so ClearData should be
 * filled before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearRewardController : MonoBehaviour
{
    public enum RewardState
    {
        Notice,
        Got
    }

    [SerializeField]
    private Text clearRewardNoticeLabel;
    [SerializeField]
    private Text clearRewardGotLabel;
    [SerializeField]
    private Image pantamaImage;
    [SerializeField]
    private Button clearRewardButton;
    [SerializeField]
    private GameObject clearRewardLimit;
    [SerializeField]
    private Text clearRewardLimitLabel;

    public RewardState state { get; private set; }
    public delegate void OnStateChanged();
    public event OnStateChanged stateChangedEvent;

    void Awake()
    {
        SetState(RewardState.Notice);
    }

    // Use this for initialization
    void Start()
    {
        SetText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText()
    {
        if (state == RewardState.Got)
        {
            // PadLeft on an empty string gives one star per StarCount (for example 3 gives ★★★),
            // placed ahead of the reward line.
            clearRewardGotLabel.text = string.Empty.PadLeft(ClearData.instance.StarCount, '★') +
                                    string.Format("クリア報酬\nぱん玉{0}こGET!", ClearData.instance.Pantama);
            clearRewardButton.gameObject.SetActive(false);
            clearRewardLimit.SetActive(false);
        }
        else
        {
            string text = string.Empty;
            // With a pantama reward the claim button shows; with none, the countdown to the next
            // receive is shown instead.
            if (ClearData.instance.Pantama > 0)
            {
                text = "クリア報酬";
                clearRewardLimit.SetActive(false);
                clearRewardButton.gameObject.SetActive(true);
            }
            else 
            {
                text = "クリア2周目\nぱん玉獲得まで";
                clearRewardButton.gameObject.SetActive(false);
                clearRewardLimit.SetActive(true);
            }
            // Runs in both branches, so the limit label is kept current even while it is hidden.
            SetLimitLabel();
            clearRewardNoticeLabel.text = text;
        }
    }

    public void SetState(RewardState state)
    {
        this.state = state;
        switch (state)
        {
            case RewardState.Notice:
                // Notice hides the got label, the pantama image and the limit; SetText later
                // chooses between the button and the limit.
                clearRewardGotLabel.gameObject.SetActive(false);
                pantamaImage.gameObject.SetActive(false);
                clearRewardLimit.SetActive(false);

                clearRewardNoticeLabel.gameObject.SetActive(true);
                clearRewardButton.gameObject.SetActive(true);
                break;
            case RewardState.Got:
                clearRewardNoticeLabel.gameObject.SetActive(false);
                clearRewardButton.gameObject.SetActive(false);
                clearRewardLimit.SetActive(false);

                clearRewardGotLabel.gameObject.SetActive(true);
                pantamaImage.gameObject.SetActive(true);
                break;
        }

        // Raised on every call, even when the state is the same as before.
        if (stateChangedEvent != null)
        {
            stateChangedEvent();
        }
    }

    public void OnClearRewardClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        Debug.Log("clicked");
    }

    private void SetLimitLabel()
    {
        System.DateTime lastReceive = MadLevelHelper.GetLastReceiveUpdated(ClearData.instance.Stage);
        // Time left is the last receive plus RECEIVE_CONDITION_HOURY hours, minus now; for
        // example, 40 minutes left shows as 0:40.
        System.TimeSpan timeRemaining = lastReceive.Add(new System.TimeSpan(ClearReward.RECEIVE_CONDITION_HOURY, 0, 0)) 
                                        - System.DateTime.Now;

        clearRewardLimitLabel.text = string.Format("{0:0}:{1:00}", timeRemaining.Hours, timeRemaining.Minutes);
    }
}
