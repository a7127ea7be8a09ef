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
    }
}
