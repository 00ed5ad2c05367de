using UnityEngine;

public class StageClearAnimationController : MonoBehaviour {

    [SerializeField] private GameObject resultStarAnimation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts the star result animation once the clear animation ends, from an animation event.
    /// </summary>
    public void OnEndAnimation () {
        resultStarAnimation.SetActive(true);
    }
}
