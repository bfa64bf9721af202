/*
 * Serializable wrapper holding a list of NTActSearch entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActSearch
{
    public List<NTActSearch> l = new List<NTActSearch> ();
}
