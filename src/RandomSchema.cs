/*
 * On OnSpawned, activates one random child and deactivates the rest; an object with no children is
 * left unchanged.
 */
using UnityEngine;

public class RandomSchema : MonoBehaviour {	
	Transform selfTrans_;
	void Awake() {
		this.selfTrans_ = this.transform;
	}
	
	void OnSpawned()
	{
		int childCount = this.selfTrans_.childCount;
		if(childCount > 0)
		{
			// Integer Range excludes its maximum, so 3 children give an index of 0, 1 or 2.
			int index = Random.Range(0, childCount);
			for(int i = 0; i < childCount; ++i)
			{
				if(i == index)
				{
					this.selfTrans_.GetChild(i).gameObject.SetActive(true);
				}else
				{
					this.selfTrans_.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
}
