/*
 * Holds handlers for nodes in a node graph. Each handler reads the inherited m_type to act only in
 * the Pre or Post phase, and reads the current node m_node and the saved node record m_savenode.
 * Handlers pass state to each other through the gameDatas.Instance singleton, mostly the avgFlags
 * int array. For example, medalBTinit fills flags 80 to 85 and clears flag 70 before
 * medalBattleControl steps through them, and SetClearQuest writes flag 99 just before
 * checkQuestTypeMain reads it. Skip handlers check whether the current node id has a record in
 * m_savenode.isNodes, then call SetGoNode with a target name and return 1. SetClearQuest and
 * SetClearQuestNoReward end a quest by resetting quest state and calling GoTown, which heals the
 * party and recomputes guild points from the score.
 */
using UnityEngine;

/// <summary>
/// ノードイベントクラス
/// </summary>
public class defaultNodeEventClass : RootManagers.RootManagerEvent
{

	/// <summary>
	/// Returns 0 for Pre, Post and any other phase, and changes no state.
	/// </summary>
	public int Temp(){
		switch(m_type){
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Differs from Temp only by returning 1 during Pre, and it picks no target with SetGoNode
	/// before doing so.
	/// </summary>
	public int Temp2(){
		switch(m_type){
		case EventType.Pre:
			return 1;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Does nothing in Pre; in Post it sends the flow to the "town" target and still returns 0.
	/// </summary>
	public int Temp3(){
		switch(m_type){
		case EventType.Pre:
			return 0;
		case EventType.Post:
			SetGoNode("town");
			return 0;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Returns 0 for every phase with no side effects, like Temp.
	/// </summary>
	public int Node4(){
		switch(m_type){
		case EventType.Pre:
			return 0;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}		
	}
	public int SetSceneMode(){
		switch(m_type){
		case EventType.Pre:
			// The comparison is exact and case-sensitive. Only the text "true" in the node's first
			// option turns recollection mode on; any other text, including "True", turns it off. A
			// node without options throws here.
			AvgSystem.AvgDataControl.sceneRecollectionMode = m_node.options[0] == "true" ? true : false;
			return 0;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}
	}

	public int eventFire(){
		switch(m_type){
		case EventType.Pre:
			// The node acts as a counter-driven branch only at debug level 1. The saved record for
			// this node id supplies count, which selects an option of the form "target,next". The
			// flow jumps to target and next becomes the new count. With options ["a,1","b,0"], the
			// first visit goes to a and sets count to 1, and the next visit goes to b and sets
			// count back to 0.
			if ( gameDatas.Instance.userData.debugLevel == 1 ) {
				RootManagers.RootManagerSaveSet.isNodeData _data = m_savenode.isNodes.Find(a => { return a.id == m_node.id; });
				if ( _data != null) {
					// count must be a valid index into options and the option must contain a
					// comma, otherwise indexing throws. If only the int.Parse of the second part
					// fails, SetGoNode has already run before the exception.
					string[] _datas = m_node.options[ _data.count ].Split( ',' );
					SetGoNode( _datas[0] );
					_data.count = int.Parse( _datas[1] );
					return 1;
				}
			}
			// Reached when the debug level is not 1 or the node has no saved record; no target is
			// chosen in that case.
			return 0;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}		
	}
	public int SetClearQuest ()
	{
		// Pre does the whole quest payout and reset; Post does nothing.
		switch (m_type) {
		case EventType.Pre:
			{
				int _diff = gameDatas.Instance.userData.GameData.difficulty;
				int _diff2 = gameDatas.Instance.userData.GameData.difficulty2;
				int _level = gameDatas.Instance.userData.GameData.quests.difficulty;
				int _quest = gameDatas.Instance.userData.GameData.quests.id;
				// _pdp is the larger of the party effect value for id 56 and avgFlags2[0] read as
				// hundredths, so avgFlags2[0] = 20 gives 0.2.
				float _pmax = gameDatas.Instance.userData.PlayerPartyData.GetMstoneEffect (56);
				float _oldpaar = gameDatas.Instance.userData.GameData.avgFlags2 [0] / 100f;
				float _pdp = _pmax > _oldpaar ? _pmax : _oldpaar;
				int _diffal = 0;
				// _diffal counts difficulty steps above 2 plus difficulty2, but only when
				// difficulty is at least 3 or difficulty2 is at least 1. For example, difficulty 4
				// with difficulty2 1 gives 3. With difficulty below 2 and difficulty2 set, it can
				// be 0 or negative.
				if ( _diff >= 3 || _diff2 >= 1 ) _diffal += _diff - 2 + _diff2;
				int _adv = gameDatas.Instance.userData.GameData.avgFlags [20];
				// _kabu multiplies both exp and gold. It starts at 1 and becomes 0 at debug level
				// 2 or when flag 20 is 1. Otherwise, when flag 20 is 2 or more, _kabu takes that
				// value. So flag 20 = 3 triples the payout, while debug level 2 zeroes it whatever
				// flag 20 holds.
				int _kabu = 1;
				if ( gameDatas.Instance.userData.debugLevel == 2 || _adv == 1)
					_kabu = 0;
				if ( gameDatas.Instance.userData.debugLevel != 2 && _adv >= 2) _kabu = _adv;
				for (int i = 0; i < gameDatas.Instance.userData.CharaData.Count; i++) {
					if ( gameDatas.Instance.userData.CharaData [i].state > 1 ) {
						// Integer math runs left to right and truncates at each division. Level 2,
						// _diffal 3 and _kabu 1 give 3 * 250 = 750, then / 100 = 7, * 1 = 7, / 2 =
						// 3 exp. Only characters whose state is above 1 gain exp, and Exp2Levels
						// runs right after each gain.
						gameDatas.Instance.userData.CharaData [i].reliance.exp += ( _level + 1 ) * ( 100 + 50 * _diffal ) / 100 * _kabu / 2;
						gameDatas.Instance.userData.CharaData [i].reliance.Exp2Levels ();
					}
				}

				// Flag 99 must hold the quest id when checkQuestTypeMain runs, because that method
				// reads it and then overwrites it with 1 or 0.
				gameDatas.Instance.userData.GameData.avgFlags [99] = _quest;
				checkQuestTypeMain ();

				// Flag 98 becomes -1 when flag 68 is already set or the payout multiplier is 0,
				// and 0 otherwise. Flag 68 is read here before it is cleared further down.
				if ( gameDatas.Instance.userData.GameData.avgFlags[68] >= 1 || _kabu == 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags [98] = -1;
				} else {
					gameDatas.Instance.userData.GameData.avgFlags [98] = 0;
				}
				if ( gameDatas.Instance.userData.GameData.avgFlags[99] != -1 ) {
					// The reward product is computed before the cast to decimal. It is then
					// divided by 100, scaled by (1 + _pdp) * _kabu and truncated to int. Example:
					// reward 200, _diffal 3, _pdp 0.2 and _kabu 1 give 200 * 250 = 50000, / 100 =
					// 500, * 1.2 = 600 gold and 60 score.
					decimal _reward = (decimal)(gameDatas.Instance.userData.GameData.quests.reward * ( 100 + 50 * _diffal ));
					decimal _mul = ( decimal.One + decimal.One * (decimal)_pdp ) * _kabu;
					int _gold = (int)( _reward / 100 * _mul );
					int _score = _gold / 10;
					gameDatas.Instance.userData.GameData.gold += _gold;
					gameDatas.Instance.userData.GameData.score += _score;
				}

				// Quest state is reset in this order: ClearQuest, no selected quest index, an
				// empty QuestDataSet, then flags 70, 68, 75 and 67 cleared. Clearing flag 70 makes
				// the next skipFirstEvent take its save path again.
				gameDatas.Instance.userData.GameData.ClearQuest();
				gameDatas.Instance.userData.GameData.questIndex = -1;
				gameDatas.Instance.userData.GameData.quests = new QuestDataSet ();
				gameDatas.Instance.userData.GameData.avgFlags [70] = 0;
				gameDatas.Instance.userData.GameData.avgFlags [68] = 0;
				gameDatas.Instance.userData.GameData.avgFlags [75] = 0;
				gameDatas.Instance.userData.GameData.avgFlags [67] = 0;
				// Walks item indices 0x326 through 0x329 inclusive, four values. For each held
				// item with that index whose CheckCount(1) is true, count[1] is set to 0. Indices
				// that are not held are skipped.
				for (int q = 0x326; q <= 0x329; q++) {
					int _item = gameDatas.Instance.userData.userItem.FindIndex (a=>{return a.index == q;});
					if ( _item != -1 && gameDatas.Instance.userData.userItem [_item].CheckCount ( 1 ) ) {
						gameDatas.Instance.userData.userItem [_item].count [1] = 0;
					}
				}
			}

			// These resets sit outside the braced block but still belong to the Pre case. GoTown
			// runs after gold and score were added, so guildPointCulc works from the new score.
			gameDatas.Instance.userData.dungeonSaveLoad = new DungeonSaveLoad ();
			gameDatas.Instance.userData.reserveUserItem.Clear();
			gameDatas.Instance.userData.PlayerPartyData.ClearLimitBreak();
			GoTown ();
			return 0;
		case EventType.Post:
			return 0;
		default:
			return 0;
		}

	}

	public int checkQuestTypeMain ()
	{
		// Turns flag 99 from a quest id into a marker. Ids in the listed set create one Heart
		// Jewel and set the flag to 1; any other id sets it to 0. The return value is -1 either
		// way, so the outcome shows only in flag 99 and the created item.
		int _test = 0;
		switch ( gameDatas.Instance.userData.GameData.avgFlags[99]) {
		case 11:
			_test = 1;
			break;
		case 12:
			_test = 1;
			break;
		case 13:
			_test = 1;
			break;
		case 14:
			_test = 1;
			break;
		case 16:
			_test = 1;
			break;
		case 19:
			_test = 1;
			break;
		case 22:
			_test = 1;
			break;
		case 25:
			_test = 1;
			break;
		case 27:
			_test = 1;
			break;
		case 30:
			_test = 1;
			break;
		case 31:
			_test = 1;
			break;
		case 36:
			_test = 1;
			break;
		case 40:
			_test = 1;
			break;
		case 41:
			_test = 1;
			break;
		case 43:
			_test = 1;
			break;
		case 44:
			_test = 1;
			break;
		case 45:
			_test = 1;
			break;
		case 46:
			_test = 1;
			break;
		case 47:
			_test = 1;
			break;
		case 48:
			_test = 1;
			break;
		case 49:
			_test = 1;
			break;
		case 52:
			_test = 1;
			break;
		case 54:
			_test = 1;
			break;
		case 56:
			_test = 1;
			break;
		case 58:
			_test = 1;
			break;
		case 59:
			_test = 1;
			break;
		case 60:
			_test = 1;
			break;
		case 61:
			_test = 1;
			break;
		case 64:
			_test = 1;
			break;
		case 65:
			_test = 1;
			break;
		case 68:
			_test = 1;
			break;
		case 69:
			_test = 1;
			break;
		case 70:
			_test = 1;
			break;
		case 71:
			_test = 1;
			break;
		}
		if( _test == 1){
			new ItemSetting().CreateInBox (1, "Heart Jewel");
			gameDatas.Instance.userData.GameData.avgFlags [99] = 1;
		} else {
			gameDatas.Instance.userData.GameData.avgFlags [99] = 0;
		}
		return -1;
	}
		
	/// <summary>
	/// メダルバトルに入る前の初期化
	/// </summary>
	public int medalBTinit() {

		switch(m_type)
		{
		case EventType.Pre:
			{
				// Maps quest ids 131 to 160 to five enemy ids each. From 132 on, the first id is
				// 1505 + 5 * (quest - 132), so quest 140 gives 1545 to 1549. Quest 131 has four
				// enemies and a 0 in the last slot, and any other quest leaves all five slots at
				// 0.
				int _QuestID = gameDatas.Instance.userData.GameData.quests.id;
				int _Step = 1;
				int[] _enID = new int[5];
				switch(_QuestID){
				case 131:
					_enID[ 0 ] = 1500;
					_enID[ 1 ] = 1501;
					_enID[ 2 ] = 1502;
					_enID[ 3 ] = 1503;
					_enID[ 4 ] = 0;
					break;
				case 132:
					_enID[ 0 ] = 1505;
					_enID[ 1 ] = 1506;
					_enID[ 2 ] = 1507;
					_enID[ 3 ] = 1508;
					_enID[ 4 ] = 1509;
					break;
				case 133:
					_enID[ 0 ] = 1510;
					_enID[ 1 ] = 1511;
					_enID[ 2 ] = 1512;
					_enID[ 3 ] = 1513;
					_enID[ 4 ] = 1514;
					break;
				case 134:
					_enID[ 0 ] = 1515;
					_enID[ 1 ] = 1516;
					_enID[ 2 ] = 1517;
					_enID[ 3 ] = 1518;
					_enID[ 4 ] = 1519;
					break;
				case 135:
					_enID[ 0 ] = 1520;
					_enID[ 1 ] = 1521;
					_enID[ 2 ] = 1522;
					_enID[ 3 ] = 1523;
					_enID[ 4 ] = 1524;
					break;
				case 136:
					_enID[ 0 ] = 1525;
					_enID[ 1 ] = 1526;
					_enID[ 2 ] = 1527;
					_enID[ 3 ] = 1528;
					_enID[ 4 ] = 1529;
					break;
				case 137:
					_enID[ 0 ] = 1530;
					_enID[ 1 ] = 1531;
					_enID[ 2 ] = 1532;
					_enID[ 3 ] = 1533;
					_enID[ 4 ] = 1534;
					break;
				case 138:
					_enID[ 0 ] = 1535;
					_enID[ 1 ] = 1536;
					_enID[ 2 ] = 1537;
					_enID[ 3 ] = 1538;
					_enID[ 4 ] = 1539;
					break;
				case 139:
					_enID[ 0 ] = 1540;
					_enID[ 1 ] = 1541;
					_enID[ 2 ] = 1542;
					_enID[ 3 ] = 1543;
					_enID[ 4 ] = 1544;
					break;
				case 140:
					_enID[ 0 ] = 1545;
					_enID[ 1 ] = 1546;
					_enID[ 2 ] = 1547;
					_enID[ 3 ] = 1548;
					_enID[ 4 ] = 1549;
					break;
				case 141:
					_enID[ 0 ] = 1550;
					_enID[ 1 ] = 1551;
					_enID[ 2 ] = 1552;
					_enID[ 3 ] = 1553;
					_enID[ 4 ] = 1554;
					break;
				case 142:
					_enID[ 0 ] = 1555;
					_enID[ 1 ] = 1556;
					_enID[ 2 ] = 1557;
					_enID[ 3 ] = 1558;
					_enID[ 4 ] = 1559;
					break;
				case 143:
					_enID[ 0 ] = 1560;
					_enID[ 1 ] = 1561;
					_enID[ 2 ] = 1562;
					_enID[ 3 ] = 1563;
					_enID[ 4 ] = 1564;
					break;
				case 144:
					_enID[ 0 ] = 1565;
					_enID[ 1 ] = 1566;
					_enID[ 2 ] = 1567;
					_enID[ 3 ] = 1568;
					_enID[ 4 ] = 1569;
					break;
				case 145:
					_enID[ 0 ] = 1570;
					_enID[ 1 ] = 1571;
					_enID[ 2 ] = 1572;
					_enID[ 3 ] = 1573;
					_enID[ 4 ] = 1574;
					break;
				case 146:
					_enID[ 0 ] = 1575;
					_enID[ 1 ] = 1576;
					_enID[ 2 ] = 1577;
					_enID[ 3 ] = 1578;
					_enID[ 4 ] = 1579;
					break;
				case 147:
					_enID[ 0 ] = 1580;
					_enID[ 1 ] = 1581;
					_enID[ 2 ] = 1582;
					_enID[ 3 ] = 1583;
					_enID[ 4 ] = 1584;
					break;
				case 148:
					_enID[ 0 ] = 1585;
					_enID[ 1 ] = 1586;
					_enID[ 2 ] = 1587;
					_enID[ 3 ] = 1588;
					_enID[ 4 ] = 1589;
					break;
				case 149:
					_enID[ 0 ] = 1590;
					_enID[ 1 ] = 1591;
					_enID[ 2 ] = 1592;
					_enID[ 3 ] = 1593;
					_enID[ 4 ] = 1594;
					break;
				case 150:
					_enID[ 0 ] = 1595;
					_enID[ 1 ] = 1596;
					_enID[ 2 ] = 1597;
					_enID[ 3 ] = 1598;
					_enID[ 4 ] = 1599;
					break;
				case 151:
					_enID[ 0 ] = 1600;
					_enID[ 1 ] = 1601;
					_enID[ 2 ] = 1602;
					_enID[ 3 ] = 1603;
					_enID[ 4 ] = 1604;
					break;
				case 152:
					_enID[ 0 ] = 1605;
					_enID[ 1 ] = 1606;
					_enID[ 2 ] = 1607;
					_enID[ 3 ] = 1608;
					_enID[ 4 ] = 1609;
					break;
				case 153:
					_enID[ 0 ] = 1610;
					_enID[ 1 ] = 1611;
					_enID[ 2 ] = 1612;
					_enID[ 3 ] = 1613;
					_enID[ 4 ] = 1614;
					break;
				case 154:
					_enID[ 0 ] = 1615;
					_enID[ 1 ] = 1616;
					_enID[ 2 ] = 1617;
					_enID[ 3 ] = 1618;
					_enID[ 4 ] = 1619;
					break;
				case 155:
					_enID[ 0 ] = 1620;
					_enID[ 1 ] = 1621;
					_enID[ 2 ] = 1622;
					_enID[ 3 ] = 1623;
					_enID[ 4 ] = 1624;
					break;
				case 156:
					_enID[ 0 ] = 1625;
					_enID[ 1 ] = 1626;
					_enID[ 2 ] = 1627;
					_enID[ 3 ] = 1628;
					_enID[ 4 ] = 1629;
					break;
				case 157:
					_enID[ 0 ] = 1630;
					_enID[ 1 ] = 1631;
					_enID[ 2 ] = 1632;
					_enID[ 3 ] = 1633;
					_enID[ 4 ] = 1634;
					break;
				case 158:
					_enID[ 0 ] = 1635;
					_enID[ 1 ] = 1636;
					_enID[ 2 ] = 1637;
					_enID[ 3 ] = 1638;
					_enID[ 4 ] = 1639;
					break;
				case 159:
					_enID[ 0 ] = 1640;
					_enID[ 1 ] = 1641;
					_enID[ 2 ] = 1642;
					_enID[ 3 ] = 1643;
					_enID[ 4 ] = 1644;
					break;
				case 160:
					_enID[ 0 ] = 1645;
					_enID[ 1 ] = 1646;
					_enID[ 2 ] = 1647;
					_enID[ 3 ] = 1648;
					_enID[ 4 ] = 1649;
					break;
				}
				// Flags 81 to 85 are cleared first, so a slot left 0 here keeps no enemy id from
				// an earlier run.
				gameDatas.Instance.userData.GameData.avgFlags[ 81 ] = 0;
				gameDatas.Instance.userData.GameData.avgFlags[ 82 ] = 0;
				gameDatas.Instance.userData.GameData.avgFlags[ 83 ] = 0;
				gameDatas.Instance.userData.GameData.avgFlags[ 84 ] = 0;
				gameDatas.Instance.userData.GameData.avgFlags[ 85 ] = 0;
				// _Step ends as 1 plus the number of nonzero slots among the last four, and flag
				// 80 stores it as the battle count. That gives 5 for quests 132 to 160, 4 for
				// quest 131, and 1 for an unmatched quest, even though flag 81 stays 0 in that
				// case.
				if( _enID[ 0 ] != 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags[ 81 ] = _enID[ 0 ];
					_Step = 1;
				}
				if( _enID[ 1 ] != 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags[ 82 ] = _enID[ 1 ];
					_Step++;
				}
				if( _enID[ 2 ] != 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags[ 83 ] = _enID[ 2 ];
					_Step++;
				}
				if( _enID[ 3 ] != 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags[ 84 ] = _enID[ 3 ];
					_Step++;
				}
				if( _enID[ 4 ] != 0 ) {
					gameDatas.Instance.userData.GameData.avgFlags[ 85 ] = _enID[ 4 ];
					_Step++;
				}
				gameDatas.Instance.userData.GameData.avgFlags[ 80 ] = _Step;
				// Flag 70 is the round counter that medalBattleControl advances, so this method
				// must run before the first medalBattleControl.
				gameDatas.Instance.userData.GameData.avgFlags[ 70 ] = 0;
			}
			break;
		case EventType.Post:
			{
			}
			break;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// メダルバトルのループ管理
	/// </summary>
	public int medalBattleControl() {

		switch(m_type)
		{
		case EventType.Pre:
			{
				// Each Pre call runs one battle while counter flag 70 is below the count in flag
				// 80, and otherwise goes to "clear"; both branches return 1. For quest 131 (flag
				// 80 = 4), four calls fight the enemies in flags 81 to 84 and the fifth call goes
				// to clear.
				if( gameDatas.Instance.userData.GameData.avgFlags[70] < gameDatas.Instance.userData.GameData.avgFlags[80]) {
					gameDatas.Instance.userData.GameData.avgFlags[70]++;
					gameDatas.Instance.userData.GameData.battleInfo.Clear();
					gameDatas.Instance.userData.GameData.avgFlags[73] = 1;
					int _Step = gameDatas.Instance.userData.GameData.avgFlags[70];
					int _Terrain = 0;
					// Flag 70 was just incremented, so _Step is at least 1 and 80 + _Step
					// addresses flags 81 to 85 from medalBTinit. Terrain 10 is used for the first
					// two rounds and 11 from the third on, so the starting value 0 is never
					// passed.
					int _Enid = gameDatas.Instance.userData.GameData.avgFlags[80 + _Step];
					if( _Step == 1 ) _Terrain = 10;
					if( _Step == 2 ) _Terrain = 10;
					if( _Step >= 3 ) _Terrain = 11;
					gameDatas.Instance.userData.GameData.battleInfo.StartBattle( _Terrain , _Enid ,-1);
					SetGoNode("battle");
					return 1;
				}
				SetGoNode("clear");
				return 1;
			}
		case EventType.Post:
			{
			}
			break;
		default:
			break;
		}
		return 0;
	}
	/// <summary>
	/// 難易度選択に応じてゲームオーバーの処理を分岐させる
	/// </summary>
	public int skipLoseSaver() {
		switch(m_type)
		{
		case EventType.Pre:
			{
				// Difficulty 4 and above sends the flow to "gameover" and returns 1; lower
				// difficulties choose no target and return 0.
				if (gameDatas.Instance.userData.GameData.difficulty >= 4) {
					SetGoNode("gameover");
					return 1;
				}
				return 0;
			}
			
		case EventType.Post:
			{
				return 0;
			}
			
		default:
			return 0;
		}
	}
	public int SetClearQuestNoReward()
	{
		switch (m_type) {
		case EventType.Pre:
			return 0;

		case EventType.Post:
			{
				// Runs in Post, whereas SetClearQuest works in Pre. It clears the same quest
				// fields and flags 70, 75 and 67, resets the dungeon save data and reserved items,
				// and goes to town. It grants no exp, gold or score, skips ClearQuest and the item
				// loop, and leaves flags 68, 98 and 99 as they are.
				gameDatas.Instance.userData.GameData.questIndex = -1;
				gameDatas.Instance.userData.GameData.quests = new QuestDataSet ();
				gameDatas.Instance.userData.GameData.avgFlags [70] = 0;
				gameDatas.Instance.userData.GameData.avgFlags [75] = 0;
				gameDatas.Instance.userData.GameData.avgFlags [67] = 0;
				gameDatas.Instance.userData.dungeonSaveLoad = new DungeonSaveLoad ();
				gameDatas.Instance.userData.reserveUserItem.Clear ();
				GoTown ();
			}
			return 0;
		}
		return 0;
	}
	public int SetSaveSubName()
	{
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			// Flag 78 picks the label and flag 79 refines the values 5 and 6. The default case
			// covers 0, negative numbers and anything above 7.
			switch (gameDatas.Instance.userData.GameData.avgFlags [78]) {
			default:
				gameDatas.Instance.rootManagerSave.SaveSubName = "Prologue";
				break;
			case 1:
				gameDatas.Instance.rootManagerSave.SaveSubName = "Adventure's Outset";
				break;
			case 2:
				gameDatas.Instance.rootManagerSave.SaveSubName = "Fragments";
				break;
			case 3:
				gameDatas.Instance.rootManagerSave.SaveSubName = "Lurking Shadows";
				break;
			case 4:
				gameDatas.Instance.rootManagerSave.SaveSubName = "The Spiral of Destiny";
				break;
			case 5:
				if ( gameDatas.Instance.userData.GameData.avgFlags[79] == 2 ) {
					gameDatas.Instance.rootManagerSave.SaveSubName = "In Search of Light";
				} else {
					gameDatas.Instance.rootManagerSave.SaveSubName = "A Song of Hope";
				}
				break;
			case 6:
				// The checks run in order: flag 79 of 4 or more wins first, then exactly 2. Every
				// other value, including 3, falls to the last label.
				if (gameDatas.Instance.userData.GameData.avgFlags [79] >= 4) {
					gameDatas.Instance.rootManagerSave.SaveSubName = "Day After";
				} else if (gameDatas.Instance.userData.GameData.avgFlags [79] == 2) {
					gameDatas.Instance.rootManagerSave.SaveSubName = "Treasures Lost and Found";
				} else {
					gameDatas.Instance.rootManagerSave.SaveSubName = "The Guardian of Paradise";
				}
				break;
			case 7:
				gameDatas.Instance.rootManagerSave.SaveSubName = "Free Mode";
				break;
			}
			return 0;
		}
		return 0;
	}
	public int SetSaveSubName2()
	{
		switch (m_type) {
		case EventType.Pre:
			return 0;
		case EventType.Post:
			// Takes the label from the node's first option. quests is set to null rather than to a
			// new QuestDataSet, so quests must be assigned again before handlers that read
			// quests.id run, such as setFreeTitle, SetSubName or medalBTinit.
			gameDatas.Instance.rootManagerSave.SaveSubName = m_node.options[0];
			gameDatas.Instance.userData.GameData.questIndex = -1;
			gameDatas.Instance.userData.GameData.quests = null;
			return 0;
		}
		return 0;
	}
	public int SetSubName(){
		switch (m_type) {
		case EventType.Pre:
			{
				// Only six quest ids set a label; for any other id SaveSubName keeps its previous
				// value. These six strings match the ones setFreeTitle uses for the same ids.
				switch (gameDatas.Instance.userData.GameData.quests.id) {
				case 47:
					gameDatas.Instance.rootManagerSave.SaveSubName = "Records of Ancient Calamity";
					break;
				case 48:
					gameDatas.Instance.rootManagerSave.SaveSubName = "Kingdom of Ruin";
					break;
				case 56:
					gameDatas.Instance.rootManagerSave.SaveSubName = "Beyond Space, Beyond Time";
					break;
				case 59:
					gameDatas.Instance.rootManagerSave.SaveSubName = "The Final Verse";
					break;
				case 60:
					gameDatas.Instance.rootManagerSave.SaveSubName = "Weapons of Mayhem";
					break;
				case 61:
					gameDatas.Instance.rootManagerSave.SaveSubName = "Slumbring Will of the Drifting Castle";
					break;
				}
			}
			return 0;
		case EventType.Post:
			return 0;
		}
		return 0;
	}
	/// <summary>
	/// アヴァロン試練のイベントスキップ関数
	/// </summary>
	public int skipTrialEvent(){
		switch (m_type) {
		case EventType.Pre:
			{
				// Flag 71 equal to 2 sends the flow to "next" and returns 1; any other value, and
				// the Post phase, return 0.
				if ( gameDatas.Instance.userData.GameData.avgFlags [71] == 2 ) {
					SetGoNode ("next");
					return 1;
				}
				return 0;
			}
		case EventType.Post:
			{
				break;
			}
		default:
			return 0;
		}
		return 0;
	}
	public int CreateItemOnAvgMagicStone1onNode()
	{
		switch (m_type) {
		case EventType.Pre:
			{
				// Pre adds one of each of ten named items, using a new ItemSetting for each call;
				// Post adds nothing. The method returns -1 in every phase.
				new ItemSetting ().CreateInBox (1, "Giant Magic Stone");
				new ItemSetting ().CreateInBox (1, "Wicked Magic Stone");
				new ItemSetting ().CreateInBox (1, "Wisdom Magic Stone");
				new ItemSetting ().CreateInBox (1, "Sharp Magic Stone");
				new ItemSetting ().CreateInBox (1, "Clarity Magic Stone");
				new ItemSetting ().CreateInBox (1, "Fool's Magic Stone");
				new ItemSetting ().CreateInBox (1, "Spirit Magic Stone");
				new ItemSetting ().CreateInBox (1, "Heavenly Magic Stone");
				new ItemSetting ().CreateInBox (1, "Ultra Magic Stone");
				new ItemSetting ().CreateInBox (1, "Soul Magic Stone");
			}
			break;
		case EventType.Post:
			{

			}
			break;
		}
		return -1;
	}
	/// <summary>
	/// ダンジョン以外から入った際にターン等の初期化
	/// </summary>
	public int skipFirstEvent() {
		switch(m_type)
		{
		case EventType.Pre:
			{
				gameDatas.Instance.avgDataUser.indexNum = 0;
				int _diff = gameDatas.Instance.userData.GameData.difficulty;
				int _diff2 = gameDatas.Instance.userData.GameData.difficulty2;
				// difficulty is used to cap difficulty2. It is set to 0 at difficulty 1 or below,
				// and capped at 2, 4, 6 and 9 for difficulty 2, 3, 4 and 5. The checks use the
				// values read before any change, and difficulty above 5 leaves difficulty2 as it
				// is. Example: difficulty 3 with difficulty2 7 becomes 4.
				if ( _diff <= 1 ) {
					gameDatas.Instance.userData.GameData.difficulty2 = 0;
				}
				if ( _diff == 2 && _diff2 > 2 ) {
					gameDatas.Instance.userData.GameData.difficulty2 = 2;
				}
				if ( _diff == 3 && _diff2 > 4 ) {
					gameDatas.Instance.userData.GameData.difficulty2 = 4;
				}
				if ( _diff == 4 && _diff2 > 6 ) {
					gameDatas.Instance.userData.GameData.difficulty2 = 6;
				}
				if ( _diff == 5 && _diff2 > 9 ) {
					gameDatas.Instance.userData.GameData.difficulty2 = 9;
				}
				// Flag 75 gets the quest's level adder, the party is healed and the floor is set
				// to 0 before the branch, so both paths below get all three.
				gameDatas.Instance.userData.GameData.avgFlags[ 75 ] = checkQuestTypeMonsterLevelAdder ();
				hpmpFullOnNode();
				gameDatas.Instance.userData.GameData.SetFloorNo( 0 );
				// Flag 70 counts entries since it was last cleared. At 1 or more, the handler
				// jumps to "dungeon" without saving and returns 1. At 0 (after SetClearQuest,
				// SetClearQuestNoReward or medalBTinit cleared it), it saves with index 109,
				// clears flag 68 and returns 0. Either way flag 70 grows by one.
				if ( gameDatas.Instance.userData.GameData.avgFlags[70] >= 1 ) {
					SetGoNode( "dungeon" );
					gameDatas.Instance.userData.GameData.avgFlags[70]++;
					return 1;
				}
				gameDatas.Instance.saveUserDatasCall(109);
				gameDatas.Instance.userData.GameData.avgFlags [70]++;
				gameDatas.Instance.userData.GameData.avgFlags [68] = 0;
				break;
			}
		case EventType.Post:
			{
				break;
			}
		default:
			return 0;
		}
		return 0;
	}
	public int checkQuestTypeMonsterLevelAdder ()
	{
		// The tested quest ids are all different, so at most one branch matches, and unlisted ids
		// give 0. Values run from -8 to 12; quest 64 gives -8. Reads quests.id, so quests must not
		// be null.
		int _re = 0;
		int _quest = gameDatas.Instance.userData.GameData.quests.id;
		if(_quest == 33){
			_re = 10;
		}
		if(_quest == 36){
			_re = 10;
		}
		if(_quest == 41){
			_re = 5;
		}
		if(_quest == 34){
			_re = 12;
		}
		if(_quest == 43){
			_re = 5;
		}
		if(_quest == 54){
			_re = 12;
		}
		if(_quest == 60){
			_re = -5;
		}
		if(_quest == 61){
			_re = -5;
		}
		if(_quest == 64){
			_re = -8;
		}
		if(_quest == 68){
			_re = 12;
		}
		if(_quest == 69){
			_re = -5;
		}
		return _re;
	}
	public int setFreeTitle()
	{
		switch(m_type){
		case EventType.Pre:
			int _quest = gameDatas.Instance.userData.GameData.quests.id;
			// "Side Quest" stays as the label for any id without a case. The chosen title is
			// written to SaveSubName in Pre only.
			string _title = "Side Quest";
			switch (_quest) {
			case 11:
				_title = "Rescue the Rookie";
				break;
			case 12:
				_title = "Prowling Permit Test";
				break;
			case 13:
				_title = "The Siege of Carnas";
				break;
			case 14:
				_title = "Where No Prowler Has Gone Before";
				break;
			case 15:
				_title = "Rainbow Truffle Hustle";
				break;
			case 16:
				_title = "Operation Panther";
				break;
			case 17:
				_title = "A Stage to Stand On";
				break;
			case 18:
				_title = "Beers, Bets, and Beasts";
				break;
			case 19:
				_title = "A Logistical Problem";
				break;
			case 20:
				_title = "To be a Lady";
				break;
			case 21:
				_title = "Stray Felinkos";
				break;
			case 22:
				_title = "Away from Prying Eyes";
				break;
			case 23:
				_title = "Sentience and Dragons";
				break;
			case 24:
				_title = "The Ever-Diligent Leuxfay";
				break;
			case 25:
				_title = "The Iron Seal";
				break;
			case 26:
				_title = "Science Rules!";
				break;
			case 27:
				_title = "It's For Your Safety, Archprelate";
				break;
			case 28:
				_title = "In Love and War";
				break;
			case 29:
				_title = "Victim of Circumstance";
				break;
			case 30:
				_title = "Grave Danger";
				break;
			case 31:
				_title = "Jog my Memory, Please!";
				break;
			case 32:
				_title = "Find Me if You Can";
				break;
			case 33:
				_title = "Beckoning of the Winds";
				break;
			case 34:
				_title = "Shady Dealings";
				break;
			case 35:
				_title = "What Magii do in the Shadows";
				break;
			case 36:
				_title = "Bad Blood Bane";
				break;
			case 37:
				_title = "Phantoms of the Past";
				break;
			case 38:
				_title = "An Ambition Too Far";
				break;
			case 39:
				_title = "Excelsior Prime Time";
				break;
			case 40:
				_title = "Saving the Songstress";
				break;
			case 41:
				_title = "In the Acolytes' Shadow";
				break;
			case 42:
				_title = "The Essence of Life and Science";
				break;
			case 43:
				_title = "Jellyfishy";
				break;
			case 44:
				_title = "Civilization's Vortex";
				break;
			case 45:
				_title = "The Pantacle Insurrection";
				break;
			case 46:
				_title = "Mauser's Blitzkrieg";
				break;
			case 47:
				_title = "Records of Ancient Calamity";
				break;
			case 48:
				_title = "Kingdom of Ruin";
				break;
			case 49:
				_title = "The Forbidden Factory";
				break;
			case 50:
				_title = "Time's Sovereign Ruler";
				break;
			case 51:
				_title = "I, Spy";
				break;
			case 52:
				_title = "Path of Flames and Fury";
				break;
			case 53:
				_title = "Laying the Cursed Sword to Rest";
				break;
			case 54:
				_title = "Gates of Judgment";
				break;
			case 55:
				_title = "A Single Letter";
				break;
			case 56:
				_title = "Beyond Space, Beyond Time";
				break;
			case 57:
				_title = "A Sey'Chloa's Duty";
				break;
			case 58:
				_title = "Harmony and Rivalry";
				break;
			case 59:
				_title = "The Final Verse";
				break;
			case 60:
				_title = "Weapons of Mayhem";
				break;
			case 61:
				_title = "Slumbring Will of the Drifting Castle";
				break;
			case 62:
				_title = "Echidna's Greatest Secret";
				break;
			case 63:
				_title = "The Brilliant Blade of Celestial Justice";
				break;
			case 64:
				_title = "The Colour Out of Space";
				break;
			case 65:
				_title = "A Servant Longs for the Surface";
				break;
			case 66:
				_title = "Attempting the Impossible";
				break;
			case 67:
				_title = "To Protect and Prioritize";
				break;
			case 68:
				_title = "War in the Depths";
				break;
			case 69:
				_title = "Nemesis";
				break;
			case 70:
				_title = "The Break of Dawn";
				break;
			case 71:
				_title = "Origin";
				break;
			case 72:
				_title = "Wistful Memories";
				break;
			case 73:
				_title = "Picnic Day";
				break;
			case 74:
				_title = "Turning the Gears of Fate ";
				break;
			case 75:
				_title = "United in Love";
				break;
			case 76:
				_title = "My Servant Belongs to Me";
				break;
			case 77:
				_title = "I Belong to You";
				break;
			case 78:
				_title = "Onward, to a New Adventure";
				break;
			case 79:
				_title = "The Precocious Felinko";
				break;
			case 80:
				_title = "Berrian's Master Plan";
				break;
			case 81:
				_title = "The Promise of Tomorrow";
				break;
			case 82:
				_title = "A Boundless World";
				break;
			case 83:
				_title = "A Perch to Roost on";
				break;
			case 84:
				_title = "An Angel in the Night Sky";
				break;
			case 85:
				_title = "Each Light, A Life";
				break;
			case 86:
				_title = "Spread One's Wings";
				break;
			case 87:
				_title = "A Formal Introduction";
				break;
			case 88:
				_title = "Cheers, To a Bright Future";
				break;
			case 89:
				_title = "Unto Dawn";
				break;
			case 90:
				_title = "Admin in Love";
				break;
			case 91:
				_title = "Splitting the Night Sky";
				break;
			case 92:
				_title = "Child of Destiny";
				break;
			case 93:
				_title = "The Fruits of Peace";
				break;
			case 94:
				_title = "Scientific Passion";
				break;
			case 95:
				_title = "My Favorite Subject: You";
				break;
			case 96:
				_title = "A Master's Contract";
				break;
			case 97:
				_title = "Forever by Your Side";
				break;
			case 98:
				_title = "Break the Shackles";
				break;
			case 99:
				_title = "The Knight and her Princess";
				break;
			case 100:
				_title = "Basking in the Starlight";
				break;
			case 101:
				_title = "Definitely Not a Date";
				break;
			case 102:
				_title = "What a Girl Can Do";
				break;
			case 103:
				_title = "Impulses, Catgirls, and Impulsive Catgirls";
				break;
			case 104:
				_title = "Mixed Bathing";
				break;
			case 105:
				_title = "Between Chronos, Yozakura, and I";
				break;
			case 106:
				_title = "Fragments' Ace!";
				break;
			case 107:
				_title = "Investigate the Mining Area";
				break;
			case 108:
				_title = "Investigate the Cavern Area";
				break;
			case 109:
				_title = "Investigate the Silent Temple";
				break;
			case 110:
				_title = "Investigate the Metronia Suburbs";
				break;
			case 111:
				_title = "Investigate the Fangtooth Dominion";
				break;
			case 112:
				_title = "Investigate the Faded Mystical Ruins";
				break;
			case 113:
				_title = "Investigate the Derelict Ruins";
				break;
			case 114:
				_title = "Investigate Vermilion Noire";
				break;
			case 115:
				_title = "Investigate the Underground Aqueducts";
				break;
			case 116:
				_title = "Investigate the Libre Epitaph";
				break;
			case 117:
				_title = "Investigate the Tribulation Chamber";
				break;
			case 118:
				_title = "Investigate Arcadius";
				break;
			case 119:
				_title = "Investigate the Blastrona Weapons Plant";
				break;
			case 120:
				_title = "Investigate Castle Gargouille";
				break;
			case 121:
				_title = "Investigate the Subterranean Kingdom";
				break;
			case 122:
				_title = "Investigate the Dimensional Cloister";
				break;
			case 123:
				_title = "Investigate the Illusory Metronia";
				break;
			case 124:
				_title = "Investigate Pandora";
				break;
			case 125:
				_title = "Investigate the Palace";
				break;
			case 126:
				_title = "Investigate Eden's Sanctum";
				break;
			case 127:
				_title = "Investigate the Forest of Foxes";
				break;
			case 128:
				_title = "New Game+";
				break;
			case 129:
				_title = "Debug Mode";
				break;
			case 130:
				_title = "Change Difficulty";
				break;
			case 131:
				_title = "Copper Trial I";
				break;
			case 132:
				_title = "Copper Trial II";
				break;
			case 133:
				_title = "Copper Trial III";
				break;
			case 134:
				_title = "Copper Trial IV";
				break;
			case 135:
				_title = "Copper Trial V";
				break;
			case 136:
				_title = "Bronze Trial I";
				break;
			case 137:
				_title = "Bronze Trial II";
				break;
			case 138:
				_title = "Bronze Trial III";
				break;
			case 139:
				_title = "Bronze Trial IV";
				break;
			case 140:
				_title = "Bronze Trial V";
				break;
			case 141:
				_title = "Silver Trial I";
				break;
			case 142:
				_title = "Silver Trial II";
				break;
			case 143:
				_title = "Silver Trial III";
				break;
			case 144:
				_title = "Silver Trial IV";
				break;
			case 145:
				_title = "Silver Trial V";
				break;
			case 146:
				_title = "Gold Trial I";
				break;
			case 147:
				_title = "Gold Trial II";
				break;
			case 148:
				_title = "Gold Trial III";
				break;
			case 149:
				_title = "Gold Trial IV";
				break;
			case 150:
				_title = "Gold Trial V";
				break;
			case 151:
				_title = "Crimson Trial I";
				break;
			case 152:
				_title = "Crimson Trial II";
				break;
			case 153:
				_title = "Crimson Trial III";
				break;
			case 154:
				_title = "Crimson Trial IV";
				break;
			case 155:
				_title = "Crimson Trial V";
				break;
			case 156:
				_title = "Onyx Trial I";
				break;
			case 157:
				_title = "Onyx Trial II";
				break;
			case 158:
				_title = "Onyx Trial III";
				break;
			case 159:
				_title = "Onyx Trial IV";
				break;
			case 160:
				_title = "Onyx Trial V";
				break;
			}
			gameDatas.Instance.rootManagerSave.SaveSubName = _title;
			break;
		case EventType.Post:
			break;
		}
		return 0;
	}
	/// <summary>
	/// ボス戦に飛ばす場合に使用するフラグ操作
	/// </summary>
	public int skipBossEvent() {
		switch(m_type)
		{
		case EventType.Pre:
			{
				// Needs both flag 67 at 1 or more and a saved record for this node id. Flag 67 is
				// cleared only when the flow is sent to "win", so a set flag survives a visit to a
				// node without a record.
				if (gameDatas.Instance.userData.GameData.avgFlags [67] >= 1) {
					if (m_savenode.isNodes.Find (a => {
						return a.id == m_node.id;
					}) != null) {
						SetGoNode ("win");
						gameDatas.Instance.userData.GameData.avgFlags [67] = 0;
						return 1;
					}
				}
				return 0;
			}
		case EventType.Post:
			{
				return 0;
			}
		default:
			return 0;
		}

	}

	public int skipDungeonEvent() {
		switch(m_type)
		{

		case EventType.Pre:
			{
				// Uses the same condition that zeroes the payout multiplier in SetClearQuest:
				// debug level 2 or flag 20 equal to 1. When the node also has a saved record, the
				// flow jumps to "boss".
				if ( gameDatas.Instance.userData.debugLevel == 2 || gameDatas.Instance.userData.GameData.avgFlags [20] == 1) {
					if (m_savenode.isNodes.Find (a => {
						return a.id == m_node.id;
					}) != null) {
						SetGoNode ("boss");
						return 1;
					}
				}
				return 0;
			}
		case EventType.Post:
			{
				return 0;
			}
		default:
			return 0;
		}
	}

	public int skipTownEvent() {
		switch(m_type)
		{
		case EventType.Pre:
			{
				// Shares skipDungeonEvent's condition but jumps to "next" instead.
				if (gameDatas.Instance.userData.debugLevel == 2 || gameDatas.Instance.userData.GameData.avgFlags [20] == 1) {

					if (m_savenode.isNodes.Find (a => {
						return a.id == m_node.id;
					}) != null) {
						SetGoNode ("next");

						return 1;
					}
				}
				return 0;
			}
		case EventType.Post:
			{
				return 0;
			}
		default:
			return 0;
		}
	}

	public int skipSecondlyEvent() {

		switch(m_type)
		{
		case EventType.Pre:
			{
				// Either flag 16 or flag 17 at 1 or more, together with a saved record for this
				// node id, sends the flow to "next"; neither flag is changed.
				if (gameDatas.Instance.userData.GameData.avgFlags [16] >= 1 || gameDatas.Instance.userData.GameData.avgFlags [17] >= 1) {

					if (m_savenode.isNodes.Find (a => {
						return a.id == m_node.id;
					}) != null) {

						SetGoNode ("next");
						return 1;
					}
				}
				return 0;
			}
		case EventType.Post:
			{
				return 0;
			}
		default:
			return 0;
		}
	}


	/// <summary>
	/// HPMP全回復
	/// </summary>
	public int hpmpFullOnNode () {
		var _god = gameDatas.Instance.userData.PlayerPartyData;
		for (int i = 0; i < _god.member.Count; i++) {
			// Party member slots hold indices into CharaData, and -1 marks an empty slot that is
			// skipped. SetAllStatus runs first, so hp, mp and sp are filled to the max values it
			// leaves in place.
			if ( _god.member [i] != -1 ) {
				var _gcd = gameDatas.Instance.userData.CharaData [ _god.member [i] ];
				_gcd.SetAllStatus ();
				_gcd.status.hp.SetNow ( _gcd.status.hp.max );
				_gcd.status.mp.SetNow ( _gcd.status.mp.max );
				_gcd.sp.SetNow ( _gcd.sp.max );
			}
		}
		return -1;
	}



	public void GoTown (){
		// Runs the town reset, ItemPanelHandler.fixCuisineInv, a full heal, the limit-break clear
		// and then the guild point recalculation, in that order. SetClearQuest calls this only
		// after adding its gold and score.
		gameDatas.Instance.userData.PlayerPartyData.GoTownReset ();
		ItemPanelHandler.fixCuisineInv ();
		hpmpFullOnNode ();
		gameDatas.Instance.userData.PlayerPartyData.ClearLimitBreak ();
		guildPointCulc ();
	}
	/// <summary>
	/// ギルドポイント計算
	/// </summary>
	public void guildPointCulc(){
		int _GP = 0;
		int _score = gameDatas.Instance.userData.GameData.score;
		int _cost = gameDatas.Instance.userData.GuildData.costGP;
		// Guild points are the integer part of the square root of score / 10, minus costGP. Score
		// 1000 and cost 3 give sqrt(100) = 10, so 7. The value is recomputed from scratch on each
		// call, not added to, and it goes negative when costGP is larger.
		_GP = (int)Mathf.Sqrt ( _score / 10f ) - _cost ;
		gameDatas.Instance.userData.GuildData.guildPoint = _GP;
	}
	/// <summary>
	/// デバッグレベルを1（メニュー不可能）にする
	/// </summary>
	public int setDebugFlag1 () {
		// The debug setters ignore m_type, so the level is set in both Pre and Post. Level 1
		// enables the counter-driven branching in eventFire.
		gameDatas.Instance.userData.debugLevel = 1 ;
		return -1;
	}

	/// <summary>
	/// デバッグレベルを3にする
	/// </summary>
	public int setDebugFlag3 () {
		gameDatas.Instance.userData.debugLevel = 3 ;
		return -1;
	}
	/// <summary>
	/// デバッグレベルを4（セーブのみ）にする
	/// </summary>
	public int setDebugFlag4 () {
		gameDatas.Instance.userData.debugLevel = 4 ;
		return -1;
	}

	public int saveUserDatasCall() {
		switch (m_type) {
		case EventType.Pre:
			// The first node option must be integer text; otherwise int.Parse throws before
			// anything is saved.
			int _ScenarioIndex = int.Parse (m_node.options [0]);
			gameDatas.Instance.saveUserDatasCall ( _ScenarioIndex );
			break;
		case EventType.Post:
			break;
		}
		return 0;
	}
	public int saveUserDatasCall2() {
		switch (m_type) {
		case EventType.Pre:
			{
				// Works like saveUserDatasCall but first sets SaveSubName to a fixed label. The
				// label therefore changes even if parsing the option throws afterwards.
				string _titleName = "開幕";
				gameDatas.Instance.rootManagerSave.SaveSubName = _titleName;
				int _ScenarioIndex = int.Parse (m_node.options [0]);

				gameDatas.Instance.saveUserDatasCall (_ScenarioIndex);
			}
			break;
		case EventType.Post:
			break;
		}
		return 0;
	}



}
