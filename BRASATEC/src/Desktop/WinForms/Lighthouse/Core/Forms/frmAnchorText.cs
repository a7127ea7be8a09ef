/*
 * A modal editor for the text and alignment of up to nine anchor slots, of which a user-chosen
 * count, from MinAnchors to nine, is active. The caller sets Anchors, and optionally
 * UnusedAnchors, ShowAlign, MinAnchors, Instructions and QuestName, before the form loads. Load
 * copies those values into four parallel control arrays indexed 0 to 8. OK writes the active slots
 * back into the cloned Anchors collection, and the remaining slots into UnusedAnchors when one was
 * given, so the caller reads the results from those properties afterwards. Text is kept
 * single-line in each slot and converted to multi-line when stored or opened in the larger editor.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LighthouseStudio.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public partial class frmAnchorText : Form
	{
		private readonly IDialogService _dialogService;
		/// <summary>
		/// Slot i of every array below refers to the same row of controls; the Initialize methods
		/// fill them.
		/// </summary>
		private readonly ComboBox[] cboAlign = new ComboBox[9];
		private readonly Button[] cmdEditText = new Button[9];
		private readonly Label[] lblAnchor = new Label[9];
		private readonly ActiproSoftware.SyntaxEditor.SyntaxEditor[] txtAnchor = new ActiproSoftware.SyntaxEditor.SyntaxEditor[9];
		private AnchorCollection m_oAnchors;
		private AnchorCollection m_oUnusedAnchors;
		private const int MAX_ANCHORS = 9;

		public frmAnchorText(IDialogService dialogService)
			: this()
		{
			_dialogService = dialogService;
		}

		/// <summary>
		/// Defaults are set before the form loads, so the caller can override them. The arrays are
		/// filled only after InitializeComponent, because the designer fields are null until then.
		/// </summary>
		private frmAnchorText()
		{
			ShowAlign = true;
			MinAnchors = 2;
			Instructions = "";
			QuestName = "";
			InitializeComponent();

			InitializetxtAnchor();
			InitializelblAnchor();
			InitializecmdEditText();
			InitializecboAlign();
		}

		public AnchorCollection Anchors
		{
			get => m_oAnchors;
			// The form edits a clone, leaving the caller's collection untouched until it reads
			// this getter back. The value must be non-null.
			set => m_oAnchors = value.Clone();
		}

		public string QuestName { private get; set; }

		public string Instructions { private get; set; }

		public int MinAnchors { get; set; }

		public bool ShowAlign { get; set; }

		public AnchorCollection UnusedAnchors
		{
			get => m_oUnusedAnchors;
			set => m_oUnusedAnchors = value.Clone();
		}

		public string HelpContextId { get; set; }

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void cmdEditText_Click(object sender, EventArgs e)
		{
			// The index of the clicked button in cmdEditText is also the index of its text editor.
			var controlIndex = Array.IndexOf(cmdEditText, sender);
			using var form = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService)
			{
				EditText = StringHelpers.SingleToMultiLine(txtAnchor[controlIndex].Text),
				Language = LanguageSyntaxSingletons.HtmlLanguage
			};
			var result = _dialogService.Show(form, true);
			// The slot text is replaced only when the dialog returns true; any other result leaves
			// it unchanged.
			if (result == true)
			{
				txtAnchor[controlIndex].Text = StringHelpers.MultiToSingleLine(form.EditText);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (!Verify())
				return;

			Save();
			DialogResult = DialogResult.OK;
		}

		private void frmAnchorText_Load(object sender, EventArgs e)
		{
			// Minimum is set at load time so the caller's MinAnchors applies. Assigning Value
			// later throws if the anchor count is outside this range.
			updNumAnchors.Minimum = MinAnchors;
			updNumAnchors.Maximum = MAX_ANCHORS;

			lblInstructions.Text = Instructions;
			AnchorCollection oAnchors = new AnchorCollection();
			oAnchors.Append(m_oAnchors);
			if (m_oUnusedAnchors != null)
			{
				oAnchors.Append(m_oUnusedAnchors);
			}
			else
			{
				// Without unused anchors, blank default entries pad the list to nine. For example,
				// 3 anchors get 6 blanks, so every slot is filled.
				for (int i = oAnchors.Count; i < MAX_ANCHORS; i++)
				{
					oAnchors.AddNewAnchor("", EAlign.Enum.DEFAULT);
				}
			}

			if (QuestName != "")
			{
				Text = QuestName + " Anchor Text";
			}

			for (int i = 0; i < oAnchors.Count; i++)
			{
				if (ShowAlign)
				{
					cboAlign[i].SelectedIndex = AnchorTextForm.EnumToLcrOption(oAnchors[i].Align);
				}
				else
				{
					// remove align combo and extend the text box columns
					cboAlign[i].Visible = false;
					// The text box keeps its right edge and extends left to where the hidden combo
					// started. For example, a left of 120 and a width of 129 give a right edge of
					// 249; the new left is 48 and the new width is 201.
					int l = txtAnchor[i].Right;
					txtAnchor[i].Left = cboAlign[i].Left;
					txtAnchor[i].Width = l - txtAnchor[i].Left;
				}
				txtAnchor[i].Text = StringHelpers.MultiToSingleLine(oAnchors[i].Text);
			}

			// Set Syntax Editor Language
			foreach (var editor in txtAnchor)
			{
				editor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
			}

			updNumAnchors.Value = m_oAnchors.Count;
			// This is called explicitly because ValueChanged does not fire when the count equals
			// the current value. For example, 2 anchors match the designer default of 2.
			RefreshAnchorControls();
		}

		private void ctlNumAnchors_Change(object Sender, EventArgs e)
		{
			RefreshAnchorControls();
		}

		private void frmAnchorText_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			// Marking the event handled stops any further help handling.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Disabled slots keep their text, so raising the count again restores it, and Save can
		/// still store it as unused.
		/// </summary>
		private void RefreshAnchorControls()
		{
			int numAnchors = (int)updNumAnchors.Value;
			int i;

			for (i = 0; i <= numAnchors - 1; i++)
			{
				lblAnchor[i].Enabled = true;
				cboAlign[i].Enabled = true;
				txtAnchor[i].Enabled = true;
				cmdEditText[i].Enabled = true;
			}
			for (i = numAnchors; i <= MAX_ANCHORS - 1; i++)
			{
				lblAnchor[i].Enabled = false;
				cboAlign[i].Enabled = false;
				txtAnchor[i].Enabled = false;
				cmdEditText[i].Enabled = false;
			}
		}

		private void Save()
		{
			// Active slots 0 to n-1 rebuild Anchors, with their text trimmed. Alignment falls back
			// to DEFAULT when the combos are hidden.
			m_oAnchors.RemoveAll();
			int numAnchors = (int)updNumAnchors.Value;
			for (int i = 0; i <= numAnchors - 1; i++)
			{
				EAlign.Enum align = EAlign.Enum.DEFAULT;
				if (ShowAlign)
				{
					align = EAlign.LcrOptionToEnum(cboAlign[i].SelectedIndex);
				}
				m_oAnchors.AddNewAnchor(StringHelpers.SingleToMultiLine(txtAnchor[i].Text).Trim(), align);
			}
			if (m_oUnusedAnchors != null)
			{
				// Save off unused anchors
				m_oUnusedAnchors.RemoveAll();
				// For example, with a count of 4, slots 4 to 8 become five unused anchors, so
				// lowering the count does not lose their text.
				for (int i = numAnchors; i <= MAX_ANCHORS - 1; i++)
				{
					EAlign.Enum align = EAlign.Enum.DEFAULT;
					if (ShowAlign)
					{
						align = EAlign.LcrOptionToEnum(cboAlign[i].SelectedIndex);
					}
					m_oUnusedAnchors.AddNewAnchor(StringHelpers.SingleToMultiLine(txtAnchor[i].Text), align);
				}
			}
		}

		private bool Verify()
		{
			return true;
		}

		private void updNumAnchors_ValueChanged(object sender, EventArgs e)
		{
			RefreshAnchorControls();
		}

		#region ***** Form-Specific Initialization Functions *****

		private void InitializetxtAnchor()
		{
			txtAnchor[0] = _txtAnchor_0;
			txtAnchor[1] = _txtAnchor_1;
			txtAnchor[2] = _txtAnchor_2;
			txtAnchor[3] = _txtAnchor_3;
			txtAnchor[4] = _txtAnchor_4;
			txtAnchor[5] = _txtAnchor_5;
			txtAnchor[6] = _txtAnchor_6;
			txtAnchor[7] = _txtAnchor_7;
			txtAnchor[8] = _txtAnchor_8;
		}

		private void InitializelblAnchor()
		{
			lblAnchor[0] = _lblAnchor_0;
			lblAnchor[1] = _lblAnchor_1;
			lblAnchor[2] = _lblAnchor_2;
			lblAnchor[3] = _lblAnchor_3;
			lblAnchor[4] = _lblAnchor_4;
			lblAnchor[5] = _lblAnchor_5;
			lblAnchor[6] = _lblAnchor_6;
			lblAnchor[7] = _lblAnchor_7;
			lblAnchor[8] = _lblAnchor_8;
		}

		private void InitializecmdEditText()
		{
			cmdEditText[8] = _cmdEditText_8;
			cmdEditText[7] = _cmdEditText_7;
			cmdEditText[6] = _cmdEditText_6;
			cmdEditText[5] = _cmdEditText_5;
			cmdEditText[4] = _cmdEditText_4;
			cmdEditText[3] = _cmdEditText_3;
			cmdEditText[2] = _cmdEditText_2;
			cmdEditText[1] = _cmdEditText_1;
			cmdEditText[0] = _cmdEditText_0;
		}

		private void InitializecboAlign()
		{
			cboAlign[0] = _cboAlign_0;
			cboAlign[1] = _cboAlign_1;
			cboAlign[2] = _cboAlign_2;
			cboAlign[3] = _cboAlign_3;
			cboAlign[4] = _cboAlign_4;
			cboAlign[5] = _cboAlign_5;
			cboAlign[6] = _cboAlign_6;
			cboAlign[7] = _cboAlign_7;
			cboAlign[8] = _cboAlign_8;
		}

		#endregion
	}
}
