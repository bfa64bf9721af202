/*
 * Dictionary-backed store of Unity objects kept in a ScriptableObject, with a generic subclass
 * giving each concrete cache type a lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIMod.Cache
{
	/// <summary>
	/// Mod な Unity Object の保管庫
	/// </summary>
	/// <typeparam name="TCache">TCache型インスタンスを参照できる必要がある</typeparam>
	/// <typeparam name="TKey">参照するキー型</typeparam>
	/// <typeparam name="TValue">参照する値の型</typeparam>
	public abstract class UnityCache<TKey, TValue, TCache> : UnityCache<TKey, TValue>
		where TCache : UnityCache<TKey, TValue, TCache>
	{
		private static TCache instance;
		public static TCache Instance
		{
			get
			{
				if (instance == null)
					instance = ScriptableObject.CreateInstance<TCache>();

				return instance;
			}
		}
	}
		
	public abstract class UnityCache<TKey, TValue> : ScriptableObject, IUnityCache<TKey, TValue>
	{
		private Dictionary<TKey, TValue> cache = new Dictionary<TKey, TValue>();
			
		public bool TryGetValue(TKey key, out TValue value)
		{ 
			if (cache.TryGetValue(key, out value))
				return true;

			// A miss reports default, such as null for reference types.
			value = default;
			return false;
		}
			
		public void Set(TKey key, TValue value)
		{
			// Indexer assignment overwrites an existing key rather than throwing.
			cache[key] = value;
		}
	}		
}
