/*
 * Decides, for a numeric quest id, whether that quest's conditions hold, using the shared save
 * state in gameDatas.Instance: avgFlags entries, scene-log checks through
 * avgDataUser.GetSceneLogCheck, the difficulty value and per-quest clear counters. GetConditions
 * reads all of these on every call and picks a rule in one large switch. It then applies three
 * overrides in a fixed order, and the last of them can force the result to true.
 * checkQuestClearCount supplies the clear counts that link later quests to earlier ones.
 * ErrorCheck separately checks whether a selected quest may be accepted, and
 * SetClearQuestNoRewardOnQC clears the active quest state, which the constructor runs when the
 * current quest id is 44 and avgFlags[77] is 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Conditions
{
	/// <summary>
	/// Its methods read and write gameDatas.Instance rather than the stored fields, so results
	/// change whenever that shared save data changes.
	/// </summary>
	internal class QuestConditions
	{
		/// <summary>
		/// Stores both arguments, then reads the current quest id and avgFlags[77] from
		/// gameDatas.Instance rather than from i. Creating an instance can therefore change save
		/// data, because the matching case calls SetClearQuestNoRewardOnQC before the constructor
		/// returns.
		/// </summary>
		public QuestConditions(gameDatas i, List<QuestDataSet> q)
		{
			this.gd = i;
			this.qd = q;
			int id = gameDatas.Instance.userData.GameData.quests.id;
			int progress = gameDatas.Instance.userData.GameData.avgFlags[77];

			// Both values must match; for example, quest id 44 with avgFlags[77] at 1 leaves the
			// save untouched.
			if (id == 44 && progress == 0)
			{
				this.SetClearQuestNoRewardOnQC();
			}
		}

		/// <summary>
		/// Returns whether the conditions for quest id hold. Nothing is cached: each call
		/// recomputes everything from the save data as it stands at that moment. Ids with no case,
		/// below 11 or above 180, start false and stay false, because the only override that sets
		/// true covers 11 to 160.
		/// </summary>
		public bool GetConditions(int id)
		{
			bool result = false;
			// Clear counts for 107–127 and 131–160 are fetched before the switch, whether or not
			// the chosen case uses them. A quest with no counter entry yields -1, so each '>= 1'
			// test below is false for a missing entry as well as for a stored count below 1.
			int clearCount107 = this.checkQuestClearCount(107);
			int clearCount108 = this.checkQuestClearCount(108);
			int clearCount109 = this.checkQuestClearCount(109);
			int clearCount110 = this.checkQuestClearCount(110);
			int clearCount111 = this.checkQuestClearCount(111);
			int clearCount112 = this.checkQuestClearCount(112);
			int clearCount113 = this.checkQuestClearCount(113);
			int clearCount114 = this.checkQuestClearCount(114);
			int clearCount115 = this.checkQuestClearCount(115);
			int clearCount116 = this.checkQuestClearCount(116);
			int clearCount117 = this.checkQuestClearCount(117);
			int clearCount118 = this.checkQuestClearCount(118);
			int clearCount119 = this.checkQuestClearCount(119);
			int clearCount120 = this.checkQuestClearCount(120);
			int clearCount121 = this.checkQuestClearCount(121);
			int clearCount122 = this.checkQuestClearCount(122);
			int clearCount123 = this.checkQuestClearCount(123);
			int clearCount124 = this.checkQuestClearCount(124);
			int clearCount125 = this.checkQuestClearCount(125);
			int clearCount126 = this.checkQuestClearCount(126);
			int clearCount127 = this.checkQuestClearCount(127);
			int clearCount131 = this.checkQuestClearCount(131);
			int clearCount132 = this.checkQuestClearCount(132);
			int clearCount133 = this.checkQuestClearCount(133);
			int clearCount134 = this.checkQuestClearCount(134);
			int clearCount135 = this.checkQuestClearCount(135);
			int clearCount136 = this.checkQuestClearCount(136);
			int clearCount137 = this.checkQuestClearCount(137);
			int clearCount138 = this.checkQuestClearCount(138);
			int clearCount139 = this.checkQuestClearCount(139);
			int clearCount140 = this.checkQuestClearCount(140);
			int clearCount141 = this.checkQuestClearCount(141);
			int clearCount142 = this.checkQuestClearCount(142);
			int clearCount143 = this.checkQuestClearCount(143);
			int clearCount144 = this.checkQuestClearCount(144);
			int clearCount145 = this.checkQuestClearCount(145);
			int clearCount146 = this.checkQuestClearCount(146);
			int clearCount147 = this.checkQuestClearCount(147);
			int clearCount148 = this.checkQuestClearCount(148);
			int clearCount149 = this.checkQuestClearCount(149);
			int clearCount150 = this.checkQuestClearCount(150);
			int clearCount151 = this.checkQuestClearCount(151);
			int clearCount152 = this.checkQuestClearCount(152);
			int clearCount153 = this.checkQuestClearCount(153);
			int clearCount154 = this.checkQuestClearCount(154);
			int clearCount155 = this.checkQuestClearCount(155);
			int clearCount156 = this.checkQuestClearCount(156);
			int clearCount157 = this.checkQuestClearCount(157);
			int clearCount158 = this.checkQuestClearCount(158);
			int clearCount159 = this.checkQuestClearCount(159);
			int clearCount160 = this.checkQuestClearCount(160);
			// Compared with the thresholds 1, 3, 4 and 5 in cases 131–160.
			int difficulty = gameDatas.Instance.userData.GameData.difficulty;
			// Fixed at 1, so every 'difficulty < n && ignoreDifficulty != 1' test below is false
			// and difficulty never changes a result; any other value here turns those thresholds
			// on.
			int ignoreDifficulty = 1;
			int number_progress_status = -1;
			// avgFlags[77], [78] and [79] feed the progress, routes and episodes values, and the
			// -1 starting values are overwritten at once. Progress comes from the same flag the
			// constructor tests.
			number_progress_status = gameDatas.Instance.userData.GameData.avgFlags[77];
			int number_routes_status = -1;
			number_routes_status = gameDatas.Instance.userData.GameData.avgFlags[78];
			int number_episodes_status = -1;
			number_episodes_status = gameDatas.Instance.userData.GameData.avgFlags[79];
			int number_gamemode_status = 0;
			// Only the value 2 in avgFlags[71] sets game mode 1, which the second override after
			// the switch uses to block most ids.
			if (gameDatas.Instance.userData.GameData.avgFlags[71] == 2)
			{
				number_gamemode_status = 1;
			}
			// Starts from userData.debugLevel and may be replaced: it becomes 2 when avgFlags[20]
			// is 1, then 3 when avgFlags[66] is 1 or more. The 3 wins over the 2 because it is
			// assigned later.
			int number_debug_status = gameDatas.Instance.userData.debugLevel;
			if (gameDatas.Instance.userData.GameData.avgFlags[20] == 1)
			{
				number_debug_status = 2;
			}
			// avgFlags[66] drives two values: -1 sets iabd_q103106 for case 131, while 1 or more
			// raises number_debug_status to 3; the value 0 sets neither.
			int iabd_q103106 = 0;
			if (gameDatas.Instance.userData.GameData.avgFlags[66] == -1)
			{
				iabd_q103106 = 1;
			}
			if (gameDatas.Instance.userData.GameData.avgFlags[66] >= 1)
			{
				number_debug_status = 3;
			}
			// Most cases compare number_progress_status with one value or a closed range, then add
			// scene-log checks: one log that must be recorded and one that must not. Every case
			// assigns result, so the initial false survives only for ids without a case.
			switch (id)
			{
			// True until the scene log S_s001_04 is recorded, but never while routes status is 7.
			case 11:
				result = (!gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s001_04") && number_routes_status != 7);
				break;
			case 12:
				// Cases such as 12 to 14 are true at exactly one progress value, so each opens and
				// closes as progress advances by one step.
				result = (number_progress_status == 1);
				break;
			case 13:
				result = (number_progress_status == 2);
				break;
			case 14:
				result = (number_progress_status == 3);
				break;
			case 15:
				// A range test paired with a closing scene log: progress 4 without S_xa01_00 gives
				// true, and once that log is recorded the quest stops qualifying.
				result = (number_progress_status >= 3 && number_progress_status <= 5 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa01_00"));
				// Clears the result at progress 12. For windows such as 3–5, which do not contain
				// 12, the range test is already false at 12, so only windows that span 12 are
				// narrowed by this step.
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 16:
				result = (number_progress_status == 4);
				break;
			case 17:
				result = (number_progress_status >= 3 && number_progress_status <= 6 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb01_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 18:
				result = (number_progress_status >= 4 && number_progress_status <= 7 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_ze01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe01_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 19:
				// One of the few cases with no progress test: true from the point S_s104_06 is
				// recorded until S_s201_06 is recorded.
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s104_06") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s201_06"));
				break;
			case 20:
				result = (number_progress_status >= 6 && number_progress_status <= 10 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb01_02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb02_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 21:
				result = (number_progress_status >= 6 && number_progress_status <= 8 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc01_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 22:
				result = (number_progress_status == 6);
				break;
			case 23:
				result = (number_progress_status >= 7 && number_progress_status <= 10 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa01_01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa02_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 24:
				result = (number_progress_status >= 6 && number_progress_status <= 10 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd01_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 25:
				result = (number_progress_status == 7);
				break;
			case 26:
				result = (number_progress_status >= 7 && number_progress_status <= 10 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh01_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 27:
				result = (number_progress_status == 8);
				break;
			case 28:
				result = (number_progress_status >= 9 && number_progress_status <= 10 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe01_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe02_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 29:
				result = (number_progress_status >= 9 && number_progress_status <= 11 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj02_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 30:
				// Progress 9 or 10 only, and it closes once S_s301_07 is recorded. Case 31 does
				// the same with S_s302_05, which case 32 then requires.
				result = ((number_progress_status == 9 || number_progress_status == 10) && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s301_07"));
				break;
			case 31:
				result = ((number_progress_status == 9 || number_progress_status == 10) && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s302_05"));
				break;
			case 32:
				result = (number_progress_status >= 9 && number_progress_status <= 11 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb01") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s302_05") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb03_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 33:
				// Window 11–14 with 12 removed by the check below, so progress 11, 13 or 14
				// qualifies when H_zd01 is recorded and S_xd03_00 is not.
				result = (number_progress_status >= 11 && number_progress_status <= 14 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd03_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 34:
				result = (number_progress_status >= 13 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj02_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj03_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 35:
				result = (number_progress_status >= 11 && number_progress_status <= 15 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk01_03"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 36:
				result = (number_progress_status == 11);
				break;
			case 37:
				result = (number_progress_status >= 11 && number_progress_status <= 14 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa04_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 38:
				result = (number_progress_status >= 11 && number_progress_status <= 14 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc03_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 39:
				result = (number_progress_status >= 11 && number_progress_status <= 14 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi01_04"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 40:
				result = (number_progress_status == 12);
				break;
			case 41:
				result = (number_progress_status == 13);
				break;
			case 42:
				result = (number_progress_status >= 11 && number_progress_status <= 14 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zh01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh03_00"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 43:
				result = (number_progress_status == 14);
				break;
			case 44:
				result = (number_progress_status == 15);
				break;
			case 45:
				// Progress must be exactly 16. Any one of three scene logs is enough, or else
				// H_zj02 and S_xk02 recorded together.
				result = (number_progress_status == 16 && (gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za03") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd02") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_ze02") || (gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zj02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk02"))));
				break;
			case 46:
			{
				bool available;
				// At progress 16 the result depends on scene logs, at progress 25 it is true with
				// no log check, and every other progress value gives false.
				switch (number_progress_status)
				{
				case 16:
					available = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb03") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc02") || (gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zh02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi01_00")));
					break;
				default:
					if (number_progress_status != 25)
					{
						available = false;
					}
					else
					{
						available = true;
					}
					break;
				}
				result = available;
				break;
			}
			case 47:
				result = (number_progress_status == 17);
				break;
			case 48:
				result = (number_progress_status == 18);
				break;
			case 49:
				result = (number_progress_status == 19);
				break;
			case 50:
				result = (number_progress_status >= 19 && number_progress_status <= 20 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xg01") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zj02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xg02_00"));
				break;
			case 51:
				result = (number_progress_status >= 18 && number_progress_status <= 20 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk03_00"));
				break;
			case 52:
				result = (number_progress_status == 20);
				break;
			case 53:
				result = (number_progress_status >= 21 && number_progress_status <= 22 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_ze02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe04_03"));
				break;
			case 54:
				result = (number_progress_status == 21);
				break;
			case 55:
				result = (number_progress_status >= 23 && number_progress_status <= 24 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd06_00"));
				break;
			case 56:
				result = (number_progress_status == 22);
				break;
			case 57:
				result = (number_progress_status == 23 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zw04") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xg03_00"));
				break;
			case 58:
				result = (number_progress_status == 23);
				break;
			case 59:
				result = (number_progress_status == 24);
				break;
			case 60:
				result = (number_progress_status == 26);
				break;
			case 61:
				result = (number_progress_status == 27);
				break;
			case 62:
				result = (number_progress_status >= 27 && number_progress_status <= 28 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi02_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xf01_00"));
				break;
			case 63:
				result = (number_progress_status >= 27 && number_progress_status <= 28 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi01_04") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zh01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi02_00"));
				break;
			case 64:
				result = (number_progress_status == 28);
				break;
			case 65:
				result = (number_progress_status == 29);
				break;
			case 66:
				result = (number_progress_status >= 30 && number_progress_status <= 31 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc05_00"));
				break;
			case 67:
				result = (number_progress_status >= 30 && number_progress_status <= 31 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zf01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xf02_00"));
				break;
			case 68:
				result = (number_progress_status == 30);
				break;
			case 69:
				result = (number_progress_status == 31);
				break;
			case 70:
				result = (number_progress_status == 32);
				break;
			case 71:
				result = (number_progress_status == 33);
				break;
			case 72:
				result = (number_progress_status >= 9 && number_progress_status <= 11 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa03"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 73:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa05"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 74:
				result = (number_progress_status >= 23 && number_progress_status <= 24 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa06"));
				break;
			case 75:
				// Cases 75, 86, 89 and 93 need episodes status 4 and S_s605_ed, and cases 78, 82
				// and 91 need status 5 and S_s655_ed. The episodes override after the switch does
				// not touch these ids, because it covers only 107–127 and 131–180.
				result = (number_episodes_status == 4 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s605_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za04"));
				break;
			case 76:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa05") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb03"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 77:
				result = (number_progress_status >= 32 && number_progress_status <= 33 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb05"));
				break;
			case 78:
				result = (number_episodes_status == 5 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s655_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb04"));
				break;
			case 79:
				result = (number_progress_status >= 6 && number_progress_status <= 10 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc01_05") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc02"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 80:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc03_04") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc04"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 81:
				result = (number_progress_status >= 32 && number_progress_status <= 33 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xc06"));
				break;
			case 82:
				result = (number_episodes_status == 5 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s655_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc04"));
				break;
			case 83:
				result = (number_progress_status >= 9 && number_progress_status <= 11 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd01_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd02"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 84:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd03_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd04"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 85:
				result = (number_progress_status >= 19 && number_progress_status <= 22 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xd05"));
				break;
			case 86:
				result = (number_episodes_status == 4 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s605_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd04"));
				break;
			case 87:
				result = (number_progress_status >= 12 && number_progress_status <= 13 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe02_01e") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe03"));
				break;
			case 88:
				result = (number_progress_status >= 23 && number_progress_status <= 24 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe04_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe05"));
				break;
			case 89:
				result = (number_episodes_status == 4 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s605_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_ze03"));
				break;
			case 90:
				result = (number_progress_status >= 32 && number_progress_status <= 33 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zf02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zi02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zh02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xf03"));
				break;
			case 91:
				result = (number_episodes_status == 5 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s655_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zf03"));
				break;
			case 92:
				result = (number_progress_status >= 18 && number_progress_status <= 19 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xg01"));
				break;
			case 93:
				result = (number_episodes_status == 4 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s605_ed") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zg02"));
				break;
			case 94:
				result = (number_progress_status >= 8 && number_progress_status <= 11 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh01_04") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh02"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 95:
				result = (number_progress_status >= 13 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh03_04") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zh01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xh04"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 96:
				result = (number_progress_status >= 28 && number_progress_status <= 29 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi02_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi03"));
				break;
			case 97:
				result = (number_progress_status >= 30 && number_progress_status <= 31 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zi01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xi04"));
				break;
			case 98:
				result = (number_progress_status >= 8 && number_progress_status <= 10 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj01"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 99:
				// Progress exactly 15 with H_zd02 and H_zj02 recorded and H_zw02 absent. Cases 103
				// and 104 have the same shape with other pairs of logs.
				result = (number_progress_status == 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zd02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zj02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zw02"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 100:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj03_03") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zj01") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xj04"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 101:
				result = (number_progress_status >= 14 && number_progress_status <= 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk01_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk02"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 102:
				result = (number_progress_status >= 18 && number_progress_status <= 20 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk03_03") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xk04"));
				break;
			case 103:
				result = (number_progress_status == 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_za02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zc02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zw03"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 104:
				result = (number_progress_status == 15 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zb02") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_ze02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zw01"));
				if (number_progress_status == 12)
				{
					result = false;
				}
				break;
			case 105:
				result = (number_progress_status >= 21 && number_progress_status <= 22 && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zg01") && gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zk02") && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("H_zw04"));
				break;
			case 106:
				// Needs avgFlags[16] and avgFlags[17] both at 1 or more, S_s999 not recorded, and
				// episodes status 6.
				result = (gameDatas.Instance.userData.GameData.avgFlags[16] >= 1 && gameDatas.Instance.userData.GameData.avgFlags[17] >= 1 && !gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s999") && number_episodes_status == 6);
				break;
			case 107:
				// Cases 107–127 form a chain. Each is true through its own scene logs, or on
				// routes status 7 once the preceding quests have a clear count of at least 1. For
				// example, routes 7 with clearCount107 = 1 makes 108 true even when none of its
				// logs are recorded.
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s102_05") || number_routes_status == 7);
				break;
			case 108:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xa01_01") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xb01_02") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_xe01_03") || (clearCount107 >= 1 && number_routes_status == 7));
				break;
			case 109:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s202_08") || (clearCount108 >= 1 && number_routes_status == 7));
				break;
			case 110:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s104_06") || (clearCount108 >= 1 && number_routes_status == 7));
				break;
			case 111:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s201_06") || (clearCount108 >= 1 && number_routes_status == 7));
				break;
			case 112:
				// The routes-7 path needs all three of 109, 110 and 111 cleared; a single missing
				// counter (value -1) is enough to fail it.
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s203_06") || (clearCount109 >= 1 && clearCount110 >= 1 && clearCount111 >= 1 && number_routes_status == 7));
				break;
			case 113:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s301_07") || (clearCount112 >= 1 && number_routes_status == 7));
				break;
			case 114:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s302_05") || (clearCount112 >= 1 && number_routes_status == 7));
				break;
			case 115:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s401_06") || (clearCount112 >= 1 && number_routes_status == 7));
				break;
			case 116:
				// Routes status 5 or 6 is enough on its own; status 7 also needs 113, 114 and 115
				// cleared.
				result = (number_routes_status == 5 || number_routes_status == 6 || (clearCount113 >= 1 && clearCount114 >= 1 && clearCount115 >= 1 && number_routes_status == 7));
				break;
			case 117:
				result = (number_routes_status == 5 || number_routes_status == 6 || (clearCount116 >= 1 && number_routes_status == 7));
				break;
			case 118:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s502_04") || (clearCount116 >= 1 && number_routes_status == 7));
				break;
			case 119:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s551_03") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s503_04") || (clearCount117 >= 1 && clearCount118 >= 1 && number_routes_status == 7));
				break;
			case 120:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s552_04") || (clearCount117 >= 1 && clearCount118 >= 1 && number_routes_status == 7));
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s504_05") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s552_04") || (clearCount117 >= 1 && clearCount118 >= 1 && number_routes_status == 7));
				break;
			case 121:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s554_03") || (clearCount119 >= 1 && clearCount120 >= 1 && number_routes_status == 7));
				break;
			case 122:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s602_04") || (clearCount121 >= 1 && number_routes_status == 7));
				break;
			case 123:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s653_04") || (clearCount121 >= 1 && number_routes_status == 7));
				break;
			case 124:
				result = (gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s652_05") || gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s603_06") || (clearCount121 >= 1 && number_routes_status == 7));
				break;
			case 125:
				// Three alternatives apply: the ending scene log with episodes 6, the three-quest
				// chain on routes 7, or episodes 6 with 126 cleared and avgFlags[18] at 1 or more.
				// Case 126 mirrors this with 125 in that last slot, so clearing either quest can
				// open the other.
				result = ((gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s605_ed") && number_episodes_status == 6) || (clearCount122 >= 1 && clearCount123 >= 1 && clearCount124 >= 1 && number_routes_status == 7) || (number_episodes_status == 6 && clearCount126 >= 1 && gameDatas.Instance.userData.GameData.avgFlags[18] >= 1));
				break;
			case 126:
				result = ((gameDatas.Instance.avgDataUser.GetSceneLogCheck("S_s655_ed") && number_episodes_status == 6) || (clearCount122 >= 1 && clearCount123 >= 1 && clearCount124 >= 1 && number_routes_status == 7) || (number_episodes_status == 6 && clearCount125 >= 1 && gameDatas.Instance.userData.GameData.avgFlags[18] >= 1));
				break;
			case 127:
				// Needs both 125 and 126 cleared, plus either routes status 7 or episodes 6 with
				// avgFlags[18] at 1 or more.
				result = ((clearCount125 >= 1 && clearCount126 >= 1 && clearCount125 >= 1 && clearCount126 >= 1 && number_routes_status == 7) || (number_episodes_status == 6 && clearCount125 >= 1 && clearCount126 >= 1 && gameDatas.Instance.userData.GameData.avgFlags[18] >= 1));
				break;
			case 128:
				// True once 116 is cleared on routes 7, or at episodes 6. Game mode 1 clears it
				// here, and 128 is then exempt from the game-mode override after the switch.
				result = ((clearCount116 >= 1 && number_routes_status == 7) || number_episodes_status == 6);
				if (number_gamemode_status == 1)
				{
					result = false;
				}
				break;
			case 129:
				// Cases 129 and 130 read userData.debugLevel directly rather than
				// number_debug_status: level 0 makes only 130 true, and 1 or more makes only 129
				// true, before the overrides run.
				result = (gameDatas.Instance.userData.debugLevel >= 1);
				break;
			case 130:
				result = (gameDatas.Instance.userData.debugLevel == 0);
				break;
			case 131:
				// This case starts from true. When the flag-66 condition does not hold, the result
				// is set to false.
				result = true;
				// Only avgFlags[66] equal to -1 keeps this case true.
				if (iabd_q103106 != 1)
				{
					result = false;
				}
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 132:
				// Cases 132–160 each need the previous id's clear count to be at least 1, so they
				// open one at a time: clearing 131 opens 132, clearing 132 opens 133, and so on.
				// Their difficulty thresholds run 1, 1, 3, 4, 5 in repeating groups and later 4
				// and 5, but ignoreDifficulty bypasses them.
				result = (clearCount131 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 133:
				result = (clearCount132 >= 1);
				if (difficulty < 3 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 134:
				result = (clearCount133 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 135:
				result = (clearCount134 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 136:
				result = (clearCount135 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 137:
				result = (clearCount136 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 138:
				result = (clearCount137 >= 1);
				if (difficulty < 3 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 139:
				result = (clearCount138 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 140:
				result = (clearCount139 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 141:
				result = (clearCount140 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 142:
				result = (clearCount141 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 143:
				result = (clearCount142 >= 1);
				if (difficulty < 3 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 144:
				result = (clearCount143 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 145:
				result = (clearCount144 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 146:
				result = (clearCount145 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 147:
				result = (clearCount146 >= 1);
				if (difficulty < 1 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 148:
				result = (clearCount147 >= 1);
				if (difficulty < 3 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 149:
				result = (clearCount148 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 150:
				result = (clearCount149 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 151:
				result = (clearCount150 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 152:
				result = (clearCount151 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 153:
				result = (clearCount152 >= 1);
				if (difficulty < 4 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 154:
				result = (clearCount153 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 155:
				result = (clearCount154 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 156:
				result = (clearCount155 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 157:
				result = (clearCount156 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 158:
				result = (clearCount157 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 159:
				result = (clearCount158 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 160:
				result = (clearCount159 >= 1);
				if (difficulty < 5 && ignoreDifficulty != 1)
				{
					result = false;
				}
				break;
			case 161:
				// Ids 161–180 are always false. The forced-true override stops at 160, so they
				// stay false even at debug status 3.
				result = false;
				break;
			case 162:
				result = false;
				break;
			case 163:
				result = false;
				break;
			case 164:
				result = false;
				break;
			case 165:
				result = false;
				break;
			case 166:
				result = false;
				break;
			case 167:
				result = false;
				break;
			case 168:
				result = false;
				break;
			case 169:
				result = false;
				break;
			case 170:
				result = false;
				break;
			case 171:
				result = false;
				break;
			case 172:
				result = false;
				break;
			case 173:
				result = false;
				break;
			case 174:
				result = false;
				break;
			case 175:
				result = false;
				break;
			case 176:
				result = false;
				break;
			case 177:
				result = false;
				break;
			case 178:
				result = false;
				break;
			case 179:
				result = false;
				break;
			case 180:
				result = false;
				break;
			}
			// First override: chain quests 107–127 and 131–180 are closed when episodes status is
			// 4 or 5, or when debug status is 2. Debug status 2 here means avgFlags[20] was 1 and
			// avgFlags[66] was below 1.
			if (((id >= 107 && id <= 127) || (id >= 131 && id <= 180)) && (number_episodes_status == 4 || number_episodes_status == 5 || number_debug_status == 2))
			{
				result = false;
			}
			// Second override: in game mode 1, from progress 4 upward, every id except 128–130 is
			// false; at progress 3, results are left unchanged.
			if (number_gamemode_status == 1 && number_progress_status >= 4 && id != 128 && id != 129 && id != 130)
			{
				result = false;
			}
			// Last override, so it wins over both above: debug status 3 (avgFlags[66] at 1 or
			// more) forces true for ids 11–160 except 130. This includes 129 and any id the
			// game-mode rule just cleared.
			if (number_debug_status >= 3 && id >= 11 && id <= 160 && id != 130)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns the clearCounter of the questCounter entry whose id equals questIndex, or -1
		/// when no such entry exists. Callers compare the result with 1, so -1 counts as not
		/// cleared.
		/// </summary>
		public int checkQuestClearCount(int questIndex)
		{
			int result = -1;
			// List.Find returns the first match, so when ids are duplicated only the earliest
			// entry counts.
			QuestCounter questCounter = gameDatas.Instance.userData.GameData.questCounter.Find((QuestCounter a) => a.id == questIndex);
			if (questCounter != null)
			{
				result = questCounter.clearCounter;
			}
			return result;
		}

		/// <summary>
		/// Returns false for every id and reads no state.
		/// </summary>
		public bool GetClear(int id)
		{
			return false;
		}

		/// <summary>
		/// Returns an error message for the selected quest, or string.Empty when it may be
		/// accepted. The quest-underway check comes first, so while a quest is active the item
		/// message is never returned.
		/// </summary>
		public string ErrorCheck(questControl sd)
		{
			userDataSet userData = gameDatas.Instance.userData;
			// Looks for an owned item whose index lies in 800–810 and equals the quest's medal id;
			// a medal id outside that range always gives null.
			ItemDataSet itemDataSet = userData.userItem.Find((ItemDataSet a) => a.index >= 800 && a.index <= 810 && a.index == sd.selectQuest.medal.id);
			// questIndex -1 means no active quest, which is the value SetClearQuestNoRewardOnQC
			// writes.
			if (userData.GameData.questIndex != -1)
			{
				return "A quest is already underway.";
			}
			// A medal count of 0 or less needs no item at all.
			if (sd.selectQuest.medal.count > 0)
			{
				if (itemDataSet == null)
				{
					return "You do not have the necessary items to accept this quest.";
				}
				// Compares slot 1 of the item's count array with the required number. For example,
				// medal count 3 with count[1] = 2 returns the message, while count[1] = 3 passes.
				if (itemDataSet.count[1] < sd.selectQuest.medal.count)
				{
					return "You do not have the necessary items to accept this quest.";
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Clears the active quest state: it resets the quest slot, three avgFlags entries, the
		/// dungeon save data and the reserved items, then calls ItemSetting.CreateInBox. Afterwards
		/// ErrorCheck no longer reports a quest underway.
		/// </summary>
		public void SetClearQuestNoRewardOnQC()
		{
			gameDatas.Instance.userData.GameData.questIndex = -1;
			gameDatas.Instance.userData.GameData.quests = new QuestDataSet();
			// avgFlags 70, 75 and 67 are reset to 0, while flag 77, which the constructor tested,
			// is left as it is.
			gameDatas.Instance.userData.GameData.avgFlags[70] = 0;
			gameDatas.Instance.userData.GameData.avgFlags[75] = 0;
			gameDatas.Instance.userData.GameData.avgFlags[67] = 0;
			gameDatas.Instance.userData.dungeonSaveLoad = new DungeonSaveLoad();
			// The existing reserveUserItem list is emptied rather than replaced, so any other
			// holder of the same list also sees it empty.
			gameDatas.Instance.userData.reserveUserItem.Clear();
			// Runs last, after the quest state is reset, and passes 6 and the item string as given
			// to a new ItemSetting.
			new ItemSetting().CreateInBox(6, "Heart Jewel");
		}

		/// <summary>
		/// Set from the constructor's first argument; the methods here read gameDatas.Instance
		/// instead.
		/// </summary>
		private gameDatas gd;

		/// <summary>
		/// Set from the constructor's list argument and holds the same list reference, not a copy.
		/// </summary>
		private List<QuestDataSet> qd;
	}
}
