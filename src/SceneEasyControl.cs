/*
 * Fades a full-screen image to cover scene changes. Start fades it from its current alpha to clear
 * and then hides it. Hide records a target and jump type, fades the image to opaque, and only then
 * performs the jump in HideEnd. The UI event system is locked while either fade runs, so input
 * cannot start a second transition.
 */
using UnityEngine;
using DG.Tweening;

public class SceneEasyControl : ComponentsControlBase
{
    [SerializeField]
    private UnityEngine.UI.Image frontImage;
    public enum JUMPTYPE { Scene, Node, Event };
    public string
    jumpscene = string.Empty;
    public JUMPTYPE jumptype;

    public override void ResetControlComponents()
    {
        frontImage = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        frontImage = this.CheckComponents<UnityEngine.UI.Image>(frontImage, "frontImage");
    }

    void Start()
    {
        SetControlComponents();
        Show();
    }

    public void Show()
    {
        frontImage.enabled = true;
        CoreSystem.coreButtonExpander.LockEventSystem();
        frontImage.DOFade(0f, UIMod.Settings.Instance.Duration(0.5f))
            .SetEase(Ease.Linear)
            .OnComplete(ShowEnd);
    }

    void ShowEnd()
    {
        frontImage.enabled = false;
        CoreSystem.coreButtonExpander.UnlockEventSystem();
    }

    public void Hide(string nm, JUMPTYPE jp)
    {
        frontImage.enabled = true;
        CoreSystem.coreButtonExpander.LockEventSystem();
        jumpscene = nm;
        jumptype = jp;
        frontImage.DOFade(1f, UIMod.Settings.Instance.Duration(0.5f))
            .SetEase(Ease.Linear)
            .OnComplete(HideEnd);
    }

    void HideEnd()
    {
        switch (jumptype)
        {
            case JUMPTYPE.Scene:
                Application.LoadLevel(jumpscene);
                break;
            // For Node the target string must be an integer id, and int.Parse throws on anything
            // else; for example, "12" stores 12 before RootManagerStart is loaded.
            case JUMPTYPE.Node:
                gameDatas.Instance.rootManagerSave.id
                =int.Parse(jumpscene);
                Application.LoadLevel("RootManagerStart");
                break;
            // Event moves within the root node flow instead of loading a scene.
            case JUMPTYPE.Event:
                RootManagers.RootManager.nextRootNode(jumpscene);
                RootManagers.RootManager.goRootNode();
                break;
        }
    }

    /// <summary>
    /// Loads the stored scene only when the callback reports false.
    /// </summary>
    public void OnLoadLevelCallbak(bool nm)
    {
        if(nm==false)
        {
            Application.LoadLevel(jumpscene);
        }
    }

    void Update()
    {
    }
}
