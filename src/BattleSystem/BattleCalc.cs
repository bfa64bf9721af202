using UnityEngine;
using System;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// The battle's rules on top of the shared BattleData: the skill and the two units of the action
	/// being resolved (SearchSkill/SearchChara), hit, damage, ailment and heal calculation, the
	/// assault chain, initiative, escape and the default commands. BattleMain drives it.
	/// </summary>
	public class BattleCalc : BattleData
	{
		#region 現在の行動
		/// <summary>
		/// Starts as the placeholder skill so display code has a skill before the first action;
		/// SearchSkill replaces it and never leaves it null.
		/// </summary>
		public SkillDataSet attSkill = NoSkill();				// 使用中のスキル
		public InitiativeList initiative = new InitiativeList();	// 行動順
		public int initiativeCount;								// 行動順の現在位置
		/// <summary>
		/// -1 means no scope value is saved; SearchSkill resets it for every action.
		/// </summary>
		public int atScopeBack = -1;							// 一時的に変えたスキル範囲の元の値
		/// <summary>
		/// Set by CheckCover to the party slot (0 to 5) of the member that covers, or -1.
		/// </summary>
		public int protector = -1;								// かばう者（プレイヤー側の枠）
		/// <summary>
		/// Percent that cover takes off the damage, clamped by CheckCover to 0..90; 30 makes
		/// CalcDamage multiply by 0.7.
		/// </summary>
		public int protectionPow;								// かばいの軽減率
		/// <summary>
		/// Encodes a covering monster as group*5+index; group 1, index 2 gives 7.
		/// </summary>
		public int ward = -1;									// かばう者（モンスター側：グループ*5+番号）
		/// <summary>
		/// Set by CheckSkillBoost.
		/// </summary>
		public bool skillBoostFlg;								// スキルブースト
		public bool hitCheckFlg;								// 命中したか
		#endregion

		#region 計算結果
		public DamageList damageList = new DamageList();		// プレイヤー側の表示リスト
		public DamageList damageList2 = new DamageList();		// モンスター側の表示リスト
		/// <summary>
		/// Both CheckGrantAbnormal and SetBuff clear it before filling it, so whichever runs later
		/// replaces the other's result.
		/// </summary>
		public Buff damDebuff = new Buff();						// 今回付与する状態異常・効果
		/// <summary>
		/// valCR, valResist and valGuard are 0/1 flags reset at the start of CalcDamage and
		/// CalcPowRepair; valOther is reset by CheckHitProc.
		/// </summary>
		public int valCR;										// クリティカル 1
		public int valResist;									// 耐性 1
		public int valGuard;									// ブロック 1
		public int valOther;									// その他スキルの成功 1
		public int damSpEffect;									// 特殊演出（3:即死）
		public int cntEffect;									// 反撃の種類 (Call.EffectType)
		public int damKiller;									// 特効の表示 (Call.EffectType)
		/// <summary>
		/// Written by CalcDamage (damage) and by CalcPowRepair (heal amount, positive).
		/// </summary>
		public int lastDamage;									// ダメージ・回復量
		public int addDamage;									// 追加ダメージ（連携ボーナス）
		public int counterDamage;								// 反撃ダメージ
		#endregion

		#region 行動者・対象
		/// <summary>
		/// att, def and the buff, debuff, resist, tribe and size fields below are filled by SetUnit
		/// from the unit SearchChara found.
		/// </summary>
		public AbilityData att;
		public AbilityData def;
		public Buff attBuf;
		public Buff attDeb;
		public Buff defBuf;
		public Buff defDeb;
		public List<int> attRes;
		public List<int> defRes;
		/// <summary>
		/// Set to the target only when the target is a party member.
		/// </summary>
		public CharaDataSet wkpdat;
		/// <summary>
		/// pdat is the acting party member and pdat2 the targeted one; each is null when that unit
		/// is a monster, and many formulas apply equipment stone effects only when they are
		/// non-null.
		/// </summary>
		public CharaDataSet pdat;
		public CharaDataSet pdat2;
		public int attid = -1;
		public int defid = -1;
		public int attTribe = -1;
		public int defTribe = -1;
		public int attSize = -1;
		public int defSize = -1;
		public CommandInput attCmd;
		/// <summary>
		/// Scratch result of SetASEPasCha and SetASEPasMob; SearchChara copies it into attPasSkiEff
		/// and defPasSkiEff because the next lookup clears it.
		/// </summary>
		public AllSkillEffect pasSkiEff = new AllSkillEffect();
		public AllSkillEffect repSkiEff = new AllSkillEffect();
		public AllSkillEffect attPasSkiEff = new AllSkillEffect();
		public AllSkillEffect defPasSkiEff = new AllSkillEffect();

		/// <summary>
		/// The monster counterparts of pdat and pdat2; at most one of each pair is set per action.
		/// </summary>
		private MonsterDataSet attMob;
		private MonsterDataSet defMob;
		/// <summary>
		/// Neutral factors of 1 until CalCorrect computes them for the current pair.
		/// </summary>
		private float corAtt = 1f;
		private float corDef = 1f;
		/// <summary>
		/// Target's resistance to the skill's attribute, stored by CalCorrect and read by
		/// CalcDamage to set valResist.
		/// </summary>
		private int resistVal;
		#endregion

		// 状態異常と耐性値(resist)の対応
		private static readonly Dictionary<string, int> ailmentResist = new Dictionary<string, int>
		{
			{ "DE001", 6 }, { "DE015", 7 }, { "DE011", 7 }, { "DE012", 8 }, { "DE007", 9 }, { "DE006", 10 },
			{ "DE017", 10 }, { "DE008", 11 }, { "DE002", 12 }, { "DE013", 13 }, { "DE009", 14 }, { "DE004", 15 }, { "DE005", 15 }
		};

		/// <summary>
		/// The lists are only created when missing, so entries already present are kept.
		/// </summary>
		void Awake()
		{
			// コマンドの入れ物はエディタ上の直列化で作られる前提なので、ここで用意する
			if (cmdInputplayer == null) cmdInputplayer = new List<CommandInput>();
			if (cmdInputplayer2 == null) cmdInputplayer2 = new List<CommandInput>();
			// 最初の行動までは「行動中のコマンドなし」（表示側は null で判断する）
			cmdInputNow = null;
		}

		#region スキル・キャラクター
		// 行動前・スキルなしの時の表示用（演出は 0 番）
		private static SkillDataSet NoSkill()
		{
			// A new instance on each call, so changes made to one placeholder do not carry into
			// the next.
			SkillDataSet sd = new SkillDataSet();
			sd.displayEffect = new List<int> { 0, -1 };
			return sd;
		}

		public void SearchSkill(CommandInput ci)
		{
			// Falls back to the placeholder when the command has no skill.
			SkillDataSet sd = ci.GetSkill();
			attSkill = sd != null ? sd : NoSkill();
			atScopeBack = -1;
		}

		/// <summary>
		/// Loads the acting and the receiving unit of ci into att/def and the related fields. False
		/// when either cannot be found (attid/defid stay -1).
		/// </summary>
		public bool SearchChara(CommandInput ci)
		{
			attCmd = ci;
			// Reset first, so a unit that cannot be found leaves its id at -1 and makes the method
			// return false.
			attid = defid = -1;
			pdat = pdat2 = wkpdat = null;
			attMob = defMob = null;
			// Cleared so a missing unit leaves no passives from the previous action.
			attPasSkiEff.Clear();
			defPasSkiEff.Clear();
			// GetAttack 0 means the actor is in the player party and attackNo is its slot;
			// otherwise attackNo is a monster group and indexNo[0] the index within it.
			if (ci.GetAttack() == 0)
			{
				pdat = playerPartyData.GetChara(ci.attackNo);
				if (pdat != null)
				{
					// Status is recalculated before SetUnit reads it.
					pdat.SetAllStatus();
					SetUnit(true, pdat.status, pdat.buff, pdat.debuff, pdat.resist, pdat.tribe, -1);
					attid = pdat.id;
					// An empty id list collects every passive effect that applies; the result is
					// copied because pasSkiEff is reused for the target.
					SetASEPasCha(new List<string>(), pdat);
					attPasSkiEff = CloneObj.CloneObject<AllSkillEffect>(pasSkiEff);
				}
			}
			else
			{
				attMob = monsterParty.GetMonster(ci.attackNo, ci.indexNo[0]);
				if (attMob != null)
				{
					// Monster status takes the monster side's limit break counter.
					attMob.SetAllStatus(monsterParty.limitBreak.breakCounter);
					SetUnit(true, attMob.status, attMob.buff, attMob.debuff, attMob.resist, attMob.tribe, attMob.size);
					attid = attMob.id;
					SetASEPasMob(new List<string>(), attMob);
					attPasSkiEff = CloneObj.CloneObject<AllSkillEffect>(pasSkiEff);
				}
			}
			if (ci.GetTarget() == 0)
			{
				pdat2 = playerPartyData.GetChara(ci.targetNo);
				if (pdat2 != null)
				{
					pdat2.SetAllStatus();
					wkpdat = pdat2;
					SetUnit(false, pdat2.status, pdat2.buff, pdat2.debuff, pdat2.resist, pdat2.tribe, -1);
					defid = pdat2.id;
					SetASEPasCha(new List<string>(), pdat2);
					defPasSkiEff = CloneObj.CloneObject<AllSkillEffect>(pasSkiEff);
				}
			}
			else
			{
				// Targets use indexNo[1], actors indexNo[0].
				defMob = monsterParty.GetMonster(ci.targetNo, ci.indexNo[1]);
				if (defMob != null)
				{
					defMob.SetAllStatus(monsterParty.limitBreak.breakCounter);
					SetUnit(false, defMob.status, defMob.buff, defMob.debuff, defMob.resist, defMob.tribe, defMob.size);
					defid = defMob.id;
					SetASEPasMob(new List<string>(), defMob);
					defPasSkiEff = CloneObj.CloneObject<AllSkillEffect>(pasSkiEff);
				}
			}
			return attid > -1 && defid > -1;
		}

		/// <summary>
		/// Size is -1 for party members, so the size-based stone lookups skip them.
		/// </summary>
		private void SetUnit(bool attacker, AbilityData st, Buff bf, Buff db, List<int> rs, int tribe, int size)
		{
			if (attacker)
			{
				att = st; attBuf = bf; attDeb = db; attRes = rs; attTribe = tribe; attSize = size;
			}
			else
			{
				def = st; defBuf = bf; defDeb = db; defRes = rs; defTribe = tribe; defSize = size;
			}
		}

		private int GetResist(List<int> rs, int idx)
		{
			// Gives 0 for a null list or an index outside it; a skill attribute of -1 has no
			// resistance.
			return rs != null && idx > -1 && idx < rs.Count ? rs[idx] : 0;
		}

		// 行動者・対象のパッシブ値
		private int PassiveAtt(string sid)
		{
			// The party member's passive if there is one, else the monster's, else 0.
			return pdat != null ? pdat.GetPassive(sid) : attMob != null ? attMob.GetPassivePow(sid) : 0;
		}

		private int PassiveDef(string sid)
		{
			return pdat2 != null ? pdat2.GetPassive(sid) : defMob != null ? defMob.GetPassivePow(sid) : 0;
		}

		/// <summary>
		/// Attribute and slayer corrections of the current pair: the attacker's attribute passives,
		/// support buffs and stones raise the damage, the target's resistance, support buffs,
		/// passives and stones lower it.
		/// </summary>
		public void CalCorrect()
		{
			// up and down add up fractions; example: attack support 20, target resistance 30 and
			// defence support 10 give up 0.2 and down 0.4, so corAtt 1.2 and corDef 0.6.
			int atr = attSkill.attribute;
			float up = 0f;
			float down = 0f;
			damKiller = 0;
			if (attBuf != null) up += attBuf.CheckAttSupport(atr) / 100f;
			if (defBuf != null) down += defBuf.CheckDefSupport(atr) / 100f;
			resistVal = GetResist(defRes, atr);
			down += resistVal / 100f;
			if (pdat != null)
			{
				// Called before passiveSkillList is read.
				pdat.GetPassiveSkillList();
				int slot = playerPartyData.member.FindIndex(a => a == pdat.id);
				foreach (SkillDataSet sd in pdat.passiveSkillList)
				{
					up += sd.level > 0 ? sd.CheckAttPassive(atr, slot, 6) / 100f : 0f;
				}
				// Attacker stone indexes: 0+attribute, killer 6+tribe and 12+size; each range
				// check keeps the index inside its block.
				if (atr > -1 && atr < 6) up += pdat.GetMstoneEffect(atr);
				float killer = 0f;
				if (defTribe > -1 && defTribe < 6) killer += pdat.GetMstoneEffect(6 + defTribe);
				if (defSize > -1 && defSize < 4) killer += pdat.GetMstoneEffect(12 + defSize);
				// damKiller is set only when a killer stone adds something, so the slayer effect
				// shows only then.
				if (killer > 0f)
				{
					up += killer;
					damKiller = (int)Call.EffectType.Killer;
				}
			}
			if (pdat2 != null)
			{
				pdat2.GetPassiveSkillList();
				int slot = playerPartyData.member.FindIndex(a => a == pdat2.id);
				foreach (SkillDataSet sd in pdat2.passiveSkillList)
				{
					down += sd.level > 0 ? sd.CheckDefPassive(atr, slot, 6) / 100f : 0f;
				}
				// Target stone indexes: 16+attribute, 22+attacker tribe, 28+attacker size, all
				// lowering damage.
				if (atr > -1 && atr < 6) down += pdat2.GetMstoneEffect(16 + atr);
				if (attTribe > -1 && attTribe < 6) down += pdat2.GetMstoneEffect(22 + attTribe);
				if (attSize > -1 && attSize < 4) down += pdat2.GetMstoneEffect(28 + attSize);
			}
			// corAtt never goes below 0; corDef can exceed 1 when down is negative, up to 3 times
			// damage.
			corAtt = Mathf.Max(0f, 1f + up);
			corDef = Mathf.Clamp(1f - down, 0f, 3f);
		}
		#endregion

		#region 命中・ダメージ
		/// <summary>
		/// 1 when the action connects, 0 on a miss. Support and recovery on one's own side always
		/// connect; other (OT) skills succeed with their own chance and report it in valOther.
		/// </summary>
		public int CheckHitProc()
		{
			valOther = 0;
			if (att == null || def == null)
			{
				return 0;
			}
			// Skills of type OTHER and above roll 50 + (att.agi - def.agi) / 4 percent with
			// integer division; agility 80 against 40 gives 60.
			if (attSkill.type >= (int)SKILL_TYPE.OTHER)
			{
				valOther = UnityEngine.Random.Range(0, 100) < 50 + (att.agi - def.agi) / 4 ? 1 : 0;
				return valOther;
			}
			// Attacker and target on the same side with a non-attack skill (CheckSkillType not 0)
			// always connect.
			bool sameSide = attCmd != null && attCmd.GetAttack() == attCmd.GetTarget();
			if (sameSide && attSkill.CheckSkillType() != 0)
			{
				return 1;
			}
			// BU022 on the target stops every attack skill.
			if (defBuf != null && defBuf.FindBuff("BU022") && attSkill.CheckSkillType() == 0)
			{
				return 0;
			}
			// Odd skill types are magic and use the magic formulas here and in CalcDamage.
			bool magic = attSkill.type % 2 == 1;
			float acc = magic ? (att.tec + att.mnd) * 0.25f : (att.tec + att.agi) * 0.25f * (1f + PassiveAtt("PA047") / 100f);
			float eva = magic ? def.she * 0.25f : def.agi * 0.5f * (1f + PassiveDef("PA048") / 100f);
			// Physical example: tec 40, agi 60 give acc 25; target agi 30 gives eva 15; rate is 90
			// + 5 = 95.
			float rate = 90f + (acc - eva) * 0.5f;
			if (attBuf != null) rate += attBuf.CheckBuff("BU005");
			if (defBuf != null) rate -= defBuf.CheckBuff("BU019");
			// DE003 on the attacker halves the chance of physical attacks only, before the 5..100
			// clamp.
			if (attDeb != null && attDeb.FindBuff("DE003") && !magic) rate *= 0.5f;
			rate = Mathf.Clamp(rate, 5f, 100f);
			return UnityEngine.Random.Range(0f, 100f) < rate ? 1 : 0;
		}

		/// <summary>
		/// Rolls each ailment (DE) and weakening (WE) effect of the skill against the target's
		/// resistance. The successes go into damDebuff; instant death marks damSpEffect 3.
		/// </summary>
		public void CheckGrantAbnormal()
		{
			damDebuff.Clear();
			damSpEffect = 0;
			foreach (SkillEffect e in attSkill.effect)
			{
				if (!e.id.StartsWith("DE") && !e.id.StartsWith("WE"))
				{
					continue;
				}
				// The effect's power is both the base success chance in percent and the power
				// stored in the granted buff.
				int pow = e.GetPower(attSkill.level);
				float chance = pow;
				int idx;
				if (ailmentResist.TryGetValue(e.id, out idx))
				{
					// Resistance scales the chance: power 60 against resistance 50 gives 30.
					chance = chance * (100 - GetResist(defRes, idx)) / 100f;
					// Maps resist indexes 6..15 onto stone indexes 32..41 of a party target.
					if (pdat2 != null) chance -= pdat2.GetMstoneEffect(32 + idx - 6) * 100f;
				}
				if ((e.id == "DE014" || e.id == "DE016") && pdat2 != null)
				{
					chance -= pdat2.GetMstoneEffect(40) * 100f;
				}
				// The attacker's stone 48 adds at most 50 percentage points.
				if (pdat != null) chance += Mathf.Min(pdat.GetMstoneEffect(48), 0.5f) * 100f;
				// DE030 on the target zeroes every DE chance; WE effects still roll.
				if (defDeb != null && defDeb.FindBuff("DE030") && e.id.StartsWith("DE"))
				{
					chance = 0f;
				}
				if (UnityEngine.Random.Range(0f, 100f) < chance)
				{
					damDebuff.SetBuff(new BuffData(e.id, pow, e.GetRemain(att.tec / 10f)));
					if (e.id == "DE014" || e.id == "DE016")
					{
						// Marks the instant-death presentation when DE014 or DE016 lands.
						damSpEffect = 3;
					}
				}
			}
		}

		/// <summary>
		/// Damage of an attack skill: the skill's power (percent of the attack value) against the
		/// defence, with the corrections, a ±10% spread, critical, block, cover,
		/// the damage limit and the assault chain bonus (as added damage). Also works out a counter.
		/// </summary>
		public void CalcDamage()
		{
			// Every result field is reset first, so a missing unit leaves zero damage.
			lastDamage = addDamage = counterDamage = 0;
			valCR = valResist = valGuard = 0;
			cntEffect = 0;
			if (att == null || def == null)
			{
				return;
			}
			bool magic = attSkill.type % 2 == 1;
			float atk = magic ? att.mnd * 1.5f + att.tec * 0.5f : att.pow * 1.5f + att.tec * 0.5f;
			// BU020 raises magic attack, BU006 physical, by their percent.
			if (attBuf != null) atk *= 1f + (magic ? attBuf.CheckBuff("BU020") : attBuf.CheckBuff("BU006")) / 100f;
			float dfn = magic ? def.she : def.def;
			// The attacker's stone 50 cuts the target's defence by at most half.
			if (pdat != null) dfn *= 1f - Mathf.Min(pdat.GetMstoneEffect(50), 0.5f);
			float raw = atk * attSkill.culcPower() / 100f;
			// Damage never falls below 10% of raw: raw 100 against defence 250 gives 100 - 125, so
			// 10 is used.
			float dmg = Mathf.Max(raw - dfn * 0.5f, raw * 0.1f);
			dmg = dmg * corAtt * corDef * UnityEngine.Random.Range(0.9f, 1.1f);
			// Reports resistance when the target resists the attribute by 50 or more.
			valResist = (resistVal >= 50) ? 1 : 0;

			// クリティカル
			float cri = att.tec * 0.2f * (1f + PassiveAtt("PA050") / 100f);
			if (pdat2 != null && attSize > -1 && attSize < 4) cri -= pdat2.GetMstoneEffect(44 + attSize) * 100f;
			if (UnityEngine.Random.Range(0f, 100f) < cri)
			{
				dmg *= 1.5f;
				valCR = 1;
			}
			// ブロック（装備の盾・武器）
			if (pdat2 != null && UnityEngine.Random.Range(0f, 100f) < (float)pdat2.GetBlockRate(magic))
			{
				dmg *= Mathf.Max(0f, 100f - (float)pdat2.GetBlockReduction(magic)) / 100f;
				valGuard = 1;
			}
			// かばう
			CheckCover();
			// protectionPow is 0 when nobody covers, leaving damage unchanged.
			dmg *= (100f - protectionPow) / 100f;
			// ダメージリミット
			if (pdat != null)
			{
				// A party attacker's damage is capped by its damage limit, which is never taken
				// below 1.
				dmg = Mathf.Min(dmg, Mathf.Max(1f, (float)pdat.GetDamageLimit(magic)));
			}
			// A skill with no power deals 0; any other hit deals at least 1.
			lastDamage = attSkill.culcPower() > 0 ? Mathf.Max(1, (int)dmg) : 0;

			// 連携ボーナス
			if (pdat != null && assChain.flg && assChain.member.Contains(attCmd.attackNo))
			{
				float bonus = assChain.Bonus(attSkill.type, Mathf.Clamp(attSkill.attribute, 0, 5), true);
				addDamage = (int)(lastDamage * (bonus - 100f) / 100f);
			}

			// 反撃・反射
			if (defBuf != null && attCmd.GetAttack() != attCmd.GetTarget())
			{
				if (!magic && defBuf.FindBuff("BU001"))
				{
					// Counter damage is the target's physical attack value less half the
					// attacker's defence, at least 1, times the BU001 percent.
					counterDamage = (int)(Mathf.Max(1f, def.pow * 1.5f + def.tec * 0.5f - att.def * 0.5f) * defBuf.CheckBuff("BU001") / 100f);
					cntEffect = (int)Call.EffectType.Counter;
				}
				else if (magic && defBuf.FindBuff("BU004"))
				{
					// Reflection returns the BU004 percent of the damage, in integer arithmetic.
					counterDamage = lastDamage * defBuf.CheckBuff("BU004") / 100;
					cntEffect = (int)Call.EffectType.Reflection;
				}
			}
		}

		// 対象が「かばわれる(BU053)」なら「かばう(BU052)」仲間が軽減する
		private void CheckCover()
		{
			// Cleared on every call, so cover from an earlier action never carries over.
			protector = -1;
			ward = -1;
			protectionPow = 0;
			if (defBuf == null || !defBuf.FindBuff("BU053"))
			{
				return;
			}
			if (pdat2 != null)
			{
				// Picks the first living other party slot with BU052, in slot order 0 to 5.
				for (int i = 0; i < 6; i++)
				{
					CharaDataSet cd = playerPartyData.GetChara(i);
					if (cd != null && cd != pdat2 && !cd.Death && cd.buff.FindBuff("BU052"))
					{
						protector = i;
						protectionPow = Mathf.Clamp(cd.buff.CheckBuff("BU052"), 0, 90);
						return;
					}
				}
			}
			else if (defMob != null)
			{
				// Searches at most three groups, in group then index order, for the first living
				// other monster with BU052.
				for (int g = 0; g < 3 && g < monsterParty.member.Count; g++)
				{
					for (int i = 0; i < monsterParty.member[g].monsterData.Count; i++)
					{
						MonsterDataSet md = monsterParty.member[g].monsterData[i];
						if (md != defMob && md.status.hp.now > 0 && md.buff.FindBuff("BU052"))
						{
							ward = g * 5 + i;
							protectionPow = Mathf.Clamp(md.buff.CheckBuff("BU052"), 0, 90);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Heal amount of the current skill into lastDamage (positive).
		/// </summary>
		public void CalcPowRepair()
		{
			valCR = valResist = valGuard = 0;
			addDamage = counterDamage = 0;
			if (pdat != null)
			{
				// A party healer uses its own GetHeal on the target, or on itself when the target
				// is not a party member.
				lastDamage = pdat.GetHeal(attSkill, pdat2 != null ? pdat2 : pdat);
			}
			else if (attSkill.CheckEffect("BU009") || att == null)
			{
				lastDamage = attSkill.CalPowRepair();
			}
			else
			{
				// Example: repair power 200 with mnd 50 gives 100, plus two rolls of 0..9, so
				// 100..118.
				lastDamage = attSkill.CalPowRepair() * att.mnd / 100 + UnityEngine.Random.Range(0, 10) + UnityEngine.Random.Range(0, 10);
			}
			if (attBuf != null && attBuf.FindBuff("BU024"))
			{
				// BU024 raises the heal by its percent: 100 with 20 gives 120.
				lastDamage += lastDamage * attBuf.CheckBuff("BU024") / 100;
			}
		}

		// パッシブスキルによる自動回復量
		public int hitHealCha(SkillDataSet sk, CharaDataSet from, CharaDataSet to)
		{
			// Uses the same BU024 increase as CalcPowRepair's party branch.
			int ret = from.GetHeal(sk, to);
			if (from.buff.FindBuff("BU024"))
			{
				ret += ret * from.buff.CheckBuff("BU024") / 100;
			}
			return ret;
		}

		// 支援効果(ST)の強さを集める
		public void CheckSupport()
		{
			supSkill.Clear();
			foreach (SkillEffect e in attSkill.effect)
			{
				if (e.id.StartsWith("ST"))
				{
					// A value from CheckSupportSkill of -1 or less falls back to the effect's
					// power at the skill level.
					int v = attSkill.CheckSupportSkill(e.id);
					supSkill.Add(new SupportSkill(e.id, v > -1 ? v : e.GetPower(attSkill.level)));
				}
			}
		}

		// 付与するバフを damDebuff に用意する
		public void SetBuff()
		{
			damDebuff.Clear();
			// A fresh AbilityData stands in when there is no acting unit.
			Buff bf = attSkill.GetBuffDatas(att != null ? att : new AbilityData());
			foreach (BuffData bd in bf.data)
			{
				SupportSkill ss = supSkill.Find(a => a.id == bd.id);
				// A stronger support value only ever raises a buff's power, never lowers it.
				if (ss != null && ss.power > bd.power)
				{
					bd.power = ss.power;
				}
				damDebuff.SetBuff(bd);
			}
		}

		// スキルブースト（好感度に応じた確率、リミットブレイク中は必ず）
		public void CheckSkillBoost(int charaId)
		{
			CharaDataSet cd = charaData != null ? charaData.Find(a => a.id == charaId) : null;
			if (cd == null)
			{
				skillBoostFlg = false;
				return;
			}
			// Limit break always boosts; otherwise the chance is 5 + 2 × reliance level percent,
			// so level 10 gives 25.
			skillBoostFlg = playerPartyData.limitBreak.CheckLimitBreak() || UnityEngine.Random.Range(0, 100) < 5 + cd.reliance.level * 2;
		}

		/// <summary>
		/// Limit gauge per hit shown: side 0 the party hit monsters, side 1 the party was hit. The
		/// running hit count of the action adds a combo bonus.
		/// </summary>
		public void CalcLG(int side, int hitCount)
		{
			if (mm != null && mm.test)
			{
				return;
			}
			// Gauge per hit runs from 4 to 10: hit count 3 gives 7.
			int val = 4 + Mathf.Clamp(hitCount, 0, 6);
			if (side == 0)
			{
				playerPartyData.limitBreak.AddLimitGauge(val);
			}
			else
			{
				// When the party is hit, each side gets half with integer division: 7 gives 3
				// each.
				playerPartyData.limitBreak.AddLimitGauge(val / 2);
				monsterParty.limitBreak.AddLimitGauge(val / 2);
			}
		}
		#endregion

		#region パッシブ・効果の検索
		/// <summary>
		/// Passive effects of a character that apply now (an empty ids list takes all of them), into
		/// pasSkiEff with their power at the skill's level.
		/// </summary>
		public void SetASEPasCha(List<string> ids, CharaDataSet cd)
		{
			pasSkiEff.Clear();
			if (cd == null)
			{
				return;
			}
			cd.GetPassiveSkillList();
			// slot is -1 when the character is not in the member list, so conditions 1 and 2 both
			// skip it.
			int slot = playerPartyData != null ? playerPartyData.member.FindIndex(a => a == cd.id) : -1;
			foreach (SkillDataSet sd in cd.passiveSkillList)
			{
				int cond = sd.movement.condition;
				// Condition 0 always applies, 1 only for slots 0 to 5, 2 only for slots 6 and up;
				// level 0 passives are skipped.
				if (sd.level <= 0 || !(cond == 0 || (cond == 1 && slot > -1 && slot < 6) || (cond == 2 && slot >= 6)))
				{
					continue;
				}
				AddEffects(pasSkiEff, sd, sd.level, ids);
			}
		}

		public void SetASEPasMob(List<string> ids, MonsterDataSet md)
		{
			pasSkiEff.Clear();
			if (md == null)
			{
				return;
			}
			// Monster passives have no level or condition check; only entries without skill data
			// are skipped.
			foreach (SkillList3 sl in md.passiveM.skills)
			{
				if (sl.skillData != null)
				{
					AddEffects(pasSkiEff, sl.skillData, sl.level, ids);
				}
			}
		}

		// 使用中スキルの指定効果（蘇生など）
		public void SetASERep(List<string> ids)
		{
			repSkiEff.Clear();
			AddEffects(repSkiEff, attSkill, attSkill.level, ids);
		}

		/// <summary>
		/// Keeps the four lists of ase the same length: every added effect also adds turn -1, an
		/// empty resist and its level.
		/// </summary>
		private void AddEffects(AllSkillEffect ase, SkillDataSet sd, int lv, List<string> ids)
		{
			foreach (SkillEffect e in sd.effect)
			{
				if (ids.Count == 0 || ids.Contains(e.id))
				{
					ase.skiEff.Add(new SkillEffect(e.name, e.id, e.GetPower(lv), 0));
					ase.turn.Add(-1);
					ase.resist.Add(string.Empty);
					ase.delLevel.Add(lv);
				}
			}
		}
		#endregion

		#region ラウンド
		/// <summary>
		/// Assault chain: when three or more party members attack the same monster group this
		/// round, their attacks are chained.
		/// </summary>
		public void CheckAssault()
		{
			// Ends the previous round's chain first, so a round without a qualifying group has no
			// chain.
			assChain.End();
			Dictionary<int, List<int>> byGroup = new Dictionary<int, List<int>>();
			foreach (CommandInput ci in cmdInputplayer)
			{
				CharaDataSet cd = playerPartyData.GetChara(ci.attackNo);
				SkillDataSet sd = ci.GetSkill();
				// Only living, able members targeting a monster group with an attack skill count.
				if (cd == null || cd.Death || cd.CheckImproper() != 0 || sd == null ||
					ci.pattern != (int)COMMAND_PATTERN.PLAYER_M_TARGET || sd.CheckSkillType() != 0)
				{
					continue;
				}
				if (!byGroup.ContainsKey(ci.targetNo))
				{
					byGroup.Add(ci.targetNo, new List<int>());
				}
				// A member is counted once per group even with several commands.
				if (!byGroup[ci.targetNo].Contains(ci.attackNo))
				{
					byGroup[ci.targetNo].Add(ci.attackNo);
				}
			}
			foreach (List<int> mem in byGroup.Values)
			{
				// The largest group of three or more wins; on equal size, the first one enumerated
				// stays.
				if (mem.Count >= 3 && mem.Count > assChain.member.Count)
				{
					assChain.Start();
					assChain.member = new List<int>(mem);
				}
			}
			// endAssaultChainFlg, like endInitiativeFlg below, marks the step as done.
			endAssaultChainFlg = true;
		}

		/// <summary>
		/// Orders this round's commands by speed (square root of agility, the gale stones and a
		/// little chance; guards first) and puts a chain's members next to each other.
		/// </summary>
		public void CalcInitiative()
		{
			initiative.Clear();
			for (int i = 0; i < cmdInputplayer.Count; i++)
			{
				CommandInput ci = cmdInputplayer[i];
				CharaDataSet cd = playerPartyData.GetChara(ci.attackNo);
				if (cd == null || cd.Death)
				{
					continue;
				}
				SkillDataSet sd = ci.GetSkill();
				// Speed example: AGI 100 gives 10, plus stone 51 / 10 and a roll of 0..2.
				float val = Mathf.Sqrt((float)cd.AGI) + cd.GetMstoneEffect(51) / 10f + UnityEngine.Random.Range(0f, 2f);
				int sw = 0;
				if (sd != null)
				{
					// Guard adds 100, so guards act before everything else.
					if (sd.type == (int)eSkill.G_Defense) val += 100f;
					sw = sd.CheckEffect("OT003") ? 1 : sd.CheckEffect("OT004") ? 2 : 0;
				}
				initiative.Add((int)eSide.Player, ci.attackNo, -1, val, i, sw);
			}
			for (int i = 0; i < cmdInputmonster.Count; i++)
			{
				CommandInput ci = cmdInputmonster[i];
				MonsterDataSet md = monsterParty.GetMonster(ci.attackNo, ci.indexNo[0]);
				if (md == null)
				{
					continue;
				}
				float val = Mathf.Sqrt((float)md.AGI) + UnityEngine.Random.Range(0f, 2f);
				initiative.Add((int)eSide.Monster, ci.attackNo, ci.indexNo[0], val, i, 0);
			}
			// Descending by speed; List.Sort is not stable, so equal values may come out in either
			// order.
			initiative.dat.Sort((a, b) => b.val.CompareTo(a.val));
			initiative.Replace003004(cmdInputplayer);

			assChainStartIndex = -1;
			assChainPlaySwitch = 0;
			if (assChain.flg)
			{
				assChainSort = initiative.AssaultSort(assChain);
				assChain.SetMember(assChainSort);
				if (assChainSort.flg)
				{
					// The chain starts at the first party entry that is a chain member; if the
					// sort fails, the chain is ended.
					assChainStartIndex = initiative.dat.FindIndex(a => a.side == (int)eSide.Player && assChain.member.Contains(a.no));
				}
				else
				{
					assChain.End();
				}
			}
			endInitiativeFlg = true;
		}

		/// <summary>
		/// Escape roll from the party's and the monsters' average agility. Battle type 11 (boss)
		/// cannot be left.
		/// </summary>
		public bool CheckEsc()
		{
			if (gameData.battleInfo.battleType == 11)
			{
				return false;
			}
			float pAgi = 0f;
			int pn = 0;
			foreach (CharaDataSet cd in playerPartyData.GetAllChara())
			{
				if (!cd.Death)
				{
					// Only living party members count, while every listed monster in up to three
					// groups counts.
					pAgi += (float)cd.AGI;
					pn++;
				}
			}
			float mAgi = 0f;
			int mn = 0;
			for (int g = 0; g < 3 && g < monsterParty.member.Count; g++)
			{
				foreach (MonsterDataSet md in monsterParty.member[g].monsterData)
				{
					mAgi += (float)md.AGI;
					mn++;
				}
			}
			// Party average 60 against monster average 40 gives 60, clamped to 10..95.
			float rate = 50f + ((pn > 0 ? pAgi / pn : 0f) - (mn > 0 ? mAgi / mn : 0f)) / 2f;
			return UnityEngine.Random.Range(0f, 100f) < Mathf.Clamp(rate, 10f, 95f);
		}
		#endregion

		#region コマンド補完
		/// <summary>
		/// Whether member no (side 0) still needs a command: 0 no, 1 none given, 2 the given skill
		/// or item cannot be used now (cooldown, MP, item used up).
		/// </summary>
		public int CheckCmdInputOne(int side, int no, int idx)
		{
			if (side != 0)
			{
				return 0;
			}
			CommandInput ci = cmdInputplayer.Find(a => a.attackNo == no);
			if (ci == null)
			{
				return 1;
			}
			CharaDataSet cd = playerPartyData.GetChara(no);
			SkillDataSet sd = ci.GetSkill();
			if (cd == null || sd == null)
			{
				return 2;
			}
			// A skill cannot be used when CheckUse fails or its MP cost times CheckRate exceeds
			// current MP; cost 10 with a rate of 3 needs 30.
			if (ci.category.type == (int)eCommand.Skill && (!sd.CheckUse() || sd.culcMP() * cd.CheckRate(false) > cd.status.mp.now))
			{
				return 2;
			}
			if (ci.category.type == (int)eCommand.Item && ci.GetItem() == null)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Gives ci the default command: Attack (palette slot 9) on a monster, or Guard (slot 10)
		/// when attacking is not possible.
		/// </summary>
		public void ChangeCmdInputOne(CommandInput ci, int cw)
		{
			CharaDataSet cd = playerPartyData.GetChara(ci.attackNo);
			if (cd == null)
			{
				return;
			}
			List<SkillList> sl = cd.palette[cd.paletteId].skills;
			SkillDataSet atk = sl.Count > 9 ? sl[9].skillData : null;
			// Attack needs a usable skill in slot 9 and a target that monsterParty.GetTarget
			// accepts.
			if (atk != null && atk.id > -1 && atk.CheckUse() && monsterParty.GetTarget(ci, 0))
			{
				ci.category.Set((int)eCommand.Skill, atk.id);
				ci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
				return;
			}
			SkillDataSet grd = sl.Count > 10 ? sl[10].skillData : null;
			// Guard targets the member itself; if neither slot has a skill, ci is left unchanged.
			if (grd != null && grd.id > -1)
			{
				ci.category.Set((int)eCommand.Skill, grd.id);
				ci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				ci.targetNo = ci.attackNo;
			}
		}
		#endregion
	}
}
