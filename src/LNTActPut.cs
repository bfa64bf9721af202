/*
 * Serializable wrapper holding a list of NTActPut entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActPut
{
    public List<NTActPut> l = new List<NTActPut> ();
}
