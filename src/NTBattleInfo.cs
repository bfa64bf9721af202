/*
 * Holds the state of one battle: whether it is running, its type, round, party and result, plus
 * the names in battleSummon. Results are given by name and parsed into two enums. Res stores the
 * result, and ResQ maps the same names to the smaller code that SetBattleResult returns. The
 * battle ends only after both the player side and the monster side report their end.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NTBattleInfo {

	enum Res{
		Lose = -1,
		Dungeon = 0,
		Battle = 1,
		Win = 10,
		/// <summary>
		/// Esc takes the value after Win, which is 11.
		/// </summary>
		Esc,
	}
	enum ResQ{
		Lose = -1,
		Dungeon = 0,
		/// <summary>
		/// Dungeon and Battle both map to 0, so callers of GetBattleResultQ cannot tell them apart.
		/// </summary>
		Battle = 0,
		Win = 1,
		Esc = 2
	}
	public bool battleFlg;
	public int battleType;
	public int battleResult;
	public int battleRound;
	public int battlePartyNo;
	public int battleActIndex;
	private int battleResultCheck;
	public bool battleSceneEndFlg;
	public List<string> battleSummon;

	//property
	public int Result { get { return battleResult; } }
	/// <summary>
	/// Gives 0 for a loss, 1 for a win and 2 for an escape, but only while battleFlg is set; any
	/// other case gives -1.
	/// </summary>
	public int BattleEnd { get {
			if (battleFlg){
				switch (battleResult){
				case (int)Res.Lose:
					return 0;
				case (int)Res.Win:
					return 1;
				case (int)Res.Esc:
					return 2;
				}
			}
			return -1;
		}
	}


	public NTBattleInfo(){
		battleFlg = false;
		battleType = 0;
		battleResult = 0;
		battleRound = 0;
		battlePartyNo = -1;
		battleActIndex = -1;
		battleResultCheck = 0;
		battleSceneEndFlg = false;
		battleSummon = new List<string> ();
	}

	/// <summary>
	/// Copies the battle's state but starts with no end reports and the scene-end flag cleared.
	/// </summary>
	public NTBattleInfo(NTBattleInfo dat){
		battleFlg = dat.battleFlg;
		battleType = dat.battleType;
		battleResult = dat.battleResult;
		battleRound = dat.battleRound;
		battlePartyNo = dat.battlePartyNo;
		battleActIndex = dat.battleActIndex;
		battleResultCheck = 0;
		battleSceneEndFlg = false;
		battleSummon = (dat.battleSummon == null) ? 
						new List<string> () : CloneObj.CloneObject(dat.battleSummon);
	}

	public void Set(NTBattleInfo dat) {
		battleFlg = dat.battleFlg;
		battleType = dat.battleType;
		battleResult = dat.battleResult;
		battleRound = dat.battleRound;
		battlePartyNo = dat.battlePartyNo;
		battleActIndex = dat.battleActIndex;
		battleResultCheck = 0;
		battleSceneEndFlg = false;
		battleSummon = (dat.battleSummon == null) ? 
						new List<string> () : CloneObj.CloneObject(dat.battleSummon);
	}

	public void Clear(){
		battleFlg = false;
		battleType = 0;
		battleResult = 0;
		battleRound = 0;
		battlePartyNo = -1;
		battleActIndex = -1;
		battleResultCheck = 0;
		battleSummon.Clear ();
	}

	public void ClearSceneEnd(){
		battleSceneEndFlg = false;
	}

	public bool CheckSceneEnd(){
		return battleSceneEndFlg;
	}

	public bool SceneEnd(){
		return battleSceneEndFlg = true;
	}

	public bool CheckStart(){
		return (battleRound == 0);
	}

	public bool CheckBattle(){
		return battleFlg;
	}
	public bool SetBattle(bool fl){
		return battleFlg = fl;
	}

	public bool CheckBattleResult(string s){
		// Enum.Parse throws an exception when the name does not match a Res member.
		Res res = (Res)System.Enum.Parse (typeof(Res), s);
		return battleResult == (int)res; 
	}

	public int CheckBattleResult(){
		return battleResult;
	}

	public int GetRound(){
		return battleRound;
	}

	public bool StartBattle(int typ, int ptno, int actid){
		SetBattle (true);
		battleType = typ;
		battleRound = 0;
		battlePartyNo = ptno;
		battleActIndex = actid;
		return battleFlg;
	}

	public int SetBattleResult(string s){
		Res res = (Res)System.Enum.Parse (typeof(Res), s);
		battleResult = (int)res; 
		return GetBattleResultQ (s);
	}

	public int GetBattleResultQ(string s){
		return (int)System.Enum.Parse (typeof(ResQ), s);
	}

	public int IncRound() {
		return ++battleRound;
	}

	/// <summary>
	/// Bit 1 is the player side and bit 2 is the monster side. Once both are set, the battle flag
	/// drops and this returns true, including on repeat calls.
	/// </summary>
	public bool BattleEndPlayer(){
		if ((battleResultCheck |= 1) == 3){
			battleFlg = false;
			return true;
		}
		return false;
	}

	public bool BattleEndMonster(){
		if ((battleResultCheck |= 2) == 3){
			battleFlg = false;
			return true;
		}
		return false;
	}

	public bool CheckBattleEnd(){
		return (battleResultCheck == 3);
	}

	public bool CheckBattleEndPlayer(){
		return ((battleResultCheck & 1) > 0);
	}
}
