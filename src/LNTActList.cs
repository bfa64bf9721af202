/*
 * Serializable wrapper holding a list of NTActList entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActList
{
    public List<NTActList> l = new List<NTActList> ();
}
