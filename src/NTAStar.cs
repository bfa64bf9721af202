/*
 * Finds a four-directional grid route from the current position held in DGData to the selected
 * cell, and writes it into DGData's route buffer over several frames. Update drives the
 * RootSearchMain state machine in searchProc. The stages are: check the selection, seed the start
 * and goal nodes, run the whole A* search in one frame, recheck that neither endpoint moved, then
 * copy the parent chain into DGData.moveRoot. mapNode holds per-cell search state and choiceNode
 * is the open list, kept sorted by cost. checkNodeNoList logs every touched cell so that
 * MapNodeClear resets only those, and many fields are scratch values shared between methods.
 */
using UnityEngine;

public class NTAStar : MonoBehaviour {
    public GameObject player;
    public GameObject dGD;

    /// <summary>
    /// Cell offsets (x, z) per direction index 0 to 3. Row i pairs with bit 1 &lt;&lt; i of a
    /// cell's directBit in RootSearch, so direction 0 is bit 0x01 and moves +1 in z.
    /// </summary>
    int[,] differencePosition = new int[,] { { 0, 1}, { 1, 0}, { 0, -1}, {-1,  0} };

    /// <summary>
    /// Per-cell search state indexed by the cell number from XZ2No; all three node arrays are
    /// filled in NTAStarInit before any search reads them.
    /// </summary>
    NTNode[] mapNode = new NTNode[2500];
    /// <summary>
    /// Open list of choiceNodeCount entries, sorted ascending by ChoiceSort so that index 0 is the
    /// next node to expand.
    /// </summary>
    NTNode[] choiceNode = new NTNode[2500];
    /// <summary>
    /// Grows together with checkNodeNoList in CheckNodeListAdd; the cell numbers in checkNodeNoList
    /// are what MapNodeClear reads back to reset exactly the cells a search touched.
    /// </summary>
    NTNode[] checkNodeList = new NTNode[2500];
    int[] checkNodeNoList = new int[2500];
    DGData dGData;

    /// <summary>
    /// Start and goal captured when a selection passes the goal check; later stages compare the
    /// live positions against them and abandon the search if either changed.
    /// </summary>
    NTPositionXZ nowPositionXZ = new NTPositionXZ(-1, -1);
    NTPositionXZ nowGoalXZ = new NTPositionXZ(-1, -1);
    /// <summary>
    /// Last accepted goal; reset to (-1, -1) whenever the selection is unusable or the route buffer
    /// overflows, so the next selection counts as new.
    /// </summary>
    NTPositionXZ oldGoalXZ = new NTPositionXZ(-1, -1);

    int choiceNodeCount = 0;
    /// <summary>
    /// Node attribute values: 0 is an untouched cell and -1 a cell already given costs. The two
    /// large values mark the start and goal: reaching the goal ends the search, and the start
    /// matches no neighbour branch, so it is never updated.
    /// </summary>
    int attributeStart = 10000;
    int attributeGoal = 20000;
    int attributeChecked = -1;
    int attributeNoCheck = 0;

    /// <summary>
    /// Cell number of the goal node once reached; RootSet walks parents back from it.
    /// </summary>
    int goalCount = -1;

    /// <summary>
    /// Node most recently taken from the front of the open list; RootSearch expands it.
    /// </summary>
    NTNode checkNode;
    int checkNodeListCount;

    /// <summary>
    /// State of RootSearchMain: 1 goal check, 2 seed nodes, 3 search, 4 recheck, 5 copy route, 100
    /// clear and restart at 1.
    /// </summary>
    int searchProc = 0;

    int listCount1 = 0;
    int listCount2 = 0;
    int endCount = 0;
    int directBit = 0;
    int directCount = 0;
    int checkType = -1;
    int wkCostFromStart = 0;
    int wkCostToGoal = 0;
    int wkCostAll = 0;
    bool choiceFlg = false;
    bool choiceRet = false;

