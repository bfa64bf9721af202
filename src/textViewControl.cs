/*
 * Shows a queue of text pages, each with up to three pictures, an optional sound and a line of
 * text. showTextData takes the modal slot and shows the first page. Each click shows the next
 * page, as does Space, Return or keypad Enter while this object holds the modal slot. The click
 * after the last page hides the view, restores the modal slot and runs the callback. setViewData
 * and setViewDataFile add pages to the queue, and clearViewData removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class textViewControl : ComponentsControlBase , IPointerClickHandler// EventTriggerの機能
{
	/// <summary>
	/// Slots 0 to 2 take the settings in image[0] to image[2] of the current page.
	/// </summary>
	[SerializeField] private	GameObject[]	m_textView_Image = new GameObject[3];
	[SerializeField] private	Text			m_textView_backText;
	private		List<textViewControlData>		aData;
	private		textViewControlData				cData;
	private		UnityAction						callback;
	private		bool							isViewDrawTexts = false;

	// Use this for initialization
	void Awake () 
	{
						m_textView_backText.text = string.Empty;
						aData = new List<textViewControlData>();
						// Starts hidden; setViewDataExec activates it when a page is shown.
						gameObject.SetActive( false );
	}
	
			void OnDestroy()
			{
			}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( CoreModal.checkModal(this) && gameObject.activeSelf )
		{
						if (Input.GetKeyUp (KeyCode.Space ) || Input.GetKeyUp (KeyCode.Return ) || Input.GetKeyUp (KeyCode.KeypadEnter ) )
						{

										// Keys are sent as a pointer click through ExecuteEvents,
										// so they reach onClick the same way a mouse click does.
										var pointer = new PointerEventData (EventSystem.current);
										ExecuteEvents.Execute (gameObject, pointer, ExecuteEvents.pointerClickHandler);
						}
		}
	}

	void FixedUpdate()
	{
	}

		public override void ResetControlComponents()
		{
						m_textView_backText = null;
						m_textView_Image[ 0 ] = null;
						m_textView_Image[ 1 ] = null;
						m_textView_Image[ 2 ] = null;
						
						SetControlComponents();
		}
		
		public override void SetControlComponents()
		{
						m_textView_backText = CheckComponents<Text>(m_textView_backText, "textView_backPanel/textView_backText");
						m_textView_Image[ 0 ] = CheckGameObjects( m_textView_Image[ 0 ], "textView_Image1" );
						m_textView_Image[ 1 ] = CheckGameObjects( m_textView_Image[ 1 ], "textView_Image2" );
						m_textView_Image[ 2 ] = CheckGameObjects( m_textView_Image[ 2 ], "textView_Image3" );

		}

	public	void clearViewData()
	{
					aData.Clear();
					isViewDrawTexts = false;
					gameObject.SetActive( false );
	}
	
	public	void setViewData( textViewControlData d )
	{
					aData.Add( d );
	}
	
	public	void setViewDataFile( string fn, string id )
	{
					textViewCsvDecoder	t = new textViewCsvDecoder();
					// The decoder appends to the same queue, so these pages follow any added
					// earlier by setViewData.
					t.setDecode( aData, fn, id );
	}
	
	public	void showTextData( UnityAction ac )
	{
						CoreModal.setModal(this);

		callback = ac;
		isViewDrawTexts = true;
		setViewDataExec();
		// With an empty queue there is no page, so the view hides at once and the callback runs
		// straight away.
		if ( cData == null )
			hideTextData();
	}

		private void setViewDataExec()
		{
			if ( aData.Count > 0 )
				{
						cData = aData[0];
						aData.RemoveAt( 0 );
				}
				else
						cData = null;
				if ( cData == null )
				return;
						
						string	txt = cData.text;
						m_textView_backText.text = string.Empty;
						for ( int i = 0; i < 3; i ++ )
						{
										Image	im = m_textView_Image[ i ].GetComponent<Image>();
										RectTransform	re = m_textView_Image[ i ].GetComponent<RectTransform>();
										textViewControlData.textViewControlDataImage	tc = cData.image[ i ];
										// Each slot is hidden first and shown again only when its
										// name is set and a sprite loads, so an empty name clears
										// that slot.
										im.enabled = false;
										if ( tc.image != string.Empty )
										{
											im.sprite = binaryLoad.loadPng2Sprite( tc.image );
											im.SetNativeSize();
											if ( tc.posover )
											{
															re.anchoredPosition = new Vector3( tc.pos.x, tc.pos.y, 0f );
															re.localScale = new Vector3( tc.scale.x, tc.scale.y, 0f );
															re.localEulerAngles = new Vector3( 0f, 0f, tc.rot );
											}
											if ( im.sprite != null )
												im.enabled = true;
										}
						}
						if ( soundManager != null && cData.sound != string.Empty )
							soundManager.PlaySound( "txt", cData.sound, 0 );
						
						m_textView_backText.text = txt;
						m_textView_backText.fontSize = 20;
						gameObject.SetActive( true );
		}

	public void onClick()
	{
					if ( soundManager != null )
									soundManager.StopSound();
				// For example, with three pages queued, showTextData shows the first, two clicks
				// show the rest and the third click hides the view.
				if ( aData.Count > 0 )
				{
								// 次のデータあるよ
							// ｎ文章送り
						setViewDataExec();
						return;
				}
				hideTextData();
	}
	
	public void hideTextData()
	{
		// The callback is cleared before it runs, so it runs once for each showTextData.
		UnityAction ac = callback;
		callback = null;
		isViewDrawTexts = false;
		gameObject.SetActive( false );
		CoreModal.restorModal(this);
		// The modal slot is restored before the callback, so a callback that calls showTextData
		// again keeps its own modal slot and callback.
		if ( ac != null ) 
		{
			ac();
		}
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		onClick();
	}
}
