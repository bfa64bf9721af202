/*
 * Serializable pair of an info string and an integer id. The default id is -1, and copying goes
 * field by field.
 */
using System;

[Serializable]
public class MStone
{
    public string info;

    public int id;

    public MStone()
    {
        info = string.Empty;
        id = -1;
    }

    public MStone(MStone dat)
    {
        info = dat.info;
        id = dat.id;
    }

    public MStone(string datinfo, int datid)
    {
        info = datinfo;
        id = datid;
    }

    public void Set(MStone dat)
    {
        info = dat.info;
        id = dat.id;
    }
}
