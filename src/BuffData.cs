/*
 * Holds one entry: an id, a power and a remaining count, where -1 means the entry never runs out.
 * Buff keeps a list of these, sums the slots of their damage methods each turn, and uses DecRemain
 * and CheckRemain to decide expiry. getPanelName and CheckID map the id to a resource name and a
 * prefix index.
 */
using System.Collections.Generic;

[System.Serializable]
public class BuffData
{
	public string id;

	public int power;

	public int remain;

	public BuffData()
	{
		id = string.Empty;
		power = 0;
		remain = 0;
	}

	public BuffData(BuffData dat)
	{
		id = dat.id;
		power = dat.power;
		remain = dat.remain;
	}

	public BuffData(string sid, int pow, int rem)
	{
		id = sid;
		power = pow;
		remain = rem;
	}

	public void Set(BuffData dat)
	{
		id = dat.id;
		power = dat.power;
		remain = dat.remain;
	}

	public void Set(string sid, int pow, int rem)
	{
		id = sid;
		power = pow;
		remain = rem;
	}

	/// <summary>
	/// Only DE007 gives damage, and only while hp.now is above 1: power*2 plus 2% of hp.now, capped
	/// at hp.now-1 so HP never reaches 0. Example: power 10 with hp.now 100 gives 22; with hp.now 5
	/// it gives 20, capped to 4.
	/// </summary>
	public List<int> CheckDotDamageDungeon(HPMP hp, HPMP mp, List<int> resist)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(0);
		// The assignment sits inside the condition, so slot 0 is computed only after id and hp.now
		// pass.
		if (id == "DE007" && hp.now > 1 && (list[0] = power * 2 + (int)(hp.now * 0.02f)) > hp.now - 1)
		{
			list[0] = hp.now - 1;
		}
		return list;
	}

	/// <summary>
	/// Slot 0 takes the hp-based values, slot 1 takes BU052 and BU008, and only DE022 sets slot 2.
	/// DE006 gives power*2 plus 2% of hp.max, DE017 power plus 2% of hp.max, DE007 power*2 plus 2%
	/// of hp.now, all truncated. Example: DE006 with power 10 and hp.max 500 gives 30.
	/// </summary>
	public List<int> CheckDotDamage(HPMP hp, HPMP mp, List<int> resist)
	{
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(0);
		list.Add(0);
		switch (id)
		{
		case "DE006":
			list[0] = power * 2 + (int)(hp.max * 0.02f);
			break;
		case "DE017":
			list[0] = power + (int)(hp.max * 0.02f);
			break;
		case "DE007":
			list[0] = power * 2 + (int)(hp.now * 0.02f);
			break;
		default:
			switch (id)
			{
			case "DE036":
			case "DE037":
			case "DE032":
			case "DE033":
			case "DE034":
			case "DE035":
				if (resist.Count >= 6)
				{
					// The id number minus 32 picks the resist slot, so DE032 reads resist[0] and
					// DE037 reads resist[5]. Example in integer math: power 50 with resist 20
					// gives 50*80/100 = 40.
					list[0] = power * (100 - resist[int.Parse(id.Substring(2)) - 32]) / 100;
				}
				break;
			default:
				switch (id)
				{
				case "BU052":
				case "BU008":
					// These, like BU007 and BU053 below, give the negated power, the opposite sign
					// to the damage cases.
					list[1] = -power;
					break;
				default:
					if (id == "BU007")
					{
						list[0] = -power;
					}
					else if (id == "BU053")
					{
						list[0] = -power;
					}
					break;
				}
				break;
			case "DE022":
				// DE022 acts only when remain is 1: slot 0 gets all of hp.now and slot 2 gets 2.
				if (remain == 1)
				{
					list[0] = hp.now;
					list[2] = 2;
				}
				break;
			}
			break;
		}
		return list;
	}

	/// <summary>
	/// Ids not listed return null, and some ids share a name, such as BU054 and BU057.
	/// </summary>
	public string getPanelName()
	{
		string result = null;
		switch (id)
		{
		case "ST001":
			result = "sk40_000";
			break;
		case "ST002":
			result = "sk41_000";
			break;
		case "ST003":
			result = "sk42_000";
			break;
		case "ST004":
			result = "sk43_000";
			break;
		case "ST005":
			result = "sk44_000";
			break;
		case "ST006":
			result = "sk45_000";
			break;
		case "ST007":
			result = "sk46_000";
			break;
		case "ST008":
			result = "sk47_000";
			break;
		case "WE001":
			result = "sk40_010";
			break;
		case "WE002":
			result = "sk41_010";
			break;
		case "WE003":
			result = "sk42_010";
			break;
		case "WE004":
			result = "sk43_010";
			break;
		case "WE005":
			result = "sk44_010";
			break;
		case "WE006":
			result = "sk45_010";
			break;
		case "WE007":
			result = "sk46_010";
			break;
		case "WE008":
			result = "sk47_010";
			break;
		case "BU028":
			result = "sk19_010";
			break;
		case "BU026":
			result = "sk12_020";
			break;
		case "BU055":
			result = "sk14_000";
			break;
		case "BU057":
			result = "sk15_000";
			break;
		case "BU015":
			result = "sk15_020";
			break;
		case "BU054":
			result = "sk15_000";
			break;
		case "BU059":
			result = "sk16_000";
			break;
		case "BU058":
			result = "sk13_000";
			break;
		case "BU001":
			result = "sk18_000";
			break;
		case "BU056":
			result = "sk18_000";
			break;
		case "BU019":
		case "BU031":
			result = "sk19_000";
			break;
		case "BU027":
			result = "sk19_010";
			break;
		case "BU020":
		case "BU030":
			result = "sk20_000";
			break;
		case "BU029":
			result = "sk20_010";
			break;
		case "BU024":
			result = "sk21_000";
			break;
		case "BU025":
			result = "sk21_010";
			break;
		case "BU032":
			result = "sk22_000";
			break;
		case "BU007":
			result = "sk23_000";
			break;
		case "BU008":
			result = "sk24_000";
			break;
		case "BU011":
			result = "sk25_000";
			break;
		case "BU060":
			result = "sk76_000";
			break;
		case "BU018":
			result = "sk25_020";
			break;
		case "BU005":
			result = "sk26_000";
			break;
		case "BU006":
			result = "sk27_000";
			break;
		case "BU016":
		case "BU017":
			result = "sk31_000";
			break;
		case "BU003":
			result = "sk32_000";
			break;
		case "BU004":
			result = "sk32_010";
			break;
		case "BU022":
			result = "sk34_000";
			break;
		case "BU013":
			result = "sk35_000";
			break;
		case "BU014":
			result = "sk36_000";
			break;
		case "BU040":
			result = "sk37_000";
			break;
		case "BU041":
		case "BU023":
			result = "sk37_010";
			break;
		case "BU042":
			result = "sk37_020";
			break;
		case "BU043":
			result = "sk37_030";
			break;
		case "BU044":
			result = "sk37_040";
			break;
		case "BU045":
			result = "sk37_050";
			break;
		case "BU012":
			result = "sk38_060";
			break;
		case "BU034":
			result = "sk38_000";
			break;
		case "BU035":
			result = "sk38_010";
			break;
		case "BU036":
			result = "sk38_020";
			break;
		case "BU037":
			result = "sk38_030";
			break;
		case "BU038":
			result = "sk38_040";
			break;
		case "BU039":
			result = "sk38_050";
			break;
		case "BU052":
			result = "sk03_060";
			break;
		case "BU053":
			result = "sk37_060";
			break;
		case "DE001":
			result = "sk60_000";
			break;
		case "DE002":
			result = "sk60_010";
			break;
		case "DE003":
			result = "sk61_000";
			break;
		case "DE004":
			result = "sk62_000";
			break;
		case "DE005":
			result = "sk62_010";
			break;
		case "DE006":
			result = "sk63_000";
			break;
		case "DE007":
			result = "sk64_000";
			break;
		case "DE008":
			result = "sk65_000";
			break;
		case "DE009":
			result = "sk66_000";
			break;
		case "DE010":
			result = "sk67_000";
			break;
		case "DE011":
			result = "sk68_000";
			break;
		case "DE012":
			result = "sk69_000";
			break;
		case "DE013":
			result = "sk69_010";
			break;
		case "DE014":
			result = "sk70_000";
			break;
		case "DE015":
			result = "sk71_000";
			break;
		case "DE016":
			result = "sk73_000";
			break;
		case "DE017":
			result = "sk72_000";
			break;
		case "DE018":
			result = "sk25_010";
			break;
		case "DE019":
			result = "sk26_010";
			break;
		case "DE020":
			result = "sk27_010";
			break;
		case "DE021":
			result = "sk73_010";
			break;
		case "DE022":
			result = "sk73_000";
			break;
		case "DE023":
			result = "sk74_000";
			break;
		case "DE024":
			result = "sk00_010";
			break;
		case "DE025":
			result = "sk00_020";
			break;
		case "DE026":
			result = "sk00_030";
			break;
		case "DE027":
			result = "sk00_040";
			break;
		case "DE028":
			result = "sk00_050";
			break;
		case "DE030":
			result = "sk70_010";
			break;
		case "DE031":
			result = "sk75_000";
			break;
		case "DE032":
			result = "sk39_000";
			break;
		case "DE033":
			result = "sk39_010";
			break;
		case "DE034":
			result = "sk39_020";
			break;
		case "DE035":
			result = "sk39_030";
			break;
		case "DE036":
			result = "sk39_040";
			break;
		case "DE037":
			result = "sk39_050";
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns where the id's first two characters fall in this list, or -1 if they are not listed;
	/// an id shorter than two characters makes Substring throw.
	/// </summary>
	public int CheckID()
	{
		List<string> list = new List<string>();
		list.Add("WE");
		list.Add("ST");
		list.Add("KI");
		list.Add("DE");
		list.Add("AT");
		list.Add("RE");
		list.Add("CU");
		list.Add("BU");
		list.Add("PA");
		list.Add("OT");
		return list.FindIndex((string a) => a == id.Substring(0, 2));
	}

	public void SetRemain(int val)
	{
		remain = val;
	}

	/// <summary>
	/// remain stops at 0 and -1 is left as it is, so a never-expiring entry stays active.
	/// </summary>
	public bool DecRemain()
	{
		if (remain > 0)
		{
			remain--;
		}
		return CheckRemain();
	}

	public bool CheckRemain()
	{
		return remain > 0 || remain == -1;
	}
}
