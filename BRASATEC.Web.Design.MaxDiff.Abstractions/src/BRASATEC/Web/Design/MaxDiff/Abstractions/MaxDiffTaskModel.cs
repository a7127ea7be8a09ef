/*
 * Wraps one int array of items, with no length or uniqueness rule enforced.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class MaxDiffTaskModel
    {
        public int[] Items { get; set; }
    }
}
