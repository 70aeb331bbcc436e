/*
 * Treats two values as equal when a caller-supplied selector maps them to equal keys, and hashes
 * by that same key, so hash-based collections and LINQ set operations group items by that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldaNex
{
    public class LamdaEqualityComparer<T, TKey> : IEqualityComparer<T>
    {
        private Func<T, TKey> selector;

        public LamdaEqualityComparer( Func<T, TKey> selector )
        {
            this.selector = selector;
        }

        #region IEqualityComparer implementation
        public bool Equals( T x, T y )
        {
            return selector( x ).Equals( selector( y ) );
        }

        public int GetHashCode( T obj )
        {
            return selector( obj ).GetHashCode();
        }
        #endregion
    }
}
