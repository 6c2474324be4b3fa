/*
 * Hides every child of this object the first time a collider tagged "BigBall" enters its trigger,
 * and shows them again in OnDespawned so a pooled instance comes back intact; isExplode_ keeps
 * each step from repeating.
 */
using UnityEngine;

public class ObstacleObject : MonoBehaviour 
{
    Transform _tra;

    bool isExplode_ = false;

	// Use this for initialization
    void Start()
    {
        _tra = this.transform;
    }

    void OnDespawned()
    {
        if (isExplode_)
        {
            for (int i = 0; i < _tra.childCount; i++)
            {
                _tra.GetChild(i).gameObject.SetActive(true);
            }

            isExplode_ = false;
        }

    }

    void Explode()
    {
        if (!isExplode_)
        {

            for (int i = 0; i < _tra.childCount; i++)
            {
                _tra.GetChild(i).gameObject.SetActive(false);
            }
            isExplode_ = true;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("BigBall"))
        {
            Explode();
        }

    }
}
