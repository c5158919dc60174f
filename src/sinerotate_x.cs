using UnityEngine;

public class sinerotate_x : MonoBehaviour
{

	public float speed = 1f;
	public float strength = 1f;

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The sine term is applied as degrees per frame, so the total swing grows with frame rate.
		float sine_step = Mathf.Sin(Time.fixedTime * speed) * strength;
		transform.Rotate (sine_step,0f,0f);
	}
}
