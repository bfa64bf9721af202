using System;

/// <summary>
/// One breakdown yield: count of the item with index material.
/// </summary>
[Serializable]
public class Breaker
{
    public int material;
    public int count;

    public Breaker()
    {
        material = -1;
        count = 0;
    }
}
