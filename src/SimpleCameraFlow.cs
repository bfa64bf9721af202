/*
 * Tilts the object toward the mouse each frame after SetStart(true). The offset from (640, 360) is
 * scaled so x 1280 gives limitAngleW yaw and y 0 gives limitAngleH pitch, with no clamping beyond.
 */
using UnityEngine;

public class SimpleCameraFlow : MonoBehaviour
{

	public float limitAngleW = 30;
	public float limitAngleH = 30;
	public bool IsStarted;

	// Use this for initialization
	void Start ()
	{
		
	}


	public void SetStart( bool s ){
		IsStarted = s;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(IsStarted){
			Vector3 mouse = Input.mousePosition;
			
			float angleW = ((mouse.x - 640.0f) / 640.0f) * limitAngleW;
			float angaleH = ((mouse.y - 360.0f) / 360.0f) * -limitAngleH;
			
			transform.localEulerAngles = new Vector3( angaleH, angleW, 0 );

		}
	}
}
