namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How an attribute's values enter an estimation, under the older engines' names. The first six
    /// have the values of the attribute model's
    /// <see cref="BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod"/>; the other
    /// names either stand for one of them or are codings of their own (see
    /// <see cref="AttributeModel.ToModelCoding"/>).
    /// </summary>
    public enum AttributeCodingMethod
    {
        PartWorth = 0,
        Linear = 1,
        UserSpecified = 2,
        LogLinear = 3,
        Piecewise = 4,
        Excluded = 5,

        // part-worth (one value per level)
        Categorical = PartWorth,
        Dummy = PartWorth,
        Effects = PartWorth,
        PenaltyCategorical = PartWorth,
        FullProfileCategorical = PartWorth,
        Include_In_Model = PartWorth,
        Free = PartWorth,

        // one value
        Normal = Linear,
        LinearValues = Linear,
        FullProfileNominalContinuous = Linear,
        Orthogonal = Linear,
        UserDefined = UserSpecified,
        UserLinear = UserSpecified,
        User_Coded_Numeric = UserSpecified,
        Continuous = UserSpecified,
        FullProfileContinuous_Rank = UserSpecified,
        Log = LogLinear,
        Logarithmic = LogLinear,
        PiecewiseLinear = Piecewise,
        FullProfileContinuous_Value = Piecewise,

        // left out of the model
        Exclude = Excluded,
        Exclude_From_Model = Excluded,
        Ignored = Excluded,
        NotCounted = Excluded,
        None = Excluded,
        None_Ignored = Excluded,

        // codings of their own
        Quadratic = 6,
        FullProfileDummy = Quadratic,
        Polynomial = Quadratic,
        FloatingLinear = 7,
        FullProfileDummyEffects = FloatingLinear,
        AVE = 8,
        UnaryMulti = 9,
        LogicalGroup = 10,
        Interaction = 11,
        ExplodeCheckColumns = 12,
        Price = 13,
        LinearNegative = 14,
        ProductNegative = 15,
        Product = 16,
        Weighted = 17,
        Attribute_Sum_To_Zero = 18,
        Spline = 19,
        LinearLogLinear = 20,
        BudgetAllocation = 21,
        PointsRatingScale = 22,
        PointsUtility = 23,
        Scheffe = 24,
        BinaryCode = 25,
        IdentityCode = 26,
        LinearCode = 27,
        PiecewiseCode = 28,
        QuadraticCode = 29,
        SumContrast = 30,
        SumConstraint = 31
    }

    /// <summary>
    /// The order of an attribute's levels by preference, under the older engines' names.
    /// </summary>
    public enum AttributeRankOrder
    {
        None = 0,
        Unranked = None,
        Variable = None,
        Ascending = 1,
        LeastPreferredToMostPreferred = Ascending,
        MoreIsBetter = Ascending,
        LinearOrder = Ascending,
        Descending = 2
    }
}
