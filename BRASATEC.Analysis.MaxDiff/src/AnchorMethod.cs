namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Which anchoring questions the survey used. Both means binary and dual-response. Without
    /// anchoring questions, Constant holds the last item at zero and ZeroCentered reports the
    /// scores zero-centred.
    /// </summary>
    public enum AnchorMethod
    {
        None,
        DirectBinary,
        DualResponse,
        Both,
        Constant,
        ZeroCentered,

        // The names the analysis screens use for the same methods.
        NoAnchoredScaling = None,
        Direct = DirectBinary,
        Dual = DualResponse,
        DirectThenIndirect = Both
    }
}
