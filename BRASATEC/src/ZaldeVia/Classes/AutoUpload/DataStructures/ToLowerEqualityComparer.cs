/*
 * String comparer that treats two strings as equal when their lowercase forms match ordinally,
 * with one shared singleton instance.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class ToLowerEqualityComparer : IEqualityComparer<string>
    {
        public static ToLowerEqualityComparer Instance { get; } = new ToLowerEqualityComparer();

        public bool Equals(string x, string y)
        {
            // ToLower uses the current culture, and both arguments must be non-null; GetHashCode
            // lowercases too, so equal strings hash alike.
            return x.ToLower().Equals(y.ToLower(), StringComparison.Ordinal);
        }

        public int GetHashCode(string obj)
        {
            return obj.ToLower().GetHashCode();
        }
    }
}
