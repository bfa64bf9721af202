/*
 * Serializable wrapper holding a list of NTActDoor entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActDoor
{
    public List<NTActDoor> l = new List<NTActDoor> ();
}
