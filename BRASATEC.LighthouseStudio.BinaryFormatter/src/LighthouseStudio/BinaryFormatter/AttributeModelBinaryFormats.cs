using System;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     Specifies how an attribute is coded.
    /// </summary>
    /// <seealso cref="BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod" />
    public enum AttributeCodingMethodBinaryFormatter
    {
        /// <summary>
        ///     Part-worths.
        /// </summary>
        PartWorth,

        /// <summary>
        ///     Will be linearized.
        /// </summary>
        Linear,

        /// <summary>
        ///     User specified.
        /// </summary>
        UserSpecified,

        /// <summary>
        ///     Will be log-linearized.
        /// </summary>
        LogLinear,

        /// <summary>
        ///     Lower envelope (ordinal).
        /// </summary>
        Piecewise,

        /// <summary>
        ///     The coding of an attribute (excludes the price attribute)
        /// </summary>
        Excluded
    }

    /// <summary>
    ///     Specifies the Rank Order associated with the attribute in the MaxDiff Study.
    /// </summary>
    /// <seealso cref="BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder" />
    public enum AttributeRankOrderBinaryFormatter
    {
        /// <summary>
        ///     Attribute cannot be ranked.
        /// </summary>
        None,

        /// <summary>
        ///     From best to worst.
        /// </summary>
        BestToWorst,

        /// <summary>
        ///     From worst to best.
        /// </summary>
        WorstToBest
    }
}
