/*
 * Button sets for IUserInteraction.Present; values run from zero in declaration order.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public enum UserInteractionOption
{
    AbortRetryIgnore,
    OK,
    OKCancel,
    RetryCancel,
    YesNo,
    YesNoCancel
};
