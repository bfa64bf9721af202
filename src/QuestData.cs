/*
 * Defines serializable records for quest progress, quest definitions and combat statistics.
 * QuestCounter counts runs and clears for one quest id. QuestDataSet carries a quest's settings
 * plus its per-floor random-encounter data and its result medal. RankingSet sums damage, repair
 * and event counts while keeping the largest single damage and repair values. QuestDataSet's
 * encounter methods take a floor index and delegate to that floor's rndEncRate or rndEncList
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class QuestCounter
{
    public int id;

    //実行回数
    public int execCounter;
    //クリア回数
    public int clearCounter;

    /// <summary>
    /// Starts with id -1 and zero counts; SetID assigns the quest id afterwards.
    /// </summary>
    public QuestCounter()
    {
        id = -1;
        execCounter = 0;
        clearCounter = 0;
    }
    public QuestCounter(QuestCounter dat)
    {
        id = dat.id;
        execCounter = dat.execCounter;
        clearCounter = dat.clearCounter;
    }
    public void Set(QuestCounter dat)
    {
        id = dat.id;
        execCounter = dat.execCounter;
        clearCounter = dat.clearCounter;
    }
    public void SetID(int qid)
    {
        id = qid;
    }

    /// <summary>
    /// Pre-increment, so the caller gets the new count: a counter at 0 becomes 1 and returns 1.
    /// IncClear behaves the same way.
    /// </summary>
    public int IncExec()
    {
        return ++execCounter;
    }
    public int IncClear()
    {
        return ++clearCounter;
    }
}
    [Serializable]
    public class QuestDataSet
	{
		//クエストＩＤ
		public int id;
		//クエスト名
		public string name;
		//カテゴリー
		public int category;
		//クエスト難易度
		public int difficulty;
		//クエストの概要
		public string comment;
		public int information;
		public int reward;

        //フロア
        public List<Floors> floors;
		//クリア条件
		public int clearCond;
		//手記表示
		public string display;
		//使い捨て
		public bool disposal;
		//ポータル使用可能
		public bool portal;
		//画像
		public string image;
		//リザルトメダル
		public Medal medal;

		/// <summary>
		/// Defaults give difficulty 1, set disposal and portal to true, and create an empty floor
		/// list and a Medal, so the encounter methods and medal.id reads find objects rather than
		/// null.
		/// </summary>
		public QuestDataSet()
		{
			id = -1;
			name = string.Empty;
			category = 0;
			difficulty = 1;
			comment = string.Empty;
			information = 0;
			reward = 0;
            floors = new List<Floors>();
			clearCond = 0;
			display = string.Empty;
			disposal = true;
            portal = true;
			image = string.Empty;
			medal = new Medal();
		}
		public QuestDataSet (QuestDataSet dat)
		{
			id = dat.id;
			name = dat.name;
			category = dat.category;
			difficulty = dat.difficulty;
			comment = dat.comment;
			information = dat.information;
			reward = dat.reward;
            // A null source list becomes a new empty list; otherwise the list goes through
            // CloneObj.CloneObject instead of the source reference being assigned. The medal is
            // handled the same way, while strings and scalars are assigned directly.
            floors = (dat.floors == null) ? new List<Floors>() : CloneObj.CloneObject<List<Floors>>(dat.floors);

			clearCond = dat.clearCond;
			display = dat.display;
			disposal = dat.disposal;
            portal = dat.portal;
			image = dat.image;

			medal = (dat.medal == null)? new Medal(): CloneObj.CloneObject<Medal>(dat.medal);
		}
		/// <summary>
		/// Uses the same copy rules as the copy constructor, applied to an existing instance.
		/// </summary>
		public void Set (QuestDataSet dat)
		{
			id = dat.id;
			name = dat.name;
			category = dat.category;
			difficulty = dat.difficulty;
			comment = dat.comment;
			information = dat.information;
			reward = dat.reward;
            floors = (dat.floors == null) ? new List<Floors>() : CloneObj.CloneObject<List<Floors>>(dat.floors);

            clearCond = dat.clearCond;
			display = dat.display;
			disposal = dat.disposal;
            portal = dat.portal;
			image = dat.image;

			medal = (dat.medal == null)? new Medal(): CloneObj.CloneObject<Medal>(dat.medal);
		}

        //フロア毎に倍率
        public void SetRndEncBoost(int flno, int val)
        {
            // Neither SetRndEncBoost overload checks flno, so it must be a valid floor index,
            // unlike RndEncTurn, RndEncInit and RndEncBattleEnd.
            floors[flno].rndEncRate.SetBoost(val);
        }
        public void SetRndEncBoost(int flno)
        {
            // The boost is 2 minus the floor's rateMax: a rateMax of 5 gives SetBoost(-3), and a
            // rateMax of 1 gives SetBoost(1).
            floors[flno].rndEncRate.SetBoost((2 - floors[flno].rndEncRate.rateMax));
        }
        public void ClearAllRndEncBoost()
        {
            for (int i = 0; i < floors.Count; i++)
            {
                floors[i].rndEncRate.ClearBoost();
            }
        }
        public void ClearRndEncBoost(int flno)
        {
            floors[flno].rndEncRate.ClearBoost();
        }

        //ランダム敵遭遇リセット
        public void SetRndEnc()
        {
            // flag is true only while avgFlags[0x14] is zero; every encounter entry on every floor
            // then receives that same value.
            var flag = gameDatas.Instance.userData.GameData.avgFlags[0x14] == 0;

            for(int i = 0;i < floors.Count;i++)
            {
                for (int j = 0; j < floors[i].rndEncList.Count; j++)
                {
                    floors[i].rndEncList[j].rndEncFlg = flag;
                }
            }
        }
        //遭遇率を計算
        public bool RndEncCheck(int flno, int blno)
        {
            // The && chain short-circuits: an out-of-range flno returns false before floors is
            // indexed, and CheckBattle on the floor's rate runs only after the block's
            // CheckEncount has returned true. blno is not range-checked.
            return (flno < floors.Count && floors[flno].rndEncList[blno].CheckEncount() && floors[flno].rndEncRate.CheckBattle());
        }
        //ターン経過
        public void RndEncTurn(int flno)
        {
            // Floor indices past the end are ignored; a negative flno is not guarded.
            if (flno < floors.Count)
            {
                floors[flno].rndEncRate.Turn();
            }
        }
        //現在のフロアが変わった場合の遭遇率初期化
        public void RndEncInit(int flno)
        {
            if (flno < floors.Count)
            {
                floors[flno].rndEncRate.Init();
            }
        }
        //戦闘終了時
        public void RndEncBattleEnd(int flno)
        {
            if (flno < floors.Count)
            {
                floors[flno].rndEncRate.BattleEnd();
            }
        }
    }

[Serializable]
public class RankingSet
{
    /// <summary>
    /// The Max fields hold the largest single value seen; the totals are ulong sums.
    /// </summary>
    public int damageMax;
    public int repairMax;
    public ulong damageTotal;
    public ulong repairTotal;
    public int kill;
    public int dead;
    public int resuscitation;
    public int revival;

    public RankingSet()
    {
        damageMax = 0;
        repairMax = 0;
        damageTotal = 0;
        repairTotal = 0;
        kill = 0;
        dead = 0;
        resuscitation = 0;
        revival = 0;
    }
    public RankingSet(RankingSet dat)
    {
        damageMax = dat.damageMax;
        repairMax = dat.repairMax;
        damageTotal = dat.damageTotal;
        repairTotal = dat.repairTotal;
        kill = dat.kill;
        dead = dat.dead;
        resuscitation = dat.resuscitation;
        revival = dat.revival;
    }
    public void Set(RankingSet dat)
    {
        damageMax = dat.damageMax;
        repairMax = dat.repairMax;
        damageTotal = dat.damageTotal;
        repairTotal = dat.repairTotal;
        kill = dat.kill;
        dead = dat.dead;
        resuscitation = dat.resuscitation;
        revival = dat.revival;
    }

    public void CheckDamageMax(int val)
    {
        // The comparison is strict, so an equal value leaves the maximum unchanged.
        if(damageMax < val)
        {
            damageMax = val;
        }
    }
    public void CheckRepairMax(int val)
    {
        if (repairMax < val)
        {
            repairMax = val;
        }
    }
    public void AddDamage(int val)
    {
        // Adds to the ulong total, then updates the single-hit maximum: adding 30 then 50 yields
        // damageTotal 80 and damageMax 50. AddRepair works the same way.
        damageTotal += (ulong)val;
        CheckDamageMax(val);
    }
    public void AddRepair(int val)
    {
        repairTotal += (ulong)val;
        CheckRepairMax(val);
    }
    public void AddKill(int val)
    {
        kill += val;
    }
    public void AddDead(int val)
    {
        dead += val;
    }
    public void AddResuscitation(int val)
    {
        resuscitation += val;
    }
    public void AddRevival(int val)
    {
        revival += val;
    }
}
