/*
 * Each frame, turns this object to face the current target around the vertical axis only.
 * setTarget picks the target by its index in the name table, and index 0 clears it.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public Transform target;

	string[] targetName = new string[] {
		"",
		"bg3d","bg_Sprite0","bg_Sprite1","bg_Sprite2","bg_Sprite3","bg_Sprite4","bg_Sprite5","bg_Sprite6","bg_Sprite7",
		"Sprite0","Sprite1","Sprite2","Sprite3","Sprite4","Sprite5","Sprite6","Sprite7","Sprite8","Sprite9"
	};

	void Start() {
	}
	
	void Update() {
		if (target != null) {
			Vector3 d = target.transform.position;
			// Using this object's own height keeps the look direction level, so there is no tilt.
			d.y = this.transform.position.y;
			this.transform.LookAt(d);
		}
	}

	public void setTarget(int n) {
		if (n == 0)
			target = null;
		else
			target = GameObject.Find(targetName[n]).GetComponent<Transform>();
	}

}
