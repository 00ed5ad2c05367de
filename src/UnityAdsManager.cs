/*
 * Initializes Unity Ads at start and wraps the readiness, show and showing-state checks.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : SingletonMonoBehaviour<UnityAdsManager> {
    const string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";	// Unity Ads Game ID
	
	bool isTestMode =false;

    [SerializeField] private int showPercentage = 100;

    void Start () {
		Advertisement.Initialize(UNITY_ADS_GAME_ID, isTestMode);
    }

    void Update () {
    }

    public bool IsReady () {
        // Random.Range(1, 101) yields 1 to 100, so a showPercentage of 30 passes about 30% of
        // ready checks and 100 passes all of them.
        return Advertisement.isReady () && !(Random.Range(1, 101) > showPercentage);
    }

    public void Show() {
        if(Advertisement.isReady()) {
            Advertisement.Show();
        }
    }

    public bool IsShowing () {
        return Advertisement.isShowing;
    }
}
