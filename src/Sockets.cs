/*
 * Holds a weapon's stone sockets: count is the capacity and mStone the stones placed. Add fits a
 * stone by master id only when the user owns an item whose stoneInfo matches the stone's
 * abbreviation, and it takes one such item from the inventory. AddNoCheck fits the stone without
 * touching the inventory. Clear returns every placed stone to the user's items and then empties
 * the sockets. The three private properties read the shared gameDatas tables on each access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CoreSystem;

[Serializable]
public class Sockets
{
    public int count;
    public List <MStone> mStone;

    private List <MStoneDataSet> msdat
    {
        get
        {
            return gameDatas.Instance.getExtData <MStoneDataSet>();
        }
    }

    private List <ItemDataSet> itemdat
    {
        get
        {
            return gameDatas.Instance.getExtData <ItemDataSet>();
        }
    }

    private List <ItemDataSet> useritem
    {
        get
        {
            return gameDatas.Instance.userData.userItem;
        }
    }

    //  デフォルトコンストラクタ
    public Sockets()
    {
        count = 0;
        mStone = new List <MStone>();
    }

    //  コピーコンストラクタ
    public Sockets( Sockets dat )
    {
        count = dat.count;
        mStone = CloneObj.CloneObject <List <MStone>>( dat.mStone );
    }

    //  データ代入
    public void Set( Sockets dat )
    {
        count = dat.count;
        mStone = CloneObj.CloneObject <List <MStone>>( dat.mStone );
    }

    //  枠数を設定する
    public int SetCount( int cnt )
    {
        // Lowering count does not remove stones. Add simply fails while mStone.Count >= count, so
        // count 2 with two stones returns false.
        return count = cnt;
    }

    //  武器の錬成石枠を設定する
    public bool Add( int id )
    {
        bool ret = false;
        // Returns false when the master data is missing, the sockets are full, the id is unknown,
        // no item matches or CheckCount(1) fails.
        if ( msdat != null && mStone.Count < count )
        {
            int no;
            if ( ( no = msdat.FindIndex( a => a.id == id ) ) != -1 )
            {
                int wk;
                if ( ( wk = useritem.FindIndex( a => a.stoneInfo == msdat[ no ].abbreviation ) ) != -1 )
                {
                    if ( useritem[ wk ].CheckCount( 1 ) )
                    {
                        mStone.Add( new MStone( msdat[ no ].abbreviation, id ) );
                        // The inventory is reduced by one only after the stone has been placed.
                        useritem[ wk ].SubCount( 1, 1 );
                        ret = true;
                    }
                }
            }
        }

        return ret;
    }


    //  武器の錬成石枠を設定する
    public bool AddNoCheck( int id )
    {
        bool ret = false;
        if ( msdat != null && mStone.Count < count )
        {
            int no;
            if ( ( no = msdat.FindIndex( a => a.id == id ) ) != -1 )
            {
                mStone.Add( new MStone( msdat[ no ].abbreviation, id ) );
                ret = true;
            }
        }

        return ret;
    }


    //  錬成石枠を一旦それぞれの付け替え用に戻す
    public void Clear()
    {
        MStone wkSt;
        foreach ( MStone mst in mStone )
        {
            wkSt = mst;
			int itemno;
            if ( ( itemno = useritem.FindIndex( a => a.stoneInfo == wkSt.info ) ) != -1 )
            {
                useritem[ itemno ].AddCount( 1, 1 );
            }
            else
            {
                // When the user has no item for this stone, a new item is built from the master
                // item with the matching stoneInfo and given a count of one.
                ItemDataSet item = new ItemDataSet( itemdat.Find( a => a.stoneInfo == wkSt.info ) );
                item.CreateItem( false );
                item.AddCount( 1, 1 );
                useritem.Add( item );
            }
        }
        // The list is emptied only after every stone has been returned.
        mStone.Clear();
    }
}
