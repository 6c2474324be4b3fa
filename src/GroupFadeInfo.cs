/*
 * Serializable record of one group's volume fade target, step and callback.
 */
using UnityEngine;
using System;

[Serializable]
public class GroupFadeInfo {
	public string NameOfGroup;
	public float TargetVolume;
	public float VolumeStep;
	public Action completionAction;
	public bool IsActive = true;
}
