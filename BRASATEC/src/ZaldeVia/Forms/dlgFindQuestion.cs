/*
 * Fills a combo box and its autocomplete list from Questions on load, sorting Questions first
 * unless LoadedPreviously is set, and puts QuestionName in the box. OK stores the trimmed box text
 * in QuestionName; the box also takes typed text, so the result need not be one of Questions.
 * Cancel leaves QuestionName unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Asks for one name out of Questions; the chosen name is in QuestionName after OK. The list is
	/// sorted in natural order the first time the dialog loads it, and LoadedPreviously tells the
	/// owner that Questions is kept sorted from then on.
	/// </summary>
	public class dlgFindQuestion : Form, IJintControlProviderForm
	{
		private Label lblFind;
		private ComboBox cboQuestion;
		private Button cmdOK;
		private Button cmdCancel;

		public dlgFindQuestion()
		{
			InitializeComponent();
			Questions = new List<string>();
		}

		public string FindLabel
		{
			get { return lblFind.Text; }
			set { lblFind.Text = value; }
		}

		public List<string> Questions { get; set; }

		public bool LoadedPreviously { get; set; }

		public string QuestionName { get; set; }

		private void dlgFindQuestion_Load(object sender, EventArgs e)
		{
			if (!LoadedPreviously)
			{
				// Sort works in place on the caller's list, so the owner sees the new order too.
				Questions.Sort(new NaturalStringComparer());
			}

			cboQuestion.BeginUpdate();
			// The items and the autocomplete source are both cleared first, so loading again does
			// not duplicate names.
			cboQuestion.Items.Clear();
			cboQuestion.Items.AddRange(Questions.ToArray());
			cboQuestion.EndUpdate();
			cboQuestion.AutoCompleteCustomSource.Clear();
			cboQuestion.AutoCompleteCustomSource.AddRange(Questions.ToArray());
			// A null QuestionName shows an empty box.
			cboQuestion.Text = QuestionName ?? "";
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Surrounding spaces are dropped, so " Q1 " is stored as "Q1".
			QuestionName = cboQuestion.Text.Trim();
			DialogResult = DialogResult.OK;
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		public IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormFindQuestion");
			yield return new JintWinFormsComboBox(cboQuestion, "ComboBoxQuestion");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
		}

		DialogResult IJintControlProviderForm.ShowDialog()
		{
			return ShowDialog();
		}

		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return ShowDialog(parent);
		}

		private void InitializeComponent()
		{
			this.lblFind = new System.Windows.Forms.Label();
			this.cboQuestion = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFind
			// 
			this.lblFind.AutoSize = true;
			this.lblFind.Location = new System.Drawing.Point(12, 15);
			this.lblFind.Name = "lblFind";
			this.lblFind.Text = "Find Question";
			// 
			// cboQuestion
			// 
			this.cboQuestion.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cboQuestion.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.cboQuestion.Location = new System.Drawing.Point(12, 34);
			this.cboQuestion.Name = "cboQuestion";
			this.cboQuestion.Size = new System.Drawing.Size(270, 21);
			this.cboQuestion.TabIndex = 0;
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(126, 68);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(207, 68);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// dlgFindQuestion
			// 
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(294, 103);
			this.Controls.Add(this.lblFind);
			this.Controls.Add(this.cboQuestion);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgFindQuestion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find Question";
			this.Load += new System.EventHandler(this.dlgFindQuestion_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
