/*
 * Top scene control that stops the remembered top music at start and polls the save and load
 * hotkeys every frame. The hotkeys work only while a SaveLoadControl exists in the scene and the
 * system buttons under SideMenuPanel are interactable, so they follow the same rule as the menu
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using DG.Tweening;
using AvgSystem;
using RootManagers;

public class topMainControl : SceneControlBase
{
    /// <summary>
    /// Static, so the name survives scene loads; it is stored without the "bgm/" prefix.
    /// </summary>
    public static string topMusic = string.Empty;
    
    private SaveLoadControl saveLoad;
    private CanvasGroup saveLoadButtons;

    [SerializeField] private string StartMusic;

    public override void ResetControlComponents()
    {
    }
    public override void SetControlComponents()
    {
    }
    private void Start()
    {
        if (topMusic != string.Empty)
        {
            soundManager.StopPlayBgm("bgm/" + topMusic);
        }
    }
    public override void Show()
    {
    }
    public override void ShowEnd()
    {
    }
    public override void Hide()
    {
    }
    public override void HideEnd()
    {
    }
    
    private void Update()
    {
        ProcessHotkeys();
    }
    
    /// <summary>
    /// ホットキー（セーブ、ロード）の処理
    /// </summary>
    void ProcessHotkeys()
    {
        // メニューでのセーブ・ロードが許可されていない場合はできないようにします
        // セーブ（AVGのメニューにある方を使ってよい）
        if (UIMod.HotKeys.NeedSave() && AllowedSaveLoad())
        {
            SaveLoad.OnSaveShow((coreButtonEventData)null);
            return;
        }
        // ロード（AVGのメニューにある方を使ってよい）
        if (UIMod.HotKeys.NeedLoad() && AllowedSaveLoad())
        {
            SaveLoad.OnLoadShow(null);
            return;
        }
        // クイックセーブ
        if (UIMod.HotKeys.NeedQuickSave() && AllowedSaveLoad())
        {
            SaveLoad.OnQuickSaveCall();
            return;
        }
        // クイックロード
        if (UIMod.HotKeys.NeedQuickLoad() && AllowedSaveLoad())
        {
            SaveLoad.OnQuickLoadCall();
        }
    }
    /// <summary>
    /// セーブとロードを取得する
    /// </summary>
    protected SaveLoadControl SaveLoad
    {
        get
        {
            // Unity's null check also treats a destroyed object as null, so the scene is searched
            // again until a SaveLoadControl is found.
            if (saveLoad == null)
            {
                saveLoad = FindObjectOfType<SaveLoadControl>();
            }
            return saveLoad;
        }
    }
    
    /// <summary>
    /// セーブロードボタンを取る
    /// </summary>
    private CanvasGroup SaveLoadButtons
    {
        get
        {
            if (saveLoadButtons == null)
            {
                // シナリオ側にあるらしい
                Transform trans = transform.Find("SideMenuPanel/ButtonPanel/Systems");
                if (trans != null)
                {
                    saveLoadButtons = trans.GetComponent<CanvasGroup>();
                }
            }
            return saveLoadButtons;
        }
    }
    /// <summary>
    /// セーブ・ロードできるかどうか
    /// </summary>
    private bool AllowedSaveLoad()
    {
        CanvasGroup buttons = SaveLoadButtons;
        if (buttons == null || SaveLoad == null)
        {
            return false;
        }
        // Anything that turns off the buttons' interactable flag also blocks the hotkeys.
        return buttons.interactable;
    }
}
