/*
 * Pairs a skill id with its SkillDataSet, where id -1 marks an empty entry, as Check and Clear
 * show. When the source entry has no skill data, the data is looked up by id in the user's
 * SkillData list. Otherwise the same object is shared rather than copied.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// スキル本のデータ
/// </summary>
[System.Serializable]
public class SkillList
{
	public int id;
	public SkillDataSet skillData;
	List<SkillDataSet> skilldat
	{ get {
		return gameDatas.Instance.userData.SkillData;
	} }
	
	public SkillList()
	{
		id			= -1;
		skillData	= new SkillDataSet();
	}
 	public SkillList(SkillList dat)
	{
		id			= dat.id;
		if (dat.skillData == null)
		{
			skillData = skilldat.Find(a => (a.id == dat.id));
		} else {
			skillData = dat.skillData;
		}
	}

	public void Set(SkillList dat)
	{
		id			= dat.id;
		if (dat.skillData == null)
		{
			skillData = skilldat.Find(a => (a.id == dat.id));
		} else {
			skillData = dat.skillData;
		}
	}
	public void Set(SkillDataSet dat)
	{
		id = dat.id;
		skillData = dat;
	}

	public bool Check()
	{
		return id > -1;
	}
	public void Clear()
	{
		id = -1;
		skillData = new SkillDataSet();
	}
}
