/*
 * Names four termination redirect choices with fixed integer values 0 to 3.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Core;

public enum TerminationRedirectMethod
{
    DoNotRedirect = 0,
    Immediately = 1,
    AfterClick = 2,
    AfterDelay = 3,
}
