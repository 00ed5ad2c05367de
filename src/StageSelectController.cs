/*
 * Sets up the stage select screen and then runs a chain of modals: login bonus, newly released
 * area, newly obtained character. Each modal is opened with DisableMadLevelLayout and given the
 * next step as its last callback. Dragging on the level grid is turned back on only when the chain
 * ends in NewCharacterGet, which also shows the Zucks banner. The shop, character and settings
 * buttons play the submit sound and hand off to LoadLevelManager or ModalManager.
 */
using UnityEngine;
using System.Collections;

public class StageSelectController : MonoBehaviour {

    [SerializeField] UILabel pantamaLabel;
    [SerializeField] GettingCharacter gettingCharacter;
    [SerializeField] MadLevelManager.MadLevelGridLayout madGridLayout;
    [SerializeField] GameObject zucksAdBanner;

    public MadLevelManager.MadText reset;
    public MadLevelManager.MadText unlock;

	// Use this for initialization
	void Awake () {
        // Switching the game state in Awake puts it in place before any Start runs, including the
        // one that begins this modal chain.
        SingletonMonoBehaviour<GameStateManager>.Instance.SwitchState (GameStates.State.StageSelect);
        reset.gameObject.SetActive(false);
        unlock.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
        StartCoroutine (CheckShowModal ());
        // The character view is told whether any unused character exists before it starts its
        // bound animation.
        var isNonUsedCharacter = PersonalData.ExistsNonUsedCharacter();
        gettingCharacter.Initialize (PersonalData.characterData, isNonUsedCharacter);
        gettingCharacter.SetAnimation (BaseCharacterAnimation.AnimationType.Bound);
        SetPantamaLabel ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void DisableMadLevelLayout () {
        Debug.Log ("DisableMadLevelLayout");
        madGridLayout.DisableDrag ();
    }

    void EnableMadLevelLayout () {
        Debug.Log ("EnableMadLevelLayout");
        madGridLayout.EnableDrag ();
    }

    /********* UI ACTION *********/
    public void OnClickShop () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("OnClickShop");
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadShop();
    }

    public void OnClickCharacter () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("OnClickCharacter");
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadChacterSelect ();
    }

    public void OnClickSettings () {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("SE_submit");
        Debug.Log ("OnClickSettings");
        SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.Settings, DisableMadLevelLayout, EnableMadLevelLayout);
    }

    public void OnClickPaintStage () {
        // ステージ作成
        MadLevelManager.MadLevel.LoadLevelByName("Level_0");
    }

    ///****** Modal *******/
    IEnumerator CheckShowModal () {
        Debug.Log ("LoginCheck");
        // After the Login coroutine finishes, isLoginChecking is still polled each frame before
        // result is read.
        yield return StartCoroutine(LoginBonus.Instance.Login());
        while (LoginBonus.Instance.isLoginChecking) {
            yield return null;
        }

        if (LoginBonus.Instance.result) {
            // The pantama label is read again after the login bonus modal, and then the chain
            // moves on to released areas.
            SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.LoginBonus, DisableMadLevelLayout, ()=> {
                SetPantamaLabel ();
                NewAreaRelease ();
            });
        } else {
            NewAreaRelease ();
        }
        yield return null;
    }

    void NewAreaRelease () {
        Debug.Log ("NewAreaRelease");
        // モーダル1：表示してないエリアの表示(1より下のみ)
        var releasedAreaId = MadLevelHelper.GetNewReleasedAreaOfNonNotified (1);
        Debug.Log ("released " + releasedAreaId);
        // An id of zero or less means there is no newly released, not yet notified area, so the
        // area modal is skipped.
        if (releasedAreaId <= 0) {
            NewCharacterGet ();
        } else {
            SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.NewAreaReleased, DisableMadLevelLayout, NewCharacterGet);
        }
    }

    void NewCharacterGet () {
        // モーダル2：新しいキャラ入手
        Debug.Log ("NewCharacterGet");
        // Without a newly obtained character the chain ends at once. Otherwise the character
        // modal's callback calls ClearData.instance.Init, then turns dragging and the banner back
        // on.
        if (ClearData.instance.NewGotCharacterId <= 0) {
            EnableMadLevelLayout ();
            zucksAdBanner.SetActive (true);
        } else {
            SingletonMonoBehaviour<ModalManager>.Instance.Open (Modal.ModalType.NewCharacterGet, DisableMadLevelLayout, () => {
                ClearData.instance.Init();
                EnableMadLevelLayout ();
                zucksAdBanner.SetActive (true);
            });
        }
    }

    void SetPantamaLabel () {
        pantamaLabel.text = PersonalData.playData.GetPantama().ToString();
    }
}
