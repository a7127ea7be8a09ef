using System;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// A basic in-memory implementation of <see cref="ICbcLatentClassDataProvider"/>
    /// </summary>
    internal class CbcTestDesignLCDataProvider: MemoryMappedList<CbcBuildRespondent>, ICbcLatentClassDataProvider
    {
        /// <summary>
        /// Create a new instance of <see cref="CbcTestDesignLCDataProvider"/>
        /// </summary>
        /// <param name="noneOption">The none option</param>
        /// <param name="attributeModel">The attribute model</param>
        public CbcTestDesignLCDataProvider(
            CbcChoiceTaskNoneOption noneOption,
            IAttributeModel attributeModel)
        {
            // Both values are fixed for the provider's lifetime; respondents are added through the
            // inherited list.
            NoneOption = noneOption;
            AttributeModel = attributeModel;
        }

        /// <summary>
        /// Attribute Model
        /// </summary>
        public IAttributeModel AttributeModel { get; }

        /// <summary>
        /// The none option
        /// </summary>
        public CbcChoiceTaskNoneOption NoneOption { get; }

        /// <summary>
        /// The variable coding; this must currently be <see cref="VariableCodingMethod.CategoricalEffects"/>
        /// </summary>
        public VariableCodingMethod VariableCoding => VariableCodingMethod.CategoricalEffects;

        /// <summary>
        /// The count of respondents
        /// </summary>
        public int RespondentCount => Count;

        /// <summary>
        /// Gets the <see cref="CbcBuildRespondent"/> at the specified index
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public CbcBuildRespondent GetRespondent(int idx)
        {
            // Index must lie in 0 to RespondentCount - 1; the inherited indexer handles range
            // errors.
            return this[idx];
        }
    }
}
