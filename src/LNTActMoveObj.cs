/*
 * Serializable wrapper holding a list of NTActMoveObj entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActMoveObj
{
    public List<NTActMoveObj> l = new List<NTActMoveObj> ();
}
