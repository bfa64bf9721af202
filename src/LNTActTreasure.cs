/*
 * Serializable wrapper holding a list of NTActTreasure entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActTreasure
{
    public List<NTActTreasure> l = new List<NTActTreasure> ();
}
