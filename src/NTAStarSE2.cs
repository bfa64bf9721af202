/*
 * Picks the next step for a map symbol (an on-grid enemy) on a 50-by-50 cell grid, either at
 * random or toward the player by a bounded A* search. NTAStarInit gathers shared state from
 * ActSymbolEncountControl and its NTActSymbolEncount data, then starts the AStarMain coroutine,
 * which polls every frame and runs RootSearchMain. RootSearchMain is a state machine in
 * searchProc: 1 searches, 2 turns the found path into one direction bit, 100 resets the touched
 * nodes. The result is written to nTASE.data.searchMoveDir[moveNo], the slot not currently in use,
 * and moveFlg is raised to hand it over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Directions use the bits 1 = z+1 (up), 2 = x+1 (right), 4 = z-1 (down), 8 = x-1 (left); a node's
/// parentDirection d is the matching index, so 1&lt;&lt;d gives the bit.
/// </summary>
public class NTAStarSE2 : MonoBehaviour {

	public GameObject player;
	public GameObject dGD;
	private DGData dGData;
	private ActSymbolEncountControl actSE;
	private NTActSymbolEncount nTASE;
	private Transform myTransform;

	//member
	private int[,] differencePosition = new int[,] { {0,1}, {1,0}, {0,-1}, {-1,0} };
	private NTMapDataSym[] mapDataSym;
	/// <summary>
	/// One node per cell, indexed by XZ2No; judging by the bounds checks elsewhere, index +1 is z+1
	/// and index +50 is x+1.
	/// </summary>
	private NTNode[] mapNode = new NTNode[2500];
	//priority queue
	private int choiceNodeCount;
	/// <summary>
	/// The open list, kept ordered by ChoiceSort so that index 0 is the next node to expand.
	/// </summary>
	private NTNode[] choiceNode = new NTNode[2500];
	//check list
	private NTNode checkNode;			//pop node
	private int checkNodeListCount;
	/// <summary>
	/// Every node recorded during the current search; checkNodeNoList holds their cell indexes so
	/// MapNodeClear can reset only those cells.
	/// </summary>
	private NTNode[] checkNodeList = new NTNode[2500];
	private int[] checkNodeNoList = new int[2500];
	private int searchProc;
	/// <summary>
	/// Caps the recorded nodes at 15, including the start, so a search gives up after about 14
	/// opened nodes and never runs long in one frame.
	/// </summary>
	private int checkNodeListCountMax = 15;
	private NTPosition searchPosition = new NTPosition(-1,-1);
	//route search work variable
	private NTPosition nowPosition = new NTPosition(0,0);
	/// <summary>
	/// The cell the symbol is expected to stand on after its queued step; both the search and the
	/// random move start from here.
	/// </summary>
	private NTPosition nowPosition2 = new NTPosition(0,0);
	private NTPosition sttPosition = new NTPosition(0,0);
	private NTPosition endPosition = new NTPosition(0,0);
	public NTTurnCount searchTurn;
	private NTPositionXZ nowGoalXZ = new NTPositionXZ(-1,-1);
	private NTPositionXZ oldGoalXZ = new NTPositionXZ(-1,-1);
	private int moveNo;
	//search
	private int attributeStart = 10000;
	private int attributeGoal = 20000;
	private int attributeNoCheck = 0;
	private int attributeChecked = -1;
	private int listCount1;
	private int listCount2;
	private int endCount;
	private int goalCount = -1;
	private int directBit;
	private int directCount;
	private NTPositionXZ wkst1XZ = new NTPositionXZ(0,0);
	private NTPositionXZ wkst2XZ = new NTPositionXZ(0,0);
	private int wkCostFromStart;
	private int wkCostToGoal;
	private int wkCostAll;
	private bool choiceFlg;
	private bool choiceRet;
	private NTPositionXZ wkDistXZ = new NTPositionXZ(-1,-1);
	private int wkdist;
	private int cnt1;
	private int cnt2;
	private bool retbool;
	private int retint;
	//quick sort
	private int wkst;
	private int wked;
	private int pivot;
	private NTNode wkNode;
	//root
	private int moveRootCount;
	private NTNode[] moveRoot = new NTNode[2500];
	//interface
	private bool startFlg = false;
	public bool searchNextFlg = false;
	public bool searchEndFlg = false;
	public bool searchPlayerFlg;
	public int procSwitch = 0;

	/// <summary>
	/// Candidate directions for RandomMove; it is cleared before use, so these starting values
	/// never matter.
	/// </summary>
	private List<int> mdlist = new List<int>() { 1,2,4,8,1,2,4,8,0 };
	private NTPositionXZ wkCheckPosition = new NTPositionXZ(0,0);
	private NTPositionXZ wkCheckPosition2 = new NTPositionXZ(0,0);
	private bool setOKFlg = false;
	private bool traceFlg = false;
	private bool loadFlg = false;

	void Start2(){
		//
		dGD = GameObject.Find ("DungeonGlobalData");
		player = GameObject.Find ("Player Prefab");
		//
		dGData = dGD.GetComponent<DGData> ();
		actSE = GetComponent<ActSymbolEncountControl> ();
		nTASE = actSE.actSymbolEncount;
		myTransform = transform;
		searchProc = 1;
	}
	
	/// <summary>
	/// Must be called before anything else, because it allocates every node and starts the
	/// coroutine; ldFlg says the symbol's state was restored from a save.
	/// </summary>
	public void NTAStarInit(DCData dc, bool ldFlg){
		loadFlg = ldFlg;
		//
		Start2();
		for (int i=0; i<2500; i++){
			mapNode[i] = new NTNode(-1,-1,-1,-1,0,-1,-1,-1,0);
			choiceNode[i] = new NTNode(-1,-1,-1,-1,0,-1,-1,-1,0);
			checkNodeList[i] = new NTNode(-1,-1,-1,-1,0,-1,-1,-1,0);
		}
		mapDataSym = actSE.mapDataSym;
		searchTurn = actSE.searchTurn;
		// On a fresh start a random step from the symbol's next cell is chosen first; on load the
		// saved next position is kept and only the search window and move slot are rebuilt.
		if (!loadFlg){
			nowPosition2.NTPSet (actSE.nextPosition);
			RandomMove(1);
			nowPosition = actSE.nowPosition;
			SetSearch ();
		}else{
			SetSearch ();
			//
			nowPosition = actSE.nowPosition;
			nowPosition2.NTPSet (actSE.nextPosition);
			SetMoveNo ();
		}
		//
		startFlg = true;
		StartCoroutine ("AStarMain");
	}
	
	/// <summary>
	/// Runs once per frame for the component's lifetime. In idle mode (procSwitch 0), a request
	/// flag from the data starts a search, and a second request that arrives while one is pending
	/// cancels it by setting searchCanselFlg. While procSwitch is 2, a search that spans several
	/// frames is driven on every frame.
	/// </summary>
	IEnumerator AStarMain(){
		while (true) {
			if (!dGData.initFlg && startFlg){
				if (procSwitch == 0 ){
					if (nTASE.data.searchNextFlg && searchNextFlg == false){
						nTASE.data.searchNextFlg = false;
						searchNextFlg = true;
						nTASE.data.searchCanselFlg = false;
					}else if (nTASE.data.searchNextFlg && searchNextFlg == true){
						nTASE.data.searchNextFlg = false;
						searchNextFlg = false;
						nTASE.data.searchCanselFlg = true;
					}

					if (searchNextFlg) {
						nowPosition = actSE.nowPosition;
						RootSearchMain();
					}
				}else if (procSwitch == 2 ){
					nowPosition = actSE.nowPosition;
					RootSearchMain();
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// enemyType 1 chases the player and enemyType 2 only wanders. For type 1, procSwitch stays 2
	/// until searchProc returns to 1. A full A* run finishes within one call, RootSet follows on
	/// the next frame, and the cleanup comes a frame after that.
	/// </summary>
	void RootSearchMain(){
		int enmType = nTASE.data.enemyType;
		switch (enmType){
		case 1:
			procSwitch = 2;
			switch (searchProc){
			case 1://search
				nTASE.SetTrace (dGData.nowPosition,dGData.nextPosition,
								mapDataSym[dGData.nextPosition.xz.XZ2No()].cost);
				// A trace of the player's movement that reaches the predicted cell is followed
				// directly, and no search is needed.
				if (nTASE.CheckTrace (nowPosition2) && SearchPlayer()) {
					nTASE.data.searchMoveDir [moveNo] = nTASE.GetTrace ();
					nTASE.data.moveFlg = true;
					searchProc = 1;
					searchNextFlg = false;
					SetSearch ();
					SetMoveNo ();
					procSwitch = 0;
					traceFlg = true;
				} else {
					if (traceFlg){
						SetSearch ();
						SetMoveNo ();
						traceFlg = false;
					}
					if (nTASE.data.searchFlg){
						SetSearch ();
						SetMoveNo ();
						if (SearchPlayer()){
							if (!nTASE.data.searchCanselFlg){
								RandomMove(moveNo);
								if (CheckDiagonal()){
									nTASE.data.moveFlg = true;
									searchNextFlg = false;
									procSwitch = 0;
								}else{
									RootStartGoalSet ();
									// Loops until RootSearch reaches the goal (searchProc 2) or
									// gives up (100); on 100 the next frame skips RootSet and goes
									// straight to cleanup.
									while (searchProc == 1){
										RootSearch();
									}
								}
							}else{
								nTASE.data.moveFlg = true;
								searchNextFlg = false;
								procSwitch = 0;
							}
						}else{
							nTASE.ClearTrace();
							RandomMove(moveNo);
							nTASE.data.moveFlg = true;
							searchProc = 1;
							searchNextFlg = false;
							procSwitch = 0;
						}
					}else{
						SetSearch ();
						SetMoveNo ();
						nTASE.ClearTrace();
						RandomMove(moveNo);
						nTASE.data.moveFlg = true;
						searchProc = 1;
						searchNextFlg = false;
						procSwitch = 0;
					}
				}
				break;
			case 2:	//set status
				if (!nTASE.data.searchCanselFlg){
					RootSet ();
					nTASE.data.moveFlg = true;
				}
				searchProc = 100;
				break;
			case 100:	//search end
				MapNodeClear ();
				searchProc = 1;
				searchNextFlg = false;
				procSwitch = 0;
				break;
			}
			break;
		case 2:
			if (nTASE.data.searchFlg){
				procSwitch = 1;
				SetSearch ();
				SetMoveNo();
				RandomMove(moveNo);
				nTASE.data.moveFlg = true;
				searchNextFlg = false;
				procSwitch = 0;
			}
			break;
		}
	}

	/// <summary>
	/// Returns true when it has already written the step. With the player's cell open and the
	/// player's next cell in the row above the symbol's next cell, a player moving along x makes
	/// the symbol step up. Otherwise it steps left if the player's index is lower and right if
	/// higher. The row below works the same way with down. Example: symbol next at (10,10), index
	/// 510, player next (9,11), index 461 = 510-49, player moving along z; 461 &lt; 510, so the
	/// symbol goes left (8) if (9,10) is open.
	/// </summary>
	bool CheckDiagonal(){
		bool fl = false;
		int drno = dGData.nowPosition.xz.XZ2No ();
		int dnno = dGData.nextPosition.xz.XZ2No ();
		int nrno = actSE.nowPosition.xz.XZ2No ();
		int nnno = actSE.nextPosition.xz.XZ2No ();
		if (mapDataSym [drno].cost > 0) {
			if (dnno == nnno - 49 || dnno == nnno + 1 || dnno == nnno + 51) {
				if (dnno == drno - 50 || dnno == drno + 50) {
					if (actSE.nextPosition.xz.z + 1 < 50 && mapDataSym [nnno + 1].cost > 0) {
						nTASE.data.searchMoveDir [moveNo] = 1;
						fl = true;
					}
				} else {
					if (dnno < nnno) {
						if (actSE.nextPosition.xz.x - 1 >= 0 && mapDataSym [nnno - 50].cost > 0) {
							nTASE.data.searchMoveDir [moveNo] = 8;
							fl = true;
						}
					} else {
						if (actSE.nextPosition.xz.x + 1 < 50 && mapDataSym [nnno + 50].cost > 0) {
							nTASE.data.searchMoveDir [moveNo] = 2;
							fl = true;
						}
					}
				}
			} else if (dnno == nnno - 51 || dnno == nnno - 1 || dnno == nnno + 49) {
				if (dnno == drno - 50 || dnno == drno + 50) {
					if (actSE.nextPosition.xz.z - 1 >= 0 && mapDataSym [nnno - 1].cost > 0) {
						nTASE.data.searchMoveDir [moveNo] = 4;
						fl = true;
					}
				} else {
					if (dnno < nnno) {
						if (actSE.nextPosition.xz.x - 1 >= 0 && mapDataSym [nnno - 50].cost > 0) {
							nTASE.data.searchMoveDir [moveNo] = 8;
							fl = true;
						}
					} else {
						if (actSE.nextPosition.xz.x + 1 < 50 && mapDataSym [nnno + 50].cost > 0) {
							nTASE.data.searchMoveDir [moveNo] = 2;
							fl = true;
						}
					}				
				}
			}
		}
		return fl;
	}

	/// <summary>
	/// Sets the cancel flag when the predicted cell and the player's next cell pass CompXZ with 3,
	/// and returns whether CheckSearch sees the player and the player's next cell is open; the
	/// result is also kept in searchPlayerFlg.
	/// </summary>
	bool SearchPlayer() {
		if (nowPosition2.xz.CompXZ (dGData.nextPosition.xz, 3)) {
			nTASE.data.searchCanselFlg = true;
		}
		return searchPlayerFlg
				= nTASE.CheckSearch (dGData.nowPosition) &&
				mapDataSym [dGData.nextPosition.xz.XZ2No ()].cost > 0;
	}
	void SetMoveNo() {
		// searchMoveDir has two slots, and this picks the one that nTASE.data.moveNo is not
		// pointing at, so a new step never overwrites the step in use.
		moveNo = (nTASE.data.moveNo == 0) ? 1 : 0;
	}

	/// <summary>
	/// Predicts the cell after the step in progress: it starts from the symbol's next cell and
	/// moves one cell in that step's direction only if the target cell's cost is above zero.
	/// </summary>
	void SetSearch() {
		nowPosition2.NTPSet (actSE.nextPosition);
		switch (nTASE.data.searchMoveDir [nTASE.data.moveNo]) {
		case 1://up
			wkCheckPosition.NTXZSet (actSE.nextPosition.xz);
			wkCheckPosition.AddZ2 (1);
			if (mapDataSym [wkCheckPosition.XZ2No()].cost > 0){
				nowPosition2.xz.AddZ2 (1);
			}
			break;
		case 2://right
			wkCheckPosition.NTXZSet (actSE.nextPosition.xz);
			wkCheckPosition.AddX2 (1);
			if (mapDataSym [wkCheckPosition.XZ2No()].cost > 0){
				nowPosition2.xz.AddX2 (1);
			}
			break;
		case 4://down
			wkCheckPosition.NTXZSet (actSE.nextPosition.xz);
			wkCheckPosition.SubZ2 (1);
			if (mapDataSym [wkCheckPosition.XZ2No()].cost > 0){
				nowPosition2.xz.SubZ2 (1);
			}
			break;
		case 8://left
			wkCheckPosition.NTXZSet (actSE.nextPosition.xz);
			wkCheckPosition.SubX2 (1);
			if (mapDataSym [wkCheckPosition.XZ2No()].cost > 0){
				nowPosition2.xz.SubX2 (1);
			}
			break;
		case 3://up right
			break;
		}

		// The search window is the predicted cell plus and minus searchRangeSE on each axis.
		sttPosition.NTPSet (nowPosition2);
		sttPosition.xz.SubX2 (nTASE.data.searchRangeSE.xz.x);
		sttPosition.xz.SubZ2 (nTASE.data.searchRangeSE.xz.z);
		endPosition.NTPSet (nowPosition2);
		endPosition.xz.AddX2 (nTASE.data.searchRangeSE.xz.x);
		endPosition.xz.AddZ2 (nTASE.data.searchRangeSE.xz.z);
		sttPosition.VTSet ();
		endPosition.VTSet ();
	}
	/// <summary>
	/// Gathers every direction where the edge of the grid, the cell's CheckDirect2, CheckMoveArea
	/// and a positive target cost all allow a step, then picks one uniformly. If none qualifies, it
	/// writes 0, meaning no move.
	/// </summary>
	void RandomMove(int mvno) {
		nTASE.data.searchMoveDir [mvno] = 0;
		mdlist.Clear();
		if (nowPosition2.xz.z < 49 && mapDataSym [nowPosition2.xz.XZ2No()].CheckDirect2 (1) == true) {
			wkCheckPosition.NTXZSet (nowPosition2.xz);
			wkCheckPosition.AddZ2 (1);
			if (nTASE.CheckMoveArea (wkCheckPosition)
				&& mapDataSym [wkCheckPosition.XZ2No()].cost > 0) {
				mdlist.Add(1);
			}
		}
		if (nowPosition2.xz.x < 49 && mapDataSym [nowPosition2.xz.XZ2No()].CheckDirect2 (2) == true) {
			wkCheckPosition.NTXZSet (nowPosition2.xz);
			wkCheckPosition.AddX2 (1);
			if (nTASE.CheckMoveArea (wkCheckPosition)
			    && mapDataSym [wkCheckPosition.XZ2No()].cost > 0){
				mdlist.Add(2);
			}
		}
		if (nowPosition2.xz.z > 0 && mapDataSym [nowPosition2.xz.XZ2No()].CheckDirect2 (4) == true) {
			wkCheckPosition.NTXZSet (nowPosition2.xz);
			wkCheckPosition.SubZ2 (1);
			if (nTASE.CheckMoveArea (wkCheckPosition)
			    && mapDataSym [wkCheckPosition.XZ2No()].cost > 0) {
				mdlist.Add(4);
			}
		}
		if (nowPosition2.xz.x > 0 && mapDataSym [nowPosition2.xz.XZ2No()].CheckDirect2 (8) == true) {
			wkCheckPosition.NTXZSet (nowPosition2.xz);
			wkCheckPosition.SubX2 (1);
			if (nTASE.CheckMoveArea (wkCheckPosition)
			    && mapDataSym [wkCheckPosition.XZ2No()].cost > 0) {
				mdlist.Add(8);
			}
		}
		if (mdlist.Count > 0){
			int ran = UnityEngine.Random.Range(0,mdlist.Count);
			nTASE.data.searchMoveDir [mvno] = mdlist[ran];
		} else {
			nTASE.data.searchMoveDir [mvno] = 0;
		}
	}

	/// <summary>
	/// The start is the predicted cell and the goal is the player's next cell. The start goes into
	/// both the open list and the record list, so it counts toward the cap of 15.
	/// </summary>
	void RootStartGoalSet() {
		//start
		//start node
		listCount2 = nowPosition2.xz.XZ2No ();
		mapNode[listCount2].currentPositionXZ.NTXZSet (nowPosition2.xz);
		mapNode[listCount2].cost = 0;
		mapNode[listCount2].attribute = attributeStart;
		ChoicePush (listCount2);
		CheckNodeListAdd(listCount2);
		//goal
		nowGoalXZ.NTXZSet (dGData.nextPosition.xz);
		endCount = nowGoalXZ.XZ2No (); 
		//goal node
		mapNode[endCount].currentPositionXZ.NTXZSet (nowGoalXZ);
		mapNode[endCount].cost = 0;
		mapNode[endCount].attribute = attributeGoal;
	}

	//1loop
	void RootSearch() {
		choiceRet = ChoicePop (0);
		if (choiceRet == true){	//extraction best node from open node
			//from
			wkst1XZ.NTXZSet (checkNode.currentPositionXZ);
			wkCostFromStart = checkNode.costFromStart + 1;
			listCount1 = wkst1XZ.XZ2No ();
			//判定
			directBit = 1;
			for (directCount=0; directCount<4; directCount++, directBit <<= 1){
				if ((mapDataSym[listCount1].directBit&directBit) != 0){
					wkst2XZ.XZSet (wkst1XZ.x + differencePosition [directCount,0], wkst1XZ.z + differencePosition [directCount,1]);	//to
					listCount2 = wkst2XZ.XZ2No ();
					if (mapDataSym[listCount2].LockSwitchCheck() && mapDataSym[listCount2].cost > 0){
						if (mapNode[listCount2].attribute == attributeGoal){			//goal
							mapNode[listCount2].parentPositionXZ.NTXZSet (wkst1XZ);
							mapNode[listCount2].parentDirection = directCount;
							CheckNodeListAdd(listCount2);				//record history closed node
							oldGoalXZ.NTXZSet (nowGoalXZ);
							goalCount = listCount2;
							searchProc = 2;
							break;
						}else if (mapNode[listCount2].attribute == attributeNoCheck){	//unchecked
							wkCostToGoal = CalDistance (wkst2XZ, nowGoalXZ);
							//set node
							mapNode[listCount2].currentPositionXZ.NTXZSet (wkst2XZ);
							mapNode[listCount2].parentPositionXZ.NTXZSet (wkst1XZ);
							mapNode[listCount2].parentDirection = directCount;
							mapNode[listCount2].cost = wkCostToGoal + wkCostFromStart;
							mapNode[listCount2].costToGoal = wkCostToGoal;
							mapNode[listCount2].costFromStart = wkCostFromStart;
							mapNode[listCount2].attribute = attributeChecked;
							//priopity queue & history of opened node
							choiceRet = ChoicePush (listCount2);
							if (choiceRet) {
								choiceRet = CheckNodeListAdd(listCount2);
								if (choiceRet) {
									choiceFlg = true;
								}
							}
							// The node that could not be recorded is reset here, because
							// MapNodeClear only resets recorded nodes and would otherwise leave it
							// marked as opened for the next search.
							if (!choiceRet) {					//if class count is over limit, initialize MapNode...
								MapNodeOneClear (listCount2);
								break;
							}
						}else if (mapNode[listCount2].attribute == attributeChecked){
							wkCostToGoal = CalDistance (wkst2XZ, nowGoalXZ);
							wkCostAll = wkCostToGoal + wkCostFromStart;
							if (wkCostAll < mapNode[listCount2].cost){
								//set node
								mapNode[listCount2].parentPositionXZ.NTXZSet (wkst1XZ);
								mapNode[listCount2].parentDirection = directCount;
								mapNode[listCount2].cost = wkCostAll;
								mapNode[listCount2].costToGoal = wkCostToGoal;
								mapNode[listCount2].costFromStart = wkCostFromStart;
								//priopity queue
								choiceRet = ChoicePush (listCount2);
								if (choiceRet) {
									choiceRet = CheckNodeListAdd(listCount2);
									if (choiceRet) {
										choiceFlg = true;
									}
								}
								if (!choiceRet) {					//if class count is over limit, initialize MapNode...
									MapNodeOneClear (listCount2);
									break;
								}
							}
						}
					}
				}
			}
		}
		if (choiceRet) {
			if (choiceFlg) {
				ChoiceSort (0, choiceNodeCount - 1);
				choiceFlg = false;
			}
		}else{
			searchProc = 100;
		}
	}

	/// <summary>
	/// Follows parent links from the goal back to the start; moveRoot[count-1] is the start, so
	/// [count-2] is the first step and its parentDirection is the move to make. Example:
	/// start→A→goal gives [goal, A, start], and A is used. If the goal is next to the start,
	/// [count-2] is the goal, whose cost was set to 0, so no move (0) is written.
	/// </summary>
	void RootSet() {
		moveRootCount = 0;
		//検索したノードを時系列で並び変え
		MoveRootAdd (goalCount);
		while (moveRoot[moveRootCount - 1].attribute != attributeStart){
			MoveRootAdd (moveRoot[moveRootCount - 1].parentPositionXZ.XZ2No());
			if (moveRootCount >= 2499){
				break;
			}
		}

		if (moveRootCount > 0) {
			if (moveRoot [moveRootCount - 2].cost > 0) {
				setOKFlg = false;
				switch (moveRoot [moveRootCount - 2].parentDirection) {
				case 0//up
						:
					if (nTASE.CheckMoveArea (new NTPositionXZ (nowPosition2.xz.x, nowPosition2.xz.z + 1))) {//up
						setOKFlg = true;	
					}
					break;
				case 1//right
						:
					if (nTASE.CheckMoveArea (new NTPositionXZ (nowPosition2.xz.x + 1, nowPosition2.xz.z))) {//right
						setOKFlg = true;	
					}
					break;
				case 2//down
						:
					if (nTASE.CheckMoveArea (new NTPositionXZ (nowPosition2.xz.x, nowPosition2.xz.z - 1))) {//down
						setOKFlg = true;	
					}
					break;
				case 3//left
						:
					if (nTASE.CheckMoveArea (new NTPositionXZ (nowPosition2.xz.x - 1, nowPosition2.xz.z))) {//left
						setOKFlg = true;	
					}
					break;
				}
				if (setOKFlg){
					nTASE.data.searchMoveDir [moveNo] = 1<<moveRoot[moveRootCount-2].parentDirection;
				} else {
					nTASE.data.searchMoveDir [moveNo] = 0;
				}
			}else{
				nTASE.data.searchMoveDir [moveNo] = 0;
			}
		} else {
			nTASE.data.searchMoveDir [moveNo] = 0;
		}
	}

	void MapNodeOneClear(int nodeNo) {
		if (nodeNo >= 0 && nodeNo < 2500){
			mapNode[nodeNo].currentPositionXZ.XZSet (0,0);
			mapNode[nodeNo].parentPositionXZ.XZSet (0,0);
			mapNode[nodeNo].parentDirection = 0;
			mapNode[nodeNo].cost = 0;
			mapNode[nodeNo].costToGoal = 0;
			mapNode[nodeNo].costFromStart = 0;
			mapNode[nodeNo].attribute = attributeNoCheck;//->0
		}
	}

	/// <summary>
	/// Leaves every cell back in the "not reached" state, so the next search can trust the
	/// attribute values without reallocating nodes.
	/// </summary>
	void MapNodeClear() {
		if (checkNodeListCount > 0) {
			for (cnt1 = 0; cnt1<checkNodeListCount; cnt1++){
				listCount1 = checkNodeNoList [cnt1];
				MapNodeOneClear (listCount1);
			}
		}
		MapNodeOneClear (endCount);	//endnoreset
		choiceNodeCount = 0;
		checkNodeListCount = 0;
	}

	void MoveRootAdd(int addNo){
		moveRoot[moveRootCount++] = mapNode [addNo];
	}

	bool CheckNodeListAdd (int addNo){
		if (checkNodeListCount < checkNodeListCountMax) {
			checkNodeNoList [checkNodeListCount] = addNo;
			checkNodeList[checkNodeListCount++] = mapNode [addNo];	//優先度順
			retbool = true;
		} else {
			retbool = false;
		}
		return retbool;
	}

	/// <summary>
	/// An integer distance where a diagonal counts as a step and a half: dx + dz - min(dx,dz)/2.
	/// Example: from (0,0) to (3,5), 3 + 5 - 3/2 = 8 - 1 = 7.
	/// </summary>
	int CalDistance(NTPositionXZ pos1XZ, NTPositionXZ pos2XZ ) {
		wkDistXZ.x = Mathf.Abs (pos1XZ.x - pos2XZ.x);
		wkDistXZ.z = Mathf.Abs (pos1XZ.z - pos2XZ.z);
		wkdist = (wkDistXZ.x >= wkDistXZ.z) ? wkDistXZ.z : wkDistXZ.x;
		wkdist /= 2;
		return ((wkDistXZ.x + wkDistXZ.z - wkdist));
	}

	/// <summary>
	/// Removes the node at listIndexNo by shifting the later nodes left; it returns false when the
	/// list is empty, so the caller ends the search.
	/// </summary>
	bool ChoicePop(int listIndexNo) {
		checkNode = choiceNode [listIndexNo];
		if (choiceNodeCount > 0) {		//pop 削除
			for (cnt1 = listIndexNo + 1, cnt2=listIndexNo; cnt1 < choiceNodeCount; cnt1++, cnt2++) {
				choiceNode[cnt2] = choiceNode[cnt1];
			}
			--choiceNodeCount;
			retbool = true;
		} else {
			retbool = false;
		}
		return retbool;
	}

	bool ChoicePush(int pushNo) {
		if (choiceNodeCount < 2499) {
			choiceNode [choiceNodeCount++] = mapNode [pushNo];	//優先度順
			retbool = true;
		} else {
			retbool = false;
		}
		return retbool;
	}
	/// <summary>
	/// Orders first by total cost, then by distance to the goal, then by steps from the start.
	/// Fully equal nodes return -1, so an element compared with itself never counts as greater.
	/// </summary>
	int ChoiceCompare(int a, int b) {					//if a>b -> 1, a<b ->-1, a=b ->-1
		if (choiceNode[a].cost == choiceNode[b].cost) {
			if (choiceNode[a].costToGoal == choiceNode[b].costToGoal) {
				if (choiceNode[a].costFromStart > choiceNode[b].costFromStart) {
					retint = 1;
				} else {
					retint = -1;
				}
			} else if (choiceNode[a].costToGoal > choiceNode[b].costToGoal) {
				retint = 1;
			} else {
				retint = -1;
			}
		} else if (choiceNode[a].cost > choiceNode[b].cost) {
			retint = 1;
		} else {
			retint = -1;
		}
		return retint;
	}
	/// <summary>
	/// Quicksort that keeps the pivot by index and moves that index along when a swap moves the
	/// pivot. The scans stop at an element that is not strictly on the wrong side, and at worst at
	/// the pivot itself, which acts as a sentinel.
	/// </summary>
	void ChoiceSort(int st, int ed) {		//quick sort //[st】!! <= 【p】 <=【ed】
		wkst = st;
		wked = ed;
		pivot = (wkst + wked) / 2;
		while (true) {
			while (ChoiceCompare (pivot, wkst) != -1) {		//if pivot>wkst, next
				wkst++;
			}
			while (ChoiceCompare (wked, pivot) != -1) {	//if wked>pivot, next
				wked--;
			}
			if (wkst >= wked) {
				break;
			}
			if (pivot == wkst) {
				pivot = wked;
			} else if (pivot == wked) {
				pivot = wkst;
			}
			//swap
			wkNode = choiceNode [wkst];
			choiceNode [wkst++] = choiceNode [wked];
			choiceNode [wked--] = wkNode;
		}
		if (st < (wkst - 1)) {	//左
			ChoiceSort (st, (wkst - 1));
		}
		if ((wked + 1) < ed) {	//右
			ChoiceSort ((wked + 1), ed);
		}
	}
}
