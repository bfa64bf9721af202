/*
 * Holds the state of one play-through: difficulty settings, quest progress, gold, item points,
 * score, the battle result, event flags and a backup of the party. The copy constructor rebuilds
 * each nested object from its source, replacing null members with fresh defaults. Quest calls must
 * run in order: initQuestCounter fills questCounter, StartQuest indexes it, and ClearQuest uses
 * the questIndex that StartQuest stored. Battle results are passed as names of the private Res
 * enum, turned into numbers, and also sent to battleInfo. Gold and score are capped when they are
 * added, and the score cap depends on a flag in the global game data.
 */
using UnityEngine;
using System;
using LitJson;
using CoreSystem;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class GameDataSet
{
	//社畜モードフラグ
	//社畜でないときはquest_dataのlevelに自動でアジャストされる
	//日々の成長反映！
	public int difficulty = 1;// 1Navice
	// 2～再チャレンジ2～　　＋レベルボーナス（反映させているか？）
	// 5～再チャレンジ3+ （社畜区分１で社畜モードに）
	// 10～再チャレンジ4+　（社畜区分３で超社畜モードに）
	public int difficulty2 = 0; //社畜、&社畜グルジ
	public int mode = 0;
	/// <summary>
	/// MaxAddLevels raises this to the highest difficulty reached, and LimitExp reads it.
	/// </summary>
	public int maxLevelAdd = 0;

	public NTTurnCount	turn = new NTTurnCount();

	public float   captureRate = 0;
	//クリア回数
	public int     clear = 0;
	public int     questIndex = -1;	//発行中のクエストのインデックス番号
	public int     questStatus = 0;	//0:発行してない,1:クエスト中,2:クエスト(会話の後)
	/// <summary>
	/// ClearQuest sets this to the index of the quest just cleared; it stays -1 until the first
	/// clear.
	/// </summary>
	public int     questClear = -1;

	public int     getItemCounter = 0;	//アイテムの取得数

	public int     gold = 0;			//ゴールド
	public int     item = 0;			//アイテムポイント

	public int     battleResult = 0;	//-1:負け、0:戦闘中、1:勝ち 2:逃走

	public int     score = 0;			//ゲームのスコア（社畜スコアではござらん）

	public QuestDataSet quests = new QuestDataSet();

	public int floorNo= 0;

	// アバンフラグ
	public int[] avgFlags = new int[100];
	public int[] avgFlags2 = new int[100];

	//戦闘時のターゲットID
	public int battleTargetID = 0;

	//参加メンバーのバックアップ
	public List<int> memberBack = new List<int>();

	//戦闘データ
	public NTBattleInfo battleInfo = new NTBattleInfo();

	//クエストごとの処理回数
	public List<QuestCounter> questCounter = new List<QuestCounter>();

    //戦闘テストモード
    public bool battleTestMode = false;

	/// <summary>
	/// Reads the QuestDataSet list from gameDatas extension data on each access; nothing is stored
	/// in this object.
	/// </summary>
	private List<QuestDataSet> qdat
	{
		get { return gameDatas.Instance.getExtData<QuestDataSet>(); }
	}

    public GameDataSet()
	{
	}

	/// <summary>
	/// Null members of the source become fresh defaults instead of being shared, so the new object
	/// never holds a null turn, quests, battleInfo, flag array or counter list.
	/// </summary>
	public GameDataSet(GameDataSet dat)
	{
		turn = dat.turn == null ? new NTTurnCount () : new NTTurnCount (dat.turn);
		captureRate = dat.captureRate;
		clear = dat.clear;
		questIndex = dat.questIndex;
		questStatus = dat.questStatus;
		questClear = dat.questClear;
		getItemCounter = dat.getItemCounter;
		gold = dat.gold;
		item = dat.item;
		battleResult = dat.battleResult;
		score = dat.score;
		avgFlags = dat.avgFlags == null ? new int[100] : CloneObj.CloneObject (dat.avgFlags);
		avgFlags2 = dat.avgFlags2 == null ? new int[100] : CloneObj.CloneObject (dat.avgFlags2);
		// The battle target is reset rather than copied, so a copy starts with no battle target.
		battleTargetID = 0;
		quests = dat.quests == null ? new QuestDataSet () : new QuestDataSet (dat.quests);
		floorNo = dat.floorNo;
		battleInfo = dat.battleInfo == null ? new NTBattleInfo () : new NTBattleInfo (dat.battleInfo);
		questCounter = dat.questCounter == null ? new List<QuestCounter> () : CloneObj.CloneObject (dat.questCounter);
		battleTestMode = dat.battleTestMode;

        difficulty = dat.difficulty;
        difficulty2 = dat.difficulty2;
        mode = dat.mode;
        maxLevelAdd = dat.maxLevelAdd;
		this.memberBack = new List<int>(); // ReCall時戻りすぎるので暫定処理
	}

	/// <summary>
	/// Takes a snapshot of the party member list so that MemberRelease can put it back later. Call
	/// this first: both constructors leave memberBack empty, so MemberRelease would otherwise
	/// restore an empty list.
	/// </summary>
	public void MemberBackUp()
	{
		//参加メンバのバックアップ
		memberBack = CloneObj.CloneObject(gameDatas.Instance.userData.PlayerPartyData.member);
        for (int i = 0; i < memberBack.Count; i++)
        {
        }
	}
	public void MemberRelease()
	{
		//参加メンバのバックアップのリリース
		gameDatas.Instance.userData.PlayerPartyData.member = CloneObj.CloneObject(memberBack);
        for (int i = 0; i < gameDatas.Instance.userData.PlayerPartyData.member.Count; i++)
        {
        }
	}

	//クエストデータのクエストの数だけ
	//クエストカウンタを作る
	public void initQuestCounter()
	{
		// The list is not cleared first, so calling this a second time appends another qs.Count
		// counters after the first set.
		List<QuestDataSet> qs = gameDatas.loadDataSetDynamicCached<QuestDataSet>();
		for (int i = 0;i <qs.Count;i++)
		{
			questCounter.Add (new QuestCounter());
		}
	}


	/// <summary>
	/// Adds (difficulty-2)^2 * 20 levels, but only from difficulty 2 upward, because DiffFact is 0
	/// below 2. At difficulty 1, level 10 stays 10. At difficulty 4, the bonus is 2*2*20 = 80, so
	/// level 10 becomes 90. The result is never below 1.
	/// </summary>
	public int CalLevel(int lv){
		int re = lv + (difficulty-2) * (difficulty-2) * 20 * DiffFact ();
		if (re < 1) {
			return 1;
		}
		return re;
	}
	public int DiffFact(){
		return this.difficulty < 2 ? 0 : 1;
	}

	/// <summary>
	/// The maximum for difficulty2 is 0 below difficulty 2 and 5 from difficulty 2 upward.
	/// </summary>
	public int Diff2Max(){
		if (this.difficulty < 2) {
			return 0;
		} else {
			return 5;
		}
	}

	/// <summary>
	/// maxLevelAdd becomes the larger of its old value and the current difficulty, so lowering
	/// difficulty never lowers it.
	/// </summary>
	public void MaxAddLevels(){
		maxLevelAdd = maxLevelAdd < difficulty ? difficulty : maxLevelAdd;
	}

	/// <summary>
	/// The limit is 80 plus 20 per maxLevelAdd, so maxLevelAdd 3 gives 140. The flag is read from
	/// the global GameData rather than from this object, and entry 71 equal to 2 forces the limit
	/// to 14.
	/// </summary>
	public int LimitExp(){
		int re = 80 + maxLevelAdd * 20;
		if (gameDatas.Instance.userData.GameData.avgFlags [71] == 2) {
			re = 14;
		}
		return re;
	}



	//難易度によって加算されるスコア
	//社畜スコアです
	//
	//内部スコア計算
	// typ: 0 敗北/逃走 1 ダンジョンクリア
	//
	public void CalScore( int typ ) {
		// typ 0 adds difficulty + difficulty2 - 1, so difficulty 3 with difficulty2 1 adds 3. typ
		// 1 multiplies 10 by (difficulty*2 + difficulty2), by (quest difficulty + 2) and by 3% per
		// point of effect 56; difficulty 1, difficulty2 0, quest difficulty 0 and no effect give
		// 10*2*2*1 = 40. Any other typ adds nothing.
		switch (typ) {
		case 0:
			AddScore (this.difficulty + this.difficulty2 - 1);
			return;
		case 1:
			AddScore( (int)(10 * (this.difficulty*2 + this.difficulty2) * (this.quests.difficulty+2) * (1 + 0.03f * gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect( 56 ))) );				//ダンジョンクリア
			return;
		}
	}

	//戦闘対象のID設定
	public int SetBattleTargetID(int target)
	{
		return this.battleTargetID = target;
	}
	//戦闘対象のID取得
	public int GetBattleTargetID()
	{
		return this.battleTargetID;
	}

	//バトル開始
	public void StartBattle(int typ, int ptno, int actid)
	{
		// Setting "Battle" stores 0. Dungeon has the same value, and the name is also passed on to
		// battleInfo.
		battleInfo.StartBattle(typ, ptno, actid);
		SetBattleResult("Battle");
	}

	//ゴールド加算
	public void AddGold(int val)
	{
		// Gold is capped at 99999999 but has no lower bound, so a negative val can take it below
		// zero.
		this.gold = this.gold + val <= 99999999 ? this.gold + val : 99999999;
	}
	//ゴールド取得
	public int GetGold()
	{
		return this.gold;
	}

	//アイテムポイント加算
	public void AddItem(int val)
	{
		// Unlike gold and score, item points have no cap.
		item += val;
	}
	//アイテムポイント取得
	public int GetItem()
	{
		return this.item;
	}

	//バトル結果の確認
	public bool CheckBattleResult(string s)
	{
		// Enum.Parse matches names case-sensitively and throws for any name that is not in Res.
		// "Dungeon" and "Battle" both give 0, so either one matches while a battle is in progress.
		Res res = (Res)Enum.Parse(typeof(Res), s);

		return this.battleResult == (int)res;
	}

	//バトル結果設定
	public void SetBattleResult(string s)
	{
		Res res = (Res)Enum.Parse(typeof(Res), s);

		this.battleResult = (int)res;
		// battleInfo receives the original name rather than the parsed number.
		battleInfo.SetBattleResult (s);
	}

	//バトル結果取得
	public int GetBattleResult()
	{
		return this.battleResult;
	}

	//スコア加算
	public void AddScore(int val)
	{
		// The cap is 99999999, or 50000 when entry 71 of the global avgFlags is 2. If the score is
		// already above the cap, any addition pulls it down to the cap: for example, 60000 plus 10
		// becomes 50000.
		int maxScore = 99999999;
		if (gameDatas.Instance.userData.GameData.avgFlags [71] == 2) {
			maxScore = 50000;
		}
		this.score = this.score + val <= maxScore ? this.score + val : maxScore;
	}
	//スコア取得
	public int GetScore()
	{
		return this.score;
	}

	//日付に変更が加えられたかのフラグ
	public bool CheckDayFlg()
	{
		return this.turn.dayFlg;
	}

	/// <summary>
	/// バトル結果を返す
	/// </summary>
	/// <returns>-1:負け、0:戦闘中、1:勝ち 2:逃走</returns>
	public int CheckBattleEnd()
	{
		return this.battleResult;
	}

	// ラウンド情報加算
	public int IncRound()
	{
		// Each round also advances the turn counter; the round number comes from battleInfo.
		turn.Inc ();
		return this.battleInfo.IncRound();
	}

	//ラウンド情報取得
	public int GetRound()
	{
		return this.battleInfo.GetRound();
	}

	//アイテム取得回数加算
	public void IncGetItem()
	{
		this.getItemCounter++;
	}

	//アイテム取得回数取得
	public int GetGetItem()
	{
		return this.getItemCounter;
	}

	//クエストクリア回数カウント
	public void IncClear()
	{
		this.clear++;
	}

	//クエストクリア回数取得
	public int GetClear()
	{
		return this.clear;
	}

	public int GetQuestIndex()
	{
		return this.questIndex;
	}

	public int GetQuestStatus()
	{
		return this.questStatus;
	}

	/// <summary>
	/// idx must be a valid index into questCounter, so initQuestCounter must have run first. Status
	/// 1 is returned.
	/// </summary>
	public int StartQuest(int idx)
	{
		this.questIndex = idx;
		questCounter [idx].SetID (idx);
		questCounter [idx].IncExec ();
		return this.questStatus = 1;
	}
	public int InitQuest()
	{
		// Moves the quest to status 2 and returns 2.
		return this.questStatus = 2;
	}
	public int ClearQuest()
	{
		// This indexes questCounter with the questIndex set by StartQuest. At the default of -1
		// the List indexer throws. Each clear also adds 1 to captureRate.
		questCounter [questIndex].IncClear ();
		questStatus = 0;
		captureRate = captureRate + 1;
		return this.questClear = this.questIndex;
	}

	public int SetFloorNo(int flno)
	{
		return this.floorNo = flno;
	}
	public int GetFloorNo()
	{
		return this.floorNo;
	}

	/// <summary>
	/// Dungeon and Battle share the value 0. Lose, Win and Esc match the -1, 1 and 2 codes kept in
	/// battleResult.
	/// </summary>
	private enum Res
	{
		Lose = -1,
		Win = 1,
		Esc = 2,
		Dungeon = 0,
		Battle = 0,
	}
}
