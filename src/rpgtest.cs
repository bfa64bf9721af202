/*
 * Button handlers that switch to a named root node. Each method first queues the node name with
 * RootManager.nextRootNode and then calls goRootNode, so the name has to be set before the switch
 * is made.
 */
using UnityEngine;
using RootManagers;


public class rpgtest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	public void toTop()
	{
		RootManager.nextRootNode("top");
		RootManager.goRootNode();
	}

	public void toBattle()
	{
		RootManager.nextRootNode("battle");
		RootManager.goRootNode();
	}

	public void toEvent0()
	{
		RootManager.nextRootNode("event0");
		RootManager.goRootNode();
	}
	public void toEvent1()
	{
		RootManager.nextRootNode("event1");
		RootManager.goRootNode();
	}
	public void toEvent2()
	{
		RootManager.nextRootNode("event2");
		RootManager.goRootNode();
	}
	public void toEvent3()
	{
		RootManager.nextRootNode("event3");
		RootManager.goRootNode();
	}
	public void toEvent4()
	{
		RootManager.nextRootNode("event4");
		RootManager.goRootNode();
	}





}
