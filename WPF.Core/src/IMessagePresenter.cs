namespace WPF.Core
{
    /// <summary>
    /// Shows a message box over the current window of the dialog service.
    /// </summary>
    public interface IMessagePresenter
    {
        MessagePresenterResult Present(IDialogService dialogService, string title, string message, MessagePresenterOptions option, MessagePresenterIcon icon = MessagePresenterIcon.None);
    }
}
