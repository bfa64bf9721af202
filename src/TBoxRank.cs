/*
 * Holds a list of TBoxItem entries. The copy constructor and Set replace it with a CloneObj copy
 * of the other list, or with an empty list when that list is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TBoxRank
{
	public	List<TBoxItem>				tBItem;
	
	public TBoxRank()
	{
		tBItem = new List<TBoxItem>();
	}
	public TBoxRank( TBoxRank dat )
	{
		tBItem = ( dat.tBItem == null ) ? new List<TBoxItem>() : CloneObj.CloneObject<List<TBoxItem>>( dat.tBItem );
	}
	public void Set( TBoxRank dat )
	{
		tBItem = ( dat.tBItem == null ) ? new List<TBoxItem>() : CloneObj.CloneObject<List<TBoxItem>>( dat.tBItem );
	}

	public int GetItem()
	{
		// Returns a random index from 0 to Count minus one, not the item itself.
		return UnityEngine.Random.Range( 0, tBItem.Count );
	}
}
