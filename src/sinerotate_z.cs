using UnityEngine;

public class sinerotate_z : MonoBehaviour
{


	public float speed = 1f;
	public float strength = 1f;

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rotates about z each frame, so the swing depends on frame rate.
		float sine_step = Mathf.Sin(Time.fixedTime * speed) * strength;
		transform.Rotate (0f,0f,sine_step);
	}
}
