using System.Collections.Generic;

/// <summary>
/// One cut of a scenario file (a scenario is a List of these, saved with BinaryFormatter). It
/// holds what the stage shows (images, camera, lights, effects), the window text or the choices,
/// the sound, and where play goes next: labelname names this cut for jumps, jumplabel and
/// jumpfile are followed when the cut is left ("QUIT" ends the scenario and jumpOtption names the
/// root node connection taken), fileTag holds scene-skip tags separated by ';'. A new cut has
/// every part created and every string empty, and no script hook (preEvent null).
/// </summary>
[System.Serializable]
public class avgViewControlData
{
    public avgViewImageData bg3dimage;
    public List<avgViewImageData> mainimage;
    public List<avgViewImageData> subimage;
    public List<avgViewImageData> bgimage;
    public avgViewImageData camrrapos;
    public int followCamera;
    public avgViewLightData lights;
    public bool window_enable;
    public avgViewTextData window;
    public avgViewAudioData audio;
    public bool anime_enable;
    public avgViewAnimeData anime;
    public bool select_enable;
    public List<avgViewSelectData> select;
    public avgViewEffectsData effect;
    public string labelname;
    public string jumpfile;
    public string jumplabel;
    public string jumpOtption;
    public avgViewCallbackEventData preEvent;
    public float preWait;
    public float postWait;
    public bool controlCut;
    public string fileTag;
    public string cutTag;
    public string subTitle;

    public avgViewControlData()
    {
        bg3dimage = new avgViewImageData();
        mainimage = new List<avgViewImageData>();
        subimage = new List<avgViewImageData>();
        bgimage = new List<avgViewImageData>();
        camrrapos = new avgViewImageData();
        followCamera = 0;
        lights = new avgViewLightData();
        window_enable = false;
        window = new avgViewTextData();
        audio = new avgViewAudioData();
        anime_enable = false;
        anime = new avgViewAnimeData();
        select_enable = false;
        select = new List<avgViewSelectData>();
        effect = new avgViewEffectsData();
        labelname = string.Empty;
        jumpfile = string.Empty;
        jumplabel = string.Empty;
        jumpOtption = string.Empty;
        preEvent = null;
        preWait = 0.0f;
        postWait = 0.0f;
        controlCut = false;
        fileTag = string.Empty;
        cutTag = string.Empty;
        subTitle = string.Empty;
    }
}
