/*
 * Holds two analysis settings behind a panel: a confidence choice made with four radio buttons and
 * exposed as a significance-level double, and an optional .hbu utility file path held by a file
 * browser. InitializeComponent builds every child control and checks 95% by default, so the
 * properties work only after the constructor has run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// Settings panel pairing a confidence level choice with an optional individual-level utility
	/// file.
	/// </summary>
	public class IstSettingsControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private RadioButton rdo90;
		private RadioButton rdo95;
		private RadioButton rdo99;
		private RadioButton rdoNone;
		private GroupBox fraConfidenceInterval;
		private BRASATEC.Forms.Controls.FileBrowser browseUtil;
		private Label label1;
		private GroupBox fraHbuFile;

		public IstSettingsControl() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The value stored is the significance level, one minus the confidence: 95% maps to 0.05.
		/// The setter compares doubles exactly, so only these four literals are accepted and
		/// anything else throws.
		/// </summary>
		public double ConfidenceInterval
		{
			get
			{
				// The 95% default means this throw is reached only if code unchecks every button.
				if (rdo90.Checked)
					return 0.10;
				else if (rdo95.Checked)
					return 0.05;
				else if (rdo99.Checked)
					return 0.01;
				else if (rdoNone.Checked)
					return 0;
				else
					throw new Exception("Invalid Confidence Interval");
			}
			set
			{
				if (value == 0.10)
					rdo90.Checked = true;
				else if (value == 0.05)
					rdo95.Checked = true;
				else if (value == 0.01)
					rdo99.Checked = true;
				else if (value == 0)
					rdoNone.Checked = true;
				else
					throw new Exception("Invalid Confidence Interval");
			}
		}
		public string HbuFile
		{
			get
			{
				// An invalid or missing file reads back as an empty string rather than the typed
				// path.
				return browseUtil.IsValid ? browseUtil.FileName : "";
			}
			set
			{
				// The path is stored unchecked, so reading it back may give an empty string.
				browseUtil.FileName = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Child controls are disposed by the base class; this releases only the components
			// container.
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
            this.rdo90 = new System.Windows.Forms.RadioButton();
            this.rdo95 = new System.Windows.Forms.RadioButton();
            this.rdo99 = new System.Windows.Forms.RadioButton();
            this.rdoNone = new System.Windows.Forms.RadioButton();
            this.fraConfidenceInterval = new System.Windows.Forms.GroupBox();
            this.browseUtil = new BRASATEC.Forms.Controls.FileBrowser();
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
            this.browseUtil.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.fraHbuFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraHbuFile.Controls.Add(this.browseUtil);
            this.fraHbuFile.Controls.Add(this.label1);
            this.fraHbuFile.Location = new System.Drawing.Point(16, 149);
            this.fraHbuFile.Name = "fraHbuFile";
            this.fraHbuFile.Size = new System.Drawing.Size(495, 100);
            this.fraHbuFile.TabIndex = 8;
            this.fraHbuFile.TabStop = false;
            this.fraHbuFile.Text = "Individual-level utility file (optional)";
            // 
            // IstSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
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
	}
}
