/*
 * Turns the base layer's animator state paths into hash numbers once, when the class first loads.
 * Code that reads the current state can then compare plain ints with AnimatorStateInfo instead of
 * hashing strings every frame.
 */
using UnityEngine;

/// <summary>
/// 动画状态名哈希 (full path, as AnimatorStateInfo.nameHash reports it)
/// </summary>
public static class NameHashUtil {
	/// <summary>
	/// A hash matches only if the layer name and state name in the Animator Controller are spelled
	/// exactly as written here, so renaming a state there quietly stops the match.
	/// </summary>
	public static readonly int idleHash = Animator.StringToHash("Base Layer.Idle");
	public static readonly int jumpHash = Animator.StringToHash("Base Layer.Jump");
	public static readonly int slideHash = Animator.StringToHash("Base Layer.Slide");
	public static readonly int stunHash = Animator.StringToHash("Base Layer.Stun");
	public static readonly int turnLeftHash = Animator.StringToHash("Base Layer.TurnLeft");
	public static readonly int turnRightHash = Animator.StringToHash("Base Layer.TurnRight");
	public static readonly int turnLeftHashFly = Animator.StringToHash("Base Layer.TurnLeftFly");
	public static readonly int turnRightHashFly = Animator.StringToHash("Base Layer.TurnRightFly");
	public static readonly int bigJumpStartHash = Animator.StringToHash("Base Layer.BigJumpStart");
	public static readonly int climbStartHash = Animator.StringToHash("Base Layer.ClimbStart");
	public static readonly int huaSuoHash = Animator.StringToHash("Base Layer.HuaSuo");
}
