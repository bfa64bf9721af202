/// <summary>
/// Holds the conditions for wearing equipment (job, gender, level and exclusive); gender and
/// exclusive default to -1, and copying takes all four fields.
/// </summary>
[System.Serializable]
public class EquipLimit
{
	public int job;
	public int gender;
	public int level;
	public int exclusive;

	public EquipLimit ()
	{
		job = 0;
		gender = -1;//0男1女
		level = 0;
		exclusive = -1;//0専用
	}

	public EquipLimit (EquipLimit dat)
	{
		job = dat.job;
		gender = dat.gender;
		level = dat.level;
		exclusive = dat.exclusive;
	}

	public void Set (EquipLimit dat)
	{
		job = dat.job;
		gender = dat.gender;
		level = dat.level;
		exclusive = dat.exclusive;
	}
}
