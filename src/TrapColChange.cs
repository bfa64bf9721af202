/*
 * Trap that makes the player's body blink while the player stands in its trigger. Entering starts
 * a coroutine that alternates the colour chosen by the color field with light grey; leaving stops
 * it and restores the grey. ActionInit looks up the player and body objects by name once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TrapColChange : MonoBehaviour
{
	public GameObject player;
	Animator sAnimator;
	GameObject parent;
	/// <summary>
	/// Length of each phase in seconds, so a full blink takes twice this.
	/// </summary>
	public float changetime=0.1f;
	GameObject Pbody;
	Renderer r;
	public int color;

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
			CallColor(color);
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
			r.material.SetColor("_Color",new Color(0.8f,0.8f,0.8f));
		}
	}


	
	/// <summary>
	/// Holds the running blink so it can be stopped; CallColor stops any earlier one first, so only
	/// one runs.
	/// </summary>
	private IEnumerator col;

	public void CallColor(int n)
	{
		if(col != null)
		{
			StopCoroutine(col);
			col = null;
		}
		col = TENMETU (n);
		StartCoroutine (col);
		
	}
	
	private IEnumerator TENMETU(int rgb)
	{
		while(true)
		{
			// 0 is red, 1 green, 2 yellow, 3 blue, 4 magenta and 5 cyan; any other value sets no
			// colour, so the body stays grey.
			switch(rgb)
			{
			case 0:
				r.material.SetColor("_Color",new Color(1.0f,0.0f,0.0f));
				break;
			case 1:
				r.material.SetColor("_Color",new Color(0.0f,1.0f,0.0f));
				break;
			case 2:
				r.material.SetColor("_Color",new Color(1.0f,1.0f,0.0f));
				break;
			case 3:
				r.material.SetColor("_Color",new Color(0.0f,0.0f,1.0f));
				break;
			case 4:
				r.material.SetColor("_Color",new Color(1.0f,0.0f,1.0f));
				break;
			case 5:
				r.material.SetColor("_Color",new Color(0.0f,1.0f,1.0f));
				break;
			}

			yield return new WaitForSeconds(changetime);
			r.material.SetColor("_Color",new Color(0.8f,0.8f,0.8f));
			yield return new WaitForSeconds(changetime);
		}
	}
	
}
