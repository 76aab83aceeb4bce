/*
 * Memoizes a factory: Get returns the stored value for a key and calls the delegate only the first
 * time that key is seen. Entries are never removed. The three-parameter form keeps a nested
 * dictionary for each first key.
 */
using System.Collections.Generic;
using Dradavex.Logging;

namespace Dradavex.Common.Objects
{
    public class Cache<K, V>
    {
        private readonly CVEventHandler<K, V> _createVFromK;
        private readonly Dictionary<K, V> _cache = new Dictionary<K, V>();

        public Cache(CVEventHandler<K, V> createVFromK)
        {
            _createVFromK = createVFromK;
        }

        public V Get(K item)
        {
            if (!_cache.ContainsKey(item))
            {
                // If the factory throws, nothing is added, so the next Get for that key calls the
                // factory again. A null key throws from the dictionary.
                _cache.Add(item, _createVFromK(item));
            }
            return _cache[item];
        }
    }
    public class Cache<P1, P2, V>
    {
        private readonly CVEventHandler<P1, P2, V> _createV;
        private readonly Dictionary<P1, Dictionary<P2, V>> _cache = new Dictionary<P1, Dictionary<P2, V>>();

        public Cache(CVEventHandler<P1, P2, V> createV)
        {
            _createV = createV;
        }

        public V Get(P1 p1, P2 p2)
        {
            if (!_cache.ContainsKey(p1))
            {
                // The inner dictionary stays even when the factory below throws, leaving an empty
                // entry for p1.
                _cache.Add(p1, new Dictionary<P2, V>());
            }

            if (!_cache[p1].ContainsKey(p2))
            {
                _cache[p1].Add(p2, _createV(p1, p2));
            }
            return _cache[p1][p2];
        }
    }
}
