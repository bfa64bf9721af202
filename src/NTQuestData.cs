/*
 * Holds one quest's setup and its win condition: up to five maps with their action files, treasure
 * and encounter settings, plus an item list name. Check reads victory.type as a mask of event,
 * item and battle goals and combines EventCheck, ItemCheck and BattleCheck to match. ItemGets,
 * EventEnd and BattleEnd record progress into the victory entries that those checks later read.
 */
using UnityEngine;
using CoreSystem;

[System.Serializable]
public class NTQuestData
{
	public string questName;
	public string[] mapName;				//[5];
	public string[] actionFileName;			//[5];
	public int[] rndTreasureBox;			//[5];
	public RndEncData[] rndEncListNo;		//[5];
	public string getItemListName;
	public VictoryData victory;
	private bool ret1;
	private bool ret2;
	private VDItem wkItem;
	private VDEvent wkEvt;
	private VDSymbolEncount wkSenc;

	public NTQuestData()
	{
		questName = null;
		mapName = new string[5];
		actionFileName = new string[5];
		rndTreasureBox = new int[5];
		// The other five-element arrays start as nulls or zeros, but every slot here gets its own
		// RndEncData instance, so elements can be used without a null check.
		rndEncListNo = new RndEncData[]{ new RndEncData(), new RndEncData() , new RndEncData(), new RndEncData(), new RndEncData() };
		getItemListName = null;
		victory = new VictoryData();
		ret1 = false;
		ret2 = false;
		wkItem = new VDItem();
		wkEvt = new VDEvent();
		wkSenc = new VDSymbolEncount();
	}

	// イベントチェック
	public bool EventCheck()
	{
		ret1 = false;

		// ret1 is overwritten for each entry whose mapNo is not -1, so the result is the endFlg of
		// the last such entry, and false when no entry has a map.
		foreach(VDEvent dt in victory.evt)
		{
			if(dt.mapNo != -1)
			{
				if(dt.endFlg == true)
				{
					ret1 = true;
				}
				else
				{
					ret1 = false;
				}
			}
		}

		return ret1;
	}

	// アイテムチェック
	public bool ItemCheck()
	{
		ret1 = false;

		foreach(VDItem dt in victory.item)
		{
			// Entries with count 0 or less are skipped. As in EventCheck, the last entry with a
			// positive count decides, and it gives true when gets has reached count.
			if(dt.count > 0)
			{
				if(dt.count <= dt.gets)
				{
					ret1 = true;
				}
				else
				{
					ret1 = false;
				}
			}
		}

		return ret1;
	}

	// バトルチェック
	public bool BattleCheck()
	{
		ret1 = false;

		foreach(VDSymbolEncount dt in victory.senc)
		{
			if(dt.mapNo != -1)
			{
				if(dt.endFlg == true)
				{
					ret1 = true;
				}
				else
				{
					ret1 = false;
				}
			}
		}

		return ret1;
	}

	// ｸﾘｱﾁｪｯｸ
	public bool Check()
	{
		// ret2 is used here instead of ret1 because each sub-check resets ret1. Type 5, for
		// example, needs both EventCheck and BattleCheck, and a type outside 1 to 7 returns false.
		ret2 = false;

		switch(victory.type)
		{
			// EVENT
			case 1:
				if(EventCheck() == true)
				{
					ret2 = true;
				}
				break;

			// ITEM
			case 2:
				if(ItemCheck() == true)
				{
					ret2 = true;
				}
				break;

			// EVENT && ITEM
			case 3:
				if(EventCheck() == true && ItemCheck() == true)
				{
					ret2 = true;
				}
				break;

			// BATTLE
			case 4:
				if(BattleCheck() == true)
				{
					ret2 = true;
				}
				break;

			// EVENT && BATTLE
			case 5:
				if(EventCheck() == true && BattleCheck() == true)
				{
					ret2 = true;
				}
				break;

			// ITEM && BATTLE
			case 6:
				if(ItemCheck() == true && BattleCheck() == true)
				{
					ret2 = true;
				}
				break;

			// EVENT && ITEM && BATTLE
			case 7:
				if(EventCheck() == true && ItemCheck() == true && BattleCheck() == true)
				{
					ret2 = true;
				}
				break;
		}

		return ret2;
	}

	///		入手アイテム加算処理
	public void ItemGets(int no, int gets)
	{
		foreach(VDItem dt in victory.item)
		{
			// Every entry with a matching no gets the amount, not only the first one.
			if(dt.no == no)
			{
				dt.AddGets(gets);
			}
		}
	}

	///		EVENT終了設定処理
	public void EventEnd(int no, int offset)
	{
		foreach(VDEvent dt in victory.evt)
		{
			// Both mapNo and offset must match, and every matching entry is flagged.
			if(dt.mapNo == no && dt.offset == offset)
			{
				dt.SetFlg();
			}
		}
	}

	///		BATTLE終了設定処理
	public void BattleEnd(int no, int offset)
	{
		foreach(VDSymbolEncount dt in victory.senc)
		{
			if(dt.mapNo == no && dt.offset == offset)
			{
				dt.SetFlg();
			}
		}
	}
}
