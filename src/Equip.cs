/*
 * Holds one equipped item's record: id, name, color, socket count, socketed stone ids, attribute
 * and stat-bonus data. It can be filled from another Equip, from loose values, or from an
 * ItemDataSet. An empty id marks an empty slot: CheckEquip tests for it, and GetEquip hands the id
 * out and then empties the slot. Clear restores the constructor defaults but reuses the existing
 * stone list and aggregate objects, so both must be non-null when it runs.
 */
using System.Collections.Generic;

[System.Serializable]
public class Equip
{
	public string id;
	public string name;
	public int color;
	public int socket;
	public List<int> stone;
	public int attribute;
	public AbilityData aggregate;

	public Equip ()
	{
		id = string.Empty;
		name = string.Empty;
		// Clear writes the same default 7 again, so change both places together.
		color = 7;//ステータスによって変わる
		socket = 0;
		stone = new List<int> ();
		attribute = 0;
		aggregate = new AbilityData ();
	}

	public Equip (Equip dat)
	{
		id = dat.id;
		name = dat.name;
		color = dat.color;
		socket = dat.socket;
		if (dat.stone != null) {
			// The stone list is cloned so that the copy and the source do not share one list, and
			// a null source list becomes an empty list.
			stone = CloneObj.CloneObject (dat.stone);
		} else {
			stone = new List<int> ();
		}
		attribute = dat.attribute;
		aggregate = new AbilityData (dat.aggregate);
	}

	public void Set (Equip dat)
	{
		id = dat.id;
		name = dat.name;
		color = dat.color;
		socket = dat.socket;
		if (dat.stone != null) {
			stone = CloneObj.CloneObject (dat.stone);
		} else {
			stone = new List<int> ();
		}
		attribute = dat.attribute;
		// An existing aggregate is updated in place, so other holders of the object see the new
		// values; a new object is made only when none exists.
		if (aggregate != null) {
			aggregate.Set (dat.aggregate);//null回避?
		} else {
			aggregate = new AbilityData (dat.aggregate);//null回避?
		}
	}

	public void Set (string i, string na, int co, int so, int at, AbilityData adat)
	{
		id = i;
		name = na;
		color = co;
		socket = so;
		attribute = at;
		// This overload leaves the stone list as it is.
		aggregate = new AbilityData (adat);
	}

	public void SetEquip (ItemDataSet dat)
	{
		id = dat.id;		//id
		name = dat.name;
		color = dat.colors;//color(ステータスにより固定(こちらではつけられない))
		socket = dat.sockets.count;
		attribute = dat.socketType;
		if (aggregate != null) {//ステータス加算データの複製
			aggregate.Set (dat.addStatus);
		} else {
			aggregate = new AbilityData (dat.addStatus);
		}
		if (stone != null) {
			// The list is emptied and refilled from the item's socketed stones, in their order, so
			// no stone ids from the previous item remain.
			stone.Clear ();
		} else {
			stone = new List<int> ();
		}
		//貼られているジェム処理
		foreach (MStone data in dat.sockets.mStone) {
			stone.Add (data.id);
		}
	}

	public bool CheckEquip ()
	{
		// id must be non-null here; an empty id means the slot is empty.
		return !id.Equals (string.Empty);
	}

	public string GetEquip ()
	{
		// The id is saved first because Clear resets it to empty.
		string temp = id;
		Clear ();
		return temp;
	}

	public void Clear ()
	{
		id = string.Empty;		//id
		name = string.Empty;
		color = 7;   //color(ステータスにより固定(こちらではつけられない))
		socket = 0;
		stone.Clear ();
		attribute = 0;
		aggregate.Clear ();
	}
}
