/*
 * Holds one talk entry's place, item, count, timing and id plus an already flag. AlreadyOn sets
 * that flag and returns true, and CheckAlready reads it.
 */
using System;

[Serializable]
public class TalkData 
{
	public	int		place;
	public	bool	already;
	public	int		item;
	public	int		count;
	public	int		timing;
	public	string	id;
	
	public TalkData()
	{
		place = -1;
		already = false;
		item = -1;
		count = 0;
		timing = 0;
		id = string.Empty;
	}
	public TalkData( TalkData dat )
	{
		place = dat.place;
		already = dat.already;
		item = dat.item;
		count = dat.count;
		timing = dat.timing;
		id = dat.id;
	}
	
	public bool AlreadyOn()
	{
		return already = true;
	}
	public bool CheckAlready()
	{
		return already;
	}
}
