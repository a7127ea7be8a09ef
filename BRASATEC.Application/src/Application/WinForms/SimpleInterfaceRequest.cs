/*
 * Implements IUserInteraction for plain message boxes only: the text-and-caption overload maps
 * options and image to MessageBox values through UserInteractionExtensions and maps the
 * DialogResult back. The data-driven overload and the multiple-choice overload both throw
 * NotImplementedException.
 */
using System;
using BRASATEC.Application;
using System.Windows.Forms;
namespace BRASATEC.Application.WinForms
{
    public class SimpleInterfaceRequest : IUserInteraction
    {
        public UserInteractionResult Request(string strText, string strCaption, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            // The dialog is parented to Form.ActiveForm, not to ownerwindow, and Form.ActiveForm
            // is null when no form of this application is active.
            return MessageBox.Show(Form.ActiveForm, strText, strCaption, options.ToMessageBoxButtons(), image.ToMessageBoxIcon()).ToInteractionResult();
        }

        public UserInteractionResult Request(string strType, object objData, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
            
        }

        public int Request(string strText, string strCaption, object ownerwindow = null, params string[] astrChoiceOptions)
        {
            throw new NotImplementedException("This class only displays simple dialogs.");
        }
    }
}
