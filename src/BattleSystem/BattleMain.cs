/*
 * Runs a turn-based battle as a state machine: a coroutine reads and advances bc.battleProc once
 * per frame, and many flags on the shared BattleCalc component are set by other components and
 * polled here. Each turn it opens command input for both sides, fills in automatic player
 * commands, resolves the chain and initiative order, and then walks bc.initiative one entry at a
 * time. For each entry it validates the actor and target, repeats the skill's hits, and writes
 * results into bc.damageList (player side) and bc.damageList2 (monster groups) before triggering
 * display. At turn end it applies continuing damage, ticks buffs, limit break and recasts, and
 * loops back. A battle-end check routes to state 900, which stops the coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0219

namespace BattleSystem
{
	/// <summary>
	/// Each Update-driven step goes through MainLoop, and every helper below works on fields of bc
	/// rather than on return values alone, so calls must keep the order MainLoop uses.
	/// </summary>
	public class BattleMain : MonoBehaviour
	{
	#region property
		public GameObject btlData;
		/// <summary>
		/// Shared battle state and calculator, taken from this same GameObject in Awake; battleProc
		/// on it is the current MainLoop state.
		/// </summary>
		public BattleCalc bc;
		public BattleMonster bm;
		/// <summary>
		/// Must be assigned in the Inspector, because Awake reads its PlayerController without a
		/// check; mobCtrl and mainMenu are used the same way.
		/// </summary>
		public GameObject playCtrl;
		public PlayerController pc;
		public GameObject mobCtrl;
		public MobController mc;
		public GameObject mainMenu;
		public mainmenu mm;
		private userDataSet userData;

		/// <summary>
		/// Collects deaths found while one HitDamage call runs; HitDamage clears it first and
		/// applies it through RemoveDeath at its end.
		/// </summary>
		private DelList dlDat = new DelList();
		/// <summary>
		/// Index into bc.initiative.dat of the action being resolved: reset to 0 in state 33, moved
		/// forward to the first usable entry by SetCmdInputThis, and incremented in state 41.
		/// </summary>
		private int ciThis;

		/// <summary>
		/// The running MainLoop enumerator, kept so state 900 can stop this exact coroutine.
		/// </summary>
		System.Collections.IEnumerator mlco;

		/// <summary>
		/// Set by CheckAbnormal inside CheckHit and read later by CalDamage and SetDamage for the
		/// same target, so CheckHit must run before them.
		/// </summary>
		private bool abnormalOnlyFlg;
		/// <summary>
		/// Lets the inspection block in state 41 run once per action; it is cleared when the
		/// display finishes.
		/// </summary>
		private bool debugFlg = false;
	#endregion

		#region callback
		// Use this for initialization
		public void Awake()
		{
			// bc and bm come from this GameObject, the other three components from the referenced
			// objects.
			bc = this.GetComponent<BattleCalc>();
			pc = playCtrl.GetComponent<PlayerController>();
			mc = mobCtrl.GetComponent<MobController>();
			mm = mainMenu.GetComponent<mainmenu>();
			bm = this.GetComponent<BattleMonster>();

			// The loop starts in Awake, so it acts on whatever battleProc bc holds from the first
			// coroutine step onward.
			mlco = MainLoop();
			StartCoroutine(mlco);
		}

		private System.Collections.IEnumerator MainLoop()
		{
			// Each pass handles one state and then yields at the bottom, so a state change takes
			// effect on the next frame; state 40 yields once more mid-step.
			while (true) {

				switch (bc.battleProc)
				{
				// データセット待ち
				case 0:
					// Waits for another component to finish loading battle data.
					if(bc.dataSetEndFlg){
						bc.battleProc = 1;
					}
					break;
				// データセット
				case 1:
					SetDataSet();
					bc.battleProc = 2;
					break;
				// データセット終了待ち
				case 2:
					// Waits until command input data has been prepared elsewhere and
					// cmdInputDataSetSwitch reports 1.
					if(bc.cmdInputDataSetSwitch == 1){
						bc.battleProc = 10;
					}
					break;
				// Opens a new input round: the executed-command list is cleared, and both input
				// switches go to 1; state 11 then waits for each side to report 3, 4 or 5.
				case 10:
					bc.cmdInputRun.Clear();
					bc.endCmdInputFlg = false;
					bc.cmdInputPlayerSwitch = 1;
					bc.cmdInputMonsteSwitch = 1;
					bc.battleProc = 11;
					break;
				// 終了待ち
				case 11:
					// Both sides at 3 is the normal finish. Mode 0 takes the menu's commands; any
					// other mode uses cmdInputplayer2 instead.
					if(bc.cmdInputPlayerSwitch == 3 && bc.cmdInputMonsteSwitch == 3){
						bc.cmdInputPlayerSwitch = 0;
						bc.cmdInputMonsteSwitch = 0;
						bc.endCmdInputFlg = true;
						DebugDisp();
						if(bc.cmdInputPlayerMode == 0){
							bc.cmdInputplayer = mm.IP;
							bc.battleProc = 20;
						} else { // 逃走非成功時
							bc.cmdInputplayer = bc.cmdInputplayer2;
							bc.battleProc = 20;
						}
					} else if(bc.cmdInputPlayerSwitch == 4 && bc.cmdInputMonsteSwitch == 3){
						if(CheckBattleEnd(1)){
							bc.battleProc = 900;
						} else {
							bc.cmdInputPlayerSwitch = 0;
							bc.cmdInputMonsteSwitch = 0;
							bc.cmdInputplayer = mm.IP;
							bc.battleProc = 20;
						}
					} else if(bc.cmdInputPlayerSwitch == 3 && bc.cmdInputMonsteSwitch == 4){
						CheckBattleEnd(2);
						bc.battleProc = 900;
					} else if(bc.cmdInputPlayerSwitch == 5 && bc.cmdInputMonsteSwitch == 3){
						CheckBattleEnd(3);
						bc.battleProc = 900;
					}
					break;
				// プレイヤーのコマンド入力チェック
				case 20:
					// Automatic command filling runs only in mode 0; other modes skip straight to
					// the chain check.
					if(bc.cmdInputPlayerMode == 0){
						CheckCmdInput();
						bc.battleProc = 21;
					} else {
						bc.battleProc = 30;
					}
					break;
				case 21:
					// CheckCmdInput sets this flag before it returns, so this state passes on the
					// next frame.
					if(bc.endCheckCmnInputFlg){
						bc.battleProc = 30;
					}
					break;
				// 扇動チェック
				case 30:
					DebugDisp();
					// CheckAssault starts the chain check; state 31 waits for it and clears the
					// flag so the next turn waits again.
					bc.CheckAssault();
					bc.battleProc = 31;
					break;
				// 扇動チェック終了待ち
				case 31:
					if(bc.endAssaultChainFlg){
						bc.battleProc = 32;
						bc.endAssaultChainFlg = false;
					}
					break;
				// 先制値チェック
				case 32:
					// CalcInitiative builds bc.initiative; state 33 waits for it and then starts
					// resolving from index 0.
					Initiative();
					bc.battleProc = 33;
					break;
				case 33:
					if(bc.endInitiativeFlg){
						bc.battleProc = 40;
						ciThis = 0;
					}
					break;
				case 40:
					// Proceeds only after the previous action's display ends. At the chain start
					// index it also waits until assChainPlaySwitch reaches 10; when that switch is
					// still 0, the else branch below prunes the chain first and sets it to 1.
					if(bc.endDispWaitFlg && (bc.assChainStartIndex != ciThis || bc.assChainPlaySwitch == 10)){
						mm.chainBonus.Clear();
						// False means no usable entry remains at or after ciThis, so the turn ends
						// through state 100.
						if(SetCmdInputThis(ciThis)){
							mm.keyDown = false;
							gameDatas.Instance.userData.PlayerPartyData.limitBreak.SetLimitPointMax();
							// The three group selectors are found by object name on every action.
							// Slots 0-4 are marked dead, then the slots that hold a monster are
							// cleared. For example, a group with 3 monsters ends with deathCheck
							// false, false, false, true, true. This needs at least three monster
							// groups and at most five monsters in each.
							List<GroupSelecter> grpsel = new List<GroupSelecter>(new GroupSelecter[] {
								GameObject.Find("G0").GetComponent<GroupSelecter>(),
								GameObject.Find("G1").GetComponent<GroupSelecter>(),
								GameObject.Find("G2").GetComponent<GroupSelecter>()
							});
							for(int k = 0; k < 3; k++){
								for(int i = 0; i < 5; i++){
									grpsel[k].deathCheck[i] = true;
								}
								for(int i = 0; i < bc.monsterParty.member[k].monsterData.Count; i++){
									grpsel[k].deathCheck[i] = false;
								}
								grpsel[k].groupDead = true;
							}
							bc.battleProc = 41;
							DebugDisp();
							// cmdInputNow is null when SetCmdInputThis cancelled the action.
							// endDispFlg is then set true, so state 41 moves on without a display.
							if(bc.cmdInputNow != null){
								if(bc.cmdInputNow.attackNo > -1 && bc.targetNonFlg == false){
									mm.TimeMeasurement = Time.realtimeSinceStartup;
									HitDamageProc(ciThis);
									mm.TimeMeasurement = Time.realtimeSinceStartup - mm.TimeMeasurement;
									mm.TimeMeasurementText1 = "計測時間　[ ダメージ計算 ]:" + mm.TimeMeasurement.ToString("0.00000");
									// One extra frame passes between the damage calculation and
									// recording and displaying the action.
									yield return 0;
									bc.cmdInputRun.Add(bc.cmdInputNow);
									// ashBU014Flg is true while the duplicate that
									// CheckBU014SkillHit inserted is resolving, and the duplicate
									// sets no recast.
									if(bc.ashBU014Flg == false){
										SetRecast();
									}
									DispEffect();
									// Cleared after the display starts; state 41 waits until
									// display code sets it true again.
									bc.endDispFlg = false;
								} else {
									bc.endDispFlg = true;
								}
							} else {
								bc.endDispFlg = true;
							}
						} else {
							mm.checkZoneEffect();
							bc.battleProc = 100;
						}
					} else
					if(bc.assChainStartIndex == ciThis && bc.assChainPlaySwitch == 0){
						// Drops chain members who can no longer act before the chain display
						// starts.
						CheckAssChainDisp();
						bc.assChainPlaySwitch = 1;
					}
					break;
				// ダメージ結果後敵のリスト表示待ち
				case 41:
					if(debugFlg == false){
						debugFlg = true;
						for(int i = 0; i < bc.damageList.member.Count; i++){
							for(int k = 0; k < bc.damageList.member[i].damageGroup[0].damage.Count; k++){
								if(bc.damageList.member[i].damageGroup[0].hitSwitch[k] > -1){
								}
							}
						}
						for(int i = 0; i < bc.damageList2.member.Count; i++){
							for(int k = 0; k < bc.damageList2.member[i].damageGroup.Count; k++){
								for(int j = 0; j < bc.damageList2.member[i].damageGroup[k].damage.Count; j++){
									if(bc.damageList2.member[i].damageGroup[k].hitSwitch[j] > -1){
									}
								}
							}
						}
					}
					if(bc.endDispFlg)
					{
						// Restores attSkill.scope when some earlier step stored the original in
						// atScopeBack.
						if(bc.atScopeBack > -1)
						{
							bc.attSkill.scope = bc.atScopeBack;
							bc.atScopeBack = -1;
						}
						
						// Order matters. A finished battle wins over everything. The next action
						// runs only while the main player character is alive and no turn-ending
						// skill hit. Otherwise the turn jumps to 200, which skips the continuing
						// damage of state 100.
						if(CheckBattleEnd(0)){
							bc.battleProc = 900;
						} else if(bc.playerPartyData.CheckDeathMain() == false && CheckTurnEndSkill() == false){
							// Only an original action may spawn a duplicate. When the duplicate
							// itself finishes, the flag is just cleared, so the duplicate cannot
							// chain again.
							if(bc.ashBU014Flg == false){
								CheckBU014SkillHit();
							} else {
								bc.ashBU014Flg = false;
							}
							ciThis++;
							bc.battleProc = 40;
							// show状態更新
							mm.statusPanels.showView();
						} else {
							bc.battleProc = 200;
						}
						debugFlg = false;
					}
					break;
				// ターン終了後
				case 100:
					// プレイヤーの扇動クリア
					bc.assChain.End();
					mm.TimeMeasurement = Time.realtimeSinceStartup;
					// CheckDotDamage reports true only after SetCmdInputThis has run past the end
					// of the list. In that case state 101 waits for the continuing-damage display;
					// otherwise the turn goes straight to 200.
					if(CheckDotDamage()){
						mm.roundEndProcess = true;
						bc.battleProc = 101;
						mm.TimeMeasurement = Time.realtimeSinceStartup - mm.TimeMeasurement;
						mm.TimeMeasurementText1 = "計測時間　[ 継続ダメージ ]:" + mm.TimeMeasurement.ToString("0.00000");
					} else {
						bc.battleProc = 200;
					}
					break;
				case 101:
					if(bc.endDispWaitFlg){
						bc.battleProc = 200;
					}
					break;

				// ターンアップ
				case 200:
					// The battle end is checked again because continuing damage may have ended it.
					// Otherwise TurnUp ticks effects and a new input round starts in mode 0.
					if(CheckBattleEnd(0)){
						bc.battleProc = 900;
					} else {
						TurnUp();
						bc.cmdInputPlayerMode = 0;
						bc.battleProc = 10;
					}
					break;

				// Unknown states do nothing, and the loop keeps yielding.
				default:
					break;
				case 900:
					// StopCoroutine on its own enumerator takes effect at the next yield, so the
					// loop never runs past this frame.
					bc.playerPartyData.limitBreak.DecLimitBreak();
					if(mlco != null){
						StopCoroutine(mlco);
					}
					break;
				}
				yield return 0;
			}
		}

		// 継続効果ダメージのチェック
		private bool CheckDotDamage()
		{
			DamageListData wkdl = new DamageListData();
			DamageListData wkdl2 = new DamageListData();
			BtlDmgList blist = new BtlDmgList();
//			ダメージリストのクリア
			bool result = false;
			bc.damageList.member.Clear();
			bc.damageList2.member.Clear();
			// Cleared so that state 101 waits until the display sets it again.
			bc.endDispWaitFlg = false;

			// Without cmdInputEndFlg both lists stay empty and false is returned.
			if(bc.cmdInputEndFlg){
				List<int> lwk = bc.playerPartyData.CheckDotDamage();
				// The player table has 14 slots with HP at i*2, MP at i*2+1 and the effect at
				// 28+i; slot 3, for example, uses indices 6, 7 and 31. Positive values become
				// attack entries, negative values become recovery entries, and zero sets neither.
				for(int i = 0; i < 14; i ++)
				{
					blist.Clear();
					if(lwk[i*2] > 0){
						blist.hpAT.Set(2, lwk[i*2]);
					} else if(lwk[i*2] < 0){
						blist.hpRE.Set(2, lwk[i*2]);
					}
					if(lwk[i*2 + 1] > 0){
						blist.mpAT.Set(2, lwk[i*2 + 1]);
					} else if(lwk[i*2 + 1] < 0){
						blist.mpRE.Set(2, lwk[i*2 + 1]);
					}
					wkdl.SetDamage(0, i, blist, false, false, false, false);
					wkdl.SetSpEffect(0, i, lwk[28 + i]);
				}

				lwk = bc.monsterParty.CheckDotDamage();
				// The monster table is 6 groups of 5 slots with 2 values each (indices 0-59), and
				// effects are read from 60 + i*5 + j. For example group 1, slot 2 reads HP at 14,
				// MP at 15 and its effect at 67.
				for(int i = 0; i < 6; i ++)
				{
					for(int j = 0; j < 5; j ++)
					{
						blist.Clear();
						// Same sign split as for players: positive values are damage, negative
						// values are recovery.
						if(lwk[i*10 + j*2] > 0){
							blist.hpAT.Set(2, lwk[i*10 + j*2]);
						} else if(lwk[i*10 + j*2] < 0){
							blist.hpRE.Set(2, lwk[i*10 + j*2]);
						}
						if(lwk[i*10 + j*2 + 1] > 0){
							blist.mpAT.Set(2, lwk[i*10 + j*2 + 1]);
						} else if(lwk[i*10 + j*2 + 1] < 0){
							blist.mpRE.Set(2, lwk[i*10 + j*2 + 1]);
						}
						wkdl2.SetDamage(i, j, blist, false, false, false, false);
						wkdl2.SetSpEffect(i, j, lwk[60 + i*5 + j]);
					}
				}
				// Only one entry is added to each list, holding all slots, so the display reads
				// all continuing damage from member 0.
				bc.damageList.member.Add(wkdl);
				bc.damageList2.member.Add(wkdl2);
				result = true;
			}
			return result;
		}

		// ターンアップの時の処理
		private void TurnUp()
		{
			int cid;
			for(int i = 0; i < bc.playerPartyData.member.Count; i ++)
			{
				CharaDataSet cds;
				cid = bc.playerPartyData.member[i];
				// Empty party slots hold -1 and are skipped; a member whose id has no entry in
				// charaData is also skipped.
				if(cid > -1)
				{
					cds = bc.charaData.Find(a => a.id == cid);
					if(cds != null)
					{
						// rise and fall tick with false, buff and debuff with true, for players
						// and monsters alike.
						cds.rise.TurnUpBuff(false);
						cds.fall.TurnUpBuff(false);
						cds.buff.TurnUpBuff(true);
						cds.debuff.TurnUpBuff(true);
					}
				}
			}
			for(int i = 0; i < bc.monsterParty.member.Count; i ++)
			{
				for(int j = 0; j < bc.monsterParty.member[i].monsterData.Count; j ++)
				{
					bc.monsterParty.member[i].monsterData[j].rise.TurnUpBuff(false);
					bc.monsterParty.member[i].monsterData[j].fall.TurnUpBuff(false);
					bc.monsterParty.member[i].monsterData[j].buff.TurnUpBuff(true);
					bc.monsterParty.member[i].monsterData[j].debuff.TurnUpBuff(true);
				}
			}
			// After the buffs tick, both parties lose limit break and player recasts count down.
			// Then the round and turn counters advance.
			bc.playerPartyData.limitBreak.DecLimitBreak();
			bc.monsterParty.limitBreak.DecLimitBreak();

			ProcRecast();

			bc.gameData.battleInfo.IncRound();
			bc.gameData.turn.Inc();
			bc.endDispWaitFlg = false;
			bc.escCheckSwitch = 0;
			// Reset so that next turn's CheckDotDamage again requires the initiative list to be
			// exhausted.
			bc.cmdInputEndFlg = false;
		}

		// リキャスト
		private void SetRecast()
		{
			// Only player actions set a recast here.
			if(bc.cmdInputNow.GetAttack() == 0)
			{
				CharaDataSet wkcds = bc.playerPartyData.GetChara(bc.cmdInputNow.attackNo);
				// MP消費を最大50%軽減
				float decmp = wkcds.GetMstoneEffect(60);
				if(decmp <= 0){
					decmp = 1;
				}else{
					decmp = (decmp <= 0.5f)? 1 - decmp : 0.5f;
				}

				// ヒールの法則リキャられるかチェック
				mm.bc.SetASEPasCha(new List<string>{"PA055"}, wkcds);
				// The PA055 passive rolls Random.Range(0, 100), which gives 0-99, so a power of 30
				// succeeds on 30 of 100 values. passiveOn is handed to SetRecast together with the
				// skill id.
				bool passiveOn = false;
				if(mm.bc.pasSkiEff.skiEff.Count > 0 ){
					// リキャされた
					passiveOn = (UnityEngine.Random.Range(0, 100) < mm.bc.pasSkiEff.skiEff[0].power);
				}

				wkcds.SetRecast(mm.bc.attSkill.id, passiveOn, decmp);
			}
		}

		// リキャスト処理
		private void ProcRecast()
		{
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;

			// Only the player party's recasts are decremented here.
			bc.playerPartyData.DecRecast();
		}

		private void CheckAssChainDisp()
		{
			// i advances only when a member is kept; RemoveAt shifts the next member into position
			// i, so the same index is checked again.
			for(int i = 0; i < bc.assChain.member.Count;)
			{
				if(bc.assChain.member[i] > -1)
				{
					CharaDataSet c = bc.playerPartyData.GetChara(bc.assChain.member[i]);
					if(c != null)
					{
						// Members are kept only when alive and CheckImproper returns 0; negative
						// ids and unknown characters are removed too.
						if(c.Death == false && c.CheckImproper() == 0){
							i++;
						} else {
							bc.assChain.member.RemoveAt(i);
						}
					} else {
						bc.assChain.member.RemoveAt(i);
					}
				} else {
					bc.assChain.member.RemoveAt(i);
				}
			}
		}

		#endregion

		#region private method

		private void DebugDisp()
		{
			List<CommandInput> wkpc = bc.cmdInputmonster;
			List<CommandInput> wkpc2 = bc.cmdInputplayer;
			InitiativeList wkpc3 = bc.initiative;
			for(int i = 0; i < wkpc2.Count; i ++)
			{
			}
			for(int i = 0; i < wkpc.Count; i ++)
			{
			}
			for(int i = 0; i < wkpc3.dat.Count; i ++)
			{
			}
		}
		// Monster側のデータセットとパーティー管理の設定
		public void SetDataSet()
		{
			bc.Init();
		}
	
		// battleEnd 0： 両方の生存チェック 1 : エスケープ成功
		private bool CheckBattleEnd(int typ)
		{
			bool result = false;
			// Bit 2 is set while players are alive and bit 1 while monsters are alive. 3 means
			// both are alive and the battle continues. 2 is a win; 1 or 0 is a loss, so losing
			// both sides counts as a loss.
			int wkwin = 0;
			switch(typ)
			{
			case 0:
				if(bc.playerPartyData.CheckDeath() == false) {
					wkwin = wkwin + 2;
				}
				if(bc.monsterParty.CheckDeath() == false) {
					wkwin = wkwin + 1;
				}
				if(wkwin < 3){ // どちらかが戦闘不能になったら
					bc.gameData.battleResult = (wkwin != 2) ? bc.gameData.battleInfo.SetBattleResult("Lose") : bc.gameData.battleInfo.SetBattleResult("Win");
					result = true;
				}
				break;
			case 1:
				if(bc.CheckEsc()){
					bc.gameData.battleResult = bc.gameData.battleInfo.SetBattleResult("Esc");
					// escCheckSwitch records the escape result: 10 for success, 11 for failure.
					// TurnUp resets it to 0.
					bc.escCheckSwitch = 10;
					result = true;
				} else {
					bc.escCheckSwitch = 11;
				}
				break;
			case 2:
				bc.gameData.battleResult = bc.gameData.battleInfo.SetBattleResult("Win");
				result = true;
				break;
			// Cases 2 and 3 are wins without any check. A typ outside 0-3 returns false.
			case 3:
				bc.gameData.battleResult = bc.gameData.battleInfo.SetBattleResult("Win");
				result = true;
				break;
			}
			return result;
		}
		// プレイヤーのコマンド設定から出来るだけ多くのコマンド設定を行う
		private void CheckCmdInput()
		{
			int cw;
			CommandInput wkci;
			// Six player slots are checked. CheckCmdInputOne returns a positive code when the slot
			// needs a command. An existing command for that attacker is updated, and a new one is
			// appended only when the slot has none.
			for(int i = 0; i < 6; i ++)
			{
				if(bc.playerPartyData.CheckDeath(i) == false){
					if((cw = bc.CheckCmdInputOne(0, i, -1)) > 0){
						if(bc.cmdInputplayer.FindIndex(a => a.attackNo == i) > -1){
							bc.ChangeCmdInputOne(bc.cmdInputplayer[bc.cmdInputplayer.FindIndex(a => a.attackNo == i)], cw);
						} else {
							wkci = new CommandInput();
							wkci.attackNo = i;
							bc.cmdInputplayer.Add(wkci);
							bc.ChangeCmdInputOne(bc.cmdInputplayer[bc.cmdInputplayer.Count -1], cw);
						}
					}
				}
			}
			bc.endCheckCmnInputFlg = true;
		}
		// スピード順番に並び替える。
		private void Initiative()
		{
			bc.CalcInitiative();
		}
		// 現在行動中のコマンド入力を取得する
		// cnt 現在処理中
		private bool SetCmdInputThis(int cnt)
		{
			InitiativeListData wki = null;
			CommandInput wkci = null;
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;

			bool result = false;
			int i;
			// Scans from cnt and skips entries with a negative no, a cmdIdx past its side's list,
			// or an attackNo below 0. The command is copied, so later target changes do not touch
			// the input lists.
			for(i = cnt; i < bc.initiative.dat.Count; i ++)
			{
				wki = bc.initiative.dat[i];
				if(wki.no > -1){
					wkci = wki.side == 0 ? (wki.cmdIdx < bc.cmdInputplayer.Count ? new CommandInput(bc.cmdInputplayer[wki.cmdIdx]) : null) :
											(wki.cmdIdx < bc.cmdInputmonster.Count ? new CommandInput(bc.cmdInputmonster[wki.cmdIdx]) : null);
					if(wkci != null && wkci.attackNo > -1)
					{
						result = true;
						ciThis = i;
						break;
					}
				}
			}
			// The loop breaks only on a usable entry, so this test holds exactly when result is
			// true; a full scan marks the command list as exhausted.
			if(i < bc.initiative.dat.Count){
				bc.cmdInputNow = wkci;
				bc.initiativeCount = ciThis;
				if(result)
				{
					// Even with result true, cmdInputNow may end up null below (no skill, dead
					// actor, status or debuff). The caller then treats this as a skipped action.
					if(wkci != null && wkci.attackNo > -1 && wkci.GetSkill() != null){
						// スキルがある場合
						// かばうリセット
						bc.protector = -1;
						bc.protectionPow = 0;
						bc.ward = -1;
						CharaDataSet wkcds;
						if(wki.side == 0){
							wkcds = wkpp.GetChara(wkci.attackNo);
							if(wkcds.Death == false){
								int imp = wkcds.CheckImproper();
								// CheckImproper codes 1 and 5 cancel the action, and codes 2-4
								// pass the command to the party's handlers. Any other code runs
								// the debuff checks.
								switch(imp){
								case 1:
								case 5:
									bc.cmdInputNow = null;
									break;
								case 2: // 石化
									wkpp.SetBattleDE004(wkci);
									break;
								case 3: // くひ
									wkpp.SetBattleDE005(wkci);
									break;
								case 4: // かみつき
									wkpp.SetBattleDE011(wkci, wkmp);
									break;
								default:    // 魅了、暗闇、封魔 チェック
									// DE012 cancels the action when Random.Range(0, 99) is above
									// 50, which is 48 of its 99 values. DE003 cancels even-type
									// skills and DE008 odd-type skills. None of them cancels a
									// skill with classification 3.
									if(((wkcds.debuff.FindBuff("DE012") == true && UnityEngine.Random.Range(0, 99) > 50 ) ||
										  (wkcds.debuff.FindBuff("DE003") == true && wkci.GetSkill().type % 2 == 0) ||
										  (wkcds.debuff.FindBuff("DE008") == true && wkci.GetSkill().type % 2 == 1)) && (wkci.GetSkill().classification != 3))
									{
										bc.cmdInputNow = null;
										break;
									}
									// When the skill's AT022 power at its level exceeds the
									// actor's current sp, the action is cancelled, but the target
									// check below still runs and sets targetNonFlg.
									SkillEffect ef = wkci.GetSkill().effect.Find(a => a.id == "AT022");
									if(ef != null){
										if(ef.GetPower(wkci.GetSkill().level) > wkcds.sp.now)
										{
											bc.cmdInputNow = null;
										}
									}
									// For player actors, pattern 0 aims at monsters and every
									// other pattern at players.
									if(wkci.pattern == 0){
										CheckTargetMonster(wkci);
									} else{
										CheckTargetPlayer(wkci);
									}
									break;
								}
							} else {
								bc.cmdInputNow = null;
							}
						} else {
							// A monster command whose index is outside its group skips every
							// check, and the copied command stays as cmdInputNow.
							if(wkci.indexNo[0] < bc.monsterParty.member[wkci.attackNo].monsterData.Count)
							{
								MonsterDataSet mds = bc.monsterParty.member[wkci.attackNo].monsterData[wkci.indexNo[0]];
								// 石化チェック
								int imp = mds.CheckImproper();
								switch(imp){
								case 1:
								case 5:
									bc.cmdInputNow = null;
									break;
								case 2: // 石化
									wkmp.SetBattleDE004(wkci);
									break;
								case 3: // くひ
									wkmp.SetBattleDE005(wkci);
									break;
								case 4: // かみつき
									wkmp.SetBattleDE011(wkci, wkpp);
									break;
								default:    // 魅了、暗闇、封魔 チェック
									// Here DE012 uses Random.Range(0, 100) >= 50, which is 50 of
									// its 100 values. For monster actors, pattern 1 aims at
									// players and every other pattern at monsters.
									if( ((mds.debuff.FindBuff("DE012") == true && UnityEngine.Random.Range(0, 100) >= 50 ) ||
										   (mds.debuff.FindBuff("DE003") == true && wkci.GetSkill().type % 2 == 0) ||
										   (mds.debuff.FindBuff("DE008") == true && wkci.GetSkill().type % 2 == 1)) && (wkci.GetSkill().classification != 3)
									  )
									{
										bc.cmdInputNow = null;
										break;
									}
									if(wkci.pattern == 1){
										CheckTargetPlayer(wkci);
									} else	{
										CheckTargetMonster(wkci);
									}
									break;
								}
							}
						}
					} else {
						// スキルが無い場合
						bc.cmdInputNow = null;
					}
				}
			} else {
				bc.cmdInputEndFlg = true;
			}
			return result;
		}
		// 選択できないターゲット（死亡、単体にはちゃんと入っている
		// の場合の処理
		private void CheckTargetMonster(CommandInput wkci)
		{
			int wkta = wkci.targetNo;
			int wkin = wkci.indexNo[1];
			int packNo = -1;
			int newInx = -1;
			int newMinHpVal = int.MaxValue;
			bool nonFlg = false;

			MonsterPartyDataSet wkmp = bc.monsterParty;
			SkillDataSet wkii = wkci.GetSkill();

			// A group of -1 means there is no target. targetNonFlg then makes HitDamageProc and
			// DispEffect do nothing.
			if(wkta == -1)
			{
				bc.targetNonFlg = true;
				return;
			}
			// A slot inside the group's count is kept without any further check. Only an
			// out-of-range slot is replaced, first from the same group through GetTargetNo.
			if(wkin >= wkmp.member[wkta].monsterData.Count){
				// 一体の場合 あくまでも、単体は単体です。
				if((wkin = wkmp.GetTargetNo(wkta, 0)) > -1){
					wkci.indexNo[1] = wkin;
				} else {
					// The fallback takes the candidate with the lowest current HP from the other
					// groups. With candidates at 40 HP in group 0 and 25 HP in group 2, group 2
					// wins. On a tie the earlier group wins because the comparison is strict. With
					// no candidate, target and slot become -1.
					for(int j = 0; j < 3; j ++)
					{
						if(j != wkta && wkmp.member[j].monsterData.Count > 0){
							int ii = wkmp.GetTargetNo(j, 0);
							if((wkin = ii) > -1){
								if(newMinHpVal > wkmp.member[j].monsterData[wkin].status.hp.now){
									newMinHpVal = wkmp.member[j].monsterData[wkin].status.hp.now;
									packNo = j;
									newInx = wkin;
								}
							}
						}
					}
					wkci.targetNo = packNo;
					wkci.indexNo[1] = newInx;
					if(packNo == -1){
						nonFlg = true;
					}
				}
			}
			bc.targetNonFlg = nonFlg;
		}
		// 選択できないターゲット（死亡、単体にはちゃんと入っている
		// の場合の処理
		private void CheckTargetPlayer(CommandInput wkci)
		{
			int wkta = wkci.targetNo;
			int packNo = -1;
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			SkillDataSet wksd = wkci.GetSkill();
			// RE002 and RE003 keep the chosen slot even when it is empty or dead, so revive skills
			// can reach fallen members.
			if(wksd.CheckEffect("RE002") || wksd.CheckEffect("RE003")){
				packNo = wkta;
			} else {
				if(wkpp.member[wkta] == -1 || (wkpp.member[wkta] > -1 && wkpp.GetChara(wkta).Death == true)){
					if(wksd != null){
						// Scope 6 also keeps the slot. Otherwise GetAITarget picks a new one, with
						// 2 when CheckSkillType returns 1 and 3 otherwise.
						if(wksd.scope != 6){
							if(wksd.CheckSkillType() != 1){
								packNo = wkpp.GetAITarget(wkci, 3, 0);
							} else {
								packNo = wkpp.GetAITarget(wkci, 2, 0);
							}
						} else {
							packNo = wkta;
						}
					} else {
						packNo = wkta;
					}
				} else {
					packNo = wkta;
				}
			}
			wkci.targetNo = packNo;
			if(packNo > -1)
			{
				bc.targetNonFlg = false;
			}
			else
			{
				bc.targetNonFlg = true;
			}
		}
		//　スキルの対象範囲からターゲットになる処理か決める
		private int CheckScope(CommandInput wkci)
		{
			SkillDataSet wksd = wkci.GetSkill();
			int wkint = 0;
			// Maps the skill scope to 0, 1 or 2. Scopes 0, 4 and 5 give 1 only for patterns 1 and
			// 10, and unlisted scopes give 0.
			switch(wksd.scope)
			{
			case 0:
			case 4:
			case 5:
				if(wkci.pattern == 1 || wkci.pattern == 10) wkint = 1;
				break;
			case 2:
			case 7:
				wkint = 1;
				break;
			case 3:
			case 8:
			case 9:
			case 10:
			case 11:
				wkint = 2;
				break;
			}
			return wkint;
		}


		// 抗い側の選出チェック
		private bool AntiSelectTargetPlayer(CommandInput wkci, int per)
		{
			bool result = false;
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;
			// Types 0 and 1 pick a player target through GetAITarget and set pattern 10. Every
			// other type picks a monster group by HP and sets pattern 0.
			switch(wkci.GetSkill().type)
			{
			case 0:
			case 1:
				wkci.targetNo = wkpp.GetAITarget(wkci, 3, 0);
				wkci.pattern = 10;
				result = true;
				break;
			case 2:
			case 3:
				result = wkmp.GetTargetGroupHP(wkci, 100, 0);
				wkci.pattern = 0;
				break;
			default:
				result = wkmp.GetTargetGroupHP(wkci, 100, 0);
				wkci.pattern = 0;
				break;
			}
			return result;
		}
		// 抗い側の選出チェック
		private bool AntiSelectTargetMonster(CommandInput wkci, int per)
		{
			bool result = false;
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;
			// The mirror of AntiSelectTargetPlayer: types 0 and 1 pick a monster group with
			// pattern 11, and the rest pick a player with pattern 1.
			switch(wkci.GetSkill().type)
			{
			case 0:
			case 1:
				result = wkmp.GetTargetGroupHP(wkci, 100, 0);
				wkci.pattern = 11;
				break;
			case 2:
			case 3:
				wkci.targetNo = wkpp.GetAITarget(wkci, 3, 0);
				result = true;
				wkci.pattern = 1;
				break;
			default:
				wkci.targetNo = wkpp.GetAITarget(wkci, 3, 0);
				result = true;
				wkci.pattern = 1;
				break;
			}
			return result;
		}
		// 死者をもう一度対象とした場合に不発させる。
		private void RemoveCmdInput(int sid, int no, int gno)
		{
			List<CommandInput> wkcis;
			int wki;
		
			// Matching commands are disabled by setting attackNo to -1 rather than removed, so
			// list positions referenced through cmdIdx stay valid, and SetCmdInputThis skips them.
			if(sid == 0){
				wkcis = bc.cmdInputplayer;
				while((wki = wkcis.FindIndex(a => a.attackNo == no)) > -1){
					wkcis[wki].attackNo = -1;
				}
			} else {
				wkcis = bc.cmdInputmonster;
				while((wki = wkcis.FindIndex(a => a.attackNo == no && a.indexNo[0] == gno)) > -1){
					wkcis[wki].attackNo = -1;
				}
			}
		}
		// 死者を全てリストから取り除く。
		private void RemoveDeath()
		{
			// Applies the deaths gathered during this HitDamage to the initiative list and all
			// command lists at once.
			dlDat.DeleteList(bc.initiative, bc.cmdInputplayer, bc.cmdInputmonster, bc.cmdInputRun);
		}

		// 死亡リストに登録しとく
		private void RemoveDeathAdd(int cino, int sid, int no, int gno)
		{
			dlDat.Add(cino, sid, no, gno);
		}
		#endregion

		#region public method

		// ダメージ計算の本体
		private void HitDamageProc(int cithis)
		{
			int startNo = 0;
			bc.damageList.member.Clear();
			bc.damageList2.member.Clear();
			// Both lists are cleared first, so an action without a target leaves them empty.
			if(bc.targetNonFlg)
			{
				return;
			}

			// 現在の行動予定者のスキル取得
			int targetType = bc.cmdInputNow.GetTarget();
			bc.SearchSkill(bc.cmdInputNow);

			// SearchSkill sets attSkill before CheckSkillBoost and ChangeScopeDisp read it.
			CheckSkillBoost(bc.cmdInputNow.GetAttack());

			int atScope = bc.attSkill.ChangeScopeDisp();
			// startNo is passed to HitDamage as mod. It is 0 (single target) when bit 1 or bit 128
			// is set, or when bit 256 is set and the skill hits at least twice; otherwise it is 1
			// (range).
			if((atScope & 129) > 0 || 
				 ((atScope & 256) > 0 && bc.attSkill.hit >= 2))
			{
				startNo = 0;
			} else
			{
				startNo = 1;
			}
			// Both parties' battle HP is set before the HitDamage calls, which then test and
			// reduce it through CheckBattleAlive and SubBattle.
			bc.playerPartyData.SetBattleHPAll();
			bc.monsterParty.SetBattleHPAll();
			if((atScope & 1) > 0) {
				if(targetType == 0)
				{ // 対象が味方
					HitDamage(bc.cmdInputNow, 0, 0, 0, startNo);
				} else
				{ // 対象が敵
					HitDamage(bc.cmdInputNow, 1, bc.cmdInputNow.targetNo, bc.cmdInputNow.targetNo, startNo);
				}
			} else if((atScope & 2) > 0) {
				if(targetType == 0)
				{ // 対象が味方
					// Target 0 with the main character alive, or target 1 with the main character
					// dead, picks player slots 0-2; every other case picks 3-5. For example,
					// target 1 with the main character alive gives 3-5.
					if((bc.cmdInputNow.targetNo == 0 && bc.playerPartyData.CheckDeathMain(0) == false) ||
					   (bc.cmdInputNow.targetNo == 1 && bc.playerPartyData.CheckDeathMain(1) == true))
					{
						HitDamage(bc.cmdInputNow, 0, 0, 2, startNo);
					} else
					{
						HitDamage(bc.cmdInputNow, 0, 3, 5, startNo);
					}
				} else
				{ // 対象が敵
					HitDamage(bc.cmdInputNow, 1, bc.cmdInputNow.targetNo, bc.cmdInputNow.targetNo, startNo);
				}
			} else if((atScope & 16) > 0 && 
								(atScope & 32) > 0) {
				// With bits 16 and 32 both sides are hit. Bit 4 limits this to players 0-5 and
				// monster groups 0-2. Bits 8 and 64 widen it to 0-13 and 0-5 and then remove the
				// attacker's own entries.
				if((atScope & 4) > 0) {
					HitDamage(bc.cmdInputNow, 0, 0, 5, startNo);
					HitDamage(bc.cmdInputNow, 1, 0, 2, startNo);
				} else if((atScope & 8) > 0 && (atScope & 64) > 0) {
					HitDamage(bc.cmdInputNow, 0, 0, 13, startNo);
					HitDamage(bc.cmdInputNow, 1, 0, 5, startNo);
					HitDamageAttackRemove();
				} else{
					HitDamage(bc.cmdInputNow, 0, 0, 5, startNo);
					HitDamage(bc.cmdInputNow, 1, 0, 2, startNo);
				}
			} else if((atScope & 4) > 0){
				if(targetType == 0){
					HitDamage(bc.cmdInputNow, 0, 0, 5, startNo);
				} else {
					HitDamage(bc.cmdInputNow, 1, 0, 2, startNo);
				}
			} else {
				if(targetType == 0){
					HitDamage(bc.cmdInputNow, 0, 0, 13, startNo);
				} else {
					HitDamage(bc.cmdInputNow, 1, 0, 5, startNo);
				}
			}
		}

		// ダメージ対象がすべて(ALL)場合　ブレイ福とジワ攻撃とかの場合
		private void HitDamageAttackRemove()
		{
			// Clears the attacker's own entry in every damage list member and calls SetBattleHP
			// for the attacker alone, on the attacker's own side.
			if(bc.cmdInputNow.GetAttack() == 0)
			{
				for(int i = 0; i < bc.damageList.member.Count; i ++)
				{
					bc.damageList.member[i].damageGroup[0].ClearDamageBuff(bc.cmdInputNow.attackNo);
				}
				bc.playerPartyData.SetBattleHP(bc.cmdInputNow.attackNo);
			} else
			{
				for(int i = 0; i < bc.damageList2.member.Count; i ++)
				{
					bc.damageList2.member[i].damageGroup[bc.cmdInputNow.attackNo].ClearDamageBuff(bc.cmdInputNow.indexNo[0]);
				}
				bc.monsterParty.SetBattleHP(bc.cmdInputNow.attackNo, bc.cmdInputNow.indexNo[0]);
			}
		}


		// 一体に対してのダメージ結果を生成する。
		private BtlDmgList HitDamageOne(CommandInput cinow, LimitData limit)
		{
			BtlDmgList wk = null;
			// Returns null when SearchChara fails. CalCorrect must run before CalDamage, and
			// CheckHit runs first among CalDamage's arguments.
			if(bc.SearchChara(cinow)){
				bc.CalCorrect();
				wk = CalDamage(cinow, CheckHit(), limit);
			}
			return wk;
		}

		// 通常のダメージ結果を生成する
		private bool ProcDamageHeal(CommandInput cinow, int sid, int st, int ed, int mod, LimitData limit)
		{
			BtlDmgList wk = null;
			// A false result tells HitDamage to stop repeating hits. The range path keeps true
			// unless the attacker dies, and the non-normal path always returns false.
			bool result = true;
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;
			SkillDataSet wksd = cinow.GetSkill();
			int wkint = wksd.ChangeScopeDisp();
			DamageListData wkdl = new DamageListData();
			DamageListData wkdl2 = new DamageListData();

			wkdl.SetCategory(cinow.category);
			wkdl2.SetCategory(cinow.category);
			if(wksd.type < 6)
			{
				if(bc.skillBoostFlg){
					wkdl.OnBoost();
					wkdl2.OnBoost();
				}
				// 対象をランダムにするスキルがあると上書きされてしまう。
				// 範囲変更分何よりも先に行う必要がある。
				if((wksd.ChangeScopeDisp() & 65536) > 0)
				{
					if(cinow.GetTarget() == 0){ // じわじわ攻撃は死んでる人を拾う不具合のため
						if((wksd.ChangeScopeDisp() & 4096) > 0)
						{
							cinow.targetNo = wkpp.GetAIRnd2(wkint);
						} else
						{
							cinow.targetNo = wkpp.GetAIRnd(wkint);
						}
					} else
					{
						wkmp.GetTargetRandomAllAlive(cinow);
					}
				}
				// 各対象ごとの処理
				if(mod == 0){
					// ダメージ系
					wk = HitDamageOne(cinow, limit);
					// A result is recorded only when both attid and defid are 0 or higher;
					// otherwise this repeat adds nothing.
					if(bc.attid > -1 && bc.defid > -1)
					{
						if(sid == 0)
						{
							SetDamage(cinow.pattern, cinow.attackNo, cinow.indexNo[0], 
												cinow.targetNo, cinow.indexNo[1],
							          wkdl, wkdl2, wk);
							bc.damageList.member.Add(wkdl);
							bc.damageList2.member.Add(wkdl2);

							if(wkpp.CheckBattleAlive(cinow.targetNo))
							{
								// The target dies when SubBattle reports false or the newest list
								// entry is deadly. Repeats stop when the attacker is someone else,
								// the skill has no overkill, and GetTarget finds no next target.
								if(wkpp.SubBattle(cinow.targetNo, wk) == false || // dmgValは期待値なので
							   	   (bc.damageList.CheckDeadly(bc.damageList.member.Count - 1, 
									                       0,
																				cinow.targetNo) == true))
								{
									wkpp.DeathBattleHP(cinow.targetNo);
									RemoveDeathAdd(ciThis, 0, cinow.targetNo, -1);
									if(cinow.attackNo != cinow.targetNo){
										if(wksd.CheckOverKill() == false && wkpp.GetTarget(cinow, 1) == false){
											result = false;
										}
									}
								}
							}
							// Patterns 1 and 11 mean a monster attacked a player; any return
							// damage is taken from that monster, and its death also stops the
							// repeats.
							if(cinow.pattern == 1 ||
								 cinow.pattern == 11)
							{
								if(wkmp.CheckBattleAlive(cinow.attackNo, cinow.indexNo[0]))
								{
									if(wkmp.SubBattle2(cinow.attackNo, cinow.indexNo[0], wk) == false) // dmgValは期待値なので
									{
										RemoveDeathAdd(ciThis, 1, cinow.attackNo, cinow.indexNo[0]);
										wkmp.DeathBattleHP(cinow.attackNo, cinow.indexNo[0]);
										result = false;
									}
								}
							}
						} else
						{
							SetDamage(cinow.pattern, cinow.attackNo, cinow.indexNo[0], 
												cinow.targetNo, cinow.indexNo[1],
							          wkdl, wkdl2, wk);
							bc.damageList.member.Add(wkdl);
							bc.damageList2.member.Add(wkdl2);
							if(wkmp.CheckBattleAlive(cinow.targetNo, cinow.indexNo[1]))
							{
								if(wkmp.SubBattle(cinow.targetNo, cinow.indexNo[1], wk) == false || // dmgValは期待値なので
							   	   bc.damageList2.CheckDeadly(bc.damageList2.member.Count - 1, cinow.targetNo, cinow.indexNo[1]) == true)
								{
									wkmp.DeathBattleHP(cinow.targetNo, cinow.indexNo[1]);
									RemoveDeathAdd(ciThis, 1, cinow.targetNo, cinow.indexNo[1]);
									// For monster targets, repeats stop only when both the single
									// and the group HP target searches fail, and only when result
									// is still true.
									if(cinow.attackNo != cinow.targetNo || (cinow.attackNo == cinow.targetNo && cinow.indexNo[0] != cinow.indexNo[1])){
										if(wksd.CheckOverKill() == false && 
											 wkmp.GetTargetHP(cinow, 100, 1, false) == false &&  // 単体生存状態
											 wkmp.GetTargetGroupHP(cinow, 100, 1) == false &&        // 全体生存状態
											 result == true)
										{
											result = false;
										}
									}
								}
							}
							if(cinow.pattern == 0 ||
								 cinow.pattern == 10)
							{
								if(wkpp.CheckBattleAlive(cinow.attackNo))
								{
									if(wkpp.SubBattle2(cinow.attackNo, wk) == false) // dmgValは期待値なので
									{
										RemoveDeathAdd(ciThis, 0, cinow.attackNo, -1);
										wkpp.DeathBattleHP (cinow.attackNo);
										result = false;
									}
								}
							}
						}
					}
				} else
				{
					if(sid == 0)
					{
							// The range path gathers all targets into one pair of entries and adds
							// it once after the loop, while the single path adds one pair per
							// repeat.
							for(int i = st; i <= ed; i ++)
							{
								// 通常ダメージ
								
								//死亡設定と戦闘不能の所
								if(i < wkpp.member.Count)
								{
									if(wkpp.member[i] > -1)
									{
										// 回復叫びは死者対象なので、必ず通す
										if(CheckRE002003() == true || wkpp.CheckBattleAlive(i) == true){
											cinow.targetNo = i;
											wk = HitDamageOne(cinow, limit);
											SetDamage(cinow.pattern, cinow.attackNo, 
																cinow.indexNo[0],
			                          cinow.targetNo, -1,
			                          wkdl, wkdl2, wk);
											if(wkpp.CheckBattleAlive(cinow.targetNo)){
												if(wkpp.SubBattle(cinow.targetNo, wk) == false || wkdl.CheckDeadly(0, cinow.targetNo) == true){ // dmgValは期待値なので
													wkpp.DeathBattleHP(cinow.targetNo);
													RemoveDeathAdd(ciThis, 0, cinow.targetNo, -1);
												}
											}

											if(cinow.pattern == 1 || 
												 cinow.pattern == 11){
												if(wkmp.CheckBattleAlive(cinow.attackNo, cinow.indexNo[0]))
												{
													if(wkmp.SubBattle2(cinow.attackNo, cinow.indexNo[0], wk) == false) // dmgValは期待値なので
													{
														RemoveDeathAdd(ciThis, 1, cinow.attackNo, cinow.indexNo[0]);
														wkmp.DeathBattleHP(cinow.attackNo, cinow.indexNo[0]);
														result = false;
													}
												}
											}
										}
									}
								}
							}
							bc.damageList.member.Add(wkdl);
							bc.damageList2.member.Add(wkdl2);
					} else
					{
							// 配列の範囲に入っているか？
							for(int i = st; i <= ed; i ++)
							{
								if(i < wkmp.member.Count)
								{
									for(int j = 0; j < wkmp.member[i].monsterData.Count; j ++)
									{
										if(wkmp.CheckBattleAlive(i, j)){
											cinow.targetNo = i;
											cinow.indexNo[1] = j;
											wk = HitDamageOne(cinow, limit);
											SetDamage(cinow.pattern, cinow.attackNo, 
																cinow.indexNo[0],
			                          cinow.targetNo, cinow.indexNo[1],
			                          wkdl, wkdl2, wk);
											if(wkmp.CheckBattleAlive(cinow.targetNo, cinow.indexNo[1]))
											{
												if(wkmp.SubBattle(cinow.targetNo, cinow.indexNo[1], wk) == false || wkdl2.CheckDeadly(cinow.targetNo, cinow.indexNo[1]) == true){ // dmgValは期待値なので
													wkmp.DeathBattleHP(cinow.targetNo, cinow.indexNo[1]);
													RemoveDeathAdd(ciThis, 1, cinow.targetNo, cinow.indexNo[1]);
												}
											}

											if(cinow.pattern == 0 || 
												 cinow.pattern == 10){
												if(wkpp.CheckBattleAlive(cinow.attackNo)){
													if(wkpp.SubBattle2(cinow.attackNo, wk) == false) // dmgValは期待値なので
													{
														RemoveDeathAdd(ciThis, 0, cinow.attackNo, -1);
														wkpp.DeathBattleHP(cinow.attackNo);
														result = false;
													}
												}
											}
										}
									}
								}
							}
							bc.damageList.member.Add(wkdl);
							bc.damageList2.member.Add(wkdl2);
					}
				}
			} else
			{
				// 通常スキル以外の場合 ひとかたまり ボーナスは無効
				wk = HitDamageOne(cinow, limit);
				// Non-normal skills go through SetDamageListOther. A monster attacker is recorded
				// dead when the result has bit 0x100 set and bit 16 clear.
				int wkres = SetDamageListOther(cinow, bc.valOther == 1, wkdl, wkdl2);
				if((wkres & 0x100) > 0 && (wkres & 16) == 0
						&& cinow.GetAttack() == 1)
				{
					RemoveDeathAdd(ciThis, 1, cinow.attackNo, cinow.indexNo[0]);
				}
				bc.damageList.member.Add(wkdl);
				bc.damageList2.member.Add(wkdl2);
				result = false;
			}
			return result;
		}

		// バフ系の結果生成
		private bool ProcBuff(CommandInput cinow, int sid, int st, int ed, int mod, SkillDataSet sd)
		{
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;
			CharaDataSet cds = null;
			MonsterDataSet mds = null;
			bool result = false;
			// result stays false when no buff was written, for example when the caster cannot be
			// found, and that stops HitDamage's repeats.
			Buff buf = new Buff();
			DamageListData wkdl = new DamageListData();
			DamageListData wkdl2 = new DamageListData();
			if(cinow.GetAttack() == 0){
				cds = wkpp.GetChara(cinow.attackNo);
			} else {
				mds = wkmp.GetMonster(cinow.attackNo, cinow.indexNo[0]);
			}
			if(bc.skillBoostFlg){
				wkdl.OnBoost();
				wkdl2.OnBoost();
			}
			wkdl.SetCategory(cinow.category);
			wkdl2.SetCategory(cinow.category);

			if(mod == 0)
			{
				if(sid == 0)
				{
					if(cinow.GetAttack() == 0){
						if(cds != null)
						{
							// Buff values come from the caster's status through GetBuffDatas,
							// never from the target's.
							wkdl.SetBuff(0, cinow.targetNo, sd.GetBuffDatas(cds.status));
							bc.damageList.member.Add(wkdl);
							result = true;
						}
					} else {
						if(mds != null)
						{
							wkdl.SetBuff(0, cinow.targetNo, sd.GetBuffDatas(mds.status));
							bc.damageList.member.Add(wkdl);
							result = true;
						}
					}
				} else 
				{
					if(cinow.GetAttack() == 0){
						if(cds != null)
						{
							wkdl2.SetBuff(cinow.targetNo, cinow.indexNo[1], sd.GetBuffDatas(cds.status));
							bc.damageList2.member.Add(wkdl2);
							result = true;
						}
					} else {
						if(mds != null)
						{
							wkdl2.SetBuff(cinow.targetNo, cinow.indexNo[1], sd.GetBuffDatas(mds.status));
							bc.damageList2.member.Add(wkdl2);
							result = true;
						}
					}
				}
			} else
			{
				if(sid == 0)
				{
					for(int i = st; i <= ed; i ++)
					{
						
						if(i < wkpp.member.Count && wkpp.member[i] > -1 && 
								wkpp.CheckBattleAlive(i) == true){
							if(cinow.GetAttack() == 0){
								if(cds != null)
								{
									wkdl.damageGroup[0].SetBuff(i, sd.GetBuffDatas(cds.status));
									result = true;
								}
							} else {
								if(mds != null)
								{
									wkdl.damageGroup[0].SetBuff(i, sd.GetBuffDatas(mds.status));
									result = true;
								}
							}
						}
					}
					bc.damageList.member.Add(wkdl);
				} else 
				{
					// The monster range fills damageGroup i of wkdl and then appends wkdl to
					// damageList2.
					for(int i = st; i <= ed; i ++)
					{
						if(i < wkmp.member.Count)
						{
							for(int j = 0; j < wkmp.member[i].monsterData.Count; j ++ )
							{
								if(wkmp.CheckBattleAlive(i, j) == true)
								{
									if(cinow.GetAttack() == 0){
										if(cds != null)
										{
											wkdl.damageGroup[i].SetBuff(j, sd.GetBuffDatas(cds.status));
											result = true;
										}
									} else {
										if(mds != null)
										{
											wkdl.damageGroup[i].SetBuff(j, sd.GetBuffDatas(mds.status));
											result = true;
										}
									}
								}
							}
						}
					}
					bc.damageList2.member.Add(wkdl);
				}
			}
			return result;
		}

		// 	蘇生スキルは別扱い
		private bool CheckRE002003()
		{
			bool result = false;
			// Refreshes bc.repSkiEff as a side effect, and other code may read it afterwards.
			bc.SetASERep(new List<string>{"RE002", "RE003"});

			if(bc.repSkiEff.skiEff.Count > 0 ){
				result = true;
			}
			return result;
		}

		// ダメージ計算
		private void HitDamage(CommandInput cinow, int sid, int st, int ed, int mod)
		{
			PlayerPartyDataSet wkpp = bc.playerPartyData;
			MonsterPartyDataSet wkmp = bc.monsterParty;
			dlDat.Clear();
			int end = 0;
			SkillDataSet sd = bc.attSkill;
			// 審判のチェック 
			int oc = CheckBU013SkillHit(cinow);

			// In single mode the target is re-rolled at random when CheckDeath(cinow) reports
			// false. Revive skills on players are never re-rolled.
			if(mod == 0){
				if(cinow.GetTarget() == 0)
				{ // 対象が味方
					// 死亡してない対象をターゲットする
					if(CheckRE002003() == false)
					{
						if(wkpp.CheckDeath(cinow) == false){ // 死亡しているか
							cinow.targetNo = wkpp.GetAIRnd(sd.scope);
						}
					}
				} else
				{
					if(wkmp.CheckDeath(cinow) == false){ // 死亡しているか
						wkmp.GetTargetRandomAllAlive(cinow);
					}
				}
			}
			// A null attSkill is handled by the item path, which makes one pass with the item's
			// limits and charges no MP.
			if(sd != null ){
				do{
					if(sd.type != 2 && sd.type != 3){ // いわゆる通常スキル
						if(ProcDamageHeal(cinow, sid, st, ed, mod, null) == false){ // 通常の対象がいないのと同じ
							break;
						}
					} else { // バフ系のスキルなら
						if(ProcBuff(cinow, sid, st, ed, mod, sd) == false){
							break;
						}
					}
					// The count is checked after each pass, so the body runs at least once even
					// when oc is 0.
					if(++end >= oc){
						break;
					}
				} while(1 == 1);
				// The duplicate action from CheckBU014SkillHit charges no MP.
				if(cinow.attackNo > -1 && bc.ashBU014Flg == false)
				{
					if(cinow.GetAttack() == 0)
					{
						// 自動MP消費設定
						bool passiveOn = false;
						bc.SetASEPasCha(new List<string>{"PA030"}, wkpp.GetChara(cinow.attackNo));
						if(bc.pasSkiEff.skiEff.Count > 0 ){
							// 意気衝天された
							passiveOn = (UnityEngine.Random.Range(0, 100) < bc.pasSkiEff.skiEff[0].power);
						}
						// パッシブによるMP消費のオミット
						int bairitsu = (sd.type != 0) ? wkpp.GetChara(cinow.attackNo).CheckRate(passiveOn) : 
							((wkpp.GetChara(cinow.attackNo).CheckRate(passiveOn) != 0) ? 1 : 0);
						wkpp.SubMP(cinow.attackNo, cinow.GetSkill().culcMP() * bairitsu);
					} else
					{
						bool passiveOn = false;
						// A monster pays MP only for skill types below 6, and only when the
						// monster exists.
						if(sd.type < 6 && wkmp.GetMonster(cinow.attackNo, cinow.indexNo[0]) != null)
						{
							bc.SetASEPasMob(new List<string>{"PA030"}, wkmp.GetMonster(cinow.attackNo, cinow.indexNo[0]));
							if(bc.pasSkiEff.skiEff.Count > 0 ){
								// 意気衝天された
								passiveOn = (UnityEngine.Random.Range(0, 100) < bc.pasSkiEff.skiEff[0].power);
							}
							// パッシブによるMP消費のオミット
							int bairitsu = (sd.type != 0) ? wkmp.GetMonster(cinow.attackNo, cinow.indexNo[0]).CheckRate(passiveOn) : 
								((wkmp.GetMonster(cinow.attackNo, cinow.indexNo[0]).CheckRate(passiveOn) != 0) ? 1 : 0);
							wkmp.SubMP(cinow.attackNo, cinow.indexNo[0], cinow.GetSkill().culcMP() * bairitsu);
						}
					}
				}
			} else {
				// アイテムの場合
				ItemDataSet ii = cinow.GetItem();
				if(ii != null)
				{
					sd = cinow.GetSkill();
					if(sd != null)
					{
						if(sd.type != 2 && sd.type != 3){ // いわゆる通常スキル
							ProcDamageHeal(cinow, sid, st, ed, mod, ii.limit);
						} else { // バフ系のスキルなら
							ProcBuff(cinow, sid, st, ed, mod, sd);
						}
					}
				}
			}
			RemoveDeath();
		}

		// 審判を先にチェックしておきます
		// 候補が一体の時は、テーブルに変化がないので安全です。
		private int CheckBU013SkillHit(CommandInput ci)
		{
			int result = 0;
			if(bc.cmdInputNow.attackNo > -1)
			{
				if(ci.GetAttack() == 0)
				{
					// A player actor is looked up by id through playerPartyData.member. A missing
					// character leaves the result at 0.
					CharaDataSet cds = bc.charaData.Find(a => a.id == bc.playerPartyData.member[ci.attackNo]);
					if(cds != null){
						if(cds.FindBuff(13) && bc.attSkill.type == 1 && bc.attSkill.classification < 2){
							result = bc.attSkill.hit + 1;
						} else {
							result = bc.attSkill.hit;
						}
					}
				} else
				{
					if(ci.indexNo[0] < bc.monsterParty.member[ci.attackNo].monsterData.Count){
						if(bc.monsterParty.member[ci.attackNo].monsterData[ci.indexNo[0]].FindBuff(13) && bc.attSkill.type == 1 && bc.attSkill.classification < 2){
							result = bc.attSkill.hit + 1;
						} else {
							result = bc.attSkill.hit;
						}
					}
				}
			}
			return result;
		}

		// 抗いをチェックしておきます。
		private void CheckBU014SkillHit()
		{
			// Cleared first, so the flag is true only when a duplicate was just inserted.
			bc.ashBU014Flg = false;
			if(bc.cmdInputNow != null && bc.cmdInputNow.attackNo > -1){
				if(bc.cmdInputNow.GetAttack() == 0){
					CharaDataSet cds = bc.charaData.Find(a => a.id == bc.playerPartyData.member[bc.cmdInputNow.attackNo]);
					if(cds != null && cds.FindBuff(14) && bc.attSkill.type < 2 && bc.attSkill.classification < 2){ // 拡大されない
						// The command is duplicated, and a copy of the current initiative entry
						// pointing at the new command index goes in at ciThis + 1, so state 40
						// resolves it next.
						int idx = bc.DupCmdInput();
						bc.initiative.Insert(ciThis + 1, new InitiativeListData(bc.initiative.dat[ciThis]), idx);
						bc.ashBU014Flg = true;
					}
				} else {
					if(bc.cmdInputNow.indexNo[0] < bc.monsterParty.member[bc.cmdInputNow.attackNo].monsterData.Count){
						if(bc.monsterParty.member[bc.cmdInputNow.attackNo].monsterData[bc.cmdInputNow.indexNo[0]].FindBuff(14) && bc.attSkill.type < 2 && bc.attSkill.classification < 2){ // 拡大されない
							int idx = bc.DupCmdInput();
							bc.initiative.Insert(ciThis + 1, new InitiativeListData(bc.initiative.dat[ciThis]), idx);
							bc.ashBU014Flg = true;
						}
					}
				}
			}
		}


		// 異常系しか無い場合命中系をスルーできる。
		private bool CheckAbnormal()
		{
			SkillDataSet sd = bc.cmdInputNow.GetSkill();

			// 全て異常系しか無い場合リフレク無しののバフアローと同じ動作になる。
			abnormalOnlyFlg = sd.CheckDEOnly2();
			return abnormalOnlyFlg;
		}

		// 暗闇、混乱、封魔などの命中チェック
		private int CheckHit()
		{
			int result;

			// Skills that only inflict status ailments skip the hit roll and always count as hits.
			// hitCheckFlg is read later by CheckTurnEndSkill.
			if(CheckAbnormal() == false)
			{
				result = bc.CheckHitProc();
			} else
			{
				result = 1;
			}
			bc.hitCheckFlg = result != 0 ? true : false;

			return result;
		}

		// 回復もしくは攻撃の最終結果
		private BtlDmgList CalDamage(CommandInput cinow, int hitflg, LimitData limit)
		{
			BtlDmgList wk = null;
			SkillDataSet sd = cinow.GetSkill();
			// damDebuff is cleared for every target, so SetDamage records only the debuffs from
			// this target's calculation.
			bc.damDebuff.Clear();
			if(sd != null)
			{
				if(sd.type < 6)
				{
					if(hitflg > 0)
					{
						switch(bc.attSkill.type)
						{
						case 0:
						case 1:
							bc.CheckGrantAbnormal();
							// An ailment-only skill applies its ailments but returns null, and
							// SetDamage then writes a zero entry for it.
							if(abnormalOnlyFlg == false)
							{
								bc.CalcDamage();
								wk = ProcSetDamage(cinow, bc.lastDamage, bc.addDamage, bc.counterDamage, limit);
							}
							break;
						case 2:
						case 3:
							// Support types 2 and 3 apply buffs directly and return null.
							bc.CheckSupport();
							bc.SetBuff();
							break;
						case 4:
						case 5:
							// Types 4 and 5 first run HealRevive on a player target and then
							// compute the restored amount.
							if(cinow.GetTarget() == 0)
							{
								CharaDataSet wkcds = bc.playerPartyData.GetChara(cinow.targetNo);
								if(wkcds != null)
								{
									wkcds.HealRevive(cinow);
								}
							}
							bc.CalcPowRepair();
							wk = ProcSetDamage(cinow, bc.lastDamage, 0, 0, limit);
							break;
						}
					} else{
						// A miss produces zero-value entries on the same gauges a hit would use.
						wk = ProcSetMiss(cinow);
					}
				}
			}
			return wk;
		}
		public BtlDmgList ProcSetMiss(CommandInput cinow)
		{
			SkillDataSet sd = cinow.GetSkill();
			BtlDmgList wk = new BtlDmgList();
			if(sd != null)
			{
				// スキルがある場合
				if(sd.type < 6)
				{
					// AT001 marks a damage skill and gets hpAT, plus mpAT for AT015 or AT016.
					// Other skills get the recovery entries that RE001 and RE004 select.
					if(sd.GetEffectPower("AT001") > -1)
					{
						wk.hpAT.Set(2, 0);
						if(sd.GetEffectPower("AT015") > -1)
						{
							wk.mpAT.Set(2, 0);
						}
						if(sd.GetEffectPower("AT016") > -1)
						{
							wk.mpAT.Set(2, 0);
						}
					} else
					{
						if(sd.GetEffectPower("RE001") > -1)
						{
							wk.hpRE.Set(2, 0);
						}
						if(sd.GetEffectPower("RE004") > -1)
						{
							wk.mpRE.Set(2, 0);
						}
					}
				}
			}
			return wk;
		}
		public BtlDmgList ProcSetDamage(CommandInput cinow, int wkdm, int addm, int ctdm, LimitData limit)
		{
			SkillDataSet sd = cinow.GetSkill();
			BtlDmgList wk = new BtlDmgList();
			if(sd != null)
			{
				// BU009 replaces the calculated damage with the AT001 power.
				bool dmOnly = sd.CheckEffect("BU009"); // 固定ダメージ
				// スキルがある場合
				int wkin;
				if((wkin = sd.GetEffectPower("AT001")) > -1)
				{
					int dmgval = (dmOnly) ? wkin : wkdm;
					wk.hpAT.Set(2, dmgval);
					if(addm > 0){
						wk.adAT.Set(2, addm);
					}
					if(ctdm > 0){
						wk.ctAT.Set(1, ctdm);
					}
					// Drain values use the value before walls. With 200 damage and power 25, AT013
					// records -50 HP recovery on the attacker (first argument 1).
					if((wkin = sd.GetEffectPower("AT013")) > -1)
					{
						wk.hpRE.Set(1, 
												-(int)(dmgval * wkin / 100f));
					}
					if((wkin = sd.GetEffectPower("AT014")) > -1)
					{
						wk.mpRE.Set(1, 
												-(int)(dmgval * wkin / 100f));
					}
					if((wkin = sd.GetEffectPower("AT015")) > -1)
					{
						wk.mpAT.Set(2, 
												(int)(dmgval * wkin / 100f));
						// AT015 turns the hit into MP damage of dmgval times power percent and
						// zeroes hpAT.
						wk.hpAT.Set(0, 0);
					}
					if((wkin = sd.GetEffectPower("AT016")) > -1)
					{
						wk.mpAT.Set(2, 
												(int)(dmgval * wkin / 100f));
					}

					if(cinow.GetTarget() == 0)
					{
						CharaDataSet cds =bc.playerPartyData.GetChara(cinow.targetNo);

						// Walls on the target reduce the added and HP damage through SubWall after
						// the drain values are set.
						wk.adAT.Set(2, cds.buff.SubWall(wk.adAT.val));
						wk.hpAT.Set(2, cds.buff.SubWall(wk.hpAT.val));
					} else
					{
						MonsterDataSet mds = bc.monsterParty.member[cinow.targetNo].monsterData[cinow.indexNo[1]];

						wk.adAT.Set(2, mds.buff.SubWall(wk.adAT.val));
						wk.hpAT.Set(2, mds.buff.SubWall(wk.hpAT.val));
					}

				} else
				{
					if((wkin = sd.GetEffectPower("RE001")) > -1)
					{
						// Recovery is stored as a negative value, either the calculated amount or
						// the BU009 fixed power.
						wk.hpRE.Set(2, (!dmOnly) ? -wkdm : -wkin);
					}
					if((wkin = sd.GetEffectPower("RE004")) > -1)
					{
						wk.mpRE.Set(2, (!dmOnly) ? -wkdm : -wkin);
					}
				}
				// Item limits cap only type 0 (physical) and type 1 (magical) skills, and only the
				// parts that are set.
				if(limit != null)
				{
					if(sd.type == 0)
					{
						if(wk.CheckHPAT() > 0){
							wk.hpAT.CheckLimit(limit.physical);
						}
						if(wk.CheckHPRE() > 0){
							wk.hpRE.CheckLimit(limit.physical);
						}
						if(wk.CheckMPAT() > 0){
							wk.mpAT.CheckLimit(limit.physical);
						}
						if(wk.CheckMPRE() > 0){
							wk.mpRE.CheckLimit(limit.physical);
						}
					} else if(sd.type == 1){
						if(wk.CheckHPAT() > 0){
							wk.hpAT.CheckLimit(limit.magical);
						}
						if(wk.CheckHPRE() > 0){
							wk.hpRE.CheckLimit(limit.magical);
						}
						if(wk.CheckMPAT() > 0){
							wk.mpAT.CheckLimit(limit.magical);
						}
						if(wk.CheckMPRE() > 0){
							wk.mpRE.CheckLimit(limit.magical);
						}
					}
				}
			}
			return wk;
		}
		public void SetDamage(int pattern, int attackNo, int index0, int targetNo, int index1, DamageListData dl, DamageListData dl2, BtlDmgList bdl)
		{
			PlayerPartyDataSet playerParty = bc.playerPartyData;
			MonsterPartyDataSet monsterParty = bc.monsterParty;
			// Set's first argument selects the side: 1 goes to the attacker and 2 to the target.
			// The pattern picks the list. Attacker entries go to dl for patterns 0 and 10; target
			// entries go to dl for patterns 1 and 10. All the others go to dl2 by group and slot.
			if(bdl != null)
			{
				// 攻撃
				// HP
				if(bdl.CheckHPAT() == 1)
				{
					if(pattern == 0 || pattern == 10){
						dl.SetDamage(0, attackNo, bdl.hpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl.SetDamageAD(0, attackNo, bdl.adAT.val);
						dl.damageGroup[0].SetBuff(attackNo, bc.damDebuff);
						dl.damageGroup[0].SetSpEffect(attackNo, bc.damSpEffect);
					} else
					{
						dl2.SetDamage(attackNo, index0, bdl.hpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl2.SetDamageAD(attackNo, index0, bdl.adAT.val);
						dl2.damageGroup[attackNo].SetBuff(index0, bc.damDebuff);
						dl2.damageGroup[attackNo].SetSpEffect(index0, bc.damSpEffect);
					}
				} else if(bdl.CheckHPAT() == 2)
				{
					if(pattern == 1 || 
						 pattern == 10){
						dl.SetDamage(0, targetNo, bdl.hpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl.SetDamageAD(0, targetNo, bdl.adAT.val);
						dl.damageGroup[0].SetBuff(targetNo, bc.damDebuff);
						dl.damageGroup[0].SetSpEffect(targetNo, bc.damSpEffect);
						// Return damage (ctAT) is written to the attacker's side with cntEffect as
						// its killer effect.
						if(bdl.CheckCTAT() == 1)
						{
							dl2.SetDamage(attackNo, index0, bdl.ctAT.val, false,false,false, false);
							dl2.damageGroup[attackNo].SetKiller(index0, bc.cntEffect);
						}
					} else
					{
						dl2.SetDamage(targetNo, index1, bdl.hpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl2.SetDamageAD(targetNo, index1, bdl.adAT.val);
						dl2.damageGroup[targetNo].SetBuff(index1, bc.damDebuff);
						dl2.damageGroup[targetNo].SetKiller(index1, bc.damKiller);
						dl2.damageGroup[targetNo].SetSpEffect(index1, bc.damSpEffect);
						if(bdl.CheckCTAT() == 1)
						{
							dl.SetDamage(0, attackNo, bdl.ctAT.val, false,false,false, false);
							dl.damageGroup[0].SetKiller(attackNo, bc.cntEffect);
						}
					}
				}
				// MP
				if(bdl.CheckMPAT() == 1)
				{
					if(pattern == 0 ||
						 pattern == 10){
						dl.SetDamageMP(0, attackNo, bdl.mpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl.damageGroup[0].SetBuff(attackNo, bc.damDebuff);
						dl.damageGroup[0].SetSpEffect(attackNo, bc.damSpEffect);
					} else
					{
						dl2.SetDamageMP(attackNo, index0, bdl.mpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl2.damageGroup[attackNo].SetBuff(index0, bc.damDebuff);
						dl2.damageGroup[attackNo].SetKiller(index0, bc.damKiller);
						dl2.damageGroup[attackNo].SetSpEffect(index0, bc.damSpEffect);
					}
				} else if(bdl.CheckMPAT() == 2)
				{
					if(pattern == 1 || 
						 pattern == 10){
						dl.SetDamageMP(0, targetNo, bdl.mpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl.damageGroup[0].SetBuff(targetNo, bc.damDebuff);
						dl.damageGroup[0].SetSpEffect(targetNo, bc.damSpEffect);
						if(bdl.CheckCTAT() == 1)
						{
							dl2.SetDamage(attackNo, index0, bdl.ctAT.val, false,false,false, false);
							dl2.damageGroup[attackNo].SetKiller(index0, bc.cntEffect);
						}
					} else
					{
						dl2.SetDamageMP(targetNo, index1, bdl.mpAT.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl2.damageGroup[targetNo].SetBuff(index1, bc.damDebuff);
						dl2.damageGroup[targetNo].SetKiller(index1, bc.damKiller);
						dl2.damageGroup[targetNo].SetSpEffect(index1, bc.damSpEffect);
						if(bdl.CheckCTAT() == 1)
						{
							dl.SetDamage(0, attackNo, bdl.ctAT.val, false,false,false, false);
							dl.damageGroup[0].SetKiller(attackNo, bc.cntEffect);
						}
					}
				} 

				// 回復
				// HP
				if(bdl.CheckHPRE() == 1)
				{
					if(pattern == 0 ||
						 pattern == 10){
						dl.SetDamage(0, attackNo, bdl.hpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1),false);
						dl.damageGroup[0].SetBuff(attackNo, bc.damDebuff);
					} else
					{
						dl2.SetDamage(attackNo, index0, bdl.hpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl2.damageGroup[attackNo].SetBuff(index0, bc.damDebuff);
					}
				} else if(bdl.CheckHPRE() == 2)
				{
					if(pattern == 1 ||
						 pattern == 10){
						dl.SetDamage(0, targetNo, bdl.hpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl.damageGroup[0].SetBuff(targetNo, bc.damDebuff);
					} else
					{
						dl2.SetDamage(targetNo, index1, bdl.hpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1), false);
						dl2.damageGroup[targetNo].SetBuff(index1, bc.damDebuff);
					}
				}
				// MP
				if(bdl.CheckMPRE() == 1)
				{
					if(pattern == 0 ||
						 pattern == 10){
						dl.SetDamageMP(0, attackNo, bdl.mpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl.damageGroup[0].SetBuff(attackNo, bc.damDebuff);
					} else
					{
						dl2.SetDamageMP(attackNo, index0, bdl.mpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl2.damageGroup[attackNo].SetBuff(index0, bc.damDebuff);
					}
				} else if(bdl.CheckMPRE() == 2)
				{
					if(pattern == 1 || 
						 pattern == 10){
						dl.SetDamageMP(0, targetNo, bdl.mpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl.damageGroup[0].SetBuff(targetNo, bc.damDebuff);
					} else
					{
						dl2.SetDamageMP(targetNo, index1, bdl.mpRE.val, (bc.valCR == 1) ,(bc.valResist == 1), (bc.valGuard == 1));
						dl2.damageGroup[targetNo].SetBuff(index1, bc.damDebuff);
					}
				} 
			} else {
				// 命中でも特定の状態では何もできない対応としてスルーする。
				if(abnormalOnlyFlg)
				{
					// 攻撃
					if(pattern == 0 || pattern == 11){
						dl2.SetDamage(targetNo, index1, 0, false,false,false, true);
						dl2.damageGroup[targetNo].SetBuff(index1, bc.damDebuff);
					} else
					{
						dl.SetDamage(0, targetNo, 0, false,false,false, true);
						dl.damageGroup[0].SetBuff(targetNo, bc.damDebuff);
					}
				}
			}
		}
		public int SetDamageListOther(CommandInput cinow, bool hitflg, DamageListData dl, DamageListData dl2)
		{
			int result = 0;
			// 攻撃
			if(cinow.pattern == 1 || 
				 cinow.pattern == 11){
				result = dl2.SetDamageOther(cinow.targetNo, cinow.indexNo[1], cinow.GetSkillOther(), hitflg);
			}
			return result;
		}

		private void CheckSkillBoost(int attside)
		{
			// The boost is checked only for player skills of types 0, 1, 4 or 5, with
			// classification 0 or 1 and displayEffect[1] equal to -1.
			bc.skillBoostFlg = false;
			if(attside == 0){
				if(bc.attSkill.type == 0 ||
					 bc.attSkill.type == 1 ||
					 bc.attSkill.type == 4 ||
					 bc.attSkill.type == 5){
					if(bc.attSkill.classification == 0 ||
					   bc.attSkill.classification == 1 ){
						if(bc.attSkill.displayEffect[1] == -1){
							bc.CheckSkillBoost(bc.attSkill.characters);
						}
					}
				}
			}
		}

		//　演出表示
		private void DispEffect()
		{
			mm.attackCount = 0;
			mm.attackCount2 = 0;
			// Both attack counters are reset first. An action without a target triggers no damage
			// display.
			if(bc.targetNonFlg)
			{
				return;
			}
			switch(bc.attSkill.scope)
			{
			case 0:
			case 4:
			case 5:
				if(bc.cmdInputNow.GetTarget() == 0){
					pc.onDamage();
				} else {
					mc.onDamage();
				}
				break;
			case 1:
			case 6:
				if(bc.cmdInputNow.GetTarget() == 0){
					pc.onDamage();
				} else {
					mc.onDamage();
				}
				break;
			case 2:
			case 3:
			case 7:
			case 8:
				if(bc.cmdInputNow.GetTarget() == 0){
					pc.onDamage();
				} else {
					mc.onDamage();
				}
				break;
			// Scopes 9-11 trigger both controllers; the other listed scopes pick one controller by
			// target side, and unlisted scopes trigger none.
			case 9:
			case 10:
			case 11:
				pc.onDamage();
				mc.onDamage();
				break;
			default:
				break;
			}

		}


		private bool CheckTurnEndSkill()
		{
			bool result = false;
			// Only an AT030 skill that hit ends the turn early.
			if(bc.hitCheckFlg && bc.attSkill != null){
				if(bc.attSkill.CheckEffect("AT030"))
				{
					result = true;
				}
			}
			return result;
		}
		#endregion
	}
}
