/*
 * Serializable wrapper holding a list of NTActWarpPoint entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActWarpPoint
{
    public List<NTActWarpPoint> l = new List<NTActWarpPoint> ();
}
