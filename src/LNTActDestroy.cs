/*
 * Serializable wrapper holding a list of NTActDestroy entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActDestroy
{
    public List<NTActDestroy> l = new List<NTActDestroy> ();
}
