/*
 * Serializable wrapper holding a list of NTActPlayerInit entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActPlayerInit
{
    public List<NTActPlayerInit> l = new List<NTActPlayerInit> ();
}
