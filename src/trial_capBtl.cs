/*
 * Shows a trial image that fades in over 1 s, stays for 3 s and fades out over 1 s, then returns
 * to the root node. A click during the sequence skips it: the Panel image fades in and the screen
 * ends early. Show registers the scene name and ShowEnd removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RootManagers;
using UnityEngine.EventSystems;
using CoreSystem;

public class trial_capBtl : ComponentsControlBase,IPointerClickHandler
{
    public Image TrialImage;

    [SerializeField]
    private Image m_Image;

    Sequence seq;
    
    public override void ResetControlComponents()
    {
        m_Image = null;
        SetControlComponents();
    }
    //継承メソッド
    public override void SetControlComponents()
    {
        m_Image = CheckComponents(m_Image, "Panel");
    }
    

    // Use this for initialization
    void Start()
    {
        Show();
    }

    // Update is called once per frame
    void Update()
    {


    }
    public void Show()
    {
        m_isShow = true;
        gameDatas.Instance.SetScene(name);
        TrialImage.color = new Color(1,1,1,0);

        seq = DOTween.Sequence();

        seq.Append(
            TrialImage.DOFade(1.0f, 1.0f).SetEase(Ease.Linear)
        );

        seq.AppendInterval(3.0f);

        seq.Append(
            TrialImage.DOFade(0.0f, 1.0f).SetEase(Ease.Linear)
        );

        seq.AppendCallback(ShowEnd);

        seq.Play();
    }

    protected void ShowEnd()
    {
        gameDatas.Instance.DelScene();
        m_isShow = false;
        RootManager.goRootNode();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With DOTween's default auto-kill, a finished or killed sequence is no longer active, so
        // later clicks are ignored and cannot start ShowEnd a second time.
        if (!seq.IsActive()) return;

        seq.Kill();

        // ShowEnd runs 0.8 s after the click.
        m_Image.DOFade(1.0f,0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
    }
}
