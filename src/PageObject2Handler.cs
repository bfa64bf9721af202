/*
 * Holds a current page and a page maximum, clamps relative moves into 0..pageMax and reports the
 * result to m_OnClick listeners. Update copies both numbers into the valueControl under
 * "Image/Page" whenever they differ.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;
using System;

public class PageObject2Handler : ComponentsControlBase
{
	[SerializeField]
	private valueControl 			pageText = null;

	public int						pages, pageMax;

	[System.Serializable]
	public class PageObjectEvent : UnityEvent<int,int>{}; 
	public PageObjectEvent m_OnClick = new PageObjectEvent();

	public override void ResetControlComponents()
	{
		pageText = null;
		SetControlComponents();
	}
	
	public override void SetControlComponents()
	{
		pageText		= CheckComponents<valueControl>(pageText, "Image/Page");
	}


	void Start () {
    }

	void Update () {
		if (pageText.value1 != pages || pageText.max1 != pageMax) {
			pageText.Set(pages, pageMax);
		}
	}

	/// <summary>
	/// Sets both values without clamping and without raising m_OnClick.
	/// </summary>
	public void SetPage(int n, int m) {
		pages = n;
		pageMax = m;
	}

	public void pageMove(int n) {
        // Steps inside ±999 are added and clamped. For example, page 3 with max 5 moving +4 gives
        // 7, which clamps to 5.
        if (-999 < n && n < 999)
        {
            pages += n;
            if (pages < 0) { pages = 0; }
            if (pages > pageMax) { pages = pageMax; }
        }else {
            // A step of 999 or more jumps to pageMax, and -999 or less jumps to 0.
            if (n > 0)
            {
                pages = pageMax;
            }
            else {
                pages = 0;
            }
        }
		// Raised after every move, even when the page did not change.
		m_OnClick.Invoke (pages, pageMax);
	}
}
