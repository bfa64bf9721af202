/*
 * Serializable wrapper holding a list of NTActLight entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActLight
{
    public List<NTActLight> l = new List<NTActLight> ();
}