    NTPositionXZ wkglXZ = new NTPositionXZ(-1, -1);
    NTPositionXZ wknowpXZ = new NTPositionXZ(-1, -1);
    NTPositionXZ wkst1XZ = new NTPositionXZ(0, 0);
    NTPositionXZ wkst2XZ = new NTPositionXZ(0, 0);
    NTPositionXZ wkDistXZ = new NTPositionXZ(-1, -1);

    /// <summary>
    /// Scratch fields; cnt1, retbool, wkst, wked and wkNode are reused by several methods, so a
    /// value held in one does not survive a call to another method that uses it.
    /// </summary>
    int wkdist;
    int cnt1;
    int cnt2;
    bool retbool;
    int retint;
    int wkst;
    int wked;
    int pivot;
    NTNode wkNode;

    private void Awake() {
        dGData = dGD.GetComponent<DGData>();
        NTAStarInit();
        // Starting at 1 makes the first eligible Update begin with the goal check.
        searchProc = 1;
    }

    private void NTAStarInit() {
        cnt1 = 0;
        while (cnt1 < 2500) {
            // MapNodeClear later resets touched cells with zero positions and attributeNoCheck
            // rather than with these constructor values.
            mapNode[cnt1] = new NTNode(-1, -1, -1, -1, 0, -1, -1, -1, 0);
            choiceNode[cnt1] = new NTNode(-1, -1, -1, -1, 0, -1, -1, -1, 0);
            checkNodeList[cnt1] = new NTNode(-1, -1, -1, -1, 0, -1, -1, -1, 0);
            cnt1++;
        }
    }

    private void Update() {
        // The route logic runs only while DGData reports no initialisation, automatic movement or
        // route copying; otherwise searchProc is left where it is.
        if (!dGData.initFlg && !dGData.autoMoveFlg && !dGData.moveRootCopyFlg) {
            if (dGData.moveRoolSearchFlg && dGData.mouseTouchSwitch == 0) {
                RootSearchMain();
            } else {
                // Any frame where searching is off or mouseTouchSwitch is nonzero forces state
                // 100, so the next active frame first clears node state and restarts the goal
                // check.
                searchProc = 100;
            }
        }   
    }

