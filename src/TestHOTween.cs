/*
 * Tweens target's localPosition along a closed linear path between x = 5 and x = -5, taking 2
 * seconds per loop and looping endlessly.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TestHOTween : MonoBehaviour {

    public Transform target;

	// Use this for initialization
	void Start () 
    {
        var path = new Vector3[] { new Vector3(5, 0, 0), new Vector3(-5, 0, 0) };
        HOTween.To(target, 2, new TweenParms().Prop("localPosition", new PlugVector3Path(path, PathType.Linear).ClosePath()).Ease(EaseType.Linear) .Loops(-1));
    }
	
}
