/*
 * Turns keyboard, mouse and touch input for a grid-based dungeon view into movement, turning and
 * action requests stored in the shared DGData (inputKey, inputKeyMove, inputKeyDir, mouseMove,
 * inputType, actionKeyFlg). Update ORs key presses into a bitmask, and FixedUpdate latches it into
 * fixedKeyDownBits and clears it, so a press is seen once by the physics-rate logic. FixedUpdate
 * holds input back during quick save, init, running actions and wait timers, and otherwise calls
 * InputCheck. InputCheck samples devices (KeyMouseState), handles mode changes such as quick
 * save/load, status windows and the map (inputModeCheck), then tries KeyCheck before falling back
 * to TouchCheck or MouseCheck. The public DungeonInputOn/Off pairs switch inputMode between 0
 * (input live) and 1000 (input blocked) and stop the player animation, relying on dGData and
 * dCData that Start fetches.
 */
using System.Collections.Generic;
using UIMod;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NTInputCheck: MonoBehaviour
{
    /// <summary>
    /// Holder of the DCData component; Start replaces the public dCData field with the component
    /// fetched from this object.
    /// </summary>
    public GameObject dCD;
    public DCData dCData;

    public GameObject player;

    /// <summary>
    /// Holder of the DGData component that Start reads into dGData; nearly every method reads or
    /// writes that shared state.
    /// </summary>
    public GameObject dGD;
    /// <summary>
    /// Projects the player's world position to screen space and casts rays from the mouse in
    /// MouseCheckProc.
    /// </summary>
    public Camera mCamera;
    

    /// <summary>
    /// Layer indices combined into layerMask in Start; a raycast hit on layerFloor sets
    /// dGData.moveLayer to true.
    /// </summary>
    int     layerFloor=21;
    int     layerAction=23;

    DGData  dGData;
    Transform myTransform;
    /// <summary>
    /// Reused across calls so MouseCheckProc allocates no new ray or hit each step.
    /// </summary>
    RaycastHit hit;
    Ray     ray;

    int     layerMask;

    /// <summary>
    /// mPosition is the pointer's screen position that CheckArea tests; pPosition is the player's
    /// screen position.
    /// </summary>
    Vector3 mPosition = Vector3.zero;
    Vector3 pPosition = Vector3.zero;
    NTPositionXZ pPositionXZ = new NTPositionXZ(0,0);
    NTPositionXZ mPositionXZ = new NTPositionXZ(0,0);
    /// <summary>
    /// Last tile picked by hovering; starts at (-1,-1) and is reset to it while the player moves,
    /// so the next hover always registers as a new selection.
    /// </summary>
    NTPositionXZ sPositionXZ = new NTPositionXZ(-1,-1);
    NTPositionXZ wkPositionXZ= new NTPositionXZ(0,0);

    /// <summary>
    /// Consecutive steps with the left button held in the active area; once it reaches pressCount,
    /// MouseCheckProc switches from arrow squares and tile picking to angle-based steering.
    /// </summary>
    int         mlCount;
    int         listCount1;
    int         listCount2;
    /// <summary>
    /// Direction 0-3 chosen by the pointer this step, or -1 for none; copied into dGData.mouseDir
    /// at the end of MouseCheckProc.
    /// </summary>
    int         nextDirection;

    NTAngle     mAngle = new NTAngle(0.0f);

    /// <summary>
    /// Raw Horizontal and Vertical axes from KeyMouseState, used for arrow flags and the Space hold
    /// logic.
    /// </summary>
    float       h;
    float       v;
    bool        f1;
    bool        f2;

    bool        sl;
    bool        sr;
    bool        cl;
    bool        cr;
    bool        al;
    bool        ar;

    float       hvCheck1 = 0.1f;
	float       hvCheck2 = 0.9f;

    float       hbak;
    float       vbak;

    bool        maxFlg1;
    bool        maxFlg2;
    bool        maxFlg3;
    bool        maxFlg4;

    /// <summary>
    /// Shared return holder for KeyDirCheck, KeyMouseState2, KeyCheck and TouchCheckProc; when
    /// inputMode is not 0, KeyCheck returns whatever value the last of these left here.
    /// </summary>
    bool ret;

    /// <summary>
    /// Steps the left button must stay down before steering by angle starts; at 5 the fifth held
    /// step enters the angle branch.
    /// </summary>
    int     pressCount = 5;
    /// <summary>
    /// Deadline in Time.time for FixedUpdate's wait states and for inputModeCheck; setting it to
    /// Time.time - 1 makes it expire at once.
    /// </summary>
    float   waitTime;
    float   waitAddTime = 0.2f;

    /// <summary>
    /// Marks that the dGData.inputWaitFlg wait has started, so waitTime is set only on its first
    /// step.
    /// </summary>
    bool    inputWaitFlg;
    /// <summary>
    /// Has no initializer and stays 0, so that wait's timer ends on the next step and only the
    /// release check in KeyMouseState2 holds input.
    /// </summary>
    float   inputWaitAddTime;
    /// <summary>
    /// Timer-only wait: FixedUpdate clears it and dGData.inputWaitFlg once waitTime passes, without
    /// waiting for release.
    /// </summary>
    bool    inputWaitFlg2;
    /// <summary>
    /// Delay in seconds set after an action ends before input is accepted again.
    /// </summary>
    float   inputWaitAddTime2 = 1.2f;
    float   inputWaitAddTime3 = 0.5f;

    /// <summary>
    /// Set while Space is or was held; while set, KeyMouseState stops refreshing the arrow flags
    /// from the axes.
    /// </summary>
    bool    inputSpaceFlg;
    /// <summary>
    /// Seconds a full-deflection direction must be held after Space is released before arrows are
    /// read again.
    /// </summary>
    float   inputSpaceWait = 0.2f;
    float   inputSpaceTime;

    /// <summary>
    /// Earliest time the speed toggle may fire again; save and load keys also push it one second
    /// ahead.
    /// </summary>
    float   speedWaitTime;
    float   speedWaitAddTime = 0.7f;

    /// <summary>
    /// When true, InputCheck returns right after inputModeCheck, so no key, mouse or touch movement
    /// is read; set while a menu or window owns input.
    /// </summary>
    bool    optFlg;

    /// <summary>
    /// Bit 0 is Shift, bits 1-10 are digits 0-9 (2 &lt;&lt; digit), bit 11 is F1 and bit 12 is F2;
    /// KeyMouseState decodes the latched copy.
    /// </summary>
    int     keyDownBits;
    int     fixedKeyDownBits;

    /// <summary>
    /// Blocks input for the map view: inputMode 1000, optFlg set, movement and animation speed
    /// zeroed, keys cleared.
    /// </summary>
    public void DungeonInputOffMap() {
        dGData.inputMode = 1000;
        dGData.miniMapFlg = true;
        optFlg = true;
        dGData.moveFlg = false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        dGData.inputKey.Clear();
        dGData.inputType = 0;
    }
    /// <summary>
    /// Restores input after the map; inputMode returns to 0 only when no inventory delivery is
    /// pending, otherwise it is left as it is.
    /// </summary>
    public void DungeonInputOnMap() {
        dGData.inputKey.Clear();
        InputClear();
        DungeonOpsionSet();
        dGData.moveFlg=false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        if(!dGData.invDeliveryFlg ) {
            dGData.inputMode = 0;
        }
        dGData.miniMapFlg = false;
        dGData.inputType = 0;
    }

    /// <summary>
    /// Blocks input for a save, also raising dCData's save and upload flags and resetting
    /// saveProcSwitch to 0.
    /// </summary>
    public void DungeonInputOff() {
        dCData.saveProcFlg = true;
        dCData.actionUpLoadIEFlg = true;
        dGData.inputMode = 1000;
        optFlg = true;
        dGData.inputKey.Clear();
        dGData.moveFlg=false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        dCData.saveProcSwitch = 0;
        dGData.inputType = 0;
    }
    /// <summary>
    /// Reopens input unconditionally; also runs through RestoreAfterSave when the save screen
    /// hides.
    /// </summary>
    public void DungeonInputOn() {
        dGData.inputKey.Clear();
        InputClear();
        DungeonOpsionSet();
        dGData.moveFlg=false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        dGData.inputMode = 0;
        dGData.inputType = 0;
    }
    /// <summary>
    /// Inventory variant of the block: hides the map button first and also clears moveFlg2.
    /// </summary>
    public void DungeonInputOffInv() {
        MiniMapButtonOff();
        dCData.saveProcFlg = true;
        dCData.actionUpLoadIEFlg = true;
        dGData.inputMode = 1000;
        optFlg = true;
        dGData.inputKey.Clear();
        dCData.saveProcSwitch = 0;
        dGData.moveFlg=false;
        dGData.moveFlg2=false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        dGData.inputType = 0;
    }
    /// <summary>
    /// Ends the inventory state: clears invDeliveryFlg and the action state, unlocks the status
    /// display and shows the map button again.
    /// </summary>
    public void DungeonInputOnInv() {
        dGData.inputKey.Clear();
        InputClear();
        DungeonOpsionSet();
        dGData.inputMode = 0;
        dGData.invDeliveryFlg = false;
        dCData.pm6.myAnimator.SetFloat("Speed",0.0f);
        dGData.moveType = 0;
        dGData.actionType = 0;
        dGData.actionFlg = false;
        dCData.inputDGMNC.StatusLockOff ();
        MiniMapButtonOn();
        dGData.inputType = 0;
    }

    /// <summary>
    /// Keeps speedUpFlg equal to the inverse of the option's moveSpeed; when they match they are
    /// out of step, so both flags take !moveSpeed, e.g. moveSpeed false and speedUpFlg false turns
    /// both flags true.
    /// </summary>
    public void DungeonOpsionSet() {
        if( dGData.speedUpFlg == gameDatas.Instance.optoinData.dungeonOption.moveSpeed ) {
            dGData.speedChangeFlg = dGData.speedUpFlg = !gameDatas.Instance.optoinData.dungeonOption.moveSpeed;
        }
        // Route search follows the option; a touch turns it off again in KeyMouseState.
        dGData.moveRoolSearchFlg = gameDatas.Instance.optoinData.dungeonOption.RootSearch;
    }

    /// <summary>
    /// Flips the speed flag and writes its inverse back to the option, preserving the rule
    /// DungeonOpsionSet enforces.
    /// </summary>
    public void DungeonOpsionSpeedChange() {
        dGData.speedChangeFlg = dGData.speedUpFlg = !dGData.speedUpFlg;
        gameDatas.Instance.optoinData.dungeonOption.moveSpeed = !dGData.speedUpFlg;
    }

    // Use this for initialization
    void Start () {
        dCData = dCD.GetComponent<DCData>();
        dGData = dGD.GetComponent<DGData>();

        // Screen rectangles are copied once; CheckArea uses these copies, so later changes to the
        // DGData values are not seen.
        msStart = dGData.msStart;
        msEnd = dGData.msEnd;

        OutStart = dGData.OutStart;
        OutEnd = dGData.OutEnd;

        myTransform = player.transform;
        // One bit per layer, so the raycast hits only those two layers: bits 21 and 23.
        layerMask = (1 << layerFloor) | (1 << layerAction);

        DungeonOpsionSet();
        // TextMesh that DispLog writes its log lines into.
        tm = debugLog.GetComponent<TextMesh>();
    }
	
	/// <summary>
	/// Runs the gated input pipeline once per physics step; the nested checks go quick save, then
	/// init, then action key, then busy action or FIFO, then the two wait timers, and only the
	/// innermost branch reads new input.
	/// </summary>
	void FixedUpdate () {
        // Latch and clear first, so presses collected by Update are consumed even when the steps
        // below return early.
        fixedKeyDownBits = keyDownBits;
        keyDownBits = 0;
        // While another modal is on top the step ends here, skipping GameSpeed and MiniMap updates
        // too.
        if (!CoreModal.checkModal("statusCanvasDungeon"))
        {
            return;
        }
        if( !dGData.quickSaveFlg && !dGData.quickSaveStartFlg && !dGData.quickSaveEndFlg ) {
            if( !dGData.initFlg && !dGData.initFlg2 ) {
                if( !dGData.actionKeyFlg ){
                    if( !dGData.actionFlg && !dGData.fifoProcFlg && !dGData.fifoFlg ) {
                        if ( !inputWaitFlg2 ) {
                            if( !dGData.inputWaitFlg ) {
                                // Normal path; speed toggling is read only here, not while an
                                // action key is held.
                                InputCheck();
                                speedKeyCheck();
                            } else {
                                // First waiting step: clear keys and start the timer.
                                if( !inputWaitFlg ) {
                                    waitTime = Time.time + inputWaitAddTime;
                                    dGData.inputKey.Clear();
                                    dGData.inputType = 0;
                                    inputWaitFlg = true;
                                } else {
                                    if( waitTime < Time.time ) {
                                        // After the timer, input stays held until every key,
                                        // button and touch is released, so a held key cannot
                                        // trigger twice.
                                        if( !KeyMouseState2() ) {
                                            inputWaitFlg = false;
                                            dGData.inputWaitFlg = false;
                                        }
                                    }
                                }
                            }
                        } else {
                            // Timer-only wait used after save/load keys and busy actions.
                            if( waitTime < Time.time ) {
                                inputWaitFlg2 = false;
                                dGData.inputWaitFlg = false;
                            }
                        }
                    } else {
                        // A busy action or FIFO blocks input; waitTime in the past makes the
                        // inputWaitFlg2 wait end on the first free step.
                        waitTime = Time.time - 1.0f;
                        InputClear();
                        dGData.inputType = 0;
                        dGData.inputWaitFlg = true;
                        inputWaitFlg2 = true;
                        dGData.actionEndFlg = false;

                        dGData.actionFlg = false;
                        dGData.inputType = 0;
                    }
                } else {
                    // InputCheck still runs while the action key is held so actionKeyCheck can
                    // notice its release.
                    InputCheck();
                    if( !dGData.actionKeyFlg ) {
                        if( dGData.actionEndFlg ) {
                            // When an action has finished and its key is released, input is held
                            // for inputWaitAddTime2 seconds.
                            waitTime = Time.time + inputWaitAddTime2;
                            InputClear();
                            dGData.inputType = 0;
                            dGData.inputWaitFlg = true;
                            inputWaitFlg2 = true;
                            dGData.actionEndFlg = false;
                        }
                    }
                }
            } else {
                // During init any input is discarded each step.
                InputClear();
            }
        } else {
            // End of quick save is a one-shot: input is flushed once and the flag consumed.
            if (dGData.quickSaveEndFlg) {
                InputClear();
                dGData.quickSaveEndFlg = false;
            }
        }
        // Per-step updates of the speed and minimap modules, reached whenever the modal check
        // passes.
        UIMod.GameSpeed.Instance.Update();
        UIMod.MiniMap.Instance.UpdateView();
    }

    void Update()
    {
        // GetKeyDown is true only in the frame of the press while FixedUpdate may run zero or
        // several times per frame, so presses are ORed here until the next physics step latches
        // them.
        keyDownBits |= KeyDownBits();
    }

    private int KeyDownBits()
    {
        int bits = 0;
        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) {
            bits |= 1;
        }
        // Top-row and keypad digits share a bit; digit 3 sets 2 << 3 = 16, i.e. bit 4.
        for (int i = 0; i < 10; i++) {
            if (Input.GetKeyDown(KeyCode.Alpha0 + i) || Input.GetKeyDown(KeyCode.Keypad0 + i)) {
                bits |= 2 << i;
            }
        }
        if (Input.GetKeyDown(KeyCode.F1)) {
            bits |= 1 << 11;
        }
        if (Input.GetKeyDown(KeyCode.F2)) {
            bits |= 1 << 12;
        }
        return bits;
    }

    void OnDestroy()
    {
        // Returns the game speed module to its reset state when this component is destroyed.
        UIMod.GameSpeed.Instance.Reset();
    }

    /// <summary>
    /// Clears the logical keys and zeroes Unity's axes and buttons for one frame, so a held key
    /// does not leak into the next mode.
    /// </summary>
    void InputClear() {
        dGData.inputKey.Clear();
        Input.ResetInputAxes();
    }

    /// <summary>
    /// mousePointFlg is cleared each call and set again only when MouseCheckProc hovers a reachable
    /// distant tile.
    /// </summary>
    void InputCheck() {
        dGData.mousePointFlg = false;
        KeyMouseState();

        inputModeCheck();

        if ( optFlg ) {
            return;
        }
        
        // Runs before KeyCheck so a released action key is cleared before new key input is read.
        actionKeyCheck();

		// Keys take priority; pointer input is read only when KeyCheck made no request and no
		// action key is held.
		if (!KeyCheck () && !dGData.actionKeyFlg) {
			if (touchFlg) {
				TouchCheck ();
			} else {
				MouseCheck ();
			}
		}
    }

    void speedKeyCheck() {
        // inputKeySpeedUp follows Fire1 in KeyCheck; holding it toggles speed every
        // speedWaitAddTime seconds, e.g. at 0, 0.7 and 1.4.
        if( dGData.inputKeySpeedUp ) {
            if (Time.time > speedWaitTime) {
                DungeonOpsionSpeedChange();
                speedWaitTime = Time.time + speedWaitAddTime;
            }
        }
    }
    
    void actionKeyCheck() {
        if( dGData.actionKeyFlg ) {
            // Action type 7 keeps the flag even after release; other types drop it when neither
            // Space nor the left mouse button is down.
            if ( dGData.actionType != 7 && !dGData.inputKey.inputKeySpace && !dGData.mouseButtonLeft ) {
                dGData.actionKeyFlg = false;
            }
        }
    }

    bool KeyDirCheck() {
        // Any arrow axis or Fire2 makes MouseCheck and TouchCheck reset pointer state instead of
        // reading the pointer.
        if ( Input.GetAxis("Horizontal") != 0.0f || Input.GetAxis ("Vertical") != 0.0f || Input.GetButton ("Fire2")) {
            ret = true;
        } else {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Reports whether anything at all is pressed, touched or scrolled, also writing the result
    /// into inputKeyFlg.
    /// </summary>
    bool KeyMouseState2() {
        ret = false;

        if ( Input.GetAxis ("Horizontal") != 0.0f || Input.GetAxis ("Vertical") != 0.0f || Input.GetButton ("Fire1") || Input.GetButton ("Fire2") || Input.GetButton ("Jump") || Input.GetMouseButton (0) || Input.GetMouseButton (1) || Input.GetAxis ("Mouse ScrollWheel") > 0.1f || Input.GetAxis ("Mouse ScrollWheel") < -0.1f || Input.touchCount > 0  ||
            Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift) || 
            Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKeyDown(KeyCode.Keypad0) || 
            Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1) || 
            Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2) || 
            Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3) || 
            Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4) || 
            Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5) || 
            Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6) || 
            Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7) || 
            Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8) || 
            Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9) || 
            Input.GetKeyDown(KeyCode.F1) || Input.GetKeyDown(KeyCode.F2)) {
            ret = true;
            dGData.inputKeyFlg = true;
        } else {
            dGData.inputKeyFlg = false;
        }
        return ret;
    }

    /// <summary>
    /// Copies raw device state into dGData.inputKey and mouse fields once per InputCheck.
    /// </summary>
    void KeyMouseState()
    {
        h = Input.GetAxis ("Horizontal");
        v = Input.GetAxis ("Vertical");

        f1 = Input.GetButton ("Fire1");
        f2 = Input.GetButton ("Fire2");

        dGData.inputKey.inputKeySpace = Input.GetButton ("Jump");
        
        // Pressing Space starts the arrow freeze handled below.
        if ( dGData.inputKey.inputKeySpace ) {
            inputSpaceFlg = true;
        }

        // Decodes the latched bitmask using the layout Update's KeyDownBits builds.
        dGData.inputKey.inputKeyShift = (fixedKeyDownBits & 1) != 0;
        dGData.inputKey.inputKey0 = (fixedKeyDownBits & (2 << 0)) != 0;
        dGData.inputKey.inputKey1 = (fixedKeyDownBits & (2 << 1)) != 0;
        dGData.inputKey.inputKey2 = (fixedKeyDownBits & (2 << 2)) != 0;
        dGData.inputKey.inputKey3 = (fixedKeyDownBits & (2 << 3)) != 0;
        dGData.inputKey.inputKey4 = (fixedKeyDownBits & (2 << 4)) != 0;
        dGData.inputKey.inputKey5 = (fixedKeyDownBits & (2 << 5)) != 0;
        dGData.inputKey.inputKey6 = (fixedKeyDownBits & (2 << 6)) != 0;
        dGData.inputKey.inputKey7 = (fixedKeyDownBits & (2 << 7)) != 0;
        dGData.inputKey.inputKey8 = (fixedKeyDownBits & (2 << 8)) != 0;
        dGData.inputKey.inputKey9 = (fixedKeyDownBits & (2 << 9)) != 0;
        dGData.inputKey.inputKeyF1 = (fixedKeyDownBits & (1 << 11)) != 0;
        dGData.inputKey.inputKeyF2 = (fixedKeyDownBits & (1 << 12)) != 0;

        dGData.mouseWheel = Input.GetAxis("Mouse ScrollWheel");

		// A touch switches to touch mode and disables route search; after touches end, touchFlg
		// stays set for ten more calls, and mouse buttons are not refreshed during that time.
		if ( Input.touchCount > 0 ) {
            dGData.moveRoolSearchFlg = false;
            touchFlg = true;
            touchCount = 0;
			dGData.mouseTouchSwitch = 1;
		} else if (touchFlg) {
			if( touchCount < 10) {
				touchCount++;
			} else {
				touchFlg = false;
			}
        } else {
            dGData.mouseButtonLeft = Input.GetMouseButton (0);
            dGData.mouseButtonRight = Input.GetMouseButton (1);
            // A mouse click returns mouseTouchSwitch from touch (1) to mouse (0).
            if( dGData.mouseTouchSwitch == 1 ) {
                if( dGData.mouseButtonLeft || dGData.mouseButtonRight ) {
                    dGData.mouseTouchSwitch = 0;
                }
            }
        }

        if (!inputSpaceFlg) {
            // Small dead zone: any axis beyond ±0.001 counts as an arrow press.
            dGData.inputKey.inputArrowUp = v > 0.001f;
            dGData.inputKey.inputArrowDown = v < -0.001;
            dGData.inputKey.inputArrowRight = h > 0.001f;
            dGData.inputKey.inputArrowLeft = h < -0.001f;
        } else {
            // The freeze ends when both axes are zero, or when one axis is held at full ±1 with
            // Space released and no action for more than inputSpaceWait; with a 0.02 s step that
            // takes about ten steps.
            if (v == 0.0f && h == 0.0f ) {
                inputSpaceFlg = false;
                inputSpaceTime = 0;
            } else {
                if (v == 1.0f || h == 1.0f || v == -1.0f || h == -1.0f) {
                    if (!dGData.inputKey.inputKeySpace && !dGData.actionFlg) {
                        inputSpaceTime += Time.deltaTime;
                        if (inputSpaceTime > inputSpaceWait) {
                            inputSpaceFlg = false;
                            inputSpaceTime = 0;
                        }
                    } else {
                        inputSpaceTime = 0;
                    }
                }
            }
        }
        // Fire2 acts as turn-only (Alt) and Fire1 as the speed key (Z) in KeyCheck.
        dGData.inputKey.inputKeyAlt = f2;
        dGData.inputKey.inputKeyZ = f1;
    }

    /// <summary>
    /// Appends one of three debug lines to a 25-slot ring buffer and shows all slots joined in the
    /// TextMesh.
    /// </summary>
    void DispLog(int sw) {
        string wk1 = string.Empty;
        string wk2 = string.Empty;

        switch(sw) {
            case 0:
                wk1 = "touchCount="+Input.touchCount+"  actionKey="+dGData.actionKeyFlg+"  actionType="+dGData.actionType+"  actionEndFlg="+dGData.actionEndFlg +logcrlf;
                break;
            case 1:
                wk1 = "KeyCheck() actionKey=True" + logcrlf;
                break;
            case 2:
                wk1 = "MouseCheckProc() actionKey=True" + logcrlf;
                break;
        }
            
        logstr[logcnt] = wk1;
        // Wraps the write index, so the oldest slot is overwritten once 25 lines exist.
        if( ++logcnt >= logstr.Length ) {
            logcnt = 0;
        }

        for( int i = 0; i < logstr.Length; i++ ) {
            wk2 = wk2 + logstr[i];
        }
        tm.text = wk2;
    }

    /// <summary>
    /// Right mouse or Shift opens the map by sending a synthetic left click to the map button, then
    /// blocks input with inputMode 1000 and optFlg.
    /// </summary>
    void CheckRightClick() {
        if (!dGData.actionFlgInput) {
            if (dGData.mouseButtonRight || dGData.inputKey.inputKeyShift) {
                dGData.inputMode = 1000;
                MiniMapButtonOn();
                PointerEventData pED = new PointerEventData (EventSystem.current);
                pED.button = PointerEventData.InputButton.Left;
                ExecuteEvents.Execute<IPointerClickHandler> (dCData.inputDGMNC.mapBtn.gameObject, pED, ExecuteEvents.pointerClickHandler);
                optFlg = true;
            }
        }
    }

    /// <summary>
    /// Digits 1-6 open the status window of party slots 0-5 if that slot holds a character; only
    /// the lowest pressed digit counts, and 0 is ignored.
    /// </summary>
    bool CheckStatusWindow () {
        GameObject ms = null;
        bool result = false;
        if (!dGData.actionFlgInput) {
            if (dGData.inputKey.inputKey1) {
                if( dCData.pp.GetChara (0) != null) {
                    ms = dCData.inputDGMNC.mscvFront0;
                    result = true;
                }
            } else if ( dGData.inputKey.inputKey2) {
                if( dCData.pp.GetChara (1) != null) {
                    ms = dCData.inputDGMNC.mscvFront1;
                    result = true;
                }
            } else if ( dGData.inputKey.inputKey3) {
                if( dCData.pp.GetChara (2) != null) {
                    ms = dCData.inputDGMNC.mscvFront2;
                    result = true;
                }
            } else if ( dGData.inputKey.inputKey4) {
                if( dCData.pp.GetChara (3) != null) {
                    ms = dCData.inputDGMNC.mscvFront3;
                    result = true;
                }
            } else if ( dGData.inputKey.inputKey5) {
                if( dCData.pp.GetChara (4) != null) {
                    ms = dCData.inputDGMNC.mscvFront4;
                    result = true;
                }
            } else if ( dGData.inputKey.inputKey6) {
                if( dCData.pp.GetChara (5) != null) {
                    ms = dCData.inputDGMNC.mscvFront5;
                    result = true;
                }
            }
            if (result) {
                dGData.inputMode = 1000;
                PointerEventData pED = new PointerEventData(EventSystem.current);
                pED.button = PointerEventData.InputButton.Left;
                // Execute returns false when no click handler ran, so input is reopened instead of
                // staying blocked.
                if (ExecuteEvents.Execute<IPointerClickHandler> (ms.gameObject, pED, ExecuteEvents.pointerClickHandler)) {
                    optFlg = true;
                } else {
                    dGData.inputMode = 0;
                    optFlg = false;
                }
            }
        }
        return result;
    }

    void RestoreAfterSave()
    {
        // Unsubscribes itself before reopening input, so it runs once per save screen.
        dCData.inputDGMNC.slc.OnHide -= RestoreAfterSave;
        DungeonInputOn();
    }

    /// <summary>
    /// Precedence is F2 quick load, F1 quick save, then the HotKeys save and load requests; each
    /// clears keys, delays the speed toggle by one second and starts the timer-only wait.
    /// </summary>
    bool CheckQuickSaveLoad () {
        bool result = false;
        if ( dGData.inputKey.inputKeyF2 ) {
            dCData.inputDGMNC.slc.OnQuickLoadCall();
            dGData.inputKey.Clear();
            speedWaitTime = Time.time + 1.0f;
            inputWaitFlg2 = true;
            result = true;
        } else if ( dGData.inputKey.inputKeyF1 ) {
            dGData.quickSaveFlg = true;
            dGData.inputKey.Clear();
            speedWaitTime = Time.time + 1.0f;
            inputWaitFlg2 = true;
            result = true;
        } else if (UIMod.HotKeys.NeedSave()) {
            // Subscribed before the save screen opens so hiding it reopens input via
            // RestoreAfterSave.
            dCData.inputDGMNC.slc.OnHide += RestoreAfterSave;
            DungeonInputOff();
            dCData.inputDGMNC.slc.SnapScreenCall();
            dCData.inputDGMNC.slc.OnSaveShowDn(null);
            dGData.inputKey.Clear();
            speedWaitTime = Time.time + 1.0f;
            inputWaitFlg2 = true;
            result = true;
        } else if (UIMod.HotKeys.NeedLoad()) {
                dCData.inputDGMNC.slc.OnLoadShow(null);
            dGData.inputKey.Clear();
            speedWaitTime = Time.time + 1.0f;
            inputWaitFlg2 = true;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Mode handling before movement input; while inputMode is 0 and waitTime has passed, it clears
    /// optFlg and checks save/load, then status windows, then the map key.
    /// </summary>
    void inputModeCheck () {
        if ( !dGData.moveFlg && !dGData.actionFlgInput ) {
            if (Time.time > waitTime) {
                if (dGData.inputMode == 0) {
                    if (optFlg) {
                        optFlg = false;
                    }
                    if (!CheckQuickSaveLoad()) {
                        if (!CheckStatusWindow()) {
                            CheckRightClick();
                        }
                    }
                } else {
                    if (dGData.inputMode == 1000) {
                        // Blocked mode: discard keys each call and keep optFlg set.
                        dGData.inputKey.Clear();
                        optFlg = true;
                    }
                }
            }
        } else {
            // Reached while moveFlg or actionFlgInput is set, which turns the map button off.
            if (!dGData.moveFlg && !dGData.moveFlg2 && !dGData.actionFlgInput && !dGData.autoMoveFlg ) {               
                MiniMapButtonOn();
                CheckRightClick();
            } else {
                MiniMapButtonOff();
            }
        }
    }

    void MiniMapButtonOn() {
        dCData.inputDGMNC.MiniMapButtonOn();
    }

    void MiniMapButtonOff() {
        dCData.inputDGMNC.MiniMapButtonOff();
    }

    bool KeyCheck ()
    {
        if (dGData.inputMode == 0) {
            // HotKeys may rewrite inputKey before it is read, including rotating the movement
            // keys.
            HotKeys.UpdateInput(dGData.inputKey);
            HotKeys.RotateMovementKeys(dGData.inputKey);

            pPositionXZ.NTXZSet (dGData.nowPosition.xz);
			listCount1 = pPositionXZ.XZ2No ();

            wkPositionXZ.Unity2XZSet (myTransform.position);

            dGData.inputKeySpeedUp = dGData.inputKey.inputKeyZ ? true : false;

            if ( !dGData.moveStopFlg ) {
                // -2 means no arrow, -1 an arrow whose step is blocked, 0-3 a step; inputKeyDir
                // asks for a turn only when the arrow differs from playerDir.
                dGData.inputKeyMove = -2;
                dGData.inputKeyDir = -1;
                // Space requests an action unless a second move is in progress; arrows are ignored
                // that step.
                if (dGData.inputKey.inputKeySpace && !dGData.moveFlg2) {
                    dGData.actionKeyFlg = true;
                } else {
                    // Arrows are checked Up, Right, Down, Left, so diagonals resolve to the first
                    // match.
                    if (dGData.inputKey.inputArrowUp) {
                        if (dGData.playerDir != 0) {
                            dGData.inputKeyDir = 0;
                        }
                        if (!dGData.inputKey.inputKeyAlt) {
                            dGData.inputKeyMove = -1;
                            listCount2 = wkPositionXZ.XZ2No();
                            // listCount2 is taken before AddZ moves wkPositionXZ, so the direction
                            // bit and cost are read on the current tile and the lock on the target
                            // tile; a step also cancels the turn request.
                            if ((dGData.mapData[listCount2].directBit & 0x01) != 0x00
                                && wkPositionXZ.AddZ(1)
                                && dGData.mapData[listCount2].cost > 0
                                && dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
                                dGData.inputKeyMove = 0;
                                dGData.inputKeyDir = -1;
                            }
                        }
                    } else {
                        if (dGData.inputKey.inputArrowRight) {
                            if (dGData.playerDir != 1) {
                                dGData.inputKeyDir = 1;
                            }
                            if (!dGData.inputKey.inputKeyAlt) {
                                dGData.inputKeyMove = -1;
								listCount2 = wkPositionXZ.XZ2No();
                                // Same test as Up with bit 0x02 and one step along +X.
                                if ((dGData.mapData[listCount2].directBit & 0x02) != 0x00
                                        && wkPositionXZ.AddX(1)
										&& dGData.mapData[listCount2].cost > 0
										&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
                                    dGData.inputKeyMove = 1;
                                    dGData.inputKeyDir = -1;
                                }
                            }
                        } else {
                            if (dGData.inputKey.inputArrowDown) {
                                if (dGData.playerDir != 2) {
                                    dGData.inputKeyDir = 2;
                                }
                                if (!dGData.inputKey.inputKeyAlt) {
                                    dGData.inputKeyMove = -1;
									listCount2 = wkPositionXZ.XZ2No();
                                    // Same test with bit 0x04 and one step along -Z.
                                    if ((dGData.mapData[listCount2].directBit & 0x04) != 0x00
                                            && wkPositionXZ.SubZ(1)
                                            && dGData.mapData[listCount2].cost > 0
											&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
                                        dGData.inputKeyMove = 2;
                                        dGData.inputKeyDir = -1;
                                    }
                                }
                            } else {
                                if (dGData.inputKey.inputArrowLeft) {
                                    if (dGData.playerDir != 3) {
                                        dGData.inputKeyDir = 3;
                                    }
                                    if (!dGData.inputKey.inputKeyAlt) {
                                        dGData.inputKeyMove = -1;
										listCount2 = wkPositionXZ.XZ2No();
                                        // Same test with bit 0x08 and one step along -X.
                                        if ((dGData.mapData[listCount2].directBit & 0x08) != 0x00
                                                && wkPositionXZ.SubX(1)
                                                && dGData.mapData[listCount2].cost > 0
												&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
                                            dGData.inputKeyMove = 3;
                                            dGData.inputKeyDir = -1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } else {
                // While moveStopFlg is set, movement stays stopped until every arrow and the left
                // button are released; inputKeyMove and inputKeyDir are not reset in this branch.
                if(dGData.inputKey.inputArrowUp || dGData.inputKey.inputArrowRight || dGData.inputKey.inputArrowDown || dGData.inputKey.inputArrowLeft || dGData.mouseButtonLeft ) {
                } else {
                    dGData.moveStopFlg = false;
                }
            }
            // A step or turn marks keyboard input (type 1); otherwise arrow flags are cleared so
            // pointer checks run.
            if (dGData.inputKeyMove > -1 || dGData.inputKeyDir > -1) {
                dGData.inputType = 1;
                ret = true;
            } else {
                dGData.inputType = 0;
                dGData.inputKey.inputArrowRight = false;
                dGData.inputKey.inputArrowLeft = false;
                dGData.inputKey.inputArrowUp = false;
                dGData.inputKey.inputArrowDown = false;
                ret = false;
            }
        }
        return ret;
    }

	void TouchCheck() {
		// mPosition comes from touchInfo as last read by TouchCheckProc or GetTouchDir.
		if (dGData.inputMode == 0 && !KeyDirCheck ()) {
			mPosition = new Vector3 (touchInfo.position.x, touchInfo.position.y);
			TouchCheckProc ();
		} else {
			dGData.mouseMove = nextDirection = -1;
			dGData.mouseArrowArea = -1;
			mlCount = 0;
			touchFlg = false;
			touchSwitch = 0;
		}
	}

	void TouchCheckProc() {
		
		// Single-finger equivalent of KeyCheck: first touch only, and GetTouchDir picks the
		// direction instead of arrows.
		if (dGData.inputMode == 0 && !dGData.moveStopFlg && Input.touchCount > 0) {
			dGData.inputKeyMove = -2;
			dGData.inputKeyDir = -1;
			touchInfo = Input.GetTouch (0);
			wkPositionXZ.Unity2XZSet (myTransform.position);
			dGData.inputKeyMove = -1;
			listCount2 = wkPositionXZ.XZ2No ();
			switch (GetTouchDir ()) {
			case 0:
				if ((dGData.mapData[listCount2].directBit & 0x01) != 0x00
					&& wkPositionXZ.AddZ(1)
					&& dGData.mapData[listCount2].cost > 0
					&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
					dGData.inputKeyMove = 0;
					dGData.inputKeyDir = -1;
				}
				break;
			case 1:
				if ((dGData.mapData[listCount2].directBit & 0x02) != 0x00
					&& wkPositionXZ.AddX(1)
					&& dGData.mapData[listCount2].cost > 0
					&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
					dGData.inputKeyMove = 1;
					dGData.inputKeyDir = -1;
				}
				break;
			case 2:
				if ((dGData.mapData[listCount2].directBit & 0x04) != 0x00
					&& wkPositionXZ.SubZ(1)
					&& dGData.mapData[listCount2].cost > 0
					&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
					dGData.inputKeyMove = 2;
					dGData.inputKeyDir = -1;
				}
				break;
			case 3:
				if ((dGData.mapData[listCount2].directBit & 0x08) != 0x00
					&& wkPositionXZ.SubX(1)
					&& dGData.mapData[listCount2].cost > 0
					&& dGData.mapData[wkPositionXZ.XZ2No()].LockSwitchCheck ()) {
					dGData.inputKeyMove = 3;
					dGData.inputKeyDir = -1;
				}
				break;
			// The centre rectangle requests an action unless a second move is running.
			case 10:
                if ( !dGData.moveFlg2 ) {
				    dGData.actionKeyFlg = true;
				}
				break;
			}
			// Unlike KeyCheck, only a step sets inputType 1; touch never asks for a turn alone.
			if (dGData.inputKeyMove > -1) {
				dGData.inputType = 1;
				ret = true;
			} else {
				dGData.inputType = 0;
				dGData.inputKey.inputArrowRight = false;
				dGData.inputKey.inputArrowLeft = false;
				dGData.inputKey.inputArrowUp = false;
				dGData.inputKey.inputArrowDown = false;
				ret = false;
			}
		}
	}

	/// <summary>
	/// Returns 10 inside actArea, otherwise the quadrant around centerPoint: upper-right 0,
	/// lower-right 1, lower-left 2, upper-left 3; e.g. (700,450) gives 10, (800,500) gives 0 and
	/// (800,300) gives 1; -1 when CheckArea fails.
	/// </summary>
	int GetTouchDir() {
		int result = -1;

		touchInfo = Input.GetTouch (0);
		if (CheckArea (touchInfo.position.x, touchInfo.position.y)) {
			if (touchInfo.position.x >= actArea [0].x && touchInfo.position.x <= actArea [1].x
				&& touchInfo.position.y >= actArea [0].y && touchInfo.position.y <= actArea [1].y) {
				result = 10;
			} else if (touchInfo.position.x >= centerPoint.x && touchInfo.position.y >= centerPoint.y) {
				result =  0;
			} else if (touchInfo.position.x >= centerPoint.x && touchInfo.position.y <  centerPoint.y) {
				result =  1;
			} else if (touchInfo.position.x <  centerPoint.x && touchInfo.position.y <  centerPoint.y) {
				result =  2;
			} else {
				result =  3;
			}
		}
		return result;
	}

	/// <summary>
	/// Tests mPosition, not its arguments: true inside ms (start inclusive, end exclusive) but
	/// outside the Out rectangle.
	/// </summary>
	bool CheckArea(float posX, float posY) {
        bool result = false;
        if (msStart.x <= mPosition.x && msStart.y <= mPosition.y && msEnd.x > mPosition.x && msEnd.y > mPosition.y ) {
            if ( OutStart.x <= mPosition.x && OutStart.y <= mPosition.y && OutEnd.x > mPosition.x && OutEnd.y > mPosition.y ) {
            } else {
                result = true;
            }
        }
        return result;
    }

	void MouseCheck() {
		// Same gating as TouchCheck, with the mouse position.
		if (dGData.inputMode == 0 && !KeyDirCheck ()) {
			mPosition = Input.mousePosition;
			MouseCheckProc ();
		} else {
			dGData.mouseMove = nextDirection = -1;
			dGData.mouseArrowArea = -1;
			mlCount = 0;
		}
	}

	void MouseCheckProc() {
		// Player screen point anchors the four arrow squares and the steering angle.
		pPosition = mCamera.WorldToScreenPoint (myTransform.position);
		pPositionXZ.Unity2XZSet (myTransform.position);
		if (CheckArea (mPosition.x, mPosition.y)) {
			listCount1 = pPositionXZ.XZ2No ();
			nextDirection = -1;
			// Counts held steps; releasing or holding the action key resets the count and
			// mouseMove.
			if (!dGData.actionKeyFlg && dGData.mouseButtonLeft) {
				mlCount++;
			} else {
				mlCount = 0;
				dGData.mouseMove = -1;
			}
			if (mlCount < pressCount) {
				// Four squares of side directionArea touch the player's screen point: upper-right
				// 0, lower-right 1, lower-left 2, upper-left 3.
				if ( pPosition.x <= mPosition.x && pPosition.x + dGData.directionArea >= mPosition.x && pPosition.y <= mPosition.y && pPosition.y + dGData.directionArea >= mPosition.y ) {
					dGData.mouseArrowArea = nextDirection = 0;
				} else {
					if ( pPosition.x <= mPosition.x && pPosition.x + dGData.directionArea >= mPosition.x && pPosition.y >= mPosition.y && pPosition.y - dGData.directionArea <= mPosition.y ) {
						dGData.mouseArrowArea = nextDirection = 1;
					} else {
						if ( pPosition.x >= mPosition.x && pPosition.x - dGData.directionArea <= mPosition.x && pPosition.y >= mPosition.y && pPosition.y - dGData.directionArea <= mPosition.y ) {
							dGData.mouseArrowArea = nextDirection = 2;
						} else {
							if ( pPosition.x >= mPosition.x && pPosition.x - dGData.directionArea <= mPosition.x && pPosition.y <= mPosition.y && pPosition.y + dGData.directionArea >= mPosition.y ) {
								dGData.mouseArrowArea = nextDirection = 3;
							} else {
								// Outside the squares and while standing still, the pointer picks
								// a tile by raycast.
								if ( !dGData.moveFlg ) {
									ray = mCamera.ScreenPointToRay (mPosition);
									if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {
										dGData.moveLayer = hit.collider.gameObject.layer == layerFloor;
										mPositionXZ.Point2XZSet (hit.point);
										listCount2 = mPositionXZ.XZ2No ();
										// The tile must have positive cost and be unlocked;
										// XZDirCheck then relates it to the player's tile using
										// that tile's direction bits.
										if (dGData.mapData [listCount2].cost > 0 && dGData.mapData[listCount2].LockSwitchCheck ()) {
											switch (mPositionXZ.XZDirCheck (pPositionXZ, dGData.mapData [listCount1].directBit)) {
											// A result 0-3 highlights the direction (10 +
											// direction) and sets mouseMove only while clicking.
											case 0:
												if ( dGData.mouseButtonLeft ){
													dGData.mouseMove = nextDirection = 0;
												}
												dGData.mouseArrowArea = 10;
												break;
											case 1:
												if ( dGData.mouseButtonLeft ){
													dGData.mouseMove = nextDirection = 1;
												}
												dGData.mouseArrowArea = 11;
												break;
											case 2:
												if ( dGData.mouseButtonLeft ){
													dGData.mouseMove = nextDirection = 2;
												}
												dGData.mouseArrowArea = 12;
												break;
											case 3:
												if ( dGData.mouseButtonLeft ){
													dGData.mouseMove = nextDirection = 3;
												}
												dGData.mouseArrowArea = 13;
												break;
											// -1 selects a distant tile: hovering updates the
											// selection, and the release sets mouseMove 10 for a
											// route move (inputType 3 below).
											case -1:
												if( !dGData.mouseButtonLeft ) {
													if( !sPositionXZ.CompXZ(mPositionXZ,3)) {
														sPositionXZ.NTXZSet(mPositionXZ);
														dGData.selectPositionXZ.NTXZSet(mPositionXZ);
													}
													dGData.mouseMove = 10;
												}
												dGData.mouseArrowArea = -1;
												dGData.mousePointFlg = true;
												break;
											default:
												dGData.mouseArrowArea = -1;
												break;
											}
										} else {
											dGData.mouseArrowArea = -1;
										}
									} else {
										dGData.mouseArrowArea = -1;
									}
								} else {
                                    // While moving, the selection is reset so hovering does not
                                    // change it.
                                    sPositionXZ.XZSet(-1,-1);
                                    dGData.selectPositionXZ.XZSet(-1,-1);
                                }
							}
						}
					}
				}
				// Clicking inside an arrow square requests an action unless a second move is in
				// progress.
				if (dGData.mouseArrowArea >= 0 && dGData.mouseArrowArea <= 3) {
					if (dGData.mouseButtonLeft && !dGData.moveFlg2) {
						dGData.actionKeyFlg = true;
					} else {
						dGData.actionKeyFlg = false;
					}
				} else {
					dGData.actionKeyFlg = false;
				}

			} else {
				// Held long enough: the angle is Atan2 of player minus pointer in degrees, e.g.
				// pointer straight above gives Atan2(0, -d) = 180 and pointer straight right gives
				// -90.
				mAngle.AngleSet (Mathf.Atan2 (pPosition.x - mPosition.x, pPosition.y - mPosition.y) * Mathf.Rad2Deg);
				wkPositionXZ.NTXZSet (pPositionXZ);
				switch (mAngle.AngleDirCheck (dGData.mapData [listCount1].directBit)) {
				case 0:
					// When AddZ returns false, mouseMove and mouseArrowArea keep their previous
					// values.
					if (wkPositionXZ.AddZ (1)) {
						if (dGData.mapData [wkPositionXZ.XZ2No ()].LockSwitchCheck ()) {
							dGData.mouseMove = nextDirection = 0;
							dGData.mouseArrowArea = 10;
						} else {
							dGData.mouseMove = nextDirection = -1;
							dGData.mouseArrowArea = -1;
						}
					}
					break;
				case 1:
					if (wkPositionXZ.AddX (1)) {
						if (dGData.mapData [wkPositionXZ.XZ2No ()].LockSwitchCheck ()) {
							dGData.mouseMove = nextDirection = 1;
							dGData.mouseArrowArea = 11;
						} else {
							dGData.mouseMove = nextDirection = -1;
							dGData.mouseArrowArea = -1;
						}
					}
					break;
				case 2:
					if (wkPositionXZ.SubZ (1)) {
						if (dGData.mapData [wkPositionXZ.XZ2No ()].LockSwitchCheck ()) {
							dGData.mouseMove = nextDirection = 2;
							dGData.mouseArrowArea = 12;
						} else {
							dGData.mouseMove = nextDirection = -1;
							dGData.mouseArrowArea = -1;
						}
					}
					break;
				case 3:
					if (wkPositionXZ.SubX (1)) {
						if (dGData.mapData [wkPositionXZ.XZ2No ()].LockSwitchCheck ()) {
							dGData.mouseMove = nextDirection = 3;
							dGData.mouseArrowArea = 13;
						} else {
							dGData.mouseMove = nextDirection = -1;
							dGData.mouseArrowArea = -1;
						}
					}
					break;
				default:
					dGData.mouseArrowArea = -1;
					break;
				}
				// Holds the count at or above pressCount so the angle branch continues until the
				// button is released.
				mlCount = pressCount;
			}	
			// mouseDirFlg is raised only when the direction changes; a direction is mouse input
			// type 2, a route request type 3.
			if (nextDirection != -1) {
				if (nextDirection != dGData.mouseDir) {
					dGData.mouseDir = nextDirection;
					dGData.mouseDirFlg = true;
				}
				dGData.inputType = 2;
			} else {
				dGData.mouseDir = nextDirection;
				dGData.mouseDirFlg = false;
				if (dGData.mouseMove == 10) {
					dGData.inputType = 3;
				} else {
					dGData.inputType = 0;
				}
			}
		} else {
			// Pointer outside the active area clears the direction and highlight; mlCount is left
			// as it is.
			dGData.mouseMove = nextDirection = -1;
			dGData.mouseArrowArea = -1;
		}
	}

    /// <summary>
    /// Screen-pixel corners of the touch action rectangle used by GetTouchDir.
    /// </summary>
    List<Vector2> actArea = new List<Vector2>(){
        new Vector2(546,312),
        new Vector2(734,492),
    };

    /// <summary>
    /// Quadrant split point for touch directions, in screen pixels.
    /// </summary>
    Vector2 centerPoint = new Vector2(640,402);

    public GameObject debugLog;
    /// <summary>
    /// 25 log slots; DispLog overwrites them in ring order.
    /// </summary>
    string[] logstr = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                   string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                   string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                   string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                                   string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
    string logcrlf = "\n";
    int logcnt;

    bool wkml;
    bool wkmr;
    bool wktl;
    bool wktr;

    /// <summary>
    /// touchFlg keeps touch mode for ten calls after the last touch, counted by touchCount.
    /// </summary>
    bool touchFlg;
    Touch touchInfo;
    int touchCount;
    int touchSwitch;
    TextMesh tm;

    /// <summary>
    /// Copied from DGData in Start; CheckArea accepts points inside ms but not inside Out.
    /// </summary>
    Vector3 msStart;
    Vector3 msEnd;

    Vector3 OutStart;
    Vector3 OutEnd;

    bool qSaveLoadFlg = false;
}
