/*
 * Two serializable drop tables. DropListDataSet picks a random entry from its TBoxRank and returns
 * a copy of it, while DropRate holds one entry's id, name, count and a per-mille chance that
 * CheckDrop rolls against.
 */
using UnityEngine;

[System.Serializable]
public class DropListDataSet
{
    public int id;
    public TBoxRank drops;

    /// <summary>
    /// コンストラクタです
    /// </summary>
    public DropListDataSet()
    {
        this.id = -1;
        drops = new TBoxRank();
    }

    public DropListDataSet(DropListDataSet dat)
    {
        this.id = dat.id;
        // Builds a new TBoxRank from the source instead of sharing its reference.
        drops = new TBoxRank(dat.drops);

    }

    /// <summary>
    /// ドロップするアイテムのランダムに判定する
    /// </summary>
    /// <returns></returns>
    public TBoxItem GetItem()
    {
        TBoxItem ret = null;
        // An empty list returns null without rolling, so callers must handle null.
        if (drops.tBItem.Count > 0)
        {
            int r = drops.GetItem();
            ret = new TBoxItem(drops.tBItem[r]);
        }
        return (ret);
    }
}


[System.Serializable]
public class DropRate
{
    public int id;
    public string name;
    public int rating;
    public int count;

    /// <summary>
    /// コンストラクタです
    /// </summary>
    public DropRate()
    {
        this.id = -1;
        this.name = "";
        this.rating = 0;
        this.count = 1;
    }


    public DropRate(DropRate dat)
    {
        this.id = dat.id;
        this.name = dat.name;
        this.rating = dat.rating;
        this.count = dat.count;

    }

    //データの等量を行う セーブするときは浅いコピーだから。
    public void Set(DropRate dat)
    {
        this.id = dat.id;
        this.name = dat.name;
        this.rating = dat.rating;
        this.count = dat.count;
    }

    //データの等量を行う セーブするときは浅いコピーだから。
    public void Set(int wkid, string wkname, int wkrating, int wkcnt)
    {

        this.id = wkid;
        this.name = wkname;
        this.rating = wkrating;
        this.count = wkcnt;
    }


    public bool CheckDrop()
    {

        // Integer Range excludes 1000, giving 0 to 999: rating 250 drops 25% of the time, 0 or
        // less never, 1000 or more always.
        int t = UnityEngine.Random.Range(0, 1000);

        if (t < rating)
        {
            return true;
        }

        return false;
    }




}
