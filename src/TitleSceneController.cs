/*
 * On start, calls FelloPushManager.UpdateRemindLogin and shows the title interstitial when
 * playData allows it. Then a black Fader fade runs, and its callback adds the TitleView prefab
 * from Resources under TitleViewLayer and runs a second fade the other way.
 */
using UnityEngine;

public class TitleSceneController : SingletonMonoBehaviour<TitleSceneController> {

    public GameObject TitleViewLayer;
    private GameObject TitleView;

    [SerializeField] private ColopanZucksAdInterstitial zucksInterstitial;

    public float _fadeTime = 0.3f;

    // Update is called once per frame
    void Update () {
    }

    void Start () {
        SingletonMonoBehaviour<FelloPushManager>.Instance.UpdateRemindLogin();
        if (PersonalData.playData.ShowStartupInterstitial()) {
            zucksInterstitial.Show("YOUR_ZUCKS_FRAME_ID_TITLE", "ColopanZucksAdInterstitial");
        }
        TitleViewTransition ();
    }

    public void TitleViewTransition () {
        SingletonMonoBehaviour<Fader>.Instance.Fade(false, Color.black, _fadeTime, 0, () => {
            TitleView = NGUITools.AddChild (TitleViewLayer, Resources.Load<GameObject>("Prefabs/View/Title/TitleView"));
            SingletonMonoBehaviour<Fader>.Instance.Fade(true, Color.black, _fadeTime, 0, () => {
            });
        });
    }
}
