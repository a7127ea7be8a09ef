/*
 * Defines the error codes and the matching user-facing text for rejected MaxDiff design inputs and
 * for failures reported while a design is generated. Each ValidationError member has a message
 * here with a similar name, but no code links the two, so callers pick both. A fixed message is a
 * constant. A message that reports a limit or an offending value is a method that formats that
 * number into the text.
 */
using System;

namespace BRASATEC.Design.MaxDiff.Validation.Abstractions
{
  public enum ValidationError  // Don't renumber or remove. (Only add new ones to the end of the list.)
  {
    /// <summary>
    /// Zero is the value of any unassigned ValidationError. Later members take implicit consecutive
    /// values, so inserting one mid-list would shift every value after it.
    /// </summary>
    Undefined = 0,
    ItemsMissing,
    ItemsNotUnique,
    ItemCountTooLow,
    ItemCountTooHigh,
    SetCountTooLow,
    SetCountTooHigh,
    ItemsPerSetTooLow,
    ItemsPerSetTooHigh,
    ItemsPerSetGreaterThanItemCount,
    SetCountGreaterThanUniqueSets,
    ProhibitionItemNotInItems,
    WeightsNotSupported,
    VersionCountTooLow,
    VersionCountTooHigh,
    IterationCountTooLow,
    IterationCountTooHigh,
    DesignTimeTooLow,
    DesignTimeTooHigh,
    MaxResetsForProhibitionsReached,
    MaxResetsForConnectivityReached,
    MaxDuplicatesAllowedReached,
    RequestedPairsGreaterThanPossibilities,
    OtherEngineRuntime,
    Cancelled,
  }

  public static class ValidationMessages
  {    
    #region items

    public const String ItemsMissingMessage = "Items cannot be null.";
    /// <summary>
    /// Formats the offending item value; for example, ItemsNotUnique(7) gives "Item 7 can not be
    /// included twice. (Did you mean to use weights?)".
    /// </summary>
    public static String ItemsNotUnique(Int32 item)
    {
      return $"Item {item} can not be included twice. (Did you mean to use weights?)";
    }

    #endregion items

    #region item count

    public const String ItemCountTooLowMessage = "Item count must be at least 3.";
    public static String ItemCountTooHighMessage(Int32 maximumItemCount)
    {
      return $"Item count must be at most {maximumItemCount}.";
    }

    #endregion item count

    #region set count

    public const String SetCountTooLowMessage = "Set count must be at least 1.";
    public static String SetCountTooHighMessage(Int32 maximumSetCount)
    {
      return $"Set count must be at most {maximumSetCount}.";
    }

    #endregion set count

    #region items per set

    public const String ItemsPerSetTooLowMessage = "Items per set must be at least 2.";
    public static String ItemsPerSetTooHighMessage(Int32 maximumItemsPerSet)
    {
      return $"Items per set must be at most {maximumItemsPerSet}.";
    }

    public const String ItemsPerSetGreaterThanItemCountMessage = "Items per set cannot be greater than the item count.";

    #endregion items per set

    #region unique sets
    /// <summary>
    /// Takes Int64 so that a count of possible unique sets above the Int32 range can still be
    /// shown.
    /// </summary>
    public static String SetCountGreaterThanUniqueSetsMessage(Int64 uniqueSets)
    {
      return $"Set count cannot be greater than the number of possible unique sets ({uniqueSets}).";
    }

    #endregion unique sets

    #region prohibitions
    /// <summary>
    /// The item argument selects the wording. 1 gives "First" and every other value gives "Second",
    /// so (3, 2) yields "Second item of prohibition 3 not found in items."
    /// </summary>
    public static String ProhibitionItemNotIncludedInItems(Int32 prohibition, Int32 item)
    {
      return $"{( item == 1 ? "First" : "Second" )} item of prohibition {prohibition} not found in items.";
    }

    #endregion prohibitions

    #region weights
    public const String WeightsNotSupportedMessage = "Weights are not supported at this time.";

    #endregion weights

    #region version count

    public const String VersionCountTooLowMessage = "Version count must be at least 1.";
    public static String VersionCountTooHighMessage(Int32 maximumVersionCount)
    {
      return $"Version count must be at most {maximumVersionCount}.";
    }

    #endregion version count

    #region iteration count

    public const String IterationCountTooLowMessage = "Iteration count must be at least 1.";
    public static String IterationCountTooHighMessage(Int32 maximumIterationCount)
    {
      return $"Iteration count must be at most {maximumIterationCount}.";
    }

    #endregion iteration count

    #region design time

    /// <summary>
    /// The text asks for a non-negative time, so zero passes this check.
    /// </summary>
    public const String MaximumDesignTimeTooLowMessage = "Maximum design time must be non-negative.";
    /// <summary>
    /// Interpolating a Double uses the current culture, so 2.5 may appear as "2,5" on some systems.
    /// </summary>
    public static String MaximumDesignTimeTooHighMessage(Double maximumDesignTime)
    {
      return $"Maximum design time must be at most {maximumDesignTime} seconds.";
    }

    #endregion design time

    #region messages for event arguments

    /// <summary>
    /// These constants report conditions raised during generation rather than by checking inputs,
    /// such as running out of resets or being cancelled.
    /// </summary>
    public const String MaxResetsForProhibitionsReachedMessage = "The design could not find enough designs that satisfy the prohibitions.";
    public const String MaxResetsForConnectivityReachedMessage = "The design could not find enough designs that had connectivity.";
    public const String MaxDuplicatesAllowedReachedMessage = "Maximum duplicate sets allowed reached.";
    public const String RequestedPairsGreaterThanPossibilitiesMessage = "Requested number of pairs greater than possible number.";
    public const String OtherEngineRuntimeMessage = "An unknown error has occurred.  Please contact Fabrikam Support.";
    public const String CancelledMessage = "Design cancelled.";

    #endregion messages for event arguments
  }
}
