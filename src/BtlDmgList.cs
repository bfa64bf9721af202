/*
 * Groups six BtlDmgListData entries for one battle damage result. Each Check method returns one
 * entry's sw.
 */
using System;

[Serializable]
public class BtlDmgList
{
	public BtlDmgListData hpAT;
	public BtlDmgListData mpAT;
	public BtlDmgListData adAT;
	public BtlDmgListData ctAT;
	public BtlDmgListData hpRE;
	public BtlDmgListData mpRE;

	public BtlDmgList ()
	{
		hpAT = new BtlDmgListData();
		mpAT = new BtlDmgListData();
		adAT = new BtlDmgListData();
		ctAT = new BtlDmgListData();
		hpRE = new BtlDmgListData();
		mpRE = new BtlDmgListData();
	}

	public int CheckHPAT ()
	{
		return hpAT.sw;
	}

	public int CheckMPAT ()
	{
		return mpAT.sw;
	}

	public int CheckADAT ()
	{
		return adAT.sw;
	}

	public int CheckCTAT ()
	{
		return ctAT.sw;
	}

	public int CheckHPRE ()
	{
		return hpRE.sw;
	}

	public int CheckMPRE ()
	{
		return mpRE.sw;
	}

	/// <summary>
	/// True if any sw is positive. False when every sw is zero or negative.
	/// </summary>
	public bool CheckAll ()
	{
		if( hpAT.sw <= 0 && mpAT.sw <= 0 &&
			adAT.sw <= 0 && ctAT.sw <= 0 &&
			hpRE.sw <= 0 && mpRE.sw <= 0 ) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// True only when every val is 0, e.g. when all switches are off, since Set then forces val to
	/// 0.
	/// </summary>
	public bool CheckMiss()
	{
		if( hpAT.val != 0 || mpAT.val != 0 || 
			adAT.val != 0 || ctAT.val != 0 || 
				hpRE.val != 0 || mpRE.val != 0 ) {
			return false;
		}
		
		return true;
	}

	public void Clear ()
	{
		hpAT.Clear();
		mpAT.Clear();
		adAT.Clear();
		ctAT.Clear();
		hpRE.Clear();
		mpRE.Clear();
	}
}
