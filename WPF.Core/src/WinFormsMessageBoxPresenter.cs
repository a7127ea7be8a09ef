/*
 * Shows a WinForms message box owned by the dialog service's current window and maps the options,
 * icon and result between the presenter enums and WinForms types. The call runs through a
 * dispatcher, so it blocks until the user closes the box.
 */
using System;
using System.Windows;
using Win32Window = System.Windows.Forms.IWin32Window;
using MessageBox = System.Windows.Forms.MessageBox;
using Form = System.Windows.Forms.Form;
using System.Windows.Threading;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using MessageBoxResult = System.Windows.Forms.DialogResult;

namespace WPF.Core
{
    public class WinFormsMessageBoxPresenter : IMessagePresenter
    {
        public MessagePresenterResult Present(IDialogService dialogService, string title, string message, MessagePresenterOptions option, MessagePresenterIcon icon = MessagePresenterIcon.None)
        {
            Win32Window owner;
            var button = PresenterOptionToButton(option);
            var image = PresenterIconToImage(icon);
            var result = MessageBoxResult.None;
            Dispatcher? dispatcher = null;

            // When the top window is a WPF Window, its dispatcher is used and it is wrapped as a
            // Win32 owner.
            if (dialogService.CurrentWindowOrForm is Window window)
            {
                dispatcher = window.Dispatcher;
                owner = window.GetWin32Window();
            }
            else
            {
                dispatcher = Application.Current.Dispatcher;
                // Otherwise the application dispatcher is used, and the owner is the top Form, or
                // null when the stack is empty or its top is a common dialog.
                owner = dialogService.CurrentWindowOrForm as Form;
            }

            // Dispatcher.Invoke runs the delegate synchronously on the dispatcher's thread, so
            // result is set before this line returns, even when Present is called from another
            // thread.
            dispatcher!.Invoke(() => result = MessageBox.Show(owner, message, title, button, image));

            return MessageBoxResultToPresenterResult(result);
        }

        /// <summary>
        /// Only YesNo, OkCancel and Ok are supported; any other value throws ArgumentException.
        /// </summary>
        MessageBoxButtons PresenterOptionToButton(MessagePresenterOptions option)
        {
            return option switch
            {
                MessagePresenterOptions.YesNo => MessageBoxButtons.YesNo,
                MessagePresenterOptions.OkCancel => MessageBoxButtons.OKCancel,
                MessagePresenterOptions.Ok => MessageBoxButtons.OK,
                _ => throw new ArgumentException("The MessagePresenterOptions option was invalid.", nameof(option)),
            };
        }
        /// <summary>
        /// Unmapped icons, including None, show no icon.
        /// </summary>
        MessageBoxImage PresenterIconToImage(MessagePresenterIcon icon)
        {
            return icon switch
            {
                MessagePresenterIcon.Question => MessageBoxImage.Question,
                MessagePresenterIcon.Information => MessageBoxImage.Information,
                MessagePresenterIcon.Warning => MessageBoxImage.Warning,
                MessagePresenterIcon.Error => MessageBoxImage.Error,
                _ => MessageBoxImage.None,
            };
        }

        /// <summary>
        /// Every result other than OK, Yes and No, such as Cancel, Abort or None, is reported as
        /// Cancel.
        /// </summary>
        MessagePresenterResult MessageBoxResultToPresenterResult(MessageBoxResult messageBoxResult)
        {
            return messageBoxResult switch
            {
                MessageBoxResult.OK => MessagePresenterResult.Ok,
                MessageBoxResult.Yes => MessagePresenterResult.Yes,
                MessageBoxResult.No => MessagePresenterResult.No,
                _ => MessagePresenterResult.Cancel,
            };
        }
    }
}
