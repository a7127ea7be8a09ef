/*
 * Eight status values; Success is zero and so the default.
 */
namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    public enum CalvaVelResultStatus
    {
        Success,
        Consistent,
        Warning,
        Inconsistent,
        Undefined,
        Error,
        Failed,
        Exception
    }
}
