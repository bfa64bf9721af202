using UnityEngine;

public class FloorCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Start runs once, so the object is always hidden once play begins.
		gameObject.SetActive (false);
	}

	
	
}
