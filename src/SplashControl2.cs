/*
 * A second splash variant. The camera moves from z -80 to 0 in three legs while a UI image and a
 * sprite fade from black, and m_isShow marks it running. The sequence is kept in seq so a click
 * can kill it and lock the event system. The click then fades the image to black and loads
 * "title2scene" when that fade completes. Without a click, the sequence's own end callback loads
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

using CoreSystem;

public class SplashControl2 : ComponentsControlBase, IPointerClickHandler
{
    [SerializeField] Transform m_Camera;
    [SerializeField] Image m_Image;
    [SerializeField] SpriteRenderer m_Sprite;

    //  スプラッシュはいつもキャンセルがかかるわけではないので、ダメ元で握っておくだけ
    //  キャンセル出来る
    private Sequence seq;

    //  コンポーネント設定（新規用）
    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    //  コンポーネント設定（新規用）
    public override void SetControlComponents()
    {
    }

    // Use this for initialization
    void Start ()
    {
        Show();
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    public void Show()
    {
        m_isShow = true;
        m_Camera.localPosition = new Vector3( 0.0f, 0.0f, -80.0f );

        m_Image.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
        // Both the image and the sprite start opaque black and fade out separately.
        m_Sprite.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
        seq = DOTween.Sequence();

        seq.Append( m_Camera.DOLocalMove( new Vector3( 0.0f, 0.0f, -30.0f ), 2.0f ).SetDelay( 1.0f ).SetEase( Ease.OutQuart ) );
        seq.Join( m_Image.DOFade( 0.0f, 0.5f ).SetDelay( 1.0f ).SetEase( Ease.Linear ) );

        seq.AppendInterval( 3.0f );

        seq.Append( m_Camera.transform.DOLocalMove( new Vector3( 0.0f, 0.0f, -13.4f ), 1.5f ).SetEase( Ease.InOutQuart ) );
        // The sprite fades 0.7 s into the 1.5 s move and takes 0.3 s.
        seq.Join( m_Sprite.DOFade( 0.0f, 0.3f ).SetDelay( 0.7f ).SetEase( Ease.Linear ).SetEase( Ease.Linear ) );

        seq.AppendInterval( 4.0f );

        seq.Append( m_Camera.transform.DOLocalMove( new Vector3( 0.0f, 0.0f, 0.0f ), 1.0f ).SetEase( Ease.InQuart ) );
        seq.Join( m_Image.DOFade( 1.0f, 0.5f ).SetDelay( 0.3f ).SetEase( Ease.Linear ).SetEase( Ease.Linear ) );

        seq.AppendCallback( ShowEnd );


        seq.Play();
    }

    protected void ShowEnd()
    {
        m_isShow = false;
        Application.LoadLevel( "title2scene" );
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        coreButtonExpander.LockEventSystem();
        // Killing seq keeps its ShowEnd callback from also firing after the click's own fade.
        seq.Kill();
        m_Image.DOFade( 1.0f, 0.5f ).SetDelay( 0.3f ).SetEase( Ease.Linear ).SetEase( Ease.Linear ).OnComplete( ShowEnd ); ;
    }

}
