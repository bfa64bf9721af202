// The host's data step: the game reads BinaryFormatter files from StreamingAssets; their readable
// sources are JSON under data/json. Each data/json/REL.json, {"type": "List<T>" | "T[]" | "T",
// "data": ...}, becomes data/StreamingAssets/REL.bytes through the game's own JsonMapper and
// binaryLoad.SaveToBinaryFile, when the .bytes file is missing or older than its source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

public static class DataBuild
{
    /// <summary>Returns whether any table was made anew.</summary>
    public static bool Run(string dataPath)
    {
        bool made = false;
        string source = Path.Combine(dataPath, "json");
        if (!Directory.Exists(source))
        {
            return made;
        }
        foreach (string json in Directory.GetFiles(source, "*.json", SearchOption.AllDirectories))
        {
            string rel = Path.GetRelativePath(source, json);
            string target = Path.Combine(dataPath, "StreamingAssets", Path.ChangeExtension(rel, ".bytes"));
            if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(json))
            {
                continue;
            }
            JsonData doc = LitJson.JsonMapper.ToObject(File.ReadAllText(json));
            Type type = TypeOf((string)doc["type"]);
            object value = typeof(JsonMapper).GetMethod("ToObject").MakeGenericMethod(type).Invoke(null, new object[] { doc["data"].ToJson() });
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            binaryLoad.SaveToBinaryFile(value, target);
            made = true;
        }
        return made;
    }

    /// <summary>
    /// The seed save of a new game, written as the title's OnInitSaveSave writes it, when it is
    /// missing or the tables it comes from were made anew.
    /// </summary>
    public static void SeedSave(string dataPath, bool tablesMade)
    {
        if (tablesMade || !File.Exists(Path.Combine(dataPath, "StreamingAssets", "userdata888.dat")))
        {
            gameDatas.Instance.userData.OnDataReset();
            gameDatas.Instance.saveInitUserDatas(888);
            // Writing the seed moves the current node to 1; the boot starts from node 0.
            gameDatas.Instance.rootManagerSave.id = 0;
        }
    }

    static Type TypeOf(string name)
    {
        if (name.StartsWith("List<"))
        {
            return typeof(List<>).MakeGenericType(TypeOf(name.Substring(5, name.Length - 6)));
        }
        if (name.EndsWith("[]"))
        {
            return TypeOf(name.Substring(0, name.Length - 2)).MakeArrayType();
        }
        return typeof(gameDatas).Assembly.GetTypes().Single(t => t.FullName == name);
    }
}
