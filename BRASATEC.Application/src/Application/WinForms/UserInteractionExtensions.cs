/*
 * Converts in both directions between the WinForms MessageBoxButtons, MessageBoxIcon and
 * DialogResult enums and the UserInteraction enums, so UI-neutral code can use message boxes. Each
 * method is a switch over the values it knows and throws a plain Exception for anything else, so
 * adding an enum member means updating both directions.
 */
using System;
using BRASATEC.Application;
using System.Windows.Forms;

namespace BRASATEC.Application.WinForms
{
    /// <summary>
    /// Extension Methods to convert between System and Custom Enums
    /// </summary>
    public static class UserInteractionExtensions
    {
        /// <summary>
        /// Exact inverse of ToMessageBoxButtons for the six shared values, so a round trip such as
        /// YesNo to MessageBoxButtons.YesNo and back gives YesNo again.
        /// </summary>
        public static UserInteractionOptions ToInteractionOption(this MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    return UserInteractionOptions.AbortRetryIgnore;
                case MessageBoxButtons.OK:
                    return UserInteractionOptions.OK;
                case MessageBoxButtons.OKCancel:
                    return UserInteractionOptions.OKCancel;
                case MessageBoxButtons.RetryCancel:
                    return UserInteractionOptions.RetryCancel;
                case MessageBoxButtons.YesNo:
                    return UserInteractionOptions.YesNo;
                case MessageBoxButtons.YesNoCancel:
                    return UserInteractionOptions.YesNoCancel;
            }
            // Reached for any MessageBoxButtons value not listed above.
            throw new Exception("Unknown option type");
        }

        /// <summary>
        /// Used by SimpleInterfaceRequest before calling MessageBox.Show, so an unmapped option
        /// fails with an exception before any dialog appears.
        /// </summary>
        public static MessageBoxButtons ToMessageBoxButtons(this UserInteractionOptions options)
        {
            switch (options)
            {
                case UserInteractionOptions.AbortRetryIgnore:
                    return MessageBoxButtons.AbortRetryIgnore;
                case UserInteractionOptions.OK:
                    return MessageBoxButtons.OK;
                case UserInteractionOptions.OKCancel:
                    return MessageBoxButtons.OKCancel;
                case UserInteractionOptions.RetryCancel:
                    return MessageBoxButtons.RetryCancel;
                case UserInteractionOptions.YesNo:
                    return MessageBoxButtons.YesNo;
                case UserInteractionOptions.YesNoCancel:
                    return MessageBoxButtons.YesNoCancel;
            }
            throw new Exception("Unknown option type");
        }

        /// <summary>
        /// MessageBoxIcon defines aliases with equal values (Stop and Error equal Hand, Information
        /// equals Asterisk, Warning equals Exclamation), so those aliases also match these cases.
        /// For example, MessageBoxIcon.Error reaches the Hand case and returns
        /// UserInteractionImage.Error.
        /// </summary>
        public static UserInteractionImage ToInteractionImage(this MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return UserInteractionImage.Error;
                case MessageBoxIcon.Asterisk:
                    return UserInteractionImage.Information ;
                case MessageBoxIcon.None:
                    return UserInteractionImage.No;
                case MessageBoxIcon.Question:
                    return UserInteractionImage.Question;
                case MessageBoxIcon.Exclamation:
                    return UserInteractionImage.Warning;
            }
            // Reached for any icon value outside the five distinct values above.
            throw new Exception("Unknown icon type");
        }

        /// <summary>
        /// Returns the base names Hand, Asterisk and Exclamation, which are numerically the same as
        /// Error, Information and Warning, so ToInteractionImage maps the result back to the
        /// starting value.
        /// </summary>
        public static MessageBoxIcon ToMessageBoxIcon(this UserInteractionImage image)
        {
            switch (image)
            {
                case UserInteractionImage.Error:
                    return MessageBoxIcon.Hand;
                case UserInteractionImage.Information:
                    return MessageBoxIcon.Asterisk;
                case UserInteractionImage.No:
                    return MessageBoxIcon.None;
                case UserInteractionImage.Question:
                    return MessageBoxIcon.Question;
                case UserInteractionImage.Warning:
                    return MessageBoxIcon.Exclamation;
            }
            throw new Exception("Unknown icon type");
        }

        /// <summary>
        /// Handles the seven button results; DialogResult.None, which a closed dialog can report
        /// when no result was set, is not listed and throws.
        /// </summary>
        public static UserInteractionResult ToInteractionResult(this DialogResult result)
        {            
            switch (result)
            {
                case DialogResult.Abort:
                    return UserInteractionResult.Abort;
                case DialogResult.Cancel:
                    return UserInteractionResult.Cancel;
                case DialogResult.Ignore:
                    return UserInteractionResult.Ignore;
                case DialogResult.No:
                    return UserInteractionResult.No;
                case DialogResult.OK:
                    return UserInteractionResult.OK;
                case DialogResult.Retry:
                    return UserInteractionResult.Retry;
                case DialogResult.Yes:
                    return UserInteractionResult.Yes;
            }
            // Callers that show custom dialogs must be ready for this exception on results outside
            // the seven handled ones.
            throw new Exception("Unknown result type");
            
        }

        /// <summary>
        /// Inverse of ToInteractionResult for the same seven values, so converting a result to
        /// DialogResult and back returns the starting value.
        /// </summary>
        public static DialogResult ToDialogResult(this UserInteractionResult result)
        {
            switch (result)
            {
                case UserInteractionResult.Abort:
                    return DialogResult.Abort;
                case UserInteractionResult.Cancel:
                    return DialogResult.Cancel;
                case UserInteractionResult.Ignore:
                    return DialogResult.Ignore;
                case UserInteractionResult.No:
                    return DialogResult.No;
                case UserInteractionResult.OK:
                    return DialogResult.OK;
                case UserInteractionResult.Retry:
                    return DialogResult.Retry;
                case UserInteractionResult.Yes:
                    return DialogResult.Yes;
            }
            throw new Exception("Unknown result type");
        }
    }
}
