/*
 * Shows DGData's current move route as marks that are instantiated when the route is drawn and
 * destroyed when cleared. Update does its work only when fifoProcFlg is false, mouseTouchSwitch is
 * 0 and moveRoolSearchFlg is set. In every other case it destroys all marks. During auto-move it
 * removes marks from the front of the list as turns pass. Otherwise it clears the route when its
 * state is invalid and rebuilds it when moveRootMarkFlg asks for a rebuild. All coordination goes
 * through flags on the shared DGData component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MVMarkOnOff2 : MonoBehaviour
{
    public GameObject player;

    public GameObject dGD;

    private DGData dGData;

    public GameObject moveMarkListObj;

    public GameObject moveMark;

    private List<GameObject> markData = new List<GameObject>();

    private GameObject wkMarkData;

    private bool markSetFlg;

    public float xOffset = 2000f;

    public float zOffset;

    private NTPosition wkpos = new NTPosition(0, 0);

    private int turnCountBack;

    private int costCount;

    private int cnt;

    private int listCount;

    private void Awake()
    {
        // Fetched in Awake so that DGData is available before the first Update.
        dGData = dGD.GetComponent<DGData>();
    }

    private void Update()
    {
        if (!dGData.fifoProcFlg && dGData.mouseTouchSwitch == 0 && dGData.moveRoolSearchFlg)
        {
            if (dGData.autoMoveFlg)
            {
                MoveMarkOffOne();
                markSetFlg = true;
            }
            else
            {
                if (markSetFlg || !dGData.mousePointFlg || !dGData.moveRootFlg || dGData.moveFlg)
                {
                    MoveMarkOnOff(false);
                    dGData.moveRootMarkFlg = false;
                    markSetFlg = false;
                }
                if (dGData.moveRootMarkFlg)
                {
                    MoveMarkOnOff(false);
                    MoveMarkOnOff(dGData.moveRootMarkOnOffFlg);
                    dGData.moveRootMarkFlg = false;
                }
            }
        }
        else
        {
            MoveMarkAllClear();
        }
    }

    private void MoveMarkOnOff(bool onoffFlg)
    {
        if (dGData.moveRootCount > 1)
        {
            if (onoffFlg)
            {
                // Skips moveRoot[0], so marks start from the second step of the route.
                for (cnt = 1; cnt < dGData.moveRootCount; cnt++)
                {
                    // Each mark sits 0.25 above the height of its route cell and takes that cell's
                    // rotation from mapData.
                    wkpos.XZSet(dGData.moveRoot[cnt].currentPositionXZ);
                    wkpos.YSet(dGData.mapData[dGData.moveRoot[cnt].currentPositionXZ.XZ2No()].position.y + 0.25f);
                    wkMarkData = (GameObject)Object.Instantiate(moveMark, wkpos.GetPositionV(), dGData.mapData[dGData.moveRoot[cnt].currentPositionXZ.XZ2No()].rotation.Q);
                    wkMarkData.transform.parent = moveMarkListObj.transform;
                    markData.Add(wkMarkData);
                }
                dGData.moveRootMarkPutEndFlg = true;
                dGData.moveRootMarkPutFlg = false;
            }
            else
            {
                MoveMarkAllClear();
            }
            dGData.moveRootMarkPutFlg = false;
            turnCountBack = 0;
            costCount = 0;
        }
    }

    private void MoveMarkAllClear()
    {
        // Destroys every mark instance, so nothing is kept for reuse, and clears
        // moveRootMarkPutEndFlg.
        foreach (GameObject markDatum in markData)
        {
            Object.Destroy(markDatum);
        }
        markData.Clear();
        dGData.moveRootMarkPutEndFlg = false;
    }

    private void MoveMarkOffOne()
    {
        // Runs once for each change in the value returned by GetTurn, in either direction, while
        // marks remain.
        if (dGData.turnCount.GetTurn() != turnCountBack && markData.Count > 0)
        {
            // Removes the front mark on the first turn of each cycle of turnDistLength turns. With
            // turnDistLength 3, turns 1 and 4 each remove a mark, while turns 2 and 3 only advance
            // costCount.
            if (costCount == 0)
            {
                Object.Destroy(markData[0]);
                markData.RemoveAt(0);
            }
            costCount++;
            if (costCount >= dGData.turnDistLength)
            {
                costCount = 0;
            }
            turnCountBack = dGData.turnCount.GetTurn();
        }
        // Once the last mark is gone, clears moveRootMarkPutFlg.
        if (markData.Count == 0)
        {
            dGData.moveRootMarkPutFlg = false;
        }
    }
}
