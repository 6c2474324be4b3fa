/*
 * Initializes HOTween and plays a sequence that turns trans1 to 180 degrees about Y in half a
 * second, then to 360 degrees in another half second.
 */
using UnityEngine;
using Holoville.HOTween;

public class TestTween : MonoBehaviour {

    public Transform trans1;
    public Transform trans2;
    public Transform trans3;

	// Use this for initialization
	void Start () 
    {
        HOTween.Init(true, true, true);

        // Loops(-1) makes the sequence repeat indefinitely.
        Sequence seq = new Sequence(new SequenceParms().Loops(-1));
        seq.Append(HOTween.To(trans1, 0.5f, new TweenParms().Prop("rotation", Quaternion.Euler(0.0f, 180.0f, 0.0f))
                                .Ease(EaseType.Linear)));
        seq.Append(HOTween.To(trans1, 0.5f, new TweenParms().Prop("rotation", Quaternion.Euler(0.0f, 360.0f, 0.0f))
                                .Ease(EaseType.Linear)));
        seq.Play();

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
