/*
 * Awake turns the chosen formation into live monster lists and works out the average level. Start
 * then binds the fifteen scene units, waits one frame, spawns field groups 0-2 and lets renewal
 * pull waiting groups forward. A display runs as onDamage, then ShowDamage, which resets per-slot
 * state and records which slots began showing, then Update, which advances mm.attackCount2 once
 * every active slot hit by the current entry has its onEnd flag set. Slot state lives in flat
 * arrays indexed g * 5 + i. When the entries run out, Update waits for the party's counter display
 * and, if nothing hit this side, sets bc.endDispFlg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// The monster side of the battle screen. It builds the battle's monster party from the
	/// formation chosen by battleInfo.battlePartyNo, places the monsters on the units of the groups
	/// G0-G2 (M00-M04), starts the groups' damage display (GroupSelecter) and moves it on entry by
	/// entry (mm.attackCount2), brings waiting groups forward (renewal) and takes the target the
	/// player clicks.
	/// </summary>
	public class MobController : MonoBehaviour
	{
		public MonsterPartyDataSet monsterParty;
		public List<MonsterDataSet> MonsterData;
		public List<MonsterPartyDataSet> MonsterPartyData;
		public DamageList damageList2 = new DamageList();
		public GameObject[] billboards = new GameObject[5];	// 0-3:数値 4:パネル

		public bool counter;			// プレイヤーの反撃などを表示中
		public bool deadlyFlag;			// 死亡演出中
		public bool delayAttack;		// 複数回の表示中
		public bool spawnFlag;			// 出現演出中
		public bool renewalNow;			// 配置のやり直し中
		public bool collectDeath;		// 多段攻撃の死亡をまとめて処理中
		public bool allAttack;			// 全体エフェクトを出した
		public bool motionEnd;			// 攻撃モーション終了
		public bool onDMview;			// 表示中の項目だけを表示する（未使用時 false）
		public bool spawnSound;			// 出現音を鳴らした

		public List<bool> collectFlags = new List<bool>();
		public List<bool> moveGroup = new List<bool> { false, false, false };
		public List<bool> onEnd = new List<bool>(new bool[15]);
		public int[] limitHitCount = new int[15];
		public int limitHitCounter;
		public int[] annihilation = new int[3];		// 0:全滅したか 1,2:最後に消えたグループ・番号
		public int avgLv;
		public int BackEnd;				// 1:この表示でモンスター側に当たりがない
		public int startMob;
		public int selectedGroup;
		public int addMonsterGroup = -1;

		private mainmenu mm;
		private PlayerController pc;
		private GroupSelecter[] groups = new GroupSelecter[3];
		private unitController[,] units = new unitController[3, 5];
		private Vector3[,] basePos = new Vector3[3, 5];
		private bool[] active = new bool[15];	// 表示を始めた枠
		private bool displaying;
		private bool hadHits;
		private bool counterMode;

		void Awake()
		{
			GameDataSet gd = gameDatas.Instance.userData.GameData;
			MonsterData = gameDatas.loadDataSetDynamicCached<MonsterDataSet>();
			// Difficulty 4 and above reads the second formation table; lower difficulties read the
			// first.
			MonsterPartyData = gameDatas.loadDataSetDynamic<MonsterPartyDataSet>(gd.difficulty >= 4 ? "MonsterPartyDataSet2" : "MonsterPartyDataSet1");
			int no = gd.battleInfo.battlePartyNo;
			// The formation is looked up by id first; if none matches, battlePartyNo is used as a
			// list index, and an out-of-range number falls back to entry 0.
			MonsterPartyDataSet src = MonsterPartyData.Find(a => a.id == no);
			if (src == null)
			{
				src = MonsterPartyData[no > -1 && no < MonsterPartyData.Count ? no : 0];
			}
			monsterParty = src;
			monsterParty.killedLog = new List<KilledLog>();
			monsterParty.limitBreak = new LimitBreak();
			// Padding to at least six members lets the field-group loops index member[0]-[2] even
			// on a short formation.
			while (monsterParty.member.Count < 6)
			{
				monsterParty.member.Add(new Members());
			}
			int lv = 0;
			startMob = 0;
			for (int g = 0; g < monsterParty.member.Count; g++)
			{
				Members mb = monsterParty.member[g];
				// The list is replaced before AddMonster runs, and the requested count is capped
				// at 5, the number of units per group.
				mb.monsterData = new List<MonsterDataSet>();
				mb.CheckData();
				if (mb.id > -1 && mb.count > 0)
				{
					monsterParty.AddMonster(mb.id, Mathf.Min(mb.count, 5), MonsterData);
				}
				// A member left with no monsters gets id -1 so it reads as an empty slot.
				if (mb.monsterData.Count == 0)
				{
					mb.id = -1;
				}
			}
			foreach (Members mb in monsterParty.member)
			{
				foreach (MonsterDataSet md in mb.monsterData)
				{
					lv += md.level;
					startMob++;
				}
			}
			// Integer average: levels 10, 12 and 15 give 37 / 3 = 12; an empty party gives 1
			// instead of dividing by zero.
			avgLv = startMob > 0 ? lv / startMob : 1;
		}

		IEnumerator Start()
		{
			mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
			pc = GameObject.Find("PlayerController").GetComponent<PlayerController>();
			for (int g = 0; g < 3; g++)
			{
				groups[g] = GameObject.Find("G" + g).GetComponent<GroupSelecter>();
				for (int i = 0; i < 5; i++)
				{
					Transform t = groups[g].transform.Find(string.Format("M{0:D2}", i));
					units[g, i] = t.GetComponent<unitController>();
					units[g, i].G = g;
					units[g, i].M = i;
					basePos[g, i] = t.position;
				}
			}
			selectedGroup = FirstGroup();
			// ユニットの Start が済んでから最初の出現（空いた場のグループには控えが入る）
			yield return null;
			// spawnSound is cleared before each batch and set after each Spawn, so within a batch
			// only the first onSpawn call runs with it false.
			spawnSound = false;
			for (int g = 0; g < 3; g++)
			{
				for (int i = 0; i < monsterParty.member[g].monsterData.Count; i++)
				{
					Spawn(g, i);
				}
			}
			// With m -1 and add false, renewal only fills field groups that started empty from the
			// waiting groups.
			renewal(monsterParty, -1, false);
		}

		/// <summary>
		/// Returns 0 even when all three field groups are empty, so callers always get a valid
		/// group index.
		/// </summary>
		private int FirstGroup()
		{
			for (int g = 0; g < 3; g++)
			{
				if (monsterParty.member[g].monsterData.Count > 0)
				{
					return g;
				}
			}
			return 0;
		}

		private void Spawn(int g, int i)
		{
			spawnFlag = true;
			units[g, i].onSpawn();
			spawnSound = true;
		}

		#region 表示
		/// <summary>
		/// Starts showing the monster side of bc.damageList2 (or the list a test built).
		/// </summary>
		public void onDamage()
		{
			if (!mm.test)
			{
				damageList2 = mm.bc.damageList2;
			}
			StartCoroutine(ShowDamage());
		}

		private IEnumerator ShowDamage()
		{
			// counter is read once here, so the same value decides both the hit style and whether
			// the end of display reports endDispFlg.
			counterMode = counter;
			int scope = mm.bc.attSkill.scope;
			// Round-end damage and scopes 9-11 show the party side first, so this waits until
			// mm.attackCount has passed every entry of the party list.
			if (!mm.test && !counterMode && (mm.roundEndProcess || (scope >= 9 && scope <= 11)))
			{
				// 味方側の表示が先
				yield return null;
				while (mm.attackCount < pc.damageList.member.Count)
				{
					yield return null;
				}
			}
			for (int i = 0; i < onEnd.Count; i++)
			{
				onEnd[i] = false;
				limitHitCount[i] = 0;
			}
			limitHitCounter = 0;
			collectFlags.Clear();
			allAttack = false;
			onDMview = false;
			mm.attackCount2 = 0;
			BackEnd = 1;
			for (int g = 0; g < 3; g++)
			{
				if (counterMode)
				{
					groups[g].onGroupHitCounter();
				}
				else
				{
					groups[g].onGroupHit();
				}
			}
			for (int g = 0; g < 3; g++)
			{
				for (int i = 0; i < 5; i++)
				{
					// active copies which slots the groups actually began showing; CheckEntryEnd
					// skips hit slots that never started, so they cannot stall an entry.
					active[g * 5 + i] = groups[g].onDMstart[i];
				}
			}
			hadHits = HasHit(damageList2);
			BackEnd = hadHits ? 0 : 1;
			// With no hit on this side, the entry index jumps to the end so Update goes straight
			// to waiting for the party counter.
			if (!hadHits)
			{
				mm.attackCount2 = damageList2.member.Count;
				counter = false;
				StartPartyCounter();
			}
			displaying = true;
		}

		// 場のグループに当たりがあるか
		public bool HasHit()
		{
			return HasHit(mm.test ? damageList2 : mm.bc.damageList2);
		}

		private bool HasHit(DamageList dl)
		{
			foreach (DamageListData d in dl.member)
			{
				for (int g = 0; g < 3; g++)
				{
					// Only field slots holding a monster count, and groups 3 and up are never
					// checked; hitSwitch -1 means no hit.
					for (int i = 0; i < monsterParty.member[g].monsterData.Count && i < 5; i++)
					{
						if (d.damageGroup[g].hitSwitch[i] > -1)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		// プレイヤーの攻撃で行動者に返ってきたダメージ（反撃・吸収）はプレイヤー側で表示する
		private void StartPartyCounter()
		{
			// Counter display only follows a normal player-to-monster action; the first party-side
			// entry with a hit in group 0 starts the party display, once.
			if (counterMode || mm.test || mm.roundEndProcess || mm.bc.cmdInputNow == null ||
				mm.bc.cmdInputNow.pattern != (int)COMMAND_PATTERN.PLAYER_M_TARGET)
			{
				return;
			}
			foreach (DamageListData d in mm.bc.damageList.member)
			{
				if (d.damageGroup[0].hitSwitch.Exists(a => a > -1))
				{
					pc.counter = true;
					pc.onDamage();
					return;
				}
			}
		}

		// 項目 k で当たった枠（表示を始めた枠）が全部表示を終えたか
		private bool CheckEntryEnd(int k)
		{
			// An entry hitting G1 M0 and M2 ends only when onEnd[5] and onEnd[7] are both set (5 =
			// 1 * 5 + 0).
			DamageListData d = damageList2.member[k];
			for (int g = 0; g < 3; g++)
			{
				for (int i = 0; i < 5; i++)
				{
					if (d.damageGroup[g].hitSwitch[i] > -1 && active[g * 5 + i] && !onEnd[g * 5 + i])
					{
						return false;
					}
				}
			}
			return true;
		}

		void Update()
		{
			if (!displaying)
			{
				return;
			}
			if (mm.attackCount2 < damageList2.member.Count)
			{
				if (CheckEntryEnd(mm.attackCount2))
				{
					// Clearing every onEnd before moving on makes the next entry wait for fresh
					// end flags.
					for (int i = 0; i < onEnd.Count; i++)
					{
						onEnd[i] = false;
					}
					mm.attackCount2++;
					if (mm.attackCount2 >= damageList2.member.Count)
					{
						// After the last entry the party counter display may start; Update then
						// holds while pc.counter stays set.
						StartPartyCounter();
					}
				}
				return;
			}
			if (pc.counter)
			{
				return;
			}
			if (!hadHits && !counterMode)
			{
				// モンスター側に表示するものがなかった
				mm.bc.endDispFlg = true;
			}
			displaying = false;
		}

		// どのグループも表示を終えているか
		public bool CheckOnDMstart()
		{
			for (int g = 0; g < 3; g++)
			{
				// Null groups are skipped so the check can run before Start has found G0-G2.
				if (groups[g] != null && groups[g].onDMstart.Exists(a => a))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 配置
		/// <summary>
		/// Lays the units out again after the party changed: an empty field group takes the next
		/// waiting group (which then appears), and with add the monster just added to
		/// addMonsterGroup appears.
		/// </summary>
		public void renewal(MonsterPartyDataSet mp, int m, bool add)
		{
			renewalNow = true;
			List<int[]> spawn = new List<int[]>();
			for (int g = 0; g < 3; g++)
			{
				if (mp.member[g].monsterData.Count > 0)
				{
					continue;
				}
				// Waiting groups are searched from index 3 each time, and the swap puts the
				// emptied member there, so the next empty field group takes the next filled one.
				// Example: field groups 0 and 2 empty, 3 empty, 4 and 5 filled: group 0 takes 4,
				// group 2 takes 5.
				for (int r = 3; r < mp.member.Count; r++)
				{
					if (mp.member[r].monsterData.Count > 0)
					{
						Members wk = mp.member[g];
						mp.member[g] = mp.member[r];
						mp.member[r] = wk;
						for (int i = 0; i < mp.member[g].monsterData.Count; i++)
						{
							spawn.Add(new int[] { g, i });
						}
						break;
					}
				}
			}
			if (add && addMonsterGroup > -1 && addMonsterGroup < 3 && mp.member[addMonsterGroup].monsterData.Count > 0)
			{
				// Only the last index of addMonsterGroup spawns; the group's other units are not
				// spawned again.
				spawn.Add(new int[] { addMonsterGroup, mp.member[addMonsterGroup].monsterData.Count - 1 });
			}
			for (int g = 0; g < 3; g++)
			{
				groups[g].oldPosition = new List<Vector3>();
				for (int i = 0; i < 5; i++)
				{
					groups[g].oldPosition.Add(basePos[g, i]);
					units[g, i].vec = basePos[g, i];
					// Every unit goes back to its base position, and slots past the group's
					// monster count are hidden.
					if (i >= mp.member[g].monsterData.Count)
					{
						units[g, i].existence = false;
						units[g, i].GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
			spawnSound = false;
			foreach (int[] s in spawn)
			{
				Spawn(s[0], s[1]);
			}
			// If the chosen target group emptied, the target moves to the first field group with
			// monsters.
			if (mp.member[selectedGroup].monsterData.Count == 0)
			{
				selectedGroup = FirstGroup();
			}
			renewalNow = false;
		}
		#endregion

		#region 対象選択
		/// <summary>
		/// The player clicked group g: it becomes the chosen target.
		/// </summary>
		public void selectTarget(int g)
		{
			// Out-of-range or empty groups are ignored, so such a click leaves the target
			// unchanged.
			if (g < 0 || g > 2 || monsterParty.member[g].monsterData.Count == 0)
			{
				return;
			}
			selectedGroup = g;
			// mainmenu.OnTargetGroup sets selectedGroup again only if CheckGroup accepts g.
			gameDatas.Instance.userData.GameData.SetBattleTargetID(g);
			mm.OnTargetGroup(g);
		}

		// テスト表示の対象グループ（いなければ最初のグループ）
		public void setTargetMember(int g)
		{
			selectedGroup = g > -1 && g < 3 && monsterParty.member[g].monsterData.Count > 0 ? g : FirstGroup();
		}

		public void setTargetGroup()
		{
			selectedGroup = FirstGroup();
		}
		#endregion
	}
}
