/*
 * Runs the character-select screen: it fills an NGUI grid with one SelectingCharacter per released
 * character, sorts them by sortId and, a frame later, scrolls the saved character to the middle.
 * Each frame a ray from the panel's screen center picks the character under it; when that changes,
 * the old one zooms out, the new one zooms in, and arrows and labels update. Next and previous
 * center the neighbour whose sortId is one higher or lower. Submitting saves the centered
 * character and loads stage select, and a finished gacha draw rebuilds the list through Refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterSelectScene : BaseScrollView {
    public GameObject unavailableCoinSet;
    public GameObject availableCoinSet;
    public GameObject nextArrowSet;
    public GameObject prevArrowSet;

    [SerializeField]
    UILabel needCoinLabel;

    [SerializeField]
    UIButton submitBtn;
	[SerializeField]
	UIButton backBtn;
    [SerializeField]
    UIButton gachaBtn;
    [SerializeField]
    UILabel descriptionLabel;
	[SerializeField]
    UILabel characterNameLabel;
    [SerializeField]
    UILabel totalCoinLabel;

    private GameObject tempSelected;
    private int atlasID;

    /// <summary>
    /// World corners 0 and 2 are opposite corners of the panel, so their midpoint is its center,
    /// converted to screen pixels for the ray.
    /// </summary>
    Vector3 scrollViewCenterPosition {
        get {
            Vector3[] v3 = uiPanel.worldCorners;
            Vector3  v3center = Vector3.Lerp(v3[0], v3[2], 0.5f);
            v3center = Camera.main.WorldToScreenPoint(v3center);
            return v3center;
        }
    }

    void Awake()
    {
        // The game state switches on Awake, before Start builds the list.
        SingletonMonoBehaviour<GameStateManager>.Instance.SwitchState(GameStates.State.CharacterSelect);
    }

    // Use this for initialization
    void Start () {
        Initialize();
	}
	
	// Update is called once per frame
	void Update () {
        RayCastToScrollView();
	}

    public void Refresh()
    {
        Transform parentTransform = uiGrid.transform;

        if (parentTransform.childCount > 0) {
            // The loop relies on NGUITools.Destroy detaching the child at once so childCount falls
            // each pass; Object.Destroy alone is deferred and would leave the count unchanged.
            while (parentTransform.childCount > 0) {
                NGUITools.Destroy(parentTransform.GetChild(0).gameObject);
            }
        }

        Initialize();
    }


    /// <summary>
    /// Maximum ray length in world units for the center hit test.
    /// </summary>
    private float distance = 100f;

    void RayCastToScrollView()
    {
        Ray ray = Camera.main.ScreenPointToRay(scrollViewCenterPosition);
        RaycastHit hit;
        hit = new RaycastHit();
        Debug.DrawRay(ray.origin, ray.direction * 20f, Color.red);

        if (Physics.Raycast(ray, out hit, distance)) {
            GameObject g = hit.collider.gameObject;
            
            // A hit on anything not tagged SelectingCharacter leaves the current selection and
            // tempSelected unchanged.
            if (g.tag != "SelectingCharacter") {
                return;
            }
                
            // Zoom, arrow and label work runs only when the hit object changes, so a still list
            // costs just one ray per frame.
            if (g != tempSelected) {
                if (tempSelected != null) {
                    tempSelected.GetComponent<SelectingCharacter>().ZoomOut();
                }

                SelectingCharacter c = g.GetComponent<SelectingCharacter>();

                c.ZoomIn();

                SwitchArrowObj(c);

                SelectSceneUpdate(c.characterInfo);
            }

            tempSelected = g.gameObject;
        }
    }

    void SwitchArrowObj(SelectingCharacter target)
    {
        // -1 marks that no released character has been seen yet, which works as a sentinel only
        // while sortIds are non-negative.
        int minReleasedSortId = -1;
        int maxReleasedSortId = -1;

        foreach (CharacterList c in PersonalData.commonResources.characterList) {
            if (c.releasedFlag == false) {
                continue;
            }

            if (minReleasedSortId < 0 || c.sortId < minReleasedSortId) {
                minReleasedSortId = c.sortId;
            }

            if (maxReleasedSortId < 0 || c.sortId > maxReleasedSortId) {
                maxReleasedSortId = c.sortId;
            }
        }

        // Example: released sortIds 0 to 4 hide prev at target 0 and next at target 4. Only the
        // min and max are compared, so a gap in ids does not hide an arrow.
        if (target.sortID - 1 < minReleasedSortId) {
            prevArrowSet.SetActive(false);
        } else {
            prevArrowSet.SetActive(true);
        }

        if (target.sortID + 1 > maxReleasedSortId) {
            nextArrowSet.SetActive(false);
        } else {
            nextArrowSet.SetActive(true);
        }
    }



    void SwitchSignBoardContents()
    {

        GameObject g = GameObject.Find("SignBoard");

        // Without a SignBoard object in the scene, the not-available set is shown even when a draw
        // is possible.
        if (!PersonalData.isAvailableDrawGacha || g == null) {
            unavailableCoinSet.SetActive(true);
            availableCoinSet.SetActive(false);

            // The count shown is the need minus coins owned, e.g. 100 needed and 70 owned gives
            // 30.
            needCoinLabel.text = string.Format("あと{0}こで\nころぱんGET!", PersonalData.needPantamaForDrawGacha - PersonalData.myOwnPantamaNums);
        } else {
            unavailableCoinSet.SetActive(false);
            availableCoinSet.SetActive(true);
        }
    }


    void Initialize()
    {
		totalCoinLabel.text = string.Format("{0}" ,PersonalData.myOwnPantamaNums);

		SwitchSignBoardContents();

        // Unreleased characters get no grid item, so the sortIds of shown items can have gaps.
        foreach (CharacterList c in PersonalData.commonResources.characterList) {
            if (c.releasedFlag == false) {
                continue;
            }

            GameObject g = NGUITools.AddChild(scrollView.gameObject, Resources.Load<GameObject>("CharacterSelect/Contents/CharacterObj"));
            g.GetComponent<SelectingCharacter>().Initialize(c);

            // Idle pauses any tween, so every item starts unzoomed.
            g.GetComponent<SelectingCharacter>().SetAnimation(BaseCharacterAnimation.AnimationType.Idle);
            g.GetComponent<SelectingCharacter>().SetSortId(c.sortId);
            g.gameObject.name = c.characterNamekey;
        }

        // The custom sort must be set before Reposition, which lays children out in SortBySortId
        // order.
        uiGrid.sorting = UIGrid.Sorting.Custom;
        uiGrid.onCustomSort = SortBySortId;
        uiGrid.animateSmoothly = false;
        uiGrid.Reposition();
		uiCenterOnChild.Recenter();
		uiPanel.Refresh();

        StartCoroutine(CenterOnCurrentSelected());
    }

    public static int SortBySortId(Transform a, Transform b)
    {
        return a.GetComponent<SelectingCharacter>().sortID.CompareTo(b.GetComponent<SelectingCharacter>().sortID);
    }

    // 現在選択されているセレクティングキャラクタを中央に持ってくる
    IEnumerator CenterOnCurrentSelected()
    {
        // 中央にしたいCenterChildがSetActiveされてからちゃんと位置が決まるようにするためにフレーム待つ
        yield return new WaitForEndOfFrame();
        int targetID = PersonalData.characterData.sortId;

        // If no shown item has the saved sortId, for example an unreleased one, nothing is
        // centered.
        SelectingCharacter target = System.Array.Find(uiScrollView.GetComponentsInChildren<SelectingCharacter>(), obj => obj.sortID == targetID);

        if (target != null) {
            uiCenterOnChild.CenterOn(target.transform);
        }
    }

    public void OnNext()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_click");

        // Reads whatever item the center helper last settled on, so centeredObject must already be
        // set.
        int currentID = uiCenterOnChild.centeredObject.GetComponent<SelectingCharacter>().sortID;

        // At the end of the list no item has currentID + 1, so nothing moves.
        SelectingCharacter next = System.Array.Find(uiScrollView.GetComponentsInChildren<SelectingCharacter>(), obj => obj.sortID == currentID + 1);
        if (next != null) {
            uiCenterOnChild.CenterOn(next.transform);
        }
    }

    public void OnPrev()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_click");

        int currentID = uiCenterOnChild.centeredObject.GetComponent<SelectingCharacter>().sortID;
        SelectingCharacter prev = System.Array.Find(uiScrollView.GetComponentsInChildren<SelectingCharacter>(), obj => obj.sortID == currentID - 1);
        if (prev != null) {
            uiCenterOnChild.CenterOn(prev.transform);
        }
    }

    void SelectSceneUpdate(CharacterList characterInfo)
    {
        // Unowned characters show their unlock condition and a hidden name and cannot be
        // submitted.
        if (characterInfo.IsOwned()) {
            submitBtn.isEnabled = true;
            descriptionLabel.text = characterInfo.description;
            characterNameLabel.text = characterInfo.characterName;
        } else {
            submitBtn.isEnabled = false;
            descriptionLabel.text = characterInfo.condition;
            characterNameLabel.text = "？？？";
        }
    }

    public void OnSubmit()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");

        // Saves characterInfo.id, which is separate from the sortId used for ordering.
        int id = uiCenterOnChild.centeredObject.GetComponent<SelectingCharacter>().characterInfo.id;
        PersonalData.Instance.CharacterSelect(id);
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
    }

    public void OnBack()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_cancel");
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadStageSelectScene();
    }

    public void OnClickDrawGacha()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        GachaController gachaController = FindObjectOfType<GachaController>();
        // The completion callback rebuilds the list so newly drawn characters and the new coin
        // total appear.
        gachaController.onCompleteDrawEvent = () => {
            Refresh();
        };
        gachaController.Check();
    }

    public void OnClickShop()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_submit");
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadShop();
    }
}
