/*
 * Reads and writes whole object graphs with BinaryFormatter, either to a file path or from the
 * bytes of a TextAsset loaded through Resources. Every type in the graph must be marked
 * Serializable.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace AvgSystem {
	/// <summary>
	/// Avg data save load.
	/// </summary>
	public class avgDataSaveLoad{
		#region　ファイル保存用関数
		public object LoadFromBinaryFile(string path) {
			using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				var bf = new BinaryFormatter();
				object obj = bf.Deserialize(file);
				file.Close();
				return obj;
			}
		}

		public void SaveToBinaryFile(object obj, string path) {
			// FileMode.Create truncates an existing file, so each save replaces the previous
			// contents entirely.
			using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				var bf = new BinaryFormatter();
				bf.Serialize(file, obj);
				file.Close();
			}
		}

		public object LoadFromBinaryResources(string path) {
			// A missing resource or a non-text asset leaves argdata null, and reading its bytes
			// then throws.
			var argdata = Resources.Load (path) as TextAsset;
			using (var mem = new MemoryStream(argdata.bytes))
			{
				var bf = new BinaryFormatter();
				object obj = bf.Deserialize(mem);
				mem.Close();
				return obj;
			}
		}
		#endregion
	}
}
