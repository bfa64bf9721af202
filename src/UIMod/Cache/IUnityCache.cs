/*
 * Generic key-value cache contract: TryGetValue reports a hit through an out value, and Set stores
 * a value.
 */
namespace UIMod.Cache
{
	public interface IUnityCache<TKey, TValue>
	{
		
		bool TryGetValue(TKey key, out TValue value);

		
		void Set(TKey key, TValue value);
	}
}
