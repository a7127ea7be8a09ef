/*
 * Edits one free format question through three tabs: header and footer text, a list of variables
 * with the question's HTML, and skip logic. Initialize must run before the form loads, because the
 * Load handler reads Question straight away. The list box shows one entry per variable as "n.Name"
 * in the same order as the question, so a list index is also a variable index; every add, paste,
 * duplicate, delete or move updates Question first, then calls RefreshVarList and selects the
 * affected rows again. Variable changes go into Question at once, while the text editors are
 * copied back only by Save, which OK, Preview and the skip logic callback run after Verify passes.
 */
#region  Include Files

using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

using ActiproSoftware.SyntaxEditor;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;
#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public partial class FreeFormatForm : Form, IPreviewableForm
	{
        #region Constants

        /// <summary>
        /// Tab positions in tabSettings, matching the tab page order set in InitializeComponent;
        /// Verify selects tabs with the literals 1 and 2, which equal the variables and skip logic
        /// values here, so keep them in step.
        /// </summary>
        const int m_lQuestionTextTab = 0;
		const int m_lVariablesTab = 1;
		const int m_lSkipLogicTab = 2;

		/// <summary>
		/// Both the text tab and the variables tab open the same help topic; the skip logic tab's
		/// id is written inline in tabSettings_SelectedIndexChanged.
		/// </summary>
		private const string m_strQuestionTextTabHelpId = "HID_WEB_FREEFORM";
		private const string m_strVariablesTabHelpId = "HID_WEB_FREEFORM";
        #endregion

        #region Members
		/// <summary>
		/// Services supplied by Initialize; they are null until it runs, so no handler can work
		/// before then.
		/// </summary>
		private IPreviewManager _previewManager;
		private IDialogService _dialogService;
		private WritePerlSymbolTable _symbolTable;
		private ICalvaVelConfiguration _configuration;
		private DataManager _dataManager;

		private IEventManager _eventManager;

		/// <summary>
		/// Type and short name of the last variable added through Add, used to prefill the next
		/// Add; they start as RADIO and "NewVar".
		/// </summary>
		private ZaldeVia.Modules.FreeFormatVariableInputType m_enumLastAddedVariableType = ZaldeVia.Modules.FreeFormatVariableInputType.RADIO;
		private string m_strLastAddedVariableName = "NewVar";

        /// <summary>
        /// Name of the XML element that wraps copied variables; paste accepts the clipboard only if
        /// exactly one such element is present.
        /// </summary>
        private const string ClipboardXmlElementName = "freeformatvariables";
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls only; the question and services come later through Initialize.
        /// </summary>
        public FreeFormatForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Interface Methods

        /// <summary>
        /// Stores the services and the question, then hands the skip logic control the question
        /// name, the project, the question's skips and QueryVerify, so that control can verify and
        /// save this form when it needs to.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager, IList<string> questionNames, IList<ZaldeVia.Modules.EQuestionType.Enum> questionTypes, FreeFormatQuestion freeFormatQuestion)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _eventManager = eventManager;
            _dataManager = dataManager;

            Question = freeFormatQuestion;

            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);
        }
        #endregion

        /// <summary>
        /// The question being edited. Variable list changes go into it straight away; header,
        /// footer and HTML text go into it only through Save.
        /// </summary>
        public FreeFormatQuestion Question { get; private set; }

		/// <summary>
		/// Set by the Load handler and by tab changes; read by the Help button and by F1.
		/// </summary>
		public string HelpContextId { get; set; }

        #region Events

        /// <summary>
        /// Adds one variable through AddFreeFormatVariableForm, prefilled with the type and name of
        /// the last variable added. On OK it inserts the variable, rebuilds the list, selects only
        /// the new row, and remembers its short name and type for the next Add.
        /// </summary>
        private void cmdAddVariable_Click(Object sender, EventArgs e)
		{
			int lInsertIndex = -1;

			// A question holds at most 850 variables; at 850 nothing is added.
			if (Question.VariableCount >= 850) {
				_dialogService.Present("A maximum of " + 850 + " Free Format Variables are allowed.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
				return;
			}
			// Inserts after the last selected row; with rows 1 and 4 selected the new variable
			// goes to index 5.
			if (lbVariables.SelectedIndices.Count > 0)
				lInsertIndex = lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] + 1;
			// With no selection the index becomes Items.Count - 1, clamped to 0: with 3 variables
			// it is 2, so the new variable lands before the current last one; with an empty list
			// it is 0.
			if (lInsertIndex == -1)
				lInsertIndex = Math.Max(lbVariables.Items.Count - 1, 0);
			var variables = new ZaldeVia.Interfaces.IFreeFormatVariable[1];
			// The cast converts between the two enum types by their underlying numeric value.
			variables[0] = ZaldeVia.Classes.FreeFormatVariableFactory.EnumToVariable((ZaldeVia.Modules.EFreeFormatVariableType.Enum)m_enumLastAddedVariableType, _eventManager);
			// MangleName makes the remembered short name unique among the question's current
			// variable names.
			variables[0].Name = MangleName(m_strLastAddedVariableName);

			// The dialog gets the question name plus "_" as its prefix and a NameManager holding
			// the short names of all current variables.
			using (var form = new AddFreeFormatVariableForm(_dataManager.LighthouseProject) { QuestionNamePrefix = Question.Name + "_", NameManager = GetNames(), Variables = variables })
			{
				if (_dialogService.Show(form) == true)
				{
					variables = form.Variables;
					Question.InsertVariable(lInsertIndex, variables[0]);
					RefreshVarList();
					// RefreshVarList cleared the items and with them the selection, so this leaves
					// only the new row selected.
					lbVariables.SetSelected(lInsertIndex, true);
					// Keeps only the part after the question prefix, so the next Add starts from
					// the short name.
					m_strLastAddedVariableName = VariableName(variables[0].Name);
					m_enumLastAddedVariableType = variables[0].VariableType;
					// Updates the type label and enables the variable buttons for the new
					// selection.
					lstVariables_Click(lbVariables, new System.EventArgs());
				}
			}

		}

		/// <summary>
		/// Loads the question's HTML head and JavaScript settings into the advanced dialog and
		/// writes all four back only when that dialog returns true.
		/// </summary>
		private void cmdAdvanced_Click(Object sender, EventArgs e)
		{
			var oForm = new AdvancedQuestionnaireSettingsForm();
			oForm.Initialize(_dataManager.LighthouseProject, false, true, true, "", Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
			if (_dialogService.Show(oForm) == true)
			{
				Question.HtmlHead = oForm.HtmlHead;
				Question.CallJavaScript = oForm.CallJavaScript;
				Question.JavaScriptCallOrder = oForm.JavaScriptCallOrder;
				Question.JavaScript = oForm.JavaScript;
			}
		}

		/// <summary>
		/// The designer also gives this button DialogResult.Cancel. Variable edits already made to
		/// Question are not undone here.
		/// </summary>
		private void cmdCancel_Click(Object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Deletes the selected variables, without asking, only after they were written to the
		/// clipboard.
		/// </summary>
		private void cmdCut_Click(System.Object sender, System.EventArgs e)
		{
			if (AddVariablesToClipboard())
				DeleteVariables(false);
		}

		private void cmdCopy_Click(System.Object sender, System.EventArgs e)
		{
			AddVariablesToClipboard();
		}

		private void cmdPaste_Click(System.Object sender, System.EventArgs e)
		{
			AddVariablesFromClipboard();
		}

        /// <summary>
        /// Writes the selected variables to the clipboard as XML and returns whether that worked.
        /// With nothing selected it beeps and returns false, so a cut deletes nothing.
        /// </summary>
        private bool AddVariablesToClipboard()
        {
            if (lbVariables.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return false;
            }
            // Keeps the current clipboard contents so they can be put back if the new write fails.
            System.Windows.Forms.IDataObject clipData = System.Windows.Forms.Clipboard.GetDataObject();
            SawtoothClipboardData clipboard = new SawtoothClipboardData(true);

            var xmlVariables = new XElement(ClipboardXmlElementName);
            // Selected indices come in ascending order, so the copied variables keep their list
            // order.
            foreach (var index in lbVariables.SelectedIndices)
            {
                var item = Question.GetVariable((int)index);

                xmlVariables.Add(item.GetElement());
            }

            clipboard.Xml.Add(xmlVariables);

            var result = clipboard.SetClipboardData();
            // The write failed, so the earlier clipboard contents are restored and the caller gets
            // false.
            if (!result)
                ZaldeVia.Modules.ClipboardHelpers.SetDataObject(clipData);

            return result;
        }

        /// <summary>
        /// Pastes variables from clipboard XML. Each child of the single wrapper element becomes a
        /// variable renamed for this question, and they are inserted one after another from the
        /// insert point. Once the list is rebuilt, the pasted range is selected.
        /// </summary>
        private void AddVariablesFromClipboard()
        {
            try
            {
                // Pastes after the last selected row, or at the very end when nothing is selected;
                // Add uses a different default position.
                int lInsertIndex = lbVariables.SelectedIndices.Count > 0 ? lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] + 1 : lbVariables.Items.Count;

                var lPreviousInsertIndex = lInsertIndex;

                SawtoothClipboardData saw_clipboard = new SawtoothClipboardData();

                saw_clipboard.GetClipboardData();

                // No readable data on the clipboard: beep and do nothing.
                if (saw_clipboard.Xml == null)
                {
                    SystemSounds.Beep.Play();
                    return;
                }

                var xmlVariables = saw_clipboard.Xml.Elements(ClipboardXmlElementName);
                // With no wrapper element, or more than one, the paste ends silently.
                if (xmlVariables.Count() == 1)
                {
                    // Each child node is cast to XElement, so a non-element child throws, and the
                    // catch below reports it.
                    foreach (XElement item in xmlVariables.First().Nodes())
                    {
                        // Stops at the 850 limit but keeps the variables already inserted.
                        if (Question.VariableCount >= 850) 
                        {
                            _dialogService.Present(string.Format("Reached maximum of {0} free format variables allowed.", 850), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
                            break;
                        }
                    
                        // The element's local name picks the variable class; SetElement then loads
                        // its settings.
                        var variable = ZaldeVia.Classes.FreeFormatVariableFactory.ClipboardXmlNameToVariable(item.Name.LocalName,_eventManager);

                        variable.SetElement(item);
                        string freeFormatQuestionNamePrefix = string.Empty;
                        string varName = string.Empty;
                        // Drops the source prefix: "Q1_Age" pasted into question Q7 becomes
                        // "Q7_Age", or a mangled variant if "Age" is taken. GetNames reads
                        // Question afresh on each call, so variables inserted earlier in this loop
                        // count as taken.
                        SplitName(variable.Name, ref freeFormatQuestionNamePrefix, ref varName);
                        variable.Name = Question.Name + "_" + MangleName(varName);

                        Question.InsertVariable(lInsertIndex, variable);
                        lInsertIndex++;
                    }
                    RefreshVarList();
                    // Selects every row from the first insert position up to the last one used.
                    for (int i = lPreviousInsertIndex; i < lInsertIndex; i++)
                    {
                        lbVariables.SetSelected(i,true);
                    }

                }
            }
            catch (Exception ex)
            {
                // Variables inserted before the exception stay in Question.
                _dialogService.Present("The following error occurred while pasting variables:\n\n"
                                          + ex.Message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
            }
        }

		private void cmdDeleteVariable_Click(System.Object sender, EventArgs e)
		{
			DeleteVariables();
		}

		/// <summary>
		/// Deletes all selected variables. When prompt is true it asks first, with wording chosen
		/// by how many are selected, and only a Yes answer goes ahead. Afterwards the list, type
		/// label and buttons are refreshed.
		/// </summary>
		private void DeleteVariables(bool prompt = true)
		{
			if (lbVariables.SelectedItems.Count > 0) {
				if (prompt)
				{
					string strVariablesToDelete;
					switch (lbVariables.SelectedItems.Count) {
						case 1:
							int selectedVarIndex = lbVariables.SelectedIndex;
							strVariablesToDelete = "Are you sure you want to delete '" + Question.GetVariable(selectedVarIndex).Name + "'?";
							break;
						case 2:
							strVariablesToDelete = "Are you sure you want to delete BOTH of the selected free format variables?";
							break;
						default:
							strVariablesToDelete = "Are you sure you want to delete ALL " + lbVariables.SelectedItems.Count + " of the selected free format variables?";
							break;
					}
					// No and Cancel both leave the variables untouched.
					if (_dialogService.Present(strVariablesToDelete, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) != Desktop.Application.Abstractions.UserInteractionResult.Yes)
						return;
				}

				// Works from the highest index down so each deletion leaves the lower indices
				// still to be deleted valid: with rows 1 and 3 selected, deleting 1 first would
				// move the old row 3 to 2. The list box is not rebuilt until the loop ends, so its
				// SelectedIndices stay fixed.
				for (int x = lbVariables.SelectedIndices.Count - 1; x >= 0; x += -1) {
					Question.DeleteVariable(lbVariables.SelectedIndices[x]);
				}
				RefreshVarList();
				UpdateVariableInfo();
				UpdateVariableButtons();
			} else {
				_dialogService.Present("Please select one or more free format variables to delete.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
			}
		}

		/// <summary>
		/// Inserts a copy of each selected variable directly after the last selected row, in
		/// selection order, then selects the copies.
		/// </summary>
		private void cmdDuplicateVariable_Click(System.Object sender, System.EventArgs e)
		{
			if (lbVariables.SelectedItems.Count <= 0) {
				_dialogService.Present("Please select one or more Free Format Variables to copy.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
				return;
			}
			//Make sure the new variables won't put us over the variable limit
			if (Question.VariableCount + lbVariables.SelectedItems.Count > 850) {
				_dialogService.Present("Maximum of " + 850 + " Free Format Variables allowed.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
				return;
			}

			// The limit check above counts the copies in advance: with 849 variables and 2
			// selected, 851 > 850, so nothing is copied.
			int lInsertIndex = -1;
			if (lbVariables.SelectedIndices.Count > 0) {
				lInsertIndex = lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1];
			}
			lInsertIndex++;
			var lFirstInsertIndex = lInsertIndex;
            // Every source index is at or before the last selected row, and every insert is after
            // it, so inserting copies never shifts a source index still to be read. With rows 0
            // and 2 selected, the copies go to 3 and 4.
            for (int i = 0; i < lbVariables.SelectedIndices.Count; i++)
            {
				DuplicateVariable(lbVariables.SelectedIndices[i], lInsertIndex);
				lInsertIndex++;
			}
			RefreshVarList();
			for (int x = lFirstInsertIndex; x <= lInsertIndex - 1; x++) {
				lbVariables.SetSelected(x, true);
			}
		}

		/// <summary>
		/// Copies the header and footer editors into Question before opening the HTML editor on the
		/// current HTML, with this form as the editor's previewable form.
		/// </summary>
		private void cmdEditText_Click(Object sender, EventArgs e)
		{
			Question.Header1Text = ctrlHeader1.FormattedText;
			Question.Header2Text = ctrlHeader2.FormattedText;
			Question.FooterText = ctrlFooter.FormattedText;

			var lForm = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService);
			lForm.EditText = txtTitle.Text;
			lForm.QuestionBeingEdited = Question;
			lForm.Language = LanguageSyntaxSingletons.HtmlLanguage;
			lForm.PreviewableForm = this;
			// Gives the editor a way to write new HTML into both Question.UserHTML and txtTitle
			// while it is still open.
			lForm.SaveValFunc = (string newValue) => Question.UserHTML = txtTitle.Text = newValue;
			using (lForm) {
				if (_dialogService.Show(lForm) == true) {
					// On OK, the final text is written to the form and to the question.
					txtTitle.Text = lForm.EditText;
					Question.UserHTML = lForm.EditText;
				}
			}
		}

		/// <summary>
		/// Edits clones of the selected variables in one dialog and, on OK, puts the edited
		/// variables back at their list positions, checks each one with VerifyVar, and rewrites its
		/// list text.
		/// </summary>
		private void cmdEditVariable_Click(System.Object sender, System.EventArgs e)
		{
			if (lbVariables.SelectedItems.Count == 0) {
				_dialogService.Present("Please select one or more variables to edit.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Information, null);
				return;
			}

			// A fresh set of all short names; each name being edited is removed below so keeping a
			// variable's own name is not seen as a clash.
			var nameManager = GetNames();
			var oTempVars = new ZaldeVia.Interfaces.IFreeFormatVariable [lbVariables.SelectedItems.Count];
			int ii = 0;
            for (int i = 0; i < lbVariables.SelectedIndices.Count; i++)
            {
				// Clones keep the originals unchanged if the dialog is cancelled.
				oTempVars[ii] = Question.GetVariable(lbVariables.SelectedIndices[i]).Clone();
                nameManager.RemoveName(VariableName(oTempVars[ii].Name));
                ii++;
			}

            using (AddFreeFormatVariableForm m = new AddFreeFormatVariableForm(_dataManager.LighthouseProject) { QuestionNamePrefix = Question.Name + "_", NameManager = nameManager, Variables = oTempVars })
            {
                if (_dialogService.Show(m) == true)
				{
					bool blnShowWarnings = true;
					ii = 0;
					// The selected positions are copied into an array first because the loop below
					// rewrites list box items.
					int[] selectedIndices = new int[lbVariables.SelectedIndices.Count];
					(lbVariables.SelectedIndices).CopyTo(selectedIndices, 0);
					for (int i = 0; i <= selectedIndices.Length - 1; i++) {
						oTempVars = m.Variables;
						Question.SetVariable(selectedIndices[i], oTempVars[ii]);
						// VerifyVar may correct the variable's settings after it is stored, and
						// one No answer stops its warnings for the rest of this loop.
						VerifyVar(oTempVars[ii], ref blnShowWarnings);
						// this is to force the box to update its display
						if (string.Equals(lbVariables.Items[selectedIndices[i]].ToString(), selectedIndices[i] + 1 + "." + oTempVars[ii].Name, StringComparison.OrdinalIgnoreCase)) 
						{
							// The match is case-insensitive, so a rename that only changes letter
							// case, such as "3.q1_age" to "3.Q1_Age", also passes through the
							// temporary text first.
							lbVariables.Items[selectedIndices[i]] = selectedIndices[i] + 1 + "." + oTempVars[ii].Name + "_temp";
						}
						lbVariables.Items[selectedIndices[i]] = selectedIndices[i] + 1 + "." + oTempVars[ii].Name;
						ii++;
					}
					// Passes nulls because the click handler ignores its arguments; this refreshes
					// the type label and buttons.
					lstVariables_Click(null, null);
				}
			}
		}
		
		private void cmdHelp_Click(Object sender, EventArgs e)
		{
            HelpProvider.ShowHelpTopic(HelpContextId);
		}

		/// <summary>
		/// Closes with OK only when Verify passes, after Save has copied the text editors into
		/// Question.
		/// </summary>
		private void cmdOK_Click(Object sender, EventArgs e)
		{
			if (!Verify())
				return;

			Save();
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Verifies and saves before previewing so the preview uses the current editor text; any
		/// exception is reported in a dialog.
		/// </summary>
		private void cmdPreview_Click(Object sender, EventArgs e)
		{
			try {
				if (!Verify())
					return;
				Save();

				ShowPreview();
			} catch (Exception ex) {
				_dialogService.Present("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
			}
		}
		
		/// <summary>
		/// After the asynchronous rename, updates the window title, the skip logic control and the
		/// list so they show the question's new name.
		/// </summary>
		private async void cmdRename_Click(System.Object sender, System.EventArgs e)
		{
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
            this.Text = "Free Format Question - " + Question.Name;
			ctrlSkipLogic.RenameQuestion(Question.Name);
			RefreshVarList();
		}

		/// <summary>
		/// Moves every selected variable down one place and selects the moved rows again. It beeps
		/// instead when the list is empty, nothing is selected, or the last row is selected.
		/// </summary>
		private void cmdVarDown_Click(System.Object sender, System.EventArgs e)
		{
			if (lbVariables.Items.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}

			if (lbVariables.SelectedItems.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			// SelectedIndices is ascending, so its last entry is the lowest selected row in the
			// list.
			if (lbVariables.SelectedIndices[lbVariables.SelectedIndices.Count - 1] == lbVariables.Items.Count - 1) {
				SystemSounds.Beep.Play();
				return;
			}

			int[] originalSelection = new int[lbVariables.SelectedIndices.Count];
			lbVariables.SelectedIndices.CopyTo(originalSelection, 0);

			// Goes from the bottom up so adjacent selected rows move as a block: with rows 2 and 3
			// of 5 selected, 3 moves to 4 first, then 2 moves to 3. Going top-down would just swap
			// 2 and 3.
			for (int x = lbVariables.SelectedIndices.Count - 1; x >= 0; x += -1) {
				Question.MoveDownVariable(lbVariables.SelectedIndices[x]);
				originalSelection[x] = originalSelection[x] + 1;
			}
            RefreshVarList();
            foreach(int selected in originalSelection)
            {
                lbVariables.SetSelected(selected, true);
            }
		}

		/// <summary>
		/// Mirror of the down move: it beeps when the list is empty, nothing is selected, or row 0
		/// is selected.
		/// </summary>
		private void cmdVarUp_Click(System.Object sender, System.EventArgs e)
		{
			if (lbVariables.Items.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}

			if (lbVariables.SelectedItems.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			if (lbVariables.GetSelected(0)) {
				SystemSounds.Beep.Play();
				return;
			}

            int[] originalSelection = new int[lbVariables.SelectedIndices.Count];
            lbVariables.SelectedIndices.CopyTo(originalSelection, 0);

            // Goes from the top down so adjacent selections move as a block: rows 1 and 2 become 0
            // and 1.
            for (int x = 0; x < lbVariables.SelectedIndices.Count; x++) {
				Question.MoveUpVariable(lbVariables.SelectedIndices[x]);
				originalSelection[x] = originalSelection[x] - 1;
			}
            RefreshVarList();
            foreach (int selected in originalSelection)
            {
                lbVariables.SetSelected(selected, true);
            }
        }

        /// <summary>
        /// Fills the form from Question, so Initialize must already have run.
        /// </summary>
        private void frmFREEFORMForm_Load(System.Object sender, System.EventArgs e)
        {
            this.Text = "Free Format Question - " + Question.Name;

            HelpContextId = m_strQuestionTextTabHelpId;

            txtTitle.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;

            // Each lambda writes the editor's text into the matching text object on the question.
            ctrlHeader1.Initialize(Question.Header1Text, _dialogService,this, (string newValue) => Question.Header1Text.Text = newValue);
            ctrlHeader2.Initialize(Question.Header2Text, _dialogService,this, (string newValue) => Question.Header2Text.Text = newValue);
            ctrlFooter.Initialize(Question.FooterText, _dialogService, this, (string newValue) => Question.FooterText.Text = newValue);

            txtTitle.Text = Question.UserHTML;

            // Runs while the list is still empty, so the type label is cleared and the variable
            // buttons start disabled.
            lstVariables_Click(lbVariables, new EventArgs());

            RefreshVarList();
        }

		/// <summary>
		/// Ignores its arguments, so other handlers call it with nulls to refresh the type label
		/// and buttons.
		/// </summary>
		private void lstVariables_Click(System.Object Sender, System.EventArgs e)
		{
			UpdateVariableInfo();
			UpdateVariableButtons();
		}

		private void lstVariables_DblClick(System.Object Sender, System.EventArgs e)
		{
			cmdEditVariable_Click(cmdEditVariable, new EventArgs());
		}

		/// <summary>
		/// Ctrl+C, Ctrl+X and Ctrl+V copy, cut and paste the selected variables.
		/// </summary>
		private void lstVariables_KeyDown(Object eventSender, System.Windows.Forms.KeyEventArgs eventArgs)
		{
			if (eventArgs.Control && eventArgs.KeyCode == System.Windows.Forms.Keys.C) {
				cmdCopy_Click(lbVariables, System.EventArgs.Empty);
			} else if (eventArgs.Control && eventArgs.KeyCode == System.Windows.Forms.Keys.X) {
				cmdCut_Click(lbVariables, System.EventArgs.Empty);
			} else if (eventArgs.Control && eventArgs.KeyCode == System.Windows.Forms.Keys.V) {
				cmdPaste_Click(lbVariables, System.EventArgs.Empty);
			} else if (eventArgs.KeyData == System.Windows.Forms.Keys.Delete) {
				// KeyData must equal Delete exactly, so Delete with any modifier key does nothing
				// here.
				cmdDeleteVariable_Click(cmdDeleteVariable, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Switches the help topic to match the chosen tab; an index not listed keeps the current
		/// topic.
		/// </summary>
		private void tabSettings_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			switch (tabSettings.SelectedIndex) {
				case m_lQuestionTextTab:
					HelpContextId = m_strQuestionTextTabHelpId;
					break;
				case m_lVariablesTab:
					HelpContextId = m_strVariablesTabHelpId;
					break;
				case m_lSkipLogicTab:
					HelpContextId = "HID_WEB_SKIPS";
					break;
			}
		}
		
		/// <summary>
		/// Marking the event handled stops any further help handling of F1.
		/// </summary>
		private void frmFREEFORMForm_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Inserts a clone of the variable at lIndex into position lInsertIndex. The clone keeps
		/// its source prefix and gets a unique short name: "Q1_Age" becomes "Q1_" plus a mangled
		/// form of "Age".
		/// </summary>
		private void DuplicateVariable(int lIndex, int lInsertIndex)
		{
			string strFreeFormNamePrefix = "";
			string strVarName = "";
			var oFreeFormVar = Question.GetVariable(lIndex).Clone();
			SplitName(oFreeFormVar.Name, ref strFreeFormNamePrefix, ref strVarName);
			oFreeFormVar.Name = strFreeFormNamePrefix + "_" + MangleName(strVarName);
			Question.InsertVariable(lInsertIndex, oFreeFormVar);
		}

		/// <summary>
		/// Builds a new NameManager from the short names of all current variables, so it always
		/// reflects Question as it is now.
		/// </summary>
		private NameManager GetNames()
		{
			string strNewName = "";

			var oNames = new NameManager(_eventManager);
			for (int x = 0; x < Question.VariableCount; x++) {
				oNames.AddNameIfVerified(VariableName(Question.GetVariable(x).Name), NameType.Question, out strNewName);
			}
			return oNames;
		}

		/// <summary>
		/// Returns the label shown in the type box; a type not listed yields an empty string.
		/// </summary>
		private string GetVarTypeName(ZaldeVia.Modules.FreeFormatVariableInputType enumVarType)
		{
			string strReturn = "";
			switch (enumVarType) {
				case ZaldeVia.Modules.FreeFormatVariableInputType.COMBO:
					strReturn = "select (Dropdown)";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.TEXT_AREA:
					strReturn = "textarea";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.TEXT:
					strReturn = "text (Text Box)";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.NUMERIC:
					strReturn = "text (Numeric)";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.CHECK_BOX:
					strReturn = "checkbox";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.RADIO:
					strReturn = "radio";
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.Hidden:
					strReturn = "hidden";
					break;
			}
			return strReturn;
		}


		/// <summary>
		/// Make sure the new variable name is unique for the question
		/// </summary>
		private string MangleName(string strVarName)
		{
			string strMangleName = "";
			string strNewName = "";

			var oNames = GetNames();
			// If the wanted name fails verification, a unique form of "NewVar" is made instead.
			// The mangled output is returned and strNewName is not used.
			if (!oNames.MangleIfVerified(strVarName, NameType.Question, out strNewName, out strMangleName)) {
				oNames.MangleIfVerified("NewVar", NameType.Question, out strNewName, out strMangleName);
			}
			return strMangleName;
		}

		/// <summary>
		/// Rebuilds every row as its 1-based position, a dot and the full name, such as "1.Q1_Age".
		/// Clearing the items also clears the selection, so callers select rows again afterwards.
		/// </summary>
		private void RefreshVarList()
		{
			lbVariables.Items.Clear();
			for (int x = 0; x < Question.VariableCount; x++) {
				lbVariables.Items.Add(x + 1 + "." + Question.GetVariable(x).Name);
			}
		}

		/// <summary>
		/// Callback for the skip logic control; it runs Verify and Save at once and returns an
		/// already completed task.
		/// </summary>
		private Task<bool> QueryVerify()
		{
			if (!Verify())
				return Task.FromResult(false);

			Save();

			return Task.FromResult(true);
		}

		/// <summary>
		/// Copies the header, footer and HTML editors into Question; variables are already stored
		/// there.
		/// </summary>
		public void Save()
		{
			Question.Header1Text = ctrlHeader1.FormattedText;
			Question.Header2Text = ctrlHeader2.FormattedText;
			Question.FooterText = ctrlFooter.FormattedText;

			Question.UserHTML = txtTitle.Text;
		}

		/// <summary>
		/// Builds a preview copy of the study, adds a clone of this question to it, and starts a
		/// question preview. A cancelled or ignored copy ends quietly.
		/// </summary>
		public void ShowPreview()
		{
			ZaldeVia.Classes.Study previewStudy;
			try {
				// Blocks the calling thread until the asynchronous clone finishes.
				previewStudy = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
			} catch (OperationCanceledException) {
				return;
			} catch (IgnoredException) {
				// do not report an error since the user chose to ignore this operation
				return;
			}

			// Adds this question's variables to the symbol table through the builder before the
			// preview reads the table.
			var symbolTableBuilder = new SymbolTableBuilder(_symbolTable);
			Question.AddVariablesToSymbolTable(_dataManager.LighthouseProject, ref symbolTableBuilder);

			// A clone is previewed, so the preview study holds no reference to the question being
			// edited.
			var questionToPreview = (IQuestion)Question.Clone();

			previewStudy.QuestionManager.Add(questionToPreview);

			_previewManager.PreviewStudy(previewStudy, _dataManager, ZaldeVia.Modules.PreviewType.Question, _symbolTable, _configuration, 0);
		}

		/// <summary>
		/// Splits a name at underscores. With at least one underscore the first two parts become
		/// prefix and short name, and later parts are ignored: "Q1_Age_2" gives "Q1" and "Age".
		/// With no underscore the prefix is empty and the whole name is the short name.
		/// </summary>
		private void SplitName(string strName, ref string strFreeFormNamePrefix, ref string strVarName)
		{
			string[] strTemp = strName.Split('_');
			if (strTemp.Length > 1) {
				strFreeFormNamePrefix = strTemp[0];
				strVarName = strTemp[1];
			} else {
				strFreeFormNamePrefix = "";
				strVarName = strName;
			}
		}

		/// <summary>
		/// Enables duplicate, delete, edit and both move buttons exactly when at least one row is
		/// selected; Add is never changed here.
		/// </summary>
		private void UpdateVariableButtons()
		{
			if (lbVariables.SelectedItems.Count == 0) {
				cmdDuplicateVariable.Enabled = false;
				cmdDeleteVariable.Enabled = false;
				cmdEditVariable.Enabled = false;
				cmdVarUp.Enabled = false;
				cmdVarDown.Enabled = false;
			} else {
				cmdDuplicateVariable.Enabled = true;
				cmdDeleteVariable.Enabled = true;
				cmdEditVariable.Enabled = true;
				cmdVarUp.Enabled = true;
				cmdVarDown.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the type of a single selected variable, the shared type when several are selected
		/// and all match, a notice when they differ, and nothing when no row is selected.
		/// </summary>
		private void UpdateVariableInfo()
		{
			if (lbVariables.SelectedItems.Count == 0) {
				lblType.Text = "";
			} else if (lbVariables.SelectedItems.Count == 1) {
				lblType.Text = GetVarTypeName(Question.GetVariable(lbVariables.SelectedIndex).VariableType);
			} else {
				//Check if all selected variables are the same type
				var bAllSame = true;
				// Each other selected variable is compared against the first one's type.
				var enumVarType = Question.GetVariable(lbVariables.SelectedIndices[0]).VariableType;
				for (int i = 1; i < lbVariables.SelectedItems.Count; i++) {
					if (enumVarType != Question.GetVariable(lbVariables.SelectedIndices[i]).VariableType) {
						bAllSame = false;
					}
				}
				//If so show the type
				if (bAllSame) {
					lblType.Text = GetVarTypeName(enumVarType);
				} else {
					//If not tell user multiple variables are selected
					lblType.Text = "<Multiple types are selected>";
				}
			}
		}

		/// <summary>
		/// Returns the part of a name after the question prefix, or the whole name when it has no
		/// underscore.
		/// </summary>
		private string VariableName(string strName)
		{
			string strFreeFormNamePrefix = "";
			string strVarName = "";
			SplitName(strName, ref strFreeFormNamePrefix, ref strVarName);
			return strVarName;
		}

		/// <summary>
		/// Shows a wait cursor, checks the HTML for bad tags and then the skip logic, and on the
		/// first failure switches to that tab and returns false. The cursor is restored on every
		/// path.
		/// </summary>
		public bool Verify()
		{
			Cursor = Cursors.WaitCursor;

			if (!ParseHTML.CheckForBadTag(txtTitle, _dialogService)) {
				tabSettings.SelectedIndex = 1;
				Cursor = Cursors.Default;
				return false;
			}

			if (!ctrlSkipLogic.Verify()) {
				tabSettings.SelectedIndex = 2;
				Cursor = Cursors.Default;
				return false;
			}
			Cursor = Cursors.Default;
			return true;
		}

		/// <summary>
		/// Corrects inconsistent settings on one variable in place, warning the user unless
		/// blnShowWarnings is false. When both bounds parse and the maximum is below the minimum,
		/// the maximum is set to the minimum: MinValue "10" with MaxValue "5" becomes 10 and 10.
		/// The flag is passed by ref so one No answer turns warnings off for the rest of the edit;
		/// Yes or Cancel keep them on.
		/// </summary>
		private void VerifyVar(IFreeFormatVariable oVariable, ref bool blnShowWarnings)
		{
			double dblMin = 0;
			double dblMax = 0;
			switch (oVariable.VariableType) {
				case ZaldeVia.Modules.FreeFormatVariableInputType.CHECK_BOX:
					var oCheckboxVar = (FreeFormatVariableCheckBox)oVariable;
					// Check limits are corrected only when ForceChecks is set and both values
					// parse as integers.
					if (oCheckboxVar.ForceChecks) {
						int iMax = 0;
						int iMin = 0;
						if (int.TryParse(oCheckboxVar.MaxChecks, out iMax) && int.TryParse(oCheckboxVar.MinChecks, out iMin) && iMax < iMin) {
							oCheckboxVar.MaxChecks = oCheckboxVar.MinChecks;
							if (blnShowWarnings) {
								string strMsg = "Variable \"" + oCheckboxVar.Name + "\" had an error with its number of checks parameters.  Its minimum number of checks was greater than its maximum number of checks.  The minimum and maximum values have both been set to " + oCheckboxVar.MinChecks + ".\n\nWould you like to see similar warnings for other changes made during this edit session?";
								if (_dialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
                                    blnShowWarnings = false;
							}
						}
					}
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.NUMERIC:
					var oNumericVar = (FreeFormatVariableNumeric)oVariable;
					// Both bounds must parse as numbers; otherwise no numeric check is done.
					if (NumericHelpers.IsDouble((oNumericVar.MaxValue), out dblMax, false) && NumericHelpers.IsDouble(oNumericVar.MinValue, out dblMin, false)) {
						string strMsg;
						if (dblMax < dblMin) {
							oNumericVar.MaxValue = oNumericVar.MinValue;
							if (blnShowWarnings) {
								strMsg = "Variable \"" + oNumericVar.Name + "\" had an error with its minimum and maximum verification values.  The minimum value must be less than or equal to the maximum value.  Both values have been set to " + oNumericVar.MinValue + ".\n\nWould you like to see similar warnings for other changes made during this Edit Session?";
                                if (_dialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
                                    blnShowWarnings = false;
                            }
                        }
						// A numeric N/A value that falls within the parsed minimum and maximum,
						// ends included, is cleared.
						double dblNA;
						if (NumericHelpers.IsDouble(oNumericVar.NAValue, out dblNA, false)) {
							if (dblNA <= dblMax && dblNA >= dblMin) {
								oNumericVar.NAValue = "";
								if (blnShowWarnings) {
									strMsg = "Variable \"" + oNumericVar.Name + "\" had an error with its N/A value.  The N/A value cannot be between the minimum value and the maximum value.  The N/A value has been removed.\n\nWould you like to see similar warnings for other changes made during this Edit Session?";
                                    if (_dialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
                                        blnShowWarnings = false;
                                }
							}
						}
					}
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.TEXT_AREA:
					var oTextAreaVar = (FreeFormatVariableTextArea)oVariable;
					// Character limits are corrected only for a required text area whose minimum
					// and maximum both parse as numbers.
					if (oTextAreaVar.Required && NumericHelpers.IsDouble(oTextAreaVar.MinChars, out dblMin, false) && NumericHelpers.IsDouble(oTextAreaVar.MaxChars, out dblMax, false)) {
						if (dblMax < dblMin) {
							oTextAreaVar.MaxChars = oTextAreaVar.MinChars;
							if (blnShowWarnings) {
								string strMsg = "Variable \"" + oTextAreaVar.Name + "\" had an error with its minimum and maximum character limitations.  The minimum character limit must be less than or equal to the maximum character limit.  Both have been set to " + oTextAreaVar.MinChars + ".\n\nWould you like to see similar warnings for other changes made during this Edit Session?";
                                if (_dialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
                                    blnShowWarnings = false;
                            }
                        }
					}
					break;
				case ZaldeVia.Modules.FreeFormatVariableInputType.TEXT:
					var oTextVar = (FreeFormatVariableText)oVariable;
					// Same rule as for the text area: only required text boxes whose two limits
					// both parse are corrected.
					if (oTextVar.Required && NumericHelpers.IsDouble(oTextVar.MinChars, out dblMin, false) && NumericHelpers.IsDouble(oTextVar.MaxChars, out dblMax, false)) {
						if (dblMax < dblMin) {
							oTextVar.MaxChars = oTextVar.MinChars;
							if (blnShowWarnings) {
								string strMsg = "Variable \"" + oTextVar.Name + "\" had an error with its minimum and maximum character limitations.  The minimum character limit must be less than or equal to the maximum character limit.  Both have been set to " + oTextVar.MinChars + ".\n\nWould you like to see similar warnings for other changes made during this Edit Session?";
                                if (_dialogService.Present(strMsg, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
                                    blnShowWarnings = false;
                            }
                        }
					}
					break;
			}
		}
		#endregion

		#endregion
	}
}
