/*
 * Builds a small scenario index from a CSV text asset and resolves which entries each entry leads
 * to. SetDecode takes the first non-comment line as the index name and comment, then turns each
 * later line into an IndexList entry. Once every line is read, it converts up to five next-file
 * names per entry into list positions through searchIndex. execInvoke calls a public method of a
 * new AvgEventUser by name and passes it one string option.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

namespace AvgSystem {
	//公開管理用のクラス
	[System.Serializable]
	public class avgDataControlIndexer {

		[System.Serializable]
		public class IndexList {
			public string[] tag;
			public string filename;
			public string[] filenameNext;
			public int[] indexNext;
			public string saveName;
			public string invokeText;
			public string invokeTextOpt;
			public string[] selectText;

			/// <summary>
			/// Every array has five slots, pre-filled with empty strings or zeros, so parsing can
			/// write by index without null checks.
			/// </summary>
			public IndexList() {
				tag = new string[] {
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
				};
				filename = string.Empty;
				filenameNext = new string[] {
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
				};
				indexNext = new int[5];
				saveName = string.Empty;
				invokeText = string.Empty;
				invokeTextOpt = string.Empty;
				selectText = new string[] {
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
				};
			}
		}
		public List<IndexList> indexList;

		public string name = string.Empty;
		public string commment = string.Empty;

		public avgDataControlIndexer() {
			indexList = new List<IndexList>();
			clearIndexer();
		}
		//バッファをクリア
		public void clearIndexer() {
			name = string.Empty;
			commment = string.Empty;
			indexList.Clear();
		}
		///CSVを読み込んでインデックスを作る
		public void SetDecode(string fn, binaryLoad.LoadType md) {
			indexList.Clear();

			TextAsset textAsset = binaryLoad.Load<TextAsset>(fn,md);
			// Splitting on the two characters separately makes each \r\n pair yield an extra empty
			// element, which the empty-line check below skips.
			char[] spritstr = { '\r', '\n' };
			string[] data = textAsset.text.Split(spritstr);

			//コメント行は//で統一してコメント行と判断する
			bool findName = false;
			for (int l = 0; l < data.Length; l++) {
				string str = data[l];

				if (str == string.Empty) {
					continue;
				}
				// A line containing // anywhere is dropped, not only a line that starts with it.
				if (str.IndexOf("//") != -1) {
					continue;
				}

				//""は取っ払う
				str = str.Replace("\"", string.Empty);
				//取り込んだ文字列は.CSVで取り込んでいるので，分割処理は「,」で
				string[] csv_data_single = new string[15];
				// The row buffer has 15 columns: missing columns stay null, and a line with more
				// than 15 fields throws in the copy below.
				string[] csv_data = str.Split(',');

				for (int i = 0; i < csv_data.Length; i++) {
					csv_data_single[i] = csv_data[i];
				}

				//tag読んだ後のデータ
				if (!findName) {
					name = csv_data_single[0];
					commment = csv_data_single[1];
					findName = true;
				} else {
					IndexList _index = new IndexList();
					_index.filename = csv_data_single[0];
					//ここから要素が変わります
					string[] tags = csv_data_single[1].Split(';');
					// Column 1 holds ;-separated tags: "a;b" fills tag 0 and tag 1, and tags past
					// the fifth are dropped.
					for (int i = 0; i < tags.Length && i < _index.tag.Length; i++) {
						_index.tag[i] = tags[i];
					}
					_index.saveName = csv_data_single[2];
					for (int i = 0; i < _index.filenameNext.Length; i++) {
						// Columns 3 to 7 are the next files, and a missing column becomes an empty
						// string instead of null.
						_index.filenameNext[i] = csv_data_single[i + 3] ?? string.Empty;
					}
					// Columns 9 and 10 hold the method name and option used by execInvoke.
					_index.invokeText = csv_data_single[9];
					_index.invokeTextOpt = csv_data_single[10];
					for (int i = 0; i < _index.filenameNext.Length; i++) {
						_index.filenameNext[i] = csv_data_single[i + 3] ?? string.Empty;
					}
					indexList.Add(_index);
				}
			}

			// This runs after all lines are read, so a name can refer to an entry that appears
			// later in the file.
			for (int i = 0; i < indexList.Count; i++) {
				IndexList ls = indexList[i];
				//次の参照を検索してタグを作る
				for (int j = 0; j < 5; j++) {
					ls.indexNext[j] = searchIndex(ls.filenameNext[j]);
				}
			}
		}

		public int searchIndex(string name) {
			if (name == string.Empty || name == null) {
				return -1;
			}

			// "Code:12" returns 12 directly, with no search; a non-numeric part after the colon
			// makes int.Parse throw.
			if (name.IndexOf("Code:") != -1) {
				string[] t = name.Split(':');
				return int.Parse(t[1]);
			} else {
				for (int i = 0; i < indexList.Count; i++) {
					// Matches by substring, so the first entry whose filename contains the name
					// wins.
					if (indexList[i].filename.IndexOf(name) != -1) {
						return i;
					}
				}
				return -1;
			}
		}
		public void execInvoke(string name, string option) {
			AvgEventUser _file = new AvgEventUser();
			// GetMethod finds only public methods; an unknown name leaves method null, and the
			// Invoke call then throws.
			MethodInfo method = _file.GetType().GetMethod(name);
			method.Invoke(_file, new object[] {
			option
			});
		}
	}
}
