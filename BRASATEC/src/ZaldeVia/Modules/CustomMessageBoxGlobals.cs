/*
 * Shows a generic dialog with up to three captioned buttons and an optional icon through the
 * supplied dialog service, then returns a button number. The prompt, captions and default button
 * go straight to the dialog. Only the four standard message icons are copied onto it. The help
 * file and help context parameters are accepted but not read.
 */
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using System.Windows.Forms;
using System.Windows;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class CustomMessageBoxGlobals
    {
        public static int MsgBoxCustom(IDialogService dialogService, string strPrompt, MessageBoxIcon enumIcon,
            string strButton1, string strButton2 = null, string strButton3 = null,
            int lDefaultButton = 0, string strTitle = null, string strHelpFile = null, int lHelpContext = 0)
        {
            MessageBoxIcon icon = enumIcon;

            dlgGeneric formDlg = new dlgGeneric
            {
                Message = strPrompt,
                Button1Caption = strButton1,
                Button2Caption = strButton2,
                Button3Caption = strButton3,
                DefaultButton = lDefaultButton
            };

            // Only Hand, Exclamation, Asterisk and Question set Graphic. Any other icon value,
            // such as None, leaves the dialog's own Graphic unchanged.
            if (icon == MessageBoxIcon.Hand)
            {
                formDlg.Graphic = MessageBoxIcon.Hand;
            }
            else if (icon == MessageBoxIcon.Exclamation)
            {
                formDlg.Graphic = MessageBoxIcon.Exclamation;
            }
            else if (icon == MessageBoxIcon.Asterisk)
            {
                formDlg.Graphic = MessageBoxIcon.Asterisk;
            }
            else if (icon == MessageBoxIcon.Question)
            {
                formDlg.Graphic = MessageBoxIcon.Question;
            }

            // Only an exactly empty title is skipped. A null title, which is the default, is not
            // equal to "" and is still assigned to Caption.
            if (strTitle != "")
            {
                formDlg.Caption = strTitle;
            }

            bool? result = dialogService.Show(formDlg, true);

            // When Show returns true, the caller gets lDefaultButton. When it returns false or
            // null, the caller gets the number the dialog stored in ButtonClicked.
            return result != true ? formDlg.ButtonClicked : lDefaultButton;
        }
    }
}
