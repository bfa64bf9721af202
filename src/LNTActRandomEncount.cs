/*
 * Serializable wrapper holding a list of NTActRandomEncount entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActRandomEncount
{
    public List<NTActRandomEncount> l = new List<NTActRandomEncount> ();
}
