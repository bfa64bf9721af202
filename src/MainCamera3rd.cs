using UnityEngine;

/// <summary>
/// The dungeon's main (third-person) camera: it keeps the place and the angle it is set at
/// beside the player and follows the player's position without turning with it, so the grid's
/// directions stay where they are on the screen. ArrowCameraCtrl copies its rotation.
/// </summary>
public class MainCamera3rd : MonoBehaviour
{
	public GameObject player;

	private Transform myTransform;
	private Transform plTransform;
	private Vector3 offset;

	void Start ()
	{
		myTransform = transform;
		plTransform = player.transform;
		offset = myTransform.position - plTransform.position;
	}

	// After the player has moved in the frame.
	void LateUpdate ()
	{
		myTransform.position = plTransform.position + offset;
	}
}
