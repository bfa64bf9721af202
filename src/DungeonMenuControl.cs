/*
 * Drives the dungeon side menu and its dungeon and home buttons. Start gathers the references
 * through SetControlComponents, then shows the menu when startShow is set. The handlers switch
 * which button is visible, hide the menu and member status before passing a scene name to
 * SceneControl, and give up the quest either at once or after a yes/no dialog.
 */
using UnityEngine;

public class DungeonMenuControl : ComponentsControlBase {
    [SerializeField]
    private GameObject m_dungeon_Button;
    public bool startShow = true;
    [SerializeField]
    private GameObject m_home_Button;
    [SerializeField]
    private SideMenuHandler sideMenu;

    // Use this for initialization
    private void Start() {
        // Fills sideMenu and both buttons first, so the Show call below has a handler to use.
        this.SetControlComponents();

        if (startShow) this.Show();
    }

    // Update is called once per frame
    private void Update() {
    }

    public void cancelQuest() {
        CoreSystem.SoundManager5.Instance.StopBgmFadeCut();
        gameDatas.Instance.RecallProcess();
    }

    /// <summary>
    /// Only 0 and 1 do anything: 0 shows the home button and hides the dungeon one, 1 does the
    /// reverse, and any other value leaves both as they are.
    /// </summary>
    public void OnHomeEx(int nm) {
        //home
        if (nm == 0) {
            m_dungeon_Button.SetActive(false);
            m_home_Button.SetActive(true);
        }

        //dungeon
        if (nm == 1) {
            m_dungeon_Button.SetActive(true);
            m_home_Button.SetActive(false);
        }
    }

    public void OnLoadLevel(string nm) {
        sideMenu.Hide();
        FindObjectOfType<memberStatusControl>().HideAll();
        FindObjectOfType<SceneControl>().Hide(nm, false);
    }

    /// <summary>
    /// Same as OnLoadLevel, except that true is passed as the second argument to SceneControl.Hide.
    /// </summary>
    public void OnLoadRoots(string nm) {
        sideMenu.Hide();
        FindObjectOfType<memberStatusControl>().HideAll();
        FindObjectOfType<SceneControl>().Hide(nm, true);
    }

    public void Show() {
        this.sideMenu.Show();
    }

    public void Hide() {
        this.sideMenu.Hide();
    }

    public void OnCancelQuest() {
        // OnCancelQuestExec receives the answer, and only a yes stops the music and runs
        // RecallProcess.
        this.dialogcontrol.QueueDialog("Give up this quest?", this.OnCancelQuestExec, dialogControl.Mode.YesNo);
    }

    public void OnCancelQuestExec(bool b) {
        if (b) {
            CoreSystem.SoundManager5.Instance.StopBgmFadeCut();
            gameDatas.Instance.RecallProcess();
        }
    }

    public override void ResetControlComponents() {
        this.sideMenu = new SideMenuHandler();
        this.m_dungeon_Button = null;
        this.m_home_Button = null;
        this.SetControlComponents();
    }

    public override void SetControlComponents() {
        this.sideMenu = GetComponent<SideMenuHandler>();
        this.m_dungeon_Button = CheckGameObjects(this.m_dungeon_Button, "ButtonPanel/dungeon_Button");
        this.m_home_Button = CheckGameObjects(this.m_home_Button, "ButtonPanel/home_Button");
    }
}
