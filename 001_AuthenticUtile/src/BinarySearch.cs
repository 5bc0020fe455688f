/*
 * Extension methods on SortedList that return the entry with the search key or, failing that, a
 * lower entry reached by a halving search over the keys using the list's own comparer. The
 * value-only overload copies the value out of the pair overload's result, so a miss gives false
 * with default(V).
 */
namespace Authentic.Utile {
    using System;
    using System.Collections.Generic;

    public static class BinarySearch {
        public static bool TryFindExactOrLower<K, V>(this SortedList<K, V> sl, K key, out V value) {
            KeyValuePair<K, V> kvp;
            bool result = sl.TryFindExactOrLower(key, out kvp);
            value = kvp.Value;
            return result;
        }

        public static bool TryFindExactOrLower<K, V>(this SortedList<K, V> sl, K key, out KeyValuePair<K, V> kvp) {
            if (sl.Count == 0) {
                kvp = new KeyValuePair<K, V>();
                return false;
            }
            // A single key is accepted when it sorts at or below the search key.
            if (sl.Count == 1) {
                K origKey = sl.Keys[0];
                if (sl.Comparer.Compare(origKey, key) <= 0) {
                    kvp = new KeyValuePair<K, V>(origKey, sl.Values[0]);
                    return true;
                }
                kvp = new KeyValuePair<K, V>();
                return false;
            }

            // low_start and high_start hold the index and key of the previous probe, so a probe
            // above the key that ends the search right after a probe below it can still return
            // that lower entry.
            int low_start = sl.Keys.Count;
            int low_ptr = 0;
            int high_ptr = sl.Keys.Count - 1;
            int index_offset = sl.Keys.Count - 1;
            bool lessThanMatched = false;
            K high_start = default(K);
            // Example with keys 10, 20, 30 and key 25: probe index 1 (20, lower), then 2 (30,
            // higher, so high_ptr drops to 1), then 1 again with low_ptr equal to high_ptr,
            // returning 20.
            int cur_ptr = (sl.Keys.Count - 1)/2;

            int next_ptr = -1;
            while (0 <= cur_ptr && cur_ptr < sl.Count) {
                K val = sl.Keys[cur_ptr];
                int cmp = sl.Comparer.Compare(val, key);
                if (cmp == 0) {
                    kvp = new KeyValuePair<K, V>(val, sl.Values[cur_ptr]);
                    return true;
                } else if (cmp < 0) {
                    if (low_ptr == high_ptr) {
                        kvp = new KeyValuePair<K, V>(val, sl.Values[cur_ptr]);
                        return true;
                    }
                    low_ptr = cur_ptr;
                    index_offset = high_ptr - low_ptr;
                    int rem;
                    // Half the remaining span, rounded up, so the next probe lands past low_ptr
                    // whenever high_ptr is above it.
                    index_offset = Math.DivRem(index_offset, 2, out rem);
                    index_offset += rem;
                    next_ptr = low_ptr + index_offset;
                    lessThanMatched = true;
                } else if (cmp > 0) {
                    if (low_ptr == high_ptr) {
                        if (lessThanMatched) {
                            kvp = new KeyValuePair<K, V>(high_start, sl.Values[low_start]);
                            return true;
                        }
                        kvp = new KeyValuePair<K, V>();
                        return false;
                    }
                    high_ptr = cur_ptr - 1;
                    index_offset = high_ptr - low_ptr;
                    int rem;
                    index_offset = Math.DivRem(index_offset, 2, out rem);
                    index_offset += rem;
                    next_ptr = low_ptr + index_offset;
                    lessThanMatched = false;
                }
                low_start = cur_ptr;
                high_start = val;
                cur_ptr = next_ptr;
            }
            // Reached when the probe index leaves the list; the previous probe is returned only if
            // the last comparison found it lower.
            if (lessThanMatched) {
                kvp = new KeyValuePair<K, V>(high_start, sl.Values[low_start]);
                return true;
            }
            kvp = new KeyValuePair<K, V>();
            return false;
        }
    }
}
