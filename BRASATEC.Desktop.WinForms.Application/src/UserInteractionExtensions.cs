/*
 * Converts in both directions between the WinForms message-box enums and the interaction enums:
 * buttons and options, icons, and dialog results. Each method is a one-to-one switch, which lets
 * SimpleInterfaceRequest turn an interaction request into a MessageBox call and its answer back.
 * Any value without a case throws a plain Exception instead of falling back to a default.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using BRASATEC.Desktop.Application.Abstractions;

    [ExcludeFromCodeCoverage]
    public static class UserInteractionExtensions
    {
        /// <summary>
        /// Covers the six button sets listed; any other MessageBoxButtons value reaches the default
        /// case.
        /// </summary>
        public static UserInteractionOption ToInteractionOption(this MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        return UserInteractionOption.AbortRetryIgnore;
                    }

                case MessageBoxButtons.OK:
                    {
                        return UserInteractionOption.OK;
                    }

                case MessageBoxButtons.OKCancel:
                    {
                        return UserInteractionOption.OKCancel;
                    }

                case MessageBoxButtons.RetryCancel:
                    {
                        return UserInteractionOption.RetryCancel;
                    }

                case MessageBoxButtons.YesNo:
                    {
                        return UserInteractionOption.YesNo;
                    }

                case MessageBoxButtons.YesNoCancel:
                    {
                        return UserInteractionOption.YesNoCancel;
                    }

                default:
                    {
                        // Reached by any value without a case above, including integers cast to
                        // the enum.
                        throw new Exception("Unknown option type");
                    }
            }
        }

        /// <summary>
        /// Inverse of ToInteractionOption; a value outside these six, such as a cast integer,
        /// throws.
        /// </summary>
        public static MessageBoxButtons ToMessageBoxButtons(this UserInteractionOption options)
        {
            switch (options)
            {
                case UserInteractionOption.AbortRetryIgnore:
                    {
                        return MessageBoxButtons.AbortRetryIgnore;
                    }

                case UserInteractionOption.OK:
                    {
                        return MessageBoxButtons.OK;
                    }

                case UserInteractionOption.OKCancel:
                    {
                        return MessageBoxButtons.OKCancel;
                    }

                case UserInteractionOption.RetryCancel:
                    {
                        return MessageBoxButtons.RetryCancel;
                    }

                case UserInteractionOption.YesNo:
                    {
                        return MessageBoxButtons.YesNo;
                    }

                case UserInteractionOption.YesNoCancel:
                    {
                        return MessageBoxButtons.YesNoCancel;
                    }

                default:
                    {
                        throw new Exception("Unknown option type");
                    }
            }
        }

        /// <summary>
        /// MessageBoxIcon aliases share values with these cases, so Hand and Stop map to Error,
        /// Exclamation to Warning and Asterisk to Information.
        /// </summary>
        public static UserInteractionIcon ToInteractionImage(this MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    {
                        return UserInteractionIcon.Error;
                    }

                case MessageBoxIcon.Information:
                    {
                        return UserInteractionIcon.Information;
                    }

                case MessageBoxIcon.None:
                    {
                        return UserInteractionIcon.None;
                    }

                case MessageBoxIcon.Question:
                    {
                        return UserInteractionIcon.Question;
                    }

                case MessageBoxIcon.Warning:
                    {
                        return UserInteractionIcon.Warning;
                    }

                default:
                    {
                        // Only values outside the five named icons and their aliases get here.
                        throw new Exception("Unknown icon type");
                    }
            }
        }

        /// <summary>
        /// Because of those aliases, converting Stop to UserInteractionIcon and back yields Error,
        /// which is the same underlying value.
        /// </summary>
        public static MessageBoxIcon ToMessageBoxIcon(this UserInteractionIcon image)
        {
            switch (image)
            {
                case UserInteractionIcon.Error:
                    {
                        return MessageBoxIcon.Error;
                    }

                case UserInteractionIcon.Information:
                    {
                        return MessageBoxIcon.Information;
                    }

                case UserInteractionIcon.None:
                    {
                        return MessageBoxIcon.None;
                    }

                case UserInteractionIcon.Question:
                    {
                        return MessageBoxIcon.Question;
                    }

                case UserInteractionIcon.Warning:
                    {
                        return MessageBoxIcon.Warning;
                    }

                default:
                    {
                        throw new Exception("Unknown icon type");
                    }
            }
        }

        /// <summary>
        /// DialogResult.None has no case and throws, so a dialog that closed without a result
        /// cannot be converted.
        /// </summary>
        public static UserInteractionResult ToInteractionResult(this DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Abort:
                    {
                        return UserInteractionResult.Abort;
                    }

                case DialogResult.Cancel:
                    {
                        return UserInteractionResult.Cancel;
                    }

                case DialogResult.Ignore:
                    {
                        return UserInteractionResult.Ignore;
                    }

                case DialogResult.No:
                    {
                        return UserInteractionResult.No;
                    }

                case DialogResult.OK:
                    {
                        return UserInteractionResult.OK;
                    }

                case DialogResult.Retry:
                    {
                        return UserInteractionResult.Retry;
                    }

                case DialogResult.Yes:
                    {
                        return UserInteractionResult.Yes;
                    }

                default:
                    {
                        throw new Exception("Unknown result type");
                    }
            }
        }

        /// <summary>
        /// Inverse of ToInteractionResult; no case here produces DialogResult.None.
        /// </summary>
        public static DialogResult ToDialogResult(this UserInteractionResult result)
        {
            switch (result)
            {
                case UserInteractionResult.Abort:
                    {
                        return DialogResult.Abort;
                    }

                case UserInteractionResult.Cancel:
                    {
                        return DialogResult.Cancel;
                    }

                case UserInteractionResult.Ignore:
                    {
                        return DialogResult.Ignore;
                    }

                case UserInteractionResult.No:
                    {
                        return DialogResult.No;
                    }

                case UserInteractionResult.OK:
                    {
                        return DialogResult.OK;
                    }

                case UserInteractionResult.Retry:
                    {
                        return DialogResult.Retry;
                    }

                case UserInteractionResult.Yes:
                    {
                        return DialogResult.Yes;
                    }

                default:
                    {
                        throw new Exception("Unknown result type");
                    }
            }
        }
    }
}
