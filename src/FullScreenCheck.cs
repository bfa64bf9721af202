/*
 * Keeps one instance alive across scene loads and holds the window at 1280x720, keeping the
 * current full-screen flag.
 */
using UnityEngine;

[AddComponentMenu("Core/FullScreenCheck")]
public class FullScreenCheck : MonoBehaviour {

	public static FullScreenCheck Instance;
	public bool startCheck = true;
	public bool debugOutput;

	public void Awake(){
		// A second copy, for example from reloading the scene that holds it, destroys its own
		// GameObject, so only the first instance runs.
		if (Instance != null && Instance != this) {
			Destroy(this.gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
		if (startCheck) {
			Screen.SetResolution(1280, 720, Screen.fullScreen);
		}
	}

	void Start () {
	}

	/// <summary>
	/// Any size change, such as a user resize, is undone on the next frame.
	/// </summary>
	void Update () {
		Check ();
	}

	private void Check() {
		if (Screen.width != 1280 || Screen.height != 720) {
			Screen.SetResolution (1280, 720, Screen.fullScreen);
		}

	}

}
