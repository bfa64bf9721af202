/*
 * Plays a slideshow of sprites named in the static Images array, which must be filled before Start
 * runs. Show loads Images[count] from advEvents and fades it in, and Hide fades it out. After that
 * fade, HideEnd advances count and either shows the next image or, after the last one, loads
 * ExtraScene. A right click loads ExtraScene at once, and any other click advances without the
 * fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ImageViewerControl : ComponentsControlBase, IPointerClickHandler
{
	#region local class code

	#endregion

	#region public static members

	public static string[] Images;

	#endregion

	#region protected members

	#endregion

	#region private members

	[SerializeField] private Image m_Image;

	#endregion

	#region public members

		public int count = 0;

	#endregion

	#region public methods

	public override void ResetControlComponents()
	{
		m_Image = null;
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		m_Image = CheckComponents<Image>(m_Image, "Image");
	}
	#endregion

	#region protected methods

	#endregion

	#region private methods

	private void Start()
	{
		m_Image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		count = 0;

		Show();
	}

    private void Update()
    {

    }

    public void Show()
    {
		string iname = Images[count];
		m_Image.sprite = binaryLoad.loadPng2Sprite("advEvents/" + iname, 0.5f, 0.5f, binaryLoad.LoadType.Auto);
		// Alpha is reset to 0 here as well as in Start, so every image fades in from transparent.
		m_Image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_Image.DOFade(1.0f, UIMod.Settings.Instance.Duration( 0.5f)).SetEase(Ease.Linear);
	}

	public void Hide()
	{
		m_Image.DOFade(0.0f, UIMod.Settings.Instance.Duration( 0.5f)).SetEase(Ease.Linear).OnComplete(HideEnd);
	}

    protected void HideEnd()
    {
        // Finishes any fade still running on the image before count moves on.
        m_Image.DOComplete(true);
		count++;
		if(count >= Images.Length)
		{
			Application.LoadLevel("ExtraScene");
		}
		else {
			Show();
		}
    }

	public void OnPointerClick(PointerEventData eventData)
	{
		if(eventData.button == PointerEventData.InputButton.Right)
		{
			Application.LoadLevel("ExtraScene");
		}
		else {
			HideEnd();
		}
	}


	#endregion
}
