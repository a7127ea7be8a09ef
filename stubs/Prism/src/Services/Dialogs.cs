// Stand-in for Prism (Prism.Services.Dialogs): a file of the code base imports this namespace; the dialogs
// themselves go through the project's own BRASATEC.Desktop.Wpf.Lighthouse.DialogService.
namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6,
    }
}
