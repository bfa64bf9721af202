/*
 * Serializable pair of a type and an id; its defaults of 0 and -1 are the same values
 * CommandInput.Cancel restores through Set.
 */
using UnityEngine;

[System.Serializable]
public class CommandCategory {
    public int type;
    public int id;

    public CommandCategory()
    {
        type = 0;
        id = -1;
    }

    public CommandCategory(CommandCategory dat)
    {
        type = dat.type;
        id = dat.id;
    }

    public void Set(int typ, int sid)
    {
        type = typ;
        id = sid;
    }
}
