/*
 * Tracks a reliance level and its experience: AddExp accrues experience capped at 2130706432, and
 * AddExpType picks the amount from the game and quest difficulty values according to a type code.
 */
using System;
using UnityEngine;
using CoreSystem;

[Serializable]
public class Reliance
{
	//信頼度
	public int level;
	//経験値
	public int exp;

	public Reliance()
	{
		level = 1;
		exp = 0;
	}

	public Reliance(Reliance dat)
	{
		level = dat.level;
		exp = dat.exp;
	}
	public void Set(Reliance dat)
	{
		level = dat.level;
		exp = dat.exp;
	}

	public void AddExp(int val)
	{
		exp = (exp + val <= 2130706432)? exp + val: 2130706432;
	}

	/// <summary>
	/// Clamps only the reported value at 200; level itself can go higher.
	/// </summary>
	public int CheckLevel()
	{
		return (level < 200)? level: 200;
	}
	public int CheckNextLevel()
	{
		// The threshold is level squared times 50: at level 3 it is 450, so 400 exp returns 50; at
		// or above the threshold the method returns 0.
		return ((int)Mathf.Pow(level, 2) * 50 > exp)? (int)Mathf.Pow(level, 2) * 50 - exp: 0;
	}

	public int LevelUp()
	{
		++level;
		return level;
	}

	public void Exp2Levels()
	{
		// Integer division happens before the square root: exp 460 gives 9, root 3, so level 4,
		// which matches the level-3 threshold of 450.
		level = (int)Mathf.Sqrt(exp / 50) + 1;
	}

	//直接参照してポイント追加
	public void AddExpType(int typ, userDataSet userData, int rel)
	{
		switch(typ)
		{
			case 1:
				AddExp(userData.GameData.difficulty + userData.GameData.difficulty2);
				break;
			case 2:
				AddExp(userData.GameData.difficulty + userData.GameData.difficulty2 + userData.QuestData.difficulty);
				break;
			case 3:
				AddExp(userData.GameData.difficulty + userData.GameData.difficulty2);
				break;
			case 4:
				AddExp(1);
				break;
			case 5:
				AddExp(userData.GameData.difficulty);
				break;
			case 6:
				AddExp(userData.GameData.difficulty + rel);
				break;
			case 7:
				AddExp((userData.GameData.difficulty + userData.GameData.difficulty2 + userData.QuestData.difficulty) * 10);
				break;
			default:
				break;
		}
	}
}
