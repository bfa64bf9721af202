/*
 * Runs a damaging trap that hits the player on contact and drives whichever trap model is active.
 * ActionInit fetches the dungeon data, picks the first active model's Animator and its idle, on
 * and end state hashes, and loads a matching sound, or hides the object if the trap has already
 * ended. OnTriggerStay applies damage, counts the hit, starts the "on" animation and sets proc.
 * Update then steps proc through 1 (wait for the on state, then rearm or ask for the end), 2 (wait
 * for the end state and read its clip length), 3 (count that time down) and 4 (end the action and
 * deactivate). trapFlg blocks further hits until the player leaves the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActTrapControl : MonoBehaviour {

	GameObject dc;
	DCData dCData;
	GameObject player;
	P_Motor6 pm6;

	DGData dGData = null;

	public NTActTrap actTrap = null;

	public string trapAnimParam = "switching";

	public GameObject trapAxeObj;
	Animator animAxe;

	public GameObject trapBearObj;
	Animator animBear;

	public GameObject trapBurstObj;
	Animator animBurst;

	public GameObject trapPoisonObj;
	Animator animPoison;

	public GameObject trapSpikesObj;
	Animator animSpikes;

	public GameObject trapThunderObj;
	Animator animThunder;

	/// <summary>
	/// Rows are indexed by animType (axe, bear, burst, poison, spikes, thunder), and each row holds
	/// the idle, on and end state names in that order.
	/// </summary>
	string[][] animName = new string[][] {
		new string[] {"AxeOffIdle", "AxeOn", "AxeEnd"},
	 	new string[] {"BearIdle", "BearOn", "BearEnd"},
	 	new string[] {"ExIdle", "ExOn", "ExEnd"},
	 	new string[] {"Idle", "On", "Off"},
	 	new string[] {"SpIdle", "SpOn", "SpEnd"},
	 	new string[] {"ThIdle", "ThOn", "ThEnd"},
	};

	/// <summary>
	/// Indexed by animType like animName, so the axe and bear traps share the same clip.
	/// </summary>
	public List<string> actionSE = new List<string>() {
		"SE1011_TrapAxe",
		"SE1011_TrapAxe",
		"SE1011_Trapbomb",
		"SE1011_Trappoison",
		"SE1011_Trapspike",
		"SE1011_Trapspark",
	};

	public AudioClip acSE;
	public AudioSource asSE;

	Animator animTrap;
	/// <summary>
	/// Stays -1 when no trap model is assigned and active, and then no animation steps are run.
	/// </summary>
	int animType = -1;
	AnimatorStateInfo stateInfo;
	List<int> nameHash = new List<int>();
	AnimatorClipInfo[] curanim;

	float waitTime;
	float tm;

	ParamControl parctrl;

	GameObject parent;

	bool initFlg;
	bool trapFlg;

	int proc;

	public void ActionInit() {
		if(!actTrap.EndFlg()) {

			initFlg = true;

			dc = GameObject.Find("DungeonControl");
			dCData = dc.GetComponent<DCData>();

			dGData = dCData.dGData;

			player = dGData.playerObject;

			parctrl = dCData.parctrl;

			// CheckObj must run before GetSEObj, because the sound is chosen by the animType it
			// sets.
			CheckObj();
		
			GetSEObj();

			proc = 0;
		} else {
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		
		switch(proc) {

		case 0: break;

		case 1: CheckStop(); break;

		case 2: SetEndTime(); break;

		case 3: CheckEndTime(); break;

		case 4: EndProc(); break;

		}

	}

	void GetSEObj() {

		if((asSE = GetComponent<AudioSource>()) != null) {
			asSE.playOnAwake = false;
			asSE.loop = false;
			// Loads a clip only for a valid animType with a non-empty name; otherwise acSE keeps
			// its current value.
			if(animType > -1 && animType < actionSE.Count && actionSE[animType] != string.Empty) {
				acSE = binaryLoad.AudioLoad(dCData.soundPath + actionSE[animType] + dCData.soundExtension);
			}
		}

	}

	void CheckObj() {
		animAxe = (trapAxeObj != null && trapAxeObj.activeSelf) ? trapAxeObj.GetComponent<Animator>() : null;
		animBear = (trapBearObj != null && trapBearObj.activeSelf) ? trapBearObj.GetComponent<Animator>() : null;
		animBurst = (trapBurstObj != null && trapBurstObj.activeSelf) ? trapBurstObj.GetComponent<Animator>() : null;
		animPoison = (trapPoisonObj != null && trapPoisonObj.activeSelf) ? trapPoisonObj.GetComponent<Animator>() : null;
		animSpikes = (trapSpikesObj != null && trapSpikesObj.activeSelf) ? trapSpikesObj.GetComponent<Animator>() : null;
		animThunder = (trapThunderObj != null && trapThunderObj.activeSelf) ? trapThunderObj.GetComponent<Animator>() : null;

		// If several models are active, the first one in this order wins, so an active axe hides
		// every other model.
		if(animAxe != null) {
			animTrap = animAxe;
			animType = 0;
		} else if(animBear != null) {
			animTrap = animBear;
			animType = 1;
		} else if(animBurst != null) {
			animTrap = animBurst;
			animType = 2;
		} else if(animPoison != null) {
			animTrap = animPoison;
			animType = 3;
		} else if(animSpikes != null) {
			animTrap = animSpikes;
			animType = 4;
		} else if(animThunder != null) {
			animTrap = animThunder;
			animType = 5;
		}

		if(animType > -1) {
			for(int i = 0; i < animName[animType].Length; ++i) {
				// After this loop nameHash[0] is the idle hash, [1] the on hash and [2] the end
				// hash, which is how CheckStop, SetEndTime and OnTriggerStay use it.
				nameHash.Add(Animator.StringToHash(animName[animType][i]));
			}
		}

		initFlg = false;

	}

	void EndProc() {
		actTrap.ActEnd();
		gameObject.SetActive(false);
	}

	void CheckEndTime() {
		tm += Time.deltaTime;
		// For an end clip of 1.5 s, proc becomes 4 on the first frame where the summed delta time
		// goes past 1.5.
		if(tm > waitTime) {
			proc = 4;
		}
	}

	void SetEndTime() {
		stateInfo = animTrap.GetCurrentAnimatorStateInfo(0);
		// Waits until the Animator has actually entered the end state, so the length read is that
		// of the end clip on layer 0.
		if(stateInfo.shortNameHash == nameHash[2]) {
			curanim = animTrap.GetCurrentAnimatorClipInfo(0);
			waitTime = curanim[0].clip.length;
			tm = 0;
			proc = 3;
		}
	}


	void CheckStop() {
		
		stateInfo = animTrap.GetCurrentAnimatorStateInfo(0);
		// Once the on state is reached, a trap that can no longer fire moves to its end animation
		// (value 2), while one that can fire again returns to idle (value 0) and waits for the
		// next contact.
		if(stateInfo.shortNameHash == nameHash[1]) {
			if(!actTrap.CheckTrap()) {
				animTrap.SetInteger(trapAnimParam, 2);
				proc = 2;
			} else {
				animTrap.SetInteger(trapAnimParam, 0);
				proc = 0;
			}
		}

	}

	void OnTriggerStay(Collider other) {
		
		if(trapFlg == false) {
			if(dGData != null) {
				// No damage is dealt while another action runs or input is being awaited.
				if(dGData.actionFlg == false && dGData.inputWaitFlg == false) {
					if(actTrap.CheckTrap()) {
						parent = other.gameObject;
						if(parent == player) {

							proc = 0;

							parctrl.SubHP(actTrap.data.damageType, actTrap.data.damageMode, actTrap.data.damagePoint);
							actTrap.CountUp();

							if(animType > -1) {
								if(trapFlg == false) {
									stateInfo = animTrap.GetCurrentAnimatorStateInfo(0);
									// From idle, the parameter change alone starts the on
									// animation; from any other state Play restarts the on state
									// at time 0 so a repeat hit always animates.
									if(stateInfo.shortNameHash == nameHash[0]) {
										animTrap.SetInteger(trapAnimParam, 1);
									} else {
										animTrap.Play(nameHash[1], 0, 0);
										animTrap.SetInteger(trapAnimParam, 1);
									}
								}
							}
							trapFlg = true;
							SEPlay();
							// Without a model, a trap that can still fire leaves proc at 0, and
							// one that cannot goes straight to the end step.
							if(animType > -1) {
								proc = 1;
							} else if(!actTrap.CheckTrap()) {
								proc = 4;
							}
						}
					}
				}
			}
		}

	}

	void OnTriggerExit(Collider other) {
		parent = other.gameObject;
		if(parent == player) {
			// Rearms the trap for the next time the player enters.
			trapFlg = false;
		}
	}

	///**************************
	///　サウンド再生（単発用）
	///**************************
	void SEPlay() {
		// Stopping first means a new trigger restarts the clip from its start.
		asSE.Stop();
		asSE.loop = false;
		asSE.clip = acSE;
		asSE.Play();
	}


}
