using UnityEngine;

/// <summary>
/// One-shot level config. On start it pushes its settings into GM and destroys itself, so one
/// instance applies one level.
/// </summary>
public class loadlevelconfig : MonoBehaviour
{
    public int levelnum;
    public int[] powerupweights;
    public float powerupspawnrate = 10f;
    public float powerupdropspeed = 0.5f;
    //in seconds
    public int spawnmaxlimit = 10;
    public int spawnamount = 5;
    public float spawnrate = 6f;
    public float spawnangle = 60f;
    public float thrust = 1f;
    public float variance = 0.4f;
    public int wavesremaining = 12;
    public GameObject attackMissileLinearPrefab;

    void Start()
    {
        // The weight arrays must have equal length. The values are copied both to the live weights
        // and to the base copy that RestoreWeights restores from.
        if(GM.instance.powerupweights.Length == powerupweights.Length)
        {
            //new powerup weights and record to temp
            for(int i = 0; i < GM.instance.powerupweights.Length; i++)
            {
                GM.instance.powerupweights[i] = powerupweights[i];
                GM.instance.temppowerupweights[i] = powerupweights[i];
                // Reapplies the low-ammo and low-building overrides on top of the new base
                // weights.
                GM.instance.UpdateWeights();
            }
        }else
        {
            Debug.LogError("array size mismatch");
            // Pauses play in the editor so the mismatch is noticed.
            Debug.Break();
        }

        GM.instance.powerupspawnrate = powerupspawnrate;
        GM.instance.powerupdropspeed = powerupdropspeed;

        GM.instance.spawnmaxlimit = spawnmaxlimit;
        GM.instance.spawnamount = spawnamount;
        GM.instance.spawnrate = spawnrate;
        GM.instance.spawnangle = spawnangle;
        GM.instance.thrust = thrust;
        GM.instance.variance = variance;
        GM.instance.wavesremaining = wavesremaining;
        GM.instance.attackMissileLinearPrefab = attackMissileLinearPrefab;

        Destroy(gameObject);
    }
}
