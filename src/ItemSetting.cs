/*
 * Builds items from the cached ItemDataSet master list by name and quantity, then puts them into
 * the user's item list, a reserve list, or a character's equipment slot. Set stores name and count
 * first; Create and CreateDrop write that count into count[1] before CreateItem. inBox merges by
 * id into userItem. A two-step path stages an item in reserveUserItem through CreateItem and
 * inUserItem, then later moves it into userItem through inBoxIndex.
 */
using System.Linq;
using CoreSystem;
using UnityEngine;

[System.Serializable]
public class ItemSetting{
    
    public string   name;       //指定名
    public int      count;      //指定数

    public ItemDataSet _item;       //商品情報

    public ItemSetting()
    {
        Set();
    }

    public void Set()
    {
        name = string.Empty;
        count = 0;
    }

    public void Set(string n, int c)
    {
        name = n;
        count = c;
    }

    //商品弄る
    public void Create(ItemDataSet _item)
    {
        if (_item != null)
        {
            _item.count[1] = count;
            _item.CreateItem(false);
        }
    }

    //商品弄る
    public void CreateDrop(ItemDataSet _item)
    {
        if (_item != null)
        {
            _item.count[1] = count;
            _item.CreateItem(true);
        }
    }

    //ギルドリストに追加
    public void inBox(ItemDataSet _item)
    {
        int index;
        // If userItem already holds this id, _item.count[1] is added to that entry's count 1.
        // Otherwise _item itself is appended.
        if ((index = gameDatas.Instance.userData.userItem.FindIndex(a => a.id == _item.id)) > -1)
        {
            gameDatas.Instance.userData.userItem[index].AddCount(1, _item.count[1]);
        }else
        {
            gameDatas.Instance.userData.userItem.Add(_item);
        }
    }

    /// <summary>
    /// Maps a slot label to slot index 0–7; an unrecognised label falls through to slot 0.
    /// </summary>
    public void Setup(ItemDataSet _item, CharaDataSet ch, string place){
		int tmp = 0;
		switch (place) {
		case "Main Weapon":
			tmp = 0;
			break;
		case "Sidearm":
			tmp = 1;
			break;
		case "Headgear":
			tmp = 2;
			break;
		case "Torso":
			tmp = 3;
			break;
		case "Arms":
			tmp = 4;
			break;
		case "Legs":
			tmp = 5;
			break;
		case "Accessory":
			tmp = 6;
			break;
		case "Food":
			tmp = 7;
			break;
		}
		ch.AddEquipstatus2(tmp, _item);
	}

    public void CreateInBox(int c, string n)
    {
        Set(n, c);
        _item = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>().Find(a => a.name == name));
        Create(_item);
        inBox(_item);
    }

    public void CreateDropInBox(int c, string n)
    {
        Set(n, c);
        _item = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>().Find(a => a.name == name));
        CreateDrop(_item);
        inBox(_item);
    }

    /// <summary>
    /// Creates one item, equips it, and returns the place followed by the quoted name, e.g. Arms"X"
    /// for place Arms and name X.
    /// </summary>
    public string CreateSetup(CharaDataSet ch, string place, string n){
        CreateInBox(1, n);
        Setup(_item, ch, place);
		return place+"\""+n+"\"";
	}

	/// <summary>
	/// Reuses whatever _item and count were last set, for example by GetUserItem.
	/// </summary>
	public void CreateInBox(){
        CreateDrop(_item);
        inBox(_item);
	}

    /// <summary>
    /// Returns the reserve index of _item's id, appending _item only when that id is absent, so
    /// repeated calls for the same id do not add duplicates.
    /// </summary>
    public int inUserItem()
    {
        int rid;
        if (gameDatas.Instance.userData.reserveUserItem.Count == 0 ||
            (rid = gameDatas.Instance.userData.reserveUserItem.FindIndex(a => a.id == _item.id)) == -1)
        {
            gameDatas.Instance.userData.reserveUserItem.Add(_item);
            rid = gameDatas.Instance.userData.reserveUserItem.Count - 1;
        }
        return rid;
    }

    /// <summary>
    /// Needs a valid reserve index. If userItem already has that reserve entry's id, count is added
    /// to the existing entry and null is returned. If not, a new item is built from _item. When
    /// maxFlg is false or the category is EWeapon or above, it is appended to userItem and then
    /// receives count. Otherwise it gets count but stays out of the list and is returned to the
    /// caller. An out-of-range index does nothing and returns null.
    /// </summary>
    public ItemDataSet inBoxIndex(int index, bool maxFlg)
    {
        ItemDataSet itm = null;
        int rid = -1;
        bool flg = false;
        if (index < gameDatas.Instance.userData.reserveUserItem.Count)
        {
            if ((rid = gameDatas.Instance.userData.userItem.FindIndex(a => a.id == gameDatas.Instance.userData.reserveUserItem[index].id)) == -1)
            {
                itm = new ItemDataSet();
                itm.Set(_item);
                // 課金アイテムはすべてスタックする
                if (!maxFlg || itm.category >= (int)ItemType.EWeapon)
                {
                    gameDatas.Instance.userData.userItem.Add(itm);
                    rid = gameDatas.Instance.userData.userItem.Count - 1;
                }
                else
                {
                    itm.AddCount(1, count);
                    flg = true;
                }
            }
        }
        if (rid > -1)
        {
            gameDatas.Instance.userData.userItem[rid].AddCount(1, count);
        }
        if (flg)
        {
            return itm;
        }
        return null;
    }

    public int CreateItem(int c, string n)
    {
        Set(n, c);
        _item = new ItemDataSet(gameDatas.loadDataSetDynamicCached<ItemDataSet>().Find(a => a.name == name));
        CreateDrop(_item);
        _item.SetCount(0, 0, -1, 0);
        return inUserItem();
    }

    public ItemDataSet CreateItemInBox(int index, bool maxFlg)
    {
        return inBoxIndex(index, maxFlg);
    }

    /// <summary>
    /// Loads the reserve entry at index into _item along with the given count; an out-of-range
    /// index leaves all fields unchanged.
    /// </summary>
    public void GetUserItem(int index,int cnt)
    {
        if (index > -1 && index < gameDatas.Instance.userData.reserveUserItem.Count)
        {
            _item = gameDatas.Instance.userData.reserveUserItem[index];
            count = cnt;
            name = _item.name;
        }
    }
}
