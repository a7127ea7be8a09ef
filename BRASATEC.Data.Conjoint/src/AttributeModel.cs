/*
 * Adapts the core attribute model to the older engines' index-based calls, reading and writing
 * labels, levels, values, rank order, coding and interactions through the base model's indexers
 * and lists. Codings are the one place with state of its own: each older coding name set through
 * these calls is remembered per attribute index, while the base model holds only the coarser model
 * coding it maps to. An attribute must be added before its coding, levels or interactions refer to
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using ModelAttribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using ModelAttributeLevel = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel;
using ModelCoding = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod;
using ModelInteraction = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeInteraction;
using ModelRankOrder = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// The attribute model with the older engines' calls. The codings are kept under their older
    /// names; the model's own coding of each attribute follows them (<see cref="ToModelCoding"/>).
    /// </summary>
    public class AttributeModel : BRASATEC.Data.Conjoint.Attributes.Core.AttributeModel, IAttributeModel
    {
        /// <summary>
        /// Older coding names by 0-based attribute index. Only SetAttributeCodingMethod and the
        /// copy constructor write them, and an entry counts only while it still maps to the model's
        /// coding.
        /// </summary>
        private readonly Dictionary<int, AttributeCodingMethod> _codings = new Dictionary<int, AttributeCodingMethod>();

        public AttributeModel()
        {
        }

        /// <summary>
        /// A copy of the model's attributes, codings and interactions; the older coding names and
        /// the available codings are copied too when the model is one of these.
        /// </summary>
        public AttributeModel(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel model) : base(model)
        {
            // Only another AttributeModel has older names to copy. Any other model keeps just what
            // base(model) copied, so its codings read back as the model codings cast by number.
            if (model is AttributeModel older)
            {
                foreach (var coding in older._codings)
                    _codings[coding.Key] = coding.Value;
                // The list is assigned, not copied, so both models share one list object.
                AvailableCodingMethods = older.AvailableCodingMethods;
            }
        }

        /// <summary>
        /// Each argument but aiNumLevels may be null. Missing labels default to "Attribute n" and
        /// "Level n" (1-based), values to the level number and codings to Categorical.
        /// </summary>
        public static IAttributeModel Create(int[] aiNumLevels, string[] astrAttributeLabels, AttributeCodingMethod[] aenumCodings, string[][] astrLevelLabels, double[][] adLevelValues, bool[] abIsPrice)
        {
            var model = new AttributeModel();
            // aiNumLevels sets the attribute count. Any optional array given needs an entry for
            // each attribute, and a given label or value row must be as long as that attribute's
            // level count. Example: {2, 3} with all else null gives Attribute 1 with Level 1 and
            // Level 2 valued 1 and 2, and Attribute 2 with Level 1 to Level 3 valued 1 to 3.
            for (int i = 0; i < aiNumLevels.Length; i++)
            {
                model.AddAttribute(astrAttributeLabels?[i] ?? "Attribute " + (i + 1), VariableDataType.Categorical,
                    aenumCodings?[i] ?? AttributeCodingMethod.Categorical, AttributeRankOrder.None, abIsPrice?[i] ?? false);
                for (int j = 0; j < aiNumLevels[i]; j++)
                    model.AddAttributeLevel(i, astrLevelLabels?[i][j] ?? "Level " + (j + 1), adLevelValues?[i][j] ?? j + 1);
            }
            return model;
        }

        /// <summary>
        /// The attribute model's coding for an older coding name: level codings are part-worths,
        /// one-value codings linear, codings that take no column are excluded.
        /// </summary>
        public static ModelCoding ToModelCoding(AttributeCodingMethod coding)
        {
            // Older names numbered no higher than Excluded are cast across unchanged, so they
            // share their numbers with the model's enum. Every name past them goes through the
            // switch.
            if ((int)coding <= (int)ModelCoding.Excluded)
                return (ModelCoding)(int)coding;
            switch (coding)
            {
                case AttributeCodingMethod.LogicalGroup:
                case AttributeCodingMethod.Interaction:
                case AttributeCodingMethod.ExplodeCheckColumns:
                case AttributeCodingMethod.Price:
                case AttributeCodingMethod.LinearNegative:
                case AttributeCodingMethod.ProductNegative:
                    // These take no column of their own in the model.
                    return ModelCoding.Excluded;
                case AttributeCodingMethod.Spline:
                case AttributeCodingMethod.PiecewiseCode:
                    return ModelCoding.Piecewise;
                case AttributeCodingMethod.BinaryCode:
                case AttributeCodingMethod.IdentityCode:
                case AttributeCodingMethod.SumContrast:
                case AttributeCodingMethod.BudgetAllocation:
                case AttributeCodingMethod.PointsRatingScale:
                case AttributeCodingMethod.PointsUtility:
                case AttributeCodingMethod.Scheffe:
                    return ModelCoding.PartWorth;
                default:
                    // Any name not listed above becomes Linear.
                    return ModelCoding.Linear;
            }
        }

        private static ModelRankOrder ToModelRankOrder(AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                // Ascending maps to WorstToBest and Descending to BestToWorst.
                // GetAttributeRankOrder reverses the same pairs, so a set followed by a get
                // returns the value that was set.
                case AttributeRankOrder.Ascending: return ModelRankOrder.WorstToBest;
                case AttributeRankOrder.Descending: return ModelRankOrder.BestToWorst;
                default: return ModelRankOrder.None;
            }
        }

        /// <summary>
        /// XML serialization skips this list, so a model read back from XML starts with the six
        /// default codings.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<AttributeCodingMethod> AvailableCodingMethods { get; set; } = new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.UserSpecified, AttributeCodingMethod.LogLinear, AttributeCodingMethod.Piecewise, AttributeCodingMethod.Excluded };

        public int AttributeCount => Count;

        public string GetAttributeLabel(int iAttribute) => this[iAttribute].Label;

        public void SetAttributeLabel(int iAttribute, string label) => this[iAttribute].Label = label;

        public string GetAttributeLevelLabel(int iAttribute, int iLevel) => this[iAttribute][iLevel].Label;

        public void SetAttributeLevelLabel(int iAttribute, int iLevel, string label) => this[iAttribute][iLevel].Label = label;

        public int GetAttributeLevelCount(int iAttribute) => this[iAttribute].Count;

        public AttributeCodingMethod GetAttributeCodingMethod(int iAttribute)
        {
            // A coding set on the model itself, not through these calls, reads as its own name.
            var coding = AttributeCodingMethods[iAttribute];
            // Example: after SetAttributeCodingMethod(0, Spline), the model coding is Piecewise
            // and this returns Spline. If the model coding is later set to Linear directly, Spline
            // no longer maps to it, and Linear's number is returned as an older name.
            return _codings.TryGetValue(iAttribute, out var older) && ToModelCoding(older) == coding ? older : (AttributeCodingMethod)(int)coding;
        }

        public void SetAttributeCodingMethod(int iAttribute, AttributeCodingMethod coding)
        {
            // The name is stored before the model coding is written. The attribute must already
            // exist, since AttributeCodingMethods is indexed by it.
            _codings[iAttribute] = coding;
            AttributeCodingMethods[iAttribute] = ToModelCoding(coding);
        }

        public AttributeRankOrder GetAttributeRankOrder(int iAttribute)
        {
            switch (this[iAttribute].RankOrder)
            {
                case ModelRankOrder.WorstToBest: return AttributeRankOrder.Ascending;
                case ModelRankOrder.BestToWorst: return AttributeRankOrder.Descending;
                default: return AttributeRankOrder.None;
            }
        }

        public void SetAttributeRankOrder(int iAttribute, AttributeRankOrder rankOrder) => this[iAttribute].RankOrder = ToModelRankOrder(rankOrder);

        public double GetAttributeLevelValue(int iAttribute, int iLevel, bool bCentered = false) => this[iAttribute].GetLevelValue(iLevel, bCentered);

        public void SetAttributeLevelValue(int iAttribute, int iLevel, double value) => this[iAttribute][iLevel].Value = value;

        public IList<double> GetAttributeLevelValues(int iAttribute) => this[iAttribute].GetLevelValues();

        public IList<string> GetAttributeLevelLabels(int iAttribute) => this[iAttribute].GetLevelLabels();

        public void AddAttribute(string label, VariableDataType dataType, AttributeCodingMethod coding, AttributeRankOrder rankOrder = AttributeRankOrder.None, bool isPrice = false)
        {
            // Only Categorical stays categorical; Continuous and CategoricalContinuous both become
            // continuous variables.
            var type = dataType == VariableDataType.Categorical ? VariableType.Categorical : VariableType.Continuous;
            Add(new ModelAttribute(label, ToModelRankOrder(rankOrder), isPrice, type));
            // Count - 1 is the attribute just appended, so its coding goes through the same path
            // as any later change and its older name is remembered.
            SetAttributeCodingMethod(Count - 1, coding);
        }

        public void AddAttributeLevel(int iAttribute, string label, double value) => this[iAttribute].Add(new ModelAttributeLevel(label, value));

        /// <summary>
        /// The older variable coding is mapped first. PairedComparison has no counterpart and is
        /// passed on as None.
        /// </summary>
        public int GetCodedParameterCount(int iAttribute, VariableCodingMethod varcoding, bool bExpanded) =>
            AttributeModelExtensions.GetCodedParameterCount(this, iAttribute, varcoding.ToModelCoding(), bExpanded);

        public int GetCodedParameterCount(VariableCodingMethod varcoding, bool bExpanded, bool bIncludeNone) =>
            AttributeModelExtensions.GetCodedParameterCount(this, varcoding.ToModelCoding(), bExpanded, bIncludeNone);

        public int InteractionCount => Interactions.Count;

        /// <summary>
        /// Both indices come back 0-based as stored; the .hbu writer adds 1 when it writes them.
        /// </summary>
        public void GetInteraction(int iInteraction, ref int iAttribute1, ref int iAttribute2)
        {
            iAttribute1 = Interactions[iInteraction].Attribute1;
            iAttribute2 = Interactions[iInteraction].Attribute2;
        }

        /// <summary>
        /// The pair is appended at the end, so InteractionCount - 1 is the index that
        /// GetInteraction and RemoveInteraction take for it.
        /// </summary>
        public void AddInteraction(int iAttribute1, int iAttribute2) => Interactions.Add(new ModelInteraction(iAttribute1, iAttribute2));

        public void RemoveInteraction(int iInteraction) => Interactions.RemoveAt(iInteraction);

        public bool DoesInteractionExist(int iAttribute1, int iAttribute2) => this.HasInteraction(iAttribute1, iAttribute2);
    }
}
