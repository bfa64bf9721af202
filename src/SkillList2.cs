/*
 * Like a skill entry with a usedRate, but every set builds a new SkillDataSet, either from the
 * source or from the user's SkillData entry with the matching id. So it never holds the source's
 * object. Set(SkillDataSet) replaces only the skill data and leaves id and usedRate unchanged.
 * SetSkill reloads the data from the current id.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// スキル本のデータ
/// </summary>
[System.Serializable]
public class SkillList2
{
	public int id;
	public int usedRate;
	public SkillDataSet skillData;
	List<SkillDataSet> skilldat
	{ get {
		return gameDatas.Instance.userData.SkillData;
	} }
	
	public SkillList2()
	{
		id			= -1;
		usedRate	= 0;
		skillData	= new SkillDataSet();
	}
 	public SkillList2(SkillList2 dat)
	{
		id		= dat.id;
		usedRate= dat.usedRate;
		if(dat.skillData == null)
		{
			skillData = new SkillDataSet(skilldat.Find(a=>(a.id == dat.id)));
		} else {
			skillData = new SkillDataSet(dat.skillData);
		}
	}
	public void Set(SkillList2 dat)
	{
		id		= dat.id;
		usedRate= dat.usedRate;
		if(dat.skillData == null)
		{
			skillData = new SkillDataSet(skilldat.Find(a=>(a.id == dat.id)));
		} else {
			skillData = new SkillDataSet(dat.skillData);
		}
	}
	public void Set(SkillDataSet sk)
	{
		skillData = new SkillDataSet(sk);
	}
	public void Set(int skillid, int usedRat)
	{
		id		= skillid;
		usedRate= usedRat;
		skillData = new SkillDataSet(skilldat.Find(a => (a.id == skillid)));
	}

	public void SetSkill()
	{
		skillData = new SkillDataSet(skilldat.Find(a => (a.id == id)));

	}
}
