/*
 * Holds exercise settings as plain properties, with nothing checking counts, items or weights
 * against each other.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class ExercisePropertiesModel
    {
        public IList<int> IncludedItems { get; set; }

        public int SetCount { get; set; }

        public int ItemsPerSet { get; set; }

        public bool UseNaturalOrder { get; set; }

        public IList<double> Weights { get; set; }

        /// <summary>
        /// Only this list gets an initial value, an empty list, so it is non-null by default while
        /// IncludedItems and Weights start null.
        /// </summary>
        public IList<ProhibitionModel> Prohibitions { get; set; } = new List<ProhibitionModel>();
    }
}
