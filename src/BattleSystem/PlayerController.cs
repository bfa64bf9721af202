/*
 * Party slots are bound once. Start files each child MemberController under its P number and, a
 * frame later, SetMembers ties it to that slot's character. Each onDamage call restarts
 * ShowDamage. ShowDamage walks damageList entry by entry, decodes each member's hit bits into
 * member calls, then runs PassiveHit. Through mm.attackCount, mm.bc.endDispFlg and mobCon's
 * counter flag, the party and monster displays hand the end of an action to each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// Shows an action's results on the party: for each entry of the damage list it has the
	/// member's MemberController show the numbers, plates and buffs and apply them to the
	/// character, waiting between entries. Then it runs hit/death triggered passives, lets the
	/// monster side show damage sent back to a monster (counter), and reports the end of the
	/// display through bc.endDispFlg.
	/// </summary>
	public class PlayerController : MonoBehaviour
	{
		public DamageList damageList = new DamageList();
		/// <summary>
		/// One list per party slot, created empty in Awake and rebuilt by PassiveHit on each run.
		/// </summary>
		public List<SkillDataSet>[] DeadHitPassiveSkill = new List<SkillDataSet>[6];
		public int[] DeadHitPassives = new int[6];		// 0:被ダメなし 1:被ダメ 2:戦闘不能
		public bool counter;							// 反撃などで返ってきたダメージを表示中
		public bool delayAttack;						// 複数回の表示中
		public bool deadlyFlag;							// 戦闘不能処理中

		private mainmenu mm;
		private MobController mobCon;
		private MemberController[] members = new MemberController[6];
		private Coroutine showCoroutine;

		void Awake()
		{
			for (int i = 0; i < DeadHitPassiveSkill.Length; i++)
			{
				DeadHitPassiveSkill[i] = new List<SkillDataSet>();
			}
		}

		IEnumerator Start()
		{
			mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
			mobCon = GameObject.Find("MobController").GetComponent<MobController>();
			// The true argument includes inactive children. A P outside 0-5 is dropped, and a
			// later controller with the same P replaces an earlier one.
			foreach (MemberController m in GetComponentsInChildren<MemberController>(true))
			{
				if (m.P > -1 && m.P < members.Length)
				{
					members[m.P] = m;
				}
			}
			// メンバーごとのStartが済んでからキャラクターを結びつける
			yield return null;
			SetMembers();
		}

		private void SetMembers()
		{
			for (int p = 0; p < members.Length; p++)
			{
				if (members[p] != null)
				{
					members[p].SetCharVoice();
					CharaDataSet cd = mm.pl.GetChara(p);
					// An empty slot counts the same as a fallen member.
					members[p].deadLimit = cd == null || cd.status.hp.now <= 0;
				}
			}
		}

		public void onDamage()
		{
			if (!mm.test)
			{
				// In test mode, the list already held in damageList is shown instead of the
				// calculator's.
				damageList = mm.bc.damageList;
			}
			// Only one run may walk the list, because every run drives the shared mm.attackCount.
			if (showCoroutine != null)
			{
				StopCoroutine(showCoroutine);
			}
			showCoroutine = StartCoroutine(ShowDamage());
		}

		private IEnumerator ShowDamage()
		{
			// These are copied now because the flags change while the display runs. counter is
			// cleared below, and mainmenu.ShowDot clears roundEndProcess once the display ends.
			bool cnt = counter;
			bool roundEnd = mm.roundEndProcess;
			bool skipExtra = roundEnd || mm.test;
			int scope = mm.bc.attSkill.scope;
			int hitCount = 0;
			// 呼び出し側（BattleMain）が表示開始後に endDispFlg を下ろすので、1フレーム待ってから
			yield return null;
			SetMembers();
			delayAttack = damageList.member.Count > 1;
			// mainmenu.ShowDot waits until mm.attackCount reaches the entry count.
			for (mm.attackCount = 0; mm.attackCount < damageList.member.Count; mm.attackCount++)
			{
				DamageGroup dg = damageList.member[mm.attackCount].damageGroup[0];
				bool any = false;
				for (int p = 0; p < members.Length; p++)
				{
					// A negative hitSwitch means the member was not hit in this entry.
					if (dg.hitSwitch[p] < 0 || members[p] == null || mm.pl.GetChara(p) == null)
					{
						continue;
					}
					any = true;
					MemberController m = members[p];
					int hit = dg.hitSwitch[p];
					// The hit bits are 0x01 or 0x10 for HP, 0x02 for MP and 0x04 for buffs, plus
					// the 0x08, 0x20 and 0x40 flags. For example, 0x0B shows an HP number and then
					// an MP number, with c at 0 and 1 and cr set.
					bool cr = (hit & 0x08) > 0;
					bool re = (hit & 0x20) > 0;
					bool bl = (hit & 0x40) > 0;
					// c offsets a member's second number. onAddDamage uses 0 without advancing it.
					int c = 0;
					if (dg.damageAD[p] > 0)
					{
						m.onAddDamage(dg.damageAD[p], c);
					}
					if ((hit & 0x11) > 0)
					{
						m.onDamage(hit, dg.damage[p], dg.killer[p], dg.spEffect[p], true, cr, re, bl, c++);
					}
					if ((hit & 0x02) > 0)
					{
						m.onDamage(hit, dg.damageMP[p], dg.killer[p], dg.spEffect[p], false, cr, re, bl, c++);
					}
					if ((hit & 0x04) > 0)
					{
						m.onBuffsSet(hit, dg.buffList[p]);
					}
					m.damageCulc(hit, dg.damage[p], dg.damageAD[p], dg.damageMP[p], dg.spEffect[p], dg.buffList[p], skipExtra);
					if (!skipExtra && dg.damage[p] + dg.damageAD[p] > 0)
					{
						// hitCount runs across all entries, so the second damaging hit on the
						// party passes 2.
						mm.bc.CalcLG(1, ++hitCount);
					}
				}
				if (any)
				{
					// An entry that hit nobody takes no time. In click mode, only the last entry
					// waits for a key.
					yield return StartCoroutine(WaitView(mm.attackCount == damageList.member.Count - 1));
				}
			}
			if (!skipExtra)
			{
				yield return StartCoroutine(PassiveHit());
			}
			delayAttack = false;
			mm.statusPanels.showView();

			if (cnt)
			{
				// モンスター側の表示の途中で返ってきた分：終わりの合図はモンスター側が出す
				counter = false;
			}
			else if (!skipExtra && mm.bc.cmdInputNow != null &&
					 mm.bc.cmdInputNow.pattern == (int)COMMAND_PATTERN.MONSTER_M_TARGET && mobCon.HasHit())
			{
				// 攻撃してきたモンスターへの反撃・吸収などを表示して終わる
				mobCon.counter = true;
				mobCon.onDamage();
				yield return null;
				// The loop ends only when the monster side has cleared counter, shown every
				// damageList2 entry and reports CheckOnDMstart.
				while (mobCon.counter || mm.attackCount2 < mobCon.damageList2.member.Count || !mobCon.CheckOnDMstart())
				{
					yield return null;
				}
				mm.bc.endDispFlg = true;
			}
			else if (!roundEnd && (scope < 9 || scope > 11))
			{
				// 敵味方全体のスキルはモンスター側の表示が後に続くので、そちらが終わりを出す
				mm.bc.endDispFlg = true;
			}
			// Clearing the field keeps the next onDamage from stopping a finished run.
			showCoroutine = null;
		}

		// 表示の間：クリック待ちなら最後のみキー入力を待つ。それ以外は wait 秒（キーで短縮）
		private IEnumerator WaitView(bool last)
		{
			if (mm.click && last)
			{
				while (!mm.keyDown)
				{
					yield return null;
				}
			}
			else
			{
				float t = 0f;
				while (t < mm.wait && !mm.keyDown)
				{
					t += Time.deltaTime;
					yield return null;
				}
			}
		}

		/// <summary>
		/// Passive skills a member carries for being hit (heal, RE001/RE004) or for falling
		/// (revive, RE002/RE003); they are the passives with a trigger condition beyond the
		/// party-position ones.
		/// </summary>
		private IEnumerator PassiveHit()
		{
			for (int p = 0; p < members.Length; p++)
			{
				CharaDataSet cd = mm.pl.GetChara(p);
				// Skipped slots are also left with an empty list.
				DeadHitPassiveSkill[p].Clear();
				if (cd == null || members[p] == null || DeadHitPassives[p] == 0)
				{
					continue;
				}
				bool dead = DeadHitPassives[p] == 2;
				cd.GetPassiveSkillList();
				foreach (SkillDataSet sd in cd.passiveSkillList)
				{
					// Only passives with a trigger condition above 2 count. A fallen member looks
					// for the revive effects, and a hit member looks for the hit ones.
					if (sd.level > 0 && sd.movement.condition > 2 &&
						(dead ? (sd.CheckEffect("RE002") || sd.CheckEffect("RE003")) : (sd.CheckEffect("RE001") || sd.CheckEffect("RE004"))))
					{
						DeadHitPassiveSkill[p].Add(sd);
					}
				}
				// The flag is reset here so the same hit or fall is not handled on a later
				// display.
				DeadHitPassives[p] = 0;
				if (DeadHitPassiveSkill[p].Count > 0)
				{
					members[p].onPassiveHit(dead ? 1 : 0);
					// A member that onPassiveHit brought back above 0 HP is no longer treated as
					// fallen.
					if (dead && cd.status.hp.now > 0)
					{
						members[p].deadLimit = false;
					}
					yield return StartCoroutine(WaitView(false));
				}
			}
		}
	}
}
