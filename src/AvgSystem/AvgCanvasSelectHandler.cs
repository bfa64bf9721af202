/*
 * Shows up to seven choice buttons over a dimmed background and reports the picked index to
 * AvgDataControl. Callers fill the choices with selectReset and selectSet, then call selectShow. A
 * button's onSelected starts selectHide. When the chosen button's shrink tween completes,
 * selectHideEnd forwards the index and deactivates the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem;

namespace AvgSystem{
public class AvgCanvasSelectHandler : ComponentsControlBase {
	public	GameObject[]			selectButton	= new GameObject[7];
	public	Text[]					selectText		= new Text[7];
	[SerializeField]private AvgDataControl m_avgDataControlHandler;
	public AvgDataControl avgDataControlHandler { get {return m_avgDataControlHandler;}}
	/// <summary>
	/// -1 means no choice is pending; onSelected only accepts a new index while it holds -1.
	/// </summary>
	private int						selectNum		= -1;

	// 起動時にcanvasを消す
	void Awake(){
		this.gameObject.SetActive( false );
	}
	// "Control窓ボタン"の"scrollLog"コンポーネント取得
	public override void ResetControlComponents(){
		for( int i = 0; i < 7; i++ ){
			selectButton[i]		= null;
			selectText[i]		= null;
		}
		m_avgDataControlHandler	= null;
		SetControlComponents();
	}
	/// <summary>
	/// "Control窓ボタン"の"scrollLog"コンポーネント設定
	/// </summary>
	public override void	SetControlComponents() {
		for( int i = 0; i < 7; i++ ){
			// Button i is the child named selectButton followed by i, and its label is the Text
			// under it.
			selectButton[i]		= CheckGameObjects(selectButton[i], "selectButton"+i);
			selectText[i]		= CheckComponents<Text>(selectText[i], "selectButton"+i+"/Text");
		}
		m_avgDataControlHandler	= CheckHierarchy<AvgDataControl>(m_avgDataControlHandler, "avgPlayer");
	}
	void Start () {
	}

	void Update () {
	}

	public void selectReset(){
		for( int i=0; i < 7; i++)
		{
			selectText[i].text					= string.Empty;
			selectText[i].enabled				= false;
			selectButton[i].SetActive(false);
		}
	}

	public void selectSet(int j, string tx)
	{
		// Only enabled labels count as choices; selectShow and selectHide skip slots whose Text is
		// disabled.
		selectText[j].enabled				= true;
		selectText[j].text					= tx;
	}

	public void selectShow(bool en){
		this.gameObject.SetActive( true );
		if( en )
		{
			var	transform						= this.GetComponent<RectTransform>();
			var graphic							= this.GetComponent<Image>();
			graphic.color						= new Color(0.0f, 0.0f, 0.0f, 0.0f);
			// Fades the backing image from transparent to alpha 0.5, with the duration taken from
			// UIMod settings.
			graphic.DOFade( 0.5f, UIMod.Settings.Instance.Duration( 0.5f )).SetEase(Ease.Linear);
			transform.localPosition				= new Vector3(0, 0, 0);

			float delayTime						= 0;
			for( int i=0; i < 7; i++){
				if( selectText[i].enabled )
				{
					RectTransform transform2	= selectButton[i].GetComponent<RectTransform>();
					selectButton[i].SetActive(true);
					transform2.localScale		= new Vector3(0, 1, 1);
					transform2.DOScale(
						new Vector3(1, 1, 1),
						0.3f).SetEase(Ease.OutCubic).SetDelay(delayTime );
					// Each visible button starts its 0.3 s grow from zero width 0.1 s after the
					// previous one; for example, three choices start at 0, 0.1 and 0.2 s.
					delayTime					+= 0.1f;
				}
			}

		}
		else
		{
			// Hiding without animation moves the canvas up by 720 and turns every button off.
			this.transform.localPosition		= new Vector3(0, 720, 0);
			for( int i=0; i < 7; i++ )
				selectButton[i].SetActive(false);
		}
	}

	public void onSelected( int n ){
		// Further clicks are ignored until selectHideEnd resets selectNum, so one choice is
		// reported per display.
		if( selectNum != -1 ) return;
		selectNum							= n;
		selectHide( selectNum );
	}

	public void selectHide(  int en )
	{
		var	graphic							= this.GetComponent<Image>();
		graphic.DOFade( 0.0f, UIMod.Settings.Instance.Duration( 0.5f )).SetEase(Ease.Linear);
		for( int i=0; i < 7; i++)
		{
			if( selectText[i].enabled )
			{
				if( i == en )
				{
					RectTransform transform2	= selectButton[i].GetComponent<RectTransform>();
					selectButton[i].SetActive(true);
					transform2.localScale		= new Vector3(1, 1, 1);
					// Only the chosen button's tween waits 0.5 s and carries the completion
					// callback, so the choice is reported only after the other buttons have
					// shrunk.
					transform2.DOScaleX(0.0f,
						0.3f).SetEase(Ease.OutCubic).SetDelay(0.5f).OnComplete( selectHideEnd );
				}
				else
				{
					RectTransform transform2	= selectButton[i].GetComponent<RectTransform>();
					selectButton[i].SetActive(true);
					transform2.localScale		= new Vector3(1, 1, 1);
					transform2.DOScaleX(0.0f,
						0.3f).SetEase(Ease.OutCubic);
				}
			}
		}
	}

	void selectHideEnd()
	{
		// selectNum is reset after reporting so the next display accepts a click.
		avgDataControlHandler.onSelected( selectNum );
		selectNum							= -1;
		this.gameObject.SetActive( false );
	}
}
}
