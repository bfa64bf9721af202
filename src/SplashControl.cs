/*
 * Plays the opening splash from Start. A DOTween sequence pulls the camera back along z in stages
 * while the full-screen image fades between black and clear, and the final callback loads
 * "title2scene". A click loads the scene at once, without stopping the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SplashControl : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] Transform m_Camera;
    [SerializeField] Image m_Image;

    public bool IsShow;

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
        m_Camera.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );

        // The image starts as opaque black, so the scene is hidden until the first fade.
        m_Image.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
        Sequence seq = DOTween.Sequence();

        // Join runs the fade alongside the move, and both wait 1 s before starting.
        seq.Append( m_Camera.DOLocalMove( new Vector3( 0.0f, 0.0f, -17.0f ), 2.0f ).SetDelay( 1.0f ).SetEase( Ease.OutCubic ) );
        seq.Join( m_Image.DOFade( 0.0f, 0.5f ).SetDelay( 1.0f ).SetEase( Ease.Linear ) );

        seq.AppendInterval( 3.0f );

        // The camera jumps from -30.4 to -43.4 while the image fades to black and back, so the
        // jump is covered.
        seq.Append( m_Camera.transform.DOLocalMove( new Vector3( 0.0f, 0.0f, -30.4f ), 1.0f ).SetEase( Ease.InQuart ) );
        seq.Join( m_Image.DOFade( 1.0f, 1.0f ).SetEase( Ease.Linear ).SetEase( Ease.Linear ) );

        seq.Append( m_Camera.transform.DOLocalMove( new Vector3( 0.0f, 0.0f, -43.4f ), 1.0f ).SetEase( Ease.OutQuart ) );
        seq.Join( m_Image.DOFade( 0.0f, 1.0f ).SetEase( Ease.Linear ).SetEase( Ease.Linear ) );
        
        seq.AppendInterval( 3.0f );

        seq.Append( m_Camera.transform.DOLocalMove( new Vector3( 0.0f, 0.0f, -200.0f ), 2.0f ).SetEase( Ease.InQuart ) );
        seq.Join( m_Image.DOFade( 1.0f, 1.0f ).SetDelay( 0.5f ).SetEase( Ease.Linear ) );

        // ShowEnd runs only after the final 2 s move.
        seq.AppendCallback( ShowEnd );


        seq.Play();
    }

    public void ShowEnd()
    {
        Application.LoadLevel( "title2scene" );
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        ShowEnd();
    }
}
