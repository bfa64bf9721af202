/*
 * Serializable wrapper holding a list of NTActTrap entries in l.
 */
using System.Collections.Generic;

[System.Serializable]
public class LNTActTrap
{
    public List<NTActTrap> l = new List<NTActTrap> ();
}
