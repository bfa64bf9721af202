/*
 * Plays a chain of splash images, then hands control to the root node. Start makes the black panel
 * and each image transparent, putting zoom-mode images at 0.8 scale, and then calls Show. Show
 * builds one DOTween sequence in which each entry fades in, holds for its interval and fades out,
 * in array order. After the entries come an optional clickTimeout pause and, unless clickWait is
 * set, the ShowEnd callback. A click kills that sequence and fades the panel to black before
 * ShowEnd runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class SplashFader : ComponentsControlBase, IPointerClickHandler
{
	[SerializeField]
	UnityEngine.UI.Image	m_Panel;
	public enum FadeMode
	{
		Fade,
		ZInFade,
		ZInOutFade,
	}

	// サブ
	[System.Serializable]
	public class SplashFaderData
	{
		public	Image			Images;
		public	float			FadeTimeIn;
		public	float			ImageInterval;
		public	float			FadeTimeOut;
		public	FadeMode		fadeMode;

		public SplashFaderData()
		{
			FadeTimeIn = 1.0f;
			ImageInterval = 1.0f;
			FadeTimeOut = 1.0f;
			fadeMode = FadeMode.Fade;
		}
		
		public void StartReset()
		{
						Images.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
						switch ( fadeMode )
						{
							case FadeMode.ZInFade:
							case FadeMode.ZInOutFade:
										// Zoom modes start at 0.8 so the scale tween in Show grows
										// them to 1.0 while they fade in.
										Images.transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
										break;
						}
		}
	}

	public SplashFaderData[] ImageDatas = new SplashFaderData[1];

		// パラメーター
		public	float			clickTimeout;
		/// <summary>
		/// When true the sequence ends without ShowEnd, so only a click leaves the splash.
		/// </summary>
		public	bool			clickWait;
		public		AudioClip		AudioDatas;

		Sequence	seq;

		public override void ResetControlComponents()
		{
						m_Panel = null;
						SetControlComponents();
		}
				
		public override void SetControlComponents()
		{
						m_Panel = CheckComponents<UnityEngine.UI.Image>( m_Panel, "Panel" );
		}
		
	// Use this for initialization
	void Start () {
						m_Panel.color = new Color( 0f, 0f, 0f, 0f );
						foreach ( SplashFaderData	d in ImageDatas )
										d.StartReset();
						Show();
	}

	// Update is called once per frame
	void Update () {
	}

	public void Show()
	{
		m_isShow = true;
		seq = DOTween.Sequence();
						foreach ( SplashFaderData	d in ImageDatas )
						{
										switch ( d.fadeMode )
										{
											case FadeMode.Fade:
												// With the default times of 1, 1 and 1 an entry
												// takes 3 seconds, so two such entries take 6
												// seconds before the timeout.
												seq.Append( d.Images.DOFade( 1.0f, d.FadeTimeIn ).SetEase( Ease.Linear ) );
												seq.AppendInterval( d.ImageInterval );
												seq.Append( d.Images.DOFade( 0.0f, d.FadeTimeOut ).SetEase( Ease.Linear ) );
												break;
											case FadeMode.ZInFade:
												seq.Append( d.Images.DOFade( 1.0f, d.FadeTimeIn ).SetEase( Ease.Linear ) );
												seq.Join( d.Images.transform.DOScale( 1.0f, d.FadeTimeIn ).SetEase( Ease.OutQuad ) );
												seq.AppendInterval( d.ImageInterval );
												seq.Append( d.Images.DOFade( 0.0f, d.FadeTimeOut ).SetEase( Ease.Linear ) );
												break;
											case FadeMode.ZInOutFade:
												seq.Append( d.Images.DOFade( 1.0f, d.FadeTimeIn ).SetEase( Ease.Linear ) );
												seq.Join( d.Images.transform.DOScale( 1.0f, d.FadeTimeIn ).SetEase( Ease.OutQuad ) );
												seq.AppendInterval( d.ImageInterval );
												seq.Append( d.Images.DOFade( 0.0f, d.FadeTimeOut ).SetEase( Ease.Linear ) );
												// ZInOutFade keeps growing, from 1.0 to 1.2, while
												// it fades out.
												seq.Join( d.Images.transform.DOScale( 1.2f, d.FadeTimeOut ).SetEase( Ease.InQuad ) );
												break;
										}
						}
		if ( clickTimeout > 0f )
						seq.AppendInterval( clickTimeout );
		if ( !clickWait )
									seq.AppendCallback( ShowEnd );
		
		if ( AudioDatas != null )
			soundManager.PlaySystem( string.Empty, AudioDatas, 0f );
	}

	protected void ShowEnd()
	{
		m_isShow = false;
					RootManagers.RootManager.goRootNode();
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		// Killing without completing skips the tweens still queued, so the appended ShowEnd
		// callback does not run. The panel fade below ends the splash instead, 0.8 seconds after
		// the click.
		seq.Kill(false);
						m_Panel.DOFade( 1f, 0.5f ).SetDelay( 0.3f ).SetEase( Ease.Linear ).OnComplete( ShowEnd );
	}
	

}