    private void RootSearchMain() {
        switch (searchProc) {
            case 1:  //ゴールチェック準備
                // On checkType 0 the existing route flags are cleared and the state advances to
                // seeding; on 1 only the mark flags are set and the state stays at 1; on -1
                // nothing changes.
                MousePositionCheck(0);
                switch (checkType) {
                    case 0:  //ゴールチェック →ルート削除
                        dGData.moveRootFlg = false;
                        dGData.moveRootMarkOnOffFlg = false;
                        dGData.moveRootMarkFlg = true;
                        dGData.moveRootMarkPutFlg = true;
                        searchProc = 2;
                        break;
                    case 1:  //ゴールチェック →ルート予約
                        dGData.moveRootMarkOnOffFlg = false;
                        dGData.moveRootMarkFlg = true;
                        dGData.moveRootMarkPutFlg = true;
                        break;
                }
                break;
            case 2:   //スタート・ゴールノードセット  
                // Seeding is skipped while moving; state 100 resets and starts over.
                if (!dGData.moveFlg) {
                    RootStartGoalSet();
                    searchProc = 3;
                } else {
                    searchProc = 100;
                }
                break;
            case 3:  //ルートサーチ
                if (!dGData.moveFlg) {
                    MousePositionCheck(1);
                    // When both endpoints still match, the whole search runs inside this frame.
                    // RootSearch is called until it leaves state 3, setting 4 when the goal is
                    // reached or 100 when the open list is empty or full.
                    if (checkType == 1) {
                        while (searchProc == 3) RootSearch();
                    } else {
                        searchProc = 100;
                    }
                } else {
                    searchProc = 100;
                }
                break;
            case 4:   //ルートセット準備
                // Rechecked one frame after the search, so a route is copied only if the selection
                // and the current position are still the ones searched for.
                MousePositionCheck(1);
                if (checkType == 1) {
                    searchProc = 5;
                } else {
                    searchProc = 100;
                }
                break;
            case 5:   //ルートセット
                // State 100 follows whether or not the copy ran, which clears node state for the
                // next search.
                if(!dGData.moveFlg) RootSet();
                searchProc = 100;
                break;
            case 100:
                MapNodeClear();
                searchProc = 1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets checkType from the current selection: -1 means nothing to do, while 0 and 1 are decided
    /// per swno. Both positions are copied into wkglXZ and wknowpXZ first, and RootStartGoalSet
    /// reuses wknowpXZ.
    /// </summary>
    private void MousePositionCheck(int swno) {
        checkType = -1;
        wkglXZ.NTXZSet(dGData.selectPositionXZ);
        wknowpXZ.NTXZSet(dGData.nowPosition.xz);
        if (!dGData.moveFlg) {
            if (dGData.mousePointFlg && dGData.moveLayer) {
                switch (swno) {
                    case 0:   //ゴールチェック
                        // Only a selection that differs from oldGoalXZ, or whose mark is not yet
                        // placed, is evaluated; otherwise checkType stays -1.
                        if (!wkglXZ.CompXZ(oldGoalXZ, 3) || !dGData.moveRootMarkPutEndFlg) {
                            nowGoalXZ.NTXZSet(wkglXZ);
                            nowPositionXZ.NTXZSet(wknowpXZ);
                            listCount1 = wknowpXZ.XZ2No();
                            // checkType 0 results when XZDirCheck2 with -1 fails. It also results
                            // when XZDirCheck2 holds for argument 1, 2, 4 or 8 and the start
                            // cell's mapData has the paired flag 16, 32, 64 or 128 set, or lacks
                            // flag 1, 2, 4 or 8. Any other goal is stored in oldGoalXZ and yields
                            // 1.
                            if (!wknowpXZ.XZDirCheck2(wkglXZ, -1)) {    //同じ場所判定
                                checkType = 0;
                            } else if (wknowpXZ.XZDirCheck2(wkglXZ, 1) && (dGData.mapData[listCount1].CheckDirect2(16)|| !dGData.mapData[listCount1].CheckDirect2(1))) {
                                checkType = 0;
                            } else if (wknowpXZ.XZDirCheck2(wkglXZ, 2) && (dGData.mapData[listCount1].CheckDirect2(32) || !dGData.mapData[listCount1].CheckDirect2(2))) {
                                checkType = 0;
                            } else if (wknowpXZ.XZDirCheck2(wkglXZ, 4) && (dGData.mapData[listCount1].CheckDirect2(64) || !dGData.mapData[listCount1].CheckDirect2(4))) {
                                checkType = 0;
                            } else if (wknowpXZ.XZDirCheck2(wkglXZ, 8) && (dGData.mapData[listCount1].CheckDirect2(128) || !dGData.mapData[listCount1].CheckDirect2(8))) {
                                checkType = 0;
                            } else {
                                oldGoalXZ.NTXZSet(wkglXZ);
                                checkType = 1;
                            }
                        }
                        break;
                    case 1:   //ルートセット準備
                        // Gives 1 only if both the selection and the current position still equal
                        // what the goal check captured; any change gives 0 and the caller abandons
                        // the search.
                        if (wkglXZ.CompXZ(nowGoalXZ, 3) && wknowpXZ.CompXZ(nowPositionXZ, 3)) {
                            checkType = 1;
                        } else {
                            checkType = 0;
                        }
                        break;
                    default:
                        break;
                }
            } else {
                // Forgetting the old goal makes the same cell count as a new selection once
                // mousePointFlg and moveLayer hold again.
                oldGoalXZ.XZSet(-1, -1);
            }
        } else {
            oldGoalXZ.XZSet(-1, -1);
        }
    }

    private void RootStartGoalSet() {
        // The start node gets cost 0 and attributeStart, and is both pushed onto the open list and
        // logged for clearing. The goal is only marked; it is not logged, so its number is kept in
        // endCount and MapNodeClear resets it separately.
        listCount2 = wknowpXZ.XZ2No();
        mapNode[listCount2].currentPositionXZ.NTXZSet(nowPositionXZ);
        mapNode[listCount2].cost = 0;
        mapNode[listCount2].attribute = attributeStart;
        ChoicePush(listCount2);
        CheckNodeListAdd(listCount2);
        endCount = nowGoalXZ.XZ2No();
        mapNode[endCount].currentPositionXZ.NTXZSet(nowGoalXZ);
        mapNode[endCount].cost = 0;
        mapNode[endCount].attribute = attributeGoal;
    }

    /// <summary>
    /// One A* step: pop the cheapest open node and examine up to four neighbours. Each move adds 1
    /// to costFromStart, plus the CalDistance estimate to the goal.
    /// </summary>
    private void RootSearch() {
        choiceRet = ChoicePop(0);
        if (choiceRet) {
            wkst1XZ.NTXZSet(checkNode.currentPositionXZ);
            wkCostFromStart = checkNode.costFromStart + 1;
            listCount1 = wkst1XZ.XZ2No();
            // directBit and directCount advance together, so bit 1 << directCount of the cell's
            // directBit gates the move to the matching differencePosition row.
            directBit = 0x01;
            directCount = 0;
            while (directCount < 4) {
                if ((dGData.mapData[listCount1].directBit & directBit) != 0) {
                    wkst2XZ.XZSet(wkst1XZ.x + differencePosition[directCount, 0], wkst1XZ.z + differencePosition[directCount, 1]);
                    listCount2 = wkst2XZ.XZ2No();
                    if (dGData.mapData[listCount2].LockSwitchCheck()) {
                        // Reaching the goal records its parent and stops scanning directions.
                        // choiceRet is still true from the pop, so searchProc stays 4 and the loop
                        // in state 3 ends.
                        if (mapNode[listCount2].attribute == attributeGoal) {
                            mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);
                            mapNode[listCount2].parentDirection = directCount;
                            CheckNodeListAdd(listCount2);
                            oldGoalXZ.NTXZSet(nowGoalXZ);
                            goalCount = listCount2;
                            searchProc = 4;
                            break;
                        } else if (mapNode[listCount2].attribute == attributeNoCheck) {
                            wkCostToGoal = CalDistance(wkst2XZ, nowGoalXZ);
                            mapNode[listCount2].currentPositionXZ.NTXZSet(wkst2XZ);
                            mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);
                            mapNode[listCount2].parentDirection = directCount;
                            mapNode[listCount2].cost = wkCostToGoal + wkCostFromStart;
                            mapNode[listCount2].costToGoal = wkCostToGoal;
                            mapNode[listCount2].costFromStart = wkCostFromStart;
                            mapNode[listCount2].attribute = attributeChecked;
                            choiceRet = ChoicePush(listCount2);
                            if (choiceRet) {
                                choiceRet = CheckNodeListAdd(listCount2);
                                if (choiceRet) {
                                    choiceFlg = true;
                                }
                            }
                            if (!choiceRet) {
                                MapNodeOneClear(listCount2);
                                break;
                            }
                        } else if (mapNode[listCount2].attribute == attributeChecked) {
                            wkCostToGoal = CalDistance(wkst2XZ, nowGoalXZ);
                            wkCostAll = wkCostToGoal + wkCostFromStart;
                            if (wkCostAll < mapNode[listCount2].cost) {
                                mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);
                                mapNode[listCount2].parentDirection = directCount;
                                mapNode[listCount2].cost = wkCostAll;
                                mapNode[listCount2].costToGoal = wkCostToGoal;
                                mapNode[listCount2].costFromStart = wkCostFromStart;
                                choiceRet = ChoicePush(listCount2);
                                if (choiceRet) {
                                    choiceRet = CheckNodeListAdd(listCount2);
                                    if (choiceRet) {
                                        choiceFlg = true;
                                    }
                                }
                                if (!choiceRet) {
                                    MapNodeOneClear(listCount2);
                                    break;
                                }
                            }
                        }
                    }
                }
                directBit <<= 1;
                directCount++;
            }
        }
        // Sorting runs once per step and only after a successful push, keeping index 0 the lowest
        // cost for the next pop.
        if (choiceRet) {
            if (choiceFlg) {
                ChoiceSort(0, choiceNodeCount - 1);
                choiceFlg = false;
            }
        } else {
            // choiceRet is false when the open list was empty on pop or a push failed; either way
            // the search is dropped and state 100 clears it.
            searchProc = 100;
        }
    }

    /// <summary>
    /// Walks parent positions back from the goal, appending each node to DGData.moveRoot until the
    /// start node is appended, then reverses the buffer. Example: goal G with parent A, whose
    /// parent is start S, gives G, A, S, reversed to S, A, G.
    /// </summary>
    private void RootSet() {
        bool ret = false;
        dGData.moveRootCount = 0;
        if (MoveRootAdd(goalCount)) {
            do {
                // ret is true here whenever at least one parent was added; breaking on the very
                // first node would leave ret false and publish nothing.
                if (dGData.moveRoot[dGData.moveRootCount - 1].attribute == attributeStart) break;
                ret = MoveRootAdd(dGData.moveRoot[dGData.moveRootCount - 1].parentPositionXZ.XZ2No());
            } while (ret);
            // ret is also false when MoveRootAdd ran out of room, and then no route is published.
            if (ret && dGData.moveRootCount > 0) {
                MoveRootReverse();
                dGData.moveRootFlg = true;
                dGData.moveRootMarkOnOffFlg = true;
                dGData.moveRootMarkFlg = true;
                dGData.moveRootMarkPutFlg = true;
            }
        }
    }

    /// <summary>
    /// Resets one cell to the unvisited state; numbers outside 0 to 2499 are ignored.
    /// </summary>
    private void MapNodeOneClear(int nodeNo) {
        if (nodeNo >= 0 && nodeNo < 2500) {
            mapNode[nodeNo].currentPositionXZ.XZSet(0, 0);
            mapNode[nodeNo].parentPositionXZ.XZSet(0, 0);
            mapNode[nodeNo].parentDirection = 0;
            mapNode[nodeNo].cost = 0;
            mapNode[nodeNo].costToGoal = 0;
            mapNode[nodeNo].costFromStart = 0;
            mapNode[nodeNo].attribute = attributeNoCheck;
        }    
    }

    /// <summary>
    /// Only cells logged by CheckNodeListAdd plus the goal cell are reset, so the cost follows the
    /// size of the last search rather than all 2500 cells. A cell logged twice is simply reset
    /// twice.
    /// </summary>
    private void MapNodeClear() {
        if (checkNodeListCount > 0) {
            cnt1 = 0;
            while (cnt1 < checkNodeListCount) {
                listCount1 = checkNodeNoList[cnt1];
                MapNodeOneClear(listCount1);
                cnt1++;
            }
        }
        MapNodeOneClear(endCount);
        choiceNodeCount = 0;
        checkNodeListCount = 0;
    }

    /// <summary>
    /// Swaps from both ends toward the middle; with an odd count the middle element stays put.
    /// </summary>
    private void MoveRootReverse() {
        wkst = 0;
        wked = dGData.moveRootCount - 1;
        while (wkst < wked) {
            wkNode = dGData.moveRoot[wkst];
            dGData.moveRoot[wkst++] = dGData.moveRoot[wked];
            dGData.moveRoot[wked--] = wkNode;
        }
    }

    private bool MoveRootAdd(int addNo) {
        // On overflow the old goal is forgotten, so the same selection is searched again.
        if (dGData.moveRootCount < dGData.moveRoot.Length) {
            dGData.moveRoot[dGData.moveRootCount++] = mapNode[addNo];
            return true;
        } else {
            oldGoalXZ.XZSet(-1, -1);
            return false;
        }
    }

    private bool CheckNodeListAdd(int addNo) {
        // Holds at most 2499 entries, one fewer than the array; a false return makes RootSearch
        // abandon the search.
        if (checkNodeListCount < 2499) {
            checkNodeNoList[checkNodeListCount] = addNo;
            checkNodeList[checkNodeListCount++] = mapNode[addNo];
            retbool = true;
        } else {
            retbool = false;
        }
        return retbool;
    }

    /// <summary>
    /// Estimate: the larger axis distance plus the smaller one minus half the smaller, rounded
    /// down. Example: dx 4, dz 2 gives 4 + 2 - 1 = 5; dx 3, dz 3 gives 3 + 3 - 1 = 5.
    /// </summary>
    private int CalDistance(NTPositionXZ pos1XZ, NTPositionXZ pos2XZ) {
        wkDistXZ.x = Mathf.Abs(pos1XZ.x - pos2XZ.x);
        wkDistXZ.z = Mathf.Abs(pos1XZ.z - pos2XZ.z);
        wkdist = (wkDistXZ.x >= wkDistXZ.z) ? wkDistXZ.z / 2 : wkDistXZ.x / 2;
        return wkDistXZ.x + wkDistXZ.z - wkdist;
    }

    private bool ChoicePop(int listIndexNo) {
        // checkNode is read before the emptiness test but is used only when true is returned.
        // Removal shifts every later entry left by one, keeping the sorted order.
        checkNode = choiceNode[listIndexNo];
        if (choiceNodeCount > 0) {
            cnt1 = listIndexNo + 1;
            cnt2 = listIndexNo;
            while (cnt1 < choiceNodeCount) {
                choiceNode[cnt2] = choiceNode[cnt1];
                cnt1++;
                cnt2++;
            }
            choiceNodeCount--;
            retbool = true;
        } else {
            retbool = false;
        }
        return retbool;
    }

    private bool ChoicePush(int pushNo) {
        if (choiceNodeCount < 2499) {
            choiceNode[choiceNodeCount++] = mapNode[pushNo];
            retbool = true;
        } else {
            retbool = false;
        }
        return retbool;
    }

    private int ChoiceCompare(int a, int b) {
        // Orders by total cost, then estimate to goal, then cost from start, smaller first. It
        // never returns 0: equal nodes yield -1, which stops ChoiceSort's scans when they reach
        // the pivot's own index.
        if (choiceNode[a].cost == choiceNode[b].cost) {
            if (choiceNode[a].costToGoal == choiceNode[b].costToGoal) {
                if (choiceNode[a].costFromStart > choiceNode[b].costFromStart) {
                    retint = 1;
                } else {
                    retint = -1;
                }
            } else {
                if (choiceNode[a].costToGoal > choiceNode[b].costToGoal) {
                    retint = 1;
                } else {
                    retint = -1;
                }
            }
        } else {
            if (choiceNode[a].cost > choiceNode[b].cost) {
                retint = 1;
            } else {
                retint = -1;
            }
        }
        return retint;
    }

    /// <summary>
    /// Quicksort of choiceNode[st..ed] in ascending ChoiceCompare order, with the middle index as
    /// the pivot.
    /// </summary>
    private void ChoiceSort(int st, int ed) {
        wkst = st;
        wked = ed;
        pivot = (wkst + wked) / 2;
        while (true) {
            // Each scan skips elements already on the correct side of the pivot. Comparing the
            // pivot with itself returns -1, so neither scan runs past the pivot index.
            while (ChoiceCompare(pivot, wkst) != -1) {
                wkst++;
            }
            while (ChoiceCompare(wked, pivot) != -1) {
                wked--;
            }
            if (wkst >= wked) break;
            // The pivot is tracked by index, so when it is one of the two swapped elements its
            // index moves with it.
            if (pivot == wkst) pivot = wked; else if (pivot == wked) pivot = wkst;
            wkNode = choiceNode[wkst];
            choiceNode[wkst++] = choiceNode[wked];
            choiceNode[wked--] = wkNode;
        }
        if (st < wkst - 1) {    
            ChoiceSort(st, wkst - 1);
        }
        if (wked + 1 < ed) {
            ChoiceSort(wked + 1, ed);
        }
    }

}
