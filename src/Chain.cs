/// <summary>
/// Serializable pair of a member count and a score, with copy and set helpers.
/// </summary>
[System.Serializable]
public class Chain
{
	public int members;

	public int score;

	public Chain()
	{
		members = 0;
		score = 0;
	}

	public Chain(Chain dat)
	{
		members = dat.members;
		score = dat.score;
	}

	public Chain(int mem, int sco)
	{
		members = mem;
		score = sco;
	}

	public void Set(Chain dat)
	{
		members = dat.members;
		score = dat.score;
	}

	public void Set(int mem, int sco)
	{
		members = mem;
		score = sco;
	}
}
