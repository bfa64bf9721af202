/*
 * Keeps one static dictionary for each TKey/TValue pair, because each closed generic type gets its
 * own static field. Keys map to wrapped values, so a stored null can be told apart from a Unity
 * object destroyed after it was stored. Set overwrites any entry for its key. TryGetValue returns
 * a value only while its wrapper passes IsValid; otherwise it reports a miss with a null value,
 * and the stale entry stays until Set replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UIMod.Cache
{
    public static class Default<TKey, TValue>
        where TValue : class
    {
        private static Dictionary<TKey, ValueWrapper> cache = new();

        private readonly struct ValueWrapper
        {
            public readonly bool IsNull;
            public readonly TValue Value;
            public bool IsValid
            {
                get
                {
                    // An entry is treated as invalid once a non-null Unity object has been
                    // destroyed, because Unity's fake null makes its null check and IsNull
                    // disagree.
                    bool ok = IsNull == (Value is UnityEngine.Object unityObject
                        ? unityObject == null
                        : ReferenceEquals(Value, null));
                    // For sprites, a live Sprite also fails the check once its texture reads as
                    // null.
                    if (!IsNull && ok && typeof(TValue) == typeof(Sprite))
                    {
                        ok = (Value as Sprite).texture != null;
                    }
                    return ok;
                }
            }

            public ValueWrapper(TValue value)
            {
                // ReferenceEquals bypasses Unity's overloaded ==, so an object that is already
                // destroyed when stored gets IsNull false and is invalid from the start.
                this.IsNull = ReferenceEquals(value, null);
                this.Value = value;
            }
        }

        public static bool TryGetValue(TKey key, out TValue value)
        {
            if (cache.TryGetValue(key, out var result) && result.IsValid)
            {
                value = result.Value;
                return true;
            }

            value = default(TValue);
            return false;
        }

        public static void Set(TKey key, TValue value)
        {
            cache[key] = new ValueWrapper(value);
        }
    }
}
