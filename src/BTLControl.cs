/*
 * Moves play from the field into a battle scene and back, using a frame-by-frame state machine in
 * Update. Start begins a three-step setup that waits until DCData, its load gauge and game data,
 * and the main camera are available. BTLStart sets proc to 1. Update then plays the encounter
 * effect and sound, saves, loads the battle scene additively with activation held back, and
 * disables field objects. When the gauge reaches the end it activates the scene. When the battle
 * ends it destroys the battle root, restores the field and restarts the BGM, or goes to game over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CoreSystem;
using PlayerActState;
using RootManagers;

public class BTLControl : MonoBehaviour
{
	public string BTLScenenName = "BattleCalcMain";
	public string BTLScenenObj = "BattleSystem";
	public string BTLScenenNameTest = "BTLScene";
	public string BTLScenenTestObj = "BTL";
	public int checkDebugLevel = 4;
	
	public GameObject	dc;
	DCData				dCData;
	public GameObject	mainCamera;
	public GameObject	playerListener;
	
	DGData				dGData;
	public GameObject	inputDGMNC;
	InputDGMNControl	iDGMNC;
	
	AsyncOperation	btl_AsyncOpe;

	public List<GameObject> disableObj = new List<GameObject>{};
	GameObject	disableActObj = null;
	List<bool>	activeFlg = new List<bool>{};
	bool		disableProcFlg = false;
	
	float	tm = 0;
	int		initProc = 0;
	int		proc = 0;

	public float waitTime = 0.5f;
	public string	actionSE = "SE0028_enemy_encount";
	
	AudioClip	acSE = null;
	AudioSource asSE = null;

	bool		battleStartFlg = false;

	GameObject	go = null;
	bool		DestFlg = false;

	public LoadGuageControl	lg;
	
	float wkGuage = 0;
	public string gameOver = "gameover";

	SoundManager5 sounds;

	void Start ()
	{
		sounds = SoundManager5.Instance;
		// Counts down from 3. While it is above zero, Update only runs setup and returns, so no
		// proc step runs until setup is done.
		initProc = 3;
	}
	
	/// <summary>
	/// Builds the clip path from DCData's sound path and extension, so dCData must already be set.
	/// An empty actionSE leaves acSE null, which CheckStop treats as finished.
	/// </summary>
	void GetSEObj ()
	{
		if( (asSE=GetComponent<AudioSource>()) != null ) {
			asSE.playOnAwake = false;
			asSE.loop = false;
			if( actionSE != string.Empty ) {
				acSE = binaryLoad.AudioLoad( dCData.soundPath + actionSE + dCData.soundExtension, binaryLoad.LoadType.Auto );
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(initProc > 0){
			switch(initProc) {
			case 3:
				if(dc.activeSelf) {
					dCData = dc.GetComponent<DCData>();
					iDGMNC = inputDGMNC.GetComponent<InputDGMNControl>();
					iDGMNC.memberRefresh = true;
					if(dCData.lgctrl != null) {
						lg = dCData.lgctrl;
						initProc--;
					}
				}
				break;
			case 2:
				if(dCData!=null && dCData.se!=null) {
					GetSEObj();
					if(dCData.dGD.activeSelf && dCData.dGData!=null ) {
						dGData = dCData.dGData;
						initProc--;
					}
				}
				break;
			case 1:
				if(dCData.mainCamera != null  && dCData.mainCamera.activeSelf) {
					mainCamera = dCData.mainCamera;
					initProc--;
				}
				break;
			}
			return;
		}

		switch(proc) {
		case 1:
			// Starts the battle only once the player animator's Speed is under 0.1 and the listed
			// dGData movement, input and delivery conditions are clear.
			if(!dGData.moveFlg2 && dCData.pm6.myAnimator.GetFloat("Speed") < 0.1f && dGData.inputMode!= 1000 && !dGData.invDeliveryFlg) {
				dGData.battleStartFlg = true;
				dCData.ep.StartFIFO(plFIFOType.BTL_START, 0.05f, (int)plFIFOmaterial.materialType.BTLSTART);
				SEPlay();
				lg.procSwitch = 0;
				tm = 0;
				proc = 2;
			}
			break;
		case 2:
			// tm collects frame time. The step waits for both waitTime and the end of the
			// encounter sound, so with waitTime 0.5 a 2-second clip holds it about 2 seconds.
			if((tm+=Time.deltaTime) > waitTime && CheckStop()) {
				proc = 3;
			}
			break;
		case 3:
			if(!dGData.fifoProcFlg) {
				iDGMNC.MemberStatusHide();
				lg.LoadGuageStart();
				// Only raises dCData.saveProcFlg. Step 4 waits until that flag is cleared before
				// it loads the scene.
				BTLSaveProc();
				lg.perDat[0] = 10;
				disableProcFlg = false;
				// ProcDisable(true) sets disableProcFlg before it returns, so step 5 moves on at
				// its next check.
				ProcDisable(true);
				proc=4;
			}
			break;
		case 4:
			if(!dCData.saveProcFlg) {
				BTLStartProc();
				proc = 5;
			}
			break;
		case 5:
			if(disableProcFlg) {
				proc = 6;
				disableProcFlg = false;
			}
			break;
		case 6:
			// Unity stops async progress at 0.9 while allowSceneActivation is false, so 0.9 means
			// the scene is loaded and waiting.
			if(btl_AsyncOpe.progress >= 0.9f) {
				lg.perDat[0] = 100;
				sounds.StopBgm();
				sounds.StopSoundAll();
				iDGMNC.DispInfoLogOff();
				btl_AsyncOpe.allowSceneActivation = true;
				playerListener.SetActive(false);
				proc=10;
				battleStartFlg = true;
				DestFlg = false;
			} else {
				// Maps progress onto 91–95.5, e.g. progress 0.5 gives 90 + 2.5 + 1 = 93.5.
				lg.perDat[0] = (90 + (btl_AsyncOpe.progress * 5)) + 1;
			}
			break;
		case 10:
			// battleStartFlg is set only after activation, so the scene-end check cannot run
			// before the battle has begun.
			if(battleStartFlg && gameDatas.Instance.userData.GameData.battleInfo.CheckSceneEnd()) {
				lg.procSwitch = 10;
				lg.LoadGuageStart();
				DestObj();
				lg.perDat[0] = 10;
				proc = 11;
			}
			break;
		case 11:
			// Destroyed Unity objects compare equal to null after the frame ends, so this step
			// waits out the Destroy made in DestObj.
			if(CheckDestObj()) {
				BTLEnd();
				battleStartFlg = false;
				proc = 12;
			}
			break;
		case 12:
			if( !dGData.fifoFlg) {
				iDGMNC.MemberStatusShow();
				iDGMNC.DispInfoLogOn();
				proc = 20;
			}
			break;
		}
	}
	
	void BTLSaveProc()
	{
		dCData.saveProcFlg = true;
	}
	
	public void BTLStart()
	{
		proc = 1;
	}
	
	void BTLStartProc()
	{

		// Below checkDebugLevel the main scene loads unless its name is empty. At or above that
		// level the test scene always loads.
		if( gameDatas.Instance.userData.debugLevel < checkDebugLevel ) {
			if( BTLScenenName != string.Empty ) {
				btl_AsyncOpe = Application.LoadLevelAdditiveAsync( BTLScenenName );
			}
			else {
				btl_AsyncOpe = Application.LoadLevelAdditiveAsync( BTLScenenNameTest );
			}
		}
		else {
			btl_AsyncOpe = Application.LoadLevelAdditiveAsync( BTLScenenNameTest );
		}
		btl_AsyncOpe.allowSceneActivation = false;
	}
	
	void DestObj ()
	{
		// Uses the same debug-level split as BTLStartProc. go keeps the result of the last Find
		// here, and CheckDestObj polls it.
		if( gameDatas.Instance.userData.debugLevel < checkDebugLevel ) {
			if( ( go = GameObject.Find( BTLScenenObj ) ) != null ) {
				GameObject.Destroy( go );
			}
			
			if( ( go = GameObject.Find( BTLScenenTestObj ) ) != null ) {
				GameObject.Destroy( go );
			}
		}
		else {
			if( ( go = GameObject.Find( BTLScenenTestObj ) ) != null ) {
				GameObject.Destroy( go );
			}
		}
		
		if( UIMod.Settings.Instance.Optimization ) {
			Resources.UnloadUnusedAssets();
		}
		
		DestFlg = true;
	}

	bool CheckDestObj ()
	{
		return go == null ? true : false;
	}

	public void BTLEnd ()
	{
		// A battleResult of 10 or more returns to the field and resets movement flags. Anything
		// lower goes to game over.
		if( gameDatas.Instance.userData.GameData.battleInfo.battleResult >= 10 ) {
			dGData.moveFlg = false;
			dGData.moveFlg2 = false;
			dGData.actionFlgInput = false;
			dGData.autoMoveFlg = false;
			playerListener.SetActive(true);
			ProcDisable(false);
			iDGMNC.memberRefresh = true;
			dCData.RestartFlg = true;
			dGData.battleStartFlg = false;
			dCData.BGMPlay();
		} else {
			GoGameOver ();
		}
		
		lg.perDat[0] = 100;
	}

	void GoGameOver ()
	{
		RootManager.nextRootNode(gameOver);
		RootManager.goRootNode();
	}

	/// <summary>
	/// With true, records each disableObj's active state and deactivates all but indices 0, 11, 12
	/// and 13, plus the current floor's map object. With false, reactivates that map object and
	/// restores the recorded states, which must come from an earlier true call.
	/// </summary>
	void ProcDisable (bool disFlg)
	{
		if(disFlg) {
			disableActObj = GameObject.Find(gameDatas.Instance.userData.GameData.quests.floors[dCData.currentMapNo].mapName);
			activeFlg.Clear();
			wkGuage = 0;
			for(int i=0;i<disableObj.Count;i++){
				activeFlg.Add(disableObj[i].activeSelf);
				// Gauge runs 10–90 across the list, e.g. with 20 objects, i = 9 gives 10/20 × 80 +
				// 10 = 50.
				wkGuage = ((float)(i+1) / (float)disableObj.Count) * 80;
				lg.perDat[0] = wkGuage + 10;
				switch(i){
				case 0:
				case 13:
				break;
				default :
					if(i != 11 && i != 12){
						disableObj[i].SetActive(false);
					}
					break;
				}
			}
			disableActObj.SetActive(false);
			disableProcFlg = true;
		}else{
			disableActObj.SetActive(true);
			for(int i=disableObj.Count-1;i>=0;i--){
				wkGuage = ((float)(20 - i) / (float)disableObj.Count) * 90;
				lg.perDat[0] = wkGuage + 10;
				switch(i){
				case 0:
				case 13:
				break;
				default :
					if(i != 11 && i != 12){
						disableObj[i].SetActive(activeFlg[i]);
					}
					break;
				}
			}
		}
	}



	void SEPlay ()
	{
		asSE.Stop();
		asSE.loop = false;
		asSE.clip = acSE;
		asSE.Play();
	}

	bool CheckStop ()
	{
		// Returns true when there is no clip, playback has reached the clip length, or the
		// playback time is 0.
		if(asSE!=null && (acSE==null || asSE.time>=acSE.length || asSE.time==0) ) {
			return true;
		}
		return false;
	}


}
