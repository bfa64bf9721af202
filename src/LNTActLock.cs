/*
 * Serializable wrapper holding a list of NTActLock entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActLock
{
    public List<NTActLock> l = new List<NTActLock> ();
}
