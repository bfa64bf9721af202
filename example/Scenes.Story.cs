// The story (AVG) scene: the player "avgPlayer" (AvgDataControl) with its stage, camera and
// dialogue canvas, named as the AvgSystem components look them up, and the backlog's line prefab.
using System;
using AvgSystem;
using CoreSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    /// <summary>The scene of the node graph's "avg" scene type (defaultRootClass.onAvgStarter).</summary>
    public const string Story = "avgScene";

    /// <summary>
    /// Registers the story builder under Story and the backlog line prefab under "avgLogPanel", the
    /// name StoryScene later fetches with EngineHost.Prefab, so both names must change together.
    /// </summary>
    static partial void RegisterStory()
    {
        EngineHost.RegisterScene(Story, StoryScene);
        EngineHost.RegisterPrefab("avgLogPanel", LogPanel);
    }

    // The save/options group adds its SaveLoadControl (F1-F4, the system buttons) to the story scene.
    static partial void StorySaveOptions(SceneKit kit, GameObject player);

    /// <summary>
    /// Builds the player root, then its back stage, character stage, camera and UI, and only then
    /// calls Dialog and StorySaveOptions; the latter looks up "UiControl" and the
    /// "CanvasUIHandler/SystemButton/..." buttons by path, so it must run after they exist and
    /// their names must stay as written here.
    /// </summary>
    static void StoryScene()
    {
        var kit = new SceneKit();
        Common(kit);
        GameObject player = kit.Root("avgPlayer");
        AvgDataControl data = player.AddComponent<AvgDataControl>();

        GameObject back = SceneKit.Child(player, "BackStageHandler");
        back.AddComponent<AvgBackStageHandler>();
        // Eight background slots, bg_Sprite0 to bg_Sprite7, plus "bg3d", each built the same way
        // by StageSprite.
        for (int i = 0; i < 8; i++)
        {
            StageSprite(back, "bg_Sprite" + i);
        }
        StageSprite(back, "bg3d");
        foreach (string light in new[] { "Point light", "Directional light", "SpotlightL", "SpotlightR" })
        {
            // Each light is its own movable object: an AvgMoveHandler with a Light on the same
            // GameObject.
            SceneKit.Add<AvgMoveHandler>(back, light).gameObject.AddComponent<Light>();
        }
        GameObject chars = SceneKit.Child(player, "CharsStageHandler");
        chars.AddComponent<AvgCharsStageHandler>();
        // Ten character positions, each with a main and a sub sprite, so twenty objects:
        // Sprite0..Sprite9 and subSprite0..subSprite9.
        for (int i = 0; i < 10; i++)
        {
            StageSprite(chars, "Sprite" + i);
            StageSprite(chars, "subSprite" + i);
        }
        GameObject cam = SceneKit.Child(player, "MainCameraHandler");
        // The "MainCamera" tag is what Unity's Camera.main searches for, so this camera is the one
        // that property returns.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AvgMainCameraHandler>();
        cam.AddComponent<AvgMoveHandler>();
        cam.AddComponent<FollowCamera>();
        cam.AddComponent<Blur>();
        cam.AddComponent<Grayscale>();
        cam.AddComponent<SepiaTone>();
        cam.AddComponent<Bloom>();
        cam.AddComponent<SunShafts>();
        cam.AddComponent<VignetteAndChromaticAberration>();

        GameObject ui = SceneKit.Child(player, "UiControl");
        AvgUiControl uiControl = ui.AddComponent<AvgUiControl>();
        SceneKit.Add<Image>(ui, "FixImage");
        SceneKit.Add<RawImage>(ui, "FixEffect");

        GameObject window = SceneKit.Child(ui, "WindowHandler");
        window.AddComponent<AvgWindowHandler>();
        SceneKit.Add<Image>(window, "windowImage");
        SceneKit.Label(window, "windowImage/Name", "");
        SceneKit.Label(window, "windowImage/Text", "");
        SceneKit.Add<Image>(window, "windowImage/MarkImage");
        SceneKit.Add<Image>(window, "windowImage/FaceImage");

        GameObject canvasUi = SceneKit.Child(ui, "CanvasUIHandler");
        canvasUi.AddComponent<AvgCanvasUIHandler>();
        SceneKit.Add<CanvasGroup>(canvasUi, "ControlButton");
        StoryToggle(canvasUi, "ControlButton/SkipToggle", "Skip", uiControl.onSkipMode);
        StoryToggle(canvasUi, "ControlButton/AutoToggle", "Auto", uiControl.onAutoMode);
        // AutoBar is created under AutoToggle, which the line above has just built, and the image
        // is stored in the UI control's m_autoBar field.
        SceneKit.Set(uiControl, "m_autoBar", SceneKit.Add<Image>(canvasUi, "ControlButton/AutoToggle/AutoBar"));
        SceneKit.Add<Image>(canvasUi, "SkipMarkImage");
        SceneKit.Add<Image>(canvasUi, "AutoMarkImage");
        SceneKit.Add<CanvasGroup>(canvasUi, "SystemButton");
        // These four buttons get a label but no action here; StorySaveOptions adds the save, load
        // and quick save/load listeners to them by these exact paths.
        SceneKit.Button(canvasUi, "SystemButton/SaveButton", "Save", null);
        SceneKit.Button(canvasUi, "SystemButton/LoadButton", "Load", null);
        SceneKit.Button(canvasUi, "SystemButton/QSaveButton", "Q.Save", null);
        SceneKit.Button(canvasUi, "SystemButton/QLoadButton", "Q.Load", null);
        // A button with no label and no action of its own; its coreButtonExpander, with clicks
        // enabled, passes each click to uiControl.onClick.
        Button lockPanel = SceneKit.Button(canvasUi, "LockPanel", null, null);
        lockPanel.gameObject.AddComponent<CanvasGroup>();
        coreButtonExpander advance = lockPanel.gameObject.AddComponent<coreButtonExpander>();
        advance.enableClick = true;
        advance.AddClick(uiControl.onClick);

        GameObject logRoot = SceneKit.Child(ui, "CanvasLogControl");
        logRoot.AddComponent<CanvasGroup>();
        AvgCanvasLogControl log = logRoot.AddComponent<AvgCanvasLogControl>();
        // The log control is given the prefab registered in RegisterStory.
        SceneKit.Set(log, "m_logPanel", EngineHost.Prefab("avgLogPanel"));
        SceneKit.Child(logRoot, "logObject/logPanel/Panel");
        SceneKit.Add<Scrollbar>(logRoot, "logObject/logScrollbar");
        SceneKit.Button(logRoot, "logObject/logButton", "Close", log.Hide);
        SceneKit.Button(canvasUi, "SystemButton/LogButton", "Log", log.Show);

        GameObject selectRoot = SceneKit.Child(ui, "SelectHandler");
        selectRoot.AddComponent<Image>();
        AvgCanvasSelectHandler select = selectRoot.AddComponent<AvgCanvasSelectHandler>();
        // Seven choice buttons; n copies i for each pass, so button 3's lambda calls onSelected(3)
        // and not the loop's final value, 7.
        for (int i = 0; i < 7; i++)
        {
            int n = i;
            SceneKit.Button(selectRoot, "selectButton" + i, "", () => select.onSelected(n));
        }

        GameObject skipPanel = SceneKit.Child(ui, "SceneSkipPanel");
        SceneKit.Label(skipPanel, "Text", "Scene Skip");
        // The skip panel is created here and stored in the data control's m_sceneSkipPanel field.
        SceneKit.Set(data, "m_sceneSkipPanel", skipPanel);

        Dialog(kit);
        StorySaveOptions(kit, player);
        kit.Done();
    }

    /// <summary>A stage object: a picture the story places and moves.</summary>
    static void StageSprite(GameObject parent, string name)
    {
        // The AvgMoveHandler and the SpriteRenderer sit on the same GameObject.
        SceneKit.Add<AvgMoveHandler>(parent, name).gameObject.AddComponent<SpriteRenderer>();
    }

    /// <summary>A toggle whose click (coreToggleExpander) calls the given method.</summary>
    static void StoryToggle(GameObject parent, string path, string label, Action onClick)
    {
        GameObject go = SceneKit.Child(parent, path);
        go.AddComponent<Image>();
        go.AddComponent<Toggle>();
        coreToggleExpander expander = go.AddComponent<coreToggleExpander>();
        expander.enableClick = true;
        // The expander's click passes an argument, which the lambda drops so that a plain
        // parameterless Action can be used.
        expander.AddClick(e => onClick());
        SceneKit.Label(go, "Label", label);
    }

    /// <summary>One line of the backlog: name, text and the button that replays its voice.</summary>
    static GameObject LogPanel()
    {
        var go = new GameObject("logPanel", typeof(RectTransform));
        go.AddComponent<Image>();
        AvgLogPanelHandler panel = go.AddComponent<AvgLogPanelHandler>();
        SceneKit.Label(go, "NameText", "");
        SceneKit.Label(go, "Text", "");
        Button voice = SceneKit.Button(go, "Button", "Voice", null);
        // The call targets this prefab's own panel; each instantiated backlog line gets a
        // reference to its own copy, so its button replays that line's voice.
        PersistentCall call = voice.gameObject.AddComponent<PersistentCall>();
        call.target = panel;
        call.method = "OnPlayVoice";
        panel.SetControlComponents();
        return go;
    }

    /// <summary>
    /// A click calling a public method of a component by name, as an inspector-wired (persistent)
    /// listener does; unlike a listener added in code it survives Instantiate, which remaps target.
    /// </summary>
    public class PersistentCall : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Must be set before a click: a null target makes OnPointerClick throw.
        /// </summary>
        public MonoBehaviour target;
        /// <summary>
        /// The name of a public method on target that takes no parameters.
        /// </summary>
        public string method;

        public void OnPointerClick(PointerEventData eventData)
        {
            // GetMethod with Type.EmptyTypes matches only a public method with no parameters; if
            // none has that name it returns null, and Invoke then throws instead of doing nothing.
            target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
        }
    }
}
