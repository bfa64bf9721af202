using System;
using System.Collections.Generic;

/// <summary>
/// Breakdown table chosen by ItemDataSet.breaker; BreakerConditions picks a window of up to 8
/// yields by how far the item's prefix exceeds its rank.
/// </summary>
[Serializable]
public class BreakerDataSet
{
    public int index;
    public List<Breaker> breaker;

    public BreakerDataSet()
    {
        index = -1;
        breaker = new List<Breaker>();
    }
}
