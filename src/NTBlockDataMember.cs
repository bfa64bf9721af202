/*
 * Holds the fields shared by the block data: object, cost, type, sound number and encounter list
 * number.
 */
using UnityEngine;

[System.Serializable]
public class NTBlockDataMember {
	public GameObject obj;
	public int cost;
	public int type;					//1:動かない, 
	public int soundNo;					//各物質の音データ番号
	public int rndEncListNo;
}
