/*
 * Lets a script read a WinForms Button's text and click it. Construction hands the button and
 * optional key to the base class through Initialize. Every access then goes through the control's
 * InvokeIfRequired. A click runs only while the button is enabled: it focuses the button,
 * processes pending messages, then calls PerformClick.
 */
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsButton : BaseJintWinFormsControl<Button>
    {
        #region INITIALIZATION
        public JintWinFormsButton(Button b, string key = null)
        {
            // Initialize stores the control and key on the base class. Control and Key below
            // depend on this call.
            Initialize(b, key);
        }
        #endregion INITIALIZATION

        #region VARIABLES
        public override EJintControlType Type => EJintControlType.BUTTON;

        public string Text
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.Text; }); 
            }
        }
        #endregion VARIABLES

        #region METHODS
        public void Click()
        {
            // If the button is disabled, nothing happens and no error is raised.
            Control.InvokeIfRequired(() => { 
                if (Control.Enabled) 
                { 
                    Control.Focus();
                    Application.DoEvents();
                    // PerformClick raises the button's Click event as a user click would.
                    Control.PerformClick();
                } 
            });
        }
        
        /// <summary>
        /// Only the Key in the first line varies; the rest is fixed help text.
        /// </summary>
        public override void PrintInspectReport(System.Text.StringBuilder builder)
        {
            builder.AppendLine($"Button(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        Click(void) - void: Click the button");
        }
        #endregion METHODS
    }
}
