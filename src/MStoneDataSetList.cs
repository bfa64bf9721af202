/*
 * Wraps a list of MStoneDataSet records. Copying replaces the list with the result of
 * CloneObj.CloneObject on the source list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MStoneDataSetList
{
    public List<MStoneDataSet> mStoneData;

    public MStoneDataSetList()
    {
        mStoneData = new List<MStoneDataSet>();
    }

    public MStoneDataSetList(MStoneDataSetList dat)
    {
        mStoneData = CloneObj.CloneObject(dat.mStoneData);
    }

    public void Set(MStoneDataSetList dat)
    {
        mStoneData = CloneObj.CloneObject(dat.mStoneData);
    }
}
