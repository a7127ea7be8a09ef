using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Conjoint point-estimate provider; the model and the none flag travel with the scores so
    /// later analyses need no separate lookup.
    /// </summary>
    public interface IConjointUtilityProvider : IUtilityProvider
    {
        /// <summary>
        /// Get the model for this data set.
        /// </summary>
        IAttributeModel Model { get; }

        /// <summary>
        /// Indicates if data contains the none parameter. Used for margin of doubt and advanced share of preferences.
        /// </summary>
        bool ContainsNoneParameter { get; }
    }
}
