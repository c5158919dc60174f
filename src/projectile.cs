/*
 * Drives a projectile toward a target and resolves its collision. Start takes thrust and variance
 * from GM unless bypassGMthrust is set, then either randomizes thrust and picks a random object
 * tagged city, or, for a chain point, copies thrust and target from the parent chainpoint
 * component. Linear projectiles move by translation in Update, while others are pushed by physics
 * force in FixedUpdate. OnCollisionEnter checks tags in sequence, and the isAlive flag lets only
 * the first matching case act.
 */
using UnityEngine;


public class projectile : MonoBehaviour

{	public bool linear = true;
	public bool chainpoint;

	public float thrust = 1f;
	public float variance = 0.5f;

	public Vector3 target;
	public Rigidbody rb;

	public GameObject explosion;
	public GameObject citydeadprefab;

	public GameObject PreviewPrefab;
	private GameObject mypreview;
	
	public bool preview;

	public bool bypassGMthrust;

	bool isAlive = true;

	private GameObject[] possibletargets;
	void Start ()
	{

		if (!bypassGMthrust)
		{
			thrust = GM.instance.thrust;
			variance = GM.instance.variance;
		}

		
			if (chainpoint == false)
			{
				// With thrust 1 and variance 0.5 the speed falls between 0.5 and 1.5.
				thrust = Random.Range (thrust - variance, thrust + variance);
				possibletargets = GameObject.FindGameObjectsWithTag ("city");
				target = possibletargets [Random.Range (0, possibletargets.Length)].transform.position;
			}
			else

			{
				thrust = GetComponentInParent<chainpoint> ().thrust;
				target = GetComponentInParent<chainpoint> ().target;

			}


	    
			if (preview)
		{
				// The preview is offset 0.8 units along world z and parented so it moves with the
				// projectile.
				mypreview = Instantiate (PreviewPrefab, transform.position + new Vector3(0,0,0.8f), Quaternion.identity);
				mypreview.transform.parent = transform;
				GM.instance.Rebuild();
		}
		
			transform.LookAt (target);
			rb = GetComponent < Rigidbody> ();
	}

	

	private void FixedUpdate ()
	{
		{
			if (!linear)
			{
				transform.LookAt (target);
				rb.AddRelativeForce (Vector3.forward * thrust);
			}
		}
	}

	private void Update()
	{
		if (linear)
		{
			transform.LookAt (target);
			transform.Translate (Vector3.forward * thrust * Time.deltaTime);
		}
	}
	

	
	private void destroyMe()
	{
		Destroy(gameObject);
		// Destroy is deferred to the end of the frame, so the transform's children can still be
		// walked here.
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
	}

	void OnCollisionEnter (Collision other)
	{

		// Hits on spawn or attacker objects are ignored and leave the projectile alive.
		if (isAlive && other.gameObject.tag == "spawn")
		{
			return;

		}
		if (isAlive && other.gameObject.tag == "attacker")
			return;

		if (isAlive && other.gameObject.tag == "ground")
		{
			isAlive = false;
			destroyMe ();
		}
		if (isAlive && other.gameObject.tag == "citydead")
		{
			isAlive = false;
			destroyMe ();
		}
		if (isAlive && other.gameObject.tag == "city")
		{
			isAlive = false;
			GM.instance.CityDown();
			Instantiate (citydeadprefab, other.transform.position, other.transform.rotation);
			Destroy (other.gameObject);
			destroyMe ();
		}
		
		if (isAlive && other.gameObject.tag == "shield")
		{
			isAlive = false;
			Destroy (other.gameObject);
			destroyMe ();
		}
		
		
		if (isAlive && other.gameObject.tag == "explode")
		{
			isAlive = false;
			int thisMissileID = other.gameObject.GetComponent<explode>().missileID;
			int thisChainCount = other.gameObject.GetComponent<explode>().chainCount;

			GameObject expro = Instantiate(explosion, transform.position, Quaternion.identity);

			GM.instance.Bang ();
			// Bang runs chainCount + 1 times: a chain count of 2 gives three calls, and the new
			// explosion carries a count of 3.
			if (thisChainCount > 0)
			{
				for (int i = 0; i < thisChainCount; i++)
				{
					GM.instance.Bang();
				}
			}
			
			expro.GetComponent<explode>().missileID= thisMissileID;
			expro.GetComponent<explode>().chainCount= thisChainCount+1;
			// Only preview projectiles on level 0 change the spawn settings once the score reaches
			// 300, and they advance the level at 500.
			if (preview && GM.instance.score >= 300 && GM.instance.level == 0)
			{
				GM.instance.spawnmaxlimit = 2;
				GM.instance.spawnamount = 2;
			}

			if (preview && GM.instance.score >=500 && GM.instance.level == 0) //skip onwards
			{
				GM.instance.NextLevel();
			}
			destroyMe ();
		}

		// Any other tag that leaves the projectile alive ends in a plain explosion.
		if (isAlive)
		{
			isAlive = false;
			Instantiate(explosion, transform.position, Quaternion.identity);
			destroyMe ();
		}
	}


}
