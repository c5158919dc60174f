/*
 * Keeps the object upright while facing the glasses, and scales it against the board so its
 * apparent size stays steady.
 */
using UnityEngine;

public class previewprefab : MonoBehaviour
{
    public GameObject glasses;
    private GameObject board;
    private Vector3 startscale;

    void Start()
    {
        glasses = GameObject.Find("Tilt Five Camera");
        board = GameObject.Find("Tilt Five Game Board");
        startscale = transform.localScale;
    }
    void Update()
    {
        Vector3 tempPos = transform.position;
        Vector3 glassesPos = glasses.transform.position;

        // Both are briefly put at height 0 so LookAt turns only around the vertical axis; the
        // original positions are restored right after.
        transform.position = new Vector3(tempPos.x, 0f, tempPos.z);
        glasses.transform.position = new Vector3(glasses.transform.position.x, transform.position.y, glasses.transform.position.z);
        transform.LookAt(glasses.transform);

        transform.position = tempPos;
        glasses.transform.position = glassesPos;

        //scale with distance from glasses
        float sqdist = (transform.position - glasses.transform.position).sqrMagnitude;
        // The factor grows with squared distance, e.g. sqdist 400 gives 1.1 + 0.1 = 1.2.
        transform.localScale = startscale / board.transform.localScale.x * (1.1f + sqdist / 4000f);
    }
}
