/*
 * Serializable record of an id, a name, csv text, a base point and a list of TalkData; the
 * defaults are -1, empty strings, 3 and an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CommunityDataSet
{
    public int id;
    public string name;
    public string csv;
    public int basePoint;
    public List<TalkData> place;

    public CommunityDataSet()
    {
        id = -1;
        name = string.Empty;
        csv = string.Empty;
        basePoint = 3;
        place = new List<TalkData>();
    }

    public CommunityDataSet(CommunityDataSet dat)
    {
        id = dat.id;
        name = dat.name;
        csv = dat.csv;
        basePoint = dat.basePoint;
        // A null source list becomes a new empty list; any other list is deep-copied through the
        // generic serializer, so TalkData must be serializable.
        place = (dat.place == null) ? new List<TalkData>() : CloneObj.CloneObject(dat.place);
    }
}
