namespace BRASATEC.Design.MaxDiff.Abstractions
{
    /// <summary>
    /// Named checkpoints at which the designer asks whether its time budget has run out.
    /// </summary>
    public enum MaxDiffTimeOutCheck
    {
        BeforeComparingIterations,
        
        NonPairwiseVersionLoop,
        NonPairwiseSetLoop,
        
        PairwiseVersionLoop,
        RelabelStart,
        RelabelOuterLoop,
        RelabelInnerLoop,
        AddOneWayAndJoint,
        
        CheckConnectivity,
        
        BalanceVertically,
        BalanceHorizontallyStart,
        BalanceHorizontallyLoop,
    }

    /// <summary>
    /// Each value becomes the message of MaxDiffDesignerException.
    /// </summary>
    public enum MaxDiffDesignerExceptionType
    {
        MaxResetsForProhibitionsReached,
        MaxResetsForConnectivityReached,
        MaxDuplicatesAllowedReached,
        RequestedPairsGreaterThanPossibilities,
        Other,
    }
}
