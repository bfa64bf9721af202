/*
 * Serializable wrapper holding a list of NTActMoveLock entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActMoveLock
{
    public List<NTActMoveLock> l = new List<NTActMoveLock> ();
}
