using UnityEngine;
using CoreSystem;

public class OnOffColliderTrigger3 : MonoBehaviour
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
		// The "Trigger3" message names keep this collider separate from the other relays on the
		// same parent.
		parent.SendMessage("OnOffOnTrigger3Enter", collider);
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
		parent.SendMessage("OnOffOnTrigger3Stay", collider);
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
		parent.SendMessage("OnOffOnTrigger3Exit", collider);
	}
}
