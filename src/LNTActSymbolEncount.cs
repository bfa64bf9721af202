/*
 * Serializable wrapper holding a list of NTActSymbolEncount entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActSymbolEncount
{
    public List<NTActSymbolEncount> l = new List<NTActSymbolEncount> ();
}
