/*
 * Shows a modal dialog that collects an HTML table layout and, for radio-button tags, a count of
 * response options. The caller sets VarType before showing the form, because the Load handler and
 * later Verify and Save all branch on it. Clicking OK runs Verify, then Save, which copies the
 * control values into fields. Only after that should the caller read NumOptions and TableLayout.
 * GetControls exposes the same controls to Jint scripts under fixed names.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms;
using Shared;
using BRASATEC.ZaldeVia.Modules;

using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;



namespace BRASATEC.ZaldeVia.Forms
{
    public class dlgCreateFFSelectTags : Form, IJintControlProviderForm
    {

        #region Members

        /// <summary>
        /// Set only by Save for RADIO, so for other variable types it keeps its default of 0.
        /// </summary>
        private int m_lNumOptions;

        /// <summary>
        /// Holds the enum's default value until Save runs, so it is only meaningful after the
        /// dialog closes with OK.
        /// </summary>
        private ETableLayout.Enum m_enumTableLayout;

        /// <summary>
        /// Write-only from outside through VarType, and read during Load, Verify and Save.
        /// </summary>
        protected EFreeFormatVariableType.Enum m_enumVarType;

        #endregion
        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumOptions;
        private System.Windows.Forms.RadioButton optNoTable;
        private System.Windows.Forms.RadioButton optHorizontalTable;
        private System.Windows.Forms.RadioButton optVertical;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblHtmlTableLayout;
        private System.Windows.Forms.Label lblNumOptions;
        #endregion
        #region Properties

        public int NumOptions
        {
            get
            {
                return this.m_lNumOptions;
            }
        }

        public ETableLayout.Enum TableLayout
        {
            get
            {
                return this.m_enumTableLayout;
            }
        }

        public EFreeFormatVariableType.Enum VarType
        {
            set 
            {
                this.m_enumVarType = value;
            }
        }
		#endregion

		#region Event handlers

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// On failure DialogResult is left unset, so the dialog stays open and the user can
			// correct the count.
			if (!this.Verify())
			{
				return;
			}
			this.Save();
			this.DialogResult = DialogResult.OK;
		}

		private void dlgCreateFFSelectTags_Load(object sender, EventArgs e)
		{
			// Vertical is the preselected layout each time the form loads.
			this.optVertical.Checked = true;

			if (this.m_enumVarType == EFreeFormatVariableType.Enum.RADIO)
			{
				this.Text = "Create Radio Button Tags";

				this.ctlNumOptions.MaxLength = 4;
				this.ctlNumOptions.AllowEmpty = false;
				this.ctlNumOptions.AllowDecimal = false;
				// Starts the count at 4, and MaxLength 4 limits it to four digits.
				this.ctlNumOptions.TextAsLong = 4;
			}
			else
			{
				this.Text = "Create Check Box Tags";

				// For check boxes the count is never read, so both the label and the box are
				// hidden.
				this.lblNumOptions.Visible = false;
                this.ctlNumOptions.Visible = false;
			}
		}

		#endregion

		#region Private methods

		private void Save()
		{
			// The radio buttons are checked in this order, and NONE is the fallback when neither
			// vertical nor horizontal is checked.
			if (this.optVertical.Checked == true)
			{
				this.m_enumTableLayout = ETableLayout.Enum.VERTICAL;
			}
			else if (this.optHorizontalTable.Checked == true)
			{
				this.m_enumTableLayout = ETableLayout.Enum.HORIZONTAL;
			}
			else
			{
				this.m_enumTableLayout = ETableLayout.Enum.NONE;
			}

			if (this.m_enumVarType == EFreeFormatVariableType.Enum.RADIO)
			{
				this.m_lNumOptions = this.ctlNumOptions.TextAsLong;
			}

		}

		private bool Verify()
		{
			if (this.m_enumVarType == EFreeFormatVariableType.Enum.RADIO)
			{
				// The count must be greater than 0; the label text is passed in along with that
				// bound.
				if (!this.ctlNumOptions.VerifyGreaterThan(this.lblNumOptions.Text, 0))
				{
					this.ctlNumOptions.Focus();
					return false;
				}
			}
			return true;
		}

        #endregion

        #region Jint support
        /// <summary>
        /// Yields the controls lazily in this order, with the three layout options grouped under a
        /// single radio-group name.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormCreateTags");
            yield return new JintRadioGroup
            (
                "RadioGroupHTMLTableLayout",
                new JintWinFormsRadioButton(optVertical, "RadioButtonVerticalTable"),
                new JintWinFormsRadioButton(optHorizontalTable, "RadioButtonHorizontalTable"),
                new JintWinFormsRadioButton(optNoTable, "RadioButtonNoTable")
            );
            yield return new JintWinFormsTextBox(ctlNumOptions, "TextBoxNumberResponses");

            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }
        #endregion

        #region Code generated by designer
        #region Constructor and Dispose
        public dlgCreateFFSelectTags()
        {
            //
            // Required for Windows Form Designer support
            //

            this.InitializeComponent();
        }


        protected override void Dispose(bool Disposing)
        {
            if ((Disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
			base.Dispose(Disposing);
        }
        #endregion

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.ctlNumOptions = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.optNoTable = new System.Windows.Forms.RadioButton();
			this.optHorizontalTable = new System.Windows.Forms.RadioButton();
			this.optVertical = new System.Windows.Forms.RadioButton();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblHtmlTableLayout = new System.Windows.Forms.Label();
			this.lblNumOptions = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlNumOptions
			// 
			this.ctlNumOptions.Location = new System.Drawing.Point(160, 128);
			this.ctlNumOptions.Name = "ctlNumOptions";
			this.ctlNumOptions.Size = new System.Drawing.Size(49, 20);
			this.ctlNumOptions.TabIndex = 5;
			this.ctlNumOptions.TextAsDouble = 0;
			// 
			// optNoTable
			// 
			this.optNoTable.BackColor = System.Drawing.SystemColors.Control;
			this.optNoTable.Cursor = System.Windows.Forms.Cursors.Default;
			this.optNoTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optNoTable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optNoTable.Location = new System.Drawing.Point(24, 88);
			this.optNoTable.Name = "optNoTable";
			this.optNoTable.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optNoTable.Size = new System.Drawing.Size(217, 17);
			this.optNoTable.TabIndex = 3;
			this.optNoTable.TabStop = true;
			this.optNoTable.Text = "No Table";
			this.optNoTable.UseVisualStyleBackColor = true;
			// 
			// optHorizontalTable
			// 
			this.optHorizontalTable.BackColor = System.Drawing.SystemColors.Control;
			this.optHorizontalTable.Cursor = System.Windows.Forms.Cursors.Default;
			this.optHorizontalTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optHorizontalTable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optHorizontalTable.Location = new System.Drawing.Point(24, 64);
			this.optHorizontalTable.Name = "optHorizontalTable";
			this.optHorizontalTable.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optHorizontalTable.Size = new System.Drawing.Size(217, 17);
			this.optHorizontalTable.TabIndex = 2;
			this.optHorizontalTable.TabStop = true;
			this.optHorizontalTable.Text = "Horizontal Table";
			this.optHorizontalTable.UseVisualStyleBackColor = true;
			// 
			// optVertical
			// 
			this.optVertical.BackColor = System.Drawing.SystemColors.Control;
			this.optVertical.Cursor = System.Windows.Forms.Cursors.Default;
			this.optVertical.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optVertical.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optVertical.Location = new System.Drawing.Point(24, 40);
			this.optVertical.Name = "optVertical";
			this.optVertical.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optVertical.Size = new System.Drawing.Size(217, 17);
			this.optVertical.TabIndex = 1;
			this.optVertical.TabStop = true;
			this.optVertical.Text = "Vertical Table";
			this.optVertical.UseVisualStyleBackColor = true;
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(200, 168);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 7;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(96, 168);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 6;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// lblHtmlTableLayout
			// 
			this.lblHtmlTableLayout.BackColor = System.Drawing.SystemColors.Control;
			this.lblHtmlTableLayout.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblHtmlTableLayout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHtmlTableLayout.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblHtmlTableLayout.Location = new System.Drawing.Point(16, 16);
			this.lblHtmlTableLayout.Name = "lblHtmlTableLayout";
			this.lblHtmlTableLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblHtmlTableLayout.Size = new System.Drawing.Size(225, 17);
			this.lblHtmlTableLayout.TabIndex = 0;
			this.lblHtmlTableLayout.Text = "HTML Table Layout";
			// 
			// lblNumOptions
			// 
			this.lblNumOptions.BackColor = System.Drawing.SystemColors.Control;
			this.lblNumOptions.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNumOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNumOptions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNumOptions.Location = new System.Drawing.Point(8, 130);
			this.lblNumOptions.Name = "lblNumOptions";
			this.lblNumOptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNumOptions.Size = new System.Drawing.Size(150, 17);
			this.lblNumOptions.TabIndex = 4;
			this.lblNumOptions.Text = "Number of Response Options";
			this.lblNumOptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// dlgCreateFFSelectTags
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(298, 202);
			this.ControlBox = false;
			this.Controls.Add(this.ctlNumOptions);
			this.Controls.Add(this.optNoTable);
			this.Controls.Add(this.optHorizontalTable);
			this.Controls.Add(this.optVertical);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblHtmlTableLayout);
			this.Controls.Add(this.lblNumOptions);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dlgCreateFFSelectTags";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Tags";
			this.Load += new System.EventHandler(this.dlgCreateFFSelectTags_Load);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Explicit interface members forward to Form.ShowDialog, so scripts can open the dialog
        /// modally, with or without an owner window.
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
        /// Returns the form's Name, which InitializeComponent sets to "dlgCreateFFSelectTags".
        /// </summary>
        string IJintControlProvider.Name => base.Name;
        #endregion
    }
}
