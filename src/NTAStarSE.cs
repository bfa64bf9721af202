/*
 * Plans the next grid step for an enemy on a 50×50 cell map, driven each frame by the AStarMain
 * coroutine that NTAStarInit starts. For enemy type 1 a small state machine predicts the enemy's
 * next cell and tests the symbol map at dGData.nowPosition. It then stores a random fallback
 * direction, runs A* toward dGData.nextPosition, and walks parent links back to the first step.
 * The open list (choiceNode) is kept ordered by a quicksort, and every touched mapNode index is
 * logged so only those nodes are reset after a search. The result goes into one slot of
 * nTASE.data.searchMoveDir and is signalled with moveFlg; enemy type 2 only picks a random
 * direction.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NTAStarSE:MonoBehaviour
{
	// ----- ----- ----- ----- ----- NTSE
	public GameObject player;
	public GameObject dGD;								// DataGroup

	DGData dGData;

	ActSymbolEncountControl actSE;
	NTActSymbolEncount nTASE;
	Transform myTransform;

	// ----- ----- ----- ----- ----- AStar
	int[,] differencePosition
		= new int[4, 2]{ { 0,  1 }, 					// [n][0]:x, [n][1]:z
						 { 1,  0 }, 					// [n]:0 = N, 1 = E, 2 = S, 3 = W
						 { 0, -1 }, 
						 {-1,  0 } };
	
	NTMapDataSym[] mapDataSym;							// マップデータ
	/// <summary>
	/// One node per map cell, indexed by XZ2No; the 2500 entries match the 0..49 x and z bounds
	/// checked in RandomMove.
	/// </summary>
	NTNode[] mapNode 
		= new NTNode[2500];								// 探索マップサイズ
	
	int choiceNodeCount;								// Open
	/// <summary>
	/// Open list. After ChoiceSort its best node is at index 0. A node can appear more than once
	/// when a cheaper path pushes it again.
	/// </summary>
	NTNode[] choiceNode
		= new NTNode[2500];								// 探索マップサイズ
	
	NTNode checkNode;									// Done
	
	int checkNodeListCount;								// Done(デバッグ用)
	NTNode[] checkNodeList
		= new NTNode[2500];								// 探索マップサイズ
	/// <summary>
	/// Indices of every node written during a search, so MapNodeClear resets only those.
	/// CheckNodeListAdd caps this at 15 entries, which also bounds how far one search can spread.
	/// </summary>
	int[] checkNodeNoList
		= new int[2500];								// 探索マップサイズ

	/// <summary>
	/// 1 = start and run A*, 2 = build the route, 100 = reset and order the move; RootSearchMain
	/// advances one state per frame.
	/// </summary>
	int searchProc = 1;									// 探索状態
	
	NTPosition searchPosition    					// 検索中主人公位置
		= new NTPosition(-1, -1);
	
	NTPosition nowPosition 							// 探索基準位置
		= new NTPosition(0, 0);
	NTPosition nowPosition2							// 探索基準位置
		= new NTPosition(0, 0);
	NTPosition sttPosition      					// 探索開始座標　検索範囲左下
		= new NTPosition(0, 0);
	NTPosition endPosition                       	// 探索終了座標　検索範囲右上
		= new NTPosition(0, 0);
	public NTTurnCount searchTurn;                  // 探索ターン数
	NTPositionXZ nowGoalXZ							// 探索ゴール座標
		= new NTPositionXZ(-1, -1);
	NTPositionXZ oldGoalXZ							// 前回探索ゴール座標
		= new NTPositionXZ(-1, -1); 
	
	/// <summary>
	/// Slot of searchMoveDir to fill, always the one other than nTASE.data.moveNo.
	/// </summary>
	int moveNo;
	
	int attributeStart = 10000;							// 開始ノードの属性
	int attributeGoal = 20000;							// ゴールノードの属性
	/// <summary>
	/// Left at its default of 0. Start (10000) and goal (20000) match neither the unvisited nor the
	/// evaluated branch in RootSearch, so the start node is never queued again.
	/// </summary>
	int attributeNoCheck;								// 未評価の属性
	int attributeChecked = -1;							// 評価済みの属性
	
	int listCount1;
	int listCount2;
	int endCount;										// 探索終了マスIndex番号
	int goalCount = -1;									// 探索成功したゴール番号保存用

	int directBit;										// レーダー方向1bit
	int directCount;									// レーダーAdd方向
	
	NTPositionXZ wkst1XZ							// 評価対象ノード（xz）
		= new NTPositionXZ(0, 0);
	NTPositionXZ wkst2XZ							// 評価ノード（xz）
		= new NTPositionXZ(0, 0);
	
	int wkCostFromStart;						        // 評価対象ノードの「移動コスト」
	int wkCostToGoal;									// 評価使っている「ヒューリスティック推定値」
	int wkCostAll;										// 評価使っている「評価総コスト値」
	
	bool choiceFlg;
	bool choiceRet 										// 継続用
		= false;
	NTPositionXZ wkDistXZ							// 距離計算用
		= new NTPositionXZ(-1, -1);
	
	int wkdist;											// 距離計算用
	int cnt1;											// Choice用Popワーク
	int cnt2;											// Choice用Popワーク
	
	bool retbool;
	int retint;
	int wkst;											// Sort用
	int wked;											// Sort用
	int pivot;											// Sort用
	NTNode wkNode;										// Sort用
	
	NTNode[] moveRoot
		= new NTNode[2500];								// 探索マップサイズ
	int moveRootCount;
	
	bool startFlg = false;
	public bool searchNextFlg = false;
	
	public bool searchEndFlg = false;
	public bool searchPlayerFlg = false;
	
	public int procSwitch = 0;
	
	/// <summary>
	/// These initial values are discarded, because RandomMove clears the list before filling it.
	/// </summary>
	List<int> mdlist = new List<int>(){1, 2, 4, 8, 1, 2, 4, 8, 0};
	
	NTPositionXZ wkCheckPosition = new NTPositionXZ(0, 0);

	// ----- ----- ----- ----- ----- 初期処理
	void Awake()
	{
		dGData = dGD.GetComponent<DGData>();			// DGData
		actSE = GetComponent<ActSymbolEncountControl>();// ASE
		nTASE = actSE.actSymbolEncount;					// NTASE

		myTransform = transform;

		searchProc = 1;
	}
	
	// ----- ----- ----- ----- ----- 初期化
	public void NTAStarInit()
	{
		// ------- ------- ------- -------
		for(int cnt = 0; cnt < 2500; cnt++){
			// All three arrays get the same placeholder node, marked unvisited with
			// attributeNoCheck.
			mapNode[cnt] = new NTNode
										(
											-1,
											-1,
											-1,
											-1,
											attributeNoCheck,
											-1,
											-1,
											-1,
											0
										);

			choiceNode[cnt] = new NTNode
										(
											-1,
											-1,
											-1,
											-1,
											attributeNoCheck,
											-1,
											-1,
											-1,
											0
										);

			checkNodeList[cnt] = new NTNode
										(
											-1,
											-1,
											-1,
											-1,
											attributeNoCheck,
											-1,
											-1,
											-1,
											0
										);
		}
		
		// ------- ------- ------- -------
		mapDataSym = actSE.mapDataSym;
		searchTurn = actSE.searchTurn;

		// Gives both searchMoveDir slots a direction before the first search runs.
		SetSearch();
		RandomMove(0);
		RandomMove(1);

		startFlg = true;
		
		StartCoroutine("AStarMain");
	}
	
	IEnumerator AStarMain ()
	{
		while(true){
			if(!dGData.initFlg && startFlg){
				if(procSwitch == 0){
					// A request while idle starts a search; a second request while one is running
					// stops it and sets searchCanselFlg.
					if(nTASE.data.searchNextFlg && !searchNextFlg){
						nTASE.data.searchNextFlg = false;	// 探索開始指示
						searchNextFlg = true;				// 探索開始指示
						nTASE.data.searchCanselFlg = false;
					}else if(nTASE.data.searchNextFlg && searchNextFlg){
						nTASE.data.searchNextFlg = false;	// 探索開始指示
						searchNextFlg = false;				// 探索開始指示
						nTASE.data.searchCanselFlg = true;
					}

					if(searchNextFlg){
						nowPosition = actSE.nowPosition;

						RootSearchMain();
					}

				}else if(procSwitch == 2){
					
					// The A* branch sets procSwitch to 2, so the search keeps advancing every
					// frame until its state machine sets procSwitch back to 0, whatever
					// searchNextFlg holds.
					nowPosition = actSE.nowPosition;
					RootSearchMain();
				}
			}
			yield return null;
		}
	}
	
	// ----- ----- ----- ----- ----- 最短経路探索
	void RootSearchMain()
	{
		switch(nTASE.data.enemyType){
		case 1:
			// ----- AStar
			
			procSwitch = 2;
			
			switch(searchProc){
			case 1:												// 開始
				if(nTASE.data.searchFlg){
					SetSearch();
					SetMoveNo();

					if(SearchPlayer()){
						if(!nTASE.data.searchCanselFlg){
							// Stores a random step first, so this direction is used if A* ends
							// without reaching the goal.
							RandomMove(moveNo);
							RootStartGoalSet();
							
							// AStar探索
							while(searchProc == 1){
								RootSearch();
							}
						}else{
							nTASE.data.moveFlg = true;				// 移動指示
							searchNextFlg = false;					// タートル処理停止
							procSwitch = 0;
						}

					}else{
						RandomMove(moveNo);

						nTASE.data.moveFlg = true;				// 移動指示
						searchProc = 1;
						searchNextFlg = false;					// タートル処理停止
						procSwitch = 0;
					}
				}else{
					nTASE.data.moveFlg = true;					// 移動指示
					searchProc = 1;
					searchNextFlg = false;						// タートル処理停止
					procSwitch = 0;
				}
				break;

			case 2:												// 最短経路作成
				if(!nTASE.data.searchCanselFlg){
					// When cancelled the fallback random direction is left in place.
					RootSet();
				}
				searchProc = 100;

				break;
			case 100:											// 終了
				// Must run before the next search, or the leftover attributes would be read as
				// evaluated nodes.
				MapNodeClear();
				
				nTASE.data.moveFlg = true;						// 移動指示
				searchProc = 1;

				searchNextFlg = false;							// タートル処理停止
				procSwitch = 0;

				break;
			}
			
			break;

		case 2:

			// Type 2 never searches; it only picks a random direction from the predicted cell.
			if(nTASE.data.searchFlg){
				procSwitch = 1;
				SetSearch();
				SetMoveNo();

				RandomMove(moveNo);

				nTASE.data.moveFlg = true;				// 移動指示
				searchNextFlg = false;					// タートル処理停止
				procSwitch = 0;
			}
			break;
			
		case 100:
			break;
			
		case 101:
			break;
			
		}
	}

	// ----- ----- ----- ----- ----- 主人公発見判定
	bool SearchPlayer()
	{
		// When CompXZ with 3 matches the enemy's predicted cell against dGData.nextPosition, the
		// route step is skipped and only the move is ordered.
		if(nowPosition2.xz.CompXZ(dGData.nextPosition.xz, 3) == true){
			nTASE.data.searchCanselFlg = true;
		}

		// The result is also kept in searchPlayerFlg, which decides whether RandomMove may offer
		// "stay".
		return (searchPlayerFlg = mapDataSym[dGData.nowPosition.xz.XZ2No()].cost > -1) ? true : false;
	}

	void SetMoveNo()
	{
		moveNo = (nTASE.data.moveNo == 0) ? 1 : 0;
	}

	void SetSearch()
	{
		nowPosition2.NTPSet(actSE.nextPosition);

		// Direction bits are 1 = north (+z), 2 = east (+x), 4 = south (−z) and 8 = west (−x). A
		// value of 0 leaves the position unchanged.
		switch(nTASE.data.searchMoveDir[nTASE.data.moveNo]){
		case 1:		// 北
			nowPosition2.xz.AddZ2(1);
			break;
		case 2:		// 東
			nowPosition2.xz.AddX2(1);
			break;
		case 4:		// 南
			nowPosition2.xz.SubZ2(1);
			break;
		case 8:		// 西
			nowPosition2.xz.SubX2(1);
			break;
		default:	// コケ
			break;
		}
		
		// Box of ±searchRangeSE around the predicted cell.
		sttPosition.NTPSet(nowPosition2);
		sttPosition.xz.SubX2(nTASE.data.searchRangeSE.xz.x);
		sttPosition.xz.SubZ2(nTASE.data.searchRangeSE.xz.z);
		
		endPosition.NTPSet(nowPosition2);
		endPosition.xz.AddX2(nTASE.data.searchRangeSE.xz.x);
		endPosition.xz.AddZ2(nTASE.data.searchRangeSE.xz.z);
		
		sttPosition.VTSet();
		endPosition.VTSet();
	}

	void RandomMove(int mvno)
	{
		mdlist.Clear();
		
		// Each neighbour must lie inside 0..49 and pass the cell's CheckDirect2 test, and its cost
		// must be above 0.
		if(nowPosition2.xz.z < 49){
			if(mapDataSym[nowPosition2.xz.XZ2No()].CheckDirect2(1) == true){
				wkCheckPosition.NTXZSet(nowPosition2.xz);
				wkCheckPosition.AddZ2(1);

				if(mapDataSym[wkCheckPosition.XZ2No()].cost > 0){
					mdlist.Add(1);
					mdlist.Add(1);
				}
			}
		}
		
		if(nowPosition2.xz.x < 49){
			if(mapDataSym[nowPosition2.xz.XZ2No()].CheckDirect2(2) == true){
				wkCheckPosition.NTXZSet(nowPosition2.xz);
				wkCheckPosition.AddX2(1);

				if(mapDataSym[wkCheckPosition.XZ2No()].cost > 0){
					mdlist.Add(2);
					mdlist.Add(2);
				}
			}
		}

		if(nowPosition2.xz.z > 0){
			if(mapDataSym[nowPosition2.xz.XZ2No()].CheckDirect2(4) == true){
				wkCheckPosition.NTXZSet(nowPosition2.xz);
				wkCheckPosition.SubZ2(1);

				if(mapDataSym[wkCheckPosition.XZ2No()].cost > 0){
					mdlist.Add(4);
					mdlist.Add(4);
				}
			}
		}

		if(nowPosition2.xz.x > 0){
			if(mapDataSym[nowPosition2.xz.XZ2No()].CheckDirect2(8) == true){
				wkCheckPosition.NTXZSet(nowPosition2.xz);
				wkCheckPosition.SubX2(1);

				if(mapDataSym[wkCheckPosition.XZ2No()].cost > 0){
					mdlist.Add(8);
					mdlist.Add(8);
				}
			}
		}

		// A stay option (0) is only offered while the player's cell is not found.
		if(!searchPlayerFlg){
			mdlist.Add(0);
		}

		if(mdlist.Count > 0){
			// Open directions are added twice and stay once. Example: north and east open with no
			// player gives {1,1,2,2,0}. The 120 values mod 5 fall evenly, so each direction has
			// 2/5 and stay 1/5.
			nTASE.data.searchMoveDir[mvno] = mdlist[(UnityEngine.Random.Range(0, 120) % mdlist.Count)];
		}else{
			nTASE.data.searchMoveDir[mvno] = 0;
		}
	}

	// ----- ----- ----- ----- ----- 探索スタートとゴールセット
	void RootStartGoalSet()									// 探索スタートとゴールセット
	{
		// ------- ------- ------- ------- ------- スタート
		// スタート位置は「現在位置」
		listCount2 = nowPosition2.xz.XZ2No();

		mapNode[listCount2].currentPositionXZ.NTXZSet(nowPosition2.xz);
		mapNode[listCount2].cost = 0;
		// The start has cost 0 and is logged so MapNodeClear resets it.
		mapNode[listCount2].attribute = attributeStart;
		
		ChoicePush(listCount2);
		CheckNodeListAdd(listCount2);

		// ------- ------- ------- ------- ------- ゴール
		nowGoalXZ.NTXZSet(dGData.nextPosition.xz);

		// endCount is kept so MapNodeClear can reset the goal even if it was never reached.
		endCount = nowGoalXZ.XZ2No();

		mapNode[endCount].currentPositionXZ.NTXZSet(nowGoalXZ);
		mapNode[endCount].cost = 0;
		mapNode[endCount].attribute = attributeGoal;
	}
	
	// ----- ----- ----- ----- ----- 探索
	// Pop：ノードの取り出し
	// Open組み込み：axov,number
	// Done組み込み：axov,number
	// Map組み込み　：axov,number
	void RootSearch()										// 最短経路探索
	{
		// ------- ------- ------- ------- ------- ノード選定
		// axの最小ノード抜き出し
		choiceRet = ChoicePop(0);
		
		if(choiceRet){
			wkst1XZ.NTXZSet(checkNode.currentPositionXZ);
			// Each step costs 1, so the cost from start is the step count along parent links.
			wkCostFromStart = checkNode.costFromStart + 1;
			
			listCount1 = wkst1XZ.XZ2No();					// 評価中ノードのインデックスカウンタ
			directBit = 1;
			for(directCount = 0; directCount < 4; directCount++, directBit <<= 1){	// 方向ビット初期化
				
				// Bit 1,2,4,8 pairs with differencePosition rows N,E,S,W, and directCount becomes
				// the stored parentDirection.
				if((mapDataSym[listCount1].directBit & directBit) != 0){
					// ----- ----- ----- ----- 評価ノードの候補検出
					wkst2XZ.XZSet(wkst1XZ.x + differencePosition[directCount, 0], wkst1XZ.z + differencePosition[directCount, 1]);
					
					listCount2 = wkst2XZ.XZ2No();

					if(mapDataSym[listCount2].LockSwitchCheck() && mapDataSym[listCount2].cost != -1){	// 未通過経路 存在しない経路
						// ----- ----- ----- ----- 探索継続か終了か判定
						if(mapNode[listCount2].attribute == attributeGoal){						// ゴールノードだったら
							mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);				// ゴールノードを評価ノードの子に設定
							mapNode[listCount2].parentDirection = directCount;					// ゴールノードを評価ノードの子に設定

							CheckNodeListAdd(listCount2);
							
							oldGoalXZ.NTXZSet(nowGoalXZ);										// OldGoalセット
							goalCount = listCount2;												// 探索成功したゴールインデックスを保存
							
							searchProc = 2;														// 最短経路作成
							
							break;
						}else{
							// ----- ----- ----- ----- 評価対象ノードなら属性変更してOpenにセット・更新
							if(mapNode[listCount2].attribute == attributeNoCheck){
								// ----- ----- ----- ----- 子ノードのコスト計算
								wkCostToGoal = CalDistance(wkst2XZ, nowGoalXZ);
								
								// 評価対象ノードをMAPに登録
								mapNode[listCount2].currentPositionXZ.NTXZSet(wkst2XZ);
								mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);
								mapNode[listCount2].parentDirection = directCount;
								// Total cost is the step count plus the CalDistance estimate, the
								// first key in ChoiceCompare.
								mapNode[listCount2].cost = wkCostToGoal + wkCostFromStart;
								mapNode[listCount2].costToGoal = wkCostToGoal;
								mapNode[listCount2].costFromStart = wkCostFromStart;
								
								// MAPで登録する属性
								mapNode[listCount2].attribute = attributeChecked;
								
								// Openにセット
								choiceRet = ChoicePush(listCount2);
								if(choiceRet){
									choiceRet = CheckNodeListAdd(listCount2);
									if(choiceRet){
										choiceFlg = true;
									}
								}
								
								if(choiceRet){
									// Skips the re-evaluation block below, which the node's new
									// attribute would otherwise enter.
									continue;
								}else{
									// The open list or the 15-entry log is full, so the node is
									// undone and the directions loop stops; choiceRet false then
									// ends the search.
									MapNodeOneClear(listCount2);
									break;
								}
							}
							
							// ----- ----- ----- ----- より経路が良い場合は属性変更してOpenにセット・更新
							if(mapNode[listCount2].attribute == attributeChecked){
								
								// ----- ----- ----- ----- 子ノードのコスト計算
								wkCostToGoal = CalDistance(wkst2XZ, nowGoalXZ);
								wkCostAll = wkCostToGoal + wkCostFromStart;
								
								// ----- ----- ----- ----- 経路コスト値が小さくなる場合は更新する
								if(wkCostAll < mapNode[listCount2].cost){
									
									// 経路コスト値が小さい場合は更新する
									mapNode[listCount2].parentPositionXZ.NTXZSet(wkst1XZ);
									mapNode[listCount2].parentDirection = directCount;
									mapNode[listCount2].cost = wkCostAll;
									mapNode[listCount2].costToGoal = wkCostToGoal;
									mapNode[listCount2].costFromStart = wkCostFromStart;
									
									// Openにセット
									choiceRet = ChoicePush(listCount2);
									if(choiceRet){
										choiceRet = CheckNodeListAdd(listCount2);
										if(choiceRet){
											choiceFlg = true;
										}
									}
									
									if(!choiceRet){
										MapNodeOneClear(listCount2);
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		
		if(choiceRet){
			if(choiceFlg){
				ChoiceSort(0, choiceNodeCount - 1);
				choiceFlg = false;
			}
		}else{
			// Reached when the open list is empty or a list was full; the fallback random
			// direction is used.
			searchProc = 100;
		}
	}
	
	void RootSet()
	{
		moveRootCount = 0;
		MoveRootAdd(goalCount);

		// Follows parent links from the goal back to the start, so moveRoot[0] is the goal and the
		// last entry is the start.
		while(moveRoot[moveRootCount - 1].attribute != attributeStart){								// スタート地点だったら
			MoveRootAdd(moveRoot[moveRootCount - 1].parentPositionXZ.XZ2No());
			if(moveRootCount >= 2499){
				break;
			}
		}

		if(moveRootCount > 0){
			if(moveRoot[moveRootCount - 2].cost > -1){
				// Entry count−2 is the first cell after the start; its parentDirection 0..3
				// shifted gives bits 1/2/4/8, e.g. east (1) → 2.
				nTASE.data.searchMoveDir[moveNo] = 1 << moveRoot[moveRootCount - 2].parentDirection;
			}else{
				nTASE.data.searchMoveDir[moveNo] = 0;
			}
		}
	}
	
	// 探索情報の初期化
	void MapNodeOneClear(int nodeNo)
	{
		if(nodeNo >= 0 && nodeNo < 2500){
			mapNode[nodeNo].currentPositionXZ.XZSet(0, 0);		// 生成ノードのポジションXZをセット
			mapNode[nodeNo].parentPositionXZ.XZSet(0, 0);		// 生成ノードの親ノードのポジションをセット
			mapNode[nodeNo].parentDirection = 0;				// 生成ノードの親ノードへの方向
			mapNode[nodeNo].cost = 0;							// 生成ノードのコスト
			mapNode[nodeNo].costToGoal = 0;						// 生成ノードのゴールまでの距離
			mapNode[nodeNo].costFromStart = 0;					// 生成ノードスタートまでの距離
			mapNode[nodeNo].attribute = attributeNoCheck;		// 探索中の属性（状態）
		}
	}
	
	// 探索情報の初期化
	void MapNodeClear()
	{
		// Resets only the logged nodes plus the goal, instead of all 2500.
		if(checkNodeListCount > 0){
			cnt1 = 0;
			while(cnt1 < checkNodeListCount){
				listCount1 = checkNodeNoList[cnt1];
				MapNodeOneClear(listCount1);
				cnt1++;
			}
		}
		MapNodeOneClear(endCount);
		
		choiceNodeCount = 0;
		checkNodeListCount = 0;
	}
	
	// 経路設定用リストにセット
	void MoveRootAdd(int addNo)									// 経路設定用リストにセット
	{
		moveRoot[moveRootCount++] = mapNode[addNo];
	}
	
	// 評価済みノードリストに追加
	bool CheckNodeListAdd(int addNo)							// 評価済みノードリストに追加
	{
		// With this limit a search logs at most 15 nodes, the start included.
		if(checkNodeListCount < 15){
			checkNodeNoList[checkNodeListCount] = addNo;
			checkNodeList[checkNodeListCount++] = mapNode[addNo];
			retbool = true;
		}else{
			retbool = false;
		}
		
		return retbool;
	}
	
	// 2点XZの距離
	int CalDistance(NTPositionXZ pos1XZ, NTPositionXZ pos2XZ)	// 2点XZの距離
	{
		// 別に差分取るだけなら2D使う必要ないですが(^^;)
		wkDistXZ.x = Mathf.Abs(pos1XZ.x - pos2XZ.x);
		wkDistXZ.z = Mathf.Abs(pos1XZ.z - pos2XZ.z);
		// Sum of the x and z gaps minus half the smaller gap. Example: dx 4, dz 2 gives 4+2−1 = 5,
		// and dx 3, dz 3 gives 6−1 = 5.
		wkdist = ((wkDistXZ.x >= wkDistXZ.z) ? wkDistXZ.z : wkDistXZ.x) / 2;
		
		return (wkDistXZ.x + wkDistXZ.z - wkdist);
	} 
	
	// ----- ----- ----- ----- ----- これより下はchoice関数
	
	// ノードPop
	bool ChoicePop(int listIndexNo)								// ノードPop
	{
		// checkNodeに最小ノードを取り出す
		checkNode = choiceNode[listIndexNo];
		
		// ノードの追詰
		if(choiceNodeCount > 0){
			// Shifts every later entry down by one, so the open list keeps its sorted order.
			cnt1 = listIndexNo + 1;
			cnt2 = listIndexNo;
			while(cnt1 < choiceNodeCount){
				choiceNode[cnt2] = choiceNode[cnt1];
				cnt1++;
				cnt2++;
			}
			choiceNodeCount--;
			retbool = true;
		}else{
			retbool = false;
		}
		
		return retbool;
	}
	
	// ノードPush
	bool ChoicePush(int pushNo)									// ノードPush
	{
		if(choiceNodeCount < 2499){
			choiceNode[choiceNodeCount++] = mapNode[pushNo];			// Openにプッシュ
			retbool = true;
		}else{
			retbool = false;
		}
		
		return retbool;
	}
	
	int ChoiceCompare(int a, int b)								// 評価比較
	{
		// Returns 1 when node a ranks after b: higher total cost, then higher costToGoal, then
		// higher costFromStart. It never returns 0, and a node compared with itself gives −1.
		if(choiceNode[a].cost == choiceNode[b].cost){					// 優先順位	1:総評価コスト	equal
			if(choiceNode[a].costToGoal == choiceNode[b].costToGoal){		// 優先順位	2:ゴールまでのコスト大	array > pivot return 1: then sortA	else return -1
				if(choiceNode[a].costFromStart > choiceNode[b].costFromStart){	// 優先順位	3:移動コスト			array > pivot return -1:	then sortB
					retint = 1;
				}else{
					retint = -1;
				}
			}else if(choiceNode[a].costToGoal > choiceNode[b].costToGoal){
				retint = 1;
			}else{
				retint = -1;
			}
		}else if(choiceNode[a].cost > choiceNode[b].cost){
			retint = 1;
		}else{
			retint = -1;
		}

		return retint;
	}
	
	void ChoiceSort(int st, int ed)								// クイックソート
	{
		wkst = st;
		wked = ed;
		pivot = (wkst + wked) / 2;
		
		while(true){
			// Because ChoiceCompare of the pivot with itself gives −1, both scans stop at the
			// pivot and stay inside st..ed.
			while(ChoiceCompare(pivot, wkst) == 1){
				wkst++;
			}
			
			while(ChoiceCompare(wked, pivot) == 1){
				wked--;
			}
			
			if(wkst >= wked){
				break;
			}
			
			// After a swap the pivot index follows the pivot element, because comparisons use the
			// index rather than a saved pivot node.
			if(pivot == wkst){
				pivot = wked;
			}else if(pivot == wked){
				pivot = wkst;
			}

			wkNode       = choiceNode[wkst];
			choiceNode[wkst++] = choiceNode[wked];
			choiceNode[wked--] = wkNode;
		}
		
		// Recurses on each side that still holds two or more entries.
		if(st < wkst - 1){
			ChoiceSort(st, wkst - 1);
		}
		
		if(wked + 1 < ed){
			ChoiceSort(wked + 1, ed);
		}
	}
}
