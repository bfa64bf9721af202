using System.Collections.Generic;

/// <summary>
/// Skill ids one unit has chosen in the current turn (HPPerFlg keeps one per monster).
/// </summary>
[System.Serializable]
public class UseSkillList
{
    public List<int> skills;

    public UseSkillList()
    {
        skills = new List<int>();
    }

    public void AddUseSkill(int sid)
    {
        skills.Add(sid);
    }

    /// <summary>
    /// Returns the list itself, so callers see later additions.
    /// </summary>
    public List<int> GetUseSkill()
    {
        return skills;
    }

    public void RemoveAtUseSkill(int idx)
    {
        if (idx > -1 && idx < skills.Count)
        {
            skills.RemoveAt(idx);
        }
    }

    public void RemoveIDUseSkill(int id)
    {
        skills.RemoveAll(a => a == id);
    }

    public void ClearUseSkill()
    {
        skills.Clear();
    }
}
