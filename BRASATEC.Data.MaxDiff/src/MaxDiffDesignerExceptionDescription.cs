/*
 * Enumerates the categories a MaxDiffDesignerException carries; PairwiseDesign raises
 * GeneralError, CouldOnlyFindIndeterminateDesigns and RequestedPairsGreaterThanPossibilities.
 */
namespace BRASATEC.Data.MaxDiff
{
  public enum MaxDiffDesignerExceptionDescription
  {
    GeneralError,
    RequestedSetsGreaterThanPossibleUniqeSets,
    RequestedItemsPerSetGreaterThanItemsCount,
    MayBeTooManyProhibitions,
    ProblemMayBeTooComplex,
    MayBeAskingForTooManySetsOrProhibitions,
    CouldOnlyFindIndeterminateDesigns,
    RequestedPairsGreaterThanPossibilities,
  }

}
