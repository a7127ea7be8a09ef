using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Same shape as the conjoint point-estimate provider, but each respondent is read one
    /// posterior draw at a time.
    /// </summary>
    public interface IConjointUtilityDrawsProvider : IUtilityDrawsProvider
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
