using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.MaxDiff.Core
{
    /// <summary>
    /// -20 is our default unavailability value, which is very high on the utility scale of -9 to 9.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DefaultMaxDiffMissingItemInfo : IMaxDiffMissingItemInfo
    {
        /// <summary>
        /// Always returns the same fixed -20, whatever the design.
        /// </summary>
        public Task<double> GetUnavailableUtilityAsync()
        {
            return Task.FromResult(-20d);
        }

        // We have no missing item reasons to emulate.
        private readonly IList<MaxDiffItemMissingReason> _uniqueReasons = new List<MaxDiffItemMissingReason>();
        /// <summary>
        /// Hands back the same empty list on every call, so callers that add to it change what
        /// later calls see.
        /// </summary>
        public Task<IList<MaxDiffItemMissingReason>> GetUniqueReasonsAsync()
        {
            return Task.FromResult(_uniqueReasons);
        }

        private readonly IDictionary<int, MaxDiffItemMissingReason> _missing = new Dictionary<int, MaxDiffItemMissingReason>();

        /// <summary>
        /// The id is ignored; every caller gets the same shared empty dictionary.
        /// </summary>
        public Task<IDictionary<int, MaxDiffItemMissingReason>> GetMissingItemsAsync(string id)
        {
            return Task.FromResult(_missing);
        }

    }
}
