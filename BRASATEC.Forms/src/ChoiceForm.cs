using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
	public partial class ChoiceForm : Form
	{
        /// <summary>
        /// Set these before showing; they are applied on Load. Options must hold at least one item,
        /// because Load selects index 0.
        /// </summary>
        public string Caption { get; set; }
        public string Description { get; set; }
        public string[] Options { get; set; }
        public int Choice { get; private set; }

        public ChoiceForm()
        {
            InitializeComponent();
        }

        private void ChoiceForm_Load(object sender, EventArgs e)
        {
            // Check if the description wraps and how much..			
            Graphics formGraphics = CreateGraphics();
            // Measures the description wrapped at the label's current width to find the height it
            // needs.
            SizeF stringSize = formGraphics.MeasureString(
				Description, lblDescription.Font, lblDescription.Width);

            // Increase the size..
            stringSize.Height *= 1.05f;

            // Calculate the current offset size of the text control..
            int iOffsetH = Height - lblDescription.Height;

            // Always resize to the wrapped string but not taller than 90% of the work area..
            Height = System.Convert.ToInt32(System.Math.Ceiling(stringSize.Height + iOffsetH));
            // For example, a 1040-pixel work area gives a limit of 936. Above that, the text is
            // rewrapped at 60% of the work area width, such as 1152 on a 1920 width, and the form
            // is widened.
            int iMaxHeight = (int)(SystemInformation.WorkingArea.Height * 0.9);

            if(Height > iMaxHeight)
            {
                int iMaxWidth = (int)(SystemInformation.WorkingArea.Width * 0.6);

                stringSize = formGraphics.MeasureString(
					Description, lblDescription.Font, iMaxWidth);

                // Calculate the current offset size of the text control..
                int iOffsetW = Width - lblDescription.Width;

                Width = System.Convert.ToInt32(stringSize.Width + iOffsetW);
                Height = System.Convert.ToInt32(stringSize.Height + iOffsetH);
            }
            formGraphics.Dispose();

            // Set the title
            Text = Caption;

            // Set the description
            lblDescription.Text = Description;		// This makes sure the control has the correct size..

            // Set the choices
            lbChoices.Items.Clear();
            // AddRange throws if Options is null.
            lbChoices.Items.AddRange(Options);
            lbChoices.SelectedIndex = 0;
        }

        private void lbChoices_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Choice is a position in Options.
            Choice = lbChoices.SelectedIndex;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

		/// <summary>
		/// Enter also lands here because btOK is the AcceptButton.
		/// </summary>
		private void btOK_Click(object sender, EventArgs e)
		{
            Choice = lbChoices.SelectedIndex;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
		}
	}
}
