/*
 * Wraps a LINQ IGrouping in a public class so it can be bound and compared by key. Key and
 * enumeration pass straight through to the wrapped grouping, while Equals and GetHashCode use only
 * the key, so two wrappers with equal keys count as equal even if their elements differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYVANEX.Express.Model;


namespace SYVANEX.Express.Data
{
    public class PublicGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        readonly IGrouping<TKey, TElement> _internalGrouping;

        public PublicGrouping(IGrouping<TKey, TElement> internalGrouping)
        {
            this._internalGrouping = internalGrouping;
        }

        #region IGrouping Members

        public TKey Key
        {
            get
            {
                return _internalGrouping.Key;
            }
        }

        public override bool Equals(object obj)
        {
            PublicGrouping<TKey, TElement> other = obj as PublicGrouping<TKey, TElement>;
            if (other != null)
            {
                // A null Key makes this call throw a NullReferenceException, and so does
                // GetHashCode below.
                return Key.Equals(other.Key);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        #endregion

        #region IEnumerable<TElement> Members

        public IEnumerator<TElement> GetEnumerator()
        {
            return _internalGrouping.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _internalGrouping.GetEnumerator();
        }

        #endregion
    }
}
