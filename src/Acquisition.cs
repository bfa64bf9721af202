/*
 * Describes one obtainable thing (id, name, count, percent chance) and rolls whether that count is
 * obtained.
 */
using UnityEngine;

/// <summary>
/// 取得情報
/// </summary>
[System.Serializable]
public class Acquisition
{
	/// <summary>
	/// 取得可能か否かのチェック.
	/// 取得可能なら乱数取得でどれだけの数が取れるか返す
	/// </summary>
	/// <returns>The get.</returns>
	public int CheackGet()
	{
		// Integer Random.Range excludes the upper bound, so rnd is 0..99. A rate of 30 succeeds
		// for 0..29, rate 0 never succeeds, and rate 100 or more always does.
		int rnd = Random.Range( 0, 100 );
		if( rnd >= rate )
			return 0;

		return count;
	}

	public int		id;			/// 取得するものの唯1のidを指定
	public string	name;		/// 名前。※必須
	public int		count;		/// 取得できるかず。slotがmoneyで場合は取得できるお金を指定。
	public int		rate;		/// 取得する確率。(0〜100)

	public Acquisition()
	{
		id = -1; name = string.Empty; count = 0; rate = 0;
	}

	public Acquisition( Acquisition dat )
	{
		id = dat.id; name = dat.name; count = dat.count; rate = dat.rate;
	}

	public void Set( Acquisition dat )
	{
		id = dat.id; name = dat.name; count = dat.count; rate = dat.rate;
	}
}
