/*
 * Holds a pair of item ints, Item1 and Item2, with no ordering or distinctness checks.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class ProhibitionModel
    {
        public int Item1 { get; set; }

        public int Item2 { get; set; }
    }
}
