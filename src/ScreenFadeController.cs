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
        HOTween.To(screenMaskPanel, fadeTime, new TweenParms().Prop("alpha", 1f)
            .Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(OnFadeOutFinished)));
    }

    public void FadeInScreen()
    {
    }

    public void FadeOutInScreen()
    {
    }

    public void SetScreenMask()
    {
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
