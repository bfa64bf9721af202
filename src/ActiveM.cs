/*
 * Holds a character's active skill list and picks skills from it. Skill types pair up as 0-1, 2-3
 * and 4-5; typ 1 picks the odd type of each pair and typ 2 the even. Candidates are filtered by
 * usability, and where lst is given by exclusion, then drawn through NTRandomSelect, weighted by
 * usedRate. Recast countdowns live on each skill, and copies go through CloneObj.CloneObject.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActiveM
{
	public	List<SkillList2>	skills;

	public ActiveM()
	{
		skills = new List<SkillList2>();
	}

	public ActiveM( ActiveM dat )
	{
		skills = CloneObj.CloneObject( dat.skills );
	}

	public void Set( ActiveM dat )
	{
		skills = CloneObj.CloneObject( dat.skills );
	}

	/// <summary>
	/// pidx is a list index, not a skill id. Out-of-range values are ignored.
	/// </summary>
	public	void	SetRecast( int pidx, bool half )
	{
		if( pidx > -1 && pidx < skills.Count )
		{
			skills[pidx].skillData.RecastSet( half, 1f );
		}
	}

	public	void	DecRecast()
	{
		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			// Entries with id -1 or lower are skipped as empty slots.
			if( skills[cnt].id > -1 )
			{
				skills[cnt].skillData.RecastDec();
			}
		}
	}
	
	public	int CheckSkillType()
	{
		// Collects a category mask: 0x01 for types 0/1, 0x02 for 2/3, 0x04 for 4/5. E.g. types 1
		// and 4 give 0x05; other types and an empty list add nothing.
		int	chk = 0;
		
		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			switch( skills[cnt].skillData.type )
			{
			case 0 :
			case 1 :
				chk |= 0x01;
				break;
			case 2 :
			case 3 :
				chk |= 0x02;
				break;
			case 4 :
			case 5 :
				chk |= 0x04;
				break;
			}
		}
		return chk;
	}

	public	List<int>	Select( int s, int nowmp, List<int> lst, int typ )
	{
		// lst holds ids to leave out; s and nowmp go unchanged to NTRandomSelect.Gets.
		NTRandomSelect rndsel = new NTRandomSelect();

		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			if( typ == 0 ||							// すべて選択可能
				( typ == 1 && ( skills[cnt].skillData.type == 1 ||
								skills[cnt].skillData.type == 3 ||
								skills[cnt].skillData.type == 5 ) ) ||
				( typ == 2 && ( skills[cnt].skillData.type == 0 ||
								skills[cnt].skillData.type == 2 ||
								skills[cnt].skillData.type == 4 ) ) )
			{
				if( skills[cnt].skillData.CheckUse() == true &&		///　まだ使用可能
					lst.FindIndex( a=>a == skills[cnt].id ) == -1 )		/// 指定されてないなら
				{
					rndsel.Add( skills[cnt].id, skills[cnt].usedRate, skills[cnt].skillData.culcMP() );	// 計算に加える
				}
			}
		}

		return rndsel.Gets( s, nowmp );		//　結果として返す
	}

	public	List<int>	SelectAttack( int s, int nowmp, int typ )
	{
		NTRandomSelect rndsel = new NTRandomSelect();

		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			if( ( typ == 0 && ( skills[cnt].skillData.type == 0 ||		// 攻撃なら
							skills[cnt].skillData.type == 1 ) ) ||
				( typ == 1 && skills[cnt].skillData.type == 1 ) ||
				( typ == 2 && skills[cnt].skillData.type == 0 ) )
			{
				if( skills[cnt].skillData.CheckUse() == true )		///　まだ使用可能
				{
					rndsel.Add( skills[cnt].id, skills[cnt].usedRate, skills[cnt].skillData.culcMP() );	// 計算に加える
				}
			}
		}

		return rndsel.Gets( s, nowmp );		//　結果として返す
	}

	public	List<int>	SelectBuff( int s, int nowmp, int typ )
	{
		NTRandomSelect rndsel = new NTRandomSelect();

		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			if( ( typ == 0 && ( skills[cnt].skillData.type == 2 ||
							skills[cnt].skillData.type == 3 ) ) ||
				( typ == 1 && skills[cnt].skillData.type == 3 ) ||
				( typ == 2 && skills[cnt].skillData.type == 2 ) )
			{
				if( skills[cnt].skillData.CheckUse() == true )		///　まだ使用可能
				{
					rndsel.Add( skills[cnt].id, skills[cnt].usedRate, skills[cnt].skillData.culcMP() );	// 計算に加える
				}
			}
		}

		return rndsel.Gets( s, nowmp );		//　結果として返す
	}

	public	List<int>	SelectHeal( int s, int nowmp, int typ )
	{
		NTRandomSelect rndsel = new NTRandomSelect();

		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			if( ( typ == 0 && ( skills[cnt].skillData.type == 4 ||
							skills[cnt].skillData.type == 5 ) ) ||
				( typ == 1 && skills[cnt].skillData.type == 5 ) ||
				( typ == 2 && skills[cnt].skillData.type == 4 ) )
			{
				if( skills[cnt].skillData.CheckUse() == true )		///　まだ使用可能
				{
					rndsel.Add( skills[cnt].id, skills[cnt].usedRate, skills[cnt].skillData.culcMP() );	// 計算に加える
				}
			}
		}

		return rndsel.Gets( s, nowmp );		//　結果として返す
	}

	public	bool	CheckScope( int no, int sb )
	{
		// no is a list index. If sb has 0x0200 and the scope lacks it, the result is false.
		// Otherwise the loop returns true whenever both low nibbles are nonzero; e.g. scope 0x1
		// and sb 0x8 meet at cnt 0.
		int	skscope = skills[no].skillData.ChangeScopeDisp();
		bool	fl = false;
		bool	fl2 = true;
		if( ( sb & 0x0200 ) > 0 &&
			( skscope & 0x0200 ) == 0 )
		{
			fl2 = false;
		}
		if( fl2 == true )
		{
			for( int cnt = 3; cnt >= 0; cnt-- )
			{
				int	xz = ( skscope & 0x000f ) >> cnt;
				int	xz2 = ( sb & 0x000f ) >> cnt;
				if( xz > 0 && xz2 > 0 )
				{
					fl = true;
					break;
				}
			}
		}
		return fl;
	}

	public	List<int>	SelectHeal( int s, int nowmp, int sb, int typ )
	{
		// Same as the three-argument SelectHeal, except each candidate must also pass CheckScope
		// against sb.
		NTRandomSelect rndsel = new NTRandomSelect();

		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			if( ( typ == 0 && ( skills[cnt].skillData.type == 4 ||
							skills[cnt].skillData.type == 5 ) ) ||
				( typ == 1 && skills[cnt].skillData.type == 5 ) ||
				( typ == 2 && skills[cnt].skillData.type == 4 ) )
			{
				if( skills[cnt].skillData.CheckUse() == true &&		///　まだ使用可能
					CheckScope( cnt, sb ) )
				{
					rndsel.Add( skills[cnt].id, skills[cnt].usedRate, skills[cnt].skillData.culcMP() );	// 計算に加える
				}
			}
		}

		return rndsel.Gets( s, nowmp );		//　結果として返す
	}

	public	List<int>	SetRandomSkill( int s, int attid, int nowmp, int rate, int typ )
	{
		List<int>	skkind = new List<int>();
		
		// An attid of -1 or an unknown id sets sktyp 3, drawing from both attacks and heals. A
		// type 0 or 1 skill gives sktyp 1 (attacks only), and any other type gives 2 (heals only).
		// Each pool is pre-drawn with a count of 10.
		SkillList2	attsk = attid == -1 ? null : skills.Find( a => a.skillData.id == attid );
		
		int	sktyp = attid == -1 || attsk == null ? 3 :
					attsk.skillData.type < 2 ? 1 : 2;		// 攻撃魔法選んでるか回復魔法選んでるか
		if( ( sktyp & 1 ) > 0 )
		{
			skkind.AddRange( SelectAttack( 10, nowmp, typ ) );				// 選択された攻撃魔法を増やす
		}

		if( ( sktyp & 2 ) > 0 )
		{
			skkind.AddRange( SelectHeal( 10, nowmp, typ ) );				// 選択された回復魔法を増やす
		}

		// attid 8 is checked against skills[8]'s id; if that id is absent from the pool, 8 is
		// added, which needs at least nine skills. For any other attid, one occurrence of
		// skills[8]'s id is removed.
		if( attid == 8 )		//  みがかわる選ばれたら
		{
			if( skkind.FindIndex( a => a == skills[attid].id ) == -1 )		// まだみがかわるが選ばれてないなら
			{
				skkind.Add( attid );		/// 必ず選ぶ様にする
			}
		}
		else
		{
			if( skills.Count > 8 )
			{
				int idx = skkind.FindIndex( a=>a == skills[8].id );		// みがかわるを削除
				if( idx != -1 )
				{
					skkind.RemoveAt( idx );
				}
			}
		}
		return SelectSkill( s, attid, nowmp, rate, skkind );
	}

	public	List<int>	SelectSkill( int s, int attid, int nowmp, int rate, List<int> lst )
	{
		NTRandomSelect rndsel2 = new NTRandomSelect();
		
		// Each id whose MP cost times rate fits in nowmp gets the same weight, 10, so usedRate
		// plays no part here. E.g. cost 5, rate 2, nowmp 9 is left out. Repeated ids are each
		// added.
		for( int cnt = 0; cnt < lst.Count; cnt++ )
		{
			SkillList2 sl2 = lst[cnt] <= -1 ? null : skills.Find( a => a.skillData.id == lst[cnt] );
			if( sl2 != null )
			{
				if( sl2.skillData.culcMP() * rate <= nowmp )		/// MP足りない魔法は省く
				{
					rndsel2.Add( lst[cnt], 10 );		// デフォ10
				}
			}
		}

		return rndsel2.Gets( s, nowmp );
	}

	public	void	SetSkillAll()
	{
		for( int cnt = 0; cnt < skills.Count; cnt++ )
		{
			skills[cnt].SetSkill();
		}
	}

	public	SkillDataSet	GetSkill( int skid )
	{
		// Looks up by skill id, not list index. Negative ids and misses return null.
		SkillList2	sl2 = skid <= -1 ? null : skills.Find( a => a.skillData.id == skid );
		
		if( sl2 == null )
		{
			return null;
		}
		
		return sl2.skillData;
	}
}
