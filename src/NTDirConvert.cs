/*
 * NTDirConvert holds a direction index and converts it to the bit 1<<dir used in direction masks.
 * NTDamage stores a damage type, a mode and an amount, and turns them into hit points to remove
 * without ever bringing the target to zero.
 */
using UnityEngine;

public class NTDirConverMember {
	public int dir;
}

public class NTDirConvert : NTDirConverMember {

	public NTDirConvert(){
		dir = 0;
	}

	public void Set(int d) {
		dir = d;
	}

	/// <summary>
	/// True when the mask bd contains this direction's bit; for example, dir 2 tests bit 4.
	/// </summary>
	public bool CheckDirBit(int bd){
		return ((bd & (1<<dir)) > 0);
	}

	public int No2Bit(){ return 1<<dir; }
}

[System.Serializable]
public class NTDamage {

	public int damageType;			//physical, magical
	public int damageMode;			//fix, percentage
	public int damagePoint;									//0-10000
	private int ret;

	public NTDamage(){
		damageType = (int)DataBase.DamageType.hit;
		damageMode = (int)DataBase.DamageMode.vary;
		damagePoint = 0;
	}

	public NTDamage(NTDamage dm){
		damageType = dm.damageType;
		damageMode = dm.damageMode;
		damagePoint = dm.damagePoint;
	}

	public void Set(NTDamage dm){
		damageType = dm.damageType;
		damageMode = dm.damageMode;
		damagePoint = dm.damagePoint;
	}

	public void Set(int dt, int dm, int dp){
		damageType = dt;
		damageMode = dm;
		damagePoint = dp;
	}

	/// <summary>
	/// In vary mode, the fixed amount is capped at hp-1; with hp 50 and 80 points, 49 are removed.
	/// In percent mode, below 100 it takes an integer share (hp 50 at 30 gives 15), and at 100 or
	/// more it also gives hp-1.
	/// </summary>
	public int DamagePoint(int hp){
		//1-10000
		switch (damageMode){
		case (int)DataBase.DamageMode.vary:
			if (hp > damagePoint){
				ret = damagePoint;
			}else{
				ret = hp-1;
			}
			break;
		case (int)DataBase.DamageMode.percent:
			if (damagePoint < 100){
				ret = hp * damagePoint / 100;
			}else{
				ret = hp-1;
			}
			break;
		}
		return ret;
	}

	public void Clear(){
		damageType = (int)DataBase.DamageType.hit;
		damageMode = (int)DataBase.DamageMode.vary;
		damagePoint = 0;
	}
}
