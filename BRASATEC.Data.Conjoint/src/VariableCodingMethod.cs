using ModelVariableCodingMethod = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How the levels of a level-coded attribute become columns, under the older engines' names;
    /// <see cref="VariableCodingMethods.ToModelCoding"/> gives the variable coding it stands for.
    /// </summary>
    public enum VariableCodingMethod
    {
        Effects = 0,
        EffectsCoded = Effects,
        Utility = Effects,
        StandardDeviation = Effects,
        Dummy = 1,
        PartialDummy = 2,
        Categorical = PartialDummy,
        PairedComparison = 3,
        DummyFull = 4
    }

    /// <summary>
    /// The kind of values of an attribute, under the older engines' names.
    /// </summary>
    public enum VariableDataType
    {
        Categorical = 0,
        Discrete = Categorical,
        Continuous = 1,
        Quantity = Continuous,
        CategoricalContinuous = 2
    }

    public static class VariableCodingMethods
    {
        /// <summary>
        /// Effects, dummy (last level left out), partial dummy (first level left out) and full
        /// dummy coding; paired comparisons have no variable coding of their own.
        /// </summary>
        public static ModelVariableCodingMethod ToModelCoding(this VariableCodingMethod coding)
        {
            switch (coding)
            {
                case VariableCodingMethod.Effects: return ModelVariableCodingMethod.CategoricalEffects;
                case VariableCodingMethod.Dummy: return ModelVariableCodingMethod.CategoricalDummyLastOmitted;
                case VariableCodingMethod.PartialDummy: return ModelVariableCodingMethod.CategoricalDummyFirstOmitted;
                case VariableCodingMethod.DummyFull: return ModelVariableCodingMethod.CategoricalDummyFull;
                default: return ModelVariableCodingMethod.None;
            }
        }
    }
}
