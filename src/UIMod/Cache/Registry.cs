/*
 * Maps each asset type to one shared cache keyed by string. Get hands out a UnityCacheNone
 * instance when the Caching setting is off or the type has no entry. The static constructor fixes
 * the registered entries once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIMod.Cache
{
    public static class Registry
    {
        private static Dictionary<Type, object> registry;

        public static IUnityCache<string, TValue> Get<TValue>()
        {
            // The setting is read on every call, so changing it takes effect without rebuilding
            // the registry.
            if (!Settings.Instance.Caching)
            {
                return UnityCacheNone<string, TValue>.Instance;
            }
            if (!registry.TryGetValue(typeof(TValue), out var cache))
            {
                cache = UnityCacheNone<string, TValue>.Instance;
            }
            return cache as IUnityCache<string, TValue>;
        }

        static Registry()
        {
            registry = new Dictionary<Type, object>();
            registry.Add(typeof(AudioClip), UnityCache<string, AudioClip, AudioCache>.Instance);
            registry.Add(typeof(Sprite), UnityCache<string, Sprite, SpriteCache>.Instance);
            registry.Add(typeof(Texture2D), UnityCache<string, Texture2D, Texture2DCache>.Instance);
            registry.Add(typeof(TextAsset), UnityCache<string, TextAsset, TextAssetCache>.Instance);
        }
    }
}
