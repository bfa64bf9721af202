/*
 * Tracks which cells of a 50 by 50 grid are marked, which minimap images the player has unlocked,
 * and where the player marker sits on them. MiniMapData turns grid coordinates, positions or raw
 * indexes into a flat index through XZ2No and sets or clears the matching flag. MiniMapDataSet
 * builds minimap names from the current floor in the global game data and stores each name once.
 * It projects nowPosition onto the map image using the width, height, start and step values.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using System.Xml.Serialization;
using System.Xml.Schema;

using CoreSystem;


[System.Serializable]
public class MiniMapData
{
	public bool[]			f = new bool[50*50];	// 保存時の負荷を考慮してbool型で作る

	public MiniMapData()
	{
		for (int i = 0; i < 50*50; ++i)
		{
			f[i] = false;
		}
	}

	public MiniMapData(MiniMapData dat)
	{
		f = CloneObj.CloneObject(dat.f);
	}

	public void Set(MiniMapData dat)
	{
		f = CloneObj.CloneObject(dat.f);
	}

	public void Set(int x, int z)
	{
		SetTrue(new NTPositionXZ(x, z).XZ2No());
	}
	public void Set(NTPositionXZ xz)
	{
		SetTrue(xz.XZ2No());
	}
	public void Set(int no)
	{
		SetTrue(no);
	}
	public void Set(Vector3 vt)
	{
		SetTrue(new NTPosition(vt).xz.XZ2No());
	}

	/// <summary>
	/// Every Set overload ends here, and this is its only bounds check: an index below 0 or from
	/// 2500 up is dropped silently instead of throwing.
	/// </summary>
	public void SetTrue(int no)
	{
		if (no >= 0 && no < 50*50)
		{
			f[no] = true;
		}
	}
	
	public void Clear(int x, int z)
	{
		SetFalse(new NTPositionXZ(x, z).XZ2No());
	}
	public void Clear(NTPositionXZ xz)
	{
		SetFalse(xz.XZ2No());
	}
	public void Clear(int no)
	{
		SetFalse(no);
	}
	public void Clear(Vector3 vt)
	{
		SetFalse(new NTPosition(vt).xz.XZ2No());
	}
	
	/// <summary>
	/// Same bounds rule as SetTrue, used by every Clear overload.
	/// </summary>
	public void SetFalse(int no)
	{
		if (no >= 0 && no < 50*50)
		{
			f[no] = false;
		}
	}
	
	
};

[System.Serializable]
public class MiniMapDataSet
{
	public class MiniMapInfo
	{
		public	string		miniMap = string.Empty;
		public	Vector2		nowPos = Vector2.zero;

		/// <summary>
		/// pos is a Vector3; assigning it to the Vector2 nowPos keeps only x and y, so the zero z
		/// that PlayerPoint returns is discarded.
		/// </summary>
		public MiniMapInfo(string name, Vector3 pos)
		{
			miniMap = name;
			nowPos = pos;
		}
	};
    //	マップリスト保存用

    public List<string> miniMap;
    public string miniMapSymbol;
	public NTPosition		nowPosition;
    
    public float width;
    public float hight;
    public float startX;		// 計算補正
    public float startZ;
    public float addX;		// 計算補正
    public float addZ;
    public Vector3S scale;

	GameDataSet gd
	{
		get
		{
			return gameDatas.Instance.userData.GameData;
		}
	}

	userDataSet ud
	{
		get
		{
			return gameDatas.Instance.userData;
		}
	}

    public MiniMapDataSet()
    {
        miniMap = new List<string>();
        
        miniMapSymbol = "uiMap_";
        nowPosition = new NTPosition(0, 0);

        width	= 800;
        hight	= 575;
        startX	= 29;		// 計算補正
        startZ	= 310;
        addX	=  7.44f;		// 計算補正
        addZ	=  4.86f;
        scale	= new Vector3S(1, 1, 1);
    }

    public MiniMapDataSet(MiniMapDataSet dat)
    {
        // The list is shared with dat, not copied, so a name added through either set appears in
        // both. miniMapSymbol is reset to the fixed prefix instead of being taken from dat.
        miniMap = dat.miniMap;
        miniMapSymbol = "uiMap_";
		nowPosition = new NTPosition(dat.nowPosition);

        width	= dat.width;
        hight	= dat.hight;
        startX	= dat.startX;		// 計算補正
        startZ	= dat.startZ;
        addX	= dat.addX;		// 計算補正
        addZ	= dat.addZ;
        scale	= dat.scale;
    }

	/// <summary>
	/// True when the current quest difficulty is below the guild's thiefs value. In that case
	/// GetMiniMap shows the map even if its name was never registered.
	/// </summary>
	public bool CheckSee()
	{
		bool		ret = false;
		if (gd.quests.difficulty < ud.GuildData.thiefs)
		{
			ret = true;
		}
		return ret;
	}

	public MiniMapInfo GetMiniMap()
	{ 	
		string		name = MakeMiniMapName();
		// The name is kept if CheckSee passes or the name is already in miniMap. Otherwise an
		// empty name is returned, but the marker position is still computed.
		if (!CheckSee() && miniMap.Find(delegate(string a) { return a == name;} ) == null)
		{
			name = string.Empty;
		}

		return new MiniMapInfo(name, PlayerPoint());
	}

	public string MakeMiniMapName()
	{
		string		ret = string.Empty;
		// Empty when the floor has no action file. Otherwise actionFileName needs at least four
		// characters for Substring, and every name starting with Test maps to uiMap_M01A01.
		if (gd.quests.floors[gd.floorNo].actionFileName != string.Empty)
		{
			ret = 
				((gd.quests.floors[gd.floorNo].actionFileName.Substring(0, 4) == "Test")
				 ? (miniMapSymbol + "M01A01")
				 : (miniMapSymbol + gd.quests.floors[gd.floorNo].mapName)
				);
		}

		return ret;
	}

	public string MakeMiniMapName(string mapName)
	{
		return miniMapSymbol + mapName;
	}

	public string SetMiniMapName()
	{
		string		miniMapName = MakeMiniMapName();

        // Find returns null when the name is absent, so each name is stored only once.
        if (miniMap.Find(delegate(string a) { return a == miniMapName; } ) == null)
        {
            miniMap.Add(miniMapName);
        }

		return miniMapName;
	}

	public string SetMiniMapName(string mapName)
	{
		string		miniMapName = MakeMiniMapName(mapName);

        if (miniMap.Find(delegate(string a) { return a == miniMapName; } ) == null)
        {
            miniMap.Add(miniMapName);
        }

		return miniMapName;
	}

	/// <summary>
	/// With the defaults and xz (0,0): x = 29 + 7.44 = 36.44 and y = 574 - 310 = 264. At xz (1,0),
	/// x grows by 7.44 to 43.88 and y drops by 4.86 to 259.14. Raising z also adds 7.44 to x but
	/// raises y by 4.86.
	/// </summary>
	public Vector3 PlayerPoint()
	{
		return 
			new Vector3(
					(startX + (float)nowPosition.xz.x * addX + (float)nowPosition.xz.z * addX +  addX) * scale.x,
					((hight - 1) - (startZ - (float)nowPosition.xz.z * addZ + (float)nowPosition.xz.x * addZ)) * scale.z, 0);
	}
}
