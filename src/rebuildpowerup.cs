/*
 * On start, if no object is tagged citydead, asks GM to roll another powerup and removes itself.
 */
using UnityEngine;

public class rebuildpowerup : MonoBehaviour
{

	private GameObject[] deadcities;
	void Start ()
	{

		deadcities = GameObject.FindGameObjectsWithTag("citydead");

		if (deadcities.Length == 0)
		{
			GM.instance.rollpowerup();
			destroyMe();
		}
	}

	private void destroyMe()
	{
		Destroy(gameObject);
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
	}
}
