/*
 * Keeps a list of BuffData entries, each an id with a power and a remaining count, and answers
 * queries about them by id. SetBuff adds entries through SetBuffProc, which appends an id only
 * when it is absent, updates an existing id only with better values, and caps the list at 12
 * entries. TurnUpBuff counts down every entry except BU019, BU020 and BU024, which count down
 * through DecBuff instead. The damage methods add up each entry's per-turn slots from BuffData,
 * and the lookup methods return power, remain or flag codes.
 */
using System.Collections.Generic;

[System.Serializable]
public class Buff
{
	public List<BuffData> data;

	public Buff()
	{
		data = new List<BuffData>();
	}

	public Buff(Buff dat)
	{
		data = CloneObj.CloneObject(dat.data);
	}

	/// <summary>
	/// Pre-fills val default entries with an empty id, power 0 and remain 0; they count toward the
	/// 12-entry limit in SetBuffProc.
	/// </summary>
	public Buff(int val)
	{
		data = new List<BuffData>();
		for (int i = 0; i < val; i++)
		{
			data.Add(new BuffData());
		}
	}

	public void Set(Buff dat)
	{
		data = CloneObj.CloneObject(dat.data);
	}

	/// <summary>
	/// Returns bit flags, 1 for DE003 and 2 for DE008, so both give 3 and neither gives 0.
	/// </summary>
	public int CheckDE003008()
	{
		int num = 0;
		if (FindBuff("DE003"))
		{
			num |= 1;
		}
		if (FindBuff("DE008"))
		{
			num |= 2;
		}
		return num;
	}

