/*
 * Runs the quota editing dialog for the one QuotaQuestion passed to Initialize, which has to be
 * called before the form loads. The question's cells are shown in a five-column list view, and the
 * single selected cell is edited in the settings panel below it. Control changes go straight into
 * the QuotaCell objects and their list rows. A pending cell name is checked with a
 * RENAME_QUOTA_CELL query and applied by SaveCurrentQuotaCellSelectionAsync before most commands
 * run. Two flags stop handlers from reacting to the form's own updates. OK runs VerifyAsync and
 * then SaveAsync before closing with DialogResult.OK.
 */
#region USINGS
using ActiproSoftware.SyntaxEditor;

using HtmlAgilityPack;

using LighthouseStudio.Core.Properties;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;

using BRASATEC.Shared.CalvaVel.PerlWriter;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Shared.CalvaVel.Abstractions;

using CsvHelper;
using CsvHelper.Configuration;

using LighthouseStudio.Core.Classes;

using BRASATEC.LighthouseStudio.Core;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
#endregion USINGS

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public partial class QuotaControlForm : System.Windows.Forms.Form, IQuickPrint
	{
		#region CONSTANTS
		/// <summary>
		/// Positions of the tab pages in the order the designer adds them (Cells, Advanced, Skip
		/// Logic), not the numbers in the page names; tabQuotaControl.SelectedIndex is compared
		/// against these and set to them.
		/// </summary>
		const int m_lCellsTab     = 0;
		const int m_lAdvancedTab  = 1;
		const int m_lSkipLogicTab = 2;

		/// <summary>
		/// Used both as the first line written by ExportQuotas and as the header ImportQuotas
		/// requires; splitting on commas leaves leading spaces on five names, which the import
		/// trims before comparing.
		/// </summary>
		const string m_strCsvHeader          = "Value, Cell Name, Cell Limit, Always Qualify, Logic, Comment";
		const string m_strCellsTabHelpId     = "HID_QuotaCellsTab";
		const string m_strAdvancedTabHelpId  = "PredictiveQuotaControl";
		#endregion CONSTANTS

		#region ENUMS
		/// <summary>
		/// Item positions in cellOrderMethodCombobox; they must follow the order of the designer's
		/// item list (Sequentially, Least Fill percentage, Least Fill counts, Randomize All,
		/// Randomize Subset), or the load switch and comboBox1_SelectedIndexChanged map to the
		/// wrong RandomizationType.
		/// </summary>
		private const int _sequentialIndex        = 0;
		private const int _leastFillPercentagesIndex = 1;
		private const int _leastFillCountsIndex   = 2;
		private const int _randomizeAllIndex      = 3;
		private const int _randomizeRangeIndex    = 4;

		/// <summary>
		/// Inclusive bounds that VerifyAsync checks and shows in its messages for the Advanced
		/// tab's time limit and completion rate.
		/// </summary>
		private const int m_lMinTimeLimit       = 0;
		private const int m_lMaxTimeLimit       = 999999;
		private const int m_lMinCompletionRate  = 0;
		private const int m_lMaxCompletionRate  = 100;
		#endregion ENUMS


		public QuotaControlForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// True while RefreshQuotaCellSettings or a move loop writes to the controls, so that the
		/// change handlers do not copy those values back into the selected cell.
		/// </summary>
		bool m_bRefreshingQuotaCellSettings = false;
		/// <summary>
		/// True while the form changes the selected tab or the disqualified-question combo itself;
		/// tabQuotaControl_Click then skips name verification and
		/// cboDisqualifiedQuestion_SelectedIndexChanged returns at once.
		/// </summary>
		bool m_bManualQuotaControlTab       = false;

		/// <summary>
		/// Names offered in the disqualified-question combo, which dlgQuotaControl_Load fills after
		/// a blank first entry.
		/// </summary>
		IList<string> _questionNames;

		/// <summary>
		/// The QuotaCell objects behind the current list selection, created in
		/// dlgQuotaControl_Load. Editing and saving happen only when it holds exactly one cell. It
		/// holds objects rather than indices, so it stays correct after cells are moved.
		/// </summary>
		QuotaCellArray m_oSelectedQuotaCells;

		IPreviewManager _previewManager;
		IDialogService _dialogService;
		WritePerlSymbolTable _symbolTable;
		ICalvaVelConfiguration _configuration;
		IEventManager _eventManager;

		/// <summary>
		/// Stores the services and the question for later handlers and wires the skip-logic tab to
		/// this question. QueryVerify is passed along so that control can trigger a full verify and
		/// save. It must run before Load, which reads Question and _questionNames.
		/// </summary>
		public void Initialize(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, IEventManager eventManager, IList<string> questionNames, IList<EQuestionType.Enum> questionTypes, QuotaQuestion quotaQuestion)
        {
			_previewManager = previewManager;
			_dialogService = dialogService;
			_symbolTable = symbolTable;
			_configuration = configuration;
			_eventManager = eventManager;

			_questionNames = questionNames;

			Question = quotaQuestion;

			// The skip-logic control receives the question's own Skips collection, so its edits
			// act on the question directly.
			this.ctrlSkipLogic.Initialize(Question.Name, GlobalVariablesSingleton.Study, Question.Skips, this.QueryVerify);

			txtLogic.Document.Language = LanguageSyntaxSingletons.CalvaVelLanguage;
		}

        /// <summary>
        /// The question being edited; the form changes this object in place and does not keep a
        /// copy.
        /// </summary>
        public QuotaQuestion Question { get; private set; }

        public string HelpContextId { get; set; }

		/// <summary>
		/// Printing through IQuickPrint, which cmdQuickPrint_Click reaches via the study's
		/// QuickPrint; the question prints itself with an empty options dictionary.
		/// </summary>
		public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
		{
			Question.PrintToFile(oFile, new Dictionary<string, object>(), true, ref dictSettings);
		}

		/// <summary>
		/// Checks a newly chosen skip target. If the question type is not allowed, or the user
		/// declines a confirmation, SelectDisqualifiedQuestion puts the combo back on the stored
		/// value and Question.DisqualifiedQuestion stays unchanged.
		/// </summary>
		void cboDisqualifiedQuestion_SelectedIndexChanged(Object sender, EventArgs e)
		{
			if (m_bManualQuotaControlTab)
			{
				return;
			}

			int lDqQuestionIdx         = 0;
			EQuestionType.Enum enumDqQuestionType = EQuestionType.Enum.UNDEFINED;
			QuestionManager clsQuestionManager = null;

			// Quota qualification does not check "UseCompletedTolerance", "UsePartialTolerance", "UseIndifferentTolerance",
			// "UseUndecidedTolerance" or "UseRefusedTolerance" and can only skip to terminate and link questions with the status
			// set to "Disqualified."

			if (cboDisqualifiedQuestion.SelectedIndex > -1)
			{
				// The question list comes from the event manager's "QuestionManager" listener, so
				// the lookup uses the study's current questions.
				clsQuestionManager = (QuestionManager)_eventManager.GetListener("QuestionManager");

				// Find the selected question and get the question type

				lDqQuestionIdx = clsQuestionManager.IndexOf((IQuestion q) => q.Name == cboDisqualifiedQuestion.Text);
				// When no question matches the combo text, the type checks are skipped and the
				// text is stored as it is.
				if (lDqQuestionIdx >= 0)
				{
					enumDqQuestionType = (EQuestionType.Enum)clsQuestionManager[lDqQuestionIdx].QuestionType;

					if (!SkipHelpers.IsValidSkipToQuestionType(enumDqQuestionType))
					{
						_dialogService.Present(String.Format("{0} questions cannot be the \"Respondents that do not qualify skip to\" question.", EQuestionType.EnumToString(enumDqQuestionType)),
							"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
						// SelectDisqualifiedQuestion raises the flag itself, so the
						// SelectedIndexChanged this causes returns early and is not checked again.
						SelectDisqualifiedQuestion();
						return;
					}

					// Show a message if the selected question isn't a disqualified terminate

					switch (enumDqQuestionType)
					{
						case EQuestionType.Enum.TERMINATING:

							// For a terminating question, confirmation is needed only when its
							// status is something other than TERM_INCOMPLETE; all non-terminating
							// types go to the default branch and always ask.
							if (((TerminationQuestion)clsQuestionManager[lDqQuestionIdx]).TerminationStatus != RespondentTerminationStatus.TERM_INCOMPLETE)
							{
								if (_dialogService.Present("Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" The selected question is not marked as \"Disqualified.\" Are you sure you want to skip to this question?",
									"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
								{
									SelectDisqualifiedQuestion();
									return;
								}
							}
							break;

						// Non-terminate questions

						default:
							if (_dialogService.Present("Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" Are you sure you want to skip to the selected " + EQuestionType.EnumToString(enumDqQuestionType) + " question?",
								"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
							{
								SelectDisqualifiedQuestion();
								return;
							}
							break;
					}
				}

				// The choice is written to the question right away; SaveAsync writes the same
				// combo text again on OK.
				Question.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;
			}
			else
			{
				Question.DisqualifiedQuestion = "";
			}
		}

		/// <summary>
		/// The range ends are stored by cell name. SaveCurrentQuotaCellSelectionAsync renames them
		/// along with a cell, DeleteSelectedQuotaCellsAsync clears them, and an unselected combo
		/// stores an empty string, which VerifyAsync rejects under Randomize Subset.
		/// </summary>
		void cboRandRangeBegin_SelectedIndexChanged(Object sender, EventArgs e)
		{
			if (cboRandRangeBegin.SelectedIndex > -1)
			{
				Question.BeginRandomCell = cboRandRangeBegin.Text;
			}
			else
			{
				Question.BeginRandomCell = "";
			}
		}

		void cboRandRangeEnd_SelectedIndexChanged(Object sender, EventArgs e)
		{
			if (cboRandRangeEnd.SelectedIndex > -1)
			{
				Question.EndRandomCell = cboRandRangeEnd.Text;
			}
			else
			{
				Question.EndRandomCell = "";
			}
		}

		/// <summary>
		/// The rate text box and its labels follow the check box. EnableCompletionRate also applies
		/// the In-process option, so the secondary controls are on only when both allow it.
		/// </summary>
		void chkCompletionRate_CheckStateChanged(System.Object sender, EventArgs e)
		{
			EnableCompletionRateSecondary(chkCompletionRate.Checked);
		}

		void chkTimeLimit_CheckStateChanged(System.Object sender, EventArgs e)
		{
			EnableTimeLimitSecondary(chkTimeLimit.Checked);
		}

		/// <summary>
		/// Adds a cell just after the last selected cell, or at the end of the list when nothing is
		/// selected, gives it the next free value, and makes it the only selection with its name
		/// ready to type over.
		/// </summary>
		async void cmdAdd_Click(Object sender, EventArgs e)
		{
			// Add a new quota cell

			int lIndex         = 0;
			// Value of the neighbouring cell, from which the new cell's value is counted up; an
			// empty value is stored as -1.
			int lLastQuotaCell = 0;
			QuotaCell clsQuotaCell = null;
			string strErrorMsg;
			string strName;

			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			// The current quota cell is the last quota cell selected, if one is selected.  Otherwise,
			// it is the last quota cell in the list, if there is a list, or the first quota cell entered,
			// if there is not a list.

			if (m_oSelectedQuotaCells.Count > 0)
			{
				clsQuotaCell  = m_oSelectedQuotaCells[m_oSelectedQuotaCells.Count - 1];
				// Example: if the last selected cell sits at list index 2 with value 7, the new
				// cell goes in at index 3 and gets 8, or the next free value above 8.
				lIndex        = Question.QuotaCells.NameToIdx(clsQuotaCell.Name) + 1;
				lLastQuotaCell = clsQuotaCell.Value;
			}
			else
			{
				lIndex        = Question.QuotaCells.Count;
				lLastQuotaCell = 0;
				if (lIndex != 0)
				{
					lLastQuotaCell = Question.QuotaCells[lIndex - 1].Value;
				}
			}

			// Create the new quota cell

			if (!((NameManager)_eventManager.GetListener("NameManager")).AddMangleIfVerified("NewQuotaCell", NameType.QuotaCell, out strErrorMsg, out strName))
			{
				_dialogService.Present("The add failed for the following reason: \n\n" + strErrorMsg,
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				return;
			}

			clsQuotaCell = new QuotaCell { Name = strName };
			// A neighbour with an empty value (-1) is treated as 0, so the new cell starts its
			// search at 1.
			if (lLastQuotaCell < 0)
			{
				lLastQuotaCell = 0;
			}

			// Question.QuotaCells and the list view are changed at the same index, because
			// elsewhere list index and array index are assumed to match.
			clsQuotaCell.Value = GetNextQuotaCellValue(lLastQuotaCell);

			Question.QuotaCells.Insert(lIndex, clsQuotaCell);
			InsertInQuotaCellView(lIndex, clsQuotaCell);

			// The selection is set by hand, not through a click, so m_oSelectedQuotaCells is reset
			// and refilled here to match the list.
			QuotaCellViewUnselectAll();
			m_oSelectedQuotaCells.RemoveAll();

			lvQuotaCells.Items[lIndex].Selected = true;
			m_oSelectedQuotaCells.Add(clsQuotaCell);
			RefreshQuotaCellSettings();

			// Set focus in to name mask edit control and select the name

			ctrlNameMaskEdit.Focus();
			ctrlNameMaskEdit.SelStart = 0;
			ctrlNameMaskEdit.SelLength = ctrlNameMaskEdit.Text.Length;

			// Rebuilds the random-range combos so they include the new cell's name.
			SelectRandRange();
		}

		/// <summary>
		/// Cancel sets only DialogResult; edits the change handlers already wrote to Question stay
		/// on that object.
		/// </summary>
		void cmdCancel_Click(Object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Like the other commands, this verifies and saves the edited name first, so the copied
		/// XML holds the editor's pending changes.
		/// </summary>
		async void cmdCopy_Click(Object sender, EventArgs e)
		{
			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			if (m_oSelectedQuotaCells.Count < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			CopySelectedQuotaCells();
		}

		async void cmdCut_Click(Object sender, EventArgs e)
		{
			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			if (m_oSelectedQuotaCells.Count < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// The clipboard contents are kept so they can be restored when the delete below is
			// refused.
			IDataObject oClipboardOrig = Clipboard.GetDataObject();

			if (CopySelectedQuotaCells())
			{
				// DeleteSelectedQuotaCellsAsync returns false only when the user declines the
				// random-range warning, so this branch covers that case alone.
				if (!(await DeleteSelectedQuotaCellsAsync()))
				{
					// The data was copied before it was determined that the cells could not be deleted.  Set the clipboard
					// to its original value.

					ClipboardHelpers.SetDataObject(oClipboardOrig);
				}
			}
			else
			{
				SystemSounds.Beep.Play();
			}
		}

		/// <summary>
		/// No name check or save runs here: the selected cells are removed regardless of unsaved
		/// edits in the settings panel.
		/// </summary>
		async void cmdDelete_Click(Object sender, EventArgs e)
		{
			UserInteractionResult result = UserInteractionResult.Yes;
			// Delete one or more quota cells

			if (m_oSelectedQuotaCells.Count < 1)
			{
				_dialogService.Present("Please select one or more quota cells to delete.",
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
				return;
			}

			// The wording depends on the count, e.g. three selected cells give "delete all 3
			// selected quota cells?".
			if (m_oSelectedQuotaCells.Count == 1)
			{
				result = _dialogService.Present("Are you sure you would like to delete the selected quota cell?",
					"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
			}
			else
			{
				result = _dialogService.Present(string.Format("Are you sure you would like to delete all {0} selected quota cells?", m_oSelectedQuotaCells.Count),
					"Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
			}

			// Only a Yes deletes; the delete can still stop at its own random-range prompt.
			if (result == UserInteractionResult.Yes)
			{
				await DeleteSelectedQuotaCellsAsync();
				SelectRandRange();
			}
		}

		/// <summary>
		/// Opens a multi-line editor for the logic, because txtLogic is a single-line document in
		/// the designer. The text is converted to multi-line form going in and back to single-line
		/// form coming out.
		/// </summary>
		void cmdEditText_Click(System.Object sender, EventArgs e)
		{
			// Show the text edit window

			SyntaxEditorForm frmText = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService)
			{
				HtmlToolBar = false,
				EditText = StringHelpers.SingleToMultiLine(txtLogic.Text),
				Language = LanguageSyntaxSingletons.CalvaVelLanguage,
			};

			// Assigning txtLogic.Text raises txtLogic_Change, which stores the edited logic on the
			// selected cell and its list row.
			if (_dialogService.Show(frmText, true) == true)
			{
				txtLogic.Text = ZaldeVia.Modules.StringHelpers.MultiToSingleLine(frmText.EditText);
			}
		}

		/// <summary>
		/// The export writes Question.QuotaCells, so the selected cell's pending edits are saved
		/// first.
		/// </summary>
		async void cmdExport_Click(System.Object sender, EventArgs e)
		{
			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			// Save the current quota cell selection

			await SaveCurrentQuotaCellSelectionAsync();

			ExportQuotas();
		}

		async void cmdImport_Click(System.Object sender, EventArgs e)
		{
			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			// Save the current quota cell selection

			await SaveCurrentQuotaCellSelectionAsync();

			ImportQuotas();
		}

		/// <summary>
		/// Moves each selected cell one place down in both the question's array and the list view.
		/// The selection is kept on the moved cells.
		/// </summary>
		void cmdMoveDown_Click(Object sender, EventArgs e)
		{
			// Move the selected quota cells down

			List<Int32> oSelectedQuotaCellIndices;

			if (m_oSelectedQuotaCells.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// If the bottom row is selected, no cell can move down, so the whole move is refused
			// and not partly done.
			if (lvQuotaCells.Items[lvQuotaCells.Items.Count - 1].Selected)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// Sort the selected cells by index in descending order

			oSelectedQuotaCellIndices = GetSelectedQuotaCellIndices();
			// The lowest cell moves first. Example: with rows 2 and 3 selected, 3 goes to 4 and
			// then 2 goes to 3, keeping their order. Going from the top would swap 2 with 3, both
			// selected, and then push the original 2 down to 4, reversing them.
			oSelectedQuotaCellIndices.Reverse();

			// Move the cells

			m_bRefreshingQuotaCellSettings = true;

			// Each move swaps a neighbouring pair in the array, so both rows of the pair are
			// redrawn from it.
			foreach (int idx in oSelectedQuotaCellIndices)
			{
				Question.QuotaCells.MoveDown(idx);

				UpdateQuotaCellInList(idx, Question.QuotaCells[idx]);
				UpdateQuotaCellInList(idx + 1, Question.QuotaCells[idx + 1]);

				// Selection is moved by hand because the list rows are redrawn and not moved;
				// m_oSelectedQuotaCells holds objects and needs no change.
				lvQuotaCells.Items[idx].Selected = false;
				lvQuotaCells.Items[idx + 1].Selected = true;
			}

			m_bRefreshingQuotaCellSettings = false;
		}

		/// <summary>
		/// Mirror of cmdMoveDown_Click: moves each selected cell up one place, refused as a whole
		/// when the top row is selected.
		/// </summary>
		void cmdMoveUp_Click(Object sender, EventArgs e)
		{
			// Move the selected quota cells up

			List<Int32> oSelectedQuotaCellIndices;

			if (m_oSelectedQuotaCells.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			if (lvQuotaCells.Items[0].Selected)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// Sort the selected cells by index

			oSelectedQuotaCellIndices = GetSelectedQuotaCellIndices();

			// Move the cells

			m_bRefreshingQuotaCellSettings = true;

			// The indices come in ascending order, so the highest cell moves first and two
			// adjacent selected cells never swap with each other.
			foreach (int idx in oSelectedQuotaCellIndices)
			{
				Question.QuotaCells.MoveUp(idx);

				UpdateQuotaCellInList(idx - 1, Question.QuotaCells[idx - 1]);
				UpdateQuotaCellInList(idx, Question.QuotaCells[idx]);

				lvQuotaCells.Items[idx - 1].Selected = true;
				lvQuotaCells.Items[idx].Selected = false;
			}

			m_bRefreshingQuotaCellSettings = false;
		}

		/// <summary>
		/// All checks run before any form-level setting is written. A failing check leaves the
		/// dialog open on the tab that needs attention.
		/// </summary>
		async void cmdOK_Click(Object sender, EventArgs e)
		{
			if (!(await VerifyAsync()))
			{
				return;
			}

			await SaveAsync();

			// The selection is cleared only after SaveAsync has saved the current cell's edits.
			QuotaCellViewUnselectAll();
			m_oSelectedQuotaCells.RemoveAll();

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Pastes the quota cells found in the clipboard XML after the last selected cell and makes
		/// them the selection.
		/// </summary>
		async void cmdPaste_Click(Object sender, EventArgs e)
		{
			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			SawtoothClipboardData oClipboardData;
			IEnumerable<XElement> oClipboardQuotaCells;
			NameManager clsNameManger;
			QuotaCellArray clsPastedQuotaCells;
			QuotaCell clsPastedQuotaCell;
			string strErrorMsg;
			string strName;
			int lCount;

			// Get the quota cells from the clipboard

			oClipboardData = new SawtoothClipboardData();
			// Only "quotaCell" elements anywhere in the clipboard XML are used; a clipboard
			// without XML or without such elements just beeps.
			oClipboardData.GetClipboardData();

			if (oClipboardData.Xml == null)
			{
				SystemSounds.Beep.Play();
				return;
			}

			oClipboardQuotaCells = oClipboardData.Xml.Descendants("quotaCell");
			lCount = Enumerable.Count(oClipboardQuotaCells);

			if (lCount < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			clsNameManger         = (NameManager)_eventManager.GetListener("NameManager");
			clsPastedQuotaCells = new QuotaCellArray();

			// Attempt to add each pasted quota cell name.  The pasted name will mangled if it is not unique.

			foreach (XElement elm in oClipboardQuotaCells)
			{
				clsPastedQuotaCell = new QuotaCell();
				clsPastedQuotaCell.SetElement(elm);

				// A name that cannot be registered is reported and that cell is left out; the
				// others are still pasted, so a paste can be partial.
				if (!clsNameManger.AddMangleIfVerified(clsPastedQuotaCell.Name, NameType.QuotaCell, out strErrorMsg, out strName))
				{
					_dialogService.Present("Pasting '" + clsPastedQuotaCell.Name + "' failed for the following reason: \n\n" + strErrorMsg,
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				else
				{
					clsPastedQuotaCell.Name = strName;
					clsPastedQuotaCells.Add(clsPastedQuotaCell);
				}
			}

			// Insert the pasted quota cells

			InsertQuotaCells(clsPastedQuotaCells, false);
			// The pasted cells become the selection, so the settings panel shows one of them only
			// when exactly one was pasted.
			RefreshQuotaCellSettings();

			SelectRandRange();
		}

		/// <summary>
		/// The print reflects the saved state, so the current cell is verified and saved first.
		/// </summary>
		async void cmdQuickPrint_Click(Object sender, EventArgs e)
		{
			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			GlobalVariablesSingleton.Study.QuickPrint(Question.Name, this);
		}

		/// <summary>
		/// After the rename helper runs, the title and the skip-logic control read Question.Name
		/// again so they match the question's name.
		/// </summary>
		async void cmdRename_Click(Object sender, EventArgs e)
		{
			// Rename the question

			await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
			this.Text = "Quota - " + Question.Name;

			// Rename the question in the skip logic control

			this.ctrlSkipLogic.RenameQuestion (Question.Name);
		}

		/// <summary>
		/// Checks the logic in the editor against the symbol table and configuration; only the
		/// first result from VerifyBooleanLogic is used.
		/// </summary>
		async void cmdVerify_Click(Object sender, EventArgs e)
		{
			// Verify the name of the current quota cell and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();

			// Save and verify the logic

			string strLogic              = StringHelpers.SingleToMultiLine(txtLogic.Text);
			// The check runs on the multi-line form, so the offsets of an error region refer to
			// that text.
			BRASATEC.Shared.CalvaVel.Core.CalvaVelResult verifyResult = ScriptMethods.VerifyBooleanLogic(strLogic, _symbolTable, _configuration)[0];

			if (verifyResult.Severity != CalvaVelResultStatus.Success)
			{
				_dialogService.Present(verifyResult.Message, "Check for Errors",
					UserInteractionOption.OK, UserInteractionIcon.Error);

				if (verifyResult.Region != null)
				{
					// The region is turned into character offsets in the multi-line text and used
					// directly as editor offsets to select the faulty part.
					ScriptRange errRange        = verifyResult.Region.ConvertToRange(strLogic, System.Environment.NewLine);
					txtLogic.SelectedView.Selection.StartOffset = errRange.Start;
					// Stop is inclusive, while EndOffset is exclusive, hence the + 1.
					txtLogic.SelectedView.Selection.EndOffset = errRange.Stop + 1;
				}

				txtLogic.Focus();
			}
			else
			{
				_dialogService.Present("Success!", "Check for Errors",
					UserInteractionOption.OK, UserInteractionIcon.Information);
			}
		}

		/// <summary>
		/// Runs on each edit of the name box. It checks quietly and saves only when the new name is
		/// accepted, so an invalid name stays only in the box until a command shows the message.
		/// </summary>
		async void ctrlNameMaskEdit_Change(Object Sender, EventArgs e)
		{
			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			// Verify the name of the current quota cell without showing a message and save the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(false)))
			{
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();
		}

		/// <summary>
		/// Writes the limit straight to the selected cell and its "Cell Limit" column; it does
		/// nothing while refreshing or unless exactly one cell is selected.
		/// </summary>
		void ctrlLimitNumTextBox_Change(Object Sender, EventArgs e)
		{
			int lIndex             = 0;
			QuotaCell clsQuotaCell = null;
			ListViewItem viewQuotaCell = null;

			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			if (m_oSelectedQuotaCells.Count != 1)
			{
				return;
			}

			clsQuotaCell = m_oSelectedQuotaCells[0];

			lIndex        = Question.QuotaCells.NameToIdx(clsQuotaCell.Name);
			viewQuotaCell = lvQuotaCells.Items[lIndex];

			// An empty box stores -1, the form's marker for no limit, and leaves the column blank.
			if (ctrlLimitNumTextBox.Text != "")
			{
				clsQuotaCell.Limit = ctrlLimitNumTextBox.TextAsLong;
				viewQuotaCell.SubItems[2].Text = clsQuotaCell.Limit.ToString();
			}
			else
			{
				clsQuotaCell.Limit = -1;
				viewQuotaCell.SubItems[2].Text = "";
			}
		}

		/// <summary>
		/// Writes the value straight to the selected cell and its first column.
		/// </summary>
		void ctrlValueNumTextBox_Change(Object Sender, EventArgs e)
		{
			int lIndex             = 0;
			QuotaCell clsQuotaCell = null;
			bool bValue            = false;
			ListViewItem viewQuotaCell = null;

			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			if (m_oSelectedQuotaCells.Count != 1)
			{
				return;
			}

			clsQuotaCell = m_oSelectedQuotaCells[0];

			lIndex        = Question.QuotaCells.NameToIdx(clsQuotaCell.Name);
			viewQuotaCell = lvQuotaCells.Items[lIndex];

			bValue = false;
			// Both an empty box and a typed 0 store -1 and blank the column; VerifyAsync later
			// rejects any cell value below 1.
			if (ctrlValueNumTextBox.Text.Length != 0)
			{
				if (ctrlValueNumTextBox.TextAsLong != 0)
				{
					bValue = true;
					clsQuotaCell.Value = ctrlValueNumTextBox.TextAsLong;
					viewQuotaCell.Text = ctrlValueNumTextBox.Text;
				}
			}

			if (!bValue)
			{
				clsQuotaCell.Value         = -1;
				viewQuotaCell.Text = "";
			}
		}

		/// <summary>
		/// Sets up the list columns, fills the controls from Question and picks the first cell.
		/// Question and _questionNames must already be set by Initialize.
		/// </summary>
		void dlgQuotaControl_Load(Object sender, EventArgs e)
		{
			HelpContextId  = m_strCellsTabHelpId;
			Text          = "Quota - " + Question.Name;
			// Created before InitializeQuotaCells, which adds the first cell to it.
			m_oSelectedQuotaCells = new QuotaCellArray();

			ctrlNameMaskEdit.MaxLength = 24;

			lvQuotaCells.View        = View.Details;
			lvQuotaCells.MultiSelect = true;
			lvQuotaCells.FullRowSelect = true;
			// The column order sets the SubItems indices used throughout the form: 0 Value, 1 Cell
			// Name, 2 Cell Limit, 3 Qualification Logic, 4 Comment.
			lvQuotaCells.Columns.Add("Value", 45);
			lvQuotaCells.Columns.Add("Cell Name", 135);
			lvQuotaCells.Columns.Add("Cell Limit", 100);
			lvQuotaCells.Columns.Add("Qualification Logic", 230);
			lvQuotaCells.Columns.Add("Comment", 190);
			InitializeQuotaCells();

			// The blank first entry lets "no skip target" be chosen, and
			// SelectDisqualifiedQuestion falls back to it when the stored name is not in the list.
			cboDisqualifiedQuestion.Items.Add("");
			foreach (string question in _questionNames)
			{
				cboDisqualifiedQuestion.Items.Add(question);
			}

			// Keeps the selection made during loading from running the confirmation prompts.
			m_bManualQuotaControlTab = true;

			SelectDisqualifiedQuestion();

			m_bManualQuotaControlTab = false;

			// Checking either option raises optPredictQuota_CheckedChanged, which enables or
			// disables the time-limit and completion-rate controls to match.
			switch (Question.QuotaCellCountMethod)
			{
				case QuotaCellCountMethod.Completes:
					optCompletes.Checked = true;
					break;

				case QuotaCellCountMethod.InProcess:
					optInProcess.Checked = true;
					break;
			}

			chkTimeLimit.Checked = Question.UseTimeLimit;
			ctrlTimeLimitNumTextBox.Text = Question.TimeLimit.ToString();

			chkCompletionRate.Checked = Question.UseCompletionRate;
			ctrlCompletionRateNumTextBox.Text = Question.CompletionRate.ToString();

			// Setting SelectedIndex raises comboBox1_SelectedIndexChanged, which writes the same
			// type back and enables the subset panel only for Randomize Subset.
			switch (Question.RandomizeCells)
			{
				case RandomizationType.None:
					cellOrderMethodCombobox.SelectedIndex = _sequentialIndex;
					break;

				case RandomizationType.LeastFillCounts:
					cellOrderMethodCombobox.SelectedIndex = _leastFillCountsIndex;
					break;

				case RandomizationType.LeastFillPercentages:
					cellOrderMethodCombobox.SelectedIndex = _leastFillPercentagesIndex;
					break;

				case RandomizationType.All:
					cellOrderMethodCombobox.SelectedIndex = _randomizeAllIndex;
					break;

				case RandomizationType.Range:
					cellOrderMethodCombobox.SelectedIndex = _randomizeRangeIndex;
					break;
			}

			// Fills the range combos from the cells and selects the stored range ends by name.
			SelectRandRange();

			// Set the help context ID to match the current tab

			tabQuotaControl_Click(tabQuotaControl, new EventArgs());
		}

		/// <summary>
		/// Handles a click in the list. The editor's cell is checked and saved before the selection
		/// is read again, so the panel's values go into the previously selected cell and not the
		/// newly clicked one.
		/// </summary>
		async void lvQuotaCells_Click(Object Sender, EventArgs e)
		{
			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			// On a rejected name the list selection is set back to the cells being edited, so the
			// user stays on the invalid name.
			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				QuotaCellViewUnselectAll();
				for (int idx = 0; idx < m_oSelectedQuotaCells.Count; idx++)
				{
					QuotaCellViewSelect(m_oSelectedQuotaCells[idx].Name);
				}
				return;
			}

			await SaveCurrentQuotaCellSelectionAsync();
			UpdateSelectedQuotaCells();
			RefreshQuotaCellSettings();
		}

		/// <summary>
		/// Keyboard shortcuts for the list. Ctrl+X/C/V and Delete call the matching button handlers
		/// only when those buttons are enabled. The arrow keys are handled here in full.
		/// </summary>
		void lvQuotaCells_KeyDown(System.Object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.X)
			{
				// Cut

				if (cmdCut.Enabled)
				{
					cmdCut_Click(cmdCut, new EventArgs());
				}
			}
			else if (e.Control && e.KeyCode == Keys.C)
			{
				// Copy

				if (cmdCopy.Enabled)
				{
					cmdCopy_Click(cmdCopy, new EventArgs());
				}
			}
			else if (e.Control && e.KeyCode == Keys.V)
			{
				// Paste

				if (cmdPaste.Enabled)
				{
					cmdPaste_Click(cmdPaste, new EventArgs());
				}
			}
			else if (e.KeyData == Keys.Delete)
			{
				// Delete

				if (cmdDelete.Enabled)
				{
					cmdDelete_Click(cmdDelete, new EventArgs());
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				// Down Arrow.  The Down arrow key doesn't seem to work with multi-select list views in Windows.  (In particular,
				// shift + down arrow should extend what is currently selected to the next item down. Instead, it clears what is
				// currently selected.)

				if (lvQuotaCells.SelectedIndices.Count > 0)
				{
					// Get the highest selected index.  (Technically, the indices are always sorted.)

					ListViewItem viewItem;
					// The highest selected index is the starting point. Example: rows 1 to 3
					// selected, Shift+Down adds row 4; a plain Down leaves only row 4 selected.
					int idx = lvQuotaCells.SelectedIndices[lvQuotaCells.SelectedIndices.Count - 1];
					if (idx < lvQuotaCells.Items.Count - 1)
					{
						if (!e.Shift)
						{
							QuotaCellViewUnselectAll();
						}

						viewItem = lvQuotaCells.Items[idx + 1];
						viewItem.Selected = true;
						viewItem.Focused = true;
						lvQuotaCells.EnsureVisible(viewItem.Index);

						// The changed selection goes through the click handler so the previous
						// cell is verified and saved and the panel is refreshed.
						lvQuotaCells_Click(lvQuotaCells, new EventArgs());
					}
				}

				// Marked handled even at the bottom row, so the list's own arrow handling never
				// runs.
				e.Handled = true;
			}

			else if (e.KeyCode == Keys.Up)
			{
				// Up Arrow.  The Up arrow key doesn't seem to work with multi-select list views in Windows.  (In particular, shift + up arrow
				// should extend what is currently selected to the next item up. Instead, it clears what is currently selected.)

				if (lvQuotaCells.SelectedIndices.Count > 0)
				{
					// Get the lowest selected index.  (Technically, the indices are always sorted.)

					ListViewItem viewItem;
					// Mirror of the Down case, counting from the lowest selected index; nothing
					// changes when row 0 is already selected.
					int idx = lvQuotaCells.SelectedIndices[0];
					if (idx > 0)
					{
						if (!e.Shift)
						{
							QuotaCellViewUnselectAll();
						}

						viewItem = lvQuotaCells.Items[idx - 1];
						viewItem.Selected = true;
						viewItem.Focused = true;
						lvQuotaCells.EnsureVisible(viewItem.Index);

						lvQuotaCells_Click(lvQuotaCells, new EventArgs());
					}
				}

				e.Handled = true;
			}
		}

		/// <summary>
		/// Leave and MouseUp call CheckUpdateSelectedQuotaCells to catch selection changes that did
		/// not come through a click or an arrow key.
		/// </summary>
		private void lvQuotaCells_LostFocus(object sender, EventArgs e)
		{
			CheckUpdateSelectedQuotaCells();
		}

		void lvQuotaCells_MouseMove(Object eventSender, MouseEventArgs eventArgs)
		{
			CheckUpdateSelectedQuotaCells();
		}

		void lvQuotaCells_MouseUp(System.Object sender, MouseEventArgs e)
		{
			CheckUpdateSelectedQuotaCells();
		}

		/// <summary>
		/// Each radio raises CheckedChanged when it is checked and when it is unchecked; the early
		/// return means only the newly checked one acts.
		/// </summary>
		void optAlwaysQualify_CheckedChanged(Object sender, EventArgs e)
		{
			// Set the logic for the quota cell to always qualify

			int lIndex             = 0;

			if (!optAlwaysQualify.Checked)
			{
				return;
			}

			txtLogic.Enabled = false;
			cmdVerify.Enabled = false;
			cmdEditText.Enabled = false;

			// The logic controls are disabled even while refreshing, but the cell and its
			// "Qualification Logic" column change only on a user edit of a single selected cell.
			if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
			{
				m_oSelectedQuotaCells[0].AlwaysQualify = optAlwaysQualify.Checked;
				lIndex       = Question.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
				lvQuotaCells.Items[lIndex].SubItems[3].Text = "Always qualify";
			}
		}

		/// <summary>
		/// Both count-method radios share this handler; the Advanced tab's options are enabled only
		/// while In-process is checked.
		/// </summary>
		void optPredictQuota_CheckedChanged(Object sender, EventArgs e)
		{
			EnableTimeLimit(this.optInProcess.Checked);
			EnableCompletionRate(this.optInProcess.Checked);
		}

		/// <summary>
		/// Counterpart of optAlwaysQualify_CheckedChanged: it enables logic editing and shows the
		/// cell's stored logic again in the list.
		/// </summary>
		void optQualifyIfTrue_CheckedChanged(Object sender, EventArgs e)
		{
			// Clear the 'always qualify' checkbox

			int lIndex             = 0;
			QuotaCell clsQuotaCell = null;

			if (!optQualifyIfTrue.Checked)
			{
				return;
			}

			txtLogic.Enabled = true;
			cmdVerify.Enabled = true;
			cmdEditText.Enabled = true;

			if (!m_bRefreshingQuotaCellSettings && m_oSelectedQuotaCells.Count == 1)
			{
				clsQuotaCell = m_oSelectedQuotaCells[0];
				// Only reached when the radio is checked, so this always stores false.
				clsQuotaCell.AlwaysQualify = !optQualifyIfTrue.Checked;
				lIndex       = Question.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
				lvQuotaCells.Items[lIndex].SubItems[3].Text = clsQuotaCell.Logic;
			}
		}

		/// <summary>
		/// Updates the help topic for the tab now shown. When the user leaves the Cells tab with an
		/// invalid cell name, the Cells tab is selected again.
		/// </summary>
		async void tabQuotaControl_Click(System.Object sender, EventArgs e)
		{
			// Handle tab selection

			if (!m_bManualQuotaControlTab)
			{
				if (!(await VerifyCurrentQuotaCellNameAsync(true)))
				{
					// The flag is raised so that, if selecting the tab calls this handler again,
					// it does not verify and show the message a second time.
					m_bManualQuotaControlTab = true;
					tabQuotaControl.SelectedTab = tabQuotaControl.TabPages[0];
					m_bManualQuotaControlTab = false;
					return;
				}
			}

			// An index outside the three known tabs leaves HelpContextId unchanged.
			switch (tabQuotaControl.SelectedIndex)
			{
				case m_lCellsTab:
					this.HelpContextId = m_strCellsTabHelpId;
					break;

				case m_lAdvancedTab:
					this.HelpContextId = m_strAdvancedTabHelpId;
					break;

				case m_lSkipLogicTab:
					this.HelpContextId = "HID_WEB_SKIPS";
					break;
			}
		}

		/// <summary>
		/// Writes the comment straight to the selected cell and its "Comment" column, under the
		/// same refresh and single-selection guards as the other editors.
		/// </summary>
		void txtComment_Change(System.Object sender, EventArgs e)
		{
			// Change the comment for the selected quota cell

			int lIndex             = 0;
			QuotaCell clsQuotaCell = null;

			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			if (m_oSelectedQuotaCells.Count != 1)
			{
				return;
			}

			clsQuotaCell         = m_oSelectedQuotaCells[0];
			clsQuotaCell.Comment = txtComment.Text;

			lIndex = Question.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
			lvQuotaCells.Items[lIndex].SubItems[4].Text = clsQuotaCell.Comment;
		}

		/// <summary>
		/// Writes the logic straight to the selected cell, converted from the editor's single-line
		/// form; the list column shows the converted text.
		/// </summary>
		private void txtLogic_Change(System.Object sender, EventArgs e)
		{
			// Change the logic for the selected quota cell

			int lIndex             = 0;
			QuotaCell clsQuotaCell = null;

			if (m_bRefreshingQuotaCellSettings)
			{
				return;
			}

			if (m_oSelectedQuotaCells.Count != 1)
			{
				return;
			}

			clsQuotaCell = m_oSelectedQuotaCells[0];
			clsQuotaCell.Logic = ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtLogic.Text);

			lIndex = Question.QuotaCells.NameToIdx(m_oSelectedQuotaCells[0].Name);
			lvQuotaCells.Items[lIndex].SubItems[3].Text = clsQuotaCell.Logic;
		}

		/// <summary>
		/// F1 opens the help topic chosen for the current tab; marking the event handled keeps it
		/// from being passed on to parent controls.
		/// </summary>
		private void QuotaControlForm_HelpRequested(Object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}
        /// <summary>
        /// Compares the list's selected names with m_oSelectedQuotaCells and rebuilds the selection
        /// and panel if they differ. Unlike a click, it does not save the editor's values first.
        /// </summary>
        private void CheckUpdateSelectedQuotaCells()
		{
			bool bNameFound = false;

			StringDictionary dictSelectedCellNames = GetSelectedQuotaCellNames();
			// A different count is enough to resync; otherwise every selected name must appear
			// among the stored cells.
			if (dictSelectedCellNames.Count != m_oSelectedQuotaCells.Count)
			{
				UpdateSelectedQuotaCells();
				RefreshQuotaCellSettings();
				return;
			}

			foreach (string oSelectedCell in dictSelectedCellNames.Values)
			{
				bNameFound = false;
				for (int idx = 0; idx < m_oSelectedQuotaCells.Count; idx++)
				{
					if (oSelectedCell.Equals(m_oSelectedQuotaCells[idx].Name))
					{
						bNameFound = true;
						break;
					}
				}

				if (!bNameFound)
				{
					UpdateSelectedQuotaCells();
					RefreshQuotaCellSettings();
					return;
				}
			}
		}

		/// <summary>
		/// Puts the selected cells on the clipboard as one XML document with an element per cell
		/// and returns whether SetClipboardData succeeded.
		/// </summary>
		bool CopySelectedQuotaCells()
		{
			// Copy the selected quota cells to the clipboard

			Cursor oPointer = this.Cursor;
			Cursor.Current = Cursors.WaitCursor;

			SawtoothClipboardData clipboardData = new SawtoothClipboardData(true);

			for (int idx = 0; idx < m_oSelectedQuotaCells.Count; idx++)
			{
				// Elements are added in the order of m_oSelectedQuotaCells, which is the list's
				// selection order; a paste inserts them in that order.
				clipboardData.Xml.Add(m_oSelectedQuotaCells[idx].GetElement());
			}

			bool success = clipboardData.SetClipboardData(null);

			Cursor.Current = oPointer;
			return success;
		}

		/// <summary>
		/// Removes the selected cells from the array and the list, clears range ends that named
		/// them and broadcasts DELETE_QUOTA_CELLS. It returns false only when the user declines the
		/// random-range warning.
		/// </summary>
		async System.Threading.Tasks.Task<bool> DeleteSelectedQuotaCellsAsync()
		{
			string question;
			string strName;
			Cursor oPointer;
			List<string> deletedQuotaCellNames;
			bool isInUse;

			// Get a list of the names of the selected quota cells

			oPointer = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// The names are gathered first because the selection is cleared before the event
			// message, which needs the list.
			deletedQuotaCellNames = new List<string>();

			for (int idx = 0; idx <= m_oSelectedQuotaCells.Count - 1; idx++)
			{
				deletedQuotaCellNames.Add(m_oSelectedQuotaCells[idx].Name);
			}

			// Check if the selected quota cells are in use in the random range

			question = "";

			// The warning applies only under Randomize Subset and only when a deleted cell is the
			// begin or end of the range.
			if (Question.RandomizeCells == RandomizationType.Range)
			{
				isInUse = false;
				for (int idx = 0; idx < deletedQuotaCellNames.Count; idx++)
				{
					if (deletedQuotaCellNames[idx] == Question.BeginRandomCell || deletedQuotaCellNames[idx] == Question.EndRandomCell)
					{
						isInUse = true;
						break;
					}
				}

				if (isInUse)
				{
					question = "A selected cell is used by quota cell randomization.  If the cell is deleted, then you must respecify quota cell randomization.\n\nWould you like to continue and delete the selected cell(s)?";
				}
			}

			if (question != "")
			{
				this.Cursor = Cursors.Default;

				// The wait cursor is dropped while the question is shown and put back for the
				// delete itself.
				if (UserInteractionResult.No == _dialogService.Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question))
				{
					Cursor = oPointer;
					return false;
				}

				this.Cursor = Cursors.WaitCursor;
			}

			// Delete the quota cells

			for (int idx = 0; idx < m_oSelectedQuotaCells.Count; idx++)
			{
				strName = m_oSelectedQuotaCells[idx].Name;

				// Delete the cell from the array and the list view

				Question.QuotaCells.RemoveByName(strName);
				QuotaCellViewRemove(strName);

				// Clearing a deleted range end makes VerifyAsync ask for a new one under Randomize
				// Subset.
				if (Question.BeginRandomCell == strName)
				{
					Question.BeginRandomCell = "";
				}

				if (Question.EndRandomCell == strName)
				{
					Question.EndRandomCell = "";
				}
			}

			m_oSelectedQuotaCells.RemoveAll();
			// Other listeners hear about the deletion only after the cells are gone from this
			// question.
			await this._eventManager.InitiateActionMessageAsync(EEventMessage.Enum.DELETE_QUOTA_CELLS, deletedQuotaCellNames);

			// Refresh the settings for the quota cell, if it still exists.

			RefreshQuotaCellSettings();

			// With the selection now empty, the refresh above clears and disables the settings
			// panel.
			this.Cursor = oPointer;
            return true;
		}

		/// <summary>
		/// The secondary controls are enabled only when the group is on and its check box is
		/// checked, e.g. In-process on but box unchecked leaves the rate box disabled.
		/// </summary>
		void EnableCompletionRate(bool bEnabled)
		{
			this.chkCompletionRate.Enabled = bEnabled;
			EnableCompletionRateSecondary(bEnabled && this.chkCompletionRate.Checked);
		}

		void EnableCompletionRateSecondary(bool bEnabled)
		{
			lblCompletionRatePre.Enabled = bEnabled;
			ctrlCompletionRateNumTextBox.Enabled = bEnabled;
			lblCompletionRatePost.Enabled = bEnabled;
		}

		/// <summary>
		/// Clears every editor whether enabling or disabling; RefreshQuotaCellSettings fills them
		/// again afterwards under its flag, so the clearing never reaches a cell.
		/// </summary>
		void EnableQuotaCellSettings(bool bEnabled)
		{
			fraCellSettings.Enabled = bEnabled;

			lblCellName.Enabled = bEnabled;
			ctrlNameMaskEdit.Text = "";
			ctrlNameMaskEdit.Enabled = bEnabled;
			lblCellValue.Enabled = bEnabled;
			ctrlValueNumTextBox.Text = "";
			ctrlValueNumTextBox.Enabled = bEnabled;
			lblCellLimit.Enabled = bEnabled;
			ctrlLimitNumTextBox.Text = "";
			ctrlLimitNumTextBox.Enabled = bEnabled;
			lblCellLimitExceed.Enabled = bEnabled;
			optAlwaysQualify.Enabled = bEnabled;
			// Unchecking both radios means the following refresh checks one afresh, so its
			// CheckedChanged handler sets the logic controls for that cell.
			optAlwaysQualify.Checked = false;
			optQualifyIfTrue.Enabled = bEnabled;
			optQualifyIfTrue.Checked = false;
			txtLogic.Text = "";
			txtLogic.Enabled = bEnabled;
			cmdVerify.Enabled = bEnabled;
			cmdEditText.Enabled = bEnabled;
			lblComment.Enabled = bEnabled;
			txtComment.Text = "";
			txtComment.Enabled = bEnabled;
		}

		/// <summary>
		/// Same pattern as EnableCompletionRate for the time-limit check box and its text box.
		/// </summary>
		void EnableTimeLimit(bool bEnabled)
		{
			chkTimeLimit.Enabled = bEnabled;
			EnableTimeLimitSecondary(bEnabled && this.chkTimeLimit.Checked);
		}

		void EnableTimeLimitSecondary(bool bEnabled)
		{
			lblTimeLimitPre.Enabled = bEnabled;
			ctrlTimeLimitNumTextBox.Enabled = bEnabled;
			lblTimeLimitPost.Enabled = bEnabled;
		}

		/// <summary>
		/// Writes all cells, not only the selected ones, to a CSV file the user picks, with one row
		/// per cell under m_strCsvHeader. Any exception is shown as a message.
		/// </summary>
		void ExportQuotas()
		{
			// Export the quota cells

			SaveFileDialog dlg;

			try
			{
				dlg = new SaveFileDialog();
				dlg.FileName = Question.Name + "_Quota_Cells.csv";
				dlg.InitialDirectory = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, false, "", "", "");
				dlg.Title = "Export Quota Cells";
				dlg.Filter = "Comma-separated values (*.csv)|*.csv";
				dlg.OverwritePrompt = true;

				// A cancelled save dialog ends the export without touching the file or the current
				// directory.
				if (_dialogService.Show(dlg, true) != true)
				{
					return;
				}

				// Update the current directory


				CurDirHelpersRemoveMe.SaveCurDirFromPath(System.IO.Path.GetDirectoryName(dlg.FileName));

				this.Cursor = Cursors.WaitCursor;

				// Write the header

				using (var textwriter = new StreamWriter(dlg.FileName))
				{
					textwriter.WriteLine(m_strCsvHeader);
					for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
					{
						QuotaCell clsQuotaCell;
						clsQuotaCell = Question.QuotaCells[idx];

						// Negative values mean "empty" and are written as blank fields. Example:
						// value 3, name Male, no limit, not always-qualify gives "3,Male,,0," and
						// then the formatted logic, a comma and the formatted comment.
						if (clsQuotaCell.Value >= 0)
						{
							textwriter.Write(clsQuotaCell.Value);
						}

						textwriter.Write(",");
						textwriter.Write(clsQuotaCell.Name);

						textwriter.Write(",");
						if (clsQuotaCell.Limit >= 0)
						{
							textwriter.Write(clsQuotaCell.Limit);
						}

						textwriter.Write(",");
						textwriter.Write(clsQuotaCell.AlwaysQualify ? "1" : "0");

						textwriter.Write(",");
						// Only export logic if "Always qualify" is not checked
						if (!clsQuotaCell.AlwaysQualify)
						{
							textwriter.Write(FormatCsvValueHelpers.FormatCsvString(clsQuotaCell.Logic));
						}


						textwriter.Write(",");
						// Logic and comment pass through the CSV formatter, while the name is
						// written as it is.
						textwriter.WriteLine(FormatCsvValueHelpers.FormatCsvString(clsQuotaCell.Comment));
					}
				}

				this.Cursor = Cursors.Default;

				if (_dialogService.Present("The quota cells were exported successfully in the following location:\n\n"
					+ dlg.FileName + "\n\nWould you like to open the file now?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.Yes)
				{
					// Open the file
					string shellCommandResult = SystemHelpers.ShellExecute("Open", dlg.FileName, ProcessWindowStyle.Normal, "", "");
					// A non-empty result from ShellExecute is treated as an error message and
					// shown.
					if (shellCommandResult.Length > 0)
					{
						_dialogService.Present(string.Format(GlobalStrings.STR_SHELL_EXEC_FAILED, dlg.FileName, shellCommandResult), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					}
				}
			}
			catch (Exception e)
			{
				// The cursor is reset here as well, since an exception can come while the wait
				// cursor is set.
				this.Cursor = Cursors.Default;
				_dialogService.Present("The following error occurred while exporting the quota cells: \n\n" + e.Message,
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}

		/// <summary>
		/// Reads cells from a CSV file, validates every row and adds them at the end of the list
		/// only if the whole file passes. The first invalid row throws, and the message names the
		/// row.
		/// </summary>
		void ImportQuotas()
		{
			// Import the quota cells

			OpenFileDialog dlg;
			NameManager clsNameManager;
			Dictionary<int, int> oCellValuesDictionary;
			Dictionary<string, string> oCellNamesDictionary;
			QuotaCellArray clsQuotaCells;
			string strErrorMsg;
			string strMsg;

			try
			{
				dlg                  = new OpenFileDialog();
				dlg.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
				dlg.Title            = "Import Quota Cells";
				dlg.Filter           = FileFilters.BuildFilter("Comma-separated values (*.csv)|*.csv", "All Files (*.*)|*.*");

				if (_dialogService.Show(dlg, true) != true)
				{
					return;
				}

				// Update the current directory

				CurDirHelpersRemoveMe.SaveCurDirFromPath(System.IO.Path.GetDirectoryName(dlg.FileName));

				this.Cursor = Cursors.WaitCursor;

				// Create arrays to hold the imported quota cells

				clsNameManager       = (NameManager)_eventManager.GetListener("NameManager");
				// Starts from the values already in use, so imported values must differ both from
				// existing cells and from earlier rows in the file.
				oCellValuesDictionary  = GetCurrentQuotaCellValues();
				// Lower-cased names already read from the file, so two rows that differ only in
				// case are rejected.
				oCellNamesDictionary = new Dictionary<string, string>();
				clsQuotaCells         = new QuotaCellArray();

				// Open the file

				var file = File.Open(dlg.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				// The reader looks for a byte order mark to choose the encoding, and CsvHelper
				// parses with the invariant culture.
				var streamReader = new StreamReader(file, true);
				var csvConfiguration = new CsvConfiguration(CultureInfo.InvariantCulture);
				csvConfiguration.HasHeaderRecord = true;
				using (CsvReader reader = new CsvReader(streamReader, csvConfiguration))
				{
					// Read the header

					reader.Read();
					reader.ReadHeader();

					// The header must have exactly six columns, matched by name after trimming and
					// upper-casing, e.g. "value,cell name,..." is accepted.
					var strHeader = m_strCsvHeader.Split(',');
					string[] record = reader.HeaderRecord;

					if (strHeader.Length != record.Length)
					{
						throw new Exception(string.Format("The header row in the import file must have {0} columns.", strHeader.Length));
					}

					for (int index = 0; index < strHeader.Length; index++)
					{
						if (record[index].Trim().ToUpper() != strHeader[index].Trim().ToUpper())
						{
							throw new Exception(string.Format("Column {0} of the header row in the import file must be labeled \"{1}\".", index + 1, strHeader[index]));
						}
					}

					// Read the rest of the file
					while (reader.Read())
					{
						// RawRow is the parser's physical row number, used only in the error
						// messages.
						long rowIndex = reader.Parser.RawRow;
						QuotaCell clsQuotaCell;
						int lVal;
						string strVal;
						record = reader.Parser.Record;

						// Each data row must also have exactly six fields.
						if (record.Length != strHeader.Length)
						{
							throw new Exception(string.Format("Row {0} in the import file must have {1} columns.", rowIndex, strHeader.Length));
						}

						clsQuotaCell = new QuotaCell();

						// Value
						if (!int.TryParse(record[0], out lVal))
						{
							throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be a number between {1} and {2}.", rowIndex, 1, 999999999));
						}

						// Values run from 1 to 999999999, the same range VerifyAsync and
						// GetNextQuotaCellValue use.
						if (lVal < 1 || lVal > 999999999)
						{
							throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be a number between {1} and {2}.", rowIndex, 1, 999999999));
						}

						// Values are checked against existing cells and earlier rows; the
						// dictionary gains this row's value only after the whole row passes.
						if (oCellValuesDictionary.ContainsKey(lVal))
						{
							throw new Exception(string.Format("The \"Value\" value on row {0} in the import file is not valid.  It must be unique among existing quota cell values and among quota cell values in the import file.", rowIndex, 1, 999999999));
						}

						clsQuotaCell.Value = lVal;

						// Name
						strVal = record[1];
						strMsg = "";
						// The name must pass the name manager's rules here; it is registered only
						// after the whole file has been read.
						if (!clsNameManager.Verify(strVal, NameType.QuotaCell, out strMsg))
						{
							throw new Exception(string.Format("The \"Cell Name\" value on row {0} in the import file is not valid.  ", rowIndex) + strMsg);
						}

						if (oCellNamesDictionary.ContainsKey(strVal.ToLower()))
						{
							throw new Exception(string.Format("The \"Cell Name\" value on row {0} in the import file is not valid.  Names must be unique.", rowIndex) + strMsg);
						}

						clsQuotaCell.Name = record[1];

						// Cell limit
						lVal = 0;
						if (!int.TryParse(record[2], out lVal))
						{
							throw new Exception(string.Format("The \"Cell Limit\" value on row {0} in the import file is not valid.  It must be a number between 0 and {1}.", rowIndex, "999999999"));
						}

						// The limit must parse as an integer, be zero or more and have at most
						// nine digits, so 999999999 is the largest.
						if (lVal < 0 || lVal.ToString().Length > 9)
						{
							throw new Exception(string.Format("The \"Cell Limit\" value on row {0} in the import file is not valid.  It must be a number between 0 and {1}.", rowIndex, "999999999"));
						}

						clsQuotaCell.Limit = lVal;

						// Always qualify
						if (record[3] == "0")
						{
							clsQuotaCell.AlwaysQualify = false;
						}
						else if (record[3] == "1")
						{
							clsQuotaCell.AlwaysQualify = true;
						}
						else
						{
							throw new Exception(string.Format("The \"Always Qualify\" value on row {0} in the import file is not valid.  It must be 0 or 1.", rowIndex));
						}

						// Only "0" or "1" is accepted for Always Qualify, and a "1" row must have
						// an empty Logic field.
						if (clsQuotaCell.AlwaysQualify)
						{
							if (record[4] != "")
							{
								throw new Exception(string.Format("The \"Logic\" value on row {0} in the import file is not valid.  It must be empty if the \"Always Qualify\" value is 1.", rowIndex));
							}
						}
						else
						{
							clsQuotaCell.Logic = record[4];
						}

						// Comment
						clsQuotaCell.Comment = record[5];
						// Comments have to be single-line because the comment editor is a one-line
						// text box.
						if (clsQuotaCell.Comment.IndexOfAny(new char[] { '\r', '\n' }) >= 0)
						{
							throw new Exception(string.Format("The \"Comment\" value on row {0} in the import file must be on one line.", rowIndex));
						}

						// Add the quota cell

						clsQuotaCells.Add(clsQuotaCell);

						// Each passing row is recorded so later rows are checked against it for
						// duplicates.
						oCellNamesDictionary.Add(clsQuotaCell.Name.ToLower(), clsQuotaCell.Name.ToLower());
						oCellValuesDictionary.Add(clsQuotaCell.Value, clsQuotaCell.Value);
					}
				}

				// Add the quota cells

				strErrorMsg = "";
				// Names are registered only after every row has passed, so a bad row leaves the
				// name manager unchanged.
				for (int idx = 0; idx < clsQuotaCells.Count; idx++)
				{
					if (!clsNameManager.AddNameIfVerified(clsQuotaCells[idx].Name, NameType.QuotaCell, out strErrorMsg))
					{
						throw new Exception("Error adding the quota cell name '" + clsQuotaCells[idx].Name +
													   "'.\n\n" + strErrorMsg + "\n\nPlease contact Northwind Labs.\n\n");
					}
				}

				// Imported cells always go at the end of the list, whatever is selected, and
				// become the selection.
				InsertQuotaCells(clsQuotaCells, true);
				RefreshQuotaCellSettings();

				this.Cursor = Cursors.Default;

				string strResult = string.Format("The quota cells were imported successfully.  {0} quota cells were imported.", clsQuotaCells.Count);

				_dialogService.Present(strResult,
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
			}
			catch (Exception exp)
			{
				this.Cursor = Cursors.Default;
				_dialogService.Present("The following error occurred while importing the quota cells:\n\n" + exp.Message,
					"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}

		/// <summary>
		/// Collects the cell values in use as a set, leaving out empty (-1) and zero values, for
		/// ImportQuotas' uniqueness check.
		/// </summary>
		Dictionary<int, int> GetCurrentQuotaCellValues()
		{
			Dictionary<int, int> dict = new Dictionary<int, int>();
			for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
			{
				int v = Question.QuotaCells[idx].Value;
				if (v >= 1 && !dict.ContainsKey(v))
				{
					dict.Add(v, v);
				}
			}

			return dict;
		}

		/// <summary>
		/// Counts up from lCurValue to the first value no cell uses, wrapping from 999999999 back
		/// to 1. Example: with values 1, 2 and 5 and a start of 1, 2 is taken and 3 is returned.
		/// </summary>
		int GetNextQuotaCellValue(int lCurValue)
		{
			// Get the next cell value that is not in use

			bool bValueInUse;
			int lNextVal  = lCurValue;
			do
			{
				bValueInUse = false;
				lNextVal++;
				// Example: a start of 999999999 wraps to 1 and searches upward from there.
				if (lNextVal > 999999999)
				{
					lNextVal = 1;
				}

				for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
				{
					if (lNextVal == Question.QuotaCells[idx].Value)
					{
						// Coming round to the starting value ends the search and returns that
						// value.
						if (lNextVal == lCurValue)
						{
							break;
						}

						bValueInUse = true;
						break;
					}
				}
			}
			while (bValueInUse);

			return lNextVal;
		}

		/// <summary>
		/// The name box trimmed, so leading or trailing spaces never count as a rename.
		/// </summary>
		string GetQuotaCellName()
		{
			return ctrlNameMaskEdit.Text.Trim();
		}

		/// <summary>
		/// Scans the rows in order, so the indices come back ascending; the move handlers and
		/// InsertQuotaCells depend on this.
		/// </summary>
		List<Int32> GetSelectedQuotaCellIndices()
		{
			List<Int32> oSelectedIndices = new List<Int32>();

			for (int idx = 0; idx < lvQuotaCells.Items.Count; idx++)
			{
				if (lvQuotaCells.Items[idx].Selected)
				{
					oSelectedIndices.Add(idx);
				}
			}

			return oSelectedIndices;
		}

		/// <summary>
		/// Selected cell names taken from the "Cell Name" column, used as a name set by
		/// CheckUpdateSelectedQuotaCells.
		/// </summary>
		StringDictionary GetSelectedQuotaCellNames()
		{
			StringDictionary oSelectedCellNames = new StringDictionary();

			// Get the names of the currently selected quota cells

			for (int idx = 0; idx < lvQuotaCells.SelectedIndices.Count; idx++)
			{
				int lIndex = lvQuotaCells.SelectedIndices[idx];
				oSelectedCellNames.Add(lvQuotaCells.Items[lIndex].SubItems[1].Text, lvQuotaCells.Items[lIndex].SubItems[1].Text);
			}

			return oSelectedCellNames;
		}

		/// <summary>
		/// Loads all cells into the list at the same indices they have in Question.QuotaCells and
		/// selects the first cell, if there is one.
		/// </summary>
		void InitializeQuotaCells()
		{
			// Add quota cells to list view

			Cursor oPointer = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			lvQuotaCells.Items.Clear();

			for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
			{
				InsertInQuotaCellView(idx, Question.QuotaCells[idx]);
			}

			// With no cells nothing is selected, and the refresh below leaves the settings panel
			// disabled.
			if (lvQuotaCells.Items.Count > 0)
			{
				// Select the first quota cell

				lvQuotaCells.Items[0].Selected = true;
				m_oSelectedQuotaCells.Add(Question.QuotaCells[0]);
			}

			// Display the current settings

			RefreshQuotaCellSettings();

			this.Cursor = oPointer;
		}

		/// <summary>
		/// Inserts the given cells as one block and makes them the selection. Example: with rows 1
		/// and 4 selected, two pasted cells go to 5 and 6; with bAtEndOfList they go after the last
		/// row.
		/// </summary>
		void InsertQuotaCells(QuotaCellArray oQuotaCells, bool bAtEndOfList)
		{
			// Insert the quota cells

			List<int> oSelectedQuotaCellIndices;
			int lStartingIndex;

			// The starting index is one more than the index of the last selected quota cell, or the last quota cell index,
			// if there are no selected quota cells or the setting of bAtEndOfList is true.

			oSelectedQuotaCellIndices = GetSelectedQuotaCellIndices();

			// Default position is the end of the list, used when nothing is selected.
			lStartingIndex = Question.QuotaCells.Count;

			if (!bAtEndOfList && oSelectedQuotaCellIndices.Count > 0)
			{
				// Get the highest index

				lStartingIndex = oSelectedQuotaCellIndices[oSelectedQuotaCellIndices.Count - 1] + 1;
			}


			// Unselect the current quota cells

			QuotaCellViewUnselectAll();
			m_oSelectedQuotaCells.RemoveAll();

			// Insert the new cells and select them

			for (int idx = 0; idx < oQuotaCells.Count; idx++)
			{
				QuotaCell clsQuotaCell = oQuotaCells[idx];
				// Each cell goes into the array and the list at the same index, and the index
				// moves on one place so the block keeps its order.
				Question.QuotaCells.Insert(lStartingIndex, clsQuotaCell);
				InsertInQuotaCellView(lStartingIndex, clsQuotaCell);
				m_oSelectedQuotaCells.Add(clsQuotaCell);
				lvQuotaCells.Items[lStartingIndex].Selected = true;

				lStartingIndex++;
			}
		}

		/// <summary>
		/// Builds a list row for a cell with sub-items in column order; a negative value or limit
		/// shows blank, and an always-qualify cell shows that text in place of its logic.
		/// </summary>
		void InsertInQuotaCellView(int lIndex, QuotaCell oQuotaCell)
		{
			string strValue;
			if (oQuotaCell.Value > -1)
			{
				strValue = oQuotaCell.Value.ToString();
			}
			else
			{
				strValue = "";
			}

			ListViewItem viewQuotaCell = lvQuotaCells.Items.Insert(lIndex, strValue);
			viewQuotaCell.SubItems.Add(oQuotaCell.Name);
			if (oQuotaCell.Limit > -1)
			{
				viewQuotaCell.SubItems.Add(oQuotaCell.Limit.ToString());
			}
			else
			{
				viewQuotaCell.SubItems.Add("");
			}

			if (oQuotaCell.AlwaysQualify)
			{
				viewQuotaCell.SubItems.Add("Always qualify");
			}
			else
			{
				viewQuotaCell.SubItems.Add(oQuotaCell.Logic);
			}

			viewQuotaCell.SubItems.Add(oQuotaCell.Comment);
		}

		/// <summary>
		/// Removes the first row whose "Cell Name" column equals the name; the search is
		/// case-sensitive.
		/// </summary>
		void QuotaCellViewRemove(string strName)
		{
			// Remove the quota cell

			for (int idx = 0; idx < lvQuotaCells.Items.Count; idx++)
			{
				if (lvQuotaCells.Items[idx].SubItems[1].Text == strName)
				{
					lvQuotaCells.Items.RemoveAt(idx);
					return;
				}
			}
		}

		/// <summary>
		/// Selects the first row with that name, adding to any current selection.
		/// </summary>
		void QuotaCellViewSelect(string strName)
		{
			// Select the quota cell

			for (int idx = 0; idx < lvQuotaCells.Items.Count; idx++)
			{
				if (lvQuotaCells.Items[idx].SubItems[1].Text == strName)
				{
					lvQuotaCells.Items[idx].Selected = true;
					return;
				}
			}
		}

		void QuotaCellViewUnselectAll()
		{
			// Unselect all quota cells

			lvQuotaCells.SelectedItems.Clear();
		}

		/// <summary>
		/// Loads the single selected cell into the settings panel, or clears and disables the panel
		/// for zero or several selected cells. The flag keeps the change handlers from writing
		/// these values back.
		/// </summary>
		void RefreshQuotaCellSettings()
		{
			// Display the settings for the selected quota cell(s)

			QuotaCell clsQuotaCell = null;

			m_bRefreshingQuotaCellSettings = true;

			if (m_oSelectedQuotaCells.Count == 1)
			{
				// Display the quota cell settings

				EnableQuotaCellSettings(true);

				clsQuotaCell = m_oSelectedQuotaCells[0];
				ctrlNameMaskEdit.Text = clsQuotaCell.Name;
				// A stored -1 shows as an empty box, matching how the change handlers store an
				// empty box.
				if (clsQuotaCell.Value < 0)
				{
					ctrlValueNumTextBox.Text = "";
				}
				else
				{
					ctrlValueNumTextBox.Text = clsQuotaCell.Value.ToString();
				}

				if (clsQuotaCell.Limit < 0)
				{
					ctrlLimitNumTextBox.Text = "";
				}
				else
				{
					ctrlLimitNumTextBox.Text = clsQuotaCell.Limit.ToString();
				}

				txtComment.Text = clsQuotaCell.Comment;
				txtLogic.Text = ZaldeVia.Modules.StringHelpers.MultiToSingleLine(clsQuotaCell.Logic);

				// Checking a radio raises its handler, which enables or disables the logic
				// controls but does not change the cell while the flag is set.
				if (clsQuotaCell.AlwaysQualify)
				{
					optAlwaysQualify.Checked = true;
				}
				else
				{
					// Qualify if the following logic evaluates to true

					optQualifyIfTrue.Checked = true;
				}
			}
			else
			{
				EnableQuotaCellSettings(false);
			}

			m_bRefreshingQuotaCellSettings = false;
		}

		/// <summary>
		/// Callback given to the skip-logic control: it verifies and saves the whole form and
		/// reports whether that succeeded.
		/// </summary>
		async System.Threading.Tasks.Task<bool> QueryVerify()
		{
			if (!await VerifyAsync())
			{
				return false;
			}
			await SaveAsync();
			return true;
		}

		/// <summary>
		/// Writes the form-level settings to Question after saving the current cell. Randomization
		/// and the range ends are not written here, because their combos' handlers set them as they
		/// change.
		/// </summary>
		async System.Threading.Tasks.Task SaveAsync()
		{
			await this.SaveCurrentQuotaCellSelectionAsync();

			Question.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;

			// The time limit and completion rate are stored only with In-process chosen and their
			// boxes checked; otherwise the old numbers stay on the question.
			if (optCompletes.Checked)
			{
				Question.QuotaCellCountMethod = QuotaCellCountMethod.Completes;
			}
			else if (optInProcess.Checked)
			{
				Question.QuotaCellCountMethod = QuotaCellCountMethod.InProcess;
				Question.UseTimeLimit = chkTimeLimit.Checked;

				if (Question.UseTimeLimit)
				{
					Question.TimeLimit = ctrlTimeLimitNumTextBox.TextAsLong;
				}

				Question.UseCompletionRate = chkCompletionRate.Checked;

				if (Question.UseCompletionRate == true)
				{
					Question.CompletionRate = ctrlCompletionRateNumTextBox.TextAsLong;
				}
			}
		}

		/// <summary>
		/// Copies the settings panel into the single selected cell, renaming it and its range
		/// references, and redraws its list row. With zero or several cells selected it does
		/// nothing.
		/// </summary>
		async System.Threading.Tasks.Task SaveCurrentQuotaCellSelectionAsync()
		{
			// The current quota cell is the last selected quota cell

			QuotaCell oQuotaCell;
			int lIdx;
			string strOldName;
			string strNewName;

			if (m_oSelectedQuotaCells.Count == 1)
			{
				oQuotaCell = m_oSelectedQuotaCells[0];

				strOldName = oQuotaCell.Name;
				strNewName = GetQuotaCellName();

				// The index is looked up while the cell still has its old name.
				lIdx = Question.QuotaCells.NameToIdx(oQuotaCell.Name);

				if (strOldName != strNewName)
				{
					// The rename is broadcast before the cell's name changes, so listeners still
					// find the old name.
					await this._eventManager.InitiateActionMessageAsync(EEventMessage.Enum.RENAME_QUOTA_CELL, strOldName, strNewName);
				}

				oQuotaCell.Name = strNewName;

				// Range ends are stored by name, so they are renamed along with the cell to keep
				// pointing at it.
				if (Question.BeginRandomCell == strOldName)
				{
					Question.BeginRandomCell = strNewName;
				}

				if (Question.EndRandomCell == strOldName)
				{
					Question.EndRandomCell = strNewName;
				}

				// Rebuilds the range combos so they show the new name.
				SelectRandRange();

				// Continue saving

				if (ctrlValueNumTextBox.Text.Length != 0)
				{
					// An empty box or a zero both store -1, as in ctrlValueNumTextBox_Change.
					if (ctrlValueNumTextBox.TextAsLong != 0)
					{
						oQuotaCell.Value = ctrlValueNumTextBox.TextAsLong;
					}
					else
					{
						oQuotaCell.Value = -1;
					}
				}
				else
				{
					oQuotaCell.Value = -1;
				}

				if (ctrlLimitNumTextBox.Text.Length != 0)
				{
					oQuotaCell.Limit = ctrlLimitNumTextBox.TextAsLong;
				}
				else
				{
					oQuotaCell.Limit = -1;
				}

				// The logic is stored in multi-line form; RefreshQuotaCellSettings converts it
				// back for the one-line editor.
				oQuotaCell.AlwaysQualify = optAlwaysQualify.Checked;
				oQuotaCell.Logic = StringHelpers.SingleToMultiLine(txtLogic.Text);
				oQuotaCell.Comment = txtComment.Text;

				UpdateQuotaCellInList(lIdx, oQuotaCell);
			}
		}

		/// <summary>
		/// Puts the combo on Question.DisqualifiedQuestion, or on the blank first entry when no
		/// item matches exactly. The caller's flag value is restored afterwards.
		/// </summary>
		void SelectDisqualifiedQuestion()
		{
			// Select the disqualified question

			bool bSelected        = false, bPrevManual = m_bManualQuotaControlTab;
			// The flag is raised so the SelectedIndexChanged this causes returns at once.
			m_bManualQuotaControlTab = true;

			for (int idx = 0; idx < cboDisqualifiedQuestion.Items.Count; idx++)
			{
				if (cboDisqualifiedQuestion.Items[idx].ToString().Equals(Question.DisqualifiedQuestion))
				{
					cboDisqualifiedQuestion.SelectedIndex = idx;
					bSelected = true;
					break;
				}
			}

			if (!bSelected)
			{
				cboDisqualifiedQuestion.SelectedIndex = 0;
			}
			m_bManualQuotaControlTab = bPrevManual;
		}

		/// <summary>
		/// Fills both range combos with the cell names in list order and selects the stored begin
		/// and end by name. An end that no longer exists leaves its combo with no selection.
		/// </summary>
		void SelectRandRange()
		{
			// Select the beginning and ending randomization cell

			string strCellName = "";
			cboRandRangeBegin.Items.Clear();
			cboRandRangeEnd.Items.Clear();
			for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
			{
				strCellName = Question.QuotaCells[idx].Name;
				cboRandRangeBegin.Items.Add(strCellName);
				cboRandRangeEnd.Items.Add(strCellName);
				if (Question.BeginRandomCell == strCellName)
				{
					cboRandRangeBegin.SelectedIndex = idx;
				}

				if (Question.EndRandomCell == strCellName)
				{
					cboRandRangeEnd.SelectedIndex = idx;
				}
			}
		}

		/// <summary>
		/// Redraws every column of one row from a cell; here a value shows only when positive, and
		/// a negative limit shows blank.
		/// </summary>
		void UpdateQuotaCellInList(int lIndex, QuotaCell oQuotaCell)
		{
			// Update the quota cell view

			ListViewItem viewQuotaCell = lvQuotaCells.Items[lIndex];
			if (oQuotaCell.Value > 0)
			{
				viewQuotaCell.Text = oQuotaCell.Value.ToString();
			}
			else
			{
				viewQuotaCell.Text = "";
			}

			viewQuotaCell.SubItems[1].Text = oQuotaCell.Name;

			if (oQuotaCell.Limit >= 0)
			{
				viewQuotaCell.SubItems[2].Text = oQuotaCell.Limit.ToString();
			}
			else
			{
				viewQuotaCell.SubItems[2].Text = "";
			}

			if (oQuotaCell.AlwaysQualify)
			{
				viewQuotaCell.SubItems[3].Text = "Always qualify";
			}
			else
			{
				viewQuotaCell.SubItems[3].Text = oQuotaCell.Logic;
			}

			viewQuotaCell.SubItems[4].Text = oQuotaCell.Comment;
		}

		/// <summary>
		/// Rebuilds m_oSelectedQuotaCells from the list's selection by looking each name up in the
		/// question's cells.
		/// </summary>
		void UpdateSelectedQuotaCells()
		{
			// Update the list of selected quota cells

			Int32 lIndex;

			m_oSelectedQuotaCells.RemoveAll();

			for (int idx = 0; idx < lvQuotaCells.SelectedIndices.Count; idx++)
			{
				lIndex = lvQuotaCells.SelectedIndices[idx];
				m_oSelectedQuotaCells.Add(Question.QuotaCells.GetQuotaCellByName(lvQuotaCells.Items[lIndex].SubItems[1].Text));
			}
		}

		/// <summary>
		/// Asks listeners through a RENAME_QUOTA_CELL query whether the name typed for the single
		/// selected cell is acceptable. It returns true when no single cell is selected or the name
		/// is unchanged.
		/// </summary>
		async System.Threading.Tasks.Task<bool> VerifyCurrentQuotaCellNameAsync(bool bShowMsg)
		{
			string strCurrentQuotaCellName  = "";
			string strNewQuotaCellName= "";

			bool bValid = true;

			if (m_oSelectedQuotaCells.Count == 1)
			{
				strCurrentQuotaCellName = m_oSelectedQuotaCells[0].Name;
				strNewQuotaCellName = GetQuotaCellName();

				if (strCurrentQuotaCellName != strNewQuotaCellName)
				{
					// A listener refuses the name by setting Cancel and supplies the reason in
					// Error, which is shown only when bShowMsg is true.
					var result = await this._eventManager.InitiateQueryMessageAsync(EEventMessage.Enum.RENAME_QUOTA_CELL, strCurrentQuotaCellName, strNewQuotaCellName);
					if (result.Cancel)
					{
						bValid = false;
						if (bShowMsg)
						{
							this._dialogService.Present("The quota cell name '" + strNewQuotaCellName + "' is not valid.  " + result.Error + Environment.NewLine + Environment.NewLine + "Please rename the quota cell and try again.",
								"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
							this.ctrlNameMaskEdit.Focus();
						}
					}
				}
			}

			return bValid;
		}

		/// <summary>
		/// Checks the whole form in order: the cell name, cell values of at least 1, unique values,
		/// the Advanced limits, the random range, then skip logic. The first failure shows its tab,
		/// reports the problem and returns false.
		/// </summary>
		async System.Threading.Tasks.Task<bool> VerifyAsync()
		{
			// Verify all quota cell settings

			int lValue;

			// Verify the name of the current quota cell

			if (!(await VerifyCurrentQuotaCellNameAsync(true)))
			{
				// The flag stops tabQuotaControl_Click from checking the name again as the form
				// changes tabs itself.
				m_bManualQuotaControlTab = true;
				tabQuotaControl.SelectedIndex = 0;
				m_bManualQuotaControlTab = false;
				return false;
			}

			// Verify that the quota cell values are valid

			for (int idx = 0; idx < Question.QuotaCells.Count; idx++)
			{
				lValue = Question.QuotaCells[idx].Value;
				if (lValue < 1)
				{
					m_bManualQuotaControlTab = true;
					tabQuotaControl.SelectedIndex = 0;
					m_bManualQuotaControlTab = false;

					_dialogService.Present(string.Format("The quota cell '{0}' does not have a valid cell value.\n\nCell values must be between {1} and {2}", Question.QuotaCells[idx].Name, 1, 999999999),
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
					return false;
				}
			}

			// Verify that the quota cell values are unique

			for (int idx = 0; idx < Question.QuotaCells.Count - 1; idx++)
			{
				// Every pair of cells is compared once, e.g. values 4, 7, 4 fail on the first and
				// third cells.
				lValue = Question.QuotaCells[idx].Value;
				for (int idx2 = idx + 1; idx2 < Question.QuotaCells.Count; idx2++)
				{
					if (lValue == Question.QuotaCells[idx2].Value)
					{
						m_bManualQuotaControlTab = true;
						tabQuotaControl.SelectedIndex = 0;
						m_bManualQuotaControlTab = false;

						_dialogService.Present("The quota cells '" + Question.QuotaCells[idx].Name + "' and '"
													 + Question.QuotaCells[idx2].Name + "' have the same cell values." + "\n\nCells must have unique values.",
							"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
						return false;
					}
				}
			}

			// Verify time limit

			if (optInProcess.Checked)
			{
				if (this.chkTimeLimit.Checked)
				{
					if (this.ctrlTimeLimitNumTextBox.Text.Length == 0)
					{
						lValue = -1;
					}
					else
					{
						lValue = this.ctrlTimeLimitNumTextBox.TextAsLong;
					}

					// An empty box is turned into -1 so it fails the range check like any
					// out-of-range number.
					if (lValue < 0 || lValue > m_lMaxTimeLimit)
					{
						m_bManualQuotaControlTab = true;
						tabQuotaControl.SelectedIndex = m_lAdvancedTab;
						m_bManualQuotaControlTab = false;

						_dialogService.Present(String.Format("The value for \"{0}\" must be a number between {1} and {2}.", chkTimeLimit.Text, m_lMinTimeLimit, m_lMaxTimeLimit),
							"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
						ctrlTimeLimitNumTextBox.Focus();
						return false;
					}
				}

				// Verify completion rate

				if (chkCompletionRate.Checked)
				{
					if (ctrlCompletionRateNumTextBox.Text.Length == 0)
					{
						lValue = -1;
					}
					else
					{
						lValue = ctrlCompletionRateNumTextBox.TextAsLong;
					}

					// The completion rate is a percentage from 0 to 100; it is checked only while
					// In-process is chosen.
					if (lValue < 0 || lValue > m_lMaxCompletionRate)
					{
						m_bManualQuotaControlTab = true;
						tabQuotaControl.SelectedIndex = m_lAdvancedTab;
						m_bManualQuotaControlTab = false;

						_dialogService.Present(String.Format("The value for \"{0}\" must be a number between {1} and {2}.", chkCompletionRate.Text, m_lMinCompletionRate, m_lMaxCompletionRate),
							"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
						ctrlCompletionRateNumTextBox.Focus();
						return false;
					}
				}
			}

			// Verify random cell order settings

			if (cellOrderMethodCombobox.SelectedIndex == _randomizeRangeIndex)
			{
				if (Question.BeginRandomCell.Length == 0)
				{
					m_bManualQuotaControlTab = true;
					tabQuotaControl.SelectedIndex = m_lCellsTab;
					m_bManualQuotaControlTab = false;

					_dialogService.Present("Please choose a beginning random cell.",
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
					cboRandRangeBegin.Focus();
					return false;
				}

				if (Question.EndRandomCell.Length == 0)
				{
					m_bManualQuotaControlTab = true;
					tabQuotaControl.SelectedIndex = m_lCellsTab;
					m_bManualQuotaControlTab = false;

					_dialogService.Present("Please choose an ending random cell.",
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
					cboRandRangeEnd.Focus();
					return false;
				}

				// The range must go forward in list order. Example: a begin at index 3 and an end
				// at index 3 fail, since the begin must come strictly first.
				if (Question.QuotaCells.NameToIdx(Question.BeginRandomCell) >= Question.QuotaCells.NameToIdx(Question.EndRandomCell))
				{
					m_bManualQuotaControlTab = true;
					tabQuotaControl.SelectedIndex = m_lCellsTab;
					m_bManualQuotaControlTab = false;

					_dialogService.Present("The beginning random cell must come before the ending random cell.",
						"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
					cboRandRangeBegin.Focus();
					return false;
				}
			}

			// Verify skips

			if (!this.ctrlSkipLogic.Verify())
			{
				// Skip logic is checked last; the skip-logic control handles its own messages, and
				// this only shows its tab.
				m_bManualQuotaControlTab = true;
				this.tabQuotaControl.SelectedIndex = m_lSkipLogicTab;
				m_bManualQuotaControlTab = false;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Maps the chosen item to Question.RandomizeCells right away; the index constants must
		/// follow the designer's item order.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{

			switch (cellOrderMethodCombobox.SelectedIndex)
			{
				case _sequentialIndex:
					Question.RandomizeCells = RandomizationType.None;
					break;

				case _leastFillPercentagesIndex:
					Question.RandomizeCells = RandomizationType.LeastFillPercentages;
					break;

				case _leastFillCountsIndex:
					Question.RandomizeCells = RandomizationType.LeastFillCounts;
					break;

				case _randomizeAllIndex:
					Question.RandomizeCells = RandomizationType.All;
					break;

				case _randomizeRangeIndex:
					Question.RandomizeCells = RandomizationType.Range;
					break;
			}

			// The begin and end combos can be used only under Randomize Subset.
			randomizeSubsetPanel.Enabled = cellOrderMethodCombobox.SelectedIndex == _randomizeRangeIndex;

		}
	}
}
