namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Which anchoring questions the survey used. Both means binary and dual-response.
    /// </summary>
    public enum AnchorMethod
    {
        None,
        DirectBinary,
        DualResponse,
        Both
    }
}
