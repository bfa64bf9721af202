/*
 * Handles per-frame party status for the player, starting after ActionInit fetches the dungeon
 * data, party and renderer. Update steps procNo through a cycle: 0 waits for a new turn about to
 * reach a tenth move, 1 applies turn recovery to one character per frame, and 2 waits for the move
 * count to advance, flashing green if anyone healed. SubHP and RecoveryAll handle party slots one
 * per frame in coroutines that share the cnt and cntEnd counters, and Update stops each coroutine
 * once cnt reaches cntEnd. CallColor blinks the player body's material and reports completion
 * through endDispFlg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ParamControl : MonoBehaviour
{

    public GameObject dc;
    private DCData dCData;
    private GameObject dg;
    private DGData dGData;
    public GameObject inputDGMNC;
    private InputDGMNControl iDGMNC;
    public GameObject playerBody;
    private Renderer r;
    //////////////////////////////////////////////
    private int cnt;
    private int cntEnd;
    public int procNo;
    public NTTurnCount turn;
    public int moveCount;
    public List<CharaDataSet> cdl;
    private List<int> turnDamage = new List<int>();
    private List<int> turnHPMP = new List<int> { 0, 0 };
    private int no;
    private int checkHeal;
    private bool turnHPMPFlg;
    private bool initFlg = true;
    //
    private int typ;
    private int mod;
    private int pnt;
    private PlayerPartyDataSet pp;
    private IEnumerator tbcol;
    private IEnumerator racol;
    private IEnumerator sbcol;
    private IEnumerator clcol;
    private bool recFlg;
    private int subSwitch;
    private bool recoverySPFlg;
    public float changeTime = 0.1f;
    public float dispTime = 0.5f;
    public float endTime;
    public bool endDispFlg;


    //初期化処理
    public void ActionInit()
    {
        // ActionInit must run before Update does any work, since initFlg stays true until its last
        // line. The cached turn and moveCount become the baseline for CheckTurn and CheckTurnEnd.
        dCData = dc.GetComponent<DCData>();
        dGData = dCData.dGData;
        iDGMNC = inputDGMNC.GetComponent<InputDGMNControl>();
        r = playerBody.GetComponent<Renderer>();
        turn = new NTTurnCount(dGData.turnCount);
        moveCount = dGData.moveCount;
        pp = dCData.pp;
        cdl = pp.GetAllChara();
        r.material.SetColor("_Color", new Color(0.8f, 0.8f, 0.8f));
        CalcTurnHPMP();
        initFlg = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (initFlg || dGData.initFlg) return;

        switch (procNo){
            case 0:
                CheckTurn();
                break;
            case 1:
                // Handles one character per frame and skips dead ones. checkHeal keeps every bit
                // that any TurnRecovery call returned, and CheckTurnEnd flashes only when the
                // result is exactly 1.
                if (no < cdl.Count){
                    if (!(cdl[no].Death))
                    {
                        checkHeal = checkHeal | cdl[no].TurnRecovery(turnHPMP);
                    }
                    no++;
                }else{
                    procNo = 2;
                }
                break;
            case 2:
                CheckTurnEnd();
                break;

        }


        // cnt == cntEnd marks the end of a SubHP or RecoveryAll run. Clearing subSwitch or recFlg
        // here is what lets the next call start.
        if (subSwitch == 1 && cnt == cntEnd)
        {
            if (sbcol != null)
            {
                StopCoroutine(sbcol);
                sbcol = null;
            }
            subSwitch = 0;
        }
        
        if (recFlg && cnt == cntEnd)
        {
            if (racol != null)
            {
                StopCoroutine(racol);
                racol = null;
            }
            recFlg = false;
        }


        // TENMETU raises endDispFlg when it finishes, so the finished coroutine's handle is
        // dropped on the next frame.
        if (endDispFlg)
        {
            if (clcol != null)
            {
                StopCoroutine(clcol);
                clcol = null;
            }
            endDispFlg = false;
        }


    }

    void DispPlayerEffect(int sw)
    {
        iDGMNC.memberRefresh = true;
    }

    private void CalcTurnHPMP()
    {
        // Uses integer division on the guild's cleric count. Three clerics give HP (9+5)/2 = 7 and
        // MP (3+3)/2 = 3; no clerics give 0 for both.
        turnHPMP[0] = dCData.uds.GuildData.clerics > 0 ? (dCData.uds.GuildData.clerics*3 + 5) / 2 : 0;
        turnHPMP[1] = dCData.uds.GuildData.clerics > 0 ? (dCData.uds.GuildData.clerics + 3) / 2 : 0;
    }

    private void CheckTurnHPMP()
    {
        if (dGData.moveCount % 10 == 0)
        {
            no = 0;
            turnHPMPFlg = true;
        }
    }

    private void CheckTurnEnd()
    {
        // Waits until the dungeon's move count passes the cached one before returning to procNo 0,
        // so one recovery pass runs per qualifying turn.
        if (moveCount < dGData.moveCount)
        {
            moveCount = dGData.moveCount;
            if (checkHeal == 1)
            {
                CallColor(1);
                iDGMNC.memberRefresh = true;
            }
            procNo = 0;
        }
        else if(moveCount > dGData.moveCount + 10)
        {
            moveCount = dGData.moveCount + 10;
        }
    }

    private void CheckTurn()
    {
        // Fires on a turn change when not rotating, with moveFlg2 set and the next move completing
        // a multiple of ten, such as at moveCount 19. Recording the turn keeps it from firing
        // again until turnCount changes.
        if (!turn.Comp(dGData.turnCount) && !dGData.rotateFlg && dGData.moveFlg2 && (dGData.moveCount + 1) % 10 == 0)
        {
            checkHeal = 0;
            no = 0;
            procNo = 1;
            turn.Set(dGData.turnCount);
        }
    }

    public void SubHP(int tp, int md, int pt)
    {

        // typ, mod and pnt are stored even while a run is active. A call during a run therefore
        // changes pnt for members not yet processed, while mod keeps the value read when the run
        // started.
        typ = tp;
        mod = md;
        pnt = pt;
        if (subSwitch == 0)
        {
            cnt = 0;
            cntEnd = (typ == 1 ? 1 : 6);
            subSwitch = 1;
            if (sbcol != null)
            {
                StopCoroutine(sbcol);
                sbcol = null;
            }
            sbcol = ColDamage();
            StartCoroutine(sbcol);
        }
    }

    public void RecoveryAll(bool recSP)
    {
        if (!recFlg)
        {
            cnt = 0;
            // Covers one slot per party member. RecoveryAll is ignored until the previous run has
            // reached its end.
            cntEnd = pp.member.Count;
            recoverySPFlg = recSP;
            recFlg = true;
            if (racol != null)
            {
                StopCoroutine(racol);
                racol = null;
            }
            racol = ColRecoveryAll();
            StartCoroutine(racol);
        }
    }

    private IEnumerator ColDamage()
    {
        float mitigation = 0f;

        // mod 1 subtracts pnt as a flat amount from each living character. Any other mod uses a
        // share of maximum HP, reduced according to the thief count.
        if (mod == 1){
            //全員に固定ダメージ
            while (cnt < cntEnd)
            {
                CharaDataSet chara;
                if ((chara = pp.GetChara(cnt)) != null)
                {
                    if (!(chara.Death))
                    {
                        chara.status.hp.Sub1(pnt);
                    }
                }
                cnt++;
                iDGMNC.memberRefresh = true;

                yield return 0;
            }
        }
        else
        {
            // Gives the percentage of damage taken: no thieves gives 100, 3 thieves give 100 − 49
            // = 51, and from 9 thieves on (7×9+28 = 91 > 90) it stays at 10.
            int subDamagePer = dCData.uds.GuildData.thiefs > 0 ? (dCData.uds.GuildData.thiefs * 7 + 28) <= 90 ? 100 - (dCData.uds.GuildData.thiefs * 7 + 28) : 10 : 100;

            //全員に最大HP割合ダメージ
            while (cnt < cntEnd)
            {
                CharaDataSet chara;
                if ((chara = pp.GetChara(cnt)) != null)
                {
                    if (!(chara.Death))
                    {
                        mitigation = (float)(chara.status.hp.GetPerMax(pnt) * subDamagePer / 100f);
                        chara.status.hp.Sub1((int)mitigation);
                    }
                }
                cnt++;
                iDGMNC.memberRefresh = true;

                yield return 0;
            }
        }
    }

    private IEnumerator ColRecoveryAll()
    {
        while (cnt < cntEnd)
        {
            CharaDataSet chara;
            if ((chara = pp.GetChara(cnt)) != null)
            {
                chara.Recovery(recoverySPFlg);
            }
            cnt++;
            iDGMNC.memberRefresh = true;

            yield return 0;
        }
    }

    public void CallColor(int n)
    {
        if (clcol != null)
        {
            StopCoroutine(clcol);
            clcol  = null;
        }
        endTime = Time.time + dispTime;
        clcol = TENMETU(n);
        StartCoroutine(clcol);
    }

    private IEnumerator TENMETU(int rgb)
    {
        // Each loop shows the colour for changeTime, then grey for changeTime; with the defaults
        // 0.1 and 0.5 that is about three blinks. An rgb outside 0–5 sets no colour, so the body
        // stays grey.
        while(endTime > Time.time)
        {
            switch (rgb)
            {
                case 0:
                    r.material.SetColor("_Color", new Color(1f, 0f, 0f));
                    break;

                case 1:
                    r.material.SetColor("_Color", new Color(0f, 1f, 0f));
                    break;

                case 2:
                    r.material.SetColor("_Color", new Color(1f, 1f, 0f));
                    break;

                case 3:
                    r.material.SetColor("_Color", new Color(0f, 0f, 1f));
                    break;

                case 4:
                    r.material.SetColor("_Color", new Color(1f, 0f, 1f));
                    break;

                case 5:
                    r.material.SetColor("_Color", new Color(0f, 1f, 1f));
                    break;

            }
            yield return new WaitForSeconds(changeTime);
            r.material.SetColor("_Color", new Color(0.8f, 0.8f, 0.8f));
            yield return new WaitForSeconds(changeTime);
        }
        r.material.SetColor("_Color", new Color(0.8f, 0.8f, 0.8f));
        endDispFlg = true;
        yield return 0;
    }


}
