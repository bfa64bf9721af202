/*
 * Test button handlers for textViewControl. onTestbt queues two hand-built pages and shows them,
 * and onTestbt2 loads the pages for idname from the filename resource.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class testbt2 : MonoBehaviour 
{
	[SerializeField]
	private	textViewControl			textview;
	public			string			filename;
	public			string			idname;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public  void onTestbt()
	{
		// Clearing first drops any pages left queued from an earlier run.
		textview.clearViewData();
		textViewControlData		d = new textViewControlData();
		d.text = "Test message;Looks something like this;aaaaaaaaaaaaaaaabbbbbbbbbbbbbcccccccccccccccdddddddddddddddddddeeeeeeeeeeeeeeee;";
		d.image[0].image = "advChars/cn03_111";
		d.image[0].pos.x = 100f;
		// posover makes the view apply pos, scale and rot; image[1] leaves it off and keeps its
		// layout transform.
		d.image[0].posover = true;
		d.image[1].image = "advChars/cn07_a110";
		textview.setViewData( d );
		d = new textViewControlData();
		d.text = "Test message;Looks something like this;aaaaaaaaaaaaaaaabbbbbbbbbbbbbcccccccccccccccdddddddddddddddddddeeeeeeeeeeeeeeee;";
		d.image[0].image = "advChars/cn08_130";
		d.image[0].pos.x = 0f;
		// Only x is halved; scale.y stays at its default of 1.
		d.image[0].scale.x = 0.5f;
		d.image[0].rot = 45f;
		d.image[0].posover = true;
		d.image[1].image = "advChars/cn09_110";
		textview.setViewData( d );
		
		textview.showTextData( null );
	}

	public  void onTestbt2()
	{
		textview.clearViewData();
		textview.setViewDataFile( filename, idname );
		textview.showTextData( null );
	}
}
