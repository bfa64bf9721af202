/*
 * Null-object cache that never stores anything, so every lookup misses; one shared instance exists
 * per key and value type pair.
 */
namespace UIMod.Cache
{
	public class UnityCacheNone<TKey, TValue> : IUnityCache<TKey, TValue>
	{
		private static UnityCacheNone<TKey, TValue> instance;
		public static UnityCacheNone<TKey, TValue> Instance
		{
			get
			{
				if (instance == null)

					instance = new UnityCacheNone<TKey, TValue>();

				return instance;
			}
		}
		
		public bool TryGetValue(TKey key, out TValue value)
		{
			value = default;
			return false;
		}
			
		public void Set(TKey key, TValue value)
		{ }
	}
}
