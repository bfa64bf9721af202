// Stand-in for the engine's Instantiate: copies an object tree, its components' fields, and remaps references inside it (engine stand-in, not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                return CloneAsset(original);
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            EngineHost.Suspended(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                        Behaviour b = pair.Key as Behaviour;
                        if (b != null)
                        {
                            ((Behaviour)pair.Value).enabled = b.enabled;
                        }
                    }
                }
                if (placed)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }, () => copy);
            if (comp != null)
            {
                return (Object)map[comp];
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : null);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.CopyFrom(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed)
                {
                    continue;
                }
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Fields a clone takes: for the project's scripts what the engine serializes (public or [SerializeField],
        // not [NonSerialized]); for the stand-in's own components all their state. Delegates never.
        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!engine)
                    {
                        if (f.IsInitOnly || f.IsNotSerialized)
                        {
                            continue;
                        }
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        {
                            continue;
                        }
                        if (!Serializable(f.FieldType))
                        {
                            continue;
                        }
                    }
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        // What the engine's serializer gives a new script: null strings, arrays, lists and [Serializable]
        // class fields that it serializes come out empty rather than null (nested up to its depth limit).
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7 || target.GetType().Assembly == engineAssembly)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t))
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(target, string.Empty);
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsClass && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                    FillSerialized(value, depth + 1);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // An array of arrays or lists passes here, and so does a list of them at the next
                // check, unlike Unity, whose serializer does not serialize such nested
                // collections.
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return t.Assembly == engineAssembly || t.IsSerializable;
            }
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null value stays null in the clone; Unity's Instantiate, which goes through its
            // serializer, gives an empty string, array, list or serializable class instance
            // instead.
            if (value == null || value is string)
            {
                return value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum)
            {
                return value;
            }
            Object uo = value as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : value;
            }
            if (value is Delegate)
            {
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (typeof(Delegate).IsAssignableFrom(t.GetElementType()))
                {
                    return Array.CreateInstance(t.GetElementType(), 0);
                }
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                Array a = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                {
                    return list;
                }
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (t.IsValueType)
            {
                return value;
            }
            bool engine = t.Assembly == engineAssembly;
            // Nesting has no depth limit here, while Unity's serializer stops at its depth limit.
            if (engine || Serializable(t))
            {
                object done;
                // A serializable class instance reached through two fields is copied once and both
                // fields share that copy; Unity's serializer gives each field its own copy.
                if (map.TryGetValue(value, out done))
                {
                    return done;
                }
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                foreach (FieldInfo f in engine ? AllFields(t) : Fields(t))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }
    }
}
