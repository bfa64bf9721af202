/// <summary>
/// Serializable counters of entries, kills and destructions, with mask as a stage value that the
/// Inc methods move forward. The copy constructor and both Set overloads overwrite all four fields.
/// </summary>
[System.Serializable]
public class MobInfo
{
	// 1 始め、2 中間、3 終わり、4 倒すまで
	// 　100体付きも
	// 　建物の一団も
	public int mask;
	public int entry;
	public int killed;
	public int destruction;

	public MobInfo()
	{
		this.mask = 0;
		this.entry = 0;
		this.killed = 0;
		this.destruction = 0;
	}

	public MobInfo(MobInfo dat)
	{
		this.mask = dat.mask;
		this.entry = dat.entry;
		this.killed = dat.killed;
		this.destruction = dat.destruction;
	}

	public void Set(MobInfo dat)
	{
		this.mask = dat.mask;
		this.entry = dat.entry;
		this.killed = dat.killed;
		this.destruction = dat.destruction;
	}

	public void Set(int mas, int ent, int kil, int des)
	{
		this.mask = mas;
		this.entry = ent;
		this.killed = kil;
		this.destruction = des;
	}

	public void IncEntry()
	{
		// Entry counts 1–19 give mask 1, 20–99 give 2, and 100 or more give 3 unless mask is
		// already 4. For example, the 100th entry turns 2 into 3.
		this.mask = (++this.entry < 100) ? ((this.entry < 20) ? 1 : 2) : ((this.mask == 4) ? 4 : 3);
	}

	public void IncKilled(int publicKilling)
	{
		// mask becomes 4 only when it is already 3 and killed has reached publicKilling.
		// IncDestruction does the same with a fixed threshold of 10.
		this.mask = (++this.killed < publicKilling || this.mask != 3) ? this.mask : 4;
	}

	public void IncDestruction()
	{
		this.mask = (++this.destruction < 10 || this.mask != 3) ? this.mask : 4;
	}
}
