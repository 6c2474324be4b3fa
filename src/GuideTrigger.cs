/*
 * When the player enters, passes this trigger's RunType to GuideManager's SetTriggerGuide. Each
 * placed trigger can ask for one guide direction, and None is a valid setting.
 */
using UnityEngine;

using PathologicalGames;


public class GuideTrigger : MonoBehaviour 
{
	public enum GuideRunType
	{	
		None,
		Up,
		Down,	
		Left,
		Right,
	}
	public GuideRunType RunType = GuideRunType.Up;
	
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}
		
		GuideManager.Instase().SetTriggerGuide(RunType);
	}
	
}
