/*
 * Holds a serializable backlog save record and a component that runs a sample cutscene. Awake
 * takes the record from the game's temporary flag store. Start raises cutsStartCall, so the first
 * Update calls cutsStart once. cutsStart starts a coroutine that runs three snapScreen coroutines
 * in turn, each waiting one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//セーブ管理テンポラリ
[System.Serializable]
public class sampleControlControlSaveTemp {
	//バックログ関連
	public List<string> backLog;
	public List<string> backLogVoice;

	public	sampleControlControlSaveTemp() {
		backLog = new List<string>();
		backLogVoice = new List<string>();
	}
}

public class sampleControl : MonoBehaviour {
	//フラグが入る
	sampleControlControlSaveTemp	tempData;
	private	bool	cutsStartCall;

	// Use this for initialization
	void Awake () {
		//ゲームに存在しているテンポラリフラグから取得
		tempData = gameDatas.Instance.tflg.GetObject<sampleControlControlSaveTemp>();
		cutsStartCall = false;
	}

	// Use this for initialization
	void Start () {
		cutsStartCall = true;
	}
	
	// Update is called once per frame
	void Update () {
		//カットシーン開始指示が出ているか？
		if( cutsStartCall ) {
			// Clearing the flag first makes the cutscene start only once.
			cutsStartCall = false;
			cutsStart();
		}
	}


	//画面の切替を行ったスナップショットを撮る処理
	IEnumerator snapScreen() {
		yield return 0;
	}


	//スナップショット取得のサンプル
	IEnumerator execSceneView() {
		// Each yield waits for the inner coroutine to finish, so the three snapshots run one after
		// another.
		yield return StartCoroutine(snapScreen());
		yield return StartCoroutine(snapScreen());
		yield return StartCoroutine(snapScreen());
		yield return 0;
	}
	

	//イベント開始合図
	void cutsStart() {
		cutsStartCall = false;
		StartCoroutine(execSceneView());
	}
}
