using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Nothing in the shown code calls char6click, and its body is empty.
/// </summary>
public class charControl : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void char6click()
    {
    }
}
