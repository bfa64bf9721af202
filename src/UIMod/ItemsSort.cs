/*
 * Reorders a list of item data in place by a numeric sort mode. Mode 0 just reverses the list;
 * modes 1 to 10 pick a comparison from a table, an ascending and a descending one for each of five
 * fields. Entries are wrapped with their starting position in a shared static buffer, sorted,
 * copied back, and the buffer is cleared.
 */
using System;
using System.Collections.Generic;

namespace UIMod
{
    public static class ItemsSort
    {
        /// <summary>
        /// Pairs an entry with its position before sorting, which the comparisons use as the
        /// tie-breaker.
        /// </summary>
        private readonly struct Item(int _index, ItemDataSet _data)
        {
            public readonly int Index = _index;
            public readonly ItemDataSet Data = _data;
        }

        /// <summary>
        /// Reused across calls and emptied at the end of Sort.
        /// </summary>
        private static readonly List<Item> temp = new();
        /// <summary>
        /// Indexed by sortType. Every entry breaks ties on starting position, so List.Sort, which
        /// is otherwise unstable, keeps equal items in input order. Descending entries negate only
        /// the field comparison, so ties keep input order there too: two equally priced items at
        /// positions 3 and 7 stay 3 before 7 under mode 6.
        /// </summary>
        private static readonly List<Comparison<Item>> comparers = new()
        {
            null, // 0
            (a, b) =>
            {
                var result = a.Data.index.CompareTo(b.Data.index);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 1: original
            (a, b) =>
            {
                var result = -a.Data.index.CompareTo(b.Data.index);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 2: original reversed
            (a, b) =>
            {
                var result = a.Data.name.CompareTo(b.Data.name);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 3: name ascending ↑
            (a, b) =>
            {
                var result = -a.Data.name.CompareTo(b.Data.name);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 4: name descending ↓
            (a, b) =>
            {
                var result = a.Data.priceUnique.CompareTo(b.Data.priceUnique);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 5: price ascending ↑
            (a, b) =>
            {
                var result = -a.Data.priceUnique.CompareTo(b.Data.priceUnique);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 6: price descending ↓
            (a, b) =>
            {
                var result = a.Data.rank.CompareTo(b.Data.rank);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 7: rank ascending ↑
            (a, b) =>
            {
                var result = -a.Data.rank.CompareTo(b.Data.rank);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 8: rank descending ↓
            (a, b) =>
            {
                var result = a.Data.enchantLimit.CompareTo(b.Data.enchantLimit);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            }, // 9: enchant limit ascending ↑
            (a, b) =>
            {
                var result = -a.Data.enchantLimit.CompareTo(b.Data.enchantLimit);
                return result != 0 ? result : a.Index.CompareTo(b.Index);
            } // 10: enchant limit descending ↓
        };

        public static void Sort(List<ItemDataSet> items, int sortType)
        {
            // Mode 0 has no comparer and reverses the list instead.
            if (sortType == 0)
            {
                items.Reverse();
                return;
            }

            for (var i = 0; i < items.Count; i++)
                temp.Add(new Item(i, items[i]));

            // A sortType above 10 or below 0 throws from the list indexer.
            temp.Sort(comparers[sortType]);

            for (var i = 0; i < items.Count; i++)
                items[i] = temp[i].Data;

            temp.Clear();
        }
    }
}
