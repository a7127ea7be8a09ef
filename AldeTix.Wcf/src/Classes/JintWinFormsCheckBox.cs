/*
 * Wraps a WinForms CheckBox so a script can read its text and check state and change that state.
 * All access runs through the control's InvokeIfRequired. Both the Checked setter and Click take
 * effect only while the box is enabled, and each focuses the box and processes pending messages
 * before writing. Click works by inverting Checked directly rather than by raising a click.
 */
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsCheckBox : BaseJintWinFormsControl<CheckBox>
    {
        #region INITIALIZATION
        public JintWinFormsCheckBox(CheckBox checkbox, string key = null)
        {
            // Initialize registers the check box and key with the base class before any property
            // is used.
            Initialize(checkbox, key);
        }
        #endregion INITIALIZATION

        #region VARIABLES
        public bool Checked
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.Checked; }); 
            }
            set
            {
                // While the box is disabled, the assignment is silently ignored.
                Control.InvokeIfRequired(() => { 
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        Application.DoEvents();
                        Control.Checked = value;
                    }
                });
            }
        }

        public string Text
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.Text; }); 
            }
        }

        public override EJintControlType Type => EJintControlType.CHECKBOX;
        #endregion VARIABLES

        #region METHODS
        /// <summary>
        /// Inverts the current state rather than setting it. For example, a box that reads Checked
        /// true reads false after one Click and true again after a second.
        /// </summary>
        public void Click()
        {
            Control.InvokeIfRequired(() => { 
                if (Control.Enabled) 
                { 
                    Control.Focus();
                    Application.DoEvents();
                    Control.Checked = !Control.Checked;
                } 
            });
        }
        
        /// <summary>
        /// Only Key varies between check boxes.
        /// </summary>
        public override void PrintInspectReport(System.Text.StringBuilder builder)
        {
            builder.AppendLine($"CheckBox(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Checked - boolean: Get or set whether the checkbox is checked or not");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Text - string: Get the text displayed by the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        Click(void) - void: Click the button");
        }
        #endregion METHODS
    }
}
