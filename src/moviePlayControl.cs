/*
 * Plays a movie texture on a RawImage, with its audio on the sound manager's BGM source. When
 * playback ends it fades the image out and returns to the root node. Start calls Show, which
 * starts a coroutine that waits for the movie's length and then calls Hide. A click while m_isShow
 * is set calls Hide early. Hide clears m_isShow, stops the movie and fades the image to
 * transparent over 0.5 seconds, then HideEnd runs.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class moviePlayControl : ComponentsControlBase, IPointerClickHandler, IEventSystemHandler
{
    public MovieTexture movie;

    [SerializeField]
    private RawImage m_Image;

    [SerializeField]
    private AudioSource m_SoundManagers;

    public float duration;

    public override void ResetControlComponents()
    {
        m_Image = null;
        m_SoundManagers = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_Image = CheckComponents(m_Image, "RawImage");
        m_SoundManagers = CheckHierarchy(m_SoundManagers, "SoundManagers");
        if (m_Image != null)
        {
            // The movie texture is assigned only when a RawImage was found.
            m_Image.texture = movie;
        }
    }

    private void Start()
    {
        Show();
    }

    private void Update()
    {
    }

    public void Show()
    {
        base.m_isShow = true;
        StartCoroutine(moviePlay());
    }

    private IEnumerator moviePlay()
    {
        // Resets alpha to full, undoing any earlier fade.
        m_Image.color = new Color(1f, 1f, 1f, 1f);
        soundManager.bgm.Source.clip = movie.audioClip;
        movie.Play();
        // The movie plays either way; only its audio depends on isMovieMute.
        if (!soundManager.isMovieMute())
        {
            soundManager.bgm.Source.Play();
        }
        float t1 = movie.duration;
        // Falls back to the serialized duration when the movie reports no positive length.
        if (t1 <= 0f)
        {
            t1 = duration;
        }
        yield return new WaitForSeconds(t1);
        Hide();
        yield return null;
    }

    public void Hide()
    {
        base.m_isShow = false;
        movie.Stop();
        m_Image.DOFade(0f, 0.5f).SetEase(Ease.Linear).OnComplete(HideEnd);
    }

    protected void HideEnd()
    {
        RootManagers.RootManager.goRootNode();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Once Hide has cleared m_isShow, further clicks are ignored.
        if (base.m_isShow)
        {
            Hide();
        }
    }
}
