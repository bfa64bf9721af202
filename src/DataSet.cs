using System.Collections.Generic;

/// <summary>
/// Read view of a loaded data table (gameDatas.loadDataSetDynamicCached), indexed by record
/// number, which is the record's place in the table.
/// </summary>
public class DataSet<T>
{
    private List<T> m_list;

    public DataSet(List<T> list)
    {
        m_list = list;
    }

    public T this[int index]
    {
        get { return m_list[index]; }
    }

    public static implicit operator DataSet<T>(List<T> list)
    {
        return new DataSet<T>(list);
    }
}
