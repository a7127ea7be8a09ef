using System.Windows;

namespace WPF.Core
{
    /// <summary>
    /// Shows windows, forms and common dialogs, keeping a stack of what is open so that dialogs and
    /// message boxes get the right owner.
    /// </summary>
    public interface IDialogService
    {
        MessagePresenterResult Present(string title, string message, MessagePresenterOptions option, MessagePresenterIcon icon = MessagePresenterIcon.None);

        /// <summary>
        /// Returns the dialog result when modal; a modeless window returns null.
        /// </summary>
        bool? Show(object windowToShow, bool modal = true);

        object? CurrentWindowOrForm { get; }

        Window? CurrentWindow { get; }

        /// <summary>
        /// The owner of the current window: a Window or a Form, read by callers through the members
        /// both have (Left, Top, Width, Height).
        /// </summary>
        dynamic? CurrentWindowOwner { get; }
    }
}
