using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Jint control for controlling a PictureBox control.
    /// </summary>
    public class JintWinFormsPictureBox : BaseJintWinFormsControl<PictureBox>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="picturebox">PictureBox to be controlled</param>
        /// <param name="clickHandler">Action to take when clicking the picture box</param>
        /// <param name="key">Unique key</param>
        public JintWinFormsPictureBox(PictureBox picturebox, EventHandler clickHandler, string key = null)
        {
            // The handler is stored before Initialize so it is in place once the wrapper is set
            // up.
            this.ClickHandler = clickHandler;
            this.Initialize(picturebox, key);
        }

        /// <summary>
        /// Event handler for all the click events of PictureBoxes within a script.
        /// </summary>
        public EventHandler ClickHandler { get; set; }
        
        /// <summary>
        /// Performs a mouse click operation at the center of the control.
        /// </summary>
        public void Click() => this.Control.InvokeIfRequired(() =>
        {
            if (!this.Control.Enabled)
            {
                return;
            }

            // The stored handler is called directly with the picture box as sender and no mouse
            // data; no real click is sent, and a null handler throws.
            this.ClickHandler(this.Control, EventArgs.Empty);
        });
        
        /// <summary>
        /// Gets the JintControlType for this control.
        /// </summary>
        public override EJintControlType Type => EJintControlType.BUTTON;

        /// <summary>
        /// The string builder to append the inspect report to.
        /// </summary>
        /// <param name="builder">Builder for report</param>
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"Button(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        Click(void) - void: Click the button");
        }
    }
}
