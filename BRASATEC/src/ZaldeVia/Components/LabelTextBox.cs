/*
 * Makes a read-only, borderless TextBox that is skipped by Tab and looks like a label. Its width
 * follows the measured text while AutoWidthSize is true.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Components
{
	public class LabelTextBox : TextBox
	{
		private System.ComponentModel.IContainer components;

		[DefaultValue(true)]
		public Boolean AutoWidthSize { get; set; }

		public LabelTextBox()
		{
			InitializeComponent();
			Initialize();
		}

		public LabelTextBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			Initialize();
		}
		
		private void Initialize()
		{
			AutoWidthSize = true;
			this.ReadOnly = true;
			this.BorderStyle = BorderStyle.None;
			// The parent is read at construction time. With no parent yet, the standard control
			// color is used.
			this.BackColor = (this.Parent == null ? System.Drawing.SystemColors.Control : this.Parent.BackColor);
			this.TabStop = false;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// The width is measured with the current Font after each change, so the whole text
			// fits on one line.
			if (AutoWidthSize)
				this.Width = TextRenderer.MeasureText(this.Text, this.Font).Width;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
