/*
 * Shows the earned pantama count and hides itself on the first frame with any touch or a left
 * mouse press.
 */
using UnityEngine;
using UnityEngine.UI;

public class pantamaGetAnimation : MonoBehaviour {

    [SerializeField] private Text pantamaCountText;

    private Animator animator;

    void Awake () {
        animator = GetComponent<Animator> ();
    }

	// Use this for initialization
	void Start () {
	
	} 

    /// <summary>
    /// Any active touch counts, not only one that has just begun.
    /// </summary>
    void Update () {
        if (Input.touchCount > 0 || Input.GetMouseButtonDown (0)) {
            AnimationEnd ();
        }
    }

    public void SetCount (int pantamCount) {
        pantamaCountText.text = pantamCount.ToString ();
    }

    public void AnimationEnd () {
        gameObject.SetActive (false);
    }
}
