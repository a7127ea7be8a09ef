/*
 * Icons a message presented through IMessagePresenter can show.
 */
namespace WPF.Core
{
    public enum MessagePresenterIcon
    {
        None,
        Question,
        Information,
        Warning,
        Error
    }
}
