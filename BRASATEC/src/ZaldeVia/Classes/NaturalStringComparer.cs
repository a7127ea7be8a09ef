/*
 * Orders strings by the Windows shell's logical comparison, where runs of digits compare as
 * numbers.
 */
#pragma warning disable CA1401
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BRASATEC.ZaldeVia.Classes
{
    public class NaturalStringComparer : Comparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public extern static int StrCmpLogicalW(string psz1, string psz2);

        public override int Compare(string x, string y)
        {
            // So "item2" sorts before "item10".
            return StrCmpLogicalW(x, y);
        }
    }
}
