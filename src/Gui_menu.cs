using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// Component with empty Start and Update; it holds no state.
/// </summary>
public class Gui_menu : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
