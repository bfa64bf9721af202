/*
 * Creates one move-mark object for every map cell at start, then shows or hides the ones that lie
 * along DGData's current move route. Start walks an NTPositionXZ across the grid and appends each
 * new mark to markData in loop order. Later lookups use XZ2No, which expects that order to match
 * the cell numbers. Update reads the flags on the shared DGData. During auto-move it hides shown
 * marks one by one as moves progress. Otherwise it hides the route when its state is invalid and
 * redraws it when moveRootMarkFlg asks for a redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class MVMarkOnOff : MonoBehaviour
{
    public GameObject player;

    public GameObject dGD;

    private DGData dGData;

    public GameObject moveMarkListObj;

    public GameObject moveMark;

    private List<GameObject> markData = new List<GameObject>();

    private List<GameObject> moveMarkList = new List<GameObject>();

    private GameObject wkMarkData;

    private bool markSetFlg;

    public float xOffset = 2000f;

    public float zOffset;

    private NTPositionXZ cntXZ = new NTPositionXZ(0, 0);

    private Vector3 wk = Vector3.zero;

    private int offNumber;

    private int turnCountBack;

    private int costCount;

    private int cnt;

    private int listCount;

    private void Start()
    {
        dGData = dGD.GetComponent<DGData>();
        MarkObjectSet();
    }

    private void MarkObjectSet()
    {
        // Starts at cell (0,0). The do-while keeps creating marks until cntXZ.Add(1) returns
        // false, so at least one mark is always made.
        cntXZ.XZSet(0, 0);
        do
        {
            listCount = cntXZ.XZ2No();
            wk.x = cntXZ.XZ2UnityX();
            wk.z = cntXZ.XZ2UnityZ();
            // Raises the mark 0.25 above the height of the map cell with the same number.
            wk.y = dGData.mapData[listCount].position.y + 0.25f;
            wkMarkData = (GameObject)Object.Instantiate(moveMark, wk, moveMark.transform.rotation);
            wkMarkData.transform.parent = moveMarkListObj.transform;
            markData.Add(wkMarkData);
        }
        while (cntXZ.Add(1));
    }

    private void Update()
    {
        if (dGData.autoMoveFlg)
        {
            MoveMarkOffOne();
            markSetFlg = true;
            return;
        }
        // Hides the shown marks when markSetFlg was left set by an auto-move, when mousePointFlg
        // or moveRootFlg is false, or when moveFlg is true.
        if (markSetFlg || !dGData.mousePointFlg || !dGData.moveRootFlg || dGData.moveFlg)
        {
            MoveMarkOnOff(false);
            dGData.moveRootMarkFlg = false;
            markSetFlg = false;
        }
        if (dGData.moveRootMarkFlg)
        {
            // Hides the old route before showing the new one, so no marks from an earlier route
            // stay active.
            MoveMarkOnOff(false);
            MoveMarkOnOff(dGData.moveRootMarkOnOffFlg);
            dGData.moveRootMarkFlg = false;
        }
    }

    private void MoveMarkOnOff(bool onoffFlg)
    {
        // Routes with one entry or none are ignored entirely, including the flag and counter
        // resets below.
        if (dGData.moveRootCount > 1)
        {
            if (onoffFlg)
            {
                // Starts at index 1, so moveRoot[0] never gets a mark.
                for (cnt = 1; cnt < dGData.moveRootCount; cnt++)
                {
                    listCount = dGData.moveRoot[cnt].currentPositionXZ.XZ2No();
                    markData[listCount].SetActive(true);
                    moveMarkList.Add(markData[listCount]);
                }
                dGData.moveRootMarkPutEndFlg = true;
            }
            else
            {
                foreach (GameObject moveMark in moveMarkList)
                {
                    moveMark.SetActive(false);
                }
                moveMarkList.Clear();
                dGData.moveRootMarkPutEndFlg = false;
            }
            // Resets the progress counters so that MoveMarkOffOne starts again from the first
            // shown mark.
            dGData.moveRootMarkPutFlg = false;
            offNumber = 0;
            turnCountBack = 0;
            costCount = 0;
        }
    }

    private void MoveMarkOffOne()
    {
        // Acts only when moveCount has risen above the last value seen and unhidden marks remain.
        // With turnDistLength 2, the first move raises costCount to 1. The second move brings it
        // to 2, which hides moveMarkList[0] and resets costCount to 0.
        if (dGData.moveCount > turnCountBack && moveMarkList.Count > offNumber)
        {
            costCount++;
            if (costCount >= dGData.turnDistLength)
            {
                moveMarkList[offNumber++].SetActive(false);
                costCount = 0;
            }
            turnCountBack = dGData.moveCount;
        }
    }
}
