using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Labels of attributes and their levels, by 0-based index.
    /// </summary>
    public interface IAttributeInfo
    {
        int AttributeCount { get; }

        string GetAttributeLabel(int iAttribute);

        string GetAttributeLevelLabel(int iAttribute, int iLevel);
    }

    /// <summary>
    /// The attributes of a study as the older engines read them: level counts, labels, values,
    /// coding and interactions by index. It is the attribute model of
    /// <see cref="BRASATEC.Data.Conjoint.Attributes.Abstractions"/> seen through the older calls.
    /// </summary>
    public interface IAttributeModel : IAttributeInfo, BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel
    {
        /// <summary>
        /// The codings an attribute of this model may be given.
        /// </summary>
        IList<AttributeCodingMethod> AvailableCodingMethods { get; set; }

        int GetAttributeLevelCount(int iAttribute);

        AttributeCodingMethod GetAttributeCodingMethod(int iAttribute);

        void SetAttributeCodingMethod(int iAttribute, AttributeCodingMethod coding);

        AttributeRankOrder GetAttributeRankOrder(int iAttribute);

        void SetAttributeRankOrder(int iAttribute, AttributeRankOrder rankOrder);

        void SetAttributeLabel(int iAttribute, string label);

        void SetAttributeLevelLabel(int iAttribute, int iLevel, string label);

        /// <summary>
        /// The level's value; centered on the mean of the attribute's values when bCentered.
        /// </summary>
        double GetAttributeLevelValue(int iAttribute, int iLevel, bool bCentered = false);

        void SetAttributeLevelValue(int iAttribute, int iLevel, double value);

        IList<double> GetAttributeLevelValues(int iAttribute);

        IList<string> GetAttributeLevelLabels(int iAttribute);

        void AddAttribute(string label, VariableDataType dataType, AttributeCodingMethod coding, AttributeRankOrder rankOrder = AttributeRankOrder.None, bool isPrice = false);

        void AddAttributeLevel(int iAttribute, string label, double value);

        /// <summary>
        /// Parameters of the main effects of one attribute.
        /// </summary>
        int GetCodedParameterCount(int iAttribute, VariableCodingMethod varcoding, bool bExpanded);

        /// <summary>
        /// Parameters of all main effects and interactions, with one for the none option.
        /// </summary>
        int GetCodedParameterCount(VariableCodingMethod varcoding, bool bExpanded, bool bIncludeNone);

        int InteractionCount { get; }

        void GetInteraction(int iInteraction, ref int iAttribute1, ref int iAttribute2);

        void AddInteraction(int iAttribute1, int iAttribute2);

        void RemoveInteraction(int iInteraction);

        bool DoesInteractionExist(int iAttribute1, int iAttribute2);
    }
}
