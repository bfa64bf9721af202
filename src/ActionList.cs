/*
 * Holds a list of action entries and, on Start, sets DCData.actionListStart to signal it has
 * started.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionList : MonoBehaviour
{
	public	List<NTActList>	actList = new List<NTActList>();

	// Use this for initialization
	void Start ()
	{
		GameObject dc = GameObject.Find("DungeonControl");
		DCData dCData = dc.GetComponent<DCData>();

		dCData.actionListStart = true;
	}
}
