/*
 * Shows whether the player can draw the gacha with pantama by toggling between an available set
 * and an unavailable set, and starts a draw on click. SwitchState reads PersonalData, and after a
 * draw completes the state and labels are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColopanGetController : MonoBehaviour
{
    public enum ColopanGetState
    {
        Available,
        Unavailable
    }

    [SerializeField]
    private GachaController gachaController;
    [SerializeField]
    private GameObject availableDrawGachaSet;
    [SerializeField]
    private GameObject unAvailableDrawGachaSet;
    [SerializeField]
    private Text colopanGetLabel;
    [SerializeField]
    private Text colopanGetRestLabel;
    [SerializeField]
    private Button colopanGetButton;
    [SerializeField]
    private Image pantamaImage;

    public ColopanGetState state { get; private set; }
    public delegate void OnStateChanged();
    public event OnStateChanged stateChangedEvent;

    // Use this for initialization
    void Start()
    {
        SwitchState();
        SwitchText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SwitchText(CharacterList item = null)
    {
        // Shortfall shown to the player; for example, needing 10 with 7 owned shows 3.
        int restCount = PersonalData.needPantamaForDrawGacha - PersonalData.myOwnPantamaNums;
        colopanGetLabel.text = "ころぱんGET!";
        colopanGetRestLabel.text = string.Format("あと{0}こで\nころぱんGET!!", restCount);
    }

    public void SwitchState()
    {
        // state starts at Available, the enum's default, so a first switch to Available raises no
        // event.
        ColopanGetState beforeSwitch = state;
        if (PersonalData.isAvailableDrawGacha)
        {
            state = ColopanGetState.Available;
            availableDrawGachaSet.SetActive(true);
            unAvailableDrawGachaSet.SetActive(false);
        }
        else
        {
            state = ColopanGetState.Unavailable;
            availableDrawGachaSet.SetActive(false);
            unAvailableDrawGachaSet.SetActive(true);
        }

        // Listeners are told only when the state actually changes.
        if(beforeSwitch != state && stateChangedEvent != null)
        {
            stateChangedEvent();
        }
    }

    public void OnColopanGetClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        Debug.Log("clicked");
        // Assigned rather than added, before Draw, replacing any earlier callback, so only this
        // refresh runs when the draw finishes.
        gachaController.onCompleteDrawEvent = () => {
            SwitchState();
            CharacterList nextData = PersonalData.Instance.GetCharaDataFromId(gachaController.drawCharacterID);
            SwitchText(nextData);
        };
        gachaController.Draw();
    }
}
