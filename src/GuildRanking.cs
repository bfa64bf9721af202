/*
 * Keeps a fixed-length list of Chain entries, sorted by score from highest to lowest. A new
 * ranking has 10 empty entries. Set(mem, sco) adds an entry, sorts again and drops the last entry,
 * so the length never changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;


/// <summary>
/// ギルド連鎖ランキング
/// </summary>
[System.Serializable]
public class GuildRanking 
{
	//ギルド連鎖ランキング
	public List<Chain> chain;

	public GuildRanking()
	{
		chain = new List<Chain>{
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain (),
			new Chain ()
		};
	}

	public GuildRanking(GuildRanking dat)
	{
		chain = CloneObj.CloneObject(dat.chain);
		// b.score - a.score puts higher scores first.
		chain.Sort((Chain a,Chain b) => b.score - a.score);	//降順
	}

	public void Set(GuildRanking dat)
	{
		chain = CloneObj.CloneObject(dat.chain);
		chain.Sort((Chain a,Chain b) => b.score - a.score);	//降順
	}

	//指定パラで代入
	public void Set(int mem,int sco)
	{
		chain.Add (new Chain (mem,sco));
		chain.Sort((Chain a,Chain b) => b.score - a.score);
		// After sorting, the last entry has the lowest score. That may be the entry just added, in
		// which case the ranking ends up unchanged.
		chain.RemoveAt (chain.Count - 1);
	}
}
