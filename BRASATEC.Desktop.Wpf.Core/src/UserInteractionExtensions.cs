/*
 * Three switch-based converters between the application's interaction enums and WPF's message box
 * enums. Each throws a plain Exception for any value it has no case for, so a member added to
 * either enum needs a matching case here.
 */
namespace BRASATEC.Desktop.Wpf.Core
{
    using System;
    using System.Windows;
    using BRASATEC.Desktop.Application.Abstractions;

    /// <summary>
    /// Maps the platform-neutral interaction enums to the WPF message box types and back.
    /// </summary>
    public static class UserInteractionExtensions
    {
        /// <summary>
        /// WPF has no Abort/Retry/Ignore buttons, so those options throw.
        /// </summary>
        public static MessageBoxButton ToMessageBoxButtons(this UserInteractionOption options)
        {
            // Only these four button sets map across; every other option reaches the default
            // branch.
            switch (options)
            {
                case UserInteractionOption.OK:
                    return MessageBoxButton.OK;
                case UserInteractionOption.OKCancel:
                    return MessageBoxButton.OKCancel;
                case UserInteractionOption.YesNo:
                    return MessageBoxButton.YesNo;
                case UserInteractionOption.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;
                default:
                    throw new Exception("Unknown option type");
            }
        }

        public static MessageBoxImage ToMessageBoxIcon(this UserInteractionIcon image)
        {
            // UserInteractionIcon.None maps to MessageBoxImage.None, which shows the message box
            // without an icon rather than failing.
            switch (image)
            {
                case UserInteractionIcon.Error:
                    return MessageBoxImage.Error;
                case UserInteractionIcon.Information:
                    return MessageBoxImage.Information;
                case UserInteractionIcon.None:
                    return MessageBoxImage.None;
                case UserInteractionIcon.Question:
                    return MessageBoxImage.Question;
                case UserInteractionIcon.Warning:
                    return MessageBoxImage.Warning;
                default:
                    throw new Exception("Unknown icon type");
            }
        }

        public static UserInteractionResult ToInteractionResult(this MessageBoxResult result)
        {
            // MessageBoxResult.None has no case and throws, as does any value outside these four.
            switch (result)
            {
                case MessageBoxResult.Cancel:
                    return UserInteractionResult.Cancel;
                case MessageBoxResult.No:
                    return UserInteractionResult.No;
                case MessageBoxResult.OK:
                    return UserInteractionResult.OK;
                case MessageBoxResult.Yes:
                    return UserInteractionResult.Yes;
                default:
                    throw new Exception("Unknown result type");
            }
        }
    }
}
