/*
 * Only the message-and-caption overload of Present works. It maps the options and icon through
 * UserInteractionExtensions and converts the resulting DialogResult back, while the other three
 * overloads always throw NotImplementedException.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using BRASATEC.Desktop.Application.Abstractions;

    /// <summary>
    /// A simple IUserInteraction that displays a system message box.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.MessageBox"/>
    [ExcludeFromCodeCoverage]
    public class SimpleInterfaceRequest : IUserInteraction
    {
        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // The box is owned by Form.ActiveForm and ownerWindow is ignored. An unmapped option,
            // icon or result makes the extension methods throw.
            return MessageBox.Show(Form.ActiveForm, message, caption, options.ToMessageBoxButtons(), icon.ToMessageBoxIcon()).ToInteractionResult();
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }

        public int Present(string message, string caption, params string[] choiceOptions)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }

        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }
    }
}
