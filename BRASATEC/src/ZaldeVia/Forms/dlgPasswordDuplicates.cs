/*
 * Modal dialog that asks how duplicate password values should be handled: mark them red and keep
 * all, keep the first, or keep the last. On load it preselects a radio button from the persisted
 * setting (-1 none, 0 all, 1 first, 2 last) and clears the three result flags. OK requires a
 * choice, sets exactly one flag, stores that choice's code and closes the dialog. GetControls
 * wraps the form, the radio buttons as one group, and OK under fixed names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;

namespace BRASATEC.ZaldeVia.Forms {
	public class dlgPasswordDuplicates : Form, IJintControlProviderForm, IJintControlProvider
	{
		private IContainer components;

		private ToolTip ToolTipMain;

		private RadioButton optKeepLast;

		private RadioButton optKeepFirst;

		private RadioButton optKeepAll;

		private Button cmdOK;

		private Label lblDuplicatesFound;

		public bool KeepAll { get; private set; }

		public bool KeepFirst { get; private set; }

		public bool KeepLast { get; private set; }

		private void cmdOK_Click(object sender, EventArgs e) {
			// With a stored -1 or no stored setting, nothing is preselected, so the dialog stays
			// open until the user picks an option.
			if(!optKeepAll.Checked && !optKeepFirst.Checked && !optKeepLast.Checked) {
				JintMethods.ShowMessageBox(this, "Please choose an option.", "Lighthouse Studio", MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// Codes match the load switch, so the next opening restores this choice.
			int value = -1;
			if(optKeepAll.Checked) {
				KeepAll = true;
				value = 0;
			}
			else if(optKeepFirst.Checked) {
				KeepFirst = true;
				value = 1;
			}
			else if(optKeepLast.Checked) {
				KeepLast = true;
				value = 2;
			}
			GlobalVariablesSingleton.FormSettings.Load();
			GlobalVariablesSingleton.FormSettings.SetSetting("Password_Data_Dialog.Duplicates", value);
			GlobalVariablesSingleton.FormSettings.Save();
			Close();
		}

		private void dlgPasswordDuplicates_Load(object sender, EventArgs e) {
			// Any stored value outside -1 to 2 falls through, leaving every button at its designer
			// default, which is unchecked.
			switch(GlobalVariablesSingleton.FormSettings.GetSetting("Password_Data_Dialog.Duplicates", -1)) {
				case -1:
					optKeepAll.Checked = false;
					optKeepFirst.Checked = false;
					optKeepLast.Checked = false;
					break;
				case 0:
					optKeepAll.Checked = true;
					break;
				case 1:
					optKeepFirst.Checked = true;
					break;
				case 2:
					optKeepLast.Checked = true;
					break;
			}
			// Flags are reset on every load, so a reused instance reports only the choice from its
			// latest OK.
			KeepAll = false;
			KeepFirst = false;
			KeepLast = false;
		}

		public IEnumerable<IJintControl> GetControls() {
			yield return new JintWinFormsForm(this, "FormVerifyPasswordData");

			// The script name for optKeepAll differs from its caption "Mark red".
			yield return new JintRadioGroup("RadioGroupDuplicatesFound", 
				new JintWinFormsRadioButton(optKeepAll, "RadioButtonIWillFixIt"), 
				new JintWinFormsRadioButton(optKeepFirst, "RadioButtonKeepFirst"), 
				new JintWinFormsRadioButton(optKeepLast, "RadioButtonKeepLast"));
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
		}
		public dlgPasswordDuplicates() {
			InitializeComponent();
		}

		protected override void Dispose(bool Disposing) {
			if(Disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.optKeepLast = new System.Windows.Forms.RadioButton();
			this.optKeepFirst = new System.Windows.Forms.RadioButton();
			this.optKeepAll = new System.Windows.Forms.RadioButton();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblDuplicatesFound = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			//optKeepLast
			//
			this.optKeepLast.BackColor = System.Drawing.SystemColors.Control;
			this.optKeepLast.Cursor = System.Windows.Forms.Cursors.Default;
			this.optKeepLast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.optKeepLast.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optKeepLast.Location = new System.Drawing.Point(28, 143);
			this.optKeepLast.Name = "optKeepLast";
			this.optKeepLast.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optKeepLast.Size = new System.Drawing.Size(162, 17);
			this.optKeepLast.TabIndex = 3;
			this.optKeepLast.TabStop = true;
			this.optKeepLast.Text = "Keep last occurrence";
			this.optKeepLast.UseVisualStyleBackColor = true;
			//
			//optKeepFirst
			//
			this.optKeepFirst.BackColor = System.Drawing.SystemColors.Control;
			this.optKeepFirst.Cursor = System.Windows.Forms.Cursors.Default;
			this.optKeepFirst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.optKeepFirst.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optKeepFirst.Location = new System.Drawing.Point(28, 119);
			this.optKeepFirst.Name = "optKeepFirst";
			this.optKeepFirst.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optKeepFirst.Size = new System.Drawing.Size(162, 17);
			this.optKeepFirst.TabIndex = 2;
			this.optKeepFirst.TabStop = true;
			this.optKeepFirst.Text = "Keep first occurrence";
			this.optKeepFirst.UseVisualStyleBackColor = true;
			//
			//optKeepAll
			//
			this.optKeepAll.BackColor = System.Drawing.SystemColors.Control;
			this.optKeepAll.Cursor = System.Windows.Forms.Cursors.Default;
			this.optKeepAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.optKeepAll.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optKeepAll.Location = new System.Drawing.Point(28, 95);
			this.optKeepAll.Name = "optKeepAll";
			this.optKeepAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optKeepAll.Size = new System.Drawing.Size(162, 17);
			this.optKeepAll.TabIndex = 1;
			this.optKeepAll.TabStop = true;
			this.optKeepAll.Text = "Mark red - I will fix it later";
			this.optKeepAll.UseVisualStyleBackColor = true;
			//
			//cmdOK
			//
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(157, 201);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(81, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//
			//lblDuplicatesFound
			//
			this.lblDuplicatesFound.BackColor = System.Drawing.SystemColors.Control;
			this.lblDuplicatesFound.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblDuplicatesFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblDuplicatesFound.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDuplicatesFound.Location = new System.Drawing.Point(25, 26);
			this.lblDuplicatesFound.Name = "lblDuplicatesFound";
			this.lblDuplicatesFound.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblDuplicatesFound.Size = new System.Drawing.Size(213, 53);
			this.lblDuplicatesFound.TabIndex = 0;
			this.lblDuplicatesFound.Text = "Duplicate password values were found.  How would you like to resolve the duplicate" +
	"s?";
			//
			//dlgPasswordDuplicates
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(250, 238);
			this.ControlBox = false;
			this.Controls.Add(this.optKeepLast);
			this.Controls.Add(this.optKeepFirst);
			this.Controls.Add(this.optKeepAll);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblDuplicatesFound);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dlgPasswordDuplicates";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Duplicates Found";
			this.Load += new System.EventHandler(this.dlgPasswordDuplicates_Load);
			this.ResumeLayout(false);
		}
		DialogResult IJintControlProviderForm.ShowDialog() {
			return ShowDialog();
		}
		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent) {
			return ShowDialog(parent);
		}	
		
		string IJintControlProvider.Name {
			get {
				return Name;
			}
		}
	}
}
