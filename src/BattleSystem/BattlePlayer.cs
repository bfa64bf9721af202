/*
 * Builds the player party's battle commands each round, following the same flag protocol on
 * BattleCalc as the monster side. MainLoop polls cmdInputPlayerSwitch while cmdInputPlayerMode is
 * above 0. On 1 it stores the party's lowest HP percentage, moves the switch to 2 and restarts
 * PlayerCmdInputAll. That coroutine builds at most one command for each of six party slots and
 * sets the switch to 3. Mode 1 uses normal attacks, mode 2 ordered skills, and mode 3 role-based
 * choices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem
{
  public class BattlePlayer : MonoBehaviour
  {

    public GameObject         bcm;
    public BattleCalc         bc;
    public PlayerPartyDataSet pp;
    public MonsterPartyDataSet mp;
		public List<CommandInput> ci = new List<CommandInput>();
    public CharaDataSet        cd;
    public SkillDataSet        sd;
    /// <summary>
    /// hpMinNo is -1 when GetHPPerMin finds nobody, and hpMinPer then defaults to 100. ProcRole
    /// passes hpMinPer to pp.GetType.
    /// </summary>
    int hpMinNo;
    double hpMinPer;
    #region basic
    IEnumerator Start(){
      bc         = bcm.GetComponent<BattleCalc>();
      while (bc.cmdInputDataSetSwitch != 1) { yield return 0; }
      pp = bc.playerPartyData;
      mp = bc.monsterParty;
      ci = bc.cmdInputplayer2;
      mlco = MainLoop();
      StartCoroutine(mlco);
    }

    IEnumerator mlco;
    IEnumerator pco;
    
    IEnumerator MainLoop() {
      while(true){
				if (bc.battleProc == 900) {
					if (pco != null) { StopCoroutine(pco); }
					if (mlco != null) { StopCoroutine(mlco); }
				}
				// Unlike the monster loop, a mode of 0 leaves the switch untouched, so nothing is
				// built or finished.
				if (bc.cmdInputPlayerMode>0){
					switch (bc.cmdInputPlayerSwitch){
						case 1:
							ci.Clear();
							hpMinNo  = pp.GetHPPerMin();
							hpMinPer = hpMinNo != -1 ? pp.GetChara(hpMinNo).HPPer : 100;
			        bc.cmdInputPlayerSwitch = 2;
							if (pco != null) {
								StopCoroutine(pco);
								pco = null;
							}
							if (pco == null) {
								pco = PlayerCmdInputAll();
							}
							StartCoroutine(pco);
							break;
						case 3:
							if (pco != null) {
						    StopCoroutine(pco);
						    pco = null;
					    }
							break;
					}
				}
				yield return 0;
			}
		}
		#endregion
		IEnumerator PlayerCmdInputAll() {
			// Does nothing unless the switch is 2, which MainLoop sets just before starting this
			// coroutine.
			if (bc.cmdInputPlayerSwitch == 2) {
				ci.Clear();
				pp.SetBattleHPAll();
				for (int i=0; i<6; ++i) {
					// Skips empty slots (-1), missing charas and dead charas. cd stays set for the
					// checks and palette lookup below.
					if (pp.member[i] > -1 && (cd = pp.GetChara(i))!=null && !cd.Death) {
		        SetCmdAttack(i);
		        CommandInput wkci = ci[ci.Count-1];
						bool SetFlg = false;
						yield return 0;
						if (cd.CheckImproper()==0){
              switch (bc.cmdInputPlayerMode){
                case 1:
								  SetFlg = ProcNormalAttack(wkci);
	                break;
                case 2:
	                if (!(SetFlg = ProcOrder(wkci,false))){
	                  SetFlg = ProcNormalAttack(wkci);
	                }
	                break;
  							case 3:
    						  SetFlg = ProcRole(wkci);
                  break;
              }
						}
						else {
							List<int> wksid;
							// A character whose CheckImproper is nonzero draws one random skill
							// from its current palette, and AntiSelectTargetPlayer then targets
							// it.
							if ((wksid = cd.palette[cd.paletteId].SetRandomSkill(1,-1,(int)cd.MP,cd.CheckRate(false))).Count>0){
								SetSkill(wkci,wksid[0]);
								AntiSelectTargetPlayer(wkci,100);
								SetFlg = true;
							}
						}
						if (SetFlg) {
							pp.AddUseSkill(wkci.attackNo,wkci.category.id);
						}
						else {
							ci.RemoveAt(ci.Count-1);
						}
						yield return 0;
					}
					yield return 0;
				}
				bc.cmdInputPlayerSwitch = 3;
			}
			yield return 0;
		}

	public void SetCmdAttack(int no){
		ci.Add(new CommandInput());
		ci[ci.Count-1].attackNo           = no;
	}

	/// <summary>
	/// Unlike the monster version, this does not deduct MP.
	/// </summary>
	public void SetSkill(CommandInput wkci,int skid){
		wkci.category.type = 0;
		wkci.category.id = skid;
	}

  public bool ProcNormalAttack(CommandInput wkci){
		bool flg2 = false;
    List<int> skilllists;
		// Only mode 2 passes true to GetBattleSkillNormal.
		if (bc.cmdInputPlayerMode != 2){
      skilllists = pp.GetBattleSkillNormal(wkci.attackNo,false);
    }
		else {
      skilllists = pp.GetBattleSkillNormal(wkci.attackNo,true);
    }
		// A -1 in slot 0 means no skill is available, and the command is then dropped.
		if (skilllists[0]>-1){
			SetSkill(wkci,skilllists[0]);
		  flg2 = SelectTarget(wkci,100);
    }
		return flg2;
	}

	/// <summary>
	/// Slot 1 holds a fixed target, or -1 to let SelectTarget choose one.
	/// </summary>
	public bool ProcOrder(CommandInput wkci,bool bufFlg){
		bool flg2 = false;
    List<int> skilllists;
    skilllists = pp.GetBattleSkillOrder(wkci.attackNo,bufFlg);
		if (skilllists[0]>-1){
      SetSkill(wkci,skilllists[0]);
      if (skilllists[1] != -1){
        wkci.targetNo = skilllists[1];
        wkci.pattern  = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
        flg2 = true;
      }
      else {
        flg2 = SelectTarget(wkci,100);
      }
    }
		return flg2;
	}

	public bool ProcOrder2(CommandInput wkci,bool bufFlg){
		bool flg2 = false;
    List<int> skilllists;
    skilllists = pp.GetBattleSkillOrder2(wkci.attackNo,bufFlg);
		if (skilllists[0]>-1){
      SetSkill(wkci,skilllists[0]);
      if (skilllists[1] != -1){
        wkci.targetNo = skilllists[1];
        wkci.pattern  = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
        flg2 = true;
      }
      else {
        flg2 = SelectTarget(wkci,100);
      }
    }
		return flg2;
	}

	#region Defence
	public bool ProcDefence(CommandInput wkci){
		bool flg2 = false;
    List<int> skilllists;
    skilllists = pp.GetBattleSkillNormalDefence(wkci.attackNo);
		if (skilllists[0]>-1){
			SetSkill(wkci,skilllists[0]);
		  flg2 = SelectTarget(wkci,100);
    }
		return flg2;
	}
	#endregion

	#region Heal
	public bool ProcHeal(CommandInput wkci){
		bool flg2 = false;
    List<int> skilllists;
		skilllists = pp.GetBattleSkillHeal2(wkci.attackNo);
		// Slot 1 is taken as the target directly, with no HP check here.
		if (skilllists[0]>-1){
			SetSkill(wkci,skilllists[0]);
			wkci.targetNo = skilllists[1];
      wkci.pattern  = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
      flg2 = true;
    }
		return flg2;
	}
	#endregion

	#region Attack
	/// <summary>
	/// wkLst holds skill id, power and group. The stored battle target group is used if CheckGroup
	/// accepts it. Otherwise the first three groups are compared and the highest maxk[1] wins; for
	/// example, powers 5 and 8 choose the second group. Because the start value is 0, only a
	/// positive power is taken.
	/// </summary>
	public bool ProcAttack(CommandInput wkci){
		bool flg2 = false;
    CharaDataSet     cds = bc.playerPartyData.GetChara(wkci.attackNo);
    MonsterPartyDataSet mps = bc.monsterParty;

    List<float> wkLst = new List<float>(){-1f,0f,-1f};
    if (mps.CheckGroup((int)gameDatas.Instance.userData.GameData.GetBattleTargetID())){
			List<float> maxk = cds.palette[cds.paletteId].GetAttackPowerMax((int)cds.MP, cds.CheckRate(false),mps.GetScope() , mps.member[(int)gameDatas.Instance.userData.GameData.GetBattleTargetID()].monsterData[0].resist);
      wkLst[0] = maxk[0];
      wkLst[1] = maxk[1];
      wkLst[2] = (int)gameDatas.Instance.userData.GameData.GetBattleTargetID();
    }
    else {
      for(int i=0;i<mps.member.Count && i<3;++i){
        if (mps.CheckGroup(i)){
					List<float> maxk = cds.palette[cds.paletteId].GetAttackPowerMax((int)cds.MP, cds.CheckRate(false),mps.GetScope() , mps.member[i].monsterData[0].resist);
          if (wkLst[1] < maxk[1]){
            wkLst[0] = maxk[0];
            wkLst[1] = maxk[1];
            wkLst[2] = i;
          }
        }
      }
    }
    if (wkLst[0] > -1){
      SetSkill(wkci,(int)wkLst[0]);
      wkci.targetNo = (int)wkLst[2];
	    flg2 = mps.GetTargetHP(wkci,100,0,false);
      wkci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
    }
		return flg2;
	}
	#endregion

	#region Role
	public bool ProcRole(CommandInput wkci){
		bool flg2 = false;
		// Role 1 tries an ordered buff, then an attack, then defence. Role 2 tries a heal, then an
		// attack, then defence. Every other role tries an attack and then a normal attack.
		switch (pp.SetBattleType(wkci.attackNo,pp.GetType(wkci.attackNo , hpMinPer))){
      case 1:
				if (!(flg2 = ProcOrder2(wkci,true))){
					if (!(flg2 = ProcAttack(wkci))){
						flg2 = ProcDefence(wkci);
                }
                      }
				break;
			case 2:
				if (!(flg2 = ProcHeal(wkci))){
					if (!(flg2 = ProcAttack(wkci))){
						flg2 = ProcDefence(wkci);
					}
        }
				break;
			default:
				if (!(flg2 = ProcAttack(wkci))){
					flg2 = ProcNormalAttack(wkci);
        }
				break;
    }
		return flg2;
	}
	#endregion

	private bool SelectTargetAttack(CommandInput wkci){
		bool flg2 = mp.GetTarget(wkci,0);
		wkci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
		return flg2;
	}

	/// <summary>
	/// Unlisted skill types fall through to HP-based targeting within the player party.
	/// </summary>
	private bool SelectTarget(CommandInput wkci,int per){
		bool flg2 = false;
		switch (wkci.GetSkill().type){
			case (int)SKILL_TYPE.ELEMENTAL:
			case (int)SKILL_TYPE.DEBUFF:
				flg2 = mp.GetTarget(wkci,0);
				wkci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
				break;
			case (int)SKILL_TYPE.BUFF:
			case (int)SKILL_TYPE.REDEBUFF:
				flg2 = pp.GetTargetNoBuff(wkci);
				wkci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				break;
			case (int)SKILL_TYPE.HEAL:
			case (int)SKILL_TYPE.RESCUE:
			default:
				flg2 = pp.GetTargetNoHP(wkci,per);
				wkci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				break;
		}
		return flg2;
	}

	/// <summary>
	/// Reverses sides: offensive skills target the healthiest party member, and support skills
	/// target a monster group.
	/// </summary>
	private bool AntiSelectTargetPlayer(CommandInput wkci,int per){
    bool flg2 = false;
    PlayerPartyDataSet ppt = bc.playerPartyData;
    MonsterPartyDataSet mpt = bc.monsterParty;
		switch (wkci.GetSkill().type){
			case (int)SKILL_TYPE.ELEMENTAL:
			case (int)SKILL_TYPE.DEBUFF:
        wkci.targetNo = ppt.GetAITarget(wkci,(int)TARGET_AI.HEALTHY , 0);
        wkci.pattern = (int)COMMAND_PATTERN.PLAYER_P_TARGET;
				break;
			case (int)SKILL_TYPE.BUFF:
			case (int)SKILL_TYPE.REDEBUFF:
        flg2 = mpt.GetTargetGroupHP(wkci,100,0);
				wkci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
				break;
			case (int)SKILL_TYPE.HEAL:
			case (int)SKILL_TYPE.RESCUE:
			default:
        flg2 = mpt.GetTargetGroupHP(wkci,100,0);
				wkci.pattern = (int)COMMAND_PATTERN.PLAYER_M_TARGET;
				break;
		}
    return flg2;
  }

  }
}
