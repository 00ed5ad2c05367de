/*
 * Gates touch input on two flags, canvas interactivity and loading-effect completion, which
 * isTouchEnable reports together. SwitchLoadingEffect(true) puts a loading view on a new NGUI
 * panel above the enabled panels and turns canvas input off. SwitchLoadingEffect(false) destroys
 * that panel and turns input back on through SwitchCanvasActive.
 */
using UnityEngine;

public class TouchController : SingletonMonoBehaviour<TouchController> {

	// Use this for initialization
    private UIRoot _uiRoot;
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    bool isCanvasInteractable = true;
    bool isFinishedLoadEffect = true;

    public string LoadingEffectLayerName = "LoadingEffectLayer";

    /// <summary>
    /// Found once with FindObjectOfType and cached, and looked up again only when the cached
    /// reference is null or destroyed.
    /// </summary>
    private UIRoot uiRoot {
        get {
            if (_uiRoot == null) {
                _uiRoot = FindObjectOfType<UIRoot>();
            }
            return _uiRoot;
        }
    }

    public bool isTouchEnable {
        get {
            return isCanvasInteractable && isFinishedLoadEffect;
        }
    }

    public void Switch (bool isActive) {
    }

    public void SwitchLoadingEffect (bool isActive) {
        // 消す時
        if (!isActive) {
            var layer = GameObject.Find(LoadingEffectLayerName);
            if (layer != null) {
                NGUITools.Destroy(layer.gameObject);
            }
            SwitchCanvasActive (true);
            isFinishedLoadEffect = true;
            return;
        }
        // 優先レイヤーの選択
        var activePanels = System.Array.FindAll(uiRoot.gameObject.GetComponentsInChildren<UIPanel>(), (UIPanel obj) => { return obj.enabled; });
        int maxDepth = 0;
        foreach (var obj in activePanels) {
            maxDepth = Mathf.Max(maxDepth, obj.depth);
        }

        // ローディングエフェクト用にレイヤー作成
        var newLayer = NGUITools.AddChild<UIPanel>(uiRoot.gameObject).gameObject;
        newLayer.name = LoadingEffectLayerName;
        // The depth is shifted by the highest enabled panel depth plus 10, so panels at depths 2
        // and 7 give a shift of 17.
        NGUITools.AdjustDepth(newLayer, maxDepth + 10);

        var loadingView = NGUITools.AddChild(newLayer, Resources.Load<GameObject>("Prefabs/View/Loading/LoadingView"));

        SwitchCanvasActive (!isActive);
        isFinishedLoadEffect = !isActive;
    }

    public void SwitchCanvasActive (bool isActive) {
        // Turning input back on is refused while any modal is active, which leaves the
        // CanvasGroups and isCanvasInteractable unchanged; canvases without a CanvasGroup are
        // skipped.
        if (isActive && SingletonMonoBehaviour<ModalManager>.Instance.isAnyActive) {
            return;
        }
        var canvases = FindObjectsOfType<Canvas>();
        // Canvas CanvasGroupのCalの移し変え
        foreach (var obj in canvases) {
            var canvasGroup = obj.GetComponent<CanvasGroup>();
            if (canvasGroup != null) {
                canvasGroup.interactable = isActive;
            }
        }
        isCanvasInteractable = isActive;
    }
}
