/*
 * Runs a battle test screen. Start begins loading the BattleCalcMain scene in the background with
 * activation held back, groups the monster party data into a dungeon list, and caches references
 * to the shared user data. Picking a dungeon fills the party list through onDungeonList and
 * setMobList, and index maps each row of that list back to a row of mobPartyList. Update shows
 * load progress, previews the picked party whenever itemSelected has been cleared, and reads the
 * difficulty controls. The other public methods are button handlers that edit the shared gameDatas
 * user data. BattleStart writes the chosen party and difficulties into GameData and clears
 * m_sceneChanged, which lets Update activate the loaded scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace BattleSystem
{
	public class BattleController : MonoBehaviour
	{
		/// <summary>
		/// Handle of the background load started in Start; Update polls its progress and later sets
		/// allowSceneActivation on it.
		/// </summary>
		AsyncOperation m_AsyncOpe;
		public Text txt;
		public int mobIndex = 0;
		public bool debugWindow = false;

		public InputField inputLevel;
		public InputField SkillName;
		public InputField SkillLevel;

		public Talmevia.uGUI.ComboBox mobList;
		public Talmevia.uGUI.ComboBox dunList;
		public Talmevia.uGUI.ComboBox difficulty;
		/// <summary>
		/// Copied from the difficulty combo box each frame by Update, and written to
		/// GameData.difficulty by BattleStart.
		/// </summary>
		public int difficulty1 = 0;
		/// <summary>
		/// Index of the highest berserkToggle that is on, found by Update's scan; it keeps its last
		/// value when no toggle is on.
		/// </summary>
		public int difficulty2 = 0;
		/// <summary>
		/// Set once the scene is allowed to activate; after that Update stops writing the load
		/// progress into txt.
		/// </summary>
		bool loadend = false;
		/// <summary>
		/// Cleared by selectMobs; while false and index has entries, the next Update rebuilds the
		/// party preview and sets it back to true.
		/// </summary>
		bool itemSelected = false;
		/// <summary>
		/// Once true, Update returns at once, so no further preview, difficulty or toggle reads
		/// happen after activation.
		/// </summary>
		bool selected = false;
		public GameObject BG;
		public Button StartButton;
		private SoundManager5 sounds;

		public Text ListText;
		public Text loadSkillText;
		public List<MonsterPartyDataSet>	mobPartyList;
		public GameObject status;

		void Start ()
		{
			// Overrides debug level, difficulty and maxLevelAdd on every entry to this screen;
			// BattleStart later replaces difficulty with the combo box value.
			gameDatas.Instance.userData.debugLevel = 3;
			gameDatas.Instance.userData.GameData.difficulty = 2;
			gameDatas.Instance.userData.GameData.maxLevelAdd = 6;
            // The load starts right away but cannot finish switching scenes until
            // allowSceneActivation is set in Update.
            m_AsyncOpe = Application.LoadLevelAsync("BattleCalcMain");
            m_AsyncOpe.allowSceneActivation = false;	// シーンの遷移を保留

			// Each party name must begin with two digits, because the grouping below and
			// setMobList both parse Substring(0,2) as an int and throw on anything else.
			mobPartyList = gameDatas.loadDataSetDynamic<MonsterPartyDataSet>("MonsterPartyDataSet1");
			inputLevel.text = "1";
			int k = 0;
			// Builds one dungeon entry per run of parties sharing the same two-digit prefix, so
			// parties must be sorted by that prefix. For names "01a","01b","02a", this gives
			// entries 0 and 1, and did holds {1, 2}.
			for(int i = 0 ; i < mobPartyList.Count ; i++){
				if(i == 0){
					dunList.AddItems(new object[]{ (k++).ToString()+":"+mobPartyList[i].name });
					// The first entry records the first party's prefix, so its filter in
					// setMobList matches the parties of that run.
					did.Add(int.Parse(mobPartyList[i].name.Substring(0,2)));
				}else{
					int prev = int.Parse(mobPartyList[i-1].name.Substring(0,2));
					int b = int.Parse(mobPartyList[i].name.Substring(0,2));
					if(prev != b){
						dunList.AddItems(new object[]{ (k++).ToString()+":"+mobPartyList[i].name });
						did.Add(b);
					}
				}

			}
			selected = false;
			sounds = SoundManager5.Instance;
			sounds.StopPlayBgm("bgm/tn05_bgm11");
			gameDatas.Instance.userData.GameData.battleTestMode = true;
			// These fields hold the same list and object references as userData, so later edits
			// through CharaData change the shared data.
			CharaData		= gameDatas.Instance.userData.CharaData;
			SkillData		= gameDatas.Instance.userData.SkillData;
			UserItem		= gameDatas.Instance.userData.userItem;
			GameData		= gameDatas.Instance.userData.GameData;
			GuildData		= gameDatas.Instance.userData.GuildData;
			// Every entry to this screen adds these items to the inbox again.
			new ItemSetting ().CreateInBox (5, "Cure-All Powder");
			new ItemSetting ().CreateInBox (15, "Revival Cherry");

		}
		public int playerLv = 1;

		/// <summary>
		/// Runs the load watch, the party preview and the difficulty reads each frame until
		/// selected becomes true.
		/// </summary>
		void Update ()
		{
			if (selected) {
				return;
			}
			if (!loadend) {
				txt.text = ("ロード："+m_AsyncOpe.progress.ToString ());
			}
			// With allowSceneActivation false, Unity stops an async load's progress at 0.9, so
			// this threshold means loading is done. m_sceneChanged starts true, so the scene only
			// activates after BattleStart clears it.
			if (!m_sceneChanged && m_AsyncOpe.progress >= 0.9f){
				//オペレーションをアクティベートして、読み込んでいるシーンに遷移させる。
				m_AsyncOpe.allowSceneActivation = true;
				m_sceneChanged = true;
				loadend = true;
				selected = true;
			}

			// mobList.SelectedIndex indexes index, so the combo box rows and index must stay in
			// the same order, as setMobList builds them.
			if (!itemSelected && index.Count > 0) {
				itemSelected = true;
				ListText.text = getTexts (index[mobList.SelectedIndex]);
			}
			difficulty1 = difficulty.SelectedIndex;
			// Reads exactly six toggles, so berserkToggle needs at least six entries. A later
			// toggle that is on wins; if toggles 1 and 4 are both on, difficulty2 ends as 4.
			for (int i = 0; i < 6; i++) {
				if (berserkToggle [i].isOn) {
					difficulty2 = i;
				}
			}
		}
		/// <summary>
		/// Assigned in the inspector; Update reads entries 0 to 5.
		/// </summary>
		public List<Toggle>	berserkToggle = new List<Toggle>();

		public void AddLimitPoint(){
			gameDatas.Instance.userData.PlayerPartyData.limitBreak.IncLimitPoint ();
			loadSkillText.text = "リミットポイントを "+gameDatas.Instance.userData.PlayerPartyData.limitBreak.limitPoint.ToString()+" に変更";
		}

		/// <summary>
		/// Maps a row of the party combo box to a row of mobPartyList; setMobList fills it and
		/// BattleStart reads it to pick the battle party.
		/// </summary>
		private List<int>	index = new List<int>();
		/// <summary>
		/// Holds one two-digit party prefix per dungeon combo box entry, in the same order, so
		/// did[dunList.SelectedIndex] is the prefix of the chosen dungeon.
		/// </summary>
		private List<int> did = new List<int>();
		// 敵編成リストの表示
		private string getTexts(int m){
			string Home = "＃＃＃ "+mobPartyList[m].name + " ＃＃＃\n";
			for (int i = 0; i < mobPartyList [m].member.Count; i++) {
				int id = mobPartyList [m].member [i].id;
				if (id != -1) {
					string name = mobPartyList [m].member [i].name;
					int num = mobPartyList [m].member [i].count;
					Home += string.Format ("　{0}. [ID.{2:D3}] {1} ×{3,2}\n",i,name,id, num);
				}
			}
			Home += "＃＃＃＃＃＃＃＃＃＃＃＃＃＃＃＃＃＃";
			BG.GetComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite ("btlbgs/" + mobPartyList [m].bg, 0.5f, 0.5f);
			sounds.StopPlayBgm ("bgm/tn05_" + mobPartyList [m].bgm);
			return Home;
		}

		/**
		 * ボタンで呼ばれる、ダンジョンリスト変更したら呼ばれる。
		 **/
		public void onDungeonList(){
			/** 敵編成リストを戦闘IDに応じたものに編集 **/
			mobList.ClearItems ();
			// index is cleared with the combo box so the two stay in step; itemSelected is not
			// reset here, so the preview changes only after selectMobs is called.
			index.Clear ();
			setMobList(did[dunList.SelectedIndex]);
			StartButton.interactable = true;
		}

		/**
		 * リストの作成
		 **/
		private void setMobList(int c){
			// Scans every party and keeps those whose prefix equals c, so the matches need not be
			// adjacent. Each label shows the party's row in mobPartyList, such as "(4)03b" for row
			// 4.
			for(int i = 0; i < mobPartyList.Count;i++){
				if (int.Parse ( mobPartyList [i].name.Substring (0, 2) ) == c) {
					mobList.AddItems (new object[]{ "("+i.ToString()+")"+mobPartyList [i].name });
					index.Add (i);
				}
			}
		}

		/**
		 * ボタンで呼ばれる、敵編成リストを選択したらitemSelected初期化
		 **/
		public void selectMobs(){
			// Clearing the flag makes the next Update rebuild the preview for the newly selected
			// party.
			itemSelected = false;
		}


		/**
		 * ボタンで呼ばれる、プレイヤー選択したキャラクターレベルを全て変更する
		 **/
		private void selectCharactersLevel(int Lv){
			List<CharaDataSet> work = new List<CharaDataSet>();
			// work refers to the shared CharaData list, so the changes below go straight into the
			// user data.
			work = gameDatas.Instance.userData.CharaData;
			for (int count = 0; count < work.Count; count++) {
				// Fugitive characters keep their level and status; every other state is reset.
				if(work[count].state!=(int)CharaDataSet.charaState.fugitive){
					work[count].level = Lv;
					work[count].SetAllStatus();
					work[count].status.hp.SetNow(work[count].status.hp.max);
					work[count].status.mp.SetNow(work[count].status.mp.max);
					// Experience is set to match the new level: (level - 1) squared times
					// coeff_Lv. Level 10 with coeff_Lv 5 gives 81 * 5 = 405.
					work[count].exp = (int)(Mathf.Pow (work [count].level - 1, 2) * work [count].coeff_Lv);
					work[count].buff.Clear();
					work[count].debuff.Clear();
					// Only the skills in the current palette (paletteId) have their recast
					// cleared; other palettes keep theirs.
					for(int i = 0; i < work[count].palette[work[count].paletteId].skills.Count ; i++){
						if(work[count].palette[work[count].paletteId].skills[i].skillData.recast > 0){
							work[count].palette[work[count].paletteId].skills[i].skillData.recast = 0;
						}
					}
					work [count].Level2SkillPoints ();
				}
			}
			loadSkillText.text = "キャラクターレベルを "+Lv.ToString()+" に変更";
			status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate ();
		}

		/**
		 * ボタンで呼ばれる、プレイヤー選択したキャラクターレベルを全て変更するのに使われる。
		 **/
		public void setPlayerLevel(){
			// int.Parse throws on empty or non-numeric text. Parsed values are clamped to 1..200,
			// so 250 becomes 200 and 0 becomes 1.
			playerLv = int.Parse(inputLevel.text);
			if (playerLv > 200)
				playerLv = 200;
			if (playerLv < 1)
				playerLv = 1;
			selectCharactersLevel (playerLv);
		}

		/**
		 * ボタンで呼ばれる、プレイヤー選択したスキルレベルを指定したものに変更する。
		 **/
		public void setSkillLevels(){
			// SkillName holds comma-separated effect ids and SkillLevel one level for all of them;
			// the pieces are not trimmed, so "a, b" looks for " b".
			string[] sname = SkillName.text.Split (',');
			int n = int.Parse (SkillLevel.text);
			bool found = false;
			List<SkillDataSet>  work = new List<SkillDataSet>();
			work = gameDatas.Instance.userData.SkillData;
			foreach(string s in sname){
				string sid = s;
				for (int count = 0; count < work.Count; count++) {
					// Only skills whose characters value is above -1 are changed.
					if(work[count].characters > -1){
						int i;
						if((i = work[count].effect.FindIndex(a=>a.id == sid)) > -1){
							work[count].level = n;
							// power grows by growth times the new level on each match and is never
							// reset, so repeated calls keep adding. growth 2 and level 3 add 6
							// every time; an id listed twice in SkillName adds twice.
							work[count].effect[i].power += work[count].effect[i].growth * work[count].level;
							found = true;
						}
					}
				}
			}
			if(found){
				loadSkillText.text = "["+SkillName.text+"] のスキルレベルを "+n.ToString()+" に変更";
			}else{
				loadSkillText.text = "["+SkillName.text+"] を含むスキルはありませんでした。";
			}
		}

		/// <summary>
		/// Pair of skill id and level that loadSkillData uses to carry levels over a reload.
		/// </summary>
		public class IDLevel{
			public int id = -1;
			public int lv = 0;
			public IDLevel(){}
			public IDLevel(int idx,int lvx){id = idx; lv = lvx;}
		}
		/**
		 * ボタンで呼ばれる、スキルを更新する
		 * スキルレベルは保存する
		 **/
		public void loadSkillData(){
			// Levels are saved by skill id before the reload, because the freshly loaded set comes
			// with its own levels.
			List<IDLevel> sids = new List<IDLevel> ();
			foreach (SkillDataSet ss in gameDatas.Instance.userData.SkillData) {
				sids.Add (new IDLevel (ss.id, ss.level));
			}
			List<SkillDataSet> sdataset	= new List<SkillDataSet>();
			sdataset = gameDatas.loadDataSetDynamic<SkillDataSet>();
			// On a failed load the old skill list stays in place, and only the message shows it.
			if(sdataset == null){
				loadSkillText.text = "スキルデータを読み込めませんでした...";
			}else{
				for (int i = 0; i < sdataset.Count; i++) {
					// Matching is by id; if the saved list held the same id twice, the later
					// entry's level is the one kept. Skills absent from the saved list keep their
					// loaded level.
					for (int k = 0; k < sids.Count; k++) {
						if (sids [k].id == sdataset [i].id) {
							sdataset[i].level = sids[k].lv;
						}
					}
				}
				// Replaces the list object in userData instead of filling the old one, so the
				// SkillData field set in Start still refers to the earlier list.
				gameDatas.Instance.userData.SkillData = sdataset;
				loadSkillText.text = "スキルデータを更新しました。 スキル数：" + sdataset.Count.ToString ();
			}
			status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate ();
		}
		/**
		 * ギルドメンバー14人を全員パーティに入れる。
		 **/
		public void PartyFull(){
			// The same state value is written for 14 characters, so CharaData needs at least 14
			// entries or the loop below throws.
			int[]state = {
				(int)CharaDataSet.charaState.garde1,
				 (int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
				(int)CharaDataSet.charaState.garde1,
			};
			for (int i = 0; i < 14; i++) {
				CharaData [i].state = state [i];
			}
			loadSkillText.text = "全キャラクターの.stateを＜ギルド所属＞に変更しました。";
		}
		/**
		 * パーティーメンバーのＨＰＭＰＳＰを最大値にする。
		 **/
		public void hpmpFull(){
			// member holds indices into CharaData, with -1 marking an empty party slot.
			PlayerPartyDataSet pData = gameDatas.Instance.userData.PlayerPartyData;
			for(int j = 0;j < pData.member.Count;j++){
				if(pData.member[j] != -1){
					CharaData [pData.member[j]].status.hp.SetNow (CharaData [pData.member[j]].status.hp.max);
					CharaData [pData.member[j]].status.mp.SetNow (CharaData [pData.member[j]].status.mp.max);
					// SP sits directly on the character, while HP and MP sit under status.
					CharaData [pData.member[j]].sp.SetNow (CharaData [pData.member[j]].sp.max);
				}
			}
			status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate ();

		}
		/**
		 * パッシブレベル+1 できる上限まで
		 **/
		public void AddPassiveLevel(){
			foreach (SkillDataSet ss in gameDatas.Instance.userData.SkillData) {
				// Raises by one only skills that have an owner, are below maxLevel and have
				// classification 2, so repeated presses stop at maxLevel.
				if(ss.characters > -1 && ss.level < ss.maxLevel && ss.classification == 2){
					ss.level ++;
				}
			}
			status.GetComponent<memberStatusControl>().membersview.OnDrawUpdate();
			// Passive lists are rebuilt after the levels change; fugitive characters are skipped
			// here too.
			for(int i = 0; i < CharaData.Count;i++){
				if(CharaData[i].state != (int)CharaDataSet.charaState.fugitive){
					CharaData [i].RenewalPassiveList();
				}
			}
			loadSkillText.text = "全キャラクターのパッシブスキルのレベルを ＋１ しました。";
		}

		public void itemSetup(){
			// Runs as a coroutine so the long equipment setup is spread over frames instead of
			// blocking one.
			StartCoroutine ( setupThread () );

		}
		/// <summary>
		/// Each call adds three of each of these four consumables to the inbox, so presses stack
		/// up.
		/// </summary>
		public void CreateItem()
		{
			new ItemSetting ().CreateInBox (3, "Health Potion");
			new ItemSetting ().CreateInBox (3, "Mana Potion");
			new ItemSetting ().CreateInBox (3, "Revival Cherry");
			new ItemSetting ().CreateInBox (3, "Bomb");
			loadSkillText.text = "消耗品を作成しました。";
		}
		/// <summary>
		/// Makes and equips fixed gear for CharaData rows 0 to 13, one piece per frame, so the list
		/// needs 14 entries. The text shows whatever CreateSetup returns for each piece.
		/// </summary>
		IEnumerator setupThread(){
			// The start button stays off until the setup ends, so a battle cannot begin with
			// half-equipped characters.
			StartButton.interactable = false;
			loadSkillText.text = string.Format("【ロスター】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 0], "Main Weapon", "Short Sword"));
			// yield return 0 waits one frame, which lets the message above be drawn before the
			// next piece is made.
			yield return 0;
			loadSkillText.text = string.Format("【ロスター】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 0], "Sidearm", "Pistol"));
			yield return 0;
			loadSkillText.text = string.Format("【ロスター】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 0], "Torso", "Vest"));
			yield return 0;
			loadSkillText.text = string.Format("【ロスター】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 0], "Arms", "Gloves"));
			yield return 0;
			loadSkillText.text = string.Format("【ロスター】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 0], "Legs", "Shoes"));
			yield return 0;
			loadSkillText.text = string.Format("【パーシィ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 1], "Main Weapon", "Staff"));
			yield return 0;
			loadSkillText.text = string.Format("【パーシィ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 1], "Headgear", "Cap"));
			yield return 0;
			loadSkillText.text = string.Format("【パーシィ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 1], "Torso", "Robe"));
			yield return 0;
			loadSkillText.text = string.Format("【パーシィ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 1], "Legs", "Shoes"));
			yield return 0;
			loadSkillText.text = string.Format("【アシュリー】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[2], "Main Weapon", "Foil"));
			yield return 0;
			loadSkillText.text = string.Format("【アシュリー】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[2], "Headgear", "Copper Tiara"));
			yield return 0;
			loadSkillText.text = string.Format("【アシュリー】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[2], "Torso", "Vest"));
			yield return 0;
			loadSkillText.text = string.Format("【アシュリー】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[2], "Legs", "Mules"));
			yield return 0;
			loadSkillText.text = string.Format("【ケイ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 3], "Main Weapon", "Matchlock Rifle"));
			yield return 0;
			loadSkillText.text = string.Format("【ケイ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 3], "Headgear", "Leather Bandana"));
			yield return 0;
			loadSkillText.text = string.Format("【ケイ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 3], "Torso", "Leather Jacket"));
			yield return 0;
			loadSkillText.text = string.Format("【ケイ】の {0} を製造装備中...",new ItemSetting ().CreateSetup (CharaData[ 3], "Legs", "Boots"));
			yield return 0;
			loadSkillText.text = string.Format("【ルフェイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 4], "Main Weapon", "Cane"));
			yield return 0;
			loadSkillText.text = string.Format("【ルフェイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 4], "Headgear", "Bronze Tiara"));
			yield return 0;
			loadSkillText.text = string.Format("【ルフェイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 4], "Torso", "Coat"));
			yield return 0;
			loadSkillText.text = string.Format("【ルフェイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 4], "Legs", "Boots"));
			yield return 0;
			loadSkillText.text = string.Format("【百円】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 5], "Main Weapon", "Kodachi"));
			yield return 0;
			loadSkillText.text = string.Format("【百円】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 5], "Sidearm", "Tanto"));
			yield return 0;
			loadSkillText.text = string.Format("【百円】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 5], "Torso", "Gown"));
			yield return 0;
			loadSkillText.text = string.Format("【百円】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 5], "Legs", "Greaves"));
			yield return 0;
			loadSkillText.text = string.Format("【エキドナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 6], "Main Weapon", "Culverin"));
			yield return 0;
			loadSkillText.text = string.Format("【エキドナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 6], "Headgear", "High-Promethean Helm"));
			yield return 0;
			loadSkillText.text = string.Format("【エキドナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 6], "Torso", "High-Promethean Armor"));
			yield return 0;
			loadSkillText.text = string.Format("【エキドナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 6], "Arms", "High-Promethean Gauntlets"));
			yield return 0;
			loadSkillText.text = string.Format("【エキドナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 6], "Legs", "High-Promethean Greaves"));
			yield return 0;
			loadSkillText.text = string.Format("【クロノス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 7], "Main Weapon", "Golden Scepter"));
			yield return 0;
			loadSkillText.text = string.Format("【クロノス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 7], "Headgear", "Gold Tiara"));
			yield return 0;
			loadSkillText.text = string.Format("【クロノス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 7], "Torso", "Priest's Robe"));
			yield return 0;
			loadSkillText.text = string.Format("【クロノス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 7], "Arms", "Gold Bracelets"));
			yield return 0;
			loadSkillText.text = string.Format("【クロノス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 7], "Legs", "Healing Boots"));
			yield return 0;
			loadSkillText.text = string.Format("【クリス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 8], "Main Weapon", "Matchlock Rifle"));
			yield return 0;
			loadSkillText.text = string.Format("【クリス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 8], "Sidearm", "First Aid Kit"));
			yield return 0;
			loadSkillText.text = string.Format("【クリス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 8], "Torso", "Coat"));
			yield return 0;
			loadSkillText.text = string.Format("【クリス】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 8], "Legs", "Mules"));
			yield return 0;
			loadSkillText.text = string.Format("【シエラ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 9], "Main Weapon", "Gadget Spear"));
			yield return 0;
			loadSkillText.text = string.Format("【シエラ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 9], "Sidearm", "Hi-Tech Shield"));
			yield return 0;
			loadSkillText.text = string.Format("【シエラ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 9], "Torso", "Mechanical Armor"));
			yield return 0;
			loadSkillText.text = string.Format("【シエラ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 9], "Arms", "Mechanical Gauntlets"));
			yield return 0;
			loadSkillText.text = string.Format("【シエラ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[ 9], "Legs", "Mechanical Greaves"));
			yield return 0;
			loadSkillText.text = string.Format("【サフィーナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[10], "Main Weapon", "Broadsword"));
			yield return 0;
			loadSkillText.text = string.Format("【サフィーナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[10], "Sidearm", "Targe"));
			yield return 0;
			loadSkillText.text = string.Format("【サフィーナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[10], "Torso", "Iron Armor"));
			yield return 0;
			loadSkillText.text = string.Format("【サフィーナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[10], "Arms", "Iron Gloves"));
			yield return 0;
			loadSkillText.text = string.Format("【サフィーナ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[10], "Legs", "Iron Greaves"));
			yield return 0;
			loadSkillText.text = string.Format("【夜桜】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[11], "Main Weapon", "Kodachi"));
			yield return 0;
			loadSkillText.text = string.Format("【夜桜】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[11], "Sidearm", "Ninja Sword"));
			yield return 0;
			loadSkillText.text = string.Format("【夜桜】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[11], "Torso", "Ninja Attire"));
			yield return 0;
			loadSkillText.text = string.Format("【夜桜】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[11], "Arms", "Ninja Gauntlets"));
			yield return 0;
			loadSkillText.text = string.Format("【夜桜】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[11], "Legs", "Ninja Cuisses"));
			yield return 0;
			loadSkillText.text = string.Format("【オイフェ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[12], "Main Weapon", "Spear"));
			yield return 0;
			loadSkillText.text = string.Format("【オイフェ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[12], "Sidearm", "Buckler"));
			yield return 0;
			loadSkillText.text = string.Format("【オイフェ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[12], "Torso", "Splintmail"));
			yield return 0;
			loadSkillText.text = string.Format("【オイフェ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[12], "Legs", "Bronze Greaves"));
			yield return 0;
			loadSkillText.text = string.Format("【ダグレイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[13], "Main Weapon", "Gunlance"));
			yield return 0;
			loadSkillText.text = string.Format("【ダグレイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[13], "Sidearm", "Archmage's Grimoire"));
			yield return 0;
			loadSkillText.text = string.Format("【ダグレイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[13], "Torso", "Royal Coat"));
			yield return 0;
			loadSkillText.text = string.Format("【ダグレイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[13], "Arms", "Machinist's Mittens"));
			yield return 0;
			loadSkillText.text = string.Format("【ダグレイ】の {0} を製造装備中...",	new ItemSetting().CreateSetup(CharaData[13], "Legs", "Elven Boots"));
			yield return 0;
			// The status view is redrawn and the start button turned back on only after all pieces
			// are done.
			loadSkillText.text = "装備のセットアップが終了しました。";
			status.GetComponent<memberStatusControl> ().membersview.OnDrawUpdate ();
			StartButton.interactable = true;
			yield return 0;
		}
		/**
		 * テスト用　武器・防具をすべてinboxに入れる
		 **/
		public void TestGetEquipment(){

			// Goes through the cached item data set and adds one of each item whose type is weapon
			// to the inbox; no other type is added.
			List<ItemDataSet>	work = new List<ItemDataSet>();
			work = gameDatas.loadDataSetDynamicCached<ItemDataSet>();
			foreach(ItemDataSet tmp in work){
				if(tmp.type == (int)ItemDataSet.itemType.weapon){
					new ItemSetting().CreateInBox(1,tmp.name);
				}
			}
		}

		/**
		 * Startボタンが押されたら呼ばれる
		 **/
		public void BattleStart(){
			// Palettes are refreshed for every party member before the battle settings are
			// written.
			gameDatas.Instance.userData.PlayerPartyData.PaletteRefreshAllMember();
			// Needs a party list built by onDungeonList; if index is still empty, this lookup
			// throws.
			gameDatas.Instance.userData.GameData.battleInfo.battlePartyNo  = index[mobList.SelectedIndex];
			gameDatas.Instance.userData.GameData.difficulty = difficulty1;
			gameDatas.Instance.userData.GameData.difficulty2 = difficulty2;
			// テスト用
			gameDatas.Instance.userData.GameData.questIndex = 0;
			gameDatas.Instance.userData.GameData.quests.Set (gameDatas.loadDataSetDynamicCached<QuestDataSet> () [gameDatas.Instance.userData.GameData.questIndex]);
			gameDatas.Instance.userData.GameData.SetFloorNo (0);
			// ギルドメンバーを全員、戦闘状態に
			gameDatas.Instance.userData.GuildData.fighters = 15;
			gameDatas.Instance.userData.GuildData.thiefs = 15;
			gameDatas.Instance.userData.GuildData.clerics = 15;
			gameDatas.Instance.userData.GuildData.magicians = 15;

			// Must come last: once cleared, the next Update with progress at 0.9 or more activates
			// the loaded scene and stops this screen's updates.
			m_sceneChanged = false;
		}
		public List<CharaDataSet>  		CharaData;
		public List<SkillDataSet>       SkillData;
		public List<ItemDataSet>		UserItem;
		public GuildDataSet				GuildData;
		public GameDataSet    			GameData;
		/// <summary>
		/// Starts true so that Update does not activate the scene on its own before BattleStart
		/// runs.
		/// </summary>
		bool m_sceneChanged = true;
	}
}
