/*
 * A serializable pair of physical and magical values. The copy constructor and both Set overloads
 * always overwrite the two fields together, and the default constructor sets both to 0.
 */
using UnityEngine;

[System.Serializable]
public class LimitData
{
    public int physical;
    public int magical;

    public LimitData ()
    {
        physical = 0;
        magical = 0;
    }

    public LimitData (LimitData dat)
    {
        physical = dat.physical;
        magical = dat.magical;
    }

    public void Set (LimitData dat)
    {
        physical = dat.physical;
        magical = dat.magical;
    }

    public void Set (int phy, int mag)
    {
        physical = phy;
        magical = mag;
    }
}
