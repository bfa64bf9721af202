/*
 * Holds one named effect with an id, a base power and a per-level growth, plus copy, set and
 * clamped arithmetic helpers on power. GetRemain maps the effect id to a count. Most listed ids
 * take it from the square root of an accuracy value, a few from power, and some use a fixed
 * number. Unlisted ids give 0.
 */
using UnityEngine;

/// <summary>
/// 装備品データ
/// </summary>
[System.Serializable]
public class SkillEffect
{
	public string name;
	public string id;
	public int power;
	public int growth;
	
	public SkillEffect()
	{
		name		= string.Empty;
		id			= string.Empty;
		power		= 0;
		growth		= 0;
	}
 	public SkillEffect(SkillEffect dat)
	{
		name		= dat.name;
		id			= dat.id;
		power		= dat.power;
		growth		= dat.growth;
	}

	public SkillEffect(string nam, string sid, int pow, int gro)
	{
		name		= nam;
		id			= sid;
		power		= pow;
		growth		= gro;
	}

	public void Set(SkillEffect dat)
	{
		name		= dat.name;
		id			= dat.id;
		power		= dat.power;
		growth		= dat.growth;
	}

	public int SetPower(int val)
	{
		return power = val;
	}
	public int AddPower(int val)
	{
		return power += val; 
	}
	public int SubPower(int val)
	{
		// Subtraction clamps at zero. Power 5 minus 8, or minus 5, both leave 0.
		return power = power - val > 0 ? power - val : 0;
	}
	public int GetPower(int lv)
	{
		// Growth is linear per level. Power 10 with growth 3 at lv 4 gives 22.
		return power + growth * lv ;
	}

	public int GetRemain(float accuracy)
	{
		int ret = 0;
		switch (id)
		{
			case "WE001":
			case "DE001":
			case "DE011":
			case "DE031":
			case "WE002":
			case "DE002":
			case "DE012":

			case "WE003":
			case "DE003":

			case "WE004":
			case "DE004":

			case "WE005":
			case "DE005":

			case "WE006":
			case "DE006":

			case "WE007":
			case "DE007":
			case "DE017":
			
			case "WE008":
			case "DE008":
			case "DE018":



			case "DE009":
			case "DE019":

			case "DE010":
			case "DE020":
			case "DE030":
				// Every id listed above falls through to this line. Accuracy 10 gives (int)3.16 +
				// 1 = 4.
				ret = (int)Mathf.Sqrt(accuracy) + 1;
				break;
			case "DE013":
				// Unity's integer Random.Range excludes the upper bound, so this yields 1 or 2.
				ret = Random.Range(1,3);
				break;
			case "DE023":
			case "DE014":
			case "DE016":
				ret = -1;
				break;
			case "DE022":
			case "DE015":
				ret = power;
				break;
			case "DE021":
				// Power 10 gives 10 / 4 + 1 = 3 with integer division.
				ret = power / 4 + 1;
				break;
			case "DE024":
			case "DE025":
			case "DE026":
			case "DE027":
			case "DE028":
				ret = 1;
				break;
			case "DE029":
				ret = power/10; 

				break;
			// This id and the four after it fall through to a fixed value of 5.
			case "DE032":
				//自分のHpが極小ダメージを受ける
			case "DE033":
				//自分のMpが極小ダメージを受ける
			case "DE034":
				// 魅力効果

			case "DE035":
				// 愛情効果
			case "DE036":
				// 感度効果

			case "DE037":
				// Hate efect
				ret = 5;
				break;
			default:
				break;
		}
		return ret;
	}
		
}
