using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

namespace CoreSystem
{

    /// <summary>
    /// Button module that can be dragged and the drop position can be received.
    /// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("Core/coreDrugExpander")]
	[RequireComponent(typeof(Button))]
	public class coreDrugExpander : coreButtonExpander, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField]
		coreButtonEvent m_OnBeginDrag = new coreButtonEvent();
		[SerializeField]
		coreButtonEvent m_OnDrag = new coreButtonEvent();
		[SerializeField]
		coreButtonEvent m_OnEndDrag = new coreButtonEvent();


		/// <summary>
		/// Return to original position?
		/// </summary>
		[SerializeField]
		bool m_retrunPos = true;
		/// <summary>
		/// The drag destination.
		/// </summary>
		[SerializeField]
		GameObject m_dragTarget;
		/// <summary>
		/// What is the start position before dragging?
		/// </summary>
		Vector2 m_startPos;
		/// <summary>
		/// The pointer position after dragging.
		/// </summary>
		Vector2 m_ancPos;
		/// <summary>
		/// Pointer position at the start of the drag.
		/// </summary>
		Vector2 m_pointer;
		/// <summary>
		/// Limit the movement direction of the drag object.
		/// </summary>
		public enum LockType { none = 0, vertical = 1, horizontal = 2 }

		/// <summary>
		/// Limit the movement direction of the drag object.
		/// </summary>
		[SerializeField]
		LockType m_dragLockType = LockType.none;

		/// <summary>
		/// Allow a drag?
		/// </summary>
		[SerializeField]
		bool m_enableDrag = false;
		/// <summary>
		/// The drag destination.
		/// </summary>
		public GameObject dragTarget { get { return m_dragTarget; } set { m_dragTarget = value; } }

		/// <summary>
		/// Limit the movement direction of the drag object.
		/// </summary>
		public LockType dragLockType { get { return m_dragLockType; } set { m_dragLockType = value; } }

		/// <summary>
		/// Allow a drag?
		/// </summary>
		public bool enableDrag { get { return m_enableDrag; } set { m_enableDrag = value; } }

		/// <summary>
		/// Return to original position?
		/// </summary>
		public bool retrunPos { get { return m_retrunPos; } set { m_retrunPos = value; } }


		/// <summary>
		/// Drag plane: Please make it a parent cavus.
		/// </summary>
		public static string DrugPlane;

		/// <summary>
		/// Drag plane: Parent for return.
		/// </summary>
		Transform m_DrugPlaneBack;

		/// <summary>
		/// Drag plane: Sibling index for return.
		/// </summary>
		int m_SiblingIndexBack;


		/// <summary>
		/// Fixed display position?
		/// </summary>
		[SerializeField]
		bool m_CenterPos = false;
		/// <summary>
		/// Fixed display position?
		/// </summary>
		public bool centerPos { get { return m_CenterPos; } set { m_CenterPos = value; } }

		/// <summary>
		/// GameObjects that can be recognized as drop targets.
		/// </summary>
		public static List<GameObject> DropObjects = new List<GameObject>();


		/// <summary>
		/// Set a function for processing at the start of a drag.
		/// </summary>
		public void AddBeginDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnBeginDrag.AddListener(ev);
		}
		/// <summary>
		/// Remove the function setting that was done when the drag starts.
		/// </summary>
		public void RemoveBeginDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnBeginDrag.RemoveListener(ev);
		}
		/// <summary>
		/// Delete the existing function and assign a new function.
		/// </summary>
		public void SetBeginDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnBeginDrag.RemoveAllListeners();
			m_OnBeginDrag.AddListener(ev);
		}
		/// <summary>
		/// Delete the existing function and assign a new function.
		/// </summary>
		public void SetBeginDrag(coreButtonEvent ev)
		{
			m_OnBeginDrag = ev;
		}

		/// <summary>
		/// Set a function to process while dragging.
		/// </summary>
		public void AddDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnDrag.AddListener(ev);
		}
		/// <summary>
		/// Remove the function setting that was done while dragging.
		/// </summary>
		public void RemoveDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnDrag.RemoveListener(ev);
		}
		/// <summary>
		/// Delete an existing function and assign a new function.
		/// </summary>
		public void SetDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnDrag.RemoveAllListeners();
			m_OnDrag.AddListener(ev);
		}
		/// <summary>
		/// Delete an existing function and assign a new function.
		/// </summary>
		public void SetDrag(coreButtonEvent ev)
		{
			m_OnDrag = ev;
		}

		/// <summary>
		/// Set a function to be processed at the end of the drag.
		/// </summary>
		public void AddEndDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnEndDrag.AddListener(ev);
		}
		/// <summary>
		/// Remove the function settings that will be performed at the end of the drag.
		/// </summary>
		public void RemoveEndDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnEndDrag.RemoveListener(ev);
		}
		/// <summary>
		/// Delete the existing function and assign a new function.
		/// </summary>
		public void SetEndDrag(UnityEngine.Events.UnityAction<coreButtonEventData> ev)
		{
			m_OnEndDrag.RemoveAllListeners();
			m_OnEndDrag.AddListener(ev);
		}
		/// <summary>
		/// Delete the existing function and assign a new function.
		/// </summary>
		public void SetEndDrag(coreButtonEvent ev)
		{
			m_OnEndDrag = ev;
		}

		/// <summary>
		/// Start press and drag.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
                //If the button is active, accept the drag.
                if (m_ButtonTarget.IsActive() == false) return;
                //If the button is in an interactive state, accept the drag.
                if (m_ButtonTarget.IsInteractable() == false) return;
                //Accept drag when drag is enabled.
                if (enableDrag == false) return;
				//Accept the drag if there is a drag destination.
				if (m_dragTarget.activeSelf == false) return;

				//Register the selected GameObject.
				selectTarget = this.gameObject;

				//Save the information about the drag destination GameObject.
				m_startPos = m_dragTarget.GetComponent<RectTransform>().anchoredPosition;
				//Save the pointer position.
				m_pointer.x = eventData.pressPosition.x - m_dragTarget.transform.position.x;
				m_pointer.y = eventData.pressPosition.y - m_dragTarget.transform.position.y;


				//Block raycast and drag detection.
				CanvasGroup beginGroup = m_dragTarget.GetComponent<CanvasGroup>();
				if (beginGroup != null) beginGroup.blocksRaycasts = false;

				//Setting the drag plane: the drag plane always puts FR.
				{
					RectTransform disptarget = m_dragTarget.GetComponent<RectTransform>();
					// The old parent is stored before reparenting so OnEndDrag can put the target
					// back.
					m_DrugPlaneBack = m_dragTarget.transform.parent;
					m_SiblingIndexBack = m_dragTarget.transform.GetSiblingIndex();

					GameObject g = GameObject.Find(DrugPlane);
					// Moving under the named plane draws the target above its former siblings;
					// without one, a high sibling index moves it to the end of its current parent.
					if(g !=null)
						m_dragTarget.transform.SetParent(g.transform);
					else
						m_dragTarget.transform.SetSiblingIndex(99);

				}


				//Perform processing at the start of drag.
				m_OnBeginDrag.Invoke(new coreButtonEventData(this.gameObject, null, eventData));
			}
		}

		/// <summary>
		/// End of the drag.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;

			if (m_ButtonTarget.IsActive() == false) return;
			if (m_ButtonTarget.IsInteractable() == false) return;
			if (enableDrag == false) return;

			//Make sure that it is holding it.
			if (selectTarget != null)
			{
				//Register the selected GameObject.
				selectTargetDrop = eventData.pointerCurrentRaycast.gameObject;

				//Perform processing when releasing drag.

				//Drag plane: Always set back to the old game object to handle the Z release problem; non-destructive default.
				if (DrugPlane != string.Empty)
				{
					m_dragTarget.transform.SetParent(m_DrugPlaneBack);
				}
				m_dragTarget.transform.SetSiblingIndex(m_SiblingIndexBack);

				// Listeners run while the target is still at the drop point and before it is moved
				// back.
				m_OnEndDrag.Invoke(new coreButtonEventData(selectTarget, selectTargetDrop, eventData));

				if (retrunPos)
					//Return to original position.
					m_dragTarget.GetComponent<RectTransform>().anchoredPosition = m_startPos;
				else
					//Return the position to the center (in the case of current pointer for the usage in certain UI asset).
					m_dragTarget.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

				//Clear the selected GameObject.
				selectTarget = null;

			}

			//Allow raycast recognition.
			CanvasGroup group = m_dragTarget != null ? m_dragTarget.GetComponent<CanvasGroup>() : GetComponent<CanvasGroup>();
			if (group != null)
				group.blocksRaycasts = true;

			//Return to the original button state by cancelling the EventSystem.
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(null);
				// Clears any pressed or highlighted sprite left on the button image after the
				// drag.
				m_ButtonTarget.image.overrideSprite = null;
			}
		}

		/// <summary>
		/// Calculation of position movement.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnDrag(PointerEventData eventData)
		{
			//Process for left click.
			if (eventData.button != PointerEventData.InputButton.Left) return;

			//If the button is active, accept the drag.
			if (m_ButtonTarget.IsActive() == false) return;
			//If the button is in an interactive state, accept the drag.
			if (m_ButtonTarget.IsInteractable() == false) return;
			//Accept drag when drag is enabled.
			if (enableDrag == false) return;

			//Make sure that it is holding it.
			if (selectTarget == null) return;


			//Save the pointer position information.
			float x = m_dragTarget.transform.position.x;
			float y = m_dragTarget.transform.position.y;


			Vector2 sizeD = m_dragTarget.GetComponent<RectTransform>().sizeDelta;


			// Lock types keep the other axis at the target's current world position.
			switch (dragLockType)
			{
				case LockType.none:
					{
						// With centerPos the target's pivot follows the pointer instead of keeping
						// the grab offset.
						if (!m_CenterPos)
						{
							x = eventData.position.x - m_pointer.x;
							y = eventData.position.y - m_pointer.y;
						}
						else
						{
							x = eventData.position.x;
							y = eventData.position.y;
						}
					}
					break;

				case LockType.vertical:
					{//Vertical lock: do not move in the horizontal direction.
						if (!m_CenterPos)
							y = eventData.position.y - m_pointer.y;
						else
							y = eventData.position.y;
					}
					break;

				case LockType.horizontal:
					{//Horizontal lock: do not move in the vertical direction.
						if (!m_CenterPos)
							x = eventData.position.x - m_pointer.x;
						else
							x = eventData.position.x;
					}
					break;
			}

			//Adjust the position so that it fits on the screen.
			if (x < 0) x = 0;
			// Clamp bounds are the screen size in pixels; on a 1280 by 720 screen a point such as
			// (1400, -20) becomes (1280, 0).
			if (x > Screen.width) x = Screen.width;
			if (y < 0) y = 0;
			if (y > Screen.height) y = Screen.height;


			m_dragTarget.transform.position = new Vector2(x, y);

			// May be null when nothing that takes raycasts lies under the pointer.
			GameObject o = eventData.pointerCurrentRaycast.gameObject;

			//Perform processing continuously at the time of dragging.
			m_OnDrag.Invoke(new coreButtonEventData(this.gameObject, o, eventData));
		}

		/// <summary>
		/// Get the recognition object of the drop.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="tar"></param>
		/// <returns></returns>
		public static GameObject GetDropGameObject(List<GameObject> obj, GameObject tar)
		{
			// Returns the list entry equal to tar, or null when none match or the list is empty; a
			// null entry in the list throws.
			return obj.FirstOrDefault(a => a.Equals(tar));
		}

		/// <summary>
		/// Get the recognition object of the drop.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="tar"></param>
		/// <returns></returns>
		public static GameObject GetDropGameObject(GameObject[] obj, GameObject tar)
		{
			return GetDropGameObject(new List<GameObject>(obj), tar);
		}

		/// <summary>
		/// Get the recognition object of the drop.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="tar"></param>
		/// <returns></returns>
		public static GameObject GetDropGameObject(GameObject obj, GameObject tar)
		{
			// obj must not be null, or Equals throws.
			if (obj.Equals(tar)) return obj;
			return null;
		}


		/// <summary>
		/// Get the recognition object of the drop.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="ev"></param>
		/// <returns></returns>
		public static GameObject GetDropGameObject(List<GameObject> obj, coreButtonEventData ev)
		{
			return obj.FirstOrDefault(a =>
			{
				return a.Equals(ev.selectTargetDrop);
			});
		}

		/// <summary>
		/// Get the recognition object of the drop.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="ev"></param>
		/// <returns></returns>
		public static GameObject GetDropGameObject(GameObject obj, coreButtonEventData ev)
		{
			if (obj.Equals(ev.selectTargetDrop)) return obj;
			return null;
		}


	}
}