	public List<int> CheckDotDamageDungeon(HPMP hp, HPMP mp, List<int> resist)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(0);
		foreach (BuffData datum in data)
		{
			List<int> damage = datum.CheckDotDamageDungeon(hp, mp, resist);
			list[0] += damage[0];
			list[1] += damage[1];
		}
		return list;
	}

	/// <summary>
	/// Slots 0 and 1 are summed over all entries, but each entry overwrites slot 2, so it holds the
	/// last entry's value; with no entries all three are 0.
	/// </summary>
	public List<int> CheckDotDamage(HPMP hp, HPMP mp, List<int> resist)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(0);
		list.Add(0);
		foreach (BuffData datum in data)
		{
			List<int> damage = datum.CheckDotDamage(hp, mp, resist);
			list[0] += damage[0];
			list[1] += damage[1];
			list[2] = damage[2];
		}
		return list;
	}

	/// <summary>
	/// Later checks override earlier ones, so the order sets priority: DE001, DE002, DE014 or DE013
	/// always yield 1; otherwise the last one present of DE004 (2), DE005 (3), DE011 (4) and DE015
	/// (5) wins. Example: DE004 with DE015 gives 5, and adding DE002 gives 1; no match gives 0.
	/// </summary>
	public int CheckImproper()
	{
		int result = 0;
		if (data.FindIndex((BuffData a) => a.id == "DE004") > -1)
		{
			result = 2;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE005") > -1)
		{
			result = 3;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE011") > -1)
		{
			result = 4;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE015") > -1)
		{
			result = 5;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE001") > -1)
		{
			result = 1;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE002") > -1)
		{
			result = 1;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE014") > -1)
		{
			result = 1;
		}
		if (data.FindIndex((BuffData a) => a.id == "DE013") > -1)
		{
			result = 1;
		}
		return result;
	}

	public bool CheckBuff()
	{
		return data.Count > 0;
	}

	public void SetBuff(BuffData dat)
	{
		SetBuffProc(dat.id, dat.power, dat.remain);
	}

	public void SetBuff(string sid, int pow, int rem)
	{
		SetBuffProc(sid, pow, rem);
	}

	/// <summary>
	/// Handles only an incoming DE004 when a DE004 already exists: the existing entry becomes
	/// DE005, keeping its own power and remain if the new power is lower, otherwise taking the new
	/// ones (ties take the new). A true result makes SetBuffProc stop.
	/// </summary>
	public bool CheckChangeID(BuffData bd)
	{
		bool result = false;
		if (bd.id == "DE004")
		{
			int num;
			if ((num = data.FindIndex((BuffData a) => a.id == bd.id)) > -1)
			{
				if (bd.power < data[num].power)
				{
					data[num].Set("DE005", data[num].power, data[num].remain);
				}
				else
				{
					data[num].Set("DE005", bd.power, bd.remain);
				}
				result = true;
			}
		}
		return result;
	}

	public string GetBuffList()
	{
		string text = string.Empty;
		foreach (BuffData datum in data)
		{
			text += string.Format("効果[{0}] 性能：{1} 時間：{2}　\n", datum.id, datum.power, datum.remain);
		}
		return text;
	}

	public void SetBuffProc(string sid, int pow, int rem)
	{
		BuffData bd = new BuffData(sid, pow, rem);
		if (CheckChangeID(bd))
		{
			return;
		}
		int num;
		if ((num = data.FindIndex((BuffData a) => a.id == bd.id)) == -1)
		{
			// A DE004 is not added while a DE005 is present.
			if (sid != "DE004" || (sid == "DE004" && data.FindIndex((BuffData a) => a.id == "DE005") == -1))
			{
				BuffData buffData = new BuffData(bd);
				// Add appends, so index 0 is the oldest entry and is dropped to make room for the
				// 13th.
				if (data.Count >= 12)
				{
					data.RemoveAt(0);
				}
				data.Add(buffData);
			}
		}
		else if (data[num].power < pow || data[num].id == "BU018")
		{
			// Reached for a higher power or for any BU018, so a BU018 can also be weakened or
			// shortened here.
			data[num].power = pow;
			data[num].remain = rem;
		}
		else if (data[num].power == pow && data[num].remain < rem)
		{
			// Equal power only extends remain; a weaker, or an equal and shorter, application is
			// ignored.
			data[num].remain = rem;
		}
	}

	public bool SetBuffPower(string sid, int pow)
	{
		int num;
		if ((num = data.FindIndex((BuffData a) => a.id == sid)) > -1)
		{
			data[num].power = pow;
		}
		return num > -1;
	}

	public bool AddBuffPower(string sid, int val)
	{
		int num;
		if ((num = data.FindIndex((BuffData a) => a.id == sid)) > -1)
		{
			data[num].power += val;
		}
		return num > -1;
	}

	public bool SubBuffPower(string sid, int val)
	{
		int num;
		if ((num = data.FindIndex((BuffData a) => a.id == sid)) > -1)
		{
			// Power is clamped at 0 and an entry that reaches 0 is removed, yet the result still
			// reports that the id was found. Example: power 5 and val 8 give 0 and a removal.
			data[num].power = ((data[num].power - val > 0) ? (data[num].power - val) : 0);
			if (data[num].power == 0)
			{
				DelBuff(sid);
			}
		}
		return num > -1;
	}

	/// <summary>
	/// BU012 absorbs damage up to its remain, and its power is kept equal to what is left. Example:
	/// remain 30 and dam 12 leave 18 and return 0; dam 40 removes it and returns 10; dam 30 removes
	/// it and returns 0.
	/// </summary>
	public int SubWall(int dam)
	{
		int result = dam;
		BuffData buffData;
		if ((buffData = data.Find((BuffData a) => a.id == "BU012")) != null)
		{
			if (dam < buffData.remain)
			{
				buffData.remain -= dam;
				buffData.power = buffData.remain;
				result = 0;
			}
			else
			{
				result = dam - buffData.remain;
				data.RemoveAll((BuffData a) => a.id == "BU012");
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true while the entry is still active; returns false for other ids, for an absent id,
	/// or once the entry has expired and been removed.
	/// </summary>
	public bool DecBuff(string eid)
	{
		bool result = false;
		string text = eid;
		if (text == "BU019" || text == "BU020" || text == "BU024")
		{
			BuffData buffData;
			if ((buffData = data.Find((BuffData a) => a.id == eid)) != null)
			{
				buffData.DecRemain();
				if (buffData.CheckRemain())
				{
					result = true;
				}
				else
				{
					data.RemoveAll((BuffData a) => a.id == eid);
				}
			}
		}
		return result;
	}

	public bool DelBuff(string eid)
	{
		return data.RemoveAll((BuffData a) => a.id == eid) > 0;
	}

	public void DelBuff(List<string> eid)
	{
		foreach (string item in eid)
		{
			DelBuff(item);
		}
	}

	/// <summary>
	/// Ids listed here are skipped by DelBuff(int); idx must be a valid index.
	/// </summary>
	public bool CheckUndel(int idx)
	{
		bool result = false;
		switch (data[idx].id)
		{
		case "DE013":
		case "DE023":
		case "DE033":
		case "DE015":
		case "DE025":
		case "DE035":
		case "DE017":
		case "DE027":
		case "DE037":
		case "DE021":
		case "DE022":
		case "DE032":
		case "DE024":
		case "DE034":
		case "DE026":
		case "DE036":
		case "DE028":
		case "DE030":
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// After RemoveAt the next entry shifts into slot i, so i advances only past kept entries.
	/// Example: [DE013, BU001, BU002] with co 1 removes BU001.
	/// </summary>
	public void DelBuff(int co)
	{
		int i = 0;
		int num = 0;
		while (num < co && i < data.Count)
		{
			if (!CheckUndel(i))
			{
				data.RemoveAt(i);
				num++;
			}
			else
			{
				i++;
			}
		}
	}

	public void DelDeath()
	{
		data.RemoveAll((BuffData a) => a.id != "BU016" && a.id != "BU017");
	}

	public void DelBleeding()
	{
		data.RemoveAll((BuffData a) => a.id != "BU017");
	}

	/// <summary>
	/// DecRemain leaves 0 and -1 unchanged. With rmflg, expired entries are removed; without it
	/// they keep their place with an empty id and power 0, and still count toward the 12-entry
	/// limit.
	/// </summary>
	public void TurnUpBuff(bool rmflg)
	{
		for (int i = 0; i < data.Count; i++)
		{
			string iD = data[i].id;
			if (iD != "BU019" && iD != "BU020" && iD != "BU024")
			{
				data[i].DecRemain();
			}
		}
		if (rmflg)
		{
			data.RemoveAll((BuffData a) => a.remain == 0);
			return;
		}
		for (int num = 0; num < data.Count; num++)
		{
			if (data[num].remain == 0)
			{
				data[num].id = string.Empty;
				data[num].power = 0;
			}
		}
	}

	public void BuffExtension(int ex)
	{
		for (int i = 0; i < data.Count; i++)
		{
			// ex is a percentage, and the result is truncated: remain 10 with ex 150 gives 15,
			// remain 3 with ex 50 gives 1. Permanent entries (remain -1) are left as they are.
			if (data[i].remain != -1)
			{
				data[i].remain = (int)((float)(data[i].remain * ex) / 100f);
			}
		}
	}

	/// <summary>
	/// atr 0 to 5 selects BU040 to BU045 in order; any other atr, or a missing entry, returns 0.
	/// </summary>
	public int CheckAttSupport(int atr)
	{
		int num = -1;
		switch (atr)
		{
		case 0:
			num = data.FindIndex((BuffData a) => a.id == "BU040");
			break;
		case 1:
			num = data.FindIndex((BuffData a) => a.id == "BU041");
			break;
		case 2:
			num = data.FindIndex((BuffData a) => a.id == "BU042");
			break;
		case 3:
			num = data.FindIndex((BuffData a) => a.id == "BU043");
			break;
		case 4:
			num = data.FindIndex((BuffData a) => a.id == "BU044");
			break;
		case 5:
			num = data.FindIndex((BuffData a) => a.id == "BU045");
			break;
		}
		if (num == -1)
		{
			return 0;
		}
		return data[num].power;
	}

	/// <summary>
	/// Works like CheckAttSupport, with atr 0 to 5 selecting BU034 to BU039.
	/// </summary>
	public int CheckDefSupport(int atr)
	{
		int num = -1;
		switch (atr)
		{
		case 0:
			num = data.FindIndex((BuffData a) => a.id == "BU034");
			break;
		case 1:
			num = data.FindIndex((BuffData a) => a.id == "BU035");
			break;
		case 2:
			num = data.FindIndex((BuffData a) => a.id == "BU036");
			break;
		case 3:
			num = data.FindIndex((BuffData a) => a.id == "BU037");
			break;
		case 4:
			num = data.FindIndex((BuffData a) => a.id == "BU038");
			break;
		case 5:
			num = data.FindIndex((BuffData a) => a.id == "BU039");
			break;
		}
		if (num == -1)
		{
			return 0;
		}
		return data[num].power;
	}

	public bool CheckDeadly()
	{
		return data.FindIndex((BuffData a) => a.id == "DE014" || a.id == "DE016") > -1;
	}

	/// <summary>
	/// Returns 0 both when sid is absent and when its power is 0; FindBuff tells these apart.
	/// </summary>
	public int CheckBuff(string sid)
	{
		int num = -1;
		num = data.FindIndex((BuffData a) => a.id == sid);
		if (num == -1)
		{
			return 0;
		}
		return data[num].power;
	}

	public string CheckBuffList()
	{
		string text = "異常支援リスト　";
		for (int i = 0; i < data.Count; i++)
		{
			text = text + data[i].id + "=" + data[i].power + "/";
		}
		return text;
	}

	/// <summary>
	/// Returns -1 when sid is absent, the same value CheckRemain treats as never expiring.
	/// </summary>
	public int GetBuffRemain(string sid)
	{
		int num = -1;
		num = data.FindIndex((BuffData a) => a.id == sid);
		if (num != -1)
		{
			return data[num].remain;
		}
		return num;
	}

	public bool FindBuff(string sid)
	{
		return data.FindIndex((BuffData a) => a.id == sid) > -1;
	}

	public void Clear()
	{
		data.Clear();
	}
}
