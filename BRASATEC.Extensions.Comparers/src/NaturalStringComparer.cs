/*
 * Sorts strings with the Windows shell's logical comparison, which compares digit runs as numbers,
 * so "file2" precedes "file10".
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BRASATEC.Extensions.Comparers
{
    public class NaturalStringComparer : Comparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);

        public override int Compare(string x, string y)
        {
            return StrCmpLogicalW(x, y);
        }
    }
}
