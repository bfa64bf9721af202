/*
 * Guild progress: four guild ranks (0 fighters, 1 thieves, 2 clerics, 3 magicians), guild points,
 * a chain ranking and a table of mob entries. Guild points are not stored on their own; they come
 * from the global score as floor(sqrt(score/10)) minus the points spent so far. A rank-up spends
 * points through SubGuildPoint, which recomputes the balance. The maximum rank grows with the
 * global difficulty. The remaining methods turn each rank into a gameplay bonus value.
 */
using UnityEngine;
using System;
using LitJson;
using CoreSystem;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;


[System.Serializable]
public class GuildDataSet
{
	//ギルドランク
	//ファイター
	public int fighters = 0;
	//シーフ
	public int thiefs = 0;
	//クレリック
	public int clerics = 0;
	//マジシャン
	public int magicians = 0;

	//ギルドポイント
	public int guildPoint = 0;

	//使用ギルドポイント
	public int costGP = 0;

	//アイテムを拾った記録
	public int itemCounter;

	//ギルド連鎖ランキング
	public GuildRanking ranking ;

	//モブ情報
	public List<MobInfo> mobInfo;

	public GuildDataSet()
	{
		//ギルドランク
		fighters = 0;
		thiefs = 0;
		clerics = 0;
		magicians = 0;

		guildPoint = 0;

		//使用ギルドポイント
		costGP = 0;

		itemCounter = 0;

		// A new set always starts with 500 default mob entries.
		MobInfoInit (500);

		ranking = new GuildRanking ();
	}

	public GuildDataSet(GuildDataSet dat)
	{
		fighters			= dat.fighters;
		thiefs				= dat.thiefs;
		clerics				= dat.clerics;
		magicians			= dat.magicians;
		guildPoint			= dat.guildPoint;
		this.costGP 		= dat.costGP;
		this.itemCounter 	= dat.itemCounter;
		ranking				= new GuildRanking( dat.ranking );
		Mobs (dat.mobInfo);
	}
	public void Set(GuildDataSet dat)
	{
		fighters = dat.fighters;
		thiefs = dat.thiefs;
		clerics = dat.clerics;
		magicians = dat.magicians;
		guildPoint = dat.guildPoint;
		this.costGP = dat.costGP;
		this.itemCounter = dat.itemCounter;
		ranking.Set (dat.ranking);
		// Unlike the copy constructor, this takes mobInfo at whatever length the source has,
		// without padding it to 500.
		mobInfo = CloneObj.CloneObject (dat.mobInfo);
	}

	//モブ情報設定
	public void Mobs(List<MobInfo> dat)
	{
		// Null or empty input gives 500 defaults. Shorter input is padded to 500, with the first
		// entries overwritten from dat: 120 entries give 500, and the first 120 come from the
		// source. Input of 500 or more is cloned as it is.
		if (dat != null && dat.Count > 0 ) {
			if (dat.Count < 500) {
				MobInfoInit (500);
				for (int i = 0; i < dat.Count; i++) {
					mobInfo [i].Set (dat [i]);
				}
			} else {
				mobInfo = CloneObj.CloneObject (dat);
			}
		}else{
			MobInfoInit (500);
		}

	}
	public void MobInfoInit(int siz){
		mobInfo = new List<MobInfo> ();
		for (int i = 0; i < siz; i++) {
			mobInfo.Add (new MobInfo ());
		}
	}

	//各ギルドランク取得
	public int GetGuildRank(int typ)
	{
		int result;
		switch (typ)
		{
		case 0:             result = fighters;      break;
		case 1:             result = thiefs;        break;
		case 2:             result = clerics;       break;
		case 3:             result = magicians;     break;
		default:            result = 0;             break;
		}

		return result;
	}

	//各ギルドランクアップ費用の基本値取得
	public int GetGuildRankGoldBase(int num)
	{
		// The cost grows with the square of the next rank: rank 0 costs 500 and rank 3 costs
		// 16*500 = 8000.
		return (int)Math.Pow(num + 1, 2) * 500;
	}

	//指定ギルドアップ可否確認
	public bool CheckAddGuildRankGold(int typ ,int gold)
	{
		int costGold = 0;
		costGold = GetGuildRankGold(typ);
		return gold >= costGold;
	}

	//各ギルドランクアップ費用取得
	public int GetGuildRankGold(int typ)
	{
		int result;
		switch (typ)
		{
		case 0:             result = GetGuildRankGoldBase(fighters);    break;
		case 1:             result = GetGuildRankGoldBase(thiefs);      break;
		case 2:             result = GetGuildRankGoldBase(clerics);     break;
		case 3:             result = GetGuildRankGoldBase(magicians);   break;
		// An unknown type returns -1, so CheckAddGuildRankGold passes for any gold of -1 or more.
		default:            result = -1;                                break;
		}

		return result;
	}

