/*
 * A read-only, borderless TextBox that looks like a label but keeps its text selectable. Both
 * constructors apply the same settings, and, when enabled, the width is re-measured on every text
 * change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class LabelTextBox : System.Windows.Forms.TextBox
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The attribute only tells the designer the default; Initialize is what actually sets the
        /// property to true.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoWidthSize { get; set; }

        public LabelTextBox() : base()
        {
            InitializeComponent();
            Initialize();
        }

        public LabelTextBox(System.ComponentModel.IContainer container)
        {
            // Adding to the container means the container disposes this control along with its
            // other components.
            container.Add(this);
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            AutoWidthSize = true;
            ReadOnly = true;
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Parent is read only here, so the colour is fixed at construction and does not follow
            // a later parent.
            BackColor = Parent == null ? System.Drawing.SystemColors.Control : Parent.BackColor;
            TabStop = false;	// TabStop = false lets the TextBox conform to accessibility requirements.
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            if (AutoWidthSize)
            {
                // The new width comes from measuring the current Text in the current Font.
                Width = System.Windows.Forms.TextRenderer.MeasureText(Text, Font).Width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
