/*
 * Carries a pressed object, an optional drop target and the pointer event to the listeners of a
 * serializable UnityEvent that the button and drag components invoke.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CoreSystem
{
	[System.Serializable]
	public class coreButtonEvent : UnityEvent<coreButtonEventData> { }
	public class coreButtonEventData
	{
		public GameObject selectTarget;
		public GameObject selectTargetDrop;
		public UnityEngine.EventSystems.PointerEventData eventData;


		public coreButtonEventData()
		{
			Clear();
		}
		/// <summary>
		/// Clicks pass null as droptarget, while drag handlers pass the object hit by the pointer
		/// raycast.
		/// </summary>
		public coreButtonEventData(GameObject target,GameObject droptarget, UnityEngine.EventSystems.PointerEventData ev)
		{
			Clear();
			selectTarget = target;
			selectTargetDrop = droptarget;
			eventData = ev;
		}

		public void Clear()
		{
			selectTarget = null;
			selectTargetDrop = null;

			eventData = null;

		}
	}
}
