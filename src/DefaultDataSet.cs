/*
 * Holds serializable on/off flags for confirmation dialogs, one per event. The constructor sets
 * all of them to true through ResetValue, which can be called again later to restore those
 * defaults.
 */
using System;

/// <summary>
/// 確認ダイアログ
/// </summary>
[Serializable]
public class DefaultDataSet:IOptionDataSetBase
{
    //終了時
    public bool quitDialog;
    //クイックセーブ時
    public bool quickSaveDialog;
    //クイックロード時
    public bool quickLoadDialog;
    //休息時
    public bool sleepDialog;
    //ボス戦開始時
    public bool battleStartDialog;

    public DefaultDataSet()
    {
        //初期値の代入
        ResetValue();
    }

    /// <summary>
    /// 自身を初期化
    /// </summary>
    public void ResetValue()
    {
        quitDialog = true;
        quickSaveDialog = true;
        quickLoadDialog = true;
        sleepDialog = true;
        battleStartDialog = true;
    }
}
