/*
 * Serializable wrapper holding a list of NTActRecovery entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActRecovery
{
    public List<NTActRecovery> l = new List<NTActRecovery> ();
}
