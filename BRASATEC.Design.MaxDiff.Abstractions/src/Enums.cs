/*
 * Defines two enumerations: the named checkpoints a designer hands to the timeout check, and the
 * kinds of failure a designer exception can report.
 */
namespace BRASATEC.Design.MaxDiff.Abstractions
{
    /// <summary>
    /// A value is passed to HasTimedOut together with an optional iteration number. No member has
    /// an explicit value, so each takes its number from its position, and inserting or reordering
    /// members changes those numbers.
    /// </summary>
    public enum MaxDiffTimeOutCheck
    {
        // The designer treats every check up to Pairwise_VersionStarted as an essential step.
        VersionStarted,
        Pairwise_VersionStarted,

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

        StartOfSetBuilding,
        BeforeAttemptInitialDistribution,
        BeforeAttemptRedistribution,
        RedistributeItemsInTasks_StartOfSet,
        AfterTaskStarted,
        AfterDesignSolutionFound,
        AttemptingCheckConnectivity,
        BalanceVertically_StartBalancing,
        BalanceHorizontally_BeforeSwap,
        BalanceHorizontally_AfterSwap,
    }

    /// <summary>
    /// These values become ErrorType on MaxDiffDesignerException, whose message is the chosen
    /// value's name.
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
