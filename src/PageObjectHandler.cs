/*
 * Keeps a page number and a maximum, moves the page by clamped steps and tells m_OnClick listeners
 * the result. Each frame it pushes the numbers to the valueControl named "pageText" only when that
 * control shows different values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CoreSystem;
using System;

public class PageObjectHandler : ComponentsControlBase
{
	[SerializeField]
	private valueControl			pageText = null;

    public int                      pages, pageMax;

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
		pageText = CheckComponents<valueControl>(pageText, "pageText");
	}


	void Start () {
       }

	void Update () {
		if (pageText.value1 != pages || pageText.max1 != pageMax) {
			pageText.Set(pages, pageMax);
		}
	}

	/// <summary>
	/// Stores both numbers as given. Nothing is clamped and m_OnClick is not raised.
	/// </summary>
	public void SetPage(int n, int m) {

		pages = n;
		pageMax = m;
	}

    public void pageMove(int n) {
        // A normal step is added, then clamped to 0..pageMax. For example, page 1 moving -3 gives
        // -2, which clamps to 0.
        if (-999 < n && n < 999) {
            pages += n;
            if (pages < 0) { pages = 0; }
            if (pages > pageMax) { pages = pageMax; }
        }else {
            // A step of ±999 or beyond is treated as a jump to the last page or the first.
            if (n > 0)
            {
                pages = pageMax;
            }
            else
            {
                pages = 0;
            }
        }
        // Listeners get the final page and max on every call, including when a clamp left the page
        // unchanged.
        m_OnClick.Invoke(pages, pageMax);
    }
}
