/*
 * Holds a character's HP and MP maximums and six integer stats. It can build a copy, overwrite
 * itself from another set in place, or add another set onto its own values.
 */
using UnityEngine;

/// <summary>
/// 能力値 データ
/// </summary>
[System.Serializable]
public class AbilityData
{
	/// <summary>
	/// Only the max of hp and mp is zeroed. Any other HPMP fields keep their values.
	/// </summary>
	public void Clear()
	{
		hp.max = 0;	mp.max = 0;	pow = 0; def = 0; agi = 0;
		tec = 0; mnd = 0; she = 0;
	}

	public HPMP		hp;
	public HPMP		mp;
	public int		pow;		/// 腕力
	public int		def;		/// 体力
	public int		agi;		/// 俊敏性
	public int		tec;		/// 巧緻性
	public int		mnd;		/// 精神力
	public int		she;		/// 耐魔性

	public AbilityData()
	{
		hp = new HPMP(); mp = new HPMP(); pow = 0; def = 0; agi = 0;
		tec = 0; mnd = 0; she = 0;
	}

	public AbilityData( AbilityData dat )
	{
		// New HPMP objects are built from the source's, so the copy and the source hold different
		// hp/mp references.
		hp = new HPMP( dat.hp ); mp = new HPMP( dat.mp );
		pow = dat.pow; def = dat.def; agi = dat.agi;
		tec = dat.tec; mnd = dat.mnd; she = dat.she;
	}

	public void Set( AbilityData dat )
	{
		// Set writes into the existing hp and mp objects instead of replacing them, so outside
		// references to them stay tied to this instance.
		hp.Set( dat.hp ); mp.Set( dat.mp );
		pow = dat.pow; def = dat.def; agi = dat.agi;
		tec = dat.tec; mnd = dat.mnd; she = dat.she;
	}

	public void AddPow( int val )
	{
		pow += val;
	}
	public void AddDef( int val )
	{
		def += val;
	}
	public void AddAgi( int val )
	{
		agi += val;
	}
	public void AddTec( int val )
	{
		tec += val;
	}
	public void AddMnd( int val )
	{
		mnd += val;
	}
	public void AddShe( int val )
	{
		she += val;
	}

	public void AddAll( AbilityData dat )
	{
		// Each maximum is raised by the other set's max, and Max() is called right after that
		// raise. The six stats are then added with no clamping; e.g. pow 5 plus dat.pow 3 gives 8,
		// and a negative value lowers the stat.
		hp.AddMax( dat.hp.max ); hp.Max(); mp.AddMax( dat.mp.max ); mp.Max();
		AddPow( dat.pow ); AddDef( dat.def ); AddAgi( dat.agi );
		AddTec( dat.tec ); AddMnd( dat.mnd ); AddShe( dat.she );
	}
}
