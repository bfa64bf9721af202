/*
 * Drags a UI element with the left mouse button on behalf of a paired expander, and reports the
 * drag through begin, move and end events. OnBeginDrag saves the element's anchored position,
 * pointer offset, parent and sibling index, stops it blocking raycasts and raises it in the
 * hierarchy. OnDrag moves it after the pointer, optionally along one axis, clamped to the screen.
 * OnEndDrag restores its hierarchy and position and records the object under the pointer as the
 * drop. The handlers coordinate through the static selectTarget and selectTargetDrop of
 * coreExpanderBase<X>, so moving and restoring happen only after a successful begin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// Expander behavior of GUI Button event.
	/// </summary>
	[RequireComponent( typeof( CanvasGroup ) )]
	public class coreDrugExpanderBase<T,X> : UIBehaviour
		, IBeginDragHandler
		, IDragHandler
		, IEndDragHandler
		where T : coreExpanderBase<X>
		where X : Selectable
	{
		/// <summary>
		/// Control Button Target.
		/// </summary>
		[SerializeField]
		protected T m_ButtonTarget;
		/// <summary>
		/// Object that actually moves; the handlers read both a RectTransform and a CanvasGroup
		/// from it.
		/// </summary>
		[SerializeField]
		protected GameObject m_dragTarget;
		protected Vector2 m_startPos;
		protected Vector2 m_ancPos;
		/// <summary>
		/// Offset from the drag target's world position to the press point. For example, a press at
		/// (500,300) on a target at (480,290) gives (20,10), so a pointer at (600,300) later places
		/// the target at (580,290) instead of jumping its pivot under the pointer.
		/// </summary>
		protected Vector2 m_pointer;

		[SerializeField]
		protected LockType m_dragLockType;

		public enum LockType
		{
			none,
			vertical,
			horizontal
		}

		[SerializeField]
		protected bool m_enableDrag;
		[SerializeField]
		private bool m_retrunPos = true;
		[SerializeField]
		private bool m_CenterPos;

		/// <summary>
		/// get the button target.
		/// </summary>
		public T ButtonTarget { get { return m_ButtonTarget; } }

		/// <summary>
		/// Drag Target
		/// set to button expander.
		/// </summary>
		public GameObject dragTarget
		{ 
			get{ return m_dragTarget; }
			set{ m_dragTarget = value; }
		}

		public LockType dragLockType
		{ 
			get{ return m_dragLockType; }
			set{ m_dragLockType = value; }
		}
		public bool enableDrag
		{ 
			get{ return m_enableDrag; }
			set{ m_enableDrag = value; }
		}
		/// <summary>
		///true to Retrun to ShakeanchoredPosition
		/// </summary>
		public bool retrunPos
		{ 
			get{ return m_retrunPos; }
			set{ m_retrunPos = value; }
		}

		public bool centerPos
		{ 
			get{ return m_CenterPos; }
			set{ m_CenterPos = value; }
		}

		//
		//Begin Drag.
		//

		[SerializeField]
		protected coreButtonEvent m_OnBeginDrag = new coreButtonEvent();

		public void AddBeginDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnBeginDrag.AddListener(ev);
		}

		public void RemoveBeginDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnBeginDrag.RemoveListener(ev);
		}

		/// <summary>
		/// Replaces the whole event, so listeners added earlier with AddBeginDrag stop being called
		/// unless they are on ev; SetDrag and SetEndDrag behave the same way.
		/// </summary>
		public void SetBeginDrag(coreButtonEvent ev)
		{
			m_OnBeginDrag = ev;
		}

		//
		//Drag.
		//

		[SerializeField]
		protected coreButtonEvent m_OnDrag = new coreButtonEvent();

		public void AddDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnDrag.AddListener(ev);
		}

		public void RemoveDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnDrag.RemoveListener(ev);
		}

		public void SetDrag(coreButtonEvent ev)
		{
			m_OnDrag = ev;
		}
		//
		//End Drag.
		//

		[SerializeField]
		protected coreButtonEvent m_OnEndDrag = new coreButtonEvent();

		public void AddEndDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnEndDrag.AddListener(ev);
		}

		public void RemoveEndDrag(UnityAction<coreButtonEventData> ev)
		{
			m_OnEndDrag.RemoveListener(ev);
		}

		public void SetEndDrag(coreButtonEvent ev)
		{
			m_OnEndDrag = ev;
		}


		public void OnBeginDrag( PointerEventData eventData )
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			return;			

			if(!m_ButtonTarget.IsActive ())return;


			// The drag starts only when the paired Selectable is interactable, dragging is enabled
			// and the drag target is active; otherwise selectTarget is left as it was and no
			// listener runs.
			if( m_ButtonTarget.ButtonTarget.IsInteractable() && enableDrag && m_dragTarget.activeSelf )
			{
				// OnDrag and OnEndDrag move or restore the target only while selectTarget is
				// non-null, so it must be set here first.
				coreExpanderBase<X>.selectTarget = this.gameObject;

				// ドラック開始座標を記録する.
				// 押した瞬間の場所とUIの座標のずれを修正.

				m_startPos = m_dragTarget.GetComponent<RectTransform> ().anchoredPosition;

				m_pointer.x=eventData.pressPosition.x- m_dragTarget.transform.position.x;
				m_pointer.y=eventData.pressPosition.y- m_dragTarget.transform.position.y;

				// With raycasts off, the pointer raycast looks through the dragged element, so the
				// object reported as the drop place is whatever lies beneath it.
				m_dragTarget.GetComponent<CanvasGroup>().blocksRaycasts = false;

				RectTransform sa =m_dragTarget.GetComponent<RectTransform>();

				m_DrugPlaneBack = m_dragTarget.transform.parent;
				m_SiblingIndexBack = m_dragTarget.transform.GetSiblingIndex();

				// Unless DrugPlane equals string.Empty, the target moves under the object found by
				// that name, if one exists. Otherwise it stays under its parent, and the high
				// sibling index places it later in draw order so it renders over earlier siblings.
				if(DrugPlane!=string.Empty)
				{
					GameObject go = GameObject.Find(DrugPlane);
					if(go!=null)
					{
						m_dragTarget.transform.SetParent( go.transform );

					}

				}
				else
				{
					m_dragTarget.transform.SetSiblingIndex( 99 );
				}



				m_OnBeginDrag.Invoke( new coreButtonEventData( this.gameObject, null, eventData ) );

			}

		}

		public static string DrugPlane;
		protected Transform m_DrugPlaneBack;
		protected int m_SiblingIndexBack;




		/// <summary>
		/// End Drag.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnEndDrag( PointerEventData eventData )
		{

			if(eventData.button != PointerEventData.InputButton.Left)
				return;	

			if(!m_ButtonTarget.IsActive ())return;

			if(!m_ButtonTarget.ButtonTarget.IsInteractable () || !enableDrag )return;

			if(coreExpanderBase<X>.selectTarget != null )
			{
				coreExpanderBase<X>.selectTargetDrop = eventData.pointerCurrentRaycast.gameObject;

				if(DrugPlane!=string.Empty)
				{
					m_dragTarget.transform.SetParent( m_DrugPlaneBack );
					
				}
				m_dragTarget.transform.SetSiblingIndex( m_SiblingIndexBack );


				// Listeners run before the position is reset, with selectTarget as the source and
				// the object under the pointer as the drop target.
				m_OnEndDrag.Invoke( new coreButtonEventData( coreExpanderBase<X>.selectTarget, coreExpanderBase<X>.selectTargetDrop, eventData ) );

				// 移動をやめたときに、UIをもとの位置に戻す.

				if ( m_retrunPos )
				{
					m_dragTarget.GetComponent<RectTransform> ().anchoredPosition = m_startPos;
				}
				else
				{
					m_dragTarget.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				}
				coreExpanderBase<X>.selectTarget = null;

			}

			// This switches on the CanvasGroup of the drag target, the object switched off at drag
			// start.
			m_dragTarget.GetComponent<CanvasGroup>().blocksRaycasts = true;
			if ( EventSystem.current != null )
			{
				// Clears the UI selection and any forced sprite, so the button shows its normal
				// image after the drop.
				EventSystem.current.SetSelectedGameObject(null);
				m_ButtonTarget.ButtonTarget.image.overrideSprite=null;
			}
		}



		/// <summary>
		/// On the drag.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDrag( PointerEventData eventData )
		{
			if(eventData.button != PointerEventData.InputButton.Left)return;
			if(!m_ButtonTarget.IsActive ())return;
			if(!m_ButtonTarget.ButtonTarget.IsInteractable () || !enableDrag )return;

			if( coreExpanderBase<X>.selectTarget != null )
			{

				// Positions start from the target's current world position, so an axis excluded by
				// the lock keeps its value.
				float PosX = m_dragTarget.transform.position.x ;
				float PosY = m_dragTarget.transform.position.y ;

				switch(dragLockType)
				{
				

				case LockType.none:

					if(m_CenterPos)
					{
						PosX=eventData.position.x;
						PosY=eventData.position.y;
					}
					else
					{
						PosX=eventData.position.x-m_pointer.x;
						PosY=eventData.position.y-m_pointer.y;
					}

					break;
				case LockType.vertical:

					PosY = !m_CenterPos ? eventData.position.y - m_pointer.y : eventData.position.y;
					break;
				case LockType.horizontal:

					PosX =  !m_CenterPos ? eventData.position.x - m_pointer.x :eventData.position.x;
					break;
				
				}


				// Keeps the item inside the screen, in the same units as pointer positions.
				if(PosX<0)PosX=0;
				// Example: a PosX of -15 becomes 0, and a PosY of Screen.height+40 becomes
				// Screen.height.
				if(PosX>Screen.width)PosX= Screen.width;
				if(PosY<0)PosY=0;
				if(PosY>Screen.height)PosY= Screen.height;

				m_dragTarget.transform.position= new Vector2( PosX, PosY);

				GameObject drugPlace = eventData.pointerCurrentRaycast.gameObject;
				m_OnDrag.Invoke( new coreButtonEventData( this.gameObject, drugPlace, eventData ) );

			}
		}



		public static GameObject GetDropGameObject(List<GameObject> obj, GameObject tar )
		{
			return 
				obj.FirstOrDefault( (GameObject a)=>(a).Equals( tar ) );
		
		}

		public static GameObject GetDropGameObject(GameObject[] obj, GameObject tar )
		{
			return GetDropGameObject( new List<GameObject> (obj),  tar );
		}
		public static GameObject GetDropGameObject(GameObject obj, GameObject tar )
		{
			return 
				(obj).Equals( tar ) ?  obj  : null ;
		}


		/// <summary>
		/// These two overloads compare against the drop object recorded at drag end, so they suit
		/// OnEndDrag listeners checking whether they were the drop target.
		/// </summary>
		public static GameObject GetDropGameObject(List<GameObject> obj, coreButtonEventData ev )
		{
			return 
				obj.FirstOrDefault( (GameObject a)=>(a).Equals( ev.selectTargetDrop ) );
			
		}

		public static GameObject GetDropGameObject(GameObject obj, coreButtonEventData ev )
		{
			return 
				(obj).Equals( ev.selectTargetDrop ) ?  obj  : null ;
		}


	}
}
