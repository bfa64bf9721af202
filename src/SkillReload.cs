/*
 * Rebuilds the user's skill list from a freshly loaded skill table and keeps the levels already
 * reached. LoadSkillData records id and level pairs from the current user list into idlvl. It
 * loads the dynamic SkillDataSet list and copies each matching level onto it. It then replaces the
 * user list; if loading returns null, the old list stays.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillReload
{
    private List <IDLevel> idlvl;

    public SkillReload()
    {
        idlvl = new List <IDLevel>() ;
    }

    public void LoadSkillData()
    {
        foreach ( SkillDataSet i in gameDatas.Instance.userData.SkillData )
        {
            idlvl.Add( new IDLevel( i.id, i.level ) );
        }

        List <SkillDataSet> skills = gameDatas.loadDataSetDynamic <SkillDataSet>();
        if ( skills == null )
        {
            return;
        }

    	for ( int i = 0; i < skills.Count; ++i )
        {
            // Skills with no recorded id keep the level from the loaded table.
            int wk = idlvl.FindIndex( a => a.id == skills[i].id );
            if ( wk > -1 )
            {
                skills[i].level = idlvl[wk].lv;
            }
        }       
        gameDatas.Instance.userData.SkillData = skills;
    }
}
