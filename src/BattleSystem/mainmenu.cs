using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// The battle screen's director. It holds the battle settings (speed, click wait, effect
	/// level) and the shared display state, takes the party's commands each round (attack, skill,
	/// item, guard, escape, auto) into IP, plays the round start, the assault chain cut-in and the
	/// end-of-round damage, counts the results, and at the end shows the result screen and hands
	/// the scene back (battleInfo.SceneEnd).
	/// </summary>
	public class mainmenu : MonoBehaviour
	{
		#region 参照
		public BattleCalc bc;
		public PlayerPartyDataSet pl;
		public List<CharaDataSet> pp;
		public GameDataSet gd;
		public List<SkillDataSet> skills;
		public memberStatusControl msc;
		public StatusPanels statusPanels = new StatusPanels();
		public Text debugText;
		public Image chainImage;
		#endregion

		#region 表示の設定と状態
		public float wait = 1f;					// 表示の間（秒）
		public float effectSkipTime = 0.3f;		// wait がこれ以下ならエフェクトを省く
		public int effectLevel;
		public int cutInSkip;
		public bool click;						// クリック待ち
		public bool autoMode;
		public bool test;						// DebugWindow からの表示テスト
		public bool keyDown;
		public bool lastAttack;
		public bool lastAttack2;
		public bool roundEndProcess;
		public bool endBattleView;
		public bool battling;
		public bool onlySound;
		public bool clickSkip;
		public bool mobSelectMode;
		public bool inputs;
		public bool AssaultChainProduct = true;
		public bool createListBox;
		public int attackCount;
		public int attackCount2;
		public int attackNumber = 1;
		public int deadWait;
		public float TimeMeasurement;
		public string TimeMeasurementText1 = string.Empty;
		public List<int> chainBonus = new List<int>();
		#endregion

		#region 入力・結果
		public List<CommandInput> IP = new List<CommandInput>();
		public ResultData resultData = new ResultData();
		public List<KilledLog> huntingLog = new List<KilledLog>();
		public int[] trustExp = new int[0];
		public int inputNo = -1;				// 入力中のメンバー枠
		public int selectedMember = -1;			// 味方の対象として選んだ枠
		#endregion

		private MobController mc;
		private PlayerController pc;
		private bool ready;
		private bool roundStarting;
		private bool dotShowing;
		private bool ending;
		private int runChecked;
		private const float BaseWait = 1f;

		#region 起動
		void Awake()
		{
			userDataSet ud = gameDatas.Instance.userData;
			pl = ud.PlayerPartyData;
			pp = ud.CharaData;
			gd = ud.GameData;
			skills = ud.SkillData;
			BattleOptionDataSet op = gameDatas.Instance.optoinData.battleOption;
			click = op.clickWait;
			wait = Mathf.Max(0f, op.batttleSpeed);
			effectLevel = op.effectLevel;
			cutInSkip = op.cutIn;
			trustExp = new int[Mathf.Max(pp.Count, 20)];
			if (bc == null)
			{
				bc = transform.root.GetComponentInChildren<BattleCalc>();
			}
			if (msc == null && statusPanels.status != null)
			{
				msc = statusPanels.status.GetComponent<memberStatusControl>();
			}
		}

		IEnumerator Start()
		{
			mc = GameObject.Find("MobController").GetComponent<MobController>();
			pc = GameObject.Find("PlayerController").GetComponent<PlayerController>();
			// BattleData の Start（mc・mm の取得）が済んでから戦闘データを登録する。
			// これで BattleMonster/BattlePlayer が動き出し、BattleMain が進む。
			yield return null;
			while (mc.monsterParty == null)
			{
				yield return null;
			}
			bc.Init();
			ready = true;
		}
		#endregion

		#region 表示用の計算
		// 表示時間の倍率（戦闘速度 1 秒を 1 とする）
		public float waitTimePar()
		{
			return Mathf.Clamp(wait / BaseWait, 0.1f, 3f);
		}

		// 正はダメージ、負は回復。0～max に収める
		public int CalcHP(int now, int max, int val)
		{
			return Mathf.Clamp(now - val, 0, max);
		}

		// 連携ボーナスの表示
		public void SetChainPlate(int bonus)
		{
			chainBonus.Add(bonus);
			if (chainImage != null && chainImage.GetComponentInChildren<Text>() != null)
			{
				chainImage.GetComponentInChildren<Text>().text = string.Format("+{0}%", bonus - 100);
			}
		}

		// 討伐数：倒した味方の、倒した種族の数を数える
		public void subjugationAdd(int act, int g, int m)
		{
			CharaDataSet cd = pp.Find(a => a.id == act);
			MonsterDataSet md = mc.monsterParty.GetMonster(g, m);
			if (cd != null && md != null && md.tribe > -1 && md.tribe < cd.killCount.Count)
			{
				cd.killCount[md.tribe]++;
			}
		}

		/// <summary>
		/// Round end: the chain plate goes away and the party panels and limit gauge are brought up
		/// to date.
		/// </summary>
		public void checkZoneEffect()
		{
			chainBonus.Clear();
			if (chainImage != null)
			{
				chainImage.enabled = false;
			}
			statusPanels.showView();
			LimitGauge lg = FindObjectOfType<LimitGauge>();
			if (lg != null)
			{
				lg.DrawUpData();
			}
		}

		/// <summary>
		/// Builds a damage list for the display tests (DebugWindow): side s (0 party, 1 monsters),
		/// n entries, range r (0 one, 1 group or front row, 2 all), d 1 moves the single target on
		/// each entry, dmgN 1 damage / 0 recovery / -1 nothing, rslt the hit bits; dmy makes entries
		/// that hit nobody.
		/// </summary>
		public DamageList createDamageList(int s, int n, int r, int d, int dmgN, int rslt, bool cri, bool res, bool blk, bool dmy)
		{
			DamageList dl = new DamageList();
			for (int k = 0; k < Mathf.Max(1, n); k++)
			{
				DamageListData dd = new DamageListData();
				if (!dmy)
				{
					List<int[]> tg = new List<int[]>();
					if (s == 1)
					{
						for (int g = 0; g < 3; g++)
						{
							if (r < 2 && g != mc.selectedGroup)
							{
								continue;
							}
							for (int i = 0; i < mc.monsterParty.member[g].monsterData.Count; i++)
							{
								tg.Add(new int[] { g, i });
							}
						}
					}
					else
					{
						for (int i = 0; i < (r == 1 ? 3 : 6); i++)
						{
							if (!pl.CheckDeath(i))
							{
								tg.Add(new int[] { 0, i });
							}
						}
					}
					if (r == 0 && tg.Count > 0)
					{
						tg = new List<int[]> { tg[d == 1 ? k % tg.Count : 0] };
					}
					int val = dmgN == 1 ? UnityEngine.Random.Range(10, 100) : dmgN == 0 ? -UnityEngine.Random.Range(10, 100) : 0;
					foreach (int[] t in tg)
					{
						if ((rslt & 0x10) > 0)
						{
							dd.SetDamage(t[0], t[1], 0, false, false, false, false);
						}
						else if ((rslt & 0x01) > 0)
						{
							dd.SetDamage(t[0], t[1], val, cri, res, blk, false);
						}
						if ((rslt & 0x02) > 0)
						{
							dd.SetDamageMP(t[0], t[1], val, cri, res, blk);
						}
						if ((rslt & 0x04) > 0)
						{
							dd.SetBuff(t[0], t[1], new Buff());
						}
					}
				}
				dl.member.Add(dd);
			}
			return dl;
		}

		// アイテムをドロップした先のメンバーに使えるか
		public bool dropCheck(string target, ItemDataSet item)
		{
			if (!inputs || item == null || item.type != (int)eItem.Emblem || !item.CheckCount(1) || item.GetSkill() == null)
			{
				return false;
			}
			for (int p = 0; p < 6; p++)
			{
				if (msc != null && msc.membersview.panels[p] != null && msc.membersview.panels[p].name == target)
				{
					return pl.GetChara(p) != null;
				}
			}
			return false;
		}
		#endregion

		#region 毎フレーム
		void Update()
		{
			if (!ready)
			{
				return;
			}
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Submit"))
			{
				keyDown = true;
			}
			if (bc.battleProc == 11 && bc.cmdInputPlayerSwitch == 1 && !inputs)
			{
				if (autoMode)
				{
					bc.cmdInputPlayerMode = 1 + Mathf.Clamp(gameDatas.Instance.optoinData.battleOption.autoSkill, 0, 2);
				}
				else if (bc.cmdInputPlayerMode == 0)
				{
					StartInput();
				}
			}
			if (inputs)
			{
				InputKeys();
			}
			if (test && bc.battleProc >= 20)
			{
				// 表示テスト（入力中に DebugWindow から）は戦闘が進んだら終わり
				test = false;
			}
			UseItems();
			CheckAssaultChain();
			if ((bc.battleProc == 33 || bc.battleProc == 40) && !bc.endDispWaitFlg && !roundEndProcess && !roundStarting)
			{
				StartCoroutine(RoundStart());
			}
			if (bc.battleProc == 101 && roundEndProcess && !dotShowing)
			{
				StartCoroutine(ShowDot());
			}
			if (bc.battleProc == 900 && !ending)
			{
				StartCoroutine(BattleEnd());
			}
			if (chainImage != null && chainBonus.Count == 0)
			{
				chainImage.enabled = false;
			}
		}

		// 実行されたアイテムのコマンドの分、アイテムを減らす（限定スキルはリミットポイントを使う）
		private void UseItems()
		{
			// The list is emptied at the round's start (BattleMain, proc 10): count from its start again.
			runChecked = Mathf.Min(runChecked, bc.cmdInputRun.Count);
			for (; runChecked < bc.cmdInputRun.Count; runChecked++)
			{
				CommandInput ci = bc.cmdInputRun[runChecked];
				if (ci.category.type == (int)eCommand.Skill && ci.GetAttack() == 0 && ci.GetSkill() != null && ci.GetSkill().classification == 1)
				{
					pl.limitBreak.SubLimitPoint(1);
				}
				if (ci.category.type != (int)eCommand.Item || ci.GetAttack() != 0)
				{
					continue;
				}
				ItemDataSet it = ci.GetItem();
				if (it != null)
				{
					it.SubCount(1, 1);
					if (it.count[1] <= 0)
					{
						gameDatas.Instance.userData.userItem.Remove(it);
					}
				}
			}
		}

		/// <summary>
		/// BattleMain sets assChainPlaySwitch 1 when the chain's first member is up: the cut-in is
		/// played (three or more members), and 10 lets the chain act once it has finished.
		/// </summary>
		private void CheckAssaultChain()
		{
			if (bc.assChainPlaySwitch == 1)
			{
				AssaultChain ac = FindObjectOfType<AssaultChain>();
				if (ac != null && bc.assChain.member.Count >= 3 && ac.init(bc.assChain.member))
				{
					AssaultChainProduct = false;
					bc.assChainPlaySwitch = 2;
				}
				else
				{
					if (bc.assChain.member.Count < 3)
					{
						bc.assChain.End();
					}
					bc.assChainPlaySwitch = 10;
				}
			}
			else if (bc.assChainPlaySwitch == 2 && AssaultChainProduct)
			{
				bc.assChainPlaySwitch = 10;
			}
		}

		// ラウンド開始の表示の後、行動を始めさせる
		private IEnumerator RoundStart()
		{
			roundStarting = true;
			inputs = false;
			battling = true;
			mobSelectMode = false;
			statusPanels.showView();
			float t = 0f;
			while (t < wait * 0.5f && !keyDown)
			{
				t += Time.deltaTime;
				yield return null;
			}
			bc.endDispWaitFlg = true;
			roundStarting = false;
		}

		// ラウンド終了時の継続ダメージを両側に表示する
		private IEnumerator ShowDot()
		{
			dotShowing = true;
			attackCount = 0;
			attackCount2 = 0;
			bc.endDispFlg = false;
			pc.onDamage();
			mc.onDamage();
			yield return null;
			while (!bc.endDispFlg || attackCount < bc.damageList.member.Count)
			{
				yield return null;
			}
			roundEndProcess = false;
			bc.endDispWaitFlg = true;
			dotShowing = false;
		}

		/// <summary>
		/// After a win the result screen is shown until it is closed (endBattleView); then the
		/// battle reports its end to battleInfo (and the dungeon's random encounters start
		/// counting again) so the dungeon takes over again.
		/// </summary>
		private IEnumerator BattleEnd()
		{
			ending = true;
			inputs = false;
			battling = false;
			float t = 0f;
			while (t < wait)
			{
				t += Time.deltaTime;
				yield return null;
			}
			BattleResult br = transform.root.gameObject.GetComponentInChildren<BattleResult>(true);
			if (gd.battleInfo.battleResult == 10 && br != null)
			{
				endBattleView = false;
				// 結果画面は勝った時に出す（Start で画面を整えてから結果を入れる）
				br.gameObject.SetActive(true);
				yield return null;
				br.SetMembers();
				while (!endBattleView)
				{
					yield return null;
				}
			}
			gd.battleInfo.BattleEndPlayer();
			gd.battleInfo.BattleEndMonster();
			// ダンジョンのランダムエンカウントを次の遭遇に戻す
			RndEncControl rnd = FindObjectOfType<RndEncControl>();
			if (rnd != null)
			{
				rnd.CheckEnd(0);
			}
			gd.battleInfo.SceneEnd();
		}
		#endregion

		#region コマンド入力
		// 入力開始：生きている最初のメンバーから
		private void StartInput()
		{
			IP.Clear();
			inputs = true;
			battling = false;
			mobSelectMode = true;
			statusPanels.showView();
			inputNo = NextMember(-1);
			if (inputNo < 0)
			{
				FinishInput();
			}
		}

		private int NextMember(int no)
		{
			for (int i = no + 1; i < 6; i++)
			{
				CharaDataSet cd = pl.GetChara(i);
				if (cd != null && !cd.Death)
				{
					return i;
				}
			}
			return -1;
		}

		private void FinishInput()
		{
			inputs = false;
			battling = true;
			mobSelectMode = false;
			bc.cmdInputPlayerSwitch = 3;
		}

		private void AddCommand(CommandInput ci)
		{
			IP.RemoveAll(a => a.attackNo == ci.attackNo);
			IP.Add(ci);
			inputNo = NextMember(inputNo);
			if (inputNo < 0)
			{
				FinishInput();
			}
		}

		private CharaDataSet InputChara()
		{
			return inputs ? pl.GetChara(inputNo) : null;
		}

		/// <summary>
		/// Sets the target of a skill or item command by its scope: enemy scopes take the selected
		/// group, one ally the selected member (or the one it suits best), self, a row or everyone.
		/// </summary>
		private bool SetTarget(CommandInput ci, SkillDataSet sd)
		{
			switch (sd.scope)
			{
			case 4:
				ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				ci.targetNo = ci.attackNo;
				return true;
			case 5:
			case 6:
			case 7:
			case 8:
				ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				if (selectedMember > -1 && pl.GetChara(selectedMember) != null)
				{
					ci.targetNo = sd.scope == 6 ? selectedMember / 3 : selectedMember;
					return true;
				}
				if (sd.CheckSkillType() == 2 ? pl.GetTargetNoHP(ci, 100) : pl.GetTargetNoBuff(ci))
				{
					return true;
				}
				ci.targetNo = sd.scope == 6 ? ci.attackNo / 3 : ci.attackNo;
				return true;
			default:
				ci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
				int g = mc.monsterParty.CheckGroup(mc.selectedGroup) ? mc.selectedGroup : -1;
				if (g < 0)
				{
					return mc.monsterParty.GetTarget(ci, 1);
				}
				ci.targetNo = g;
				ci.indexNo[1] = mc.monsterParty.GetTargetNo(g, 0);
				return true;
			}
		}

		private void SkillCommand(SkillDataSet sd, int type, int id)
		{
			CharaDataSet cd = InputChara();
			if (cd == null || sd == null || sd.id < 0)
			{
				return;
			}
			if (type == (int)eCommand.Skill && (!sd.CheckUse() || sd.culcMP() * cd.CheckRate(false) > cd.status.mp.now))
			{
				return;
			}
			// 限定スキルは入力済みの分を除いてリミットポイントが残っている時だけ
			if (sd.classification == 1 && pl.limitBreak.limitPoint <= IP.FindAll(a => a.GetSkill() != null && a.GetSkill().classification == 1).Count)
			{
				return;
			}
			CommandInput ci = new CommandInput();
			ci.attackNo = inputNo;
			ci.category.Set(type, id);
			if (SetTarget(ci, sd))
			{
				AddCommand(ci);
			}
		}

		private SkillDataSet PaletteSkill(int idx)
		{
			CharaDataSet cd = InputChara();
			if (cd == null)
			{
				return null;
			}
			List<SkillList> sl = cd.palette[cd.paletteId].skills;
			return idx > -1 && idx < sl.Count && sl[idx].id > -1 ? sl[idx].skillData : null;
		}

		// 攻撃（パレット9番）
		public void OnAttack()
		{
			OnSkill(9);
		}

		// 防御（パレット10番）
		public void OnGuard()
		{
			OnSkill(10);
		}

		// パレットのスキル
		public void OnSkill(int idx)
		{
			SkillDataSet sd = PaletteSkill(idx);
			if (sd != null)
			{
				SkillCommand(sd, (int)eCommand.Skill, sd.id);
			}
		}

		// 戦闘で使えるアイテム：袋にある、使用効果のあるエンブレム
		public List<ItemDataSet> BattleItems()
		{
			return gameDatas.Instance.userData.userItem.FindAll(a => a.type == (int)eItem.Emblem && a.CheckCount(1) && a.article.effect > 0);
		}

		// アイテム（ItemDataSet.index で指定）
		public void OnItem(int index)
		{
			ItemDataSet it = BattleItems().Find(a => a.index == index);
			if (it != null)
			{
				SkillCommand(it.GetSkill(), (int)eCommand.Item, it.index);
			}
		}

		// 逃走：入力済みのコマンドで、失敗したらそのままラウンドが進む
		public void OnEscape()
		{
			if (inputs)
			{
				FinishInput();
				bc.cmdInputPlayerSwitch = 4;
			}
		}

		// オート戦闘の切り替え（入力中なら残りをオートに任せる）
		public void OnAuto()
		{
			autoMode = !autoMode;
			if (autoMode && inputs)
			{
				inputs = false;
				IP.Clear();
				bc.cmdInputPlayerMode = 1 + Mathf.Clamp(gameDatas.Instance.optoinData.battleOption.autoSkill, 0, 2);
			}
		}

		// テスト用：即勝利
		public void OnWin()
		{
			if (inputs && gameDatas.Instance.userData.debugLevel >= 3)
			{
				FinishInput();
				bc.cmdInputPlayerSwitch = 5;
			}
		}

		// 敵グループを対象に選ぶ
		public void OnTargetGroup(int g)
		{
			if (mc.monsterParty.CheckGroup(g))
			{
				mc.selectedGroup = g;
				gd.SetBattleTargetID(g);
			}
		}

		// 味方を対象に選ぶ
		public void OnTargetMember(int p)
		{
			selectedMember = pl.GetChara(p) != null ? p : -1;
		}

		// スキルキー 1-9
		private static readonly Func<bool>[] skillKeys = { UIMod.HotKeys.UseSkill01, UIMod.HotKeys.UseSkill02, UIMod.HotKeys.UseSkill03,
			UIMod.HotKeys.UseSkill04, UIMod.HotKeys.UseSkill05, UIMod.HotKeys.UseSkill06, UIMod.HotKeys.UseSkill07, UIMod.HotKeys.UseSkill08,
			UIMod.HotKeys.UseSkill09 };

		/// <summary>
		/// The UI mod's keys while a member's command is input: skill keys 1-9 use palette skills
		/// 0-8, the enemy keys move the target to the next or previous living group, the palette
		/// key switches the member to their next palette, and the cancel takes back the last
		/// member's command.
		/// </summary>
		private void InputKeys()
		{
			for (int i = 0; i < skillKeys.Length; i++)
			{
				if (skillKeys[i]())
				{
					OnSkill(i);
					return;
				}
			}
			int step = UIMod.HotKeys.NextEnemy() ? 1 : UIMod.HotKeys.PrevEnemy() ? 2 : 0;
			for (int g = (mc.selectedGroup + step) % 3; step > 0 && g != mc.selectedGroup; g = (g + step) % 3)
			{
				if (mc.monsterParty.CheckGroup(g))
				{
					OnTargetGroup(g);
					break;
				}
			}
			CharaDataSet cd = InputChara();
			if (cd != null && UIMod.HotKeys.ToggleSkillsPalette())
			{
				cd.paletteId = (cd.paletteId + 1) % cd.palette.Count;
			}
			if (IP.Count > 0 && UIMod.HotKeys.CancelAction(transform))
			{
				inputNo = IP[IP.Count - 1].attackNo;
				IP.RemoveAt(IP.Count - 1);
			}
		}
		#endregion

		/// <summary>
		/// The party status panels of the battle screen (the memberStatusControl in status).
		/// </summary>
		[Serializable]
		public class StatusPanels
		{
			public GameObject status;

			// 表示内容を最新にする
			public void showView()
			{
				if (status != null && status.GetComponent<memberStatusControl>() != null)
				{
					status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate();
				}
			}

			// 隠していたパネルを出す
			public void showStatus()
			{
				if (status != null)
				{
					status.SetActive(true);
					showView();
				}
			}
		}

		/// <summary>
		/// The figures of the result screen and their ranks.
		/// </summary>
		[Serializable]
		public class ResultData
		{
			public int maxHPMobs;
			public int spawnMobs;
			public int deathMobs;
			public int totalDamage;
			public int evaluation;
			public MaxDamage maxDamage = new MaxDamage();

			[Serializable]
			public class MaxDamage
			{
				public int damage;
				public int chara = -1;
			}

			// 与えたダメージの合計と最大
			public void SetMaxDamag(int dmg, int charaId)
			{
				if (dmg <= 0)
				{
					return;
				}
				totalDamage += dmg;
				if (dmg > maxDamage.damage)
				{
					maxDamage.damage = dmg;
					maxDamage.chara = charaId;
				}
			}

			// 目標ラウンド以内なら10点、1ラウンド超えるごとに2点減
			public int CalcRound(int target)
			{
				int r = gameDatas.Instance.userData.GameData.battleInfo.GetRound() + 1;
				int tg = target > 0 ? target : 3;
				return Mathf.Clamp(10 - (r - tg) * 2, 0, 10);
			}

			// 出現時の数に対して倒した数
			public int CalMob(int startMob)
			{
				return Mathf.Clamp(deathMobs * 10 / Mathf.Max(1, startMob), 0, 10);
			}

			// 最大ダメージが平均HPに届いた割合
			public int CalMaxDM(float avgHP, int maxHP)
			{
				return Mathf.Clamp((int)(maxDamage.damage * 10f / Mathf.Max(1f, avgHP)), 0, 10);
			}

			// 与えたダメージの合計が出現した敵のHPに届いた割合
			public int CalTolDM(float avgHP)
			{
				return Mathf.Clamp((int)(totalDamage * 10f / Mathf.Max(1f, avgHP * spawnMobs)), 0, 10);
			}

			// 0-10点の項目評価（kind 1 は討伐数）
			public string getRank(int kind, int val)
			{
				int[] th = kind == 1 ? new int[] { 10, 8, 6, 4 } : new int[] { 9, 7, 5, 3 };
				return val >= th[0] ? "S" : val >= th[1] ? "A" : val >= th[2] ? "B" : val >= th[3] ? "C" : "D";
			}

			// 総合評価（4項目の合計 0-40）
			public string CalcEval(int target, int startMob, float avgHP, int maxHP)
			{
				evaluation = CalcRound(target) + CalMob(startMob) + CalMaxDM(avgHP, maxHP) + CalTolDM(avgHP);
				return evaluation >= 36 ? "SS" : evaluation >= 30 ? "S" : evaluation >= 24 ? "A" : evaluation >= 16 ? "B" : evaluation >= 8 ? "C" : "D";
			}
		}
	}
}
