using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Class the represents a jint control for a Form.
    /// </summary>
    public class JintWinFormsForm : BaseJintWinFormsControl<Form>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="form">Form that will be controlled</param>
        /// <param name="key">Unique key</param>
        public JintWinFormsForm(Form form, string key = null)
        {
            // The base class stores the wrapped control and key; every member below reads
            // this.Control, so this call must run before any of them is used.
            this.Initialize(form, key);
        }

        /// <summary>
        /// Get the title of the Form.
        /// </summary>
        public string Title => this.Control.InvokeIfRequired(() => this.Control.Text);

        /// <summary>
        /// Get or set the top of the Form.
        /// </summary>
        public int Top
        {
            get => this.Control.InvokeIfRequired(() => this.Control.Top);
            // Focus is taken first so the form is active while the move happens; the whole setter
            // runs on the UI thread through InvokeIfRequired.
            set => this.Control.InvokeIfRequired(() =>
            {
                this.Control.Focus();
                this.Control.Top = value;
            });
        }

        /// <summary>
        /// Get or set the left of the Form.
        /// </summary>
        public int Left
        {
            get => this.Control.InvokeIfRequired(() => this.Control.Left);
            set => this.Control.InvokeIfRequired(() =>
            {
                this.Control.Focus();
                this.Control.Left = value;
            });
        }

        /// <summary>
        /// Get or set the height of the Form.
        /// </summary>
        public int Height
        {
            get => this.Control.InvokeIfRequired(() => this.Control.Height);
            // Height goes through Resize, so it keeps the current width and does nothing unless
            // the border style is Sizable.
            set => this.Control.InvokeIfRequired(() =>
            {
                this.Control.Focus();
                this.Resize(this.Control.Width, value);
            });
        }

        /// <summary>
        /// Get or set the width of the Form.
        /// </summary>
        public int Width
        {
            get => this.Control.InvokeIfRequired(() => this.Control.Width);
            // Width goes through Resize as well, keeping the current height; on a fixed border
            // style the assignment is silently ignored.
            set => this.Control.InvokeIfRequired(() =>
            {
                this.Control.Focus();
                this.Resize(value, this.Control.Height);
            });
        }

        /// <summary>
        /// Get or set whether the Form is minimized.
        /// </summary>
        public bool Minimized
        {
            get => this.Control.InvokeIfRequired(() => this.Control.WindowState == FormWindowState.Minimized);
            // False does not only clear minimizing: it sets the state to Normal, which also undoes
            // a maximized state.
            set => SetWindowState(this.Control.MinimizeBox, value == true ? FormWindowState.Minimized : FormWindowState.Normal);
        }

        /// <summary>
        /// Get or set whether the Form is maximized.
        /// </summary>
        public bool Maximized
        {
            get => this.Control.InvokeIfRequired(() => this.Control.WindowState == FormWindowState.Maximized);
            // False sets Normal, which also restores a minimized form, not only a maximized one.
            set => SetWindowState(this.Control.MaximizeBox, value == true ? FormWindowState.Maximized : FormWindowState.Normal);
        }

        /// <summary>
        /// Gets the JintControlType for this control.
        /// </summary>
        public override EJintControlType Type => EJintControlType.FORM;

        /// <summary>
        /// Make the Form neither maximized nor minimized.
        /// </summary>
        public void Normalize() => this.Control.InvokeIfRequired(() =>
        {
            this.Control.Focus();
            this.Control.WindowState = FormWindowState.Normal;
        });

        /// <summary>
        /// Resize the Form to have the new width and height.
        /// </summary>
        /// <param name="width">New width</param>
        /// <param name="height">New height</param>
        public void Resize(int width, int height) => this.Control.InvokeIfRequired(() =>
        {
            // Only Sizable forms are resized; FixedSingle, FixedDialog, None and the other styles
            // make this call a silent no-op, matching the help text.
            if (this.Control.FormBorderStyle == FormBorderStyle.Sizable)
            {
                this.Control.Focus();
                this.Control.Width = width;
                this.Control.Height = height;
            }
        });

        /// <summary>
        /// Sets the location of the form in desktop coordinates
        /// </summary>
        /// <param name="x">Desktop x-coordinate</param>
        /// <param name="y">Desktop y-coordinate</param>
        public void SetDesktopLocation(int x, int y) => this.Control.InvokeIfRequired(() =>
        {
            this.Control.Focus();
            this.Control.SetDesktopLocation(x, y);
        });

        /// <summary>
        /// The string builder to append the inspect report to.
        /// </summary>
        /// <param name="builder">Builder for report</param>
        public override void PrintInspectReport(StringBuilder builder)
        {
            // Each line of the help report is shown to script authors as they stand, so wording
            // and spacing here are what users read.
            builder.AppendLine($"Form(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Height - integer: Get or set the height of the form in pixels");
            builder.AppendLine($"                          The height cannot be set less than the form's mimimum height");
            builder.AppendLine($"                          Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Left - integer: Get or set the distance between the left edge of the form and the left edge of its container");
            builder.AppendLine($"        Maximized - boolean: Get or set whether the form is maximized or not");
            builder.AppendLine($"                    Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Minimized - boolean: Get or set whether the form is minimized or not");
            builder.AppendLine($"                    Setting this property is not allowed on fixed size forms");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Top - integer: Get or set the distance between the top edge of the form and the top edge of its container");
            builder.AppendLine($"        Type - string: Get the control type (FORM)");
            builder.AppendLine($"        Title - string: Get the text displayed in the form title");
            builder.AppendLine($"        Width - integer: Get or set the height of the form in pixels");
            builder.AppendLine($"                         The width cannot be set less than the form's mimimum width");
            builder.AppendLine($"\t\t\t\t\t\t Setting this property is not allowed on fixed size forms\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        Normalize(void) - void: Make the form neither maximized or minimized");
            builder.AppendLine($"        Resize(width: integer, height: integer) - void: Resize the form to have the new width and height");
            builder.AppendLine($"\t\t\t\t\t   The width and height cannot be set less than the form's mimimums");
            builder.AppendLine($"\t\t\t\t\t   This method does nothing on fixed size forms");
            builder.AppendLine($"        SetDesktopLocation(x: integer, y: integer) - void: Sets the location of the form in desktop coordinates"); 
        }

        /// <summary>
        /// boxexists is the MinimizeBox or MaximizeBox flag read by the caller; the state changes
        /// only when the form is Sizable, has a control box and that box is shown, otherwise
        /// nothing happens and no error is raised.
        /// </summary>
        private void SetWindowState(bool boxexists, FormWindowState state) => this.Control.InvokeIfRequired(() =>
        {
            if (this.Control.FormBorderStyle == FormBorderStyle.Sizable && this.Control.ControlBox && boxexists)
            {
                this.Control.WindowState = state;
            }
        });
    }
}
