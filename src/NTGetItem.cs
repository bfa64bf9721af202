/*
 * Draws random reward items from a weighted table without repeating any entry. NTGetItemList holds
 * NTGetItemData entries. Select picks how many draws to make, then makes a weighted pick among
 * unflagged entries each round, flags the winner and returns its number and count as an NTGetItem.
 * Flags stay set across calls, so SelectClear must run before used entries can be drawn again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NTGetItem
{
    public int getItem;
    public int getItemCount;

    public NTGetItem()
    {
        getItem = -1;
        getItemCount = 0;
    }

    public NTGetItem(NTGetItem gt)
    {
        getItem = gt.getItem;
        getItemCount = gt.getItemCount;
    }

    public NTGetItem(int it, int cnt)
    {
        getItem = it;
        getItemCount = cnt;
    }

    public void Set(NTGetItem gt)
    {
        getItem = gt.getItem;
        getItemCount = gt.getItemCount;
    }

    public void Set(int it, int cnt)
    {
        getItem = it;
        getItemCount = cnt;
    }
}

[System.Serializable]
public class NTGetItemData
{
    public int no;
    public int rate;
    public int count;
    public bool selectFlg;

    public NTGetItemData()
    {
        no = -1;
        rate = 0;
        count = 0;
        selectFlg = false;
    }
}

[System.Serializable]
public class NTGetItemList
{
    public int type;
    public int getMin;
    public int getMax;
    public List<NTGetItemData> itemData;

    int allRate;
    int rnd;
    int cnt;
    int icnt;
    int gets;
    NTGetItem wkret;
    List<NTGetItem> ret;

    public NTGetItemList()
    {
        getMin = 0;
        getMax = 0;
        itemData = new List<NTGetItemData>();
    }

    public List<NTGetItem> Select()
    {
        // The integer Random.Range excludes its max, so getMin 1 and getMax 3 give 1 or 2 draws.
        gets = Random.Range(getMin, getMax);
        ret = new List<NTGetItem>();
        for(cnt=0 ; cnt<gets ; cnt++)
        {
            allRate = 0;
            foreach (NTGetItemData data in itemData)
            {
                if (!data.selectFlg)
                    allRate += data.rate;
            }
            rnd = Random.Range(0, allRate);
            foreach (NTGetItemData data in itemData)
            {
                if (!data.selectFlg)
                {
                    // Subtracting rates walks the cumulative weights: with rates 2 and 3 and rnd
                    // 3, the first entry leaves 1 and the second reaches -2, so the second is
                    // picked. If all entries are flagged or their rates sum to 0, that round adds
                    // nothing.
                    rnd -= data.rate;
                    if (rnd < 0)
                    {
                        wkret = new NTGetItem();
                        wkret.Set(data.no, data.count);
                        ret.Add(wkret);
                        data.selectFlg = true;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    public void SelectClear()
    {
        foreach (NTGetItemData data in itemData)
        {
            data.selectFlg = false;
        }
    }
}
