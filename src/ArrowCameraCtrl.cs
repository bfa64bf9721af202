/*
 * Keeps a second camera aligned with the main camera each frame by copying mainCamera's rotation
 * and Camera.main's projection mode, plus its orthographic size or field of view, whichever that
 * mode uses.
 */
using UnityEngine;

public class ArrowCameraCtrl : MonoBehaviour
{

	public GameObject mainCamera;
	public GameObject arrowCamera;
	private Camera aCamera;
	private Transform mcTransform;
	private Transform acTransform;
	private MainCamera3rd mc3;

	void Awake ()
	{
		arrowCameraSet ();
	}

	void arrowCameraSet ()
	{
		mcTransform = mainCamera.transform;
		aCamera = arrowCamera.GetComponent<Camera> ();
		mc3 = mainCamera.GetComponent<MainCamera3rd> ();
		acTransform = arrowCamera.transform;
		arrowCameraCheck ();
	}

	void Update ()
	{
		arrowCameraCheck ();
	}

	void arrowCameraCheck ()
	{
		// Only rotation is copied; the arrow camera keeps its own position.
		acTransform.rotation = mcTransform.rotation;

		aCamera.orthographic = Camera.main.orthographic;
		if(Camera.main.orthographic)
		{
			aCamera.orthographicSize = Camera.main.orthographicSize;
		}
		else {
			aCamera.fieldOfView = Camera.main.fieldOfView;
		}
	}
}
