/// <summary>
/// A serializable pair of an id and a count. The default constructor gives id -1 and count 0, Add
/// raises the count, and Comp matches the id.
/// </summary>
[System.Serializable]
public class KilledLog
{
    public int id;
    public int count;

    public KilledLog ()
    {
        id = -1;
        count = 0;
    }

    public KilledLog (int d, int val)
    {
        id = d;
        count = val;
    }

    public void Set (int d, int val)
    {
        id = d;
        count = val;
    }

    public void Add (int val)
    {
        count += val;
    }

    public bool Comp (int d)
    {
        return id == d;
    }

    public int GetId ()
    {
        return id;
    }

    public int GetCount ()
    {
        return count;
    }
}
