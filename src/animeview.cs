/*
 * Shows the stage clear star result. SetStar hides the star and effect boxes beyond the earned
 * count, and Start begins staggered playback of the three star-in animators. StageClearManager
 * calls SetStar in OpenClearModal and activates this object later, in OnStageClearAnimationEnd.
 * OnEndAnimation hands the earned pantama from ClearData to
 * StageClearManager.PlayPantamaGetAnimation.
 */
using UnityEngine;
using System.Collections;

public class animeview : MonoBehaviour {

    [SerializeField] private GameObject star1Box;
    [SerializeField] private GameObject star2Box;
    [SerializeField] private GameObject star3Box;
    [SerializeField] private GameObject ef1Box;
    [SerializeField] private GameObject ef2Box;
    [SerializeField] private GameObject ef3Box;

    private Animator _anime;
    private Animator _starIn1;
    private Animator _starIn2;
    private Animator _starIn3;  

	// Use this for initialization
	void Start () {

        _anime = gameObject.GetComponent<Animator>();
        // Each star-in Animator is found by its path under the matching effect box.
        _starIn1 = transform.Find("ef1Box/ef_starIn").GetComponent<Animator>();
        _starIn2 = transform.Find("ef2Box/ef_starIn").GetComponent<Animator>();
        _starIn3 = transform.Find("ef3Box/ef_starIn").GetComponent<Animator>();
        StartCoroutine ("result");
	}

    IEnumerator result() {
        _anime.speed = 0.0f;
        _starIn1.speed = 0.0f;
        _starIn2.speed = 0.0f;
        _starIn3.speed = 0.0f;
        _anime.speed = 1.0f;
        _starIn1.speed = 1.0f;
        Debug.Log("1");
        // Star two starts 0.4 seconds after star one, and star three starts 0.8 seconds after it.
        yield return new WaitForSeconds(0.4f);
        _starIn2.speed = 1.0f;
        Debug.Log("2");
        yield return new WaitForSeconds(0.4f);
        _starIn3.speed = 1.0f;
        Debug.Log("3");
    }

    public void SetStar (int starCount) {
        switch (starCount) {
            case 1:
                star2Box.SetActive (false);
                ef2Box.SetActive (false);
                star3Box.SetActive (false);
                ef3Box.SetActive (false);
                break;
            case 2:
                star3Box.SetActive (false);
                ef3Box.SetActive (false);
                break;
            case 3:
                break;
            // Any count outside 1 to 3, including 0, hides all three stars and their effects.
            default:
                star1Box.SetActive (false);
                ef1Box.SetActive (false);
                star2Box.SetActive (false);
                ef2Box.SetActive (false);
                star3Box.SetActive (false);
                ef3Box.SetActive (false);
                break;
        }
    }

    public void OnEndAnimation () {
        StageClearManager.Instance.PlayPantamaGetAnimation (ClearData.instance.Pantama);
    }
}
