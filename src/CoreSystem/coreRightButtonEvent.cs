/*
 * Serializable UnityEvent that passes the raw PointerEventData to right-click listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CoreSystem;

namespace CoreSystem
{
	[Serializable]
	public class coreRightButtonEvent : UnityEvent<PointerEventData>{}
}
