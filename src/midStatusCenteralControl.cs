using UnityEngine;

/// <summary>
/// Holds a single selection ID set from outside.
/// </summary>
public class midStatusCenteralControl : MonoBehaviour {
    public int selectId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
