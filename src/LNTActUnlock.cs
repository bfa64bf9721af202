/*
 * Serializable wrapper holding a list of NTActUnlock entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActUnlock
{
    public List<NTActUnlock> l = new List<NTActUnlock> ();
}