	//指定ギルドアップ可否確認
	public bool CheckAddGuildRank(int typ)
	{
		// An unknown type leaves gp at 0, so the check passes whenever guildPoint is not negative.
		int gp = 0;
		switch(typ)
		{
		case 0:             gp = AddGuildRankPoint(fighters);       break;
		case 1:             gp = AddGuildRankPoint(thiefs);         break;
		case 2:             gp = AddGuildRankPoint(clerics);        break;
		case 3:             gp = AddGuildRankPoint(magicians);      break;
		}
		return guildPoint >= gp;
	}

	//指定ギルドアップ
	public void AddGuildRank(int typ)
	{
		switch (typ)
		{
		// Points are charged for the rank before the increment.
		case 0:	SubGuildPoint(AddGuildRankPoint(fighters));	fighters++;break;
		case 1:	SubGuildPoint(AddGuildRankPoint(thiefs));	thiefs++;break;
		case 2:	SubGuildPoint(AddGuildRankPoint(clerics));	clerics++;break;
		case 3:	SubGuildPoint(AddGuildRankPoint(magicians));magicians++;break;
		}
	}

	//ギルドランクマックス
	public int GetGuildRankMax()
	{
		// The maximum is 9 below difficulty 3, and then rises by 2 per difficulty step: 11 at
		// difficulty 3 and 13 at difficulty 4.
		return gameDatas.Instance.userData.GameData.difficulty >= 3 ? ((gameDatas.Instance.userData.GameData.difficulty - 2) * 2 + 9) : 9;
	}


	//次のランクアップに必要なポイント
	public int AddGuildRankPoint(int rnk)
	{
		int max = GetGuildRankMax();

		// Rank r needs r+1 points, capped at the maximum: with a maximum of 9, rank 4 needs 5 and
		// ranks 8 and 9 both need 9.
		return rnk + 1 >= max ? max : rnk + 1;
	}

	//ギルドポイントの利用
	public void SubGuildPoint(int val)
	{
        // costGP only accumulates, and the balance is then rebuilt from the score.
        costGP += val;

		SetGuildPoint ();
	}

	public void SetGuildPoint()
	{
		// score/10 is integer division done before the square root. A score of 1000 gives
		// sqrt(100) = 10, minus costGP.
		guildPoint = (int)Mathf.Sqrt (gameDatas.Instance.userData.GameData.GetScore () / 10) - costGP;
	}
	public double GetGuildPointScore(int gdPoint)
	{
		// The inverse of GetGuildPoint: point p needs p^2 * 10 score, so 11 points need 1210, and
		// sqrt(1210/10) gives 11 again.
		return Mathf.Pow(gdPoint,2) * 10;
	}

	public int GetMaxGuildRank()
	{
		int[] ranks = new int[]{fighters,thiefs,clerics,magicians};
		return ranks.Max();
	}
	public int GetGuildPoint()
	{
		// The total points earned from the score, before costGP is subtracted.
		return (int)Mathf.Sqrt (gameDatas.Instance.userData.GameData.GetScore () / 10);
	}
	//ファイターギルドランク
	public int FGRDamege()
	{
		return fighters * 3;
	}
	public int FGRMaxCount(int typ)
	{
		int res = 0;
		switch (typ) {
		case 1:
			// typ 1 gives 5 per rank plus 60, and typ 2 gives 30 per rank plus 120. Any other typ
			// gives 0.
			res = fighters * 5 + 60;
			break;
		case 2:
			res = fighters * 30 + 120;
			break;
		}

		return res;
	}
	public int FGRBox()
	{
		return fighters * 30 + 120;
	}
	//シーフギルドランク
	public int TGRDrop()
	{
		// 7 per rank plus 28, capped at 90: rank 9 would give 91, so it returns 90.
		return thiefs * 7 + 28 > 90 ? 90 : thiefs * 7 + 28;
	}
	public float TGRDamage(int trapDec)
	{
		// The trap reduction is added before the cap, and the sum is returned as a fraction. Rank
		// 2 with trapDec 10 gives 52, so 0.52. Any sum of 90 or more gives 0.9.
		return thiefs * 7 + 28 + trapDec >= 90 ? 0.9f : (thiefs * 7 + 28 + trapDec) / 100f;
	}
	public int TGREscape()
	{
		// 10 per rank, capped at 100.
		return thiefs * 10 > 100 ? 100 : thiefs * 10;
	}
	//クレリックギルドランク
	public int CGRDamage()
	{
		return clerics * 3;
	}
	public int CGRHeal()
	{
		return clerics * 3;
	}
	public int CGRDrop()
	{
		return clerics * 3;
	}
	public int CGRPenalty()
	{
		return clerics * 10;
	}
	//マジシャンギルドランク
	public bool MGRJudge(int lv)
	{
		return magicians >= lv;
	}

	//ギルドポイント微調整
	public int GPAdd(int sco)
	{
		// Adds one point per whole 5000 of sco, so 12000 adds 2. SetGuildPoint later rebuilds
		// guildPoint from the score and costGP, so the addition lasts only until that call.
		return guildPoint += sco / 5000;
	}
}
