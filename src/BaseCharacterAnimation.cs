/*
 * Gives a character object two animation states driven by iTween: Bound loops a ping-pong scale
 * toward 1.1 by 0.94 over half a second, and Idle pauses it. The Animator is looked up on first
 * use and cached. The first Bound creates the tween; later Bound calls resume that paused tween
 * instead of adding another.
 */
using UnityEngine;

public class BaseCharacterAnimation : MonoBehaviour
{
    private Animator _ownAnimator;
    public Animator ownAnimator
    {
        get
        {
            if (_ownAnimator == null) {
                _ownAnimator = this.GetComponent<Animator>();
            }
            return _ownAnimator; 
        }
    }
    
    public enum AnimationType
    {
        Idle,
        Bound
    }

	// Use this for initialization
	protected void Start () {
	}
	
	// Update is called once per frame
	protected void Update () {
	}

    public void SetAnimation(BaseCharacterAnimation.AnimationType type)
    {
        switch (type)
        {
            case BaseCharacterAnimation.AnimationType.Idle:
                StopBound();
                break;

            case BaseCharacterAnimation.AnimationType.Bound:
                TweenBound();
                break;
        }

    }

    private void TweenBound()
    {
        // An existing iTween component means the loop was already created, so resuming it avoids
        // stacking a second scale tween.
        iTween tween = GetComponent<iTween>();
        if (tween != null) {
            iTween.Resume(this.gameObject);
            return;
        }

        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", 1.1f, 
            "y", 0.94f, 
            "time", 0.5f, 
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.linear
            ));
    }

    private void StopBound()
    {
        // Idle only pauses; no scale reset happens here.
        iTween.Pause(this.gameObject);
    }
}
