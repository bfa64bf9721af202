/*
 * Holds per-play scenario state: the current and maximum index into the scenario indexer, the
 * stage view data, jump target names and the list of scenes reached. The scene methods ignore
 * empty names and store each name at most once. GetSceneLog and GetSceneLogCheck give the same
 * answer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AvgSystem {
	//公開管理用のクラス
	[System.Serializable]
	public class avgDataControlUser {	

		//シーン遷移用メモ
		//インデクスナンバー
		public int indexNum;
		//インデクスナンバーのマックス
		public int indexMax;
		//簡易シナリオインデックスクラス
		public avgDataControlIndexer indexerData;
		//データがロードちゅうかどうか
		public bool onLoaded;

		//ステージのデータ
		public avgViewControlData stage;

		//遷移先アセット情報
		public string filename = string.Empty;
		public string jumpfile = string.Empty;
		public string jumplabel = string.Empty;
		//－－－－－－－－－－－－－－－－－－－－－－－－－
		//簡易シナリオデータ
		//－－－－－－－－－－－－－－－－－－－－－－－－－
		public bool indexerMode;

		//-----------
		//シーン履歴
		//-----------
		//簡易シナリオの履歴
		public List<string> scenarioLog;

		//-----------
		//公開シナリオ周りの情報を初期化
		//-----------
		public avgDataControlUser() {
			//----
			indexNum = 0;
			indexMax = 0;
			filename = string.Empty;
			jumpfile = string.Empty;
			jumplabel = string.Empty;
			// Starts with indexer mode off and an empty indexer and scene list, so a fresh
			// instance has no history.
			indexerMode = false;
			//----
			indexerData = new avgDataControlIndexer ();
			//時系列
			scenarioLog = new List<string> ();
		}

		//--------------------
		//場面を読み込んだ
		//--------------------
		//scenarioLog,
		public bool SetSceneLog(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}
			//サーチしてリストに加えない
			if (!scenarioLog.Contains (fn)) {
				// Returns true only the first time a name is added, so callers can tell a new
				// scene from a revisit.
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
			return scenarioLog.Contains (fn);
		}
		//--------------------
		//場面を読んでいるか確認する
		//--------------------
		public bool GetSceneLogCheck(string fn) {
			//ブランクだったらない
			if (fn == string.Empty) {
				return false;
			}
			return scenarioLog.Contains (fn);
		}
	}
}
