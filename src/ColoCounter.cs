/*
 * Shows the collected count and hides star icons once the count passes their borders.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoCounter : MonoBehaviour {

    public Text countLabel;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    //ColoPan取得数ボーダー
    public int star2Border;
    public int star3Border;

    //星ゲージ用イメージ
    public UnityEngine.UI.Image star3Gauge;
    public UnityEngine.UI.Image star2Gauge;


    public void Initialize() {
        countLabel.text = "0";
        star3.SetActive(true);
        star2.SetActive(true);
    }

    /// <summary>
    /// Stars are only ever hidden here, and Initialize shows them again. Example: with star3Border
    /// 3 and star2Border 5, a count of 4 hides star3, and 6 hides both.
    /// </summary>
    public void UpdateCount(int coloCount) {
        countLabel.text = coloCount.ToString();

        //星の残数ゲージ幅
        int starGauge = star2Border - star3Border;

        //星3判定
        if(coloCount > star3Border) {
            star3.SetActive(false);
        }

        //星2判定
        if (coloCount > star2Border) {

            star2.SetActive(false);

        }


    }

}
