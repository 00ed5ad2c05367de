/*
 * Gives scroll-view screens cached access to the NGUI components on one scrollView object: the
 * scroll view, grid, center-on-child helper and panel. Each getter looks its component up on first
 * use and reuses the result, so scrollView must be assigned before any getter is read. Start and
 * Update do nothing.
 */
using UnityEngine;

public class BaseScrollView : MonoBehaviour
{
    public GameObject scrollView;
    
    private UIScrollView _uiScrollView;
    public UIScrollView uiScrollView {
        get {
            if (_uiScrollView == null) {
                _uiScrollView = scrollView.GetComponent<UIScrollView>();
            } return _uiScrollView;
        }
    }

  
    private UIGrid _uiGrid;
    public UIGrid uiGrid {
        get {
            if (_uiGrid == null) {
                _uiGrid = scrollView.GetComponent<UIGrid>();
            } return _uiGrid;
        }
    }

	private UICenterOnChild _uiCenterOnChild;
    public UICenterOnChild uiCenterOnChild {
        get {
            if (_uiCenterOnChild == null) {
                _uiCenterOnChild = scrollView.GetComponent<UICenterOnChild>();
            } return _uiCenterOnChild;
        }
    }


	private UIPanel _panel;
	public UIPanel uiPanel {
		get {
			if (_panel == null) {
				_panel = scrollView.GetComponent<UIPanel>();
			} return _panel;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
