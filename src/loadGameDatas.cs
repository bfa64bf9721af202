using UnityEngine;

public class loadGameDatas : MonoBehaviour {
	
	void Awake () {
        // Runs in Awake, so it happens before Start on any object loaded with this scene.
        gameDatas.Instance.loadJsonDataSets < ItemDataSet > ();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
