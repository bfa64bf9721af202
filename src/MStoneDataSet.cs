/*
 * Serializable record of one entry's fields: names, rates, socket type, comment, attribute, size
 * and tribe. Ids default to -1, strings to empty and most numbers to 0.
 */
using System;

[Serializable]
public class MStoneDataSet
{
    public int id;

    public string name;

    public string effectName;

    public string abbreviation;

    public int priceRate;

    public int dropRate;

    public int socketType;

    public string comment;

    public int attribute;

    public int size;

    public int tribe;

    public MStoneDataSet()
    {
        id = -1;
        name = string.Empty;
        effectName = string.Empty;
        abbreviation = string.Empty;
        priceRate = 0;
        dropRate = 0;
        socketType = 0;
        comment = string.Empty;
        // Attribute defaults to -1 like id, while the other numeric fields start at 0.
        attribute = -1;
        size = 0;
        tribe = 0;
    }

    public MStoneDataSet(MStoneDataSet dat)
    {
        id = dat.id;
        name = dat.name;
        effectName = dat.effectName;
        abbreviation = dat.abbreviation;
        priceRate = dat.priceRate;
        dropRate = dat.dropRate;
        socketType = dat.socketType;
        comment = dat.comment;
        attribute = dat.attribute;
        size = dat.size;
        tribe = dat.tribe;
    }

    /// <summary>
    /// Overwrites every field in place from dat, so existing references to this instance see the
    /// new values. dat must not be null.
    /// </summary>
    public void Set(MStoneDataSet dat)
    {
        id = dat.id;
        name = dat.name;
        effectName = dat.effectName;
        abbreviation = dat.abbreviation;
        priceRate = dat.priceRate;
        dropRate = dat.dropRate;
        socketType = dat.socketType;
        comment = dat.comment;
        attribute = dat.attribute;
        size = dat.size;
        tribe = dat.tribe;
    }
}
