/*
 * Implements IUserInteraction with WPF MessageBox dialogs. The text overload of Request maps the
 * option and image values to their MessageBox equivalents, shows the box modally and maps the
 * clicked button back. The typed-data and choice-list overloads throw NotSupportedException. Each
 * mapping throws ArgumentOutOfRangeException for a value it does not list, so extending one of
 * these enums means adding a case here.
 */
using System;
using System.Windows;
using BRASATEC.Application;
using UserInteractionResult = BRASATEC.Desktop.Application.Abstractions.UserInteractionResult;
using UserInteractionOptions = BRASATEC.Desktop.Application.Abstractions.UserInteractionOption;

namespace BRASATEC.ZaldeVia.Classes
{
    public class WpfUserInteraction : IUserInteraction
    {
        #region IUserInteraction Members

        public UserInteractionResult Request(string strText, string strCaption, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            var wpfoptions = UserInteractionOptionsToMessageBoxButton(options);
            var wpfimage = UserInteractionImageToMessageBoxImage(image);
            var wpfresult = MessageBox.Show(strText, "Lighthouse Studio", wpfoptions, wpfimage);
            return MessageBoxResultToUserInteractionResult(wpfresult);
        }

        public UserInteractionResult Request(string strType, object objData, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            throw new NotSupportedException();
        }

        public int Request(string strText, string strCaption, object ownerwindow = null, params string[] astrChoiceOptions)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Covers four option sets, and any other value throws before a dialog is shown.
        /// </summary>
        MessageBoxButton UserInteractionOptionsToMessageBoxButton(UserInteractionOptions options)
        {
            switch (options)
            {
                case UserInteractionOptions.OK:
                    return MessageBoxButton.OK;
                case UserInteractionOptions.OKCancel:
                    return MessageBoxButton.OKCancel;
                case UserInteractionOptions.YesNo:
                    return MessageBoxButton.YesNo;
                case UserInteractionOptions.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;
                default:
                    throw new ArgumentOutOfRangeException("options");
            }
        }

        /// <summary>
        /// UserInteractionImage.No maps to MessageBoxImage.None, which shows the box without an
        /// icon.
        /// </summary>
        MessageBoxImage UserInteractionImageToMessageBoxImage(UserInteractionImage image)
        {
            switch (image)
            {
                case UserInteractionImage.Error:
                    return MessageBoxImage.Error;
                case UserInteractionImage.Information:
                    return MessageBoxImage.Information;
                case UserInteractionImage.No:
                    return MessageBoxImage.None;
                case UserInteractionImage.Question:
                    return MessageBoxImage.Question;
                case UserInteractionImage.Warning:
                    return MessageBoxImage.Warning;
                default:
                    throw new ArgumentOutOfRangeException("image");
            }
        }

        /// <summary>
        /// Maps OK, Cancel, Yes and No; MessageBoxResult.None, or any other value, throws
        /// ArgumentOutOfRangeException instead of returning a result.
        /// </summary>
        UserInteractionResult MessageBoxResultToUserInteractionResult(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK:
                    return UserInteractionResult.OK;
                case MessageBoxResult.Cancel:
                    return UserInteractionResult.Cancel;
                case MessageBoxResult.Yes:
                    return UserInteractionResult.Yes;
                case MessageBoxResult.No:
                    return UserInteractionResult.No;
                case MessageBoxResult.None:
                default:
                    throw new ArgumentOutOfRangeException("result");
            }
        }

    }
}
