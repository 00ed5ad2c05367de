/*
 * Controls the shop scene: it puts the game state to Shop on Awake, shows the player's pantama,
 * and handles the back and link buttons.
 */
using UnityEngine;

public class ShopSceneController : MonoBehaviour {

    [SerializeField]
    private UILabel totalCoin;

    void Awake()
    {
        SingletonMonoBehaviour<GameStateManager>.Instance.SwitchState(GameStates.State.Shop);
    }

    // Use this for initialization
    void Start () {
        SwitchCoinLabel();
	}

    // Update is called once per frame
    void Update () {
	
	}

    public void OnClickBackBtn()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_cancel");
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
    }

    public void OnClickLawBtn()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        // Each link button plays a sound, then opens the URL read from Config under Url.
        Application.OpenURL(Config.Get("Url", "Law"));
    }

    public void OnClickFundsBtn()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        Application.OpenURL(Config.Get("Url", "Funds"));
    }

    public void SwitchCoinLabel()
    {
        // The total comes from PersonalData.myOwnPantamaNums; call this again after the count
        // changes.
        totalCoin.text = string.Format("{0}", PersonalData.myOwnPantamaNums);
    }
}
