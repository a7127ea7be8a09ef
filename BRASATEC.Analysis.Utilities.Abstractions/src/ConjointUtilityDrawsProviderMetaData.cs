using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Describes a set of utility draws
    /// </summary>
    public class ConjointUtilityDrawsProviderMetaData : UtilityDrawsProviderMetaData
    {
        /// <summary>
        /// Attribute model the draws were estimated under; nothing here checks it against
        /// UtilityCount.
        /// </summary>
        public IAttributeModel Model { get; set; }

        /// <summary>
        /// Whether the utilities include a parameter for the "none" option.
        /// </summary>
        public bool ContainsNoneParameter { get; set; }
    }
}
