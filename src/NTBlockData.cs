/*
 * Builds the data for one map block: its object, movement cost, type, sound number and encounter
 * list number. The default is cost 1 and type 0 with no object.
 */
using UnityEngine;

[System.Serializable]
public class NTBlockData : NTBlockDataMember {
	
	public NTBlockData(NTBlockData bd){
		obj = bd.obj;
		cost = bd.cost;
		type = bd.type;					//1:動かない
		soundNo = bd.soundNo;
		rndEncListNo = bd.rndEncListNo;
	}
	public NTBlockData(GameObject Obj, int Cost, int Type, int SoundNo, int lno){
		obj = Obj;
		cost = Cost;
		type = Type;					//1:動かない
		soundNo = SoundNo;
		rndEncListNo = lno;
	}
	public NTBlockData(){
		obj = null;
		cost = 1;
		type = 0;					//1:動かない
		soundNo = 0;
		rndEncListNo = 0;
	}
}
