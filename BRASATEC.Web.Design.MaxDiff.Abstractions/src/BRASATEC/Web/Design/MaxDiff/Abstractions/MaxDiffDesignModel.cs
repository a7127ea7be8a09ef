/*
 * Pairs an array of version models with an int SelectedIteration; Versions starts null.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class MaxDiffDesignModel
    {
        public DesignVersionModel[] Versions { get; set; }

        public int SelectedIteration { get; set; }
    }
}
