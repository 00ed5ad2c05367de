/*
 * Shows a three-two-one countdown for the remaining clear time and beeps on each step down.
 * UpdateCountView maps the remaining seconds to a bucket and its digit object, and TryPlaySE
 * compares that bucket with the previous call's.
 */
using UnityEngine;

public class ClearTimeCounter : MonoBehaviour {

    /// <summary>
    /// Starting above every real bucket makes the first visible bucket count as a decrease.
    /// </summary>
    private const int DEFAULT_CURRENT_COUNT = 10000;
    public GameObject count1;
    public GameObject count2;
    public GameObject count3;
    private int currentCount = DEFAULT_CURRENT_COUNT;

    public void UpdateCountView(float clearTimeCount) {
        // Activation plays the beep, so the first call can beep twice if it also lands in a lower
        // bucket.
        if(!gameObject.activeInHierarchy) {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("UIBeepDoubleQuickDeepMuffled");
            gameObject.SetActive(true);
        }
        int count = DEFAULT_CURRENT_COUNT;
        // Under 1 s shows count1, under 2 s count2 and under 3 s count3. Zero or below gives 0
        // with all hidden, and 3 s or more gives the default with all hidden. Example: 2.4 s gives
        // bucket 3, then 1.7 s gives 2 and a beep.
        if(clearTimeCount <= 0) {
            count = 0;
            count3.SetActive(false);
            count2.SetActive(false);
            count1.SetActive(false);
        } else if(clearTimeCount < 1) {
            count = 1;
            count3.SetActive(false);
            count2.SetActive(false);
            count1.SetActive(true);
        } else if(clearTimeCount < 2) {
            count = 2;
            count3.SetActive(false);
            count2.SetActive(true);
            count1.SetActive(false);
        } else if(clearTimeCount < 3) {
            count = 3;
            count3.SetActive(true);
            count2.SetActive(false);
            count1.SetActive(false);
        } else {
            count = DEFAULT_CURRENT_COUNT;
            count3.SetActive(false);
            count2.SetActive(false);
            count1.SetActive(false);
        }
        TryPlaySE(currentCount, count);
        currentCount = count;
    }

    private void TryPlaySE(int before, int after) {
        if(after < 0) return;
        if(after < before) {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("UIBeepDoubleQuickDeepMuffled");
        }
    }

    /// <summary>
    /// currentCount is kept, so a later reshow in the same bucket plays only the activation beep.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
    }
}
