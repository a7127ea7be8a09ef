/*
 * Yes/no dialog whose clicked button sets UseGridWizard. If "Remember my answer" is ticked, the
 * choice is saved under the "Dialogs.UseGridWizard" setting before the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public class UseGridWizardForm : Form
	{
		#region Fields

		IContainer components;
		Button _yesButton;
		Button _noButton;
		CheckBox _rememberAnswer;
		Label _questionText;

		#endregion

		/// <summary>
		/// Stays true until a button click changes it.
		/// </summary>
		public bool UseGridWizard { get; set; } = true;

		public UseGridWizardForm() => InitializeComponent();

		void Yes_Click(object sender, EventArgs e)
		{
			UseGridWizard = true;
			SaveDontShow();
			Close();
		}

		/// <summary>
		/// No needs no Close call because the button's DialogResult.Cancel closes the form. Escape
		/// also clicks it, since it is the CancelButton.
		/// </summary>
		void No_Click(object sender, EventArgs e)
		{
			UseGridWizard = false;
			SaveDontShow();
		}

		void SaveDontShow()
		{
			if(_rememberAnswer.Checked)
			{
				// Settings are loaded before the write and saved after it.
				LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
				LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Dialogs.UseGridWizard", UseGridWizard);
				LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
			}
		}

		protected override void Dispose(bool Disposing)
		{
			if(Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		#region Windows Form Designer generated code

		void InitializeComponent()
		{
			_yesButton = new Button();
			_noButton = new Button();
			_rememberAnswer = new CheckBox();
			_questionText = new Label();
			SuspendLayout();
			_yesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_yesButton.BackColor = SystemColors.Control;
			_yesButton.Cursor = Cursors.Default;
			_yesButton.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			_yesButton.ForeColor = SystemColors.ControlText;
			_yesButton.Location = new Point(116, 74);
			_yesButton.Name = "_yesButton";
			_yesButton.RightToLeft = RightToLeft.No;
			_yesButton.Size = new Size(73, 25);
			_yesButton.TabIndex = 1;
			_yesButton.Text = "Yes";
			_yesButton.UseVisualStyleBackColor = true;
			_yesButton.Click += new EventHandler(Yes_Click);
			_noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_noButton.BackColor = SystemColors.Control;
			_noButton.Cursor = Cursors.Default;
			_noButton.DialogResult = DialogResult.Cancel;
			_noButton.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			_noButton.ForeColor = SystemColors.ControlText;
			_noButton.Location = new Point(195, 74);
			_noButton.Name = "_noButton";
			_noButton.RightToLeft = RightToLeft.No;
			_noButton.Size = new Size(73, 25);
			_noButton.TabIndex = 2;
			_noButton.Text = "No";
			_noButton.UseVisualStyleBackColor = true;
			_noButton.Click += new EventHandler(No_Click);
			_rememberAnswer.AutoSize = true;
			_rememberAnswer.BackColor = SystemColors.Control;
			_rememberAnswer.Cursor = Cursors.Default;
			_rememberAnswer.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			_rememberAnswer.ForeColor = SystemColors.ControlText;
			_rememberAnswer.Location = new Point(15, 35);
			_rememberAnswer.Name = "_rememberAnswer";
			_rememberAnswer.RightToLeft = RightToLeft.No;
			_rememberAnswer.Size = new Size(130, 17);
			_rememberAnswer.TabIndex = 3;
			_rememberAnswer.Text = "Remember my answer";
			_rememberAnswer.UseVisualStyleBackColor = true;
			_questionText.AutoSize = true;
			_questionText.BackColor = SystemColors.Control;
			_questionText.Cursor = Cursors.Default;
			_questionText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			_questionText.ForeColor = SystemColors.ControlText;
			_questionText.Location = new Point(12, 9);
			_questionText.Name = "_questionText";
			_questionText.RightToLeft = RightToLeft.No;
			_questionText.Size = new Size(354, 13);
			_questionText.TabIndex = 0;
			_questionText.Text = "Would you like to use the Grid Wizard to help you start the Grid Question?";
			AcceptButton = _yesButton;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.Control;
			CancelButton = _noButton;
			ClientSize = new Size(384, 111);
			ControlBox = false;
			Controls.Add(_yesButton);
			Controls.Add(_noButton);
			Controls.Add(_rememberAnswer);
			Controls.Add(_questionText);
			Cursor = Cursors.Default;
			Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "UseGridWizardForm";
			RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Use Grid Wizard";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
