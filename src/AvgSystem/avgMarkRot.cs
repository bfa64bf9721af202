using UnityEngine;

namespace AvgSystem {
	public class avgMarkRot : MonoBehaviour {
		// Use this for initialization
		void Start () {
		}
		// Update is called once per frame
		void Update () {
			// -90 * 2 = -180 degrees per second about Z, one full turn every two seconds.
			transform.Rotate(0,0,-90 * 2 * Time.deltaTime);
		}
	}
}
