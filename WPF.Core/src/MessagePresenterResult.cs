/*
 * Which button the user chose on a presented message.
 */
namespace WPF.Core
{
    public enum MessagePresenterResult
    {
        Ok,
        Cancel,
        Yes,
        No
    }
}
