/*
 * Finds jinbi's position and rotation relative to this transform, then converts them back to world
 * space to place a new empty GameObject. That object therefore ends up at jinbi's own world
 * position and rotation.
 */
using UnityEngine;

public class TestRelativePosition : MonoBehaviour 
{

    public Transform parent;
    public Transform jinbi;

	void Awake () 
    {
        Debug.Log("Awake is called!");
	}

	// Use this for initialization
	void Start () 
    {
        Vector3 pos = transform.InverseTransformPoint(jinbi.position);

        Quaternion rot = (Quaternion.Inverse(transform.rotation) * jinbi.rotation);

        GameObject pArm = new GameObject();
        pArm.transform.position = transform.TransformPoint(pos);
        pArm.transform.rotation = transform.rotation * rot;

    }
	
	// Update is called once per frame
	void Update () {

	}
}
