using BRASATEC.Data.MaxDiff.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.MaxDiff.Abstractions
{
    /// <summary>
    /// This interface defines all of the required methods to communicate
    /// how to handle items that were not available to a respondent.
    /// </summary>
    public interface IMaxDiffMissingItemInfo
    {
        /// <summary>
        /// This method returns the 'floor' or unavialable utility for items
        /// that are not availablefor a given respondent and are expressed as
        /// negative infinity (or a long negative number)
        /// </summary>
        /// <returns>A number representing the floor utility for an unavailable item</returns>
        Task<double> GetUnavailableUtilityAsync();

        /// <summary>
        /// This method is required for use with other methods regarding missing items
        /// </summary>
        /// <returns>An IList of the unique reasons an item can be missing</returns>
        Task<IList<MaxDiffItemMissingReason>> GetUniqueReasonsAsync();

        /// <summary>
        /// This maps a respondent identifier to the items that are missing for that individual
        /// </summary>
        /// <param name="id">The identifier for the respondent</param>
        /// <returns>A dictionary where the key maps to the item identifier from the design,
        /// and the value maps to the reason it was missing</returns>
        Task<IDictionary<int, MaxDiffItemMissingReason>> GetMissingItemsAsync(string id);
    }
}
