/*
 * Keeps the play history: which text lines of each file were read, and which scenes, images and
 * BGM were reached. Each Set method ignores an empty name, adds a name only once and returns
 * whether it was new. The matching Get and Check methods report membership, some by exact name and
 * some by substring. sceneSkipCheck combines option settings with the scene list to decide whether
 * tagged scenes may be skipped. sceneSkipSave records such tags here and in the user data's scene
 * log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AvgSystem {
	//公開管理用のクラス
	[System.Serializable]
	public class avgDataControlSystem{
		/// <summary>
		/// One entry per scenario file, each holding the indices of the lines already shown from
		/// it.
		/// </summary>
		public List<ScenarioLogDataSet> lineLog; //テキストの既読管理
		public List<string> scenarioLog;	//シナリオファイルの既読管理
		public List<string> imageLog;		//画像表示した履歴の管理
		public List<string> bgmLog;		//BGM再生履歴の管理

		//テキストの既読状態をSET
		[System.Serializable]
		public class ScenarioLogDataSet {
			public string name;
			public List<int> txtLog;
			public ScenarioLogDataSet() {
				name = string.Empty;
				txtLog = new List<int> ();
			}
		}

		public avgDataControlSystem() {
			//名称リスト一覧
			bgmLog = new List<string>();
			imageLog = new List<string>();
			//リストの初期化
			lineLog = new List<ScenarioLogDataSet> ();
			scenarioLog = new List<string> ();
		}

		//--------------------
		//テキストの既読状態をSET
		//lineLog,scenarioLog
		//--------------------
		public bool SetReadLog(string fn, int idx) {
			// Returns whether the line was already read and records it if not: the first call with
			// ("s1", 3) returns false, and a repeat returns true.
			if (fn == string.Empty) {
				return false;
			}

			int fileIndex = lineLog.FindIndex(a => a.name == fn);
			ScenarioLogDataSet ls;
			//ファイル名の登録がなかったら
			if (fileIndex == -1) {
				//追加
				ls = new ScenarioLogDataSet ();
				ls.name = fn;
				ls.txtLog.Clear ();
				lineLog.Add (ls);
			} else {
				//取得
				ls = lineLog[fileIndex];
			}
			//テキスト番号の重複がないか？
			if (ls.txtLog.FindIndex (a => a == idx) == -1) {
				//未読なので記録する
				ls.txtLog.Add (idx);
				return false;
			}

			return true;
		}
		//--------------------
		public bool GetReadLog(string fn, int idx) {
			// An empty log or an unknown file counts as unread.
			if (lineLog.Count == 0) {
				return false;			
			}

			ScenarioLogDataSet ls = lineLog.Find (a => a.name == fn);

			if (ls == null) {
				return false;
			}

			//テキスト番号の重複がないか？
			if (ls.txtLog.FindIndex (a => a == idx) == -1) {
				return false;
			}

			return true;
		}

		//既読スキップ用の記録
		public bool SetSceneLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//サーチしてリストに加えない
			if (scenarioLog.FindIndex (a => a == fn) == -1) {
				//リストに加える
				scenarioLog.Add (fn);
				return true;
			}
			return false;
		}
		//--------------------
		public bool GetSceneLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//リストの状態を返す
			return !(scenarioLog.FindIndex (a => a == fn) == -1);
		}
		/// <summary>
		/// Gives the same answer as GetSceneLog, comparing with Equals instead of ==.
		/// </summary>
		public bool GetSceneLogCheck(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//リストの状態を返す
			return !(scenarioLog.FindIndex (a => a.Equals(fn)) == -1);
		}
		//--------------------
		//既読スキップ用の記録
		public bool SetImageLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//サーチしてリストに加えない
			if (imageLog.FindIndex (a => a == fn) == -1) {
				//リストに加える
				imageLog.Add (fn);
				return true;
			}
			return false;
		}
		//--------------------
		//表示されているか
		public bool CheckImageLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//リストの状態を返す
			return !(imageLog.FindIndex (a => a == fn) == -1);
		}
		//--------------------
		//表示されているか
		public bool CheckImageLog2(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				// Empty input is rejected before the partial match below, where any logged name
				// containing fn counts, so "bg01" also finds "bg01_night".
				return false;
			}

			//リストの状態を返す
			return !(imageLog.FindIndex (a => a.IndexOf (fn) != -1) == -1);
		}

		//--------------------
		//表示されているか
		public List<string> GetImageLog2(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				// Empty input gives null rather than an empty list; otherwise every logged name
				// containing fn is returned.
				return null;
			}

			//リストの状態を返す
			return imageLog.FindAll (a => a.IndexOf (fn) != -1);
		}

		//--------------------
		//BGM再生の既読スキップ用の記録
		public bool SetBgmLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}

			//サーチしてリストに加えない
			if (bgmLog.FindIndex (a => a == fn) == -1) {
				//リストに加える
				bgmLog.Add (fn);
				return true;
			}
			return false;
		}
		//--------------------
		//BGM再生の既読スキップ用の記録
		public bool CheckBgmLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}
			//リストの状態を返す
			return !(bgmLog.FindIndex (a => a == fn) == -1);
		}

		//--------------------
		//場面スキップの可否を整理する
		public bool sceneSkipCheck(string tg, AvgOptionDataSet op) {
			// True if any non-empty tag qualifies. A skip level of 1 skips unconditionally, and a
			// level above 1 skips only scenes already in scenarioLog. The save-name tests search
			// the whole tg string, while the log test uses the single tag t. Example: tg "A;B"
			// containing sceneSkipSaveS with sceneSkipS 2 returns true if "A" or "B" is logged.
			// The third branch needs sceneSkipH above zero, sceneSkipTag present and sceneSkipT
			// set.
			bool ret = false;
			//設定の判断
			string[] tgs = tg.Split (';');
			foreach (string t in tgs) {
				if (t == string.Empty) {
					continue;
				}

				//シーンスキップフラグ
				if (op.sceneSkipS > 0 && tg.IndexOf (op.sceneSkipSaveS) != -1) {
					if (op.sceneSkipS > 1) {
						if (GetSceneLogCheck (t) == true) {
							ret = true;
						}
					} else {
						ret = true;
					}
				} else if (op.sceneSkipH > 0 && tg.IndexOf (op.sceneSkipSaveH) != -1) {
					if (op.sceneSkipH > 1) {
						if (GetSceneLogCheck (t) == true) {
							ret = true;
						}
					} else {
						ret = true;
					}
				} else if (op.sceneSkipH > 0 && tg.IndexOf (op.sceneSkipTag) != -1 && op.sceneSkipT == true) {
					ret = true;
				}
			}
			return ret;

		}
		//--------------------
		//もし保存用の指示だったらリストに保存することで記録を残す
		public bool sceneSkipSave(string tgs, AvgOptionDataSet op) {
			// Every matching tag is logged, but ret keeps only the result for the last matching
			// tag: true if that one was newly added.
			bool ret = false;

			string[] tg = tgs.Split (';');
			foreach (string t in tg) {
				if (t == string.Empty) {
					continue;
				}

				//シーンスキップ記録
				if (t.IndexOf (op.sceneSkipSaveS) != -1 || t.IndexOf (op.sceneSkipSaveH) != -1) {
					ret = SetSceneLog (t);
					// The same tag also goes into the user data's own scene log, so both histories
					// hold it.
					gameDatas.Instance.avgDataUser.SetSceneLog (t);
				}
			}
			return ret;
		}
	}
}
