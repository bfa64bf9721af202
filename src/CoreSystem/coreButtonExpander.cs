using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
    /// <summary>
    /// Buttoninput detection and forwarding.
    /// </summary>
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("Core/coreButtonExpander")]
	[DisallowMultipleComponent]
	public class coreButtonExpander : coreExpanderBase<Button>
	{
		protected override void Start()
        {
			base.Start();
        }

		/// <summary>
		/// Perform processing when the button is pressed.
		/// </summary>
		/// <param name="eventData"></param>
		public void OnPointerClick(PointerEventData eventData)
		{
			// Right-clicks skip the active, interactable and enableClick checks that left-clicks
			// must pass.
			if (eventData.button == PointerEventData.InputButton.Right)
			{
				//Right-click processing.
				m_OnRightClick.Invoke(eventData);

				// Forwards the same pointer event to RightClickCaster as a click, so that object
				// handles it as its own click.
				if (RightClickCaster != null)
				{
					//Reissue the same processing as the standard process.
					ExecuteEvents.Execute(RightClickCaster, eventData, ExecuteEvents.pointerClickHandler);
				}
			}
			else if (eventData.button == PointerEventData.InputButton.Left)
			{
				//Left-click processing.
				if (m_ButtonTarget.IsActive() == false) return;
				if (m_ButtonTarget.IsInteractable() == false) return;
				if (enableClick == false) return;
				// A release that ends a drag is not taken as a click.
				if (eventData.dragging) return;

				//Register the selected GameObject.
				selectTarget = this.gameObject;

				//Sound effect playback.
				if (m_OnClickSound != null && m_SoundTarget != null)
				{
					m_SoundTarget.PlaySystem("bExp", m_OnClickSound, 0);
				}
				//When the EventSystem is held, cancel it and make it possible to perform exclusive processing.
				if (eventSystem != null)
				{
					// Clearing the selection first stops the button keeping a selected look after
					// the press.
					eventSystem.SetSelectedGameObject(null);
					if (ClickLock)
					{
						// With ClickLock the EventSystem is switched off here, so no further input
						// arrives until something enables it again.
						eventSystem.enabled = false;
					}
				}
				StartCoroutine(ButtonInvork(new coreButtonEventData(this.gameObject, null, eventData)));
			}


		}


		/// <summary>
		/// Lock the event system.
		/// </summary>
		public static void LockEventSystem()
		{
			// Objects tagged ExitBroadcast get a pointer-exit before input stops, so hover states
			// are not left on.
			var list = GameObject.FindGameObjectsWithTag("ExitBroadcast");

			foreach (var l in list)
			{
				ExecuteEvents.Execute<IPointerExitHandler>(l,
				new PointerEventData(EventSystem.current),
				ExecuteEvents.pointerExitHandler);
			}

			// Relies on an object named exactly "EventSystem" with that component; if it is
			// absent, Find returns null and this throws.
			GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		}
        /// <summary>
        /// Unlock the event system.
        /// </summary>
        public static void UnlockEventSystem()
		{
			GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		}
	}
}
