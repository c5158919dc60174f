/*
 * Destroys its object after time seconds and, for the last flashduration seconds, blinks its
 * Renderer by toggling it every flashspeed seconds; with the defaults, blinking starts at 1 s and
 * toggles every 0.05 s until removal at 10 s.
 */
using UnityEngine;
using System.Collections;

public class timeout : MonoBehaviour
{

	public float time = 10f;
	public float flashduration = 9f;
	public float flashspeed = 0.05f;

	private Renderer ren;

	void Start ()
	{
		ren = GetComponent<Renderer>();

		StartCoroutine (destroyme());
		StartCoroutine (flash());
	}

	IEnumerator flash()
	{
		yield return new WaitForSeconds(time - flashduration);
		StartCoroutine(flasher());
	}

	IEnumerator flasher()
	{
		yield return new WaitForSeconds(flashspeed);
		ren.enabled = !ren.enabled;
		StartCoroutine(flasher());
	}

	IEnumerator destroyme()
	{
		yield return new WaitForSeconds(time);
		Destroy(this.gameObject);
	}
}
