namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How an attribute's values enter an estimation: by level (categorical or dummy coded) or
    /// as one value (linear or continuous).
    /// </summary>
    public enum AttributeCodingMethod
    {
        Categorical,
        Dummy,
        Linear,
        Continuous
    }
}
