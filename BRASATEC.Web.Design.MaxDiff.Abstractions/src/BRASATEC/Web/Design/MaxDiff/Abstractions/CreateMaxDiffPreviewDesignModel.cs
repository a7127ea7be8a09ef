/*
 * Holds an item list and two int counts as settable properties, with no validation or defaults, so
 * Items starts null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class CreateMaxDiffPreviewDesignModel
    {
        public IList<int> Items { get; set; }

        public int SetCount { get; set; }

        public int ItemsPerSet { get; set; }
    }
}
