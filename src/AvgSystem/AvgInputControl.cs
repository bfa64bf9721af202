/*
 * Receives pointer clicks on the UI object this component sits on and branches on which mouse
 * button was pressed; SetControlComponents takes no components, so ResetControlComponents only
 * calls it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AvgSystem {
	
	public class AvgInputControl : ComponentsControlBase, IPointerClickHandler {

		public override void ResetControlComponents() {
			SetControlComponents ();
		}
		public override void SetControlComponents() {
		}
		// Use this for initialization
		void Start () {

		}
		
		// Update is called once per frame
		void Update () {
			
		}
		/// <summary>
		/// Unity's event system calls this when the object is clicked, which needs an EventSystem
		/// and a raycaster in the scene.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) {
			switch (eventData.button) {
			case PointerEventData.InputButton.Left: //左クリック
				break;
			case PointerEventData.InputButton.Right: //右クリック
				break;
			case PointerEventData.InputButton.Middle: //中クリック
				break;
			default:
				break;
			}
		}
	}
}
