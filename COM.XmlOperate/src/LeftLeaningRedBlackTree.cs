/*
 * An ordered key/value map on a caller-given comparison. Adding a key that is already there
 * replaces its value; a lookup of a missing key gives the value type's default.
 */
using System;
using System.Collections.Generic;

namespace COM.XmlOperate
{
    public class LeftLeaningRedBlackTree<TKey, TValue>
    {
        private readonly SortedDictionary<TKey, TValue> tree;

        public LeftLeaningRedBlackTree(Comparison<TKey> keyComparison)
        {
            tree = new SortedDictionary<TKey, TValue>(Comparer<TKey>.Create(keyComparison));
        }

        public void Add(TKey key, TValue value)
        {
            tree[key] = value;
        }

        public TValue GetValueForKey(TKey key)
        {
            TValue value;
            tree.TryGetValue(key, out value);
            return value;
        }

        public TValue GetValueFromKey(TKey key)
        {
            return GetValueForKey(key);
        }
    }
}
