/*
 * Serializable wrapper holding a list of NTActJump entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActJump
{
    public List<NTActJump> l = new List<NTActJump> ();
}
