/*
 * A fixed-size dialog that shows a tip's text beside an info icon. TipText reads and writes the
 * label directly, so the caller sets it and then shows the dialog. OK is both the accept button
 * and the cancel button, so Enter and Escape both close it with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Shows one tip (TipText) beside the tip icon, with an OK button that closes it.
    /// </summary>
    public class frmTip : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider
    {
        #region Controls

        private PictureBox picTip;
        private Label lblTip;
        private Button btnOK;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public frmTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// the text of the tip
        /// </summary>
        public string TipText
        {
            get { return lblTip.Text; }
            set { lblTip.Text = value; }
        }

        /// <summary>
        /// Yields wrappers for the form and its OK button under the keys "Tip" and "ButtonOK". Each
        /// enumeration builds new wrappers.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "Tip");
            yield return new JintWinFormsButton(this.btnOK, "ButtonOK");
        }

        private void InitializeComponent()
        {
            this.picTip = new System.Windows.Forms.PictureBox();
            this.lblTip = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).BeginInit();
            this.SuspendLayout();
            // 
            // picTip
            // 
            this.picTip.Image = global::LighthouseStudio.Core.Properties.Resources.info_24;
            this.picTip.Location = new System.Drawing.Point(12, 12);
            this.picTip.Name = "picTip";
            this.picTip.Size = new System.Drawing.Size(24, 24);
            this.picTip.TabIndex = 0;
            this.picTip.TabStop = false;
            // 
            // lblTip
            // 
            this.lblTip.Location = new System.Drawing.Point(48, 12);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(320, 112);
            this.lblTip.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(293, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // frmTip
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(380, 169);
            this.Controls.Add(this.picTip);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTip";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tip";
            ((System.ComponentModel.ISupportInitialize)(this.picTip)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These interface members forward to Form.ShowDialog and Form.Name.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        string IJintControlProvider.Name => Name;
    }
}
