using UnityEngine;
using CoreSystem;

public class OnOffColliderTrigger : MonoBehaviour
{

	// 上位のゲームオブジェクトを取得
	private GameObject parent;

	/*
	 *	マップの上位のゲームオブジェクトを取得する
	 *	
	 *	entry:	----
	 *	
	 *	return:	----
	 */
	private void Start()
	{
		// Cached once in Start; the relay assumes this object always has a parent.
		parent = gameObject.transform.parent.gameObject;
	}

	/*
	 *	オブジェクトに触れた時の処理
	 *	
	 *	entry:	雑多なコリジョン様
	 *	
	 *	return:	----
	 */
	private void OnTriggerEnter(Collider collider)
	{
		// Relays enter to the parent under its own message name so the parent can tell this
		// collider apart from the others.
		parent.SendMessage("OnOffOnTriggerEnter", collider);
	}

	/*
	 *	オブジェクトに触れている時の処理
	 *	
	 *	entry:	雑多なコリジョン様
	 *	
	 *	return:	----
	 */
	private void OnTriggerStay(Collider collider)
	{
		// Sent every physics step while the other collider stays inside.
		parent.SendMessage("OnOffOnTriggerStay", collider);
	}

	/*
	 *	オブジェクトから離れた時の処理
	 *	
	 *	entry:	雑多なコリジョン様
	 *	
	 *	return:	----
	 */
	private void OnTriggerExit(Collider collider)
	{
		// The parent needs a receiver for each message name, or SendMessage reports an error.
		parent.SendMessage("OnOffOnTriggerExit", collider);
	}
}
