/*
 * Runs the music-room page. Each track toggle maps by position to a trakData entry. Start unlocks
 * toggles whose track appears in the played-BGM log; the first track is always unlocked. played
 * holds the player state (0 stopped, 1 playing, 2 paused), which BgmPlay, BgmPause, BgmStop and
 * Update use. SelectTrack shows the track's name and image. BgmTrack steps through the tracks by
 * simulating a click on the matching toggle, so selection always goes through the toggles' own
 * handlers.
 */
using CoreSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExtraBgmControl : ComponentsControlBase , IExtraHandler
{
	[System.Serializable]
	public class TrackDatas
	{
		public string track;
		public string name;
		public TrackDatas(){track = string.Empty; name = string.Empty;}
		public TrackDatas(string t,string n){track = t; name = n;}
	};

	public int sceneMode;
	[SerializeField]
	private Text m_TrackText;
	[SerializeField]
	private Slider m_TrackSlider;
	[SerializeField]
	private ToggleGroup m_Track;
	[SerializeField]
	private RawImage m_Images;
	[SerializeField]
	private ToggleGroup m_Pages;
	/// <summary>
	/// Bound by the names Toggle1 to Toggle55 under Track; ResetControlComponents rebuilds the
	/// whole array.
	/// </summary>
	[SerializeField]
	private Toggle[] m_Tracks = new Toggle[55];		//トラック
	public int played = 0;
	public int tracks = 0;
	public bool testAllTrack = false;

	public List<ExtraBgmControl.TrackDatas> trakData;
	//＝＝＝ SceneControlBase ＝＝＝
	public override void ResetControlComponents()
	{
		m_TrackText = null;
		m_TrackSlider = null;
		m_Pages = null;
		m_Track = null;
		m_Images = null;
		m_Tracks = new Toggle[55];
		SetControlComponents ();
	}

	public override void SetControlComponents()
	{
		m_TrackText = CheckComponents(m_TrackText,"TrackText");
		m_TrackSlider = CheckComponents(m_TrackSlider,"TrackSlider");
		m_Pages = CheckComponents(m_Pages,"Pages");
		m_Track = CheckComponents(m_Track,"Track");
		m_Images = CheckComponents(m_Images,"Images/Image");
		for(int i=0; i<m_Tracks.Length; i++){m_Tracks[i] = CheckComponents (m_Tracks[i], "Track/Toggle"+(i+1));}
	}

	//＝＝＝ MonoBehaviour ＝＝＝
	void Start()
	{
		if (!testAllTrack) {
			m_Tracks [0].interactable = true;
			// The loop starts at 1 because track 0 is always unlocked. Log entries carry a "bgm/"
			// prefix, so the prefix is added before the lookup.
			for (int i = 1; i < trakData.Count; i++) {
				m_Tracks [i].interactable = gameDatas.Instance.systemData.avgDataControl.bgmLog.Contains ("bgm/" + trakData [i].track);
			}
		}
		Init ();
	}

	void Update()
	{
		if (played == 1) {
			m_TrackSlider.value = SoundManager5.Instance.bgm.PlayPar ();
			// Once the playback ratio reaches exactly 1, the track is treated as finished and is
			// stopped.
			if (m_TrackSlider.value == 1f) {
				BgmStop ();
			}
		}
	}

	void OnDisable()
	{
		m_Track.SetAllTogglesOff ();
		m_Pages.SetAllTogglesOff ();
		BgmStop ();
	}

	//＝＝＝ IExtraHandler ＝＝＝
	public void InitEvent()
	{
		ExtraControl.modes = sceneMode;
		ExtraControl.pages = 0;
		Init ();
	}

	//＝＝＝ Original ＝＝＝
	public void Init()
	{
		BgmStop ();
		SelectTrack (0);//音楽1を開く
		coreToggleExpander.SetToggleGroup(m_Track,"Toggle1");
	}

	public void SelectTrack(int n)
	{
		tracks = n;
		m_TrackText.text = trakData[tracks].name;
		// Image files are numbered from one with two digits: track 0 loads extra/uiExtraBgm01.png.
		m_Images.texture = binaryLoad.Load<Texture2D>(string.Format("extra/uiExtraBgm{0:00}.png",tracks+1));

		// The playing state is saved before stopping, so switching tracks while music plays starts
		// the new track instead of leaving silence.
		bool f = played == 1;
		SoundManager5.Instance.StopBgm ();
		m_TrackSlider.value = 0f;
		played =0;
		if(f)BgmPlay();
	}

	public void BgmPlay()
	{
		// A paused track resumes from the slider position instead of being reloaded.
		if (played == 2) 
		{
			SoundManager5.Instance.PlayPauseBgm (m_TrackSlider.value);
			played = 1;
			return;
		}
		SoundManager5.Instance.PlayBgm("bgm/"+trakData[tracks].track,m_TrackSlider.value);
		played = 1;
	}

	public void BgmStop()
	{
		SoundManager5.Instance.StopBgm ();
		m_TrackSlider.value =0f;
		played = 0;
		coreToggleExpander.SetToggleGroup(m_Pages,"ToggleStop");
	}

	public void BgmPause()
	{
		SoundManager5.Instance.bgm.Pause ();
		played = 2;
	}

	public void OnSlider(float f)
	{
	}

	public void BgmTrack(bool nx)
	{
		if (nx) {
			tracks++;
		} else {
			tracks--;
		}
		// The index wraps both ways: going back from 0 gives the last track, and going forward
		// past the end gives 0.
		if (tracks < 0) {
			tracks = trakData.Count-1;
		}
		if (tracks >= trakData.Count) {
			tracks = 0;
		}

		ExecuteEvents.Execute<IPointerClickHandler>(coreToggleExpander.GetToggle(m_Track, "Toggle" + (tracks + 1)).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);//同じトーグルの並びに一致させる
	}
}
