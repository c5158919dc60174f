using UnityEngine;

public class sinerotate_y : MonoBehaviour
{

	public float speed = 1f;
	public float strength = 1f;

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rotates about y by a sine step each frame, with no deltaTime scaling.
		float sine_step = Mathf.Sin(Time.fixedTime * speed) * strength;
		transform.Rotate (0f,sine_step,0f);
	}
}
