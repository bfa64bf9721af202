/*
 * Serializable wrapper holding a list of NTActEvent entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActEvent
{
    public List<NTActEvent> l = new List<NTActEvent> ();
}
