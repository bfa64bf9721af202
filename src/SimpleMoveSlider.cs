using UnityEngine;

/// <summary>
/// Simple move slider.
/// </summary>
public class SimpleMoveSlider : MonoBehaviour
{
	

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector2 pos = this.GetComponent<RectTransform>().anchoredPosition;

		pos.x += 1;
		// Loops x over 0 to 30 one unit per frame, so speed depends on frame rate.
		if( 31 <= pos.x ){
			pos.x = 0;
		}

		this.GetComponent<RectTransform>().anchoredPosition = pos;

	}
}
