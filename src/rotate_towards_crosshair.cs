using UnityEngine;

public class rotate_towards_crosshair : MonoBehaviour
{

	public Transform target;

	// Use this for initialization
	void Start()
	{
		// An object tagged pointer must exist at Start, or reading its transform throws.
		target = GameObject.FindWithTag("pointer").transform;
	}

	// Update is called once per frame
	void Update()
	{
		Quaternion rotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
		transform.rotation = rotation;
	}
}
