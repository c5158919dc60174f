using UnityEngine;

/// <summary>
/// Explosion. It carries the id of the player shot that set it off and how many explosions led to
/// it, so a missile that hits it can score the chain and pass it on.
/// </summary>
public class explode : MonoBehaviour
{
    //id of the player missile this explosion came from
    public int missileID;
    //number of explosions before this one in the chain
    public int chainCount;
}
