/*
 * Wraps caller-supplied delegates as one IComparer<T> and IEqualityComparer<T>, so a lambda can
 * drive sorting or hashed lookups; each constructor fills only the delegates it receives and
 * leaves the rest null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    public struct GenericComparer<T> : IComparer<T>, IEqualityComparer<T>
    {
        private readonly Comparison<T> m_comparison;
        private readonly Func<T, T, bool> m_equals;
        private readonly Func<T, int> m_hashcode;

        public GenericComparer(Comparison<T> c)
        {
            m_comparison = c;
            m_equals = null;
            m_hashcode = null;
        }

        public GenericComparer(Func<T, T, bool> equals, Func<T, int> hashcode)
        {
            m_comparison = null;
            m_equals = equals;
            m_hashcode = hashcode;
        }

        public GenericComparer(Comparison<T> c, Func<T, T, bool> equals, Func<T, int> hashcode)
        {
            m_comparison = c;
            m_equals = equals;
            m_hashcode = hashcode;
        }

        public int Compare(T x, T y)
        {
            // Needs a constructor that supplied a comparison; the equality-only constructor and
            // default(GenericComparer<T>) leave it null.
            return m_comparison(x, y);
        }

        public bool Equals(T x, T y)
        {
            return m_equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Without a hash delegate, this falls back to the object's own GetHashCode.
            return m_hashcode != null ? m_hashcode(obj) : obj.GetHashCode();
        }
    }
}
