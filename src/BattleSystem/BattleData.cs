/*
 * Holds the shared state of a battle. It keeps references to the user's data sets from the
 * gameDatas singleton, monster data from a MobController, skills from a mainmenu component, the
 * player and monster command-input chip lists, and the phase flags. Start looks up mc and mm, and
 * LoadBattleData reads from both, so Init must run after Start has filled them. Init2 reads skills
 * and items straight from user data and uses neither component. DelCmdInput cancels chips in the
 * player or monster list, and DupCmdInput copies the current chip into one of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;					// ←直列化に必要
using System.Collections.Generic;
using LitJson;

namespace BattleSystem 
{	
	[Serializable]
	public class BattleData : MonoBehaviour
	{
		/// <summary>
		/// When true, Start leaves mc and mm unassigned, so Init then needs them set some other
		/// way; Init2 does not use them.
		/// </summary>
		public bool initCanselFlg = false;
		public GameObject mobCtrl;
		public MobController mc;
		public GameObject mainMenu;
		public mainmenu mm;

		public GameDataSet gameData;
		public QuestDataSet questData;
		public GuildDataSet guildData;
		public RankingSet ranking;
		public PlayerPartyDataSet playerPartyData;
		public List<CharaDataSet> charaData;
		public List<SkillDataSet> skillData;
		public List<ItemDataSet> itemData;
		public List<RecipeDataSet> recipeData;
		public List<MStoneDataSet> mStoneData;
		public List<MonsterDataSet> monsterData;
		public List<MonsterPartyDataSet> monsterPartyData;
		public int pid = -1; // プレイヤーパーティ選択番号
		public int pid2 = -1; // 待機パーティ選択番号
		public int mid = -1; // モンスター選択番号
		public int attSkillId = -1; // プレイヤー攻撃対象スキルＩＤＸ
		public int battleProc; // テスト用
		public int battleCount; 
		public MonsterPartyDataSet monsterParty; // テスト用
		public int attackAtr;
		public List<BattleRoundSet> btlRoundSet = new List<BattleRoundSet>();
		public List<SupportSkill> supSkill = new List<SupportSkill>();
		public int battleResult;					// 戦闘結果
		public AssaultChainData assChainSort;			// 連携データ　ソート後
		public AssaultChainData assChain = new AssaultChainData();			// 連携データ
		public int assChainPlaySwitch;				// 連携データ実行カウンタ
		public int assChainStartIndex = -1; // 連携データ開始位置
		public bool dataSetEndFlg = false;				// データ登録終了フラグ
		public int cmdInputPlayerMode;					// プレイヤー入力チップの有効数
		public int cmdInputDataSetSwitch;				// コマンド実行開始スイッチ
		public int cmdInputPlayerSwitch;
		public int cmdInputMonsteSwitch;
		public List<CommandInput> cmdInputplayer;		// プレイヤー入力チップ
		public List<CommandInput> cmdInputplayer2;		// プレイヤー入力チップ
		public List<CommandInput> cmdInputmonster = new List<CommandInput>();		// モンスター入力チップ
		public CommandInput cmdInputNow;				// 現在の入力チップ
		public bool cmdInputEndFlg = false;				// コマンド入力終了フラグ
		public bool cmdInputmonstarFlg = true;			// モンスター入力チップ登録可能フラグ
		public List<CommandInput> cmdInputRun = new List<CommandInput>();		// 逃げチップ
		public bool ashBU014Flg = false;				// スキル指定無効化スキル対応
		public bool targetNonFlg = false;				// ターゲット指定を行わない。
		public bool endInitiativeFlg = false;			// 開幕シーケンス終了
		public bool endCmnInputMergeFlg = false;		// プレイヤー＋モンスターのチップ＋逃げチップのデータ仕上がりフラグ
		public bool endCheckCmnInputFlg = false;		// スキルチェック終了フラグ
		public bool endDispFlg = false;					// 表示指示終了フラグ
		public bool endAssaultChainFlg = false;			// リンクスプラッシュ表示終了フラグ
		public bool endDispWaitFlg = false;				// ウエイト表示終了フラグ
		public int escCheckSwitch; // エスケープ補助
		public bool endCmdInputFlg = false; // データ登録終了フラグ

		binaryLoad.LoadType Bun = binaryLoad.LoadType.Bundle; // バンドルからロード
		binaryLoad.LoadType Res = binaryLoad.LoadType.Resources; // リソースからロード
	
		void Start()
		{					
			if(!initCanselFlg)
			{
				mc = mobCtrl.GetComponent<MobController>();
				mm = mainMenu.GetComponent<mainmenu>();
			}	
		}

		public void Init()
		{
			gameData = gameDatas.Instance.userData.GameData;
			questData = gameDatas.Instance.userData.QuestData;
			guildData = gameDatas.Instance.userData.GuildData;
			playerPartyData = gameDatas.Instance.userData.PlayerPartyData;
			charaData = gameDatas.Instance.userData.CharaData;

			// Must come before SetAllNomalSkill, which searches the skillData this call assigns.
			LoadBattleData();			
			cmdInputDataSetSwitch = 1;
			playerPartyData.ResetBattleSkill();
			SetAllNomalSkill();
		}

		public void SetAllNomalSkill()
		{
			// Expects charaData to hold at least 14 characters with at least 3 palettes each; slot
			// 9 of every palette gets that character's skill named "Attack" and slot 10 its
			// "Guard", and Find passes null to PaletteSet when no skill matches.
			for(int i = 0 ; i < 14 ; i++)
			{
				for(int z = 0 ; z < 3 ; z++)
				{
					// 攻撃
					charaData[i].palette[z].PaletteSet(9,skillData.Find((a)=>a.characters==i && a.name=="Attack"));
					// ガード
					charaData[i].palette[z].PaletteSet(10,skillData.Find((a)=>a.characters==i && a.name=="Guard"));
				}
			}
		}

		// 戦闘遅延用
		public void Init2()
		{
			// Unlike Init, this loads no monster data and sets no default palette skills.
			gameData = gameDatas.Instance.userData.GameData;
			questData = gameDatas.Instance.userData.QuestData;
			guildData = gameDatas.Instance.userData.GuildData;
			playerPartyData = gameDatas.Instance.userData.PlayerPartyData;
			charaData = gameDatas.Instance.userData.CharaData;
			skillData = gameDatas.Instance.userData.SkillData;
			itemData = gameDatas.Instance.userData.userItem;
			cmdInputDataSetSwitch = 1;
		}

		// 戦闘で必要なデータは戦闘シーンでロードする
		public void LoadBattleData()
		{
			skillData = mm.skills;

			itemData = gameDatas.Instance.userData.userItem;

			mStoneData = gameDatas.loadDataSetDynamic<MStoneDataSet>();

			monsterData = mc.MonsterData;

			monsterPartyData = mc.MonsterPartyData;

			monsterParty = mc.monsterParty;

			// Runs on the party object just taken from mc, so it must follow that assignment.
			monsterParty.InitSetSkillData();
		}

		// コマンド入力削除
		public void DelCmdInput(int typ ,int no ,int gno)
		{
			// 対象キャラの行動だけ削除
			// プレイヤーの時
			List<CommandInput> cmd = typ == 0 ? cmdInputplayer.FindAll((a) => a.attackNo == no) : cmdInputmonster.FindAll((a) => a.attackNo == no && a.indexNo[0] == gno);

			// FindAll returns an empty list when nothing matches, so Count decides. Player chips
			// match on attackNo alone, while monster chips also need indexNo[0] equal to gno; for
			// example, typ 1, no 2, gno 0 picks only monster chips with attackNo 2 and indexNo[0]
			// 0.
			if(cmd != null && cmd.Count > 0)
			{
				for(int i = 0 ; i < cmd.Count ; i++)
				{
					// Matching chips are cancelled through their own method; this loop removes
					// nothing from the list.
					cmd[i].Cancel();
				}
			}
		}
		//  コマンド入力複製
		public int DupCmdInput()
		{
			// A GetAttack result of 0 sends the copy to the player list and any other value to the
			// monster list. The return value indexes whichever list received it; with 3 player
			// chips already present, it returns 3.
			if(cmdInputNow.GetAttack() == 0)
			{
				cmdInputplayer.Add(new CommandInput(cmdInputNow));
				return cmdInputplayer.Count - 1; // 追加したデータの場所を返す
			}
			else
			{
				cmdInputmonster.Add(new CommandInput(cmdInputNow));
				return cmdInputmonster.Count - 1; // 追加したデータの場所を返す
			}
		}
	}
}
