/*
 * Pairs a skill id and a level with its SkillDataSet, where id -1 means empty. Copies share the
 * source's skill object, or look it up by id when it is null. SetSkill instead builds a new
 * SkillDataSet from the entry that matches the current id.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// スキル本のデータ
/// </summary>
[System.Serializable]
public class SkillList3
{
	public int id;
	public int level;
	public SkillDataSet skillData;
	List<SkillDataSet> skilldat
	{ get {
		return gameDatas.Instance.userData.SkillData;
	} }
	
	public SkillList3()
	{
		id			= -1;
		level		= 0;
		skillData	= new SkillDataSet();
	}
 	public SkillList3(SkillList3 dat)
	{
		id			= dat.id;
		level		= dat.level;
		if (dat.skillData == null)
		{
			skillData = skilldat.Find(a => (a.id == dat.id));
		} else {
			skillData = dat.skillData;
		}
	}

	public void Set(SkillList3 dat)
	{
		id			= dat.id;
		level		= dat.level;
		if (dat.skillData == null)
		{
			skillData = skilldat.Find(a => (a.id == dat.id));
		} else {
			skillData = dat.skillData;
		}
	}
	public void SetSkill()
	{
		skillData = new SkillDataSet(skilldat.Find(a => (a.id == id)));

	}
}
