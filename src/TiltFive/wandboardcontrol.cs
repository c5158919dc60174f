/*
 * Each frame, when EnableStick is set, reads the right wand's stick for player one to turn the
 * game board about the world origin (left/right) and to scale it (up/down). It then counter-scales
 * this object and BoardScale by the inverse of the board scale, and copies the board's local
 * rotation and position onto BoardScale. WandStartingScale is captured in Start, so Start must run
 * before the first counter-scaling.
 */
using UnityEngine;

namespace TiltFive
{
	public class wandboardcontrol : MonoBehaviour
	{
	
		public float Deadzone = 0.13f;
		public float RotateSpeed = 100f;
		public float ZoomSpeed = 1f;
		public float MaxZoom = 1.5f;
		public bool EnableStick;
		public GameBoard TiltFiveGameboard;
		public GameObject BoardScale;
		public GameObject prefab;

		private float StartZoom = 1f;
		private bool TriggerPressed;
		private Vector3 StartPosition;
		private Vector3 WandStartingScale;
		private GameObject StartIndicator;
		private GameObject DistIndicator;
		private Vector3 StartGameBoardPos;

		private void Start()
		{
			WandStartingScale = gameObject.transform.localScale;
		}

		void Update()
		{


			if (EnableStick)
			{
				float xAxis = Input.GetStickTilt(ControllerIndex.Right, PlayerIndex.One).x;
				float yAxis = Input.GetStickTilt(ControllerIndex.Right, PlayerIndex.One).y;

				// Axis readings with a magnitude up to Deadzone, 0.13 by default, are zeroed.
				if (Mathf.Abs(xAxis) <= Deadzone) xAxis = 0;
				if (Mathf.Abs(yAxis) <= Deadzone) yAxis = 0;

				bool trigger = Input.GetButtonDown(Input.WandButton.One, ControllerIndex.Right, PlayerIndex.One);

				float scale;
				// Time.deltaTime already includes timeScale, so dividing by it keeps the turn rate
				// at RotateSpeed per real second; the check avoids dividing by zero while paused.
				if (Time.timeScale != 0)
				{
			
					float yaw = ((xAxis + 0.1f) * Time.deltaTime) * (RotateSpeed / Time.timeScale);
					TiltFiveGameboard.transform.RotateAround(new Vector3(0, 0, 0), Vector3.up, yaw);
			
				}
			
				// Zoom is relative to the current size: at scale 1, yAxis 0.5, deltaTime 0.02 and
				// ZoomSpeed 1, the board grows by 0.01.
				scale = TiltFiveGameboard.transform.localScale.x * (yAxis * Time.deltaTime * ZoomSpeed);
				TiltFiveGameboard.transform.localScale = TiltFiveGameboard.transform.localScale + new Vector3(scale,scale,scale);
				// The scale is held between 0.6 and StartZoom times MaxZoom, which is 1.5 by
				// default.
				if (TiltFiveGameboard.transform.localScale.x < 0.6f) TiltFiveGameboard.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				float MaxScale = (StartZoom * MaxZoom);
				if (TiltFiveGameboard.transform.localScale.x > MaxScale) TiltFiveGameboard.transform.localScale = new Vector3(MaxScale, MaxScale, MaxScale);

				// At a board scale of 1.5 this object shrinks to two thirds of its starting scale.
				gameObject.transform.localScale = WandStartingScale / TiltFiveGameboard.transform.localScale.x;
				BoardScale.transform.localScale = new Vector3(1,1,1) / TiltFiveGameboard.transform.localScale.x;
				BoardScale.transform.localRotation = TiltFiveGameboard.transform.localRotation;
				BoardScale.transform.localPosition = TiltFiveGameboard.transform.localPosition;

			}
		}
	}
}
