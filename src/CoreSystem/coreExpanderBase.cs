/*
 * Wraps a Selectable so that pointer clicks, enters and exits become coreButtonEvent callbacks,
 * with optional sounds played through SoundManager5. A left click that passes its checks records
 * the object as selectTarget, plays the click sound, clears the UI selection, can disable the
 * EventSystem, and fires m_OnClick a frame later from a coroutine. Enter and exit play their
 * sounds, select or deselect the object, fire their events and show or hide m_HelperTarget. Other
 * helpers force the Selectable's displayed sprite through its image's overrideSprite, enable or
 * disable it, and store or restore a snap position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using MarketConstants;
namespace CoreSystem
{
	/// <summary>
	/// Expander behavior of GUI Button event.
	/// </summary>
	public class coreExpanderBase<T> : UIBehaviour
		, IPointerClickHandler
		, IPointerEnterHandler
		, IPointerExitHandler
		where T: Selectable
	{
		/// <summary>
		/// Control Button Target.
		/// </summary>
		[SerializeField]protected T m_ButtonTarget;
		protected SoundManager5 m_SoundTarget;

		/// <summary>
		/// Control Helper Target.
		/// </summary>
		[SerializeField]protected GameObject m_HelperTarget;

		/// <summary>
		/// Control the position of Mouse Cursor.
		/// </summary>
		[SerializeField]protected bool m_PointSnap;

		/// <summary>
		/// If Click right button..
		/// Enable[ Right Event ].
		/// </summary>
		[SerializeField]protected bool m_RightClick;

		/// <summary>
		/// After the right-click listeners run, the same click is forwarded to this object, letting
		/// another object handle right clicks too.
		/// </summary>
		public GameObject RightClickCaster;
		/// <summary>
		/// Insert Position.
		/// </summary>
		protected Vector2 m_SnapPos;


		public static void buttonAllOverride(Transform tr)
		{
			// Clears the forced sprite on every Image under tr, including tr itself, so each shows
			// its own sprite again.
			foreach( Image i in tr.GetComponentsInChildren<Image>() )
			{
				i.overrideSprite=null;
			}
		}

		/// <summary>
		/// default cilck sound.
		/// </summary>
		public static AudioClip m_OnDefClickSound = null;
		public static AudioClip m_OnDefEnterSound = null;
		public static AudioClip m_OnDefExitSound = null;

		/// <summary>
		/// Sound Event. ( Click ).
		/// </summary>
		[SerializeField]protected AudioClip m_OnClickSound;
		[SerializeField]protected AudioClip m_OnEnterSound;
		[SerializeField]protected AudioClip m_OnExitSound;


		/// <summary>
		/// Value of event system.
		/// </summary>
		public static EventSystem eventSystem;



		/// <summary>
		/// When true, a valid left click turns the shared EventSystem off, which stops all UI input
		/// until it is enabled again.
		/// </summary>
		public bool ClickLock;


		[SerializeField]
		protected coreButtonEvent m_OnClick = new coreButtonEvent();


		[SerializeField]
		protected coreRightButtonEvent m_OnRightClick = new coreRightButtonEvent();

		[SerializeField]
		protected coreButtonEvent m_OnEnter = new coreButtonEvent();

		[SerializeField]protected coreButtonEvent m_OnExit = new coreButtonEvent();

		[SerializeField]
		protected bool m_enableClick;

		[SerializeField]
		protected bool m_enableEnter;

		[SerializeField]
		protected bool m_enableExit;

		/// <summary>
		/// Only left clicks check this switch; right clicks, enter and exit ignore it.
		/// </summary>
		public bool enabledEvent = true;


		/// <summary>
		/// get the button target.
		/// </summary>
		public T ButtonTarget { get { return m_ButtonTarget; } }


		/// <summary>
		/// get the button snapPos.
		/// </summary>
		public Vector2 snapPos { get { return m_SnapPos; } }

		/// <summary>
		/// Indexs for wrks.
		/// </summary>
		public object indexs
		{ set; get; }

		public AudioClip OnClickSound
		{
			get {  return m_OnClickSound; }
			set{ m_OnClickSound=value; }
		}

		public AudioClip OnEnterSound
		{
			get {  return m_OnEnterSound; }
			set{ m_OnEnterSound=value; }
		}

		public AudioClip OnExitSound
		{
			get {  return m_OnExitSound; }
			set{ m_OnExitSound=value; }
		}

		public bool enableClick
		{ 
			get{ return m_enableClick; }
			set{ m_enableClick = value; }
		}
		public bool enableEnter
		{ 
			get{ return m_enableEnter; }
			set{ m_enableEnter = value; }
		}
		public bool enableExit
		{ 
			get{ return m_enableExit; }
			set{ m_enableExit = value; }
		}

		public bool ButtonEnabled
		{
			get{ return this.enabled;}
			set
			{
				this.enabled = value;
				m_ButtonTarget.enabled = this.enabled;
			}
		}

		public bool interactable
		{
			get{ return m_ButtonTarget.interactable;}
			set
			{ m_ButtonTarget.interactable = value;}
		}

		public object DragData
		{
			get;
			set;
		}

		#region addEvent

		public void AddClick(UnityAction<coreButtonEventData> ev)
		{
			m_OnClick.AddListener(ev);
		}

		/// <summary>
		/// RemoveAllListeners drops only listeners added at runtime, so listeners set up in the
		/// inspector still run alongside ev.
		/// </summary>
		public void SetClick(UnityAction<coreButtonEventData> ev)
		{
			m_OnClick.RemoveAllListeners ();
			m_OnClick.AddListener(ev);
		}

		public void SetClick( coreButtonEvent ev )
		{
			m_OnClick =  ev ;
		}


		public void RemoveClick(UnityAction<coreButtonEventData> ev)
		{
			m_OnClick.RemoveListener(ev);
		}

		public coreButtonEvent GetClick()
		{
			return m_OnClick;
		}

		public void AddRightClick( UnityAction<PointerEventData> ev)
		{
			m_OnRightClick.AddListener(ev);
		}
		public void RemoveRightClick( UnityAction<PointerEventData> ev)
		{
			m_OnRightClick.RemoveListener(ev);
		}
		public void SetRightClick( coreRightButtonEvent ev )
		{
			m_OnRightClick =  ev ;
		}




		public void AddEnter(UnityAction<coreButtonEventData> ev)
		{
			m_OnEnter.AddListener(ev);
		}
		public void RemoveEnter(UnityAction<coreButtonEventData> ev)
		{
			m_OnEnter.RemoveListener(ev);
		}

		public void SetEnter( coreButtonEvent ev )
		{
			m_OnEnter =  ev ;
		}

		public void AddExit(UnityAction<coreButtonEventData> ev)
		{
			m_OnExit.AddListener(ev);
		}

		public void RemoveExit(UnityAction<coreButtonEventData> ev)
		{
			m_OnExit.RemoveListener(ev);
		}
		public void SetExit( coreButtonEvent ev )
		{
			m_OnExit =  ev ;
		}


		#endregion
		public enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Disabled,
		}

		/// <summary>
		/// Support target.
		/// </summary>
		public static GameObject selectTarget;
		/// <summary>
		/// Static fields of a generic class exist once per T, so every expander and drag expander
		/// over the same Selectable type shares these. selectTarget marks the clicked or dragged
		/// object, and selectTargetDrop marks the object last dropped on.
		/// </summary>
		public static GameObject selectTargetDrop;

		/// <summary>
		/// Defaults are click events on and enter and exit off; subclasses override these defaults.
		/// </summary>
		public virtual void ResetControlComponents()
		{
			m_enableClick = true;
			m_enableEnter = false;
			m_enableExit = false;

		}

		/// <summary>
		/// Fills m_ButtonTarget from this GameObject only when none is assigned.
		/// </summary>
		public virtual void SetControlComponents()
		{
			if (m_ButtonTarget == null)
			{
				m_ButtonTarget = GetComponent<T>();
			}
		}

		protected override void Awake()
		{
			// Each Awake overwrites the shared static, so all instances use the
			// EventSystem.current seen by the most recently woken component.
			eventSystem = EventSystem.current;

			m_SoundTarget = SoundManager5.Instance;

		}

		protected override void Start()
		{
		}
		
		private void Update()
		{
		}

		/// <summary>
		/// Moves the object back to the world position stored by SetSnapPos; the Vector2 becomes a
		/// Vector3 with z set to 0.
		/// </summary>
		public void GetSnapPos()
		{
			transform.position = new Vector2( m_SnapPos.x, m_SnapPos.y );
		}
		
		public void SetSnapPos()
		{
			m_SnapPos = new Vector2( transform.position.x, transform.position.y );
		}

		public static Rect GetRectPos( GameObject obj )
		{
			RectTransform thisRt=obj.GetComponent<RectTransform>();
			Vector2 pos = thisRt.position;
			Vector2 pivot = thisRt.pivot;
			Rect rect = thisRt.rect;
			
			// Returns the bottom-left corner from the world position and the rect size. For
			// example, position (100,50), size 40x20 and pivot (0.5,0.5) give x 80, y 40, width 40
			// and height 20.
			return new Rect(pos.x - rect.width * pivot.x, pos.y - rect.height * pivot.y, rect.width, rect.height);
		}



		#region SystemFunc
		
		/// <summary>
		/// If push button GetClick the event call :)
		/// </summary>
		/// <param name="eventData"></param>
		public void OnPointerClick(PointerEventData eventData)
		{
			// Right clicks are handled before any enable check, so they reach m_OnRightClick even
			// when clicks or events are off, and they never reach the left-click path.
			if( eventData.button == PointerEventData.InputButton.Right )
			{
				m_OnRightClick.Invoke( eventData );

				if(RightClickCaster!=null)
				{
					ExecuteEvents.Execute<IPointerClickHandler>(
						RightClickCaster,
						eventData, 
						ExecuteEvents.pointerClickHandler);
				}

				return;
			}


			if( eventData.button != PointerEventData.InputButton.Left )
				return;
			

			// A click that ends a drag is ignored, as are clicks while events, the Selectable or
			// enableClick are off.
			if( enabledEvent	
				// Event
				&&m_ButtonTarget.IsActive() 
				&& m_ButtonTarget.IsInteractable()
				&& enableClick 
				&& !eventData.dragging
			)
			{


				selectTarget = this.gameObject;

				// Sound PlayShot.
				if(m_OnClickSound!=null && m_SoundTarget!=null )
					m_SoundTarget.PlaySystem( SE.SYS.Disc5,  m_OnClickSound, 0);

				if ( eventSystem != null )
				{
					eventSystem.SetSelectedGameObject(null);

					if(ClickLock){
						eventSystem.enabled	=	false;
					}

				}

				// Call ButtonClick.
				StartCoroutine(ButtonInvork(new coreButtonEventData( this.gameObject, null, eventData )));
				
			}
			
		}

		/// <summary>
		/// Waits one frame before invoking m_OnClick, so listeners run after the current pointer
		/// event has finished dispatching; the second yield only delays the coroutine's end by a
		/// frame.
		/// </summary>
		protected IEnumerator ButtonInvork( coreButtonEventData ev )
		{
			yield return 0;
			m_OnClick.Invoke( ev );
			yield return 0;

		}

		
		/// <summary>
		/// If pointer entered event on target.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnPointerEnter(PointerEventData eventData)
		{
			
			if ( ( m_ButtonTarget.IsActive() && m_ButtonTarget.IsInteractable() )
				// Event
				&&enableEnter==true)
			{


				if(m_OnEnterSound!=null && m_SoundTarget!=null )
					m_SoundTarget.PlaySystem( SE.SYS.Disc5,  m_OnEnterSound, 0);

				m_OnEnter.Invoke( new coreButtonEventData( this.gameObject, null, eventData ) );

				if ( EventSystem.current != null )
				{
					// Selecting the object on enter gives it the Selectable's selected state,
					// which OnPointerExit clears.
					EventSystem
						.current.SetSelectedGameObject(this.gameObject);

				}



				if ( m_HelperTarget != null )
				{
					
					m_HelperTarget.SetActive( true );
					
				}
				
			}
		}
		
		/// <summary>
		/// If pointer exited event on target.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnPointerExit(PointerEventData eventData)
		{
			if ( ( m_ButtonTarget.IsActive() && m_ButtonTarget.IsInteractable() )
			    &&enableExit==true)
			{
				
				if(m_OnExitSound!=null && m_SoundTarget!=null )
					m_SoundTarget.PlaySystem( SE.SYS.Disc5,  m_OnExitSound, 0);

				if ( EventSystem.current != null )
				{
					// Selection is cleared before listeners run here, the reverse of enter, where
					// listeners run first.
					EventSystem.current.SetSelectedGameObject(null);
				}

				m_OnExit.Invoke( new coreButtonEventData( this.gameObject, null, eventData ) );
				
				if ( m_HelperTarget != null ){
					m_HelperTarget.SetActive( false );	
				}
				
			}
		}


		#endregion


		public void SetButtonDisable(){
		
			SetButtonDisable (SelectionState.Normal);
		}
		
		/// <summary>
		/// Applies the sprite for st first, then disables the Selectable so it no longer handles
		/// input.
		/// </summary>
		public void SetButtonDisable( SelectionState st ){
			
			SetButtonState (st);
			m_ButtonTarget.enabled=false;
		}
		
		public void SetButtonEnable(){

			SetButtonState (SelectionState.Normal);
			m_ButtonTarget.enabled=true;
		}

		public void SetButtonStateReset(){

			m_ButtonTarget.image.overrideSprite=null;

		}

		/// <summary>
		/// Forces a sprite through overrideSprite: Normal clears it so the Image shows its own
		/// sprite, and the other states use the matching sprite from the Selectable's spriteState.
		/// </summary>
		public void SetButtonState(SelectionState st){
		
			switch(st){
			
		case SelectionState.Normal:
			m_ButtonTarget.image.overrideSprite=null;
			break;
		case SelectionState.Highlighted:
			m_ButtonTarget.image.overrideSprite=m_ButtonTarget.spriteState.highlightedSprite;
		break;
		case SelectionState.Pressed:
			m_ButtonTarget.image.overrideSprite=m_ButtonTarget.spriteState.pressedSprite;
		break;
	case SelectionState.Disabled:
		m_ButtonTarget.image.overrideSprite=m_ButtonTarget.spriteState.disabledSprite;
		break;
		
		}
	}


		/// <summary>
		/// Searches go and its active children, returning the first T0 whose GameObject name equals
		/// nm, or null if none matches.
		/// </summary>
		public static T0 GetChildComponent<T0>(GameObject go, string nm) where T0 : MonoBehaviour
	{
		return go.GetComponentsInChildren<T0> ().FirstOrDefault ((T0 a) => a.name == nm);
	}
		
	   }
}
