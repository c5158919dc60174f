/*
 * Keeps the cursor locked and hidden and moves this object vertically with the scroll wheel. It
 * maps the mouse's screen position onto the x-z extent of the object named pointerQuad, and places
 * the object named mouse3Dpointer there at the quad's height.
 */
using UnityEngine;

public class script3Dpointer : MonoBehaviour
{

	public float wheelSpeed = 2.5f;
	private Vector3 planePos = new Vector3(0f,1.5f,0f);
	private Transform mouse3Dpointer;
	private Transform pointerQuad;

	void Start()
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		mouse3Dpointer = GameObject.Find ("mouse3Dpointer").transform;
		pointerQuad = GameObject.Find ("pointerQuad").transform;
	}

	void Update()
	{
		
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		float scrollWheel			= transform.position.y + Input.GetAxis ("Mouse ScrollWheel") * wheelSpeed;

		
		// The height stays between 0 and 10.
		planePos					= new Vector3 (0f, Mathf.Clamp (scrollWheel, 0f, 10f), 0f);// move in Y dir

		
		transform.position 			= planePos;

		
		float xPos 					= Mathf.Clamp (Input.mousePosition.x / Screen.width, 0f, 1f);
		float yPos					= Mathf.Clamp (Input.mousePosition.y / Screen.height, 0f, 1f);


		// With a quad scale of 4, screen x 0 maps to -2 and the screen centre maps to 0; screen y
		// drives world z.
		float xnew = ((pointerQuad.localScale.x * xPos) - (pointerQuad.localScale.x * 0.5f));
		float ynew = pointerQuad.position.y;
		float znew = ((pointerQuad.localScale.y * yPos) - (pointerQuad.localScale.y * 0.5f));


		mouse3Dpointer.position		= new Vector3 (xnew, ynew,znew );

	}
}
