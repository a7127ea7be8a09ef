/*
 * Shows, adds, edits and deletes the random sequences kept by a question manager, either for
 * questions on a page or for whole pages, depending on one mode flag. Load orders the sequences,
 * points m_oRandomArray at the matching list and fills the list view, so QuestMgr and the mode
 * must be set before the form is shown. Add and Edit open frmChooseRandomQuestions on a clone of
 * the manager and write only the returned sequence back into the real list. Delete removes rows
 * from m_oRandomArray. GetControls exposes the form and its controls to Jint scripts under fixed
 * names.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.LighthouseStudio.Modules;

using WPF.Core;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
	public class frmRandomizeQuestions : Form, IJintControlProviderForm, IJintControlProvider
	{
		/// <summary>
		/// Only passed on to the chooser dialogs that Add and Edit open.
		/// </summary>
		private readonly IDialogService _dialogService;

		private IQuestionManager m_oQuestMgr;
		/// <summary>
		/// True selects question randomization and false selects page randomization; both public
		/// setters write this one flag, so the last one set wins.
		/// </summary>
		private bool m_bRandomizeQuestions;
		/// <summary>
		/// Points at whichever manager list is on screen; Delete and RefreshRandomizedQuestions
		/// read it, so it must have been assigned in Load first.
		/// </summary>
		private RandomSequenceList m_oRandomArray;

		private System.ComponentModel.IContainer components;
		private ToolTip ToolTipMain;
		private ColumnHeader _lvRandomizations_ColumnHeader_1;
		private ColumnHeader _lvRandomizations_ColumnHeader_2;
		private Button cmdEdit;
		private Button cmdDelete;
		private Button cmdAdd;
		private Button cmdCancel;
		private Button cmdOK;
		private ListView lvRandomizations;

		public frmRandomizeQuestions(IDialogService dialogService)
		{
			_dialogService = dialogService;

			InitializeComponent();
		}

		public string HelpContextId { get; set; }
		public IQuestionManager QuestMgr
		{
			set
			{
				m_oQuestMgr = value;
			}
			get
			{
				return m_oQuestMgr;
			}
		}
		/// <summary>
		/// Inverted on purpose: RandomizePages = true stores false, which means page mode.
		/// </summary>
		public bool RandomizePages { set { m_bRandomizeQuestions = !value; } }
		public bool RandomizeQuestions { set { m_bRandomizeQuestions = value; } }

		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			using (var dlg = new frmChooseRandomQuestions(_dialogService))
			{
				dlg.AllowSameQuestion = false;
				dlg.SelectSamePage = m_bRandomizeQuestions;
				dlg.SelectDifferentPages = !m_bRandomizeQuestions;
				// The chooser works on a clone; after OK, only dlg.Sequence is added to the real
				// manager.
				dlg.QuestMgr = m_oQuestMgr.Clone();
				dlg.Sequence = new RandomSequence();

				if (m_bRandomizeQuestions)
				{
					dlg.DialogCaption = "Add Question Randomization";
				}
				else
				{
					dlg.DialogCaption = "Add Page Randomization";
				}

				if (JintMethods.ShowDialog(dlg, null) == DialogResult.OK)
				{
					if (m_bRandomizeQuestions)
					{
						m_oQuestMgr.RandomQuestions.Add(dlg.Sequence);
						m_oRandomArray = m_oQuestMgr.RandomQuestions;
					}
					else
					{
						m_oQuestMgr.RandomPages.Add(dlg.Sequence);
						m_oRandomArray = m_oQuestMgr.RandomPages;
					}
					// The new sequence was appended, so it is the last row; e.g. a count of 3
					// after the add selects row 2.
					RefreshRandomizedQuestions(m_oRandomArray.Count - 1);
				}
			}
		}
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Add, Edit and Delete have already written to the manager, and nothing here rolls
			// those changes back.
			DialogResult = DialogResult.Cancel;
		}
		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			// With nothing selected this stays at its default, DialogResult.None, so the Yes
			// branch below is skipped.
			DialogResult lResponse = default(DialogResult);
			int nCtr = 0;

			if (lvRandomizations.SelectedIndices.Count == 0)
			{
				MessageBox.Show("Please select a randomization to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else if (lvRandomizations.SelectedIndices.Count == 1)
			{
				lResponse = MessageBox.Show("Are you sure you wish to delete the selected randomization?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			else if (lvRandomizations.SelectedIndices.Count > 1)
			{
				lResponse = MessageBox.Show("Are you sure you wish to delete the " + lvRandomizations.SelectedIndices.Count + " selected randomizations?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}

			if (lResponse == DialogResult.Yes)
			{
				// Goes from the last selected index to the first, so each removal leaves the lower
				// indices still pointing at the same entries; e.g. with rows 1 and 3 selected, 3
				// goes first, then 1.
				for (nCtr = lvRandomizations.SelectedIndices.Count - 1; nCtr >= 0; nCtr--)
				{
					m_oRandomArray.RemoveAt(lvRandomizations.SelectedIndices[nCtr]);
				}
				// -1 is out of range, so the rebuilt list has no selection.
				RefreshRandomizedQuestions(-1);
			}
		}
		private void cmdEdit_Click(object sender, System.EventArgs e)
		{
			if (lvRandomizations.SelectedIndices.Count == 0)
			{
				MessageBox.Show("Please select a randomization to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (lvRandomizations.SelectedIndices.Count > 1)
			{
				MessageBox.Show("Editing multiple randomizations is not allowed.  Please select a single randomization to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			using (var dlg = new frmChooseRandomQuestions(_dialogService))
			{
				dlg.AllowSameQuestion = false;
				dlg.SelectSamePage = m_bRandomizeQuestions;
				dlg.SelectDifferentPages = !m_bRandomizeQuestions;
				dlg.QuestMgr = m_oQuestMgr.Clone();

				if (m_bRandomizeQuestions)
				{
					// The row index equals the list index because RefreshRandomizedQuestions
					// builds rows in list order.
					dlg.Sequence = m_oQuestMgr.RandomQuestions[(int)lvRandomizations.SelectedIndices[0]];
				}
				else
				{
					dlg.Sequence = m_oQuestMgr.RandomPages[(int)lvRandomizations.SelectedIndices[0]];
				}

				if (m_bRandomizeQuestions)
				{
					dlg.DialogCaption = "Edit Question Randomization";
				}
				else
				{
					dlg.DialogCaption = "Edit Page Randomization";
				}

				if (JintMethods.ShowDialog(dlg, null) == DialogResult.OK)
				{
					if (m_bRandomizeQuestions)
					{
						m_oQuestMgr.RandomQuestions[(int)lvRandomizations.SelectedIndices[0]] = dlg.Sequence;
						m_oRandomArray = m_oQuestMgr.RandomQuestions;
					}
					else
					{
						m_oQuestMgr.RandomPages[(int)lvRandomizations.SelectedIndices[0]] = dlg.Sequence;
						m_oRandomArray = m_oQuestMgr.RandomPages;
					}
					// No refresh has run yet, so the selection still names the edited row and is
					// read again to reselect it.
					RefreshRandomizedQuestions((int)lvRandomizations.SelectedIndices[0]);
				}
			}
		}
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		private void frmRandomizeQuestions_Load(object sender, System.EventArgs e)
		{
			HelpContextId = "HID_WEB_RANDOMQ";
			// Runs before the list is picked and drawn, so rows appear in the ordered sequence.
			m_oQuestMgr.OrderRandomSequences();

			if (m_bRandomizeQuestions)
			{
				this.Text = "Randomize Questions on a Page";
				m_oRandomArray = m_oQuestMgr.RandomQuestions;
			}
			else
			{
				this.Text = "Randomize Pages";
				m_oRandomArray = m_oQuestMgr.RandomPages;
			}
			RefreshRandomizedQuestions(-1);
		}
		private void lvRandomizations_DoubleClick(object sender, System.EventArgs e)
		{
			// Reuses the Edit handler, including its checks for no selection and multiple
			// selection.
			cmdEdit_Click(cmdEdit, new System.EventArgs());
		}
		private void lvRandomizations_KeyDown(object eventSender, KeyEventArgs eventArgs)
		{
			if (eventArgs.KeyCode == Keys.Delete)
			{
				cmdDelete_Click(cmdDelete, new System.EventArgs());
			}
		}
		private void frmRandomizeQuestions_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}
		/// <summary>
		/// Rebuilds every row from m_oRandomArray, with Question1 in the first column and Question2
		/// in the second, so that row n is entry n. Any negative or too-large lSelectedItem leaves
		/// no row selected.
		/// </summary>
		private void RefreshRandomizedQuestions(int lSelectedItem)
		{
			RandomSequence oRandomizations = default(RandomSequence);
			System.Windows.Forms.ListViewItem oItem = default(System.Windows.Forms.ListViewItem);
			int nCtr = 0;

			lvRandomizations.Items.Clear();

			for (nCtr = 0; nCtr < m_oRandomArray.Count; nCtr++)
			{
				oRandomizations = m_oRandomArray[nCtr];
				oItem = lvRandomizations.Items.Add(oRandomizations.Question1);
				oItem.Selected = false;
				oItem.SubItems.Add(oRandomizations.Question2);
			}

			if (lSelectedItem >= 0 && lSelectedItem < lvRandomizations.Items.Count)
			{
				lvRandomizations.Items[lSelectedItem].Selected = true;
			}
		}

		/// <summary>
		/// Yields lazily; the string names are the identifiers scripts use to find each control.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormRandomize");
			yield return new JintWinFormsListView(lvRandomizations, "ListViewRandomizations");
			yield return new JintWinFormsButton(cmdAdd, "ButtonAdd");
			yield return new JintWinFormsButton(cmdEdit, "ButtonEdit");
			yield return new JintWinFormsButton(cmdDelete, "ButtonDelete");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
		}

		/// <summary>
		/// Explicit interface members forward to the ordinary Form methods.
		/// </summary>
		DialogResult IJintControlProviderForm.ShowDialog()
		{
			return ShowDialog();
		}
		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return ShowDialog(parent);
		}
		string IJintControlProvider.Name
		{
			get
			{
				return this.Name;
			}
		}

		/// <summary>
		/// The components container owns the tooltip, so disposing it here releases that.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Builds the layout and wires the handlers, including Load. cmdOK is the AcceptButton and
		/// cmdCancel the CancelButton, so Enter and Escape act like those buttons.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ToolTipMain = new ToolTip(components);
			cmdEdit = new Button();
			lvRandomizations = new ListView();
			_lvRandomizations_ColumnHeader_1 = new ColumnHeader();
			_lvRandomizations_ColumnHeader_2 = new ColumnHeader();
			cmdDelete = new Button();
			cmdAdd = new Button();
			cmdCancel = new Button();
			cmdOK = new Button();
			this.SuspendLayout();
			// 
			// cmdEdit
			// 
			cmdEdit.BackColor = System.Drawing.SystemColors.Control;
			cmdEdit.Cursor = Cursors.Default;
			cmdEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			cmdEdit.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdEdit.Location = new System.Drawing.Point(360, 40);
			cmdEdit.Name = "cmdEdit";
			cmdEdit.RightToLeft = RightToLeft.No;
			cmdEdit.Size = new System.Drawing.Size(89, 25);
			cmdEdit.TabIndex = 2;
			cmdEdit.Text = "&Edit...";
			cmdEdit.UseVisualStyleBackColor = true;
			cmdEdit.Click += new System.EventHandler(cmdEdit_Click);
			// 
			// lvRandomizations
			// 
			lvRandomizations.BackColor = System.Drawing.SystemColors.Window;
			lvRandomizations.Columns.AddRange(new ColumnHeader[] { _lvRandomizations_ColumnHeader_1, _lvRandomizations_ColumnHeader_2 });
			lvRandomizations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lvRandomizations.ForeColor = System.Drawing.SystemColors.WindowText;
			lvRandomizations.FullRowSelect = true;
			lvRandomizations.HideSelection = false;
			lvRandomizations.Location = new System.Drawing.Point(8, 8);
			lvRandomizations.Name = "lvRandomizations";
			lvRandomizations.Size = new System.Drawing.Size(337, 337);
			lvRandomizations.TabIndex = 0;
			lvRandomizations.UseCompatibleStateImageBehavior = false;
			lvRandomizations.View = View.Details;
			lvRandomizations.DoubleClick += new System.EventHandler(lvRandomizations_DoubleClick);
			lvRandomizations.KeyDown += new KeyEventHandler(lvRandomizations_KeyDown);
			// 
			// _lvRandomizations_ColumnHeader_1
			// 
			_lvRandomizations_ColumnHeader_1.Text = "Anchor Question 1";
			_lvRandomizations_ColumnHeader_1.Width = 166;
			// 
			// _lvRandomizations_ColumnHeader_2
			// 
			_lvRandomizations_ColumnHeader_2.Text = "Anchor Question 2";
			_lvRandomizations_ColumnHeader_2.Width = 166;
			// 
			// cmdDelete
			// 
			cmdDelete.BackColor = System.Drawing.SystemColors.Control;
			cmdDelete.Cursor = Cursors.Default;
			cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdDelete.Location = new System.Drawing.Point(360, 72);
			cmdDelete.Name = "cmdDelete";
			cmdDelete.RightToLeft = RightToLeft.No;
			cmdDelete.Size = new System.Drawing.Size(89, 25);
			cmdDelete.TabIndex = 3;
			cmdDelete.Text = "&Delete";
			cmdDelete.UseVisualStyleBackColor = true;
			cmdDelete.Click += new System.EventHandler(cmdDelete_Click);
			// 
			// cmdAdd
			// 
			cmdAdd.BackColor = System.Drawing.SystemColors.Control;
			cmdAdd.Cursor = Cursors.Default;
			cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdAdd.Location = new System.Drawing.Point(360, 8);
			cmdAdd.Name = "cmdAdd";
			cmdAdd.RightToLeft = RightToLeft.No;
			cmdAdd.Size = new System.Drawing.Size(89, 25);
			cmdAdd.TabIndex = 1;
			cmdAdd.Text = "&Add...";
			cmdAdd.UseVisualStyleBackColor = true;
			cmdAdd.Click += new System.EventHandler(cmdAdd_Click);
			// 
			// cmdCancel
			// 
			cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdCancel.Location = new System.Drawing.Point(360, 320);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new System.Drawing.Size(89, 25);
			cmdCancel.TabIndex = 5;
			cmdCancel.Text = "&Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
			// 
			// cmdOK
			// 
			cmdOK.BackColor = System.Drawing.SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdOK.Location = new System.Drawing.Point(360, 288);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new System.Drawing.Size(89, 25);
			cmdOK.TabIndex = 4;
			cmdOK.Text = "&OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += new System.EventHandler(cmdOK_Click);
			// 
			// frmRandomizeQuestions
			// 
			AcceptButton = cmdOK;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new System.Drawing.Size(457, 354);
			ControlBox = false;
			this.Controls.Add(cmdEdit);
			this.Controls.Add(lvRandomizations);
			this.Controls.Add(cmdDelete);
			this.Controls.Add(cmdAdd);
			this.Controls.Add(cmdCancel);
			this.Controls.Add(cmdOK);
			this.Cursor = Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "frmRandomizeQuestions";
			this.RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			this.Text = "Randomize Questions";
			Load += new System.EventHandler(frmRandomizeQuestions_Load);
			this.HelpRequested += new HelpEventHandler(frmRandomizeQuestions_HelpRequested);
			this.ResumeLayout(false);
		}
	}
}
