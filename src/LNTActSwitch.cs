/*
 * Serializable wrapper holding a list of NTActSwitch entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActSwitch
{
    public List<NTActSwitch> l = new List<NTActSwitch> ();
}
