/*
 * Passes this object's trigger enter, stay and exit events to its parent through SendMessage,
 * under the names HideOnTriggerEnter, HideOnTriggerStay and HideOnTriggerExit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HideColliderTrigger : MonoBehaviour
{
	GameObject parent;

	// Use this for initialization
	void Start ()
	{
		// The parent is cached once in Start, so this object must have a parent transform by then.
		parent = this.gameObject.transform.parent.gameObject;
	}

	/// <summary>
	/// 接地用コライダに触れた時
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		// SendMessage uses its default RequireReceiver option, so Unity logs an error if the
		// parent has no method with this name.
		parent.SendMessage("HideOnTriggerEnter", collider);
	}
	void OnTriggerStay(Collider collider)
	{
		parent.SendMessage("HideOnTriggerStay", collider);
	}
	void OnTriggerExit(Collider collider)
	{
		parent.SendMessage("HideOnTriggerExit", collider);
	}
}
