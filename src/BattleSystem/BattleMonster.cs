using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem
{
	public class BattleMonster : MonoBehaviour
	{
    public GameObject bcm;
    public BattleCalc bc;
    public MonsterPartyDataSet  mp;
		public PlayerPartyDataSet pp;
		public List<CommandInput> ci;
		public MonsterDataSet md;
    public Members mb;
    /// <summary>
    /// Holds the skill ids from the most recent selector call; CheckBuff reads it right after
    /// SelectBuff has filled it.
    /// </summary>
    public List<int> sid = new List<int>();
    public List<int> sid2 = new List<int>();
    public int     gpno;
    public HPList hpl = new HPList();
    public bool selectFlg;
    public bool procStartFlg = true;
    /// <summary>
    /// Refreshed from md.debuff.CheckDE003008() before each personalAI dispatch and passed on to
    /// every skill selector.
    /// </summary>
    int de003008;

    #region mnemic
    /// <summary>
    /// Waits one frame at a time until bc.cmdInputDataSetSwitch is 1, then reports back through
    /// bc.dataSetEndFlg. ci refers to the same list object as bc.cmdInputmonster, so commands added
    /// or removed here appear in bc's list.
    /// </summary>
    IEnumerator Start(){
      bc         = bcm.GetComponent<BattleCalc>();
      while (bc.cmdInputDataSetSwitch != 1) { yield return 0; }
			pp = bc.playerPartyData;
			mp = bc.monsterParty;
			bc.dataSetEndFlg = true;
			ci = bc.cmdInputmonster;
      mlco = MainLoop();
      StartCoroutine(mlco);
    }

    IEnumerator mlco;
    IEnumerator mco;
    
    /// <summary>
    /// Runs forever with one pass per frame. Battle state 900 stops both coroutines. A switch value
    /// of 1 rebuilds the commands, and 3 stops any build still running.
    /// </summary>
    IEnumerator MainLoop() {
      while(true){
				if (bc.battleProc == 900) {
					if (mco != null) { StopCoroutine(mco); }
					if (mlco != null) { StopCoroutine(mlco); }
				}
				if (bc.cmdInputmonstarFlg) {
					switch (bc.cmdInputMonsteSwitch){
						case 1:
							// Moved to 2 before starting, so that the next frame's poll does not
							// restart the build again.
							bc.cmdInputMonsteSwitch = 2;
							// Any earlier build is stopped first, so that two coroutines never
							// append to ci at the same time.
							if (mco != null) {
								StopCoroutine(mco);
								mco = null;
							}
							if (mco == null) {
								mco = MonsterCmdInputAll();
							}
							StartCoroutine(mco);
							break;
						case 3:
							if (mco != null) {
								StopCoroutine(mco);
								mco = null;
							}
							break;
					}
				}
				else {
					// With cmdInputmonstarFlg off, a request is not built. The switch jumps
					// straight to 3 and the flag is set, so later rounds are processed again.
					if (bc.cmdInputMonsteSwitch == 1) {
						bc.cmdInputMonsteSwitch = 3;
						bc.cmdInputmonstarFlg = true;
					}
				}
				yield return 0;
			}
		}

    #endregion

		
		private bool pcoFlg;

		/// <summary>
		/// Each action gets one appended command. If no skill and target can be set, that command
		/// is removed again. The yields spread the work over several frames.
		/// </summary>
		IEnumerator MonsterCmdInputAll() {
			ci.Clear();
			mp.SetBattleHPAll();
			mp.ClearAllUseSkill();
			yield return 0;
			for (int i=0; i<mp.member.Count && i<3; ++i) {
				for (int j=0; j<mp.member[i].monsterData.Count; ++j) {
					for (int k=0; k<mp.member[i].monsterData[j].actCount; ++k) {
						SetCmdAttack(i,j);
		        // wkci is the command SetCmdAttack has just appended. md becomes its acting
		        // monster, and SetSkill and the Select* helpers rely on md.
		        CommandInput wkci = ci[ci.Count-1];
		        md = GetAttackMonster(wkci);
						bool SetFlg = false;
						yield return 0;
		        if (md.CheckImproper()==0){
							de003008 = md.debuff.CheckDE003008();
							// AI 0 and 1 try a heal at the given HP threshold and then an attack.
							// AI 2–4 and 6 mix in buffs, AI 5 is random, AI 7 follows the skill
							// order, and AI 8 is HP-based. Any other value leaves SetFlg false, so
							// the command is dropped.
							switch (md.personalAI){
								case 0:
									SetFlg = ProcATHL(wkci,0);
									break;
								case 1:
									SetFlg = ProcATHL(wkci,60);
									break;
								case 2:
									SetFlg = ProcBFATHL(wkci,md.personalAI,50);
									break;
								case 3:
								case 4:
									SetFlg = ProcBFATHL(wkci,md.personalAI,40);
									break;
								case 5:
									SetFlg = ProcRandom(wkci);
									break;
								case 6:
									SetFlg = ProcBFATHL(wkci,md.personalAI,99);
									break;
								case 7:
									SetFlg = ProcOrder(wkci);
									break;
								case 8:
									SetFlg = ProcHPPer(wkci);
									break;
							}
							// The recorded use is what SelectRandom later passes to the selector
							// through mp.GetUseSkill.
							if (SetFlg) {
								mp.AddUseSkill(wkci.attackNo,wkci.indexNo[0],wkci.category.id);
							}
							else {
								CmdInputRemove(ci.Count-1);
							}
		        }
		        else {
							List<int> wksid;
							// Draws up to actCount random skills at once. The fourth argument is 1
							// while neither NO_MAGIC buff is present, and 3 otherwise.
							wksid = md.activeM.SetRandomSkill(md.actCount,-1,(int)md.MP,!md.FindBuff((int)BUFF_TYPE.NO_MAGIC)&& !md.FindBuff((int)BUFF_TYPE.NO_MAGIC_BUF) ? 1 : 3,de003008);
		          if (wksid.Count>0){
		            SetSkill(wkci,wksid[0]);
		            AnitSelectTargetMonster(wkci,100);
								mp.AddUseSkill(wkci.attackNo,wkci.indexNo[0],wkci.category.id);
			          // Each extra skill gets its own new command. For example, with actCount 3
			          // and two ids returned, the monster ends up with two commands.
			          for (int l=1; l<wksid.Count; ++l){
									SetCmdAttack(i,j);
					        wkci = ci[ci.Count-1];
	                SetSkill(wkci,wksid[l]);
	                AnitSelectTargetMonster(wkci,100);
									mp.AddUseSkill(wkci.attackNo,wkci.indexNo[0],wkci.category.id);
			          }
								SetFlg = true;
		          }
		          else {
								CmdInputRemove(ci.Count-1);
		          }
	            // Ends the action loop for this monster, because the random draw already covered
	            // all of its actions.
	            k = md.actCount;
		        }
						yield return 0;
					}
					yield return 0;
				}
				yield return 0;
			}
	    // Tells MainLoop and BattleCalc that the monster commands are complete.
	    bc.cmdInputMonsteSwitch = 3;
			yield return 0;
		}

    /// <summary>
    /// Sets the MP maximum to 1000 and refills MP for every monster in the first three groups; it
    /// expects mp.member to have at least three entries.
    /// </summary>
    void DebMPSet(){
      for (int no=0; no<3; ++no) {
        for (int gno=0; gno<mp.member[no].monsterData.Count; ++gno) {
          mp.member[no].monsterData[gno].status.mp.SetMax(1000);
          mp.member[no].monsterData[gno].status.mp.Max();
        }
      }
    }

	/// <summary>
	/// Stores the group in attackNo and the monster's index in indexNo[0]; indexNo[1] is later used
	/// for a target monster's index.
	/// </summary>
	public void SetCmdAttack(int no,int gno){
		ci.Add(new CommandInput());
		ci[ci.Count-1].attackNo           = no;
		ci[ci.Count-1].indexNo[0]         = gno;
	}

	/// <summary>
	/// Deducts the skill's culcMP cost from battle MP right away, so later selections for the same
	/// monster in this round see the reduced MP. The cost is looked up through md, so md must be
	/// the acting monster.
	/// </summary>
	public void SetSkill(CommandInput wkci,int skid){
		wkci.category.type = 0;
		wkci.category.id = skid;
		mp.member[wkci.attackNo].SubBattleMP(wkci.indexNo[0],md.activeM.GetSkill(skid).culcMP());
	}

  /// <summary>
  /// Removes the last command in ci, which is the one built for the current action.
  /// </summary>
  public void CmdInputRemove(int no){
    ci.RemoveAt(ci.Count-1);
  }

  /// <summary>
  /// Matches a chara id against the player party slot given by attackNo; GetTargetChara does the
  /// same for targetNo.
  /// </summary>
  public CharaDataSet GetAttackChara(CommandInput wkci){
    return bc.charaData.Find(a=>a.id==bc.playerPartyData.member[wkci.attackNo]);
  }

  public CharaDataSet GetTargetChara(CommandInput wkci){
    return bc.charaData.Find(a=>a.id==bc.playerPartyData.member[wkci.targetNo]);
  }

  public MonsterDataSet GetAttackMonster(CommandInput wkci){
    return bc.monsterParty.member[wkci.attackNo].monsterData[wkci.indexNo[0]];
  }

  /// <summary>
  /// Uses indexNo[1] as the monster index inside the target group.
  /// </summary>
  public MonsterDataSet GetTargetMonster(CommandInput wkci){
    return bc.monsterParty.member[wkci.targetNo].monsterData[wkci.indexNo[1]];
  }

  #region ATHL
  /// <summary>
  /// A heal is tried first with HP threshold per. For example, AI 0 passes 0 and AI 1 passes 60. If
  /// no heal is set, the monster attacks.
  /// </summary>
  public bool ProcATHL(CommandInput wkci,int per){
    bool flg2 = false;
    if (!(flg2 = SelectTargetHeal(wkci,per))) {
      flg2 = SelectAttack(wkci);
    }
    return flg2;
  }
  #endregion

  #region BFAT
  /// <summary>
  /// Random.Range(0,mx) returns 0..mx-1, so (3,3) always tries a buff and (3,1) tries one in three
  /// times. An attack is the fallback.
  /// </summary>
  public bool ProcBFAT(CommandInput wkci,int mx,int gt){
    bool flg2 = false;
    if (Random.Range(0,mx)<gt){
      flg2 = SelectBuff(wkci,false);
    }
    if(!flg2) {
      flg2 = SelectAttack(wkci);
    }
    return flg2;
  }
  #endregion

  #region BFATHL
  /// <summary>
  /// AI 2 buffs at battle start and otherwise heals or attacks. AI 3 and 4 buff and attack at
  /// start; later they try a heal, then a one-in-three buff, then an attack. AI 6 buffs on a coin
  /// flip unless CheckBuff finds the effect already present, and otherwise heals or attacks.
  /// </summary>
  public bool ProcBFATHL(CommandInput wkci,int pai,int per){
    bool flg2 = false;
    switch (pai) {
      case 2:
        if (bc.gameData.battleInfo.CheckStart()){
          flg2 = SelectBuff(wkci,false);
        }
        if(!flg2) {
          flg2 = ProcATHL(wkci,per);
        }
        break;
      case 3:
      case 4:
        if (bc.gameData.battleInfo.CheckStart()){
          flg2 = ProcBFAT(wkci,3,3);
        }
        else if (!(flg2 = SelectTargetHeal(wkci,per))) {
          flg2 = ProcBFAT(wkci,3,1);
        }
        break;
      case 6:
        if(Random.Range(0,2) == 0){
          flg2 = SelectBuff(wkci,true);
        }
        if(!flg2) {
          flg2 = ProcATHL(wkci,per);
        }
        break;
    }
    return flg2;
  }
  #endregion

  #region Random
  public bool ProcRandom(CommandInput wkci){
    bool flg2 = false;
    if (!(flg2 = SelectRandom(wkci))) {
      flg2 = SelectAttack(wkci);
    }
    return flg2;
  }
  #endregion

    /// <summary>
    /// Has no fallback, so a monster without a next ordered skill gets no command.
    /// </summary>
    public bool ProcOrder(CommandInput wkci){
      return (SelectOrder(wkci));
    }

  #region HP6035
  public bool ProcHPPer(CommandInput wkci){
    bool flg2 = false;
    if (!(flg2 = SelectHPPer(wkci))) {
      flg2 = SelectAttack(wkci);
    }
    return flg2;
  }
  #endregion


		/// <summary>
		/// Chooses a heal the monster can afford with its current battle MP, then finds a target
		/// through SelectTarget using per.
		/// </summary>
		public bool SelectHeal(CommandInput wkci,int per){
			bool flg2 = false;
			sid = md.activeM.SelectHeal(1,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0]),de003008);
			if (sid!=null && sid.Count>0){
			  SetSkill(wkci,sid[0]);
			  flg2 = SelectTarget(wkci,per);
      }
			return flg2;
		}

	#region attack
	public bool SelectAttack(CommandInput wkci){
		bool flg2 = false;
		sid = md.activeM.SelectAttack(1,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0]),de003008);
		if (sid!=null && sid.Count>0){
			flg2 = SelectAttackSub(wkci,sid[0]);
		}
		return flg2;
	}

	/// <summary>
	/// SetSkill runs, and deducts MP, before a target is searched. A -1 from GetAITarget means no
	/// player target was found.
	/// </summary>
	private bool SelectAttackSub(CommandInput wkci,int sid){
		bool flg2 = false;
		SetSkill(wkci,sid);
		int targetno;
		if ((targetno = pp.GetAITarget(wkci,md.targetSelector,0))>-1){
		  wkci.targetNo = targetno;
			wkci.pattern = (int)COMMAND_PATTERN.MONSTER_M_TARGET;
			flg2 = true;
		}
		return flg2;
	}
	#endregion

  #region Buff
  /// <summary>
  /// When chkFlg is true, CheckBuff can veto the buff, and then false is returned so that the
  /// caller falls back.
  /// </summary>
  private bool SelectBuff(CommandInput wkci,bool chkFlg){
    bool flg2 = false;
    bool chkSitu = false;
    sid = md.activeM.SelectBuff(1,bc.monsterParty.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0]),de003008);
    if (sid!=null && sid.Count>0){
      if (chkFlg){chkSitu = 
        CheckBuff(wkci.attackNo,wkci.indexNo[0]);
      }
      if (!chkSitu){
        SetSkill(wkci,sid[0]);
        flg2 = SelectTarget(wkci,100);
      }
    }
    return flg2;
  }

  /// <summary>
  /// Stops at the first effect of any candidate skill in sid that mp.CheckBuff reports for this
  /// monster.
  /// </summary>
  private bool CheckBuff(int no,int gno){
    bool flg2 = false;
    for(int i=0;i<sid.Count;++i){
      SkillDataSet sd = md.activeM.GetSkill(sid[i]);
      for(int l=0;l<sd.effect.Count;++l){
        if (mp.CheckBuff(no , gno , sd.effect[l].id , sd.ChangeScopeDisp())){
          flg2 = true;
          break;
        }
      }
      if (flg2) {break;}
    }
    return flg2;
  }

  #endregion

  #region Random

  /// <summary>
  /// Skills already used this round are passed to the selector. One returned id is then picked
  /// uniformly, since Random.Range with ints excludes the upper bound.
  /// </summary>
  private bool SelectRandom(CommandInput wkci){
    bool flg2 = false;
    sid = md.activeM.Select(1,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0]),mp.GetUseSkill(wkci.attackNo,wkci.indexNo[0]),md.debuff.CheckDE003008());
    if (sid!=null && sid.Count>0){
			SetSkill(wkci,sid[UnityEngine.Random.Range(0,sid.Count)]);
		  flg2 = SelectTarget(wkci,100);
    }
    return flg2;
  }
  #endregion

  #region Round
  private bool SelectOrder(CommandInput wkci){
    bool flg2 = false;
    int  skid;
    if ((skid = mp.member[wkci.attackNo].GetBattleSkillOrder(wkci.indexNo[0]))>-1){
      SetSkill(wkci,skid);
      flg2 = SelectTarget(wkci,100);
    }
    return flg2;
  }
  #endregion

  #region HP
  /// <summary>
  /// In useMode, bit value 1 marks a buff already used and 2 marks a heal, and the skill type of
  /// the monster's set pre-marks bits. The target is preset to the monster itself.
  /// </summary>
  private bool SelectHPPer(CommandInput wkci){
    bool flg2 = false;
		mp.GetChkFlg(wkci.attackNo,wkci.indexNo[0]);
    wkci.targetNo = wkci.attackNo;
    wkci.indexNo[1] = wkci.indexNo[0];
    if (mp.CheckHPPer(wkci.attackNo , wkci.indexNo[0])){
      int useMode = mp.GetUsePattern(wkci.attackNo, wkci.indexNo[0]);
      switch (mp.member[wkci.attackNo].monsterData[wkci.indexNo[0]].activeM.CheckSkillType()){
        case 0:
        case 1:
          useMode |= 3;
          break;
        case 2:
        case 3:
          useMode |= 2;
          break;
        case 4:
        case 5:
          useMode |= 1;
          break;
      }
      int base1 = 0;
      if (useMode == 0) { base1 = UnityEngine.Random.Range(0,2) == 1? 1 : 2; }
      else { base1 = ~useMode & 3; }
      switch (base1){
        case 1:
          flg2 = SelectBuff(wkci,false);
          break;
        case 2:
          flg2 = SelectHeal(wkci,100);
          break;
      }
      // The pattern is stored only when the skill was set, so a failed attempt can be retried
      // later.
      if (flg2) {
        useMode |= base1;
        mp.SetUsePattern(wkci.attackNo,wkci.indexNo[0],useMode);
      }
    }
    return flg2;
  }
  #endregion

	/// <summary>
	/// Checks three candidates against HP threshold per: the monster itself, one ally, and a group.
	/// They are tried in that order, each with its own option id. A later candidate is searched
	/// only while sid is still empty. The searches run on wkci2, and wkci is written only when a
	/// heal is found.
	/// </summary>
	private bool SelectTargetHeal(CommandInput wkci,int per){
		// Slots 0–1 are self, 2–3 are the ally, and 4–5 are the group, each holding a group and
		// index; -1 means no candidate.
		List<int>		targetList = new List<int>(){-1,-1,-1,-1,-1,-1};
		List<int>   sid = new List<int>();
    bool       flg2 = false;
    CommandInput wkci2 = new CommandInput(wkci);
    wkci2.targetNo       = wkci2.attackNo;
    wkci2.indexNo[1]     = wkci2.indexNo[0];
		if(mp.GetTargetHPMine(wkci2,per,0)){
			targetList[0] = wkci2.attackNo;
			targetList[1] = wkci2.indexNo[0];
		}
		if(mp.GetTargetHP(wkci2,per,0,false)){
			targetList[2] = wkci2.targetNo;
			targetList[3] = wkci2.indexNo[1];
		}
		if(mp.GetTargetGroupHP(wkci2,per,0)){
			targetList[4] = wkci2.targetNo;
			targetList[5] = wkci2.indexNo[1];
		}
		if (targetList[0]>-1){
			sid = mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].activeM.SelectHeal(
				1
				,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0])
				,(int)OPTION_ID.O118
				,mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].debuff.CheckDE003008());
			if (sid.Count>0){
				wkci.targetNo = targetList[0];
				wkci.indexNo[1] = targetList[1];
				SetSkill(wkci,sid[0]);
				wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
				flg2 = true;
			}
		}
		if (sid.Count ==0 && targetList[2]>-1){
			sid = mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].activeM.SelectHeal(
				1
				,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0])
				,(int)OPTION_ID.O013
				,mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].debuff.CheckDE003008());
			if (sid.Count>0){
				wkci.targetNo = targetList[2];
				wkci.indexNo[1] = targetList[3];
				SetSkill(wkci,sid[0]);
				wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
				flg2 = true;
			}
		}
		if (sid.Count ==0 && targetList[4]>-1){
			sid = mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].activeM.SelectHeal(
				1
				,mp.member[wkci.attackNo].GetBattleMP(wkci.indexNo[0])
				,(int)OPTION_ID.O015
				,mp.member[wkci.attackNo].monsterData[wkci2.indexNo[0]].debuff.CheckDE003008());
			if (sid.Count>0){
				wkci.targetNo = targetList[4];
				wkci.indexNo[1] = targetList[5];
				SetSkill(wkci,sid[0]);
				wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
				flg2 = true;
			}
		}
		return flg2;
	}

  /// <summary>
  /// Elemental and debuff skills target the player party through md.targetSelector. Buff, heal and
  /// other skills target the monster side. Any unlisted skill type returns false.
  /// </summary>
  private bool SelectTarget(CommandInput wkci,int per){
    bool flg2 = false;
		switch (wkci.GetSkill().type){
      case (int)SKILL_TYPE.ELEMENTAL:
      case (int)SKILL_TYPE.DEBUFF:
        int targetno;
        if ((targetno = pp.GetAITarget(wkci,md.targetSelector,0))>-1){
          wkci.targetNo = targetno;
          flg2 = true;
        }
        wkci.pattern = (int)COMMAND_PATTERN.MONSTER_M_TARGET;
        break;
			case  (int)SKILL_TYPE.BUFF:
			case (int)SKILL_TYPE.REDEBUFF:
        flg2 = mp.GetTargetNoBuff(wkci);
        wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
        break;
			case (int)SKILL_TYPE.HEAL:
			case (int)SKILL_TYPE.RESCUE:
				flg2 = mp.GetTargetNoHP(wkci,per);
				wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
				break;
			case (int)SKILL_TYPE.OTHER:
				flg2 = mp.GetTargetOther(wkci);
				wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
				break;
		}
		return flg2;
	}

	/// <summary>
	/// Targets the opposite side from SelectTarget: offensive skills hit the monster party and
	/// support skills go to the players, with selector 3. This is used for monsters whose
	/// CheckImproper is nonzero.
	/// </summary>
	private bool AnitSelectTargetMonster(CommandInput wkci,int per){
    bool flg2 = false;
    PlayerPartyDataSet  ppt = bc.playerPartyData;
    MonsterPartyDataSet mpt = bc.monsterParty;
		switch (wkci.GetSkill().type){
      case (int)SKILL_TYPE.ELEMENTAL:
      case (int)SKILL_TYPE.DEBUFF:
        flg2 = mpt.GetTargetGroupHP(wkci,100,0);
        wkci.pattern = (int)COMMAND_PATTERN.MONSTER_P_TARGET_ITEM;
        break;
			case  (int)SKILL_TYPE.BUFF:
			case (int)SKILL_TYPE.REDEBUFF:
        wkci.targetNo = ppt.GetAITarget(wkci,3,0);
        flg2 = true;
        wkci.pattern = (int)COMMAND_PATTERN.MONSTER_M_TARGET;
        break;
			case (int)SKILL_TYPE.HEAL:
			case (int)SKILL_TYPE.RESCUE:
        wkci.targetNo = ppt.GetAITarget(wkci,3,0);
        flg2 = true;
        wkci.pattern = (int)COMMAND_PATTERN.MONSTER_M_TARGET;
				break;
		}
    return flg2;
  }

	}
}
