/*
 * Edits the markup for a submit button and an optional previous button, in a text mode or a
 * graphics mode chosen by GraphicalNav. The Load handler copies the properties into the controls
 * and lays out the form for the mode. The pencil buttons open a syntax editor on a text box's
 * content, and the camera buttons replace that content with a graphics-path reference to a chosen
 * file. cmdOK_Click writes trimmed values back to the properties and closes with OK. The controls
 * are also exposed to the Jint script layer under fixed names, and the script interface's
 * ShowDialog and Name forward to the Form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// This dialog edits the submit and previous button settings. The caller sets the properties
	/// before showing it and reads them back only after an OK result.
	/// </summary>
	public class NavigationButtonsForm : Form, IJintControlProviderForm
	{
		#region Properties

		/// <summary>
		/// Read into the checkbox on Load and written back on OK, so the checkbox alone decides the
		/// returned value.
		/// </summary>
		[Browsable(false)]
		public bool UsePreviousButton { get; set; }

		/// <summary>
		/// The dialog only reads this flag and never changes it: Load uses it to pick the title and
		/// layout, and cmdOK_Click uses it to decide whether width and height are written back, so
		/// it must be set before the form is shown.
		/// </summary>
		[Browsable(false)]
		public bool GraphicalNav { get; set; }

		[Browsable(false)]
		public string Submit { get; set; }

		[Browsable(false)]
		public string Previous { get; set; }

	    /// <summary>
	    /// Held as a string rather than a number, so an empty value can pass through the dialog
	    /// unchanged.
	    /// </summary>
	    [Browsable(false)]
	    public string NavGraphicHeight { get; set; }

	    [Browsable(false)]
	    public string NavGraphicWidth { get; set; }
		
		#endregion

		#region Events

		/// <summary>
		/// Runs when the user toggles the box and once from Load, so the previous text box and its
		/// two buttons are enabled exactly when the box is checked.
		/// </summary>
		private void chkUsePrevious_CheckStateChanged(object sender, EventArgs e)
		{
			bool enable = chkUsePrevious.Checked;

			txtPrevious.Enabled = enable;

			cmdPreviousGraphic.Enabled = enable;
			cmdEditPrevious.Enabled = enable;
		}
		
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal dialog, and none of the properties are
			// written.
			DialogResult = DialogResult.Cancel;
		}

		private void cmdEditSubmit_Click(object sender, EventArgs e)
		{
			EditClick(txtSubmit);
		}

		private void cmdEditPrevious_Click(object sender, EventArgs e)
		{
			EditClick(txtPrevious);
		}

		private void cmdPreviousGraphic_Click(object sender, EventArgs e)
		{
			GraphicClick(txtPrevious);
		}

		private void cmdSubmitGraphic_Click(object sender, EventArgs e)
		{
			GraphicClick(txtSubmit);
		}
		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Submit is written on every OK, whatever the mode, with surrounding spaces removed;
			// for example "  Next " becomes "Next".
			Submit = txtSubmit.Text.Trim();
			
			UsePreviousButton = chkUsePrevious.Checked;
			if (UsePreviousButton)
			{
				// When the box is unchecked, Previous is left as it was, so turning the button off
				// keeps its last text for later.
				Previous = txtPrevious.Text.Trim();
			}

			// Width and height are read back only in graphics mode; in text mode their boxes are
			// hidden and the stored values stay unchanged.
			if (GraphicalNav)
			{
				NavGraphicWidth = ctlGraphicWidth.Text.Trim();
				NavGraphicHeight = ctlGraphicHeight.Text.Trim();
			}

			DialogResult = DialogResult.OK;
		}

		private void NavigationButtonsForm_Load(object sender, EventArgs e)
		{
			txtSubmit.Text = Submit;
			txtPrevious.Text = Previous;
			chkUsePrevious.Checked = UsePreviousButton;

			// Setting Checked to a value it already holds raises no CheckStateChanged, so the
			// handler is called directly to bring the previous-button controls in line with the
			// loaded flag.
			chkUsePrevious_CheckStateChanged(chkUsePrevious, new EventArgs());

			if (GraphicalNav)
			{
				Text = "Navigation Buttons - Graphics";

				// An empty width or height is accepted here, overriding the designer's default of
				// "0".
				ctlGraphicWidth.AllowEmpty = true;
				ctlGraphicWidth.Text = NavGraphicWidth;

				ctlGraphicHeight.AllowEmpty = true;
				ctlGraphicHeight.Text = NavGraphicHeight;
			}
			else
			{
				Text = "Navigation Buttons - Text";

				cmdSubmitGraphic.Visible = false;
				cmdPreviousGraphic.Visible = false;
				// The edit buttons move into the slot of the hidden graphic buttons (x = 652
				// instead of 684), so no gap is left beside the text boxes.
				cmdEditSubmit.Left = cmdSubmitGraphic.Left;
				cmdEditPrevious.Left = cmdPreviousGraphic.Left;
				lblGraphicWidth.Visible = false;
				ctlGraphicWidth.Visible = false;
				lblGraphicHeight.Visible = false;
				ctlGraphicHeight.Visible = false;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Takes the target text box as a parameter, so one method serves both the submit and the
		/// previous edit buttons.
		/// </summary>
		private void EditClick(TextBox sender)
		{
			var form = new SyntaxEditorForm
			{
				EditText = sender.Text,
				HtmlToolBar = false,
				Language = GlobalVariablesSingleton.HtmlLanguage
			};

			// The text box changes only when the editor closes with OK. Cancelling leaves the text
			// untouched.
			if (JintMethods.ShowDialog(form, this) == DialogResult.OK)
			{
				sender.Text = form.EditText;
			}
		}

		/// <summary>
		/// The empty start value is replaced by the out parameter, and it is used only when
		/// AddToGraphicsFolder returns true.
		/// </summary>
		private void GraphicClick(TextBox sender)
		{
			var graphicFileName = "";

			if (StudyHelpers.AddToGraphicsFolder(LighthouseApplicationSingleton.Instance.DialogService, this, "Navigation Button Previous Graphic",
				"Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg",
				out graphicFileName))
			{
				// The chosen file name gets the graphics-path tag in front and replaces the whole
				// text, dropping any markup already in the box.
				sender.Text = "[%GraphicsPath()%]" + graphicFileName;
			}
		}

		#endregion
		
		#region IJintControlProvider

		/// <summary>
		/// These names are what scripts use to find each control, so renaming one breaks every
		/// script that refers to it.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			// Being an iterator, this builds wrappers only as the caller enumerates, and each new
			// enumeration creates fresh wrapper objects over the same controls.
			yield return new JintWinFormsForm(this, "FormNavigationButtons");
			yield return new JintWinFormsTextBox(txtSubmit, "TextboxSubmit");
			yield return new JintWinFormsButton(cmdSubmitGraphic, "ButtonSubmitGraphic");
			yield return new JintWinFormsButton(cmdEditSubmit, "ButtonEditSubmit");
			yield return new JintWinFormsTextBox(txtPrevious, "TextboxPrevious");
			yield return new JintWinFormsButton(cmdPreviousGraphic, "ButtonSubmitPrevious");
			yield return new JintWinFormsButton(cmdEditPrevious, "ButtonEditPrevious");
			yield return new JintWinFormsCheckBox(chkUsePrevious, "CheckboxUsePrevious");
			yield return new JintWinFormsTextBox(ctlGraphicWidth, "TextboxWidth");
			yield return new JintWinFormsTextBox(ctlGraphicHeight, "TextboxHeight");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
		}
		#endregion

		#region Designer

		public NavigationButtonsForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool Disposing)
		{
			// ToolTipMain is created with components as its container, so disposing components
			// here also disposes the tooltip.
			if (Disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(Disposing);
		}

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;
		public System.Windows.Forms.Button cmdCancel;
		public System.Windows.Forms.Button cmdOK;
		public System.Windows.Forms.Button cmdSubmitGraphic;
	    public System.Windows.Forms.Button cmdPreviousGraphic;
	    public System.Windows.Forms.Button cmdEditSubmit;
		public System.Windows.Forms.Button cmdEditPrevious;
	    public System.Windows.Forms.TextBox txtSubmit;
	    public System.Windows.Forms.TextBox txtPrevious;
		/// <summary>
		/// The designer caps each size box at four characters, which limits the width or height
		/// typed to four digits.
		/// </summary>
		public BRASATEC.ZaldeVia.Components.NumericTextBox ctlGraphicWidth;
		public BRASATEC.ZaldeVia.Components.NumericTextBox ctlGraphicHeight;
		public System.Windows.Forms.Label lblSubmit;
		private System.Windows.Forms.CheckBox chkUsePrevious;
		private System.Windows.Forms.Label lblGraphicWidth;
		private System.Windows.Forms.Label lblGraphicHeight;
	    /// <summary>
	    /// AcceptButton is cmdOK, so Enter runs cmdOK_Click. With ControlBox off there is no
	    /// title-bar close button, so the Cancel button is the visible way out. The TabIndex values
	    /// run from the submit row through the previous row, then the size boxes, then OK and
	    /// Cancel.
	    /// </summary>
	    [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdSubmitGraphic = new System.Windows.Forms.Button();
			this.chkUsePrevious = new System.Windows.Forms.CheckBox();
			this.cmdPreviousGraphic = new System.Windows.Forms.Button();
			this.cmdEditSubmit = new System.Windows.Forms.Button();
			this.cmdEditPrevious = new System.Windows.Forms.Button();
			this.txtSubmit = new System.Windows.Forms.TextBox();
			this.txtPrevious = new System.Windows.Forms.TextBox();
			this.ctlGraphicWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlGraphicHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.lblGraphicWidth = new System.Windows.Forms.Label();
			this.lblGraphicHeight = new System.Windows.Forms.Label();
			this.lblSubmit = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(632, 96);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(81, 25);
			this.cmdCancel.TabIndex = 13;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(544, 96);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(81, 25);
			this.cmdOK.TabIndex = 12;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			this.cmdSubmitGraphic.BackColor = System.Drawing.SystemColors.Control;
			this.cmdSubmitGraphic.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdSubmitGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdSubmitGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdSubmitGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
			this.cmdSubmitGraphic.Location = new System.Drawing.Point(652, 8);
			this.cmdSubmitGraphic.Name = "cmdSubmitGraphic";
			this.cmdSubmitGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdSubmitGraphic.Size = new System.Drawing.Size(25, 25);
			this.cmdSubmitGraphic.TabIndex = 2;
			this.cmdSubmitGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdSubmitGraphic.UseVisualStyleBackColor = true;
			this.cmdSubmitGraphic.Click += new System.EventHandler(this.cmdSubmitGraphic_Click);
			this.chkUsePrevious.BackColor = System.Drawing.SystemColors.Control;
			this.chkUsePrevious.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkUsePrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.chkUsePrevious.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkUsePrevious.Location = new System.Drawing.Point(12, 40);
			this.chkUsePrevious.Name = "chkUsePrevious";
			this.chkUsePrevious.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkUsePrevious.Size = new System.Drawing.Size(103, 17);
			this.chkUsePrevious.TabIndex = 4;
			this.chkUsePrevious.Text = "Previous Button";
			this.chkUsePrevious.UseVisualStyleBackColor = true;
			this.chkUsePrevious.CheckStateChanged += new System.EventHandler(this.chkUsePrevious_CheckStateChanged);
			this.cmdPreviousGraphic.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPreviousGraphic.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPreviousGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdPreviousGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPreviousGraphic.Image = global::LighthouseStudio.Core.Properties.Resources.camera_16;
			this.cmdPreviousGraphic.Location = new System.Drawing.Point(652, 36);
			this.cmdPreviousGraphic.Name = "cmdPreviousGraphic";
			this.cmdPreviousGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPreviousGraphic.Size = new System.Drawing.Size(25, 25);
			this.cmdPreviousGraphic.TabIndex = 6;
			this.cmdPreviousGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdPreviousGraphic.UseVisualStyleBackColor = true;
			this.cmdPreviousGraphic.Click += new System.EventHandler(this.cmdPreviousGraphic_Click);
			this.cmdEditSubmit.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditSubmit.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditSubmit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdEditSubmit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditSubmit.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditSubmit.Location = new System.Drawing.Point(684, 8);
			this.cmdEditSubmit.Name = "cmdEditSubmit";
			this.cmdEditSubmit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditSubmit.Size = new System.Drawing.Size(25, 25);
			this.cmdEditSubmit.TabIndex = 3;
			this.cmdEditSubmit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdEditSubmit.UseVisualStyleBackColor = true;
			this.cmdEditSubmit.Click += new System.EventHandler(this.cmdEditSubmit_Click);
			this.cmdEditPrevious.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditPrevious.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditPrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.cmdEditPrevious.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditPrevious.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
			this.cmdEditPrevious.Location = new System.Drawing.Point(684, 36);
			this.cmdEditPrevious.Name = "cmdEditPrevious";
			this.cmdEditPrevious.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditPrevious.Size = new System.Drawing.Size(25, 25);
			this.cmdEditPrevious.TabIndex = 7;
			this.cmdEditPrevious.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdEditPrevious.UseVisualStyleBackColor = true;
			this.cmdEditPrevious.Click += new System.EventHandler(this.cmdEditPrevious_Click);
			this.txtSubmit.Location = new System.Drawing.Point(116, 11);
			this.txtSubmit.Name = "txtSubmit";
			this.txtSubmit.Size = new System.Drawing.Size(529, 20);
			this.txtSubmit.TabIndex = 1;
			this.txtPrevious.Location = new System.Drawing.Point(116, 39);
			this.txtPrevious.Name = "txtPrevious";
			this.txtPrevious.Size = new System.Drawing.Size(529, 20);
			this.txtPrevious.TabIndex = 5;
			this.ctlGraphicWidth.Location = new System.Drawing.Point(184, 72);
			this.ctlGraphicWidth.MaxLength = 4;
			this.ctlGraphicWidth.Name = "ctlGraphicWidth";
			this.ctlGraphicWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlGraphicWidth.TabIndex = 9;
			this.ctlGraphicWidth.Text = "0";
			this.ctlGraphicHeight.Location = new System.Drawing.Point(312, 72);
			this.ctlGraphicHeight.MaxLength = 4;
			this.ctlGraphicHeight.Name = "ctlGraphicHeight";
			this.ctlGraphicHeight.Size = new System.Drawing.Size(41, 20);
			this.ctlGraphicHeight.TabIndex = 11;
			this.ctlGraphicHeight.Text = "0";
			this.lblGraphicWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblGraphicWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblGraphicWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.lblGraphicWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblGraphicWidth.Location = new System.Drawing.Point(101, 75);
			this.lblGraphicWidth.Name = "lblGraphicWidth";
			this.lblGraphicWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblGraphicWidth.Size = new System.Drawing.Size(81, 17);
			this.lblGraphicWidth.TabIndex = 8;
			this.lblGraphicWidth.Text = "Width (pixels)";
			this.lblGraphicWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblGraphicHeight.BackColor = System.Drawing.SystemColors.Control;
			this.lblGraphicHeight.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblGraphicHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.lblGraphicHeight.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblGraphicHeight.Location = new System.Drawing.Point(231, 75);
			this.lblGraphicHeight.Name = "lblGraphicHeight";
			this.lblGraphicHeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblGraphicHeight.Size = new System.Drawing.Size(79, 17);
			this.lblGraphicHeight.TabIndex = 10;
			this.lblGraphicHeight.Text = "Height (pixels)";
			this.lblGraphicHeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblSubmit.BackColor = System.Drawing.SystemColors.Control;
			this.lblSubmit.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSubmit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.lblSubmit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSubmit.Location = new System.Drawing.Point(20, 12);
			this.lblSubmit.Name = "lblSubmit";
			this.lblSubmit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSubmit.Size = new System.Drawing.Size(89, 17);
			this.lblSubmit.TabIndex = 0;
			this.lblSubmit.Text = "Submit Button";
			this.lblSubmit.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(722, 130);
			this.ControlBox = false;
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdSubmitGraphic);
			this.Controls.Add(this.chkUsePrevious);
			this.Controls.Add(this.cmdPreviousGraphic);
			this.Controls.Add(this.cmdEditSubmit);
			this.Controls.Add(this.cmdEditPrevious);
			this.Controls.Add(this.txtSubmit);
			this.Controls.Add(this.txtPrevious);
			this.Controls.Add(this.ctlGraphicWidth);
			this.Controls.Add(this.ctlGraphicHeight);
			this.Controls.Add(this.lblGraphicWidth);
			this.Controls.Add(this.lblGraphicHeight);
			this.Controls.Add(this.lblSubmit);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "NavigationButtonsForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Navigation Buttons";
			this.Load += new System.EventHandler(this.NavigationButtonsForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// Explicit interface members forward to the Form's own ShowDialog and Name, so script
		/// callers get normal modal behaviour.
		/// </summary>
		DialogResult IJintControlProviderForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return this.ShowDialog(parent);
		}

		/// <summary>
		/// Returns the designer-set Name, "NavigationButtonsForm", unless other code changes it.
		/// </summary>
		string IJintControlProvider.Name
		{
			get { return this.Name; }
		}

        #endregion
    }
}
