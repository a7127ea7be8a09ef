/*
 * Which buttons a presented message offers; the choice returns as MessagePresenterResult.
 */
namespace WPF.Core
{
    public enum MessagePresenterOptions
    {
        Ok,
        OkCancel,
        YesNo
    }
}
