using UnityEngine;

/// <summary>
/// Player shot. It flies toward the pointer's position at launch, or toward an attacker when it
/// homes, then explodes there.
/// </summary>
public class player_projectile : MonoBehaviour
{
    //has any value but to ignore value
    public bool passInfo = true;
    //for missiles where speed is set in public not derived from gm static
    public bool BypassGmThrust = false;
    public float thrust = 10f, alignSpeed = 10;
    public bool Homer;
    private bool isAlive = true;
    public int rebound;
    public Transform pointer;
    public Rigidbody rb;
    public GameObject explosion;
    private GameObject[] possibletargets;
    public Vector3 target;
    private float prevtdistance = 10000;

    //missile identification used to filter game objects given by the physics calculation
    //from neigherly missiles
    public int missileID;

    private Vector3 startpoint;
    private float journeyLength;
    private float currentdistance;
    private GameObject[] attackers;
    private Vector3 targetLastPos;
    private GameObject nearestattacker;

    void Start()
    {
        if (!BypassGmThrust)
        {
            thrust = GM.instance.PlayerMissileSpeed;
        }
        pointer = GameObject.Find("mouse3Dpointer").transform;
        startpoint = this.gameObject.transform.position;
        // The target is fixed at launch unless the shot homes.
        target = pointer.position;
        targetLastPos = target;
        //calculate distance (journey length)
        journeyLength = Vector3.Distance(startpoint, target);
        transform.LookAt(target);
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (Homer)
        {
            target = HomerTarget();
        }

        // The previous target position is used to lead a moving target. On the first frame it is
        // the launch target.
        Vector3 correctPredictedTrajectoryTargetVector = F3DPredictTrajectory.Predict(transform.position, target, targetLastPos, thrust);
        targetLastPos = target;
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(correctPredictedTrajectoryTargetVector - transform.position), Time.deltaTime * alignSpeed);

        transform.position += transform.forward * Time.deltaTime * thrust;

        //  check if we are close to the target or passed the target
        currentdistance = Vector3.Distance(gameObject.transform.position, target);
        // Explodes when the shot overshoots, meaning the distance grew by more than 0.1 since the
        // last frame, or when it is within 1% of its launch distance. For a 20-unit shot that is
        // 0.2 units.
        if (prevtdistance < currentdistance - 0.1f || (currentdistance <= journeyLength / 100f && isAlive))
        {
            isAlive = false;
            //  we reached destination
            //  destroy the magic
            //  instantiate explosion prefab
            GameObject boom = Instantiate(explosion, target, Quaternion.identity);
            
            if (passInfo)
            {
                boom.GetComponent<explode>().missileID = missileID;
                // A chain count of 0 starts a fresh chain for this shot's explosion.
                boom.GetComponent<explode>().chainCount = 0;
            }
            Destroy(this.gameObject);
        }
        prevtdistance = currentdistance;
    }

    Vector3 HomerTarget()
    {
        attackers = GameObject.FindGameObjectsWithTag("attacker");
        if (attackers != null && attackers.Length != 0)
        {
            // A lock is chosen once and kept until that attacker is destroyed.
            if (nearestattacker == null)
            {
                // LockDist is compared with a squared distance, so 6.5 locks within about 2.55
                // units of the pointer.
                float nearest = GM.instance.LockDist;

                foreach (GameObject go in attackers)
                {
                    //get the closest target to the board pointer
                    float d = (go.transform.position - pointer.position).sqrMagnitude;
                    //choose closest target
                    if (nearest > d)
                    {
                        nearest = d;

                        nearestattacker = go;
                    }
                }
            }

            if (nearestattacker != null)
            {
                return nearestattacker.transform.position;
            }
            else
            {
                // With no attacker in range the shot keeps its current target.
                return target;
            }
        }
        else
        {
            return target;
        }
        
    }
}
