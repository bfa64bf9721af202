/*
 * Each LateUpdate, places this object at the main camera's position shifted by 2000 on x and
 * copies the camera's rotation. The camera must be assigned before Awake.
 */
using UnityEngine;

public class MVMarkCameraCtrl : MonoBehaviour
{
	public GameObject player;

	public GameObject mainCamera;

	private GameObject mVMark;

	private Transform myTransform;

	private Transform mcTransform;

	private Vector3 startPosition = new Vector3(2000f, 0f, 0f);

	private void Awake()
	{
		myTransform = base.transform;
		mcTransform = mainCamera.transform;
	}

	private void LateUpdate()
	{
		myTransform.position = mcTransform.position + startPosition;
		myTransform.rotation = mcTransform.rotation;
	}
}
