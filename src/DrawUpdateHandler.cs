/*
 * Broadcasts OnDrawUpdate to IDrawUpdateHandler components, either on every active GameObject in
 * the loaded scenes or on one object found by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class DrawUpdateHandler : MonoBehaviour 
{
	public static object parent = null;
	public static void CallDrawUpdate()
	{

		GameObject[] gos = (GameObject[])Object.FindObjectsOfType ( typeof ( GameObject ) );
		foreach( GameObject go in gos){
			ExecuteEvents.Execute<IDrawUpdateHandler>(go,null,delegate(IDrawUpdateHandler x,  BaseEventData y)
			{
				x.OnDrawUpdate();
			});
		}

	}
	public static void CallDrawUpdate(string name)
	{
		// GameObject.Find skips inactive objects; when none matches, nothing happens.
		GameObject go = GameObject.Find (name);
		if (go != null) {
			ExecuteEvents.Execute<IDrawUpdateHandler> (go, null, delegate(IDrawUpdateHandler x,  BaseEventData y) {
				x.OnDrawUpdate();
			});
		}
	}

}
