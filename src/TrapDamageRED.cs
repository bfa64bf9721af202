/*
 * Blinks the player's body between red and light grey every 0.1 s while the player is inside this
 * trigger, and restores grey when the player leaves. The player and body are found by name once at
 * Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TrapDamageRED : MonoBehaviour {
	public GameObject player;
	Animator sAnimator;
	GameObject parent;
	GameObject Pbody;
	Renderer r;

	void Start()
	{
		ActionInit ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ActionInit()
	{
		
		player = GameObject.Find("Player Prefab");
		Pbody=GameObject.Find("body");
		r =Pbody.GetComponent<Renderer>();
	}
	
	void OnTriggerEnter(Collider other) {
		parent = other.gameObject;
		if(parent == player)
		{
			// A new coroutine is created only when none is stored; leaving the trigger clears the
			// stored one.
			if(col == null)
			{
				col = TENMETU ();
			}
			StartCoroutine(col);
		}
	}

	void OnTriggerExit(Collider other) {
		parent = other.gameObject;
		if(parent == player)
		{
			if(col != null)
			{
				StopCoroutine(col);
				col = null;
			}
			// Set after stopping, so the body does not stay red if the player leaves mid-blink.
			r.material.SetColor("_Color",new Color(0.8f,0.8f,0.8f));
		}
	}

	private IEnumerator col;
	
	private IEnumerator TENMETU()
	{
		while(true)
		{
			r.material.SetColor("_Color",new Color(1.0f,0.0f,0.0f));
			yield return new WaitForSeconds(0.1f);
			r.material.SetColor("_Color",new Color(0.8f,0.8f,0.8f));
			yield return new WaitForSeconds(0.1f);
		}
	}
}
