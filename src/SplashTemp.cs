/*
 * Records this scene with gameDatas, then leaves for the root node at once, because Show plays a
 * sequence whose only step is the ShowEnd callback. The m_isShow flag lets ShowEnd run once and
 * makes a later click do nothing. A click before that kills the sequence and fades m_Image in over
 * 0.5 seconds after a 0.3 second delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SplashTemp : ComponentsControlBase, IPointerClickHandler
{
	public			UnityEngine.UI.Image		TrialImage;
	Sequence	seq;

	[SerializeField]
	UnityEngine.UI.Image	m_Image;

		public override void ResetControlComponents()
		{
						m_Image = null;
						SetControlComponents();
		}
				
		public override void SetControlComponents()
		{
						m_Image = CheckComponents<UnityEngine.UI.Image>( m_Image, "Panel" );
		}
		

	// Use this for initialization
	void Start () {
		Show();
	}

	// Update is called once per frame
	void Update () {
	}

	public void Show()
	{
		m_isShow = true;
		gameDatas.Instance.SetScene( this.name );
		seq = DOTween.Sequence();
		seq.AppendCallback( ShowEnd );
		seq.Play();
	}

	protected void ShowEnd()
	{
		if( !m_isShow ) return;
		gameDatas.Instance.DelScene();
		m_isShow = false;
						RootManagers.RootManager.goRootNode();
	}
	public void OnPointerClick(PointerEventData eventData)
	{
		if( !m_isShow ) return;
		seq.Kill(false);
						m_Image.DOFade( 1f, 0.5f ).SetDelay( 0.3f ).SetEase( Ease.Linear ).OnComplete( ShowEnd );
	}
	

}
