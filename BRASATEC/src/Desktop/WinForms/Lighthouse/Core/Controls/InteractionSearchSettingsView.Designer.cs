using System;
using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// View the interaction search settings.
    /// </summary>
    [ExcludeFromCodeCoverage]
    // PRQA S 3262 ++ // Partial class auto-generated.
    public partial class InteractionSearchSettingsView : UserControl
    {
        #region Fields

        private IContainer components;
        private RadioButton rdo90;
        private RadioButton rdo95;
        private RadioButton rdo99;
        private RadioButton rdoNone;
        private GroupBox fraConfidenceInterval;

        private BRASATEC.Desktop.WinForms.Application.FileBrowser browseUtil;
        private Label label1;
        private GroupBox fraHbuFile;
        #endregion


        public InteractionSearchSettingsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the confidence interval utilized during the search.
        /// </summary>
        public double ConfidenceInterval
        {
            get
            {
                if (this.rdo90.Checked)
                    return .10;

                if (this.rdo95.Checked)
                    return .05;

                if (this.rdo99.Checked)
                    return .01;

                if (this.rdoNone.Checked)
                    return 0;

                throw new Exception("Invalid Confidence Interval");
            }

            set
            {
                if (value == .10)
                {
                    this.rdo90.Checked = true;
                }
                else if (value == .05)
                {
                    this.rdo95.Checked = true;
                }
                else if (value == .01)
                {
                    this.rdo99.Checked = true;
                }
                else if (value == 0)
                {
                    this.rdoNone.Checked = true;
                }
                else
                {
                    throw new Exception("Invalid Confidence Interval");
                }
            }
        }

        /// <summary>
        /// Gets or sets the filename of an optional hierarchical Bayesian utility
        /// file (HBU) that specifies the estimated utilities for each respondent.
        /// </summary>
        public string HbuFile
        {
            get
            {
                if (!this.browseUtil.IsValid)
                    return "";

                return this.browseUtil.FileName;
            }

            set
            {
                this.browseUtil.FileName = value;
            }
        }

        #region  Component Designer generated code

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        // PRQA S 106, 2385, 2385, 2385, 2391, 2391, 2391, 2425, 2429, 3113, 3128, 4204, 4214, 4255, 4584, 4592, 4630, 4673 ++ // Generated method. Not modifiable.
        private void InitializeComponent()
        {
            this.rdo90 = new System.Windows.Forms.RadioButton();
            this.rdo95 = new System.Windows.Forms.RadioButton();
            this.rdo99 = new System.Windows.Forms.RadioButton();
            this.rdoNone = new System.Windows.Forms.RadioButton();
            this.fraConfidenceInterval = new System.Windows.Forms.GroupBox();
            this.browseUtil = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.label1 = new System.Windows.Forms.Label();
            this.fraHbuFile = new System.Windows.Forms.GroupBox();
            this.fraConfidenceInterval.SuspendLayout();
            this.fraHbuFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdo90
            // 
            this.rdo90.AutoSize = true;
            this.rdo90.Location = new System.Drawing.Point(19, 21);
            this.rdo90.Name = "rdo90";
            this.rdo90.Size = new System.Drawing.Size(45, 17);
            this.rdo90.TabIndex = 0;
            this.rdo90.Text = "90%";
            this.rdo90.UseVisualStyleBackColor = true;
            // 
            // rdo95
            // 
            this.rdo95.AutoSize = true;
            this.rdo95.Checked = true;
            this.rdo95.Location = new System.Drawing.Point(19, 44);
            this.rdo95.Name = "rdo95";
            this.rdo95.Size = new System.Drawing.Size(45, 17);
            this.rdo95.TabIndex = 1;
            this.rdo95.TabStop = true;
            this.rdo95.Text = "95%";
            this.rdo95.UseVisualStyleBackColor = true;
            // 
            // rdo99
            // 
            this.rdo99.AutoSize = true;
            this.rdo99.Location = new System.Drawing.Point(19, 67);
            this.rdo99.Name = "rdo99";
            this.rdo99.Size = new System.Drawing.Size(45, 17);
            this.rdo99.TabIndex = 2;
            this.rdo99.Text = "99%";
            this.rdo99.UseVisualStyleBackColor = true;
            // 
            // rdoNone
            // 
            this.rdoNone.AutoSize = true;
            this.rdoNone.Location = new System.Drawing.Point(19, 90);
            this.rdoNone.Name = "rdoNone";
            this.rdoNone.Size = new System.Drawing.Size(51, 17);
            this.rdoNone.TabIndex = 3;
            this.rdoNone.Text = "None";
            this.rdoNone.UseVisualStyleBackColor = true;
            // 
            // fraConfidenceInterval
            // 
            this.fraConfidenceInterval.Controls.Add(this.rdo90);
            this.fraConfidenceInterval.Controls.Add(this.rdoNone);
            this.fraConfidenceInterval.Controls.Add(this.rdo95);
            this.fraConfidenceInterval.Controls.Add(this.rdo99);
            this.fraConfidenceInterval.Location = new System.Drawing.Point(16, 16);
            this.fraConfidenceInterval.Name = "fraConfidenceInterval";
            this.fraConfidenceInterval.Size = new System.Drawing.Size(200, 126);
            this.fraConfidenceInterval.TabIndex = 5;
            this.fraConfidenceInterval.TabStop = false;
            this.fraConfidenceInterval.Text = "Confidence Interval";
            // 
            // browseUtil
            // 
            this.browseUtil.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.browseUtil.BrowseButtonText = "Browse...";
            this.browseUtil.BrowseDialogTitle = "";
            this.browseUtil.DefaultFolder = "";
            this.browseUtil.ErrorColor = System.Drawing.Color.Red;
            this.browseUtil.FileFilter = "Utility File (*.hbu)|*.hbu";
            this.browseUtil.FileMustExist = true;
            this.browseUtil.FileName = "";
            this.browseUtil.FileNotFoundText = "The file does not exist.";
            this.browseUtil.InvalidCharactersText = "The filename has invalid characters.";
            this.browseUtil.InvalidExtensionText = "The file does not have a correct extension.";
            this.browseUtil.Location = new System.Drawing.Point(6, 48);
            this.browseUtil.Name = "browseUtil";
            this.browseUtil.Size = new System.Drawing.Size(483, 23);
            this.browseUtil.TabIndex = 6;
            this.browseUtil.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(381, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Piecewise summed price is not supported.  Specify a Main Effects only .hbu file.";
            // 
            // fraHbuFile
            // 
            this.fraHbuFile.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.fraHbuFile.Controls.Add(this.browseUtil);
            this.fraHbuFile.Controls.Add(this.label1);
            this.fraHbuFile.Location = new System.Drawing.Point(16, 149);
            this.fraHbuFile.Name = "fraHbuFile";
            this.fraHbuFile.Size = new System.Drawing.Size(495, 100);
            this.fraHbuFile.TabIndex = 8;
            this.fraHbuFile.TabStop = false;
            this.fraHbuFile.Text = "Individual-level utility file (optional)";
            // 
            // InteractionSearchSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.fraHbuFile);
            this.Controls.Add(this.fraConfidenceInterval);
            this.Name = "IstSettingsControl";
            this.Size = new System.Drawing.Size(519, 345);
            this.fraConfidenceInterval.ResumeLayout(false);
            this.fraConfidenceInterval.PerformLayout();
            this.fraHbuFile.ResumeLayout(false);
            this.fraHbuFile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
    // PRQA S 3262 --
}
