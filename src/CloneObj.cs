/*
 * Static helpers that return copies: a generic deep copy made through binary serialization, and
 * int and string list overloads that build a new list with the same elements.
 */
using System.Collections.Generic;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public static class CloneObj {
	//引数objのディープコピーを返す処理
	public static T CloneObject<T>(T source)
	{
		using (var ms = new MemoryStream())
		{
			var formatter = new BinaryFormatter();
			formatter.Serialize(ms, source);
			// Rewinding to 0 lets Deserialize read the bytes just written from their start.
			ms.Position = 0;
			return (T)formatter.Deserialize(ms);
		}
	}

    public static List<int> CloneObject(List<int> source)
    {
        List<int> d = new List<int>(source);
        return d;
    }

    public static List<string> CloneObject(List<string> source)
    {
        List<string> d = new List<string>(source);
        return d;
    }
}
