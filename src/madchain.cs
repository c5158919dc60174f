/*
 * Chooses one of two drops with even odds, then after 20 seconds asks GM to spawn either one
 * powerup of index 8 or three of index 9.
 */
using System.Collections;
using UnityEngine;

public class madchain : MonoBehaviour
{
    void Start()
    {
        if(Random.Range(0f, 1f) > 0.5f)
        {
            StartCoroutine(dropEMP());
        }
        else
        {
            StartCoroutine(dropChains());
        }
    }

    IEnumerator dropChains()
    {
        yield return new WaitForSeconds(20f);
        GM.instance.powerup(9);
        GM.instance.powerup(9);
        GM.instance.powerup(9);
    }
    IEnumerator dropEMP()
    {
        yield return new WaitForSeconds(20f);
        GM.instance.powerup(8);
    }
}
