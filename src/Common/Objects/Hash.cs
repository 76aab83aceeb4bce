/*
 * A set of unique items, kept as the keys of a dictionary whose values are all null, so membership
 * checks are cheap.
 */
using System.Collections.Generic;

namespace Dradavex.Common.Objects
{
    public class Hash<T>
    {
        readonly Dictionary<T, object> _hash = new Dictionary<T, object>();

        public Hash()
        {

        }

        public Hash(System.Collections.Generic.IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Throws when the item is already present, as Dictionary.Add does, so the enumerable
        /// constructor also throws on duplicate items.
        /// </summary>
        public void Add(T item)
        {
            _hash.Add(item, null);
        }

        public void Remove(T item)
        {
            _hash.Remove(item);
        }

        public bool Contains(T item)
        {
            return _hash.ContainsKey(item);
        }

        /// <summary>
        /// Returns a new copy each time, so later changes to the set do not affect an array already
        /// handed out.
        /// </summary>
        public T[] Keys
        {
            get
            {
                T[] keys = new T[_hash.Keys.Count];
                _hash.Keys.CopyTo(keys, 0);
                return keys;
            }
        }
    }
}
