/*
 * Fades a full-screen Image between clear and black using HOTween linear tweens over fadeTime
 * seconds, and raises an event when each fade finishes. Listeners are optional, since both
 * callbacks check for subscribers first.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class ScreenFadeController : MonoBehaviour {

    public Image screenMaskPanel;
    public float fadeTime;

    public delegate void OnScreenFadeFinished();
    public event OnScreenFadeFinished onScreenFadeOutFinished;
    public event OnScreenFadeFinished onScreenFadeInFinished;

    private IHOTweenComponent fadeOutTweener_;
    private IHOTweenComponent fadeInTweener_;

	// Use this for initialization
	void Start () {
	    
	}

    public void FadeOutScreen()
    {
        fadeOutTweener_ = HOTween.To(screenMaskPanel, fadeTime, new TweenParms().Prop("color", Color.black)
            .Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(OnFadeOutFinished)));
    }

    public void FadeInScreen()
    {
        fadeInTweener_ = HOTween.To(screenMaskPanel, fadeTime, new TweenParms().Prop("color", Color.clear)
            .Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(OnFadeInFinished)));
    }

    public void FadeOutInScreen()
    {
        // The mask is reset to clear first so the fade-out starts from a transparent screen.
        SetScreenMask();
        FadeOutScreen();
        FadeInScreen();
        // Both tweens are appended to one Sequence in out-then-in order, and each still fires its
        // own finished event.
        Sequence s = new Sequence();
        s.Append(fadeOutTweener_);
        s.Append(fadeInTweener_);
        s.Play();
    }

    public void SetScreenMask()
    {
        screenMaskPanel.color = Color.clear;
    }

    void OnFadeOutFinished()
    {
        if (onScreenFadeOutFinished != null)
        {
            onScreenFadeOutFinished();
        }
    }

    void OnFadeInFinished()
    {
        if (onScreenFadeInFinished != null)
        {
            onScreenFadeInFinished();
        }
    }
}
