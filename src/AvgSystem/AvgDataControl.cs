/*
 * Plays a scenario as a list of cut records loaded from a binary file, one cut at a time. For each
 * cut it sets up the background, character, camera, light, window, sound and overlay. cutsStart
 * loads the list and calls cutsNext, which resolves jump files and labels and starts
 * execSceneView. That coroutine sets up the cut, then shows choices, shows text and waits, or
 * advances at once through onNexts. onNexts and onCutsEnd run the post event, move
 * controlData.indexNum forward and call cutsNext again, until a QUIT label or the end of the list
 * hands control to RootManager. The static stageStatus, skipMode and autoMode flags are shared
 * with Update and OnUpdateInput, which decide whether input advances, stops a mode or is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;
using DG.Tweening;
using RootManagers;
using AvgSystem;
using CoreSystem;
using UIMod;

namespace AvgSystem
{
    /// <summary>
    /// Awake calls into all four stage handlers, so they are expected to be assigned or resolvable
    /// through SetControlComponents.
    /// </summary>
    public class AvgDataControl : ComponentsControlBase
    {
        // Serialized Components
        public AvgBackStageHandler BackStage;
        public AvgCharsStageHandler CharsStage;
        public AvgMainCameraHandler MainCamera;
        public AvgUiControl avgUiBase;
        /// <summary>
        /// Awake replaces this with a new instance, so a value set in the inspector does not
        /// survive.
        /// </summary>
        public AvgEventUser avgEventUser;

        // Settings
        public binaryLoad.LoadType imagemode;
        public binaryLoad.LoadType scenariomode;

        [System.NonSerialized]
        public avgViewControlData stage;
        [System.NonSerialized]
        public List<avgViewControlData> cuts;

        #region フラグ関連

        /// <summary>
        /// True while execViewTxt or execViewSelector is still filling the window. onStopMode uses
        /// it to tell typing apart from waiting.
        /// </summary>
        private bool m_isTextView = false;
        private bool m_onAnimePlay_skip = false;
        /// <summary>
        /// The typewriter loop in execViewTxt runs only while this is true. onClick and onStopMode
        /// clear it so the loop exits and the full text is drawn at once.
        /// </summary>
        private bool m_onTextView_skip = false;

        /// <summary>
        /// Snapshot texture made by snapScreen and shown on the fix-effect overlay. It is destroyed
        /// before the next snapshot and in execTransSceneEnd.
        /// </summary>
        private Texture2D shot = null;
        #endregion

        #region Components and Components Structure
        [SerializeField]
        private GameObject m_sceneSkipPanel = null;
        private string m_sceneSkipTag = string.Empty;

        // キーフレーム動作時のステージの状態
        public enum StageStatus
        {
            /// <summary>
            /// Each exec coroutine writes its own member on entry. Only clickWaits, execViewTxt and
            /// execViewSelector change how onClick, onWindowOnoff and OnUpdateInput react. In any
            /// other state, OnUpdateInput treats Enter, Ctrl or a mouse release as a request to
            /// stop skip or auto mode.
            /// </summary>
            start,
            clickWaits,
            execViewTxt,
            execViewSelector,
            execAnimePlay,
            execMovePlay,
            execTransScene,
            snapScreen,
            automodeTimeout,
            setViewDataInitExec,
            setViewDataExec,
            sceneSkip
        }
        // 初期値
        public static StageStatus stageStatus = StageStatus.start;

        /// <summary>
        /// Shared progress from gameDatas. filename, indexNum, jumplabel, jumpfile and onLoaded
        /// together decide which cut plays next.
        /// </summary>
        [System.NonSerialized]
        public avgDataControlUser controlData;
        [System.NonSerialized]
        public avgDataControlSystem systemData;
        private bool m_cutsStartCall = false;
        private bool m_cutsNextCall = false;

        /// <summary>
        /// Holds only the non-null, enabled choices of the current cut, in their order. The index
        /// passed to onSelected points into this list, not into stage.select.
        /// </summary>
        [System.NonSerialized]
        public List<avgViewSelectData> enableSelectors;

        // 自動送りモード関連
        public bool autoModeWaitStart = false;
        /// <summary>
        /// Seconds elapsed while waiting in auto mode. Update divides it by m_autoModeExecTime to
        /// fill the auto bar.
        /// </summary>
        private float m_autoModeWaitStartCount = 0;
        /// <summary>
        /// Copied from options.autoModeTime at the start of each text and zeroed by
        /// onResetAutoMode.
        /// </summary>
        private float m_autoModeExecTime = 0;
        /// <summary>
        /// Set when a new voice starts. Auto mode then advances when the voice ends instead of when
        /// the timer runs out.
        /// </summary>
        private bool  m_autoModeIsVoice = false;

        // スキップモード・オートモードの切り替え方を保留に（セレクト追加前にスキップ、オートの解除）
        private bool m_ModeStop = false;

        // 設定
        public AvgOptionDataSet options;

        /// <summary>
        /// Whether the current cut redraws the stage. It is false past the end of the list and for
        /// scene-skipped cuts.
        /// </summary>
        private bool m_stageDraws = false;
        /// <summary>
        /// Set for control-only cuts and scene-skipped cuts. execSceneView then bypasses drawing,
        /// sound and text and calls onNexts.
        /// </summary>
        private bool m_stageSkip = false;
        /// <summary>
        /// Static, so the mode carries over into the next scenario file and the next instance.
        /// cutsStart clears skipMode when options.skipModeScene is set.
        /// </summary>
        public static bool skipMode = false;
        public static bool autoMode = false;
        public static bool sceneRecollectionMode = false;
        #endregion

        /// <summary>
        /// Cache for the SaveLoad property.
        /// </summary>
        private SaveLoadControl saveLoad = null;

        /// <summary>
        /// Always false, so every branch guarded by !editmode runs.
        /// </summary>
        public bool editmode {
            get {
                return false;
            }
        }

        /// <summary>
        /// Clears the four handler references so SetControlComponents resolves them again rather
        /// than reusing the old ones.
        /// </summary>
        public override void ResetControlComponents() {
            this.BackStage = null;
            this.CharsStage = null;
            this.MainCamera = null;
            this.avgUiBase = null;

            this.SetControlComponents();
        }

        /// <summary>
        /// Each handler is resolved through CheckComponents from its current value and an object
        /// name.
        /// </summary>
        public override void SetControlComponents() {
            this.BackStage = this.CheckComponents<AvgBackStageHandler>(this.BackStage, "BackStageHandler");
            this.CharsStage = this.CheckComponents<AvgCharsStageHandler>(this.CharsStage, "CharsStageHandler");
            this.MainCamera = this.CheckComponents<AvgMainCameraHandler>(this.MainCamera, "MainCameraHandler");
            this.avgUiBase = this.CheckComponents<AvgUiControl>(this.avgUiBase, "UiControl");
        }

        /// <summary>
        /// Registers this object as the modal owner so checkModal in OnUpdateInput passes, binds
        /// the shared data and clears every stage layer. The overlay is left opaque black, so the
        /// first cut appears from black until execSceneView hides or fades it.
        /// </summary>
        void Awake()
        {
            CoreModal.resetModal();
            CoreModal.setModal (this);

            systemData = gameDatas.Instance.systemData.avgDataControl;
            options = gameDatas.Instance.optoinData.avgOption;
            controlData = gameDatas.Instance.avgDataUser;
            avgEventUser = new AvgEventUser();
            BackStage.SetClear();
            CharsStage.SetClear();
            MainCamera.SetClear();
            avgUiBase.SetClear();
            avgUiBase.NoneWaits();
            avgUiBase.windowHide();
            avgUiBase.SetWindowAlpha(options.windowAlpha);

            avgUiBase.CanvasFixEffect.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            avgUiBase.CanvasFixEffect.enabled = true;
        }

        void Start()
        {
            // Start runs after Awake, so the stage is already cleared when loading begins.
            StartCoroutine(cutsStart());
        }

        void Update()
        {
            // 自動送りの処理
            if (autoModeWaitStart)
            {
                // 音声聞いてから次へ
                if (m_autoModeIsVoice)
                {
                    // In voice mode the advance waits for the voice to end, and the bar is not
                    // updated. Resetting first clears m_autoModeIsVoice, so the next cut starts
                    // from a clean state.
                    if (soundManager.IsVoicePlay() == false)
                    {
                        //自動送りモードの待機中のフレームカウント数を0にする
                        onResetAutoMode();
                        onNexts();
                    }
                }
                else
                {
                    // Example: with autoModeTime 3, after 1.5 s the bar reads 0.5, and at 3 s the
                    // counters reset and the next cut starts.
                    m_autoModeWaitStartCount += Time.deltaTime;
                    avgUiBase.autoBarFillAmount = m_autoModeWaitStartCount / m_autoModeExecTime;
                    if (m_autoModeWaitStartCount >= m_autoModeExecTime)
                    {
                        //自動送りモードの待機中のフレームカウント数を0にする
                        onResetAutoMode();
                        onNexts();
                    }
                }
            }
            // 入力の処理
            this.OnUpdateInput();
        }

        /// <summary>
        /// Only the field is cleared here. DestroyImmediate on the texture happens in
        /// execTransSceneEnd and snapScreen.
        /// </summary>
        void OnDisable()
        {
            // シーン終了時にスナップショットを削除する
            if(shot != null)
            {
                shot = null;
            }
        }

        /// <summary>
        /// The window can be toggled only while waiting for a click, never during typing, choices
        /// or effects.
        /// </summary>
        public void onWindowOnoff() {
            if (stageStatus == StageStatus.clickWaits) {
                if (avgUiBase.isShow) {
                    avgUiBase.windowHide();
                }
                else {
                    avgUiBase.windowShow();
                }
            }
        }

        // テキストの内容を処理
        IEnumerator execViewTxt()
        {
            // Voice, read-log tint and typewriter all run only when the window is enabled.
            // Otherwise the window is just hidden.
            stageStatus = StageStatus.execViewTxt;
            m_isTextView = true;
            int textCount = 0;
            m_onTextView_skip = false;
            // The auto wait length is taken afresh for every text, so a changed option applies
            // from the next line of dialogue.
            m_autoModeExecTime = options.autoModeTime;

            // テキストウィンドウの表示
            if (stage.window_enable)
            {
                avgUiBase.windowShow();
                avgUiBase.SetWindowAlpha(options.windowAlpha);
                avgUiBase.CanvasWindow.SetDialogTextSize(this.stage.window.textsize);
                avgUiBase.CanvasWindow.SetDialogName(this.stage.window.name);
                avgUiBase.CanvasWindow.SetDialogText(string.Empty);

                // When SetReadLog returns true the name and text are tinted pale blue; otherwise
                // they are white.
                if (systemData.SetReadLog(controlData.filename, controlData.indexNum))
                {
                    avgUiBase.CanvasWindow.CanvasName.color = new Color(0.9f, 0.9f, 1.0f, 1.0f);
                    avgUiBase.CanvasWindow.CanvasText.color = new Color(0.9f, 0.9f, 1.0f, 1.0f);
                }
                else
                {
                    avgUiBase.CanvasWindow.CanvasName.color = Color.white;
                    avgUiBase.CanvasWindow.CanvasText.color = Color.white;
                }
                // A cut that continues the previous voice is logged without a voice file.
                if (stage.audio.voice.next)
                {
                     avgUiBase.AvgCanvasLogHandler.SetLog(stage.window.name, stage.window.text, string.Empty);
                }
                else
                {
                     avgUiBase.AvgCanvasLogHandler.SetLog(stage.window.name, stage.window.text, stage.audio.voice.file);
                }
                // スキップモード選択時は飛ばす
                if (skipMode == false)
                {
                    // The literal file "Stop" silences the voice instead of naming a clip.
                    if (stage.audio.voice.file == "Stop")
                    {
                        soundManager.StopVoice();
                    }
                    else if (stage.audio.voice.file != string.Empty)
                    {
                        // 前に選んだ音声を再生し続けるオプション
                        if (stage.audio.voice.next)
                        {
                            // A continued voice is replayed only if backVoiceEnable is set, and
                            // m_autoModeIsVoice stays false, so auto mode uses the timer.
                            if (options.backVoiceEnable)
                            {
                                soundManager.PlayVoice(stage.audio.voice.file, stage.audio.voice.next, true);
                            }
                        }
                        else
                        {
                            soundManager.PlayVoice(stage.audio.voice.file, stage.audio.voice.next, true);
                            // Only a new voice makes auto mode wait for playback to finish.
                            m_autoModeIsVoice = true;
                        }
                    }
                    else
                    {
                        // With no voice given, VoiceCutEnable decides whether the previous voice
                        // is cut off.
                        if (options.VoiceCutEnable)
                        {
                            soundManager.StopVoice();
                        }
                    }

                    // A speed of zero or less skips the typewriter, and the full text is set
                    // below. Lower settings append more characters per step: 9 gives 1, 5 gives 5,
                    // 2 gives 17, 1 gives 34. Settings above 10 keep the default of 1.
                    if (options.textSpeeds > 0)
                    {
                        m_onTextView_skip = true;
                        int adtx = 1;
                        if (options.textSpeeds <= 10 && options.textSpeeds >= 9)
                        { adtx = 1; }
                        else if (options.textSpeeds < 9 && options.textSpeeds >= 8)
                        { adtx = 2; }
                        else if (options.textSpeeds < 8 && options.textSpeeds >= 7)
                        { adtx = 3; }
                        else if (options.textSpeeds < 7 && options.textSpeeds >= 6)
                        { adtx = 4; }
                        else if (options.textSpeeds < 6 && options.textSpeeds >= 5)
                        { adtx = 5; }
                        else if (options.textSpeeds < 5 && options.textSpeeds >= 4)
                        { adtx = 6; }
                        else if (options.textSpeeds < 4 && options.textSpeeds >= 3)
                        { adtx = 8; }
                        else if (options.textSpeeds < 3 && options.textSpeeds >= 2)
                        { adtx = 17; }
                        else if (options.textSpeeds < 2 && options.textSpeeds >= 1)
                        { adtx = 34; }
                        else if ((options.textSpeeds < 1 && options.textSpeeds >= 0))
                        { adtx = 51; }

                        // The loop needs characters left, a positive window textspeed and no
                        // interrupt. Each step appends adtx characters, or what remains. Example:
                        // a 10-character text with adtx 4 is shown in chunks of 4, 4 and 2.
                        while (textCount < this.stage.window.text.Length && this.stage.window.textspeed > 0 && m_onTextView_skip == true)
                        {
                            {
                                string d = (this.stage.window.text.Length - textCount) >= adtx ?
                                   this.stage.window.text.Substring(textCount, adtx) : this.stage.window.text.Substring(textCount);
                                // A chunk that is exactly a newline, which is possible only with
                                // adtx 1, is appended without waiting a frame.
                                if (d == "\n")
                                {
                                    avgUiBase.CanvasWindow.SetDialogText(avgUiBase.CanvasWindow.CanvasText.text + d);
                                    textCount += adtx;
                                }
                                else
                                {
                                    avgUiBase.CanvasWindow.SetDialogText(avgUiBase.CanvasWindow.CanvasText.text + d);
                                    textCount += adtx;

                                    // A textspeed above 1 adds textspeed minus 1 seconds per step;
                                    // for example, 1.5 waits 0.5 s plus a frame. At 1 or below,
                                    // each step takes one frame.
                                    if (this.stage.window.textspeed > (1.0f))
                                    {
                                        yield return new WaitForSeconds(this.stage.window.textspeed - 1.0f);
                                    }
                                    yield return null;
                                }
                            }
                        }
                        m_onTextView_skip = false;
                    }
                }

                // Setting the full text here means an interrupted, skipped or untyped line always
                // ends up complete.
                avgUiBase.CanvasWindow.SetDialogText(this.stage.window.text);

                m_isTextView = false;
            }
            else
            {
                avgUiBase.windowHide();
                m_isTextView = false;
            }
            yield return null;
        }

        // 選択肢の生成
        private IEnumerator execViewSelector()
        {
            stageStatus = StageStatus.execViewSelector;
            m_isTextView = true;
            m_onTextView_skip = false;

            avgUiBase.windowShow();
            avgUiBase.CanvasWindow.SetTexts(stage.window);

            // The list is reused between choices rather than reallocated.
            if (enableSelectors == null)
            {
                enableSelectors = new List<avgViewSelectData>();
            }
            else
            {
                enableSelectors.Clear();
            }

            foreach(avgViewSelectData sdata in this.stage.select)
            {
                if(sdata != null && sdata.enable)
                {
                    enableSelectors.Add(sdata);
                }
            }

            avgUiBase.CanvasSelect.selectReset();
            // Buttons are numbered by position among the enabled choices. If stage.select is [A
            // disabled, B, C], button 0 is B and button 1 is C.
            for(var i = 0; i < enableSelectors.Count; ++i)
            {
                avgUiBase.CanvasSelect.selectSet(i, enableSelectors[i].text);
            }
            avgUiBase.CanvasSelect.selectShow(true);

            m_isTextView = false;
            yield return null;
        }

        /// <summary>
        /// Sets the jump label, runs the Select event with the chosen index, then ends the cut
        /// through onCutsEnd, which also runs the Post event and advances indexNum. A non-empty
        /// label overrides both increments, because cutsNext replaces indexNum with that label's
        /// position.
        /// </summary>
        public void onSelected(int n)
        {
            if (enableSelectors[n] != null)
            {
                avgUiBase.CanvasSelect.selectShow(false);
                controlData.jumplabel = enableSelectors[n].jumplabel;
                controlData.indexNum += 1;
                if (stage.preEvent != null)
                {
                    executeEvent(stage.preEvent, coreEventClassBase.EventType.Select, n);
                }
                onCutsEnd();
            }
        }

        // アニメーションの更新
        private IEnumerator execAnimePlay()
        {
            stageStatus = StageStatus.execAnimePlay;
            // All three objects must carry an Animation component. Every current clip is stopped
            // before the cut's clips are played.
            Animation camAnim = MainCamera.gameObject.GetComponent<Animation>();
            Animation bgAnim = BackStage.gameObject.GetComponent<Animation>();
            Animation spAnim = CharsStage.gameObject.GetComponent<Animation>();
            camAnim.Stop();
            bgAnim.Stop();
            spAnim.Stop();

            // キーフレームにアニメーションの情報が記録されていたら実行する
            if (stage.anime.camera_anime != string.Empty || stage.anime.bg_anime != string.Empty || stage.anime.sprite_anime != string.Empty)
            {
                // アニメーションの再生
                if (stage.anime.camera_anime != string.Empty)
                {
                    if (!camAnim.isPlaying) { camAnim.Play(stage.anime.camera_anime); }
                }
                if (stage.anime.bg_anime != string.Empty)
                {
                    if (!bgAnim.isPlaying) { bgAnim.Play(stage.anime.bg_anime); }
                }
                if (stage.anime.sprite_anime != string.Empty)
                {
                    if (!spAnim.isPlaying) { spAnim.Play(stage.anime.sprite_anime); }
                }

                // アニメーションが終了するまで次のキーフレームに行かないようにする
                if (stage.anime.anime_wait > 0)
                {
                    float animeWaitTime;
                    switch (stage.anime.anime_wait)
                    {
                        case 1:
                            animeWaitTime = camAnim[stage.anime.camera_anime].clip.length;
                            break;
                        case 2:
                            animeWaitTime = bgAnim[stage.anime.bg_anime].clip.length;
                            break;
                        case 3:
                            animeWaitTime = spAnim[stage.anime.sprite_anime].clip.length;
                            break;
                        default:
                            animeWaitTime = 0;
                            break;
                    }
                    yield return new WaitForSeconds(animeWaitTime);
                }
            }
        }

        // 短いアニメーションの更新
        private IEnumerator execMovePlay()
        {
            stageStatus = StageStatus.execMovePlay;
            avgViewImageData _data;
            // A tween starts only for images whose first move step has a positive time. The image
            // id indexes the sprite arrays directly.
            for (int n = 0; n < stage.bgimage.Count; n++)
            {
                _data = stage.bgimage[n];
                if (_data != null && stage.bgimage[n].moveData.Count > 0)
                {
                    if (_data.moveData[0].moveTime > 0)
                    {
                        BackStage.bgSprites[_data.id].setMoveTween(_data);
                    }
                }
            }
            for (int n = 0; n < stage.mainimage.Count; n++)
            {
                if (stage.mainimage[n] != null && stage.mainimage[n].moveData.Count > 0)
                {
                    _data = stage.mainimage[n];
                    if (_data.moveData[0].moveTime > 0)
                    {
                        // Character entries also get a colour tween on the sub sprite with the
                        // same id.
                        CharsStage.Sprites[_data.id].setMoveTween(_data);
                        CharsStage.subSprites[_data.id].setColorTween(_data);
                    }
                }
            }
            if (stage.camrrapos.moveData != null && stage.camrrapos.moveData.Count > 0 )
            {
                if (stage.camrrapos.moveData[0].moveTime > 0)
                {
                    MainCamera.moveControl.setCamMoveTween(stage.camrrapos);
                }
            }

            yield return null;
        }

        // 音楽の再生
        private IEnumerator execSoundPlay(bool s)
        {
            // This shares the execMovePlay state value. When s is false (moves disabled), only
            // zero-delay sounds play and delayed ones are dropped. When s is true, each sound
            // keeps its delay.
            stageStatus = StageStatus.execMovePlay;
            for (int n = 0; n < stage.audio.sound.Count; n++)
            {
                if (stage.audio.sound[n].file != string.Empty )
                {
                    if (stage.audio.sound[n].file == "Stop")
                    {
                        soundManager.StopSound();
                    }
                    else if(s == false)
                    {
                        if (stage.audio.sound[n].delay == 0.0f)
                        {
                            // Each slot n plays on its own channel named from its index, so sounds
                            // in different slots do not replace each other.
                            soundManager.PlaySound("sfx" + n.ToString(), stage.audio.sound[n].file, 0.0f);
                        }
                    }
                    else
                    {
                        soundManager.PlaySound("sfx" + n.ToString(), stage.audio.sound[n].file, stage.audio.sound[n].delay);
                    }
                }
            }
            // amr対策
            if (stage.audio.atoms.file != string.Empty)
            {
                soundManager.PlayAtoms(stage.audio.atoms.file);
            }
            else
            {
                soundManager.StopAtoms();
            }

            yield return null;
        }

        // 一枚絵演出のシーン遷移後
        void execTransSceneEnd()
        {
            // シーン終了時にスナップショットを削除する
            if (shot != null)
            {
                DestroyImmediate(shot, true);
                shot = null;
            }
            avgUiBase.CanvasFixEffect.enabled = false;
        }
        // 一枚絵演出の更新
        IEnumerator execTransSceneLoad()
        {
            stageStatus = StageStatus.execTransScene;
            RawImage fixObject = avgUiBase.CanvasFixEffect;
            // Runs only right after a load. The snapshot is shown with a black tint at full alpha
            // and faded out over one second; the extra 0.1 s lets the OnComplete callback run
            // before the coroutine returns.
            if (controlData.onLoaded)
            {
                fixObject.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
                fixObject.enabled = true;
                fixObject.texture = shot;
                fixObject.DOFade(0, 1.0f).SetEase(Ease.Linear).OnComplete(() => execTransSceneEnd());
                yield return new WaitForSeconds((1.0f + 0.1f));
            }
        }

        // 一枚絵演出の更新
        IEnumerator execTransScene()
        {
            stageStatus = StageStatus.execTransScene;
            avgUiBase.CanvasFixEffect.transform.DOKill(false);

            RawImage fixObject = avgUiBase.CanvasFixEffect;
            fixObject.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            fixObject.enabled = true;
            // The white overlay still holds the previous cut's snapshot and fades over
            // fixdis_time. Example: fixdis_time 0.5 waits 0.6 s, so the fade has completed before
            // the sound step.
            fixObject.DOFade(0, stage.effect.fixdis_time).SetEase(Ease.Linear).OnComplete(() => execTransSceneEnd());
            yield return new WaitForSeconds((stage.effect.fixdis_time + 0.1f));
            yield return null;
        }

        IEnumerator snapScreen()
        {
            stageStatus = StageStatus.snapScreen;
            // Waiting for the end of the frame makes ReadPixels copy the fully rendered frame.
            yield return new WaitForEndOfFrame();

            RawImage fixObject = avgUiBase.CanvasFixEffect;

            // A new snapshot is taken only when the cut names no fix effect. Otherwise the overlay
            // keeps its current texture.
            if (stage.effect.fixeffect == string.Empty)
            {
                // 前のスナップショットを削除する
                if (shot != null)
                {
                    DestroyImmediate(shot, true);
                    shot = null;
                }

                // 非同期でスナップショットをとる。
                shot = new Texture2D(1280, 720, TextureFormat.RGB24, false);
                shot.ReadPixels(new Rect(0, 0, 1280, 720), 0, 0);
                shot.Apply(true, true);
                fixObject.texture = shot;
            }

            fixObject.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            fixObject.enabled = true;
        }

        // 画面の更新
        private IEnumerator execSceneView()
        {
            // The wait indicator is set to match the current mode before the cut is prepared.
            if (skipMode) {
                avgUiBase.onClickSkipWait();
            }
            else if (autoMode) {
                avgUiBase.onClickAutoWait();
            } else {
                avgUiBase.NoneWaits();
            }
            // This must run first: it selects stage and decides m_stageDraws and m_stageSkip,
            // which every step below reads.
            setViewDataInitExec();

            yield return null;

            // スナップショットの撮影
            if (stage.effect.fixdis_enabled && (skipMode == false) && (m_stageSkip == false) && options.MoveActionEnable)
            {
                yield return StartCoroutine(snapScreen());
            }

            // キャラクターの再レイアウトを実行
            if (m_stageDraws && !m_stageSkip) {
                yield return StartCoroutine(setViewDataExec());
            }
            // After a load, the load fade replaces the normal transition for this cut.
            if (controlData.onLoaded)
            {
                yield return StartCoroutine(execTransSceneLoad());
            }
            else
            {
                // フィルターの演出を実行
                if (stage.effect.fixdis_enabled && m_stageDraws && !m_stageSkip && (skipMode == false) && options.MoveActionEnable)
                {
                    yield return StartCoroutine(execTransScene());
                }
                else
                {
                    // Without a transition, the overlay left by Awake or an earlier effect is made
                    // transparent and disabled.
                    avgUiBase.CanvasFixEffect.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                    avgUiBase.CanvasFixEffect.enabled = false;
                }
            }
            
            // BGM、SEの鳴動処理
            if ((skipMode == false) && m_stageSkip == false)
            {
                // Sound is skipped entirely in skip mode and for skipped cuts.
                yield return StartCoroutine(execSoundPlay(options.MoveActionEnable));
            }

            // 短いアニメーションの実行
            if ((skipMode == false) && (m_stageSkip == false) && options.MoveActionEnable)
            {
                yield return StartCoroutine(execMovePlay());
                // preWait delays the text or choice only when moves are played.
                yield return new WaitForSeconds(this.stage.preWait);
            }
            
            // Cleared here so the load fade plays only for the first cut after loading.
            controlData.onLoaded = false;

            // 待機系制御中に実行
            onResetAutoMode();
            // Choices come first. Cuts with no shown text, or skipped cuts, advance at once.
            // Otherwise text is typed and the code waits for a click or the auto timer. In skip
            // mode text is set whole and the code advances unless a stop is pending.
            if (stage.select_enable)
            {
                // With skipModeSelect set, skip mode ends whenever choices appear.
                if(options.skipModeSelect)
                {
                    skipMode = false;
                }
                yield return StartCoroutine(execViewSelector());
                avgUiBase.onClickSelectWait();
            }
            else if (!stage.window_enable || stage.window.text == string.Empty || m_stageSkip)
            {
                onNexts();
            }
            else if (skipMode == false)
            {
                if(autoMode)
                {
                    avgUiBase.onClickAutoWait();
                }
                else
                {
                    avgUiBase.onClickTextWait();
                }
                yield return StartCoroutine(execViewTxt());
                // In auto mode this only starts the timer; Update performs the advance.
                if(autoMode)
                {
                    onStartAutoMode();
                }
                else
                {
                    stageStatus = StageStatus.clickWaits;
                    avgUiBase.onClickWait();
                }
            }
            else
            {
                yield return StartCoroutine(execViewTxt());
                // A stop requested through onStopMode during skip takes effect here, after the
                // text is shown, and the cut then waits for a click.
                if(m_ModeStop)
                {
                    m_ModeStop = false;
                    skipMode = false;
					stageStatus = StageStatus.clickWaits;
                    avgUiBase.onClickWait();
                }
                else
                {
                    onNexts();
                }
            }
        }

        private IEnumerator automodeTimeout()
        {
            stageStatus = StageStatus.automodeTimeout;
            m_autoModeWaitStartCount = 0.0f;
            autoModeWaitStart = true;
            yield return new WaitForSeconds(m_autoModeExecTime);
            autoModeWaitStart = false;
            onNexts();
        }

        // 次の表示を用意
        private void setViewDataInitExec()
        {
            // If indexNum is past the end, stage keeps the previous cut and nothing is drawn.
            stageStatus = StageStatus.setViewDataInitExec;
            m_stageSkip = false;
            m_stageDraws = true;
            if (this.cuts.Count > controlData.indexNum)
            {
                this.stage = this.cuts[controlData.indexNum];
                // controlCut marks a cut that only carries control data and is never drawn.
                m_stageSkip = this.stage.controlCut;
                m_stageDraws = setViewDataInitExecNormal(stage);
            }
            else
            {
                m_stageDraws = false;
                m_stageSkip = false;
            }
        }

        private bool setViewDataInitExecNormal(avgViewControlData st)
        {
            bool draws = true;

            // The cut's own jump label and file are stored now, so cutsNext follows them when this
            // cut ends unless an event or choice changes them.
            gameDatas.Instance.rootManagerSave.SaveSubName = st.subTitle;
            controlData.jumplabel = st.jumplabel;
            controlData.jumpfile = st.jumpfile;

            // プリイベント実行
            if (st.preEvent != null)
            {
                int rmt = executeEvent(st.preEvent, coreEventClassBase.EventType.Pre, -1);
                // The Pre event's return value indexes the event's label list. For example, 1 with
                // labels [a, b] jumps to b. A value of -1 or out of range keeps the cut's own
                // label.
                if (rmt > -1 && rmt < st.preEvent.label.Count)
                {
                    controlData.jumplabel = st.preEvent.label[rmt];
                }
            }

            // A scene-skip cut draws nothing, stops all sound and shows the skip panel. Choice
            // cuts and recollection mode never skip this way.
            if (systemData.sceneSkipCheck(st.fileTag, options) && !st.select_enable && sceneRecollectionMode == false)
            {
                draws = false;
                m_stageSkip = true;
                soundManager.StopAll();
                m_sceneSkipPanel.SetActive(true);
                stageStatus = StageStatus.sceneSkip;
            }
            else
            {
                m_sceneSkipPanel.SetActive(false);
            }

            // When skipModeType is false, skip mode stops at any shown text that GetReadLog does
            // not report as read.
            if(st.window != null && st.window_enable && st.window.text != string.Empty && systemData.GetReadLog(controlData.filename, controlData.indexNum) == false && options.skipModeType == false)
            {
                skipMode = false;
            }
            return draws;
        }

        // 次の表示を用意
        private IEnumerator setViewDataExec()
        {
            stageStatus = StageStatus.setViewDataExec;
            if (this.stage != null)
            {
                // In skip mode, or with moves disabled, layers are set without their transitions
                // and the camera is placed directly.
                bool loopskip = ((skipMode == true) || (options.MoveActionEnable == false));
                int i = 0;
                for(i = 0; i < this.stage.bgimage.Count; ++i)
                {
                    // Background paths containing savedImageDir are logged by file name without
                    // extension, so a path ending in abc.png logs abc.
                    if (this.stage.bgimage[i].image.IndexOf(options.savedImageDir) != -1)
                    {
                        systemData.SetImageLog(Path.GetFileNameWithoutExtension(this.stage.bgimage[i].image));
                    }
                }
                BackStage.SetBGSprite(this.stage.bgimage, false, loopskip);
                CharsStage.SetSubSprite(this.stage.subimage, false, loopskip);
                CharsStage.SetSprite(this.stage.mainimage, false, loopskip);

                if (loopskip == true)
                {
                    MainCamera.moveControl.setData2Transform(this.stage.camrrapos);
                }
                else
                {
                    MainCamera.moveControl.updateCam2Transform(this.stage.camrrapos);
                }

                // エフェクト
                if (stage.effect.cam_efx_enable)
                {
                    MainCamera.SetCameraEfx(stage.effect);
                }
                else
                {
                    MainCamera.SetCameraEfx(null);
                }

                // Each light is switched on or off to match the cut, and its settings are applied
                // only when it is enabled. Missing lights are ignored.
                if (BackStage.Pointlight != null)
                {
                    BackStage.Pointlight.light.enabled = this.stage.lights.point.enable;
                    if (this.stage.lights.point.enable)
                    {
                        BackStage.SetPointlight(this.stage.lights.point);
                    }
                }
                if (BackStage.SpotlightL != null)
                {
                    BackStage.SpotlightL.light.enabled = this.stage.lights.spotL.enable;
                    if (this.stage.lights.spotL.enable)
                    {
                        BackStage.SetSpotlight(SpotSide.Left, this.stage.lights.spotL);
                    }
                }
                if (BackStage.SpotlightR != null)
                {
                    BackStage.SpotlightR.light.enabled = this.stage.lights.spotR.enable;
                    if (this.stage.lights.spotR.enable)
                    {
                        BackStage.SetSpotlight(SpotSide.Right, this.stage.lights.spotR);
                    }
                }

                if (BackStage.DirectLight != null)
                {
                    BackStage.DirectLight.light.enabled = this.stage.lights.direct.enable;
                    if (this.stage.lights.direct.enable)
                    {
                        BackStage.SetDirectLight(this.stage.lights.direct);
                    }
                }

                if (this.stage.window != null)
                {
                    // The fixed image and face image follow the cut even when its window is
                    // hidden.
                    avgUiBase.CanvasFixImage.enabled = this.stage.window.fiximage_enable;
                    avgUiBase.CanvasWindow.SetFaceImage(this.stage.window.faceimage, imagemode, this.stage.window.faceimage_enable);
                    if (this.stage.window_enable)
                    {
                        avgUiBase.windowShow();
                        avgUiBase.CanvasWindow.SetWindowImage(this.stage.window.windowimage, imagemode);
                    }
                    else
                    {
                        avgUiBase.windowHide();
                    }
                }
                else
                {
                    avgUiBase.windowHide();
                }
            }
              
            // In skip mode the BGM goes through the skip variant of the call. Only non-empty BGM
            // names are logged.
            if(skipMode)
            {
                soundManager.StopPlayBgmSkip(stage.audio.bgm.file);
            }
            else
            {
                soundManager.StopPlayBgm(stage.audio.bgm.file);
            }
            if (stage.audio.bgm.file != string.Empty)
            {
                systemData.SetBgmLog(stage.audio.bgm.file);
            }
            // A "Stop" voice is honoured here even for cuts whose text is never shown.
            if(stage.audio.voice.file == "Stop")
            {
                soundManager.StopVoice();
            }

            yield return null;
        }

        public void onStartAutoMode()
        {
            // Only the counter restarts; the wait length stays as execViewTxt set it.
            m_autoModeWaitStartCount = 0.0f;
            autoModeWaitStart = true;
        }

        public void onResetAutoMode()
        {
            // This also clears the voice flag, so each new text must set it again.
            autoModeWaitStart = false;
            m_autoModeWaitStartCount = 0.0f;
            m_autoModeExecTime = 0.0f;
            m_autoModeIsVoice = false;
        }

        /// <summary>
        /// Stops every sound, switches the indicator, clears any pending stop and ends the current
        /// cut at once.
        /// </summary>
        public void onSkipMode()
        {
            soundManager.StopVoice();
            soundManager.StopAtoms();
            soundManager.StopSound();

            avgUiBase.onClickSkipWait();
            skipMode = true;
            autoMode = false;

            m_ModeStop = false;


            onNexts();
        }

        /// <summary>
        /// Switching to auto turns skip mode off and advances immediately, so the next text starts
        /// its timer.
        /// </summary>
        public void onAutoMode()
        {
            avgUiBase.onClickAutoWait();
            skipMode = false;
            autoMode = true;

            m_ModeStop = false;


            onNexts();
        }

        /// <summary>
        /// Auto mode stops at once. If text is still typing, the typewriter ends, and execSceneView
        /// then finds autoMode false and waits for a click. Skip mode only sets m_ModeStop, which
        /// execSceneView handles after the next text.
        /// </summary>
        public void onStopMode()
        {
            if (skipMode == false && autoMode == false)
            {
                return;
            }

            if (autoMode)
            {
                autoMode = false;
                onResetAutoMode();
                if (m_isTextView)
                {
                    avgUiBase.onClickTextWait();
                    m_onTextView_skip = false;
                }
                else
				{
					stageStatus = StageStatus.clickWaits;
					avgUiBase.onClickWait();
				}
            }
            else
            {
                m_ModeStop = true;
            }
        }

        public void clearViewData()
        {
            this.cuts.Clear();
        }

        public int executeEvent(avgViewCallbackEventData ev, coreEventClassBase.EventType tp, int sel)
        {
            // The return value is -1 when no function runs. For Pre and Post events, a testMode of
            // 0 or more is returned directly without calling anything. For Select it replaces the
            // chosen index passed to the function.
            int ret = -1;
            if (tp != coreEventClassBase.EventType.Select && ev.testMode > -1)
            {
                ret = ev.testMode;
            }
            else if (this.stage.preEvent.func != string.Empty)
            {
                if (tp == coreEventClassBase.EventType.Select && ev.testMode > -1)
                {
                    sel = ev.testMode;
                }
                // Arguments are passed in the order stage, selection, option, event type.
                ret = avgEventUser.callFunction(ev.func, new object[] { stage, sel, ev.option, tp }, null);
            }
            return ret;
        }

        /// <summary>
        /// Clearing autoModeWaitStart first stops Update from firing a second advance. Every
        /// background sprite, character sprite and camera tween is stopped: with stopTweenNext when
        /// moves are disabled, with stopTween otherwise.
        /// </summary>
        public void onNexts()
        {
            autoModeWaitStart = false;
            if (options.MoveActionEnable == false)
            {
                for (int i = 0; i < this.BackStage.bgSprites.Length; ++i)
                {
                    this.BackStage.bgSprites[i].stopTweenNext();
                }

                for (int i = 0; i < this.CharsStage.Sprites.Length; ++i)
                {
                    this.CharsStage.Sprites[i].stopTweenNext();
                }

                this.MainCamera.moveControl.stopTweenNext();
            }
            else
            {
                for (int i = 0; i < this.BackStage.bgSprites.Length; ++i)
                {
                    this.BackStage.bgSprites[i].stopTween();
                }

                for (int i = 0; i < this.CharsStage.Sprites.Length; ++i)
                {
                    this.CharsStage.Sprites[i].stopTween();
                }

                this.MainCamera.moveControl.stopTween();
            }
            onCutsEnd();
        }

        /// <summary>
        /// stage must be set here. The Post event runs before indexNum moves on, so it still sees
        /// the ending cut.
        /// </summary>
        public void onCutsEnd()
        {
            if (this.stage.preEvent != null)
            {
                executeEvent(this.stage.preEvent, coreEventClassBase.EventType.Post, -1);
            }

            controlData.indexNum += 1;
            cutsNext();
        }

        public void onClick()
        {
            // Clicks are ignored while skip or auto is running, or while a skip stop is pending; a
            // stop still pending after skip ended some other way is cleared.
            if (m_ModeStop && skipMode == false) { m_ModeStop = false; }
            if (m_ModeStop || skipMode || autoMode) { return; }

            // A click during typing only ends the typewriter; a second click at clickWaits
            // advances.
            if (stageStatus == StageStatus.execViewTxt)
            {
                if(m_isTextView)
                {
                    m_onTextView_skip = false;
                }
            }
            else if (stageStatus == StageStatus.clickWaits)
            {
                avgUiBase.onClickWait();
                onNexts();
            }
        }
        // 次シーンの再生成
        IEnumerator cutsStart()
        {
            // Sounds are stopped before the new file loads so nothing from the previous scenario
            // keeps playing.
            soundManager.StopVoice();
            soundManager.StopAtoms();
            soundManager.StopSound();

            if (options.skipModeScene)
            {
                skipMode = false;
            }

            if (skipMode)
            {
                avgUiBase.onClickSkipWait();
            }
            else if (autoMode)
            {
                avgUiBase.onClickAutoWait();
            }
            else {
                avgUiBase.NoneWaits();
            }
            if (!editmode)
            {
                // The label "scene" loads a Unity scene named by filename before the scenario file
                // is read.
                if (controlData.jumplabel == "scene")
                {
                    UnityEngine.Application.LoadLevel(controlData.filename);
                    yield return null;
                }
                cuts = onLoadBytes(controlData.filename, scenariomode);

                // A correction from UIMod is applied to the loaded list only for this one file
                // name.
                if (controlData.filename == "GoD2_tutorial")
                    UIMod.TutorialFix.Apply(cuts);

                // A saved index beyond the list is clamped to the last cut; for example, index 45
                // in a 40-cut file becomes 39.
                controlData.indexMax = cuts.Count;
                if (controlData.indexNum >= controlData.indexMax)
                {
                    controlData.indexNum = controlData.indexMax - 1;
                }
            }
            cutsNext();
            yield return null;
        }

        // 次シーンの再生成
        public void cutsNext()
        {
            // The previous voice is cut according to VoiceCutEnable, and the window text is
            // cleared before the next cut.
            soundManager.StopVoiceCheck(options.VoiceCutEnable);
            avgUiBase.CanvasWindow.SetText(string.Empty, string.Empty);
            if (stage != null)
            {
                // Cuts whose fileTag contains saveTagControl; record their scene-skip state when
                // they end.
                if (stage.fileTag.IndexOf("saveTagControl;") != -1)
                {
                    systemData.sceneSkipSave(stage.fileTag, options);
                }
            }

            // 終了
            if (controlData.jumplabel == "QUIT")
            {
                // QUIT ends the scenario; the label is cleared first so it does not apply to the
                // next run.
                controlData.jumplabel = string.Empty;
                cutsEnd();
            }
            else
            {
                // 強制ジャンプ
                if (controlData.jumpfile != string.Empty && editmode == false)
                {
                    controlData.filename = controlData.jumpfile;
                    controlData.jumpfile = string.Empty;
                    StartCoroutine(cutsStart());
                }
                else
                {
                    if (controlData.jumplabel != string.Empty)
                    {
                        // A label that is not found restarts the file from its first cut.
                        controlData.indexNum = seekLabelIndex(controlData.jumplabel);
                        controlData.jumplabel = string.Empty;
                    }

                    // Running past the last cut ends the scenario.
                    if (this.cuts.Count > controlData.indexNum)
                    {
                        StartCoroutine(execSceneView());
                    }
                    else
                    {
                        cutsEnd();
                    }
                }
            }
        }

        // 次シーンの再生成
        public void cutsEnd()
        {
            // The ending cut's jump option chooses the next root node.
            if (editmode == false)
            {
                SoundManager5.Instance.StopBgmFadeCut();
                RootManager.nextRootNode(stage.jumpOtption);
                RootManager.goRootNode();
            }
        }

        // 次シーンのインデックス位置を検索
        public int seekLabelIndex(string l)
        {
            // FindIndex returns the first cut with that label name; -1 is turned into 0.
            int res = 0;
            res = cuts.FindIndex(a => a.labelname == l);
            if (res == -1)
            {
                res = 0;
            }
            return res;
        }

        public void quickSave()
        {
            
        }

        // オートロード
        public void quickLoad()
        {
            gameDatas.Instance.loadProcess(0);
        }

        // リソース展開して読み込む　エディタで展開に成功している前提で
        public List<avgViewControlData> onLoadResBytes(string fn)
        {
            // A name such as ch01 becomes scenario/ch01 in Resources. An empty name returns null.
            string _fn = typeof(avgViewControlData).Name;
            if (fn != string.Empty)
            {
                _fn = "scenario/" + fn;
                return (List<avgViewControlData>)binaryLoad.LoadFromBinaryResources(_fn);
            }
            else
            {
                return null;
            }
        }

        // リソース展開して読み込む　エディタで展開に成功している前提で
        public List<avgViewControlData> onLoadBytes(string fn, binaryLoad.LoadType md)
        {
            // A name such as ch01 with loadDataDir data becomes StreamingAssets/data/ch01.bytes.
            // The as cast yields null if the file holds another type.
            string _fn = typeof(avgViewControlData).Name;
            if (fn != string.Empty)
            {
                _fn = fn + ".bytes";
                string nf = options.loadDataDir + "/" + _fn;
                _fn = Application.streamingAssetsPath + "/" + nf;
                return binaryLoad.LoadFromBinaryFile(_fn) as List<avgViewControlData>;
            }
            else
            {
                return null;
            }
        }

        protected SaveLoadControl SaveLoad {
            get {
                // If no SaveLoadControl exists, every access searches the scene again.
                if (saveLoad == null) {
                    saveLoad = FindObjectOfType<SaveLoadControl>();
                }
                return saveLoad;
            }
        }

        /// <summary>
        /// Set while another modal owns input, so the first frame after it closes is ignored and
        /// the key that closed it does not act here as well.
        /// </summary>
        private bool inputDelay = false;

        public void OnUpdateInput() {
            if (!CoreModal.checkModal(this)) {
                inputDelay= true;
                return;
            }
            if (inputDelay) {
                inputDelay = false;
                return;
            }
            // Hot keys are checked in priority order, and at most one action runs per frame, only
            // while waiting for a click.
            if (stageStatus == StageStatus.clickWaits) {
                if (HotKeys.NeedSave() && SaveLoad != null) {
                    SaveLoad.OnSaveShow((coreButtonEventData)null);
                }
                else if (HotKeys.NeedLoad() && SaveLoad != null) {
                    SaveLoad.OnLoadShow(null);
                }
                else if (HotKeys.NeedQuickSave() && SaveLoad != null) {
                    SaveLoad.OnQuickSaveCall();
                }
                else if (HotKeys.NeedQuickLoad() && SaveLoad != null) {
                    SaveLoad.OnQuickLoadCall();
                }
                else if (HotKeys.DialogHide()) {
                    if (stageStatus == StageStatus.clickWaits) {
                        avgUiBase.windowShowHide();
                    }
                }
                // Skip関連
                else if (Input.GetKeyUp(KeyCode.RightControl) || Input.GetKeyUp(KeyCode.LeftControl)) {
                    // Releasing Ctrl sends a click to the skip toggle button, found by path each
                    // time.
                    ExecuteEvents.Execute(GameObject.Find("ControlButton/SkipToggle"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                }
                else if (HotKeys.DialogNext()) {
                    // The next-line key sends a click to the lock panel, reusing the same path as
                    // a mouse click.
                    ExecuteEvents.Execute(avgUiBase.CanvasUi.m_Lockpanel.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                }
            }
            else if (stageStatus == StageStatus.execViewSelector) {
                // 選択肢処理に任せる
                return;
            }
            else {
                // ここに人が使う必要のない処理をいれる
                if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.RightControl) || Input.GetKeyUp(KeyCode.LeftControl) ||
                    Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetMouseButtonUp(0)) {
                    onStopMode();
                }
                // ここまで
                return;
            }
        }

    }
}
