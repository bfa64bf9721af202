/*
 * Drives one enemy group of five unit slots (children M00 to M04) during battle: mouse hover and
 * click for target selection, plus one endless coroutine per slot that plays hits from
 * mobCon.damageList2. onGroupHit, onGroupHitCounter and Update turn on the per-slot onDMstart
 * switches, and each slot coroutine then steps through the attack entries, applying damage,
 * effects and sounds. A coroutine records an escape or reinforcement request in a field, Update
 * applies and clears it, and the coroutines wait until it is cleared. Update also deletes dead
 * monsters once deathFlags and deathCheck agree, then resets both lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;

namespace BattleSystem {
	//コンポーネント「GroupSelecter」：状態01～04マス
	public class GroupSelecter : MonoBehaviour {
		/* 選択表示・非表示Material */
		public Material pMat, dMat;
		public mainmenu mm;
		/// <summary>
		/// Found by object name in Start; Update and the coroutines use them without null checks,
		/// so those objects must exist when Start runs.
		/// </summary>
		private MobController mobCon;
		private PlayerController plyCon;
		private EffectController effCon;
		public LimitGauge limtGauge;

		public DebugWindow DW;
		/// <summary>
		/// Indexes monsterParty.member, damageGroup and the debug arrays; groupNo*5+slot is the key
		/// into the shared onEnd and limitHitCount arrays.
		/// </summary>
		public int groupNo;       //モンスター指定番号

		private GameObject particle, effect, effect2,protection;
		private SoundManager5 sounds;

		Coroutine DamageCoroutine;
		/// <summary>
		/// One switch per slot; while true, that slot's showGroupDamage coroutine processes attack
		/// entries, and the coroutine clears it when finished.
		/// </summary>
		public List<bool> onDMstart = new List<bool>{false, false, false, false, false};   //ダメージ計算開始スイッチ

		float delayTime = 0.1f;	//ダメージ開始時間

		List<bool> onDLstart = new List<bool>{false, false, false, false, false};      //動画開始スイッチ
		List<bool> onDLview = new List<bool>{false, false, false, false, false};	     // 動画終了判定
		/// <summary>
		/// When any entry is true and every deathCheck entry is true, Update deletes the flagged
		/// monsters and resets this list to all false.
		/// </summary>
		public List<bool> deathFlags = new List<bool>{false, false, false, false, false};   //死亡確認フラグ
		/// <summary>
		/// The coroutine sets entries to true for slots the current entry does not hit; after a
		/// deletion, Update sets them to false for each remaining monster.
		/// </summary>
		public List<bool> deathCheck = new List<bool>{true, true, true, true, true};        //死亡確認チェック
		/// <summary>
		/// Filled in Start with the slot positions; entries are removed for escaped or dead
		/// monsters so the list keeps matching the shrinking member list.
		/// </summary>
		public List<Vector3> oldPosition = new List<Vector3>{Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero};         //死亡前に格納座標
		/// <summary>
		/// A value of -1 means nothing is pending; the coroutine sets a slot number and Update
		/// consumes it and resets it to -1.
		/// </summary>
		public int reinforcement = -1;    //援軍するモンスター
		public int reinforcementID = -1;    //加わるモンスター
		public int escape = -1;           //撤退するモンスター
		public int groupCount;
		public bool groupDead;
		/// <summary>
		/// True while that slot waits for mm.keyDown in click mode.
		/// </summary>
		public List<bool> gsWait1 = new List<bool>{false, false, false, false, false};
		public List<bool> gsWait2 = new List<bool>{false, false, false, false, false};
		public bool deadlyFlag;

		void Start () {
			gsWait1 = new List<bool>{false, false, false, false, false};
			gsWait2 = new List<bool>{false, false, false, false, false};
			deadlyFlag = false;
			//スクリプトの取得
			mobCon = GameObject.Find ("MobController").GetComponent<MobController> ();
			plyCon = GameObject.Find ("PlayerController").GetComponent<PlayerController> ();
			effCon = GameObject.Find ("EffectController").GetComponent<EffectController> ();
			mm = GameObject.Find ("MainMenu").GetComponent<mainmenu> ();
			sounds = SoundManager5.Instance;
			// Starts one coroutine per slot that runs for the life of the component; the Find
			// throws if a child named M00 to M04 is missing.
			for (int j = 0; j < 5; j++){
				StartCoroutine (showGroupDamage (j));
				oldPosition[j] = this.transform.Find(string.Format ("M{0:D2}", j)).transform.position;
			}

		}
		
		public bool DeathCheckTrue() {
			// True only when no entry is false, so an empty list also counts as true.
			return deathCheck.FindIndex(a => (!a)) == -1;
		}

		public bool DeathFlagsTrue() {
			// True as soon as at least one monster is flagged.
			return deathFlags.FindIndex(a => (a)) != -1;
		}

		void Update(){
			//モンスター数の更新
			groupCount = mobCon.monsterParty.member[groupNo].monsterData.Count;
			//逃亡
			if(escape != -1){
				// DelMonster's result goes to annihilation[0], the same slot the death branch
				// below writes.
				mobCon.annihilation[0] = mobCon.monsterParty.DelMonster(groupNo, escape, false);
				for(int i = 4; i >= 0; i--){
					if(escape == i){
						oldPosition.Remove(oldPosition[i]);
					}
				}
				mobCon.renewal(mobCon.monsterParty, -1, false);
				escape = -1;
			}

			//援軍
			if(reinforcement != -1){
				// The unit in the requesting slot adds the monster given by reinforcementID, and
				// both fields are then reset together.
				transform.Find(string.Format ("M{0:D2}",reinforcement)).GetComponent<unitController> ().onAddMobs (reinforcementID);
				reinforcement = -1;
				reinforcementID = -1;
			}
			
			DW.GS_Check[groupNo]  = "[" + groupNo + "組]死亡判定(Flag:"+DeathFlagsTrue()+"/Check:"+DeathCheckTrue()+")";

			// Deletion waits for deathCheck as well, so it happens only after every slot has
			// marked its check true.
			if (DeathFlagsTrue () && DeathCheckTrue ()) {
				groupDead = true;
				mobCon.annihilation [0] = mobCon.monsterParty.DelMonster (groupNo, deathFlags, true);
				// Walks backwards so removing an entry does not shift indexes that are still to be
				// visited.
				for(int i = oldPosition.Count-1; i >= 0; i--){
					if(deathFlags[i]){
						oldPosition.Remove(oldPosition[i]);
					}
				}
				// The damage list is trimmed only outside test mode and when collectDeath is off.
				if ((!mm.test) && (!mobCon.collectDeath)) {
					mobCon.damageList2.DelDamageMonster (mm.attackCount2, groupNo, deathFlags);
				}
				if (mobCon.annihilation [0] == 1) {
					mobCon.moveGroup [groupNo] = false;
				}
				mobCon.renewal (mobCon.monsterParty,-1, false);
				deathFlags = new List<bool>{false, false, false, false, false};
				// Only the first Count entries, the new member count, are reset; entries past the
				// surviving members keep their values.
				for (int j =0; j < mobCon.monsterParty.member[groupNo].monsterData.Count; j++) {
					deathCheck[j] = false;
				}
				mobCon.deadlyFlag = false;
				deadlyFlag = false;
				DW.GS_text[groupNo] = "mobCon.deadlyFlag初期化：" + mobCon.deadlyFlag + "\n";
				groupDead = false;
			}

			// Syncs each slot switch with the current entry's hitSwitch, where -1 means no hit;
			// the bounds check skips this once attackCount2 passes the last entry.
			if (mobCon.onDMview == true) {
				for (int j = 0; j < 5; j++) {
					if(mm.attackCount2 < mobCon.damageList2.member.Count && groupNo < mobCon.damageList2.member[mm.attackCount2].damageGroup.Count){
						if (mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].hitSwitch [j] == -1) {
							onDMstart [j] = false;
						} else {
							onDMstart [j] = true;
						}
					}
				}
			}
		}

		//カーソルが触れている時
		public void OnMouseEnter (){
			// Hover and exit highlighting apply only in mobSelectMode outside battle; every child
			// needs a Renderer.
			if (mm.battling){
			} else if (mm.mobSelectMode){
				foreach (Transform child in transform){
					child.GetComponent<Renderer>().material = pMat;
				}
			}
		}

		//カーソルが外れた時
		public void OnMouseExit (){
			if (mm.battling){
			} else if (mm.mobSelectMode){
				foreach (Transform child in transform){
					child.GetComponent<Renderer>().material = dMat;
				}
			}
		}

		//クリック時
		public void OnMouseUp () {
			//戦闘前はクリック可
			if (((mm.battling == false) && (mobCon.monsterParty.member[groupNo].id != -1)) && (mm.inputs)){
				mobCon.selectTarget(groupNo);
			}
		}

		/// <summary>
		/// Turns on any slot hit by any entry, so one call prepares all entries of a counter
		/// attack.
		/// </summary>
		public void onGroupHitCounter(){
			mobCon.delayAttack = false;
			for (int i = 0;i < mobCon.damageList2.member.Count;i++) {
				for (int no = 0; no < 5; no++) {
					if (mobCon.damageList2.member [i].damageGroup [groupNo].hitSwitch [no] > -1) {
						onDMstart [no] = true;
					}
				}
			}
		}

		/// <summary>
		/// For each entry, displayTarget 1 plays one effect over the group if any slot is hit, and
		/// displayTarget 2 plays a single effect for the whole action, guarded by allAttack, which
		/// the coroutine resets at the end. Effects spawn only when mm.wait exceeds effectSkipTime
		/// and effectLevel is below 3.
		/// </summary>
		public void onGroupHit(){
			mobCon.delayAttack = false;
			mm.onlySound = false;
			for (int i = 0;i < mobCon.damageList2.member.Count;i++) {
				effCon.Set (mm.bc.attSkill.displayEffect [0]);
				if ((mm.bc.attSkill.displayTarget == 1)) {
					if (mobCon.damageList2.member [i].damageGroup [groupNo].hitSwitch.FindIndex(a => (a > -1)) != -1) {
						if ((mm.wait > mm.effectSkipTime) && (mm.effectLevel < 3)) {
							effect = Instantiate (effCon.particles [effCon.effectID]);
							effect.transform.position = new Vector3 (transform.position.x + 5000f, transform.position.y + 3, transform.position.z);
						}
						if (mm.bc.attSkill.displaySound.Count > 0) {
							sounds.PlaySound (string.Empty, "se/" + mm.bc.attSkill.displaySound [0], 0);
						}
					}
				}
				if ((mm.bc.attSkill.displayTarget == 2) && (mobCon.allAttack == false)) {
					mobCon.allAttack = true;
					if ((mm.wait > mm.effectSkipTime) && (mm.effectLevel < 3)) {
						effect = Instantiate (effCon.particles [effCon.effectID]);
						effect.transform.position = new Vector3 (5000f, 0, -0.5f);
					}
					if (mm.bc.attSkill.displaySound.Count > 0) {
						sounds.PlaySound (string.Empty, "se/" + mm.bc.attSkill.displaySound [0], 0);
					}
				}
				for (int no = 0; no < 5; no++) {
					if (mobCon.damageList2.member [i].damageGroup [groupNo].hitSwitch [no] > -1) {
						onDMstart [no] = true;
						mobCon.BackEnd = 0;
					}
				}
			}
		}

		/// <summary>
		/// Waits with WaitForSeconds, so the delay scales with Time.timeScale, then runs the
		/// action.
		/// </summary>
		private IEnumerator DelayMethod(float waitTime, System.Action action){
			yield return new WaitForSeconds (waitTime);
			action ();
		}
		
		//各マスのダメージ、動画の表示
		private IEnumerator showGroupDamage(int m){
			//繰り返す
			while(true){
				// chk is true once this slot has handled the current entry; cnt is true when this
				// coroutine was the one that cleared mobCon.counter.
				bool chk = false;
				bool cnt = false;
				if (onDMstart[m] == true){
					DW.GS_text[groupNo] = "ダメージ発行コルーチン始動(" + groupNo + "組" + m + "番)\n";
					if(mobCon.counter){ //カウンター
						mm.deadWait = 0;
						if(mobCon.damageList2.member.Count > 1){
							mobCon.delayAttack = true;
						}
					}else{    //通常
						mm.deadWait = 0;
						if(mobCon.damageList2.member.Count > 1){
							mobCon.delayAttack = true;
						}
					}
					//ダメージが登録されているループを分ける
					while(mm.attackCount2 < mobCon.damageList2.member.Count){
						// Each slot handles an entry once: after that, chk stays true until the
						// else branch marks the slot done in onEnd.
						if( (chk == false) && (mobCon.onEnd[groupNo * 5 + m] == false) ){
							//アニメーション
							for (int i = 0; i < 5; i++){
								// Slots this entry does not hit are marked checked so they do not
								// hold back the group death test in Update.
								if(mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].hitSwitch [i] == -1){
									deathCheck[i] = true;
								}
							}
							if (mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].hitSwitch [m] > -1){
								// Staggers slots by 1 ms per key; for example group 1 slot 3 has
								// key 8 and waits 8 ms, so hits fire in slot order.
								yield return new WaitForSeconds ((groupNo * 5 + m) * 0.001f);
								// The pre-increment of the shared counter records this hit's
								// order, which CalcLG receives later.
								mobCon.limitHitCount [groupNo * 5 + m] = ++mobCon.limitHitCounter;
								Vector3 pos = transform.Find (string.Format ("M{0:D2}", m)).position;
								if ((mm.bc.ward > -1) && (mobCon.counter == false)) {
									float x = pos.x;
									float y = pos.y;
									float z = pos.z;
									// Splits ward into a group and slot; for example ward 7 gives
									// G1 slot M02, where the protection effect is placed.
									int retW = mm.bc.ward / 5;
									int retMon = mm.bc.ward % 5;
									x = GameObject.Find ("G" + retW).transform.FindChild (string.Format ("M{0:D2}", retMon)).transform.position.x;
									y = GameObject.Find ("G" + retW).transform.FindChild (string.Format ("M{0:D2}", retMon)).transform.position.y;
									z = GameObject.Find ("G" + retW).transform.FindChild (string.Format ("M{0:D2}", retMon)).transform.position.z;
									protection = Instantiate (effCon.particles [1]);
									protection.transform.position = new Vector3 (x + 5000f, y + 2, z);
									sounds.PlaySound (string.Empty, "se/SE0056_armshoot_sword13", 0);
								}
								// Per-unit effects appear only for displayTarget 0 or 3; a counter
								// uses particles[2] in place of the skill effect.
								if ((mm.bc.attSkill.displayTarget == 0) || (mm.bc.attSkill.displayTarget == 3)){
									effCon.Set(mm.bc.attSkill.displayEffect[0]);
									if((mm.wait > mm.effectSkipTime) && (mm.effectLevel < 3)){
										if(mobCon.counter){
											effect = Instantiate(effCon.particles[2]);
										}else{
											effect = Instantiate(effCon.particles[effCon.effectID]);
										}
										effect.transform.position = new Vector3(pos.x + 5000f, pos.y + 2, pos.z);
									}
								}

								if(mobCon.counter == false){
									// With displayTarget 3 the sound plays once per action through
									// mm.onlySound, which onGroupHit resets; with 0 it plays per
									// slot, with an alternate sound when damage is 0 and bit
									// 0x0010 is set.
									if ((mm.bc.attSkill.displayTarget == 3) && (mm.onlySound == false)) {
										mm.onlySound = true;
										if (mm.bc.attSkill.displaySound.Count > 0) {
											sounds.PlaySound (string.Empty, "se/" + mm.bc.attSkill.displaySound [0], 0);
										}
									} else if (mm.bc.attSkill.displayTarget == 0) {
										if (mm.bc.attSkill.displaySound.Count > 0) {
											if ((mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].damage [m] == 0) && ((mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].hitSwitch [m] & 0x0010) != 0)){
												sounds.PlaySound (string.Empty, "se/SE0102_knuckle_air06", 0);
											} else {
												sounds.PlaySound (string.Empty, "se/" + mm.bc.attSkill.displaySound [0], 0);
											}
										}
									}

								}

								if(mm.attackCount2 == (mobCon.damageList2.member.Count - 1)){
									mm.lastAttack2 = true;
								}
								// tmp_pow is post-incremented per onDamage call, so when bits 0x01
								// and 0x02 are both set, the HP call gets 0 and the MP call gets
								// 1.
								int tmp_pow = 0, tmp_no;
								tmp_no = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].hitSwitch [m];
								int hpDm = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].damage [m];
								int adDm = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].damageAD [m];
								int mpDm = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].damageMP [m];
								Buff buff = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].buffList [m];
								int killer = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].killer [m];
								int spe = mobCon.damageList2.member [mm.attackCount2].damageGroup [groupNo].spEffect [m];
								bool fa = false, na = false, wa = false, es = false, re = false;
								// Any bit in 0xF00 selects the special branch: with bit 0x10 it
								// applies HP damage only, otherwise bit 0x100 requests an escape
								// and 0x200 a reinforcement, which Update then carries out.
								if((tmp_no & 0x000F00) > 0){
									if((tmp_no & 0x100) > 0){
										es = true;
									}
									if((tmp_no & 0x0200) > 0){
										re = true;
									}
									if((tmp_no & 0x0010) > 0){
										transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().onDamage (tmp_no, hpDm, killer, spe, true, false, false, false, tmp_pow);
									}else{
										if(es){
											escape = m;
										}
										if (re) {
											reinforcement = m;
											reinforcementID = mm.bc.cmdInputNow.addId;
										}
									}
									
								}else{
									// Normal branch: bits 0x08, 0x20 and 0x40 become flags for
									// onDamage, bit 0x01 applies HP damage, 0x02 MP damage and
									// 0x04 buffs, and the unit shakes in every case.
									if ((tmp_no & 0x08) > 0) {
										fa = true;
									}
									if ((tmp_no & 0x20) > 0) {
										na = true;
									}
									if ((tmp_no & 0x40) > 0) {
										wa = true;
									}
									if(adDm > 0){
										transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().onAddDamage (adDm, tmp_pow);
									}
									if ((tmp_no & 0x01) > 0) {
										transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().onDamage (tmp_no, hpDm, killer, spe, true, fa, na, wa, tmp_pow++);
									}
									if ((tmp_no & 0x02) > 0) {
										transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().onDamage (tmp_no, mpDm, killer, spe, false, fa, na, wa, tmp_pow++);
									}
									if ((tmp_no & 0x04) > 0) {
										transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().onBuffs (tmp_no, buff);
									}
									transform.Find (string.Format ("M{0:D2}", m)).GetComponent<unitController> ().unitShaker (hpDm, mpDm);

									// みがわりバフ解除△
									SkillEffect backEffect = mm.bc.attSkill.effect.Find(a => (a.id == "AT011"));
									if (backEffect != null)
									{
										// This removal runs only when HP damage is positive and
										// the hit is not a counter.
										if ((hpDm > 0) && !mobCon.counter)
										{
											transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().delBuffs(backEffect.GetPower(mm.bc.attSkill.level));
										}
									}
									// ヘイトカット△
									backEffect = mm.bc.attSkill.effect.Find(a => (a.id == "CU001"));
									if (backEffect != null)
									{
										// The power is divided by 10 with integer division, so a
										// power of 25 passes 2.
										transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().delDebs(backEffect.GetPower(mm.bc.attSkill.level) / 10);
									}
									// デコイ解除△
									backEffect = mm.bc.attSkill.effect.Find(a => (a.id == "CU002"));
									if (backEffect != null)
									{
										transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().delFall(backEffect.GetPower(mm.bc.attSkill.level) / 10);
									}
									// オーラ△
									backEffect = mm.bc.attSkill.effect.Find(a => (a.id == "CU004"));
									if (backEffect != null)
									{
										transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().buffExtension(backEffect.GetPower(mm.bc.attSkill.level));
									}
									// 弱体化解除△
									backEffect = mm.bc.attSkill.effect.Find(a => (a.id == "AT021"));
									if (backEffect != null)
									{
										// Skipped during counters.
										if (!mobCon.counter)
										{
											transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().debuffExtension(backEffect.GetPower(mm.bc.attSkill.level));
										}
									}


						            // Display modes 0 and 2 wait 0.25 of the wait factor before
						            // damageCulc; other modes wait 0.1.
						            if ((mm.bc.attSkill.display == 0) || (mm.bc.attSkill.display == 2)){
										yield return new WaitForSeconds(0.25f * mm.waitTimePar());
										transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().damageCulc	
										(hpDm, adDm, mpDm, spe, buff);
									}else{
										yield return new WaitForSeconds(0.1f * mm.waitTimePar());
										transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController>().damageCulc
										(hpDm, adDm, mpDm, spe, buff);
									}
								}

								if(mm.attackCount2 == (mobCon.damageList2.member.Count - 1)){
									mm.lastAttack = true;
								}
								transform.Find(string.Format("M{0:D2}", m)).GetComponent<unitController> ().deadInit();
								// Updates the limit gauge with this slot's hit order, then redraws
								// it.
								mm.bc.CalcLG(0,mobCon.limitHitCount[groupNo * 5 + m]);
								limtGauge.DrawUpData ();
								// In click mode, display modes 0 and 2 and the last entry wait for
								// a key press. The loop after it waits until death, spawn,
								// refresh, escape and reinforcement handling are all finished, so
								// Update has applied this slot's request before the next entry.
								if ((mm.click == true)
								    && ((mm.bc.attSkill.display == 0)
								        || (mm.bc.attSkill.display == 2)
								        || (mm.attackCount2 == (mobCon.damageList2.member.Count - 1)))) {
									while (mm.keyDown == false) {
										gsWait1 [m] = true;
										yield return 0;
									}
									while((mobCon.deadlyFlag)
									      || (mobCon.spawnFlag)
									      || (mobCon.renewalNow)
									      || (escape != -1)
									      || (reinforcement != -1)){
										yield return 0;
									}
									gsWait1[m] = false;
									chk = true;
								} else {
									float timer = 0;
									while(true){
										timer += Time.deltaTime;
										// Waits mm.wait for display 0 or 2, or for display 1 on
										// the last attack; otherwise the limit is 0 and the loop
										// breaks at once as long as the frame time is positive.
										if(timer > (((mm.bc.attSkill.display==0)||(mm.bc.attSkill.display==2)||((mm.bc.attSkill.display==1)&&(mm.lastAttack)))?mm.wait:0)){break;}
										yield return 0;
									}
									while(mobCon.deadlyFlag
									      ||mobCon.spawnFlag
									      ||mobCon.renewalNow
									      || (escape != -1)
									      || (reinforcement != -1)){
										yield return 0;
									}
									chk = true;
								}
							}
						}else{
							// The switch stays on only if the next entry hits this slot again; chk
							// is reset so that entry is handled once onEnd is cleared.
							if ((mm.attackCount2 + 1 >= mobCon.damageList2.member.Count) || (mobCon.damageList2.member [mm.attackCount2 + 1].damageGroup [groupNo].hitSwitch [m] == -1)) {
								onDMstart [m] = false;
							}
							mobCon.onEnd[groupNo * 5 + m] = true;
							gsWait2[m] = false;
							chk = false;
						}
						yield return 0;
					}
					//一斉攻撃スキル
					if (mobCon.deadlyFlag 
					    && (mm.bc.attSkill.hit > 1) 
					    && (mm.bc.attSkill.display > 0)){
						mobCon.collectDeath = true;
						while(mobCon.deadlyFlag
						      ||mobCon.spawnFlag
						      || mobCon.renewalNow
						      || mobCon.collectFlags.FindIndex(a => (a)) != -1){
							string str = "Check=";
							for (int j = 0; j < deathCheck.Count; j++) {
								str += "[" + j + "]" + deathCheck[j] + "  ";
							}
							DW.GS_text[groupNo] = "[" + groupNo + "組" + m + "番]死亡演出終了待機中..." + string.Format("[deadlyFlag={0} spawnFlag={1} renewalNow={2}　collectFlags={3}( {4})]"
							                                                                                                          ,mobCon.deadlyFlag,mobCon.spawnFlag,mobCon.renewalNow,(mobCon.collectFlags.FindIndex(a => (a)) != -1),str);
							yield return 0;
						}
					}
					// The first slot to get here clears the counter; cnt then keeps that slot from
					// ending the turn below.
					if (mobCon.counter){
						mobCon.counter = false;
						cnt = true;
					}
					while(mobCon.counter || plyCon.counter){
						yield return 0;
					}
					onDMstart[m] = false;
					mobCon.allAttack = false;
					mm.lastAttack = false;
					mm.lastAttack2 = false;
					mobCon.collectDeath = false;
					
					// Pauses 0.6 of mm.wait for display 0 or 2, otherwise 0.3, before checking
					// whether the action has ended.
					yield return new WaitForSeconds(mm.bc.attSkill.display==0||mm.bc.attSkill.display==2?mm.wait*0.6f:mm.wait*0.3f);
					if (!cnt && mobCon.CheckOnDMstart()) {
						mm.bc.endDispFlg = true;
						DW.GS_text[groupNo] = "<b>(" + mm.bc.initiativeCount + "順)[" + groupNo + "組" + m + "番]次の行動者へ移行</b>\n";
					}
				}
				yield return 0;
			}
		}

	}
}
