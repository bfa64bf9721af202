/*
 * Serializable record of an id, a count named several and a list of Acquisition; both the copy
 * constructor and Set replace the list with a deep copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CollectDataSet
{
    public int id;
    public int several;
    public List<Acquisition> acquisition;

    public CollectDataSet()
    {
        id = -1;
        several = 0;
        acquisition = new List<Acquisition>();
    }

    public CollectDataSet(CollectDataSet dat)
    {
        id = dat.id;
        several = dat.several;
        // No List<Acquisition> overload exists, so this takes the generic BinaryFormatter path,
        // and Acquisition must be serializable.
        acquisition = CloneObj.CloneObject(dat.acquisition);
    }

    public void Set(CollectDataSet dat)
    {
        id = dat.id;
        several = dat.several;
        acquisition = CloneObj.CloneObject(dat.acquisition);
    }
}
