/*
 * Pulses _AlphaPower on this renderer's material between minPower and maxPower. Awake starts an
 * endless linear yoyo tween of CurPower, and each tween update copies CurPower into the material.
 * Enabling the object resumes that tween and disabling it pauses it.
 */
using UnityEngine;
using Holoville.HOTween;

public class BaohudunBreath : MonoBehaviour 
{
    public float minPower = 1.5f;
    public float maxPower = 3.5f;
    public float CurPower { get; set; }

    private Material mat_;
    IHOTweenComponent breathTweener_;

	private void OnEnable ()
	{
        if (breathTweener_ != null)
        {
            breathTweener_.Play();
        }
	}

    private void Awake()
    {
        mat_ = this.GetComponent<Renderer>().material;
        CurPower = minPower;
        if (mat_ != null)
        {
            mat_.SetFloat("_AlphaPower", CurPower);
        }

        // HOTween locates the property by the string "CurPower", so renaming the property breaks
        // the tween.
        breathTweener_ = HOTween.To(this, 0.6f, new TweenParms().Prop("CurPower", maxPower)
            .OnUpdate(OnUpdateInnerColorPower).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
	}

    private void OnDisable()
    {
        if (breathTweener_ != null)
        {
            breathTweener_.Pause();
        }
    }

    void OnUpdateInnerColorPower()
    {
        if (mat_ != null)
        {
            mat_.SetFloat("_AlphaPower", CurPower);
        }
    }
}
