/*
 * Tracks which HP checkpoints (80, 60, 40 and 20 percent) a monster has passed, and which skill
 * patterns it has used at each one. idx points at the current checkpoint. CheckHPPer marks it as
 * reached and says whether a skill may still fire there. SetUsePattern ORs pattern bits in and
 * moves idx to the next checkpoint once the value reaches 3, for example after typ 1 and then typ
 * 2. idx stops at the last checkpoint. The skill list calls are passed straight to a UseSkillList.
 */
using UnityEngine;
using System.Collections.Generic;

//スキル指定ポイント用クラス
[System.Serializable]
public class HPPerFlg{
	//スキル指定ポイント構造体
	//全てのモンスターはスキル指定ポイントを１～４持っている

	//どの指定ポイントを使用するか
	private int idx;

	//HP使用ポイント
	private List<int> chkHP;
	
	//指定ポイントを超えたか
	private List<bool> chkFlg;

	//指定ポイントに登録されたスキル使用パターン
	private List<int> usePattern;

	UseSkillList useSkill;

	public HPPerFlg(){
		this.idx = 0;
		// Checkpoints are tested in this order, one at a time, through idx.
		this.chkHP = new List<int> {80,60,40,20};
		this.chkFlg = new List<bool> {false,false,false,false};
		this.usePattern = new List<int> {0,0,0,0};
		useSkill = new UseSkillList ();
    }

	public void AddUseSkill(int sid){
		useSkill.AddUseSkill (sid);
	}

	public List<int> GetUseSkill(){
		return useSkill.GetUseSkill ();
	}

	public void RemoveAtUseSkill(int idx){
		useSkill.RemoveAtUseSkill (idx);
	}

	public void RemoveIDUseSkill(int id){
		useSkill.RemoveIDUseSkill (id);
	}

	public void ClearUseSkill(){
		useSkill.ClearUseSkill ();
	}


	//指定ポイントのフラグの確認
	public List<bool> GetChkFlg(){
        //増大したくないのでnew のままで。
		return new List<bool> (this.chkFlg);
	}

	//HPPERがチックポイントに達しているか
	public bool CheckHPPer(int per){
		bool re = false;
		//現在指定しているポイントを超えていたら、そのポイントを超えた記録をつける
		if (per <= this.chkHP[this.idx]) {
			this.chkFlg [this.idx] = true;
		}
		//指定ポイントを超えていて　並んでいる参照ポイント(現在目標としているポイント)が３まで行っていなかったら、利用可能
		if (this.chkFlg [this.idx] && this.usePattern [this.idx] < 3) {
			re = true;
		}
		return re;
	}

	//使用パターンの設定
	public int SetUsePattern(int typ){

		this.usePattern [this.idx] = this.usePattern [this.idx] | typ;

		//使用済みパターンが３以上なら、次の使用ポイントをセットする
		if (this.usePattern [this.idx] >= 3) {
			// idx stops at 3, so the last checkpoint stays current once it has been used up.
			this.idx = this.idx + 1 >= this.usePattern.Count ? this.idx : this.idx + 1;
		}

		//現在の使用ポイントのパターンを返す
		return this.usePattern [this.idx];
	}

	//使用ポイントのパターン取得
	public int GetUsePattern(){
		return this.usePattern [this.idx];
	}

	//現在の使用ポイントのパターンをクリア
	public void ClearUsePattern(){
		// Only the current checkpoint's pattern is reset.
		this.usePattern [this.idx] = 0;
	}

}
