namespace BRASATEC.Shared.OperationResult
{
    /// <summary>
    /// Success is the first member, value zero, so a default or unset status reads as success.
    /// </summary>
    public enum OperationResultStatus
    {
        Success,
        Canceled,
        Warning,
        Failure,
        /// <summary>The name some callers use for <see cref="Canceled"/>.</summary>
        Cancelled = Canceled,
        /// <summary>The name some callers use for <see cref="Failure"/>.</summary>
        Error = Failure,
    }
}
