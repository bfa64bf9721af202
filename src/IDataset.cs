using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

public class IDataset : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
