// Stand-in for UnityEngine's Resources and AsyncOperation: text files and ScriptableObject JSON from data/Resources, prefabs from the host (engine stand-in, not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { "", ".txt", ".json", ".bytes", ".csv", ".xml" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                // Loading the same asset again gives the same object, as in the engine.
                string key = systemTypeInstance.FullName + ":" + path;
                Object so;
                if (!loaded.TryGetValue(key, out so) || so == null)
                {
                    so = LoadScriptableObject(path, systemTypeInstance);
                    loaded[key] = so;
                }
                return so;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string root = Path.Combine(EngineHost.DataPath, "Resources");
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(root, path + ext);
                    if (File.Exists(file))
                    {
                        // Each call reads the file again and gives a new TextAsset. Unity returns
                        // the same asset object when the same path is loaded more than once.
                        return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                    }
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                return EngineHost.Prefab(path);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is already done with progress 1 when it is returned. Unity's operation
            // completes over later frames.
            AsyncOperation op = new AsyncOperation();
            op.progress = 1f;
            op.isDone = true;
            return op;
        }

        // Assets here hold no engine memory, so there is nothing to release.
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void Reset()
        {
            loaded.Clear();
        }

        static Object LoadScriptableObject(string path, Type type)
        {
            string file = Path.Combine(EngineHost.DataPath, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileName(path);
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                Fill(so, doc.RootElement);
            }
            return so;
        }

        // Sets the fields the engine serializes (public or [SerializeField], not [NonSerialized]) from a JSON object.
        static void Fill(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    JsonElement value;
                    if (json.TryGetProperty(f.Name, out value))
                    {
                        f.SetValue(target, Convert(value, f.FieldType));
                    }
                }
            }
        }

        static object Convert(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (type.IsEnum)
            {
                if (json.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(type, json.GetString());
                }
                return Enum.ToObject(type, json.GetInt64());
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(json.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // A reference to an engine object in the JSON is not resolved and always comes out
                // null. Unity links the referenced asset instead.
                return null;
            }
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                Array a = Array.CreateInstance(e, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    a.SetValue(Convert(item, e), i++);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Convert(item, e));
                }
                return list;
            }
            object obj = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Fill(obj, json);
            return obj;
        }
    }
}
