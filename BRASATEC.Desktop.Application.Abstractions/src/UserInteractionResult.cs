/*
 * Buttons a user can pick, returned by the IUserInteraction.Present overloads.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public enum UserInteractionResult
{
    Abort,
    Cancel,
    Ignore,
    No,
    OK,
    Retry,
    Yes
}
