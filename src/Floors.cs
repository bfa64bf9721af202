/*
 * Defines one map floor: name, level, action file, music, treasure chest rate and ranks, mining,
 * harvest, survey and battle values, and random-encounter data. The copy constructor and Set clone
 * both lists through CloneObj, so the copies do not share them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Floors
{
	public string mapName;			// マップ名
	public int level;			// マップのレベル
	public string actionFileName;	// アクションデータの名前
	public string backMusic;		// バックミュージック
	public int tBoxRnd; //宝箱出現率1d10
	public List<int> tBoxRank; //宝箱の種類
	public int mining;
	public int harvest;
	public int survey;
	public int battle;
	public List<RndEncList> rndEncList;//ランダムエンカウント識別子 未使用
	public RndEncRate rndEncRate;//ランダムエンカウント 出現率

	public Floors()
	{
		mapName = string.Empty;			// マップ名
		level = 1;				// マップのレベル
		actionFileName = string.Empty;	// アクションデータの名前
		backMusic = string.Empty;		// バックミュージック
		tBoxRnd = 0; //宝箱出現率1d10
		tBoxRank = new List<int> (); //宝箱の種類
		mining = -1;
		harvest = -1;
		survey = -1;
		battle = -1;
		rndEncList = new List<RndEncList>();//ランダムエンカウント識別子
		// Every new floor starts with an empty encounter list and a default rate object.
		rndEncRate = new RndEncRate ();//ランダムエンカウント最大数
	}

	public Floors(Floors dat)
	{
		mapName = dat.mapName;			// マップ名
		level = dat.level;				// マップのレベル
		actionFileName = dat.actionFileName;	// アクションデータの名前
		backMusic = dat.backMusic;		// バックミュージック
		tBoxRnd = dat.tBoxRnd; //宝箱出現率1d10
		tBoxRank = CloneObj.CloneObject(dat.tBoxRank); //宝箱の種類
		mining = dat.mining;
		harvest = dat.harvest;
		survey = dat.survey;
		battle = dat.battle;
		rndEncList = CloneObj.CloneObject(dat.rndEncList);
		// The copy constructor creates its own RndEncRate.
		rndEncRate = new RndEncRate (dat.rndEncRate);
	}

	public void Set(Floors dat)
	{
		mapName = dat.mapName;			// マップ名
		level = dat.level;				// マップのレベル
		actionFileName = dat.actionFileName;	// アクションデータの名前
		backMusic = dat.backMusic;		// バックミュージック
		tBoxRnd = dat.tBoxRnd; //宝箱出現率1d10
		tBoxRank = CloneObj.CloneObject(dat.tBoxRank); //宝箱の種類
		mining = dat.mining;
		harvest = dat.harvest;
		survey = dat.survey;
		battle = dat.battle;
		rndEncList = CloneObj.CloneObject(dat.rndEncList);
		// Set updates the existing RndEncRate in place, so rndEncRate must be non-null, and any
		// other holder of that object sees the new values.
		rndEncRate.Set (dat.rndEncRate);
	}
}
