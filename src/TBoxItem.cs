/*
 * Holds an item id and a count, defaulting to id -1 and count 1. Add and Inc return the count
 * after changing it, so count 2 with Add(3) returns 5.
 */
using System;

[Serializable]
public class TBoxItem
{
	public	int		id;
	public	int		count;
	
	public TBoxItem()
	{
		id = -1;
		count = 1;
	}
	public TBoxItem( TBoxItem dat )
	{
		id = dat.id;
		count = dat.count;
	}
	public TBoxItem( int itemId, int cnt )
	{
		id = itemId;
		count = cnt;
	}
	public void Set( TBoxItem dat )
	{
		id = dat.id;
		count = dat.count;
	}
	public void Set( int itemId, int cnt )
	{
		id = itemId;
		count = cnt;
	}
	public int Add( int val )
	{
		return count += val;
	}
	public int Inc()
	{
		return ++ count;
	}
}
