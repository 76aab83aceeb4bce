/*
 * Keeps one shared instance per object id, so repeated loads of the same row give back the same
 * object. Keys are ids lowered with the invariant culture, so ids that differ only in case share
 * one entry. Reads and adds lock the dictionary.
 */
using System;
using System.Collections.Generic;
using Dradavex.Model.Objects;

namespace Dradavex.ORM
{
    internal class PerformanceCache : IDisposable
    {
        private readonly Dictionary<string, BaseObject> _performanceCache = new Dictionary<string, BaseObject>();
        public string CreateKey(Type collectionType)
        {
            return CreateKey(collectionType.FullName);
        }

        public string CreateKey(BaseObject baseObject)
        {
            return CreateKey(baseObject.Id);
        }

        public string CreateKey(string s)
        {
            return s.ToLowerInvariant();
        }

        public BaseObject GetItem(string id)
        {
            string key = CreateKey(id);
            lock (_performanceCache)
            {
                if (_performanceCache.ContainsKey(key))
                {
                    return _performanceCache[key];
                } else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The first instance stored for an id wins. A later object with the same id is not stored,
        /// and the earlier instance is returned instead.
        /// </summary>
        public BaseObject Add(BaseObject baseObject)
        {
            string key = CreateKey(baseObject);
            lock (_performanceCache)
            {
                if (!_performanceCache.ContainsKey(key))
                {
                    _performanceCache.Add(key, baseObject);
                    return baseObject;
                }
                else
                {
                    return _performanceCache[key];
                }
            }
        }

        /// <summary>
        /// Replaces each element in place with the cached instance for its id, and adds the ones
        /// not yet cached.
        /// </summary>
        public void Add(BaseObjectCollection baseObjects)
        {
            for (int i = 0; i < baseObjects.Count; i++)
            {
                baseObjects[i] = this.Add(baseObjects[i]);
            }
        }

        public void Dispose()
        {
            _performanceCache.Clear();
        }
    }
}
