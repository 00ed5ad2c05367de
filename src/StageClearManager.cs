/*
 * Plays the stage clear sequence and exposes the first instance as StageClearManager.Instance.
 * Start opens the clear modal with ClearData's star count. The BGM stops, the clear sound plays at
 * 0.7 volume, the star view gets its count, and the canvas group stops taking input while the
 * clear animation runs. OnStageClearAnimationEnd shows the star result, whose own end calls
 * PlayPantamaGetAnimation, and that call turns input back on.
 */
using UnityEngine;

public class StageClearManager : MonoBehaviour {
    [SerializeField] private GameObject stageClearAnimation;
    [SerializeField] private GameObject resultStarAnimation;
    [SerializeField] private GameObject pantamaGetAnimation;

    [SerializeField] private GameObject clearRewardObject;
    private ClearRewardController clearRewardController;

    [SerializeField] private GameObject mainCanvas;
    private CanvasGroup canvasGroup;

    #region Singleton
    private StageClearManager() { }

    static private StageClearManager uniqueInstance = null;

    static public StageClearManager Instance {
        get { return uniqueInstance; }
    }
    #endregion Singleton

	// Use this for initialization
	void Awake () {
        // Only the first instance to wake is stored; later ones leave Instance unchanged.
        if (uniqueInstance == null) {
            uniqueInstance = this;
        }
        canvasGroup = GetComponent<CanvasGroup>();
        clearRewardController = clearRewardObject.GetComponent<ClearRewardController>();
	}

	// Use this for initialization
	void Start () {
		OpenClearModal (ClearData.instance.StarCount);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OpenClearModal(int starCount) {
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("BGM_GameClear001", 0.7f);   // クリア音流す
        var anime = resultStarAnimation.GetComponent<animeview>();
        anime.SetStar(starCount);
        SetCanvasGroupInteractable (false);
        stageClearAnimation.SetActive(true);
    }

    public void SetCanvasGroupInteractable (bool isInteractable) {
        canvasGroup.interactable = isInteractable;
    }

    public void OnStageClearAnimationEnd () {
        resultStarAnimation.SetActive (true);
    }

    public void PlayPantamaGetAnimation (int pantamaCount) {
        // With no pantama earned, input is turned back on and the reward animation is skipped.
        // Otherwise the clear reward switches to Got, the count is shown, and input comes back as
        // the animation starts.
        if (pantamaCount <= 0) {
            SetCanvasGroupInteractable (true);
            return;
        }
        clearRewardController.SetState (ClearRewardController.RewardState.Got);
        clearRewardController.SetText ();
        var anime = pantamaGetAnimation.GetComponent<pantamaGetAnimation>();
        anime.SetCount (pantamaCount);
        pantamaGetAnimation.SetActive (true);
        SetCanvasGroupInteractable (true);
    }
}
