using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// Audio panel of the options screen: one slider (0 to 1) per mixer group. The values live in
/// the option data and reach the mixer as its exposed volumes, in decibels.
/// </summary>
public class VolumeControl : ComponentsControlBase
{
    [SerializeField]
    private Slider m_Master = null;
    [SerializeField]
    private Slider m_Bgm = null;
    [SerializeField]
    private Slider m_System = null;
    [SerializeField]
    private Slider m_Fx = null;
    [SerializeField]
    private Slider m_Voice = null;

    private AudioDataSet m_audioOption;
    /// <summary>
    /// Fetched lazily and cached, like OptionBattleControl.battleOption.
    /// </summary>
    public AudioDataSet audioOption
    {
        get
        {
            if (m_audioOption == null)
            {
                m_audioOption = gameDatas.Instance.optoinData.audioOption;
            }
            return m_audioOption;
        }
    }

    #region ComponentsControlBase

    public override void ResetControlComponents()
    {
        m_Master = null;
        m_Bgm = null;
        m_System = null;
        m_Fx = null;
        m_Voice = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        m_Master = CheckComponents(m_Master, "Master");
        m_Bgm = CheckComponents(m_Bgm, "Bgm");
        m_System = CheckComponents(m_System, "System");
        m_Fx = CheckComponents(m_Fx, "Fx");
        m_Voice = CheckComponents(m_Voice, "Voice");
    }

    #endregion

    /// <summary>
    /// Defaults go to the sliders and the mixer at once.
    /// </summary>
    public void ResetOptionValue()
    {
        audioOption.ResetValue();
        inOptionValueSet();
        SetOptionValueSet();
    }

    #region コールバックイベント

    public void onMasterVolume(float v)
    {
        audioOption.MasterVolume = v;
        SetOptionValueSet();
    }

    public void onBgmVolume(float v)
    {
        audioOption.BgmVolume = v;
        SetOptionValueSet();
    }

    public void onSystemVolume(float v)
    {
        audioOption.SystemVolume = v;
        SetOptionValueSet();
    }

    public void onFxVolume(float v)
    {
        audioOption.FxVolume = v;
        SetOptionValueSet();
    }

    public void onVoiceVolume(float v)
    {
        audioOption.VoiceVolume = v;
        SetOptionValueSet();
    }

    #endregion

    /// <summary>
    /// Stored values into the sliders.
    /// </summary>
    public void inOptionValueSet()
    {
        m_Master.value = audioOption.MasterVolume;
        m_Bgm.value = audioOption.BgmVolume;
        m_System.value = audioOption.SystemVolume;
        m_Fx.value = audioOption.FxVolume;
        m_Voice.value = audioOption.VoiceVolume;
    }

    /// <summary>
    /// Stored values into the mixer of the sound manager.
    /// </summary>
    public void SetOptionValueSet()
    {
        UnityEngine.Audio.AudioMixer mixer = soundManager.audioMixer;
        mixer.SetFloat("MasterVolume", ToDecibel(audioOption.MasterVolume));
        mixer.SetFloat("BgmVolume", ToDecibel(audioOption.BgmVolume));
        mixer.SetFloat("SystemVolume", ToDecibel(audioOption.SystemVolume));
        mixer.SetFloat("FxVolume", ToDecibel(audioOption.FxVolume));
        mixer.SetFloat("VoiceVolume", ToDecibel(audioOption.VoiceVolume));
    }

    /// <summary>
    /// 1 is 0 dB, 0.1 is -20 dB; 0 is -80 dB, the mixer's silence.
    /// </summary>
    static float ToDecibel(float v)
    {
        return v > 0.0001f ? 20f * (float)System.Math.Log10(v) : -80f;
    }
}
