using System;

/// <summary>
/// Story (AVG) play options, saved inside OptionDataSet.
/// autoModeTime: seconds auto mode waits on a line with no voice. textSpeeds: typing speed, 10
/// slowest to 0 (0 shows a line at once). windowAlpha: opacity of the message window.
/// skipModeType: skip goes on over unread text too. skipModeSelect: skip stops at choices.
/// skipModeScene: skip stops at the start of each scenario file. sceneSkipS/sceneSkipH: skip
/// story (tag sceneSkipSaveS) or H (tag sceneSkipSaveH) scenes, 0 never, 1 always, 2 once seen;
/// sceneSkipT also skips scenes tagged sceneSkipTag. backVoiceEnable: a voice carried on from an
/// earlier line keeps playing. VoiceCutEnable: a new line cuts the voice. MoveActionEnable: moves
/// and fades play. loadDataDir: the scenario folder under StreamingAssets. savedImageDir: pictures
/// whose path holds it are logged for the CG gallery.
/// </summary>
[Serializable]
public class AvgOptionDataSet : IOptionDataSetBase
{
    public float autoModeTime;
    public float textSpeeds;
    public float windowAlpha;
    public bool skipModeType;
    public bool skipModeSelect;
    public bool skipModeScene;
    public int sceneSkipS;
    public int sceneSkipH;
    public bool sceneSkipT;
    public bool backVoiceEnable;
    public bool VoiceCutEnable;
    public bool MoveActionEnable;
    public string loadDataDir;
    public string savedImageDir;
    public string sceneSkipSaveS;
    public string sceneSkipSaveH;
    public string sceneSkipTag;

    public AvgOptionDataSet()
    {
        ResetValue();
    }

    /// <summary>
    /// 自身を初期化
    /// </summary>
    public void ResetValue()
    {
        autoModeTime = 2.0f;
        textSpeeds = 5.0f;
        windowAlpha = 0.8f;
        skipModeType = false;
        skipModeSelect = true;
        skipModeScene = false;
        sceneSkipS = 0;
        sceneSkipH = 0;
        sceneSkipT = false;
        backVoiceEnable = true;
        VoiceCutEnable = true;
        MoveActionEnable = true;
        // The tags match the scene names the quest conditions and the scene gallery look up
        // ("S_..." story, "H_..." H scenes); the gallery viewer loads its pictures from advEvents.
        loadDataDir = "scenario";
        savedImageDir = "advEvents/";
        sceneSkipSaveS = "S_";
        sceneSkipSaveH = "H_";
        sceneSkipTag = "Ex_";
    }
}
