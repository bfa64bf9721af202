/*
 * Queues screen-filter effects and plays them one at a time by setting the alpha of a black
 * "_TintColor" on this object's material. The effects are fade in, fade out and a blink that ends
 * dark. StartFIFO appends a mode and a duration to two parallel lists. Update first waits for a
 * coroutine to find DCData's DGData. After that, whenever it is idle it pulls the next request
 * through SetCur, then runs the matching Proc method each frame until it clears procFlg.
 * DGData.fifoFlg is the shared "screen is dark" flag: fade out and blink run only while it is
 * false and set it at the end, and fade in runs only while it is true and clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffPanel : MonoBehaviour {

    /// <summary>
    /// Must carry a DCData component; Start reads it and Update polls its RestartFlg2.
    /// </summary>
    public GameObject dCD;
    /// <summary>
    /// Stays true until the DGData wait finishes; while it is true, Update returns before any
    /// effect handling.
    /// </summary>
    private bool initFlg = true;
    DCData dCData;
    private GameObject dGD;
    private DGData dGData;
    private MeshRenderer mr;
    Color col1; //baseColor
    /// <summary>
    /// Parallel queues: the same index in fifoSwitch and fifoWait forms one request. The mode codes
    /// are 1 fade in, 2 fade out and 3 blink, and the paired value is the effect duration or blink
    /// interval in seconds.
    /// </summary>
    public List<int> fifoSwitch = new List<int>();
    public List<float> fifoWait = new List<float>();
    float tm = 0; 
    /// <summary>
    /// Mode of the last effect that actually ran. Its starting value of 2 is compared in SetCur
    /// against the next queued mode.
    /// </summary>
    public int fifoFlg = 2;
    public int blinkCount = 3;
    public bool procFlg = false;
    /// <summary>
    /// Blink phase, true while the screen is dark in the current interval; boCount counts the dark
    /// phases shown so far.
    /// </summary>
    bool boOnOffFlg = false;
    int boCount = 0;

    public int fifoSwitchCur = 0;
    public float fifoWaitCur = 1;

    bool checkEndFlg;

    /// <summary>
    /// Handle of the DGData wait, kept so a restart can stop the previous one before starting a new
    /// one.
    /// </summary>
    System.Collections.IEnumerator cor;

	// Use this for initialization
	void Start () {
        initFlg = true;
        checkEndFlg = false;
        dCData = dCD.GetComponent<DCData>();
        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }
        cor = CheckDGDataObj();
        StartCoroutine(cor);
	}

    /// <summary>
    /// Yields one frame at a time until DCData.dGData is assigned, then caches it and the renderer
    /// and raises checkEndFlg so Update can leave its init phase.
    /// </summary>
    IEnumerator CheckDGDataObj() {
        while (dCData.dGData == null)
            yield return 0;
        
        dGData = dCData.dGData;
        mr = GetComponent<MeshRenderer>();
        mr.material.EnableKeyword("_TintColor");
        checkEndFlg = true;
        yield return 0;
    }
	
    void Update(){
        if (initFlg)
        {
            if(checkEndFlg)
            {
                checkEndFlg = false;
                if (cor != null)
                {
                    StopCoroutine(cor);
                    cor = null;
                }
                initFlg = false;
            }
            return;
        }

        // A restart reruns Start, which sets initFlg again and waits anew for DGData.
        if (dCData.RestartFlg2)
        {
            Start();
            return;
        }

        if (!procFlg)
        {
            // A new entry restarts the timer and blink state, so every effect begins from zero.
            if (SetCur())
            {
                tm = 0;
                boOnOffFlg = false;
                boCount = 0;
            }
            return;
        }

        switch (fifoSwitchCur)
        {
            case 1:
                ProcFI();
                break;
            case 2:
                ProcFO();
                break;
            case 3:
                ProcBO();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pops the head of both queues and returns true, leaving procFlg set so Update dispatches on
    /// fifoSwitchCur. An empty queue clears dGData.fifoProcFlg and returns false.
    /// </summary>
    bool SetCur() {
        bool ret = false;
        if (fifoSwitch.Count > 0)
        {
            procFlg = true;
            // When the head repeats the last mode run and a mode is already current, the entry is
            // dropped without replacing the current mode or its wait. For example, after a fade
            // out (fifoFlg 2) another queued 2 reruns ProcFO, which finds the screen already dark
            // and stops at once.
            if (fifoSwitch[0] != fifoFlg || fifoSwitchCur == 0)
            {
                dGData.fifoProcFlg = true;
                fifoSwitchCur = fifoSwitch[0];
                fifoWaitCur = fifoWait[0];
            }
            fifoSwitch.RemoveAt(0);
            fifoWait.RemoveAt(0);
            ret = true;
        }
        else
        {
            dGData.fifoProcFlg = false;
        }

        return ret;
    }

    // FIFO処理の待ち行列に追加する
    public void StartFIFO(int sw, float wt) {
        fifoSwitch.Add(sw);
        fifoWait.Add(wt);
    }

    /// <summary>
    /// blinkCount is a single shared field, so this also changes the count for any blink already
    /// queued.
    /// </summary>
    public void StartFIFO(int sw, float wt, int blinkcount)
    {
        fifoSwitch.Add(sw);
        fifoWait.Add(wt);
        blinkCount = blinkcount;
    }


    // 以下の関数は フィルター効果用のFIFO処理

	// フェードイン　徐々に画面を明るくする
    void ProcFI() {
        if (dGData.fifoFlg)
        {
            fifoFlg = 1;
            tm += Time.deltaTime;
            // Alpha falls linearly from 1 to 0; with fifoWaitCur 2 and tm 0.5 it is Lerp(1,0,0.25)
            // = 0.75.
            Color col = new Color(0, 0, 0, Mathf.Lerp(1, 0, tm / fifoWaitCur));
            mr.material.SetColor("_TintColor", col);
            if (tm >= fifoWaitCur)
            {
                procFlg = false;
                dGData.fifoFlg = false;
                // Input is unlocked only once the fade in has fully finished.
                dCData.inputDGMNC.StatusLockOff();
            }
        }
        else
            procFlg = false;
    }

	// フェードアウト　徐々に画面を暗くする
    void ProcFO() {
        if (!dGData.fifoFlg)
        {
            fifoFlg = 2;
            tm += Time.deltaTime;
            Color col = new Color(0, 0, 0, Mathf.Lerp(0, 1, tm / fifoWaitCur));
            mr.material.SetColor("_TintColor", col);
            if (tm >= fifoWaitCur)
            {
                procFlg = false;
                dGData.fifoFlg = true;
            }
        }
        else
            procFlg = false;
    }

	// 点滅処理　blinkCount回点滅した後に暗転する
    void ProcBO() {
        if (!dGData.fifoFlg)
        {
            fifoFlg = 3;
            tm += Time.deltaTime;
            // Every interval of fifoWaitCur seconds the tint toggles between opaque and clear.
            // With blinkCount 3 it goes dark at w, clears at 2w, darkens at 3w, clears at 4w and
            // ends dark at 5w.
            if (tm > fifoWaitCur)
            {
                if (!boOnOffFlg)
                {
                    boOnOffFlg = true;
                    boCount++;
                    if (boCount >= blinkCount)
                    {
                        Color col = new Color(0, 0, 0, 1);
                        mr.material.SetColor("_TintColor", col);
                        procFlg = false;
                        dGData.fifoFlg = true;
                    }
                    else
                    {
                        Color col = new Color(0, 0, 0, 1);
                        mr.material.SetColor("_TintColor", col);
                    }
                }
                else
                {
                    Color col = new Color(0, 0, 0, 0);
                    mr.material.SetColor("_TintColor", col);
                    boOnOffFlg = false;
                }
                tm = 0;
            }
        }
        else
            procFlg = false;
    }
}
