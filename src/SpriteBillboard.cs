using UnityEngine;

/// <summary>
/// Turns the object to face the camera about the vertical axis only.
/// </summary>
public class SpriteBillboard : MonoBehaviour
{
	public Camera targetCamera;
	
	// Use this for initialization
	void Start ()
	{
		
		if ( targetCamera == null ) {
			// Find returns null when no object has that name, and GetComponent would then throw.
			targetCamera = GameObject.Find ( "Main_Camera" ).GetComponent<Camera>();
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( targetCamera != null && enabled ) {
			Vector3	cpos = targetCamera.transform.position;
			// Using the object's own height for the target keeps it upright instead of tilting
			// toward the camera.
			cpos.y		= transform.position.y;
			transform.LookAt(cpos);
		}
	}
}
