/*
 * Drives a falling pickup: it descends at GM's drop speed, read once at Start, and is destroyed
 * below the ground object. Within one unit of the crosshair it hands its id to GM.Pickup. Its text
 * label is moved under the board scale object and animated, so it survives the pickup's
 * destruction.
 */
using UnityEngine;

public class powerup : MonoBehaviour
{
    float powerupdropspeed;
    public int id = 0;
    private GameObject ground, PlayerCrosshair, TextLabel, BoardScale;

    void Start()
    {
        powerupdropspeed = GM.instance.powerupdropspeed;
        ground = GameObject.Find("boundary_ground");
        PlayerCrosshair = GameObject.Find("mouse3Dpointer");
        BoardScale = GameObject.Find("boardscale");

        // Assumes this exact child hierarchy under GUI; a renamed child makes Find return null and
        // fail here.
        TextLabel = gameObject.transform.Find("GUI").transform.Find("Line (1)").transform.Find("New Text").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - (powerupdropspeed * Time.deltaTime), transform.position.z);
        if (transform.position.y < ground.transform.position.y)
        {
            destroyMe();
        }
    }
    
    private void FixedUpdate()
    {
        //if close enough do stuff
        if ( (transform.position - PlayerCrosshair.transform.position).sqrMagnitude < 1f)
        {
            GM.instance.Pickup(id);
            // Destroy waits for the end of the frame, so no further physics step may take it again.
            enabled = false;
            // Reparenting takes the label out of this object's children, so destroyMe leaves it
            // alive to play its animation.
            TextLabel.transform.parent = BoardScale.transform;
            TextLabel.GetComponent<animatetxt>().enabled = true;
            destroyMe();
        }
    }
    void destroyMe()
    {
        Destroy(gameObject);
        foreach(Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
