/*
 * Serializable pair tying an action type number to its GameObject, filled by ListSet.
 */
using UnityEngine;

[System.Serializable]
public class NTActList : NTActListMember
{
	public void ListSet(int typeNo, GameObject actObj)
	{
		actionType = typeNo;
		obj = actObj;
	}
}
[System.Serializable]
public class NTActListMember{
	public int actionType;
	public GameObject obj;
}
