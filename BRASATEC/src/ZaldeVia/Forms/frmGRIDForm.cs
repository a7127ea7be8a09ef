/*
 * Edits one grid question (GridQuest) in a six-tab dialog. Load copies the question's settings
 * into the controls. The change handlers keep dependent controls enabled, visible and captioned to
 * match. Save writes the controls back, and OK, Preview and the skip editor's query all run Verify
 * before it. The question-direction combo picks whether the row list or the column list carries
 * the per-item question variables; a confirmed switch resizes GridQuest.Variables at once. Two
 * flags coordinate the handlers: m_bIgnoreEvents mutes them while controls are filled, and
 * m_bIgnoreTabClickVerify mutes tab-leave checks during code-driven tab jumps. GridQuest and
 * ListManager must be set before the form loads.
 */
namespace BRASATEC.ZaldeVia.Forms
{
    using BRASATEC.ZaldeVia.Modules;

    /// <summary>
    /// The three interfaces are met by Save, ShowPreview, GetControls and the explicit members at
    /// the end of the class, which forward ShowDialog and Name to the Form base so callers through
    /// the interfaces get ordinary modal dialog behaviour.
    /// </summary>
    public class frmGRIDForm : System.Windows.Forms.Form, global::AldeTix.Wcf.Interfaces.IJintControlProviderForm, global::AldeTix.Wcf.Interfaces.IJintControlProvider, global::BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {

		#region "Private Constants"
		// Determines which group frames are visible
		private const int m_lQuestionTextTab = 0;
		/// <summary>
		/// These indices follow the order in which InitializeComponent adds the six tab pages to
		/// tabSettings; tabSettings_SelectedIndexChanged and Verify compare SelectedIndex against
		/// them, while GetControls switches on the same values written as literals 0 to 5, so
		/// reordering pages means changing both.
		/// </summary>
		private const int m_lGridTextTab = 1;
		private const int m_lFormatTab = 2;
		private const int m_lRowsTab = 3;
		private const int m_lColumnsTab = 4;
		private const int m_lSkipLogicTab = 5;

		// Constants to determine the display of pictures
		private const int m_lRowDirection = 0;
		private const int m_lColDirection = 1;

		// Help topic constants
		private const string m_strQuestionTextTabHelpId = "HID_WEB_GRID_TEXT";
		/// <summary>
		/// The question text and grid text tabs share one help topic, as do the rows and columns
		/// tabs; Load also hands the rows topic to ctrlColList.
		/// </summary>
		private const string m_strGridTextTabHelpId = "HID_WEB_GRID_TEXT";
		private const string m_strFormatTabHelpId = "HID_WEB_GRID_FORMAT";
		private const string m_strRowsTabHelpId = "HID_WEB_GRID_ROWS";
		private const string m_strColumnsTabHelpId = "HID_WEB_GRID_ROWS";
		private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";
		#endregion

		#region "Private Variables"
		/// <summary>
		/// When true, every handler that checks it returns at once without touching controls or
		/// GridQuest. Load toggles it several times and always finishes with it false, so user
		/// edits after loading are handled normally.
		/// </summary>
		private bool m_bIgnoreEvents;
		/// <summary>
		/// True only for the short span in which code sets tabSettings.SelectedIndex itself, so the
		/// nested SelectedIndexChanged skips both the leave-tab check and the list reload on entry.
		/// </summary>
		private bool m_bIgnoreTabClickVerify;
		/// <summary>
		/// Tab showing before the current change. It starts at 0, the question text tab, so the
		/// first switch verifies nothing; it is updated only after a leave check passes.
		/// </summary>
		private int m_lPrevTab;
		/// <summary>
		/// Stored from the constructor and used only when Load initializes the skip editor.
		/// </summary>
		private readonly global::WPF.Core.IDialogService _dialogService;
		/// <summary>
		/// Stored from the constructor; handed to the skip editor in Load and to the PreviewManager
		/// in ShowPreview.
		/// </summary>
		private readonly global::ZalmeRex.Core.ILicenseManager _licenseManager;
		#endregion



		#region "Public Properties"
		/// <summary>
		/// The question under edit. Some changes reach it straight away (a confirmed direction
		/// switch, the Advanced dialog, a rename, and Save run by Preview or the skip editor),
		/// while the rest wait until Save is called.
		/// </summary>
		public global::BRASATEC.ZaldeVia.Classes.GridQuestion GridQuest
		{
			get; set;
		}

		/// <summary>
		/// Resolves constructed lists to their parent predefined lists when counting items, is
		/// handed to both list controls and to GridQuest.Variables in Load, and is swapped in as
		/// the study's list manager while a preview runs.
		/// </summary>
		public global::BRASATEC.ZaldeVia.Classes.ListManager ListManager
		{
			get; set;
		}

		/// <summary>
		/// Only settable from outside; Load passes it through unchanged to the skip editor.
		/// </summary>
		public System.Collections.Generic.List<string> QuestionNames
		{
			private get; set;
		}

		/// <summary>
		/// Like QuestionNames, only settable from outside and passed straight to the skip editor in
		/// Load.
		/// </summary>
		public System.Collections.Generic.List<global::BRASATEC.ZaldeVia.Modules.EQuestionType.Enum> QuestionTypes
		{
			private get; set;
		}

		/// <summary>
		/// Topic shown by frmGRIDForm_HelpRequested. Load sets it to the question text topic and
		/// each tab change replaces it with that tab's topic.
		/// </summary>
		public string HelpContextId { get; set; }
		#endregion


	

		#region "Private Events"
		/// <summary>
		/// Repeat options for column labels apply only while labels are shown and placed at Top
		/// (index 0); picking Bottom (index 1) disables the checkbox and its trailing label.
		/// </summary>
		private void cboColLabelPos_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			chkRepeatColLabels.Enabled = chkShowColLabels.Checked && !(cboColLabelPos.SelectedIndex == 1);
			lblRepeatColLabels.Enabled = chkShowColLabels.Checked && !(cboColLabelPos.SelectedIndex == 1);
			// Called by hand so the repeat-frequency box is re-evaluated at once, since changing
			// Enabled on the checkbox raises no CheckStateChanged.
			chkRepeatColLabels_CheckStateChanged(chkRepeatColLabels, new System.EventArgs());
		}

		/// <summary>
		/// Index 0 makes each row a question and index 1 each column. Both lists are measured
		/// first, a null list counting as 0. The collection is resized only when the stored
		/// VariableDir differs from the pick, after a Yes/No prompt; a No sets the combo back and
		/// returns. Whether or not a switch happened, the frames, captions, variable extender and
		/// info labels are brought in line with the selected direction.
		/// </summary>
		private void cboQuestDirection_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			int lCols = 0, lBaseIndex = 0, lRows = 0;
			global::BRASATEC.ZaldeVia.Classes.PredefinedList objTempList = null;
			global::BRASATEC.ZaldeVia.Interfaces.IGridVariable objNewVar = null;

			if (ctrlColList.List == null) 
				lCols = 0;
			else
			{
				// A constructed list is counted through its parent predefined list, and a parent
				// that cannot be found gives 0; a predefined list is cast and counted directly.
				if (ctrlColList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED) 
					objTempList = ListManager.GetParentListByName(ctrlColList.List.Name);
				else
					objTempList = (global::BRASATEC.ZaldeVia.Classes.PredefinedList) ctrlColList.List;

				if (objTempList != null) {
					lCols = objTempList.Count;
				}
				else
					lCols = 0;
			}

			// The row list is measured the same way, reusing objTempList, so lRows and lCols both
			// stay 0 when their list is null.
			if (ctrlRowList.List == null)
				lRows = 0;
			else
			{
				if (ctrlRowList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED)
					objTempList = ListManager.GetParentListByName(ctrlRowList.List.Name);
				else
					objTempList = (global::BRASATEC.ZaldeVia.Classes.PredefinedList) ctrlRowList.List;

				if (objTempList != null) {
					lRows = objTempList.Count;
				}
				else
					lRows = 0;
			}


			// Index 0 shows the row question info frame and the totals column frame, and hides the
			// column info and totals row frames, because totals appear on the side opposite the
			// questions.
			if (cboQuestDirection.SelectedIndex == 0) {
				// selected Rows

				fraRowInfo.Visible = true;
				fraTotalRow.Visible = false;

				fraColInfo.Visible = false;
				fraTotalCol.Visible = true;

				ctrlRowList.ListItemFrameText = "Row Label and Question Settings";
				ctrlColList.ListItemFrameText = "Column Labels";

				// The mobile checkbox caption is set only here; its designer text is a placeholder
				// that this handler replaces for both directions.
				chkMobileAdaption.Text = "Rows become separate questions on mobile";

				// The variable collection is re-pointed only when the stored direction really
				// changes. The Load path runs this handler while the direction already matches, so
				// nothing is resized then.
				if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.COLS) {
					// only allow this from Rows Only!!!!
				

					if (lRows == GridQuest.Variables.Count) {
						// They match so let them take their time deciding
						if ((System.Windows.Forms.MessageBox.Show("If you continue with this change all of the question settings that have thus far been associated with your columns will become associated with your rows.\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							// Setting the combo back re-enters this handler. VariableDir is still
							// COLS, so the reverse branch skips its conversion block and only
							// restores the column UI.
							cboQuestDirection.SelectedIndex = 1;
							// Returning here leaves Variables, VariableDir and the frames
							// untouched by this call; the nested call raised by setting
							// SelectedIndex has already restored the column layout.
							return;
						}
					} else if (lRows > GridQuest.Variables.Count) {
						// They don't match so warn them
						if ((System.Windows.Forms.MessageBox.Show("You currently have more rows than columns.  If you continue with this change, question settings that are currently associated with your columns will become associated with rows 1 through " + GridQuest.Variables.Count + ", and all other rows will copy question settings from row " + GridQuest.Variables.Count + ".\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							// Declining leaves Variables at its old length; the combo goes back to
							// Columns and the nested call restores that layout.
							cboQuestDirection.SelectedIndex = 1;
							return;
						}
						// ADD the # of rows
						lBaseIndex = GridQuest.Variables.Count - 1;
						// -1 because 0 based
						for (int i = GridQuest.Variables.Count; i < lRows; i++) {
							//Copy the settings of the last question into new questions
							if (lBaseIndex >= 0) {
								// With 3 variables and 5 rows, lBaseIndex is 2 and the loop runs
								// for i = 3 and 4, so rows 4 and 5 each get a clone of variable
								// index 2, the third row's settings.
								objNewVar = GridQuest.Variables[lBaseIndex].Clone();
							} else {
								// Reached only when Variables is empty, which makes lBaseIndex -1;
								// the new entries then start as select variables.
								objNewVar = new global::BRASATEC.ZaldeVia.Classes.GridVariableSelect();
							}
							// Each pass adds one entry, so after the loop Variables.Count equals
							// lRows.
							GridQuest.Variables.Add(objNewVar);
						}
					} else if (lRows < GridQuest.Variables.Count) {
						// fewer rows than cols
						if ((System.Windows.Forms.MessageBox.Show("You currently have more columns than rows.  If you continue with this change all question settings that are currently associated with columns will become associated with rows.  Question settings for column " + (lRows + 1) + " through column " + GridQuest.Variables.Count + " will be deleted.\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							// Declining here keeps every variable, including those past the new
							// row count.
							cboQuestDirection.SelectedIndex = 1;
							return;
						}
						// Remove excess columns
						for (int i = GridQuest.Variables.Count - 1; i >= lRows; i -= 1) {
							// Removes from the end toward index lRows, so earlier indices stay
							// valid while looping; with 6 variables and 4 rows, indices 5 and 4 go
							// and the first four remain.
							GridQuest.Variables.Remove(i);
						}
					}

					// Note: This happens no matter what!!!
					GridQuest.VariableDir = global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS;
					// The totals option carries over to the side that now shows it, which keeps
					// the user's choice across the switch.
					chkTotalCol.CheckState = chkTotalRow.CheckState;
					txtTotalColLabel.Text = txtTotalRowLabel.Text;

					// The direction picture follows the stored direction; it changes only inside
					// this block, once a switch is confirmed.
					picRowDirection.Visible = true;
					picColDirection.Visible = false;
				}


				// Make sure the row list is enabled correctly
				if (ctrlRowList.List != null)
					GridQuest.Variables.AllowItemTextEdit = !(ctrlRowList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED);

				// Only the list that holds the questions gets the variable extender. The other
				// list shows plain labels.
				ctrlRowList.PredefinedListCtrlExtender = GridQuest.Variables;
				ctrlColList.PredefinedListCtrlExtender = null;

				// The info labels refresh for whatever is already selected in the list.
				ctrlRowList_ListItemClick(ctrlRowList, new global::BRASATEC.ZaldeVia.Classes.ListItemClickEventArgs(ctrlRowList.SelectedListIndices));

			} else {
				// Selected Columns

				fraColInfo.Visible = true;
				fraTotalCol.Visible = false;

				fraRowInfo.Visible = false;
				fraTotalRow.Visible = true;

				ctrlColList.ListItemFrameText = "Column Label and Question Settings";
				ctrlRowList.ListItemFrameText = "Row Labels";

				chkMobileAdaption.Text = "Columns become separate questions on mobile";

				// Mirror of the rows branch: the prompts and resizing run only when the stored
				// direction is still ROWS.
				if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS) {
					// only allow this from cols only!!!!
				

					if (lCols == GridQuest.Variables.Count) {
						// They match so let them take their time deciding
						if ((System.Windows.Forms.MessageBox.Show("If you continue with this change all of the question settings that have thus far been associated with your rows will become associated with your columns.\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							// Setting the combo back to Rows re-enters this handler; VariableDir
							// is still ROWS, so the rows branch skips its conversion block and
							// only restores the row layout.
							cboQuestDirection.SelectedIndex = 0;
							return;
						}

					} else if (lCols > GridQuest.Variables.Count) {
						// they don't match so warn them
						if ((System.Windows.Forms.MessageBox.Show("You currently have more columns than rows.  If you continue with this change, question settings that are currently associated with your rows will become associated with columns 1 through " + GridQuest.Variables.Count + ", and all other columns will copy question settings from column " + GridQuest.Variables.Count + ".\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							cboQuestDirection.SelectedIndex = 0;
							return;
						}
						// ADD the # of columns
						lBaseIndex = GridQuest.Variables.Count - 1;
						// -1 because 0 based
						for (int i = GridQuest.Variables.Count; i < lCols; i++) {
							//Copy the settings of the last question into new questions
							if (lBaseIndex >= 0) {
								// With 2 variables and 4 columns, columns 3 and 4 each get a clone
								// of variable index 1, the second column's settings.
								objNewVar = GridQuest.Variables[lBaseIndex].Clone();
							} else {
								// Used only when Variables is empty, so the added columns start as
								// select variables.
								objNewVar = new global::BRASATEC.ZaldeVia.Classes.GridVariableSelect();
							}
							GridQuest.Variables.Add(objNewVar);
						}
					} else if (lCols < GridQuest.Variables.Count) {
						// They do NOT match so warn them since this is diff

						if ((System.Windows.Forms.MessageBox.Show("You currently have more rows than columns.  If you continue with this change all question settings that are currently associated with rows will become associated with columns.  Question settings for row " + (lCols + 1) + " through row " + (lRows) + " will be deleted.\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)) {
							cboQuestDirection.SelectedIndex = 0;
							return;
						}
						// Remove excess rows
						for (int i = GridQuest.Variables.Count - 1; i >= lCols; i -= 1) {
							// Removes surplus entries from the end so that Variables.Count ends
							// equal to lCols.
							GridQuest.Variables.Remove(i);
						}
					}

					// Note: This happens no matter what!!!
					GridQuest.VariableDir = global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.COLS;
					// The totals row takes over the state and text of the totals column, carrying
					// the user's choice to the side that now shows it.
					chkTotalRow.CheckState = chkTotalCol.CheckState;
					txtTotalRowLabel.Text = txtTotalColLabel.Text;

					// The pictures flip only together with VariableDir, after the switch is
					// confirmed.
					picRowDirection.Visible = false;
					picColDirection.Visible = true;
				}

				// Make sure the column list is enabled correctly
				if (ctrlColList.List != null)
					GridQuest.Variables.AllowItemTextEdit = !(ctrlColList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.CONSTRUCTED);
				// The column list now carries the question variables and the row list shows plain
				// labels.
				ctrlColList.PredefinedListCtrlExtender = GridQuest.Variables;
				ctrlRowList.PredefinedListCtrlExtender = null;

				// Refreshes the column info labels for whatever is already selected in the column
				// list.
				ctrlColList_ListItemClick(ctrlColList, new global::BRASATEC.ZaldeVia.Classes.ListItemClickEventArgs(ctrlColList.SelectedListIndices));

			}
		}

		/// <summary>
		/// Mirror of the column case: row labels placed on the Right (index 1) disable the repeat
		/// checkbox and its trailing label.
		/// </summary>
		private void cboRowLabelPos_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			chkRepeatRowLabels.Enabled = chkShowRowLabels.Checked && !(cboRowLabelPos.SelectedIndex == 1);
			lblRepeatRowLabels.Enabled = chkShowRowLabels.Checked && !(cboRowLabelPos.SelectedIndex == 1);
			chkRepeatRowLabels_CheckStateChanged(chkRepeatRowLabels, new System.EventArgs());
		}

		/// <summary>
		/// The frequency box is enabled only when labels are shown, placed at Top, and repeating is
		/// checked; any one of them false disables it.
		/// </summary>
		private void chkRepeatColLabels_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			ctrlColRepeatFrequency.Enabled = chkShowColLabels.Checked && cboColLabelPos.SelectedIndex != 1 && chkRepeatColLabels.Checked;
		}

		/// <summary>
		/// Same three-way rule for rows, with Left (index 0) as the only position that allows
		/// repeating.
		/// </summary>
		private void chkRepeatRowLabels_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			ctrlRowRepeatFrequency.Enabled = chkShowRowLabels.Checked && cboRowLabelPos.SelectedIndex != 1 && chkRepeatRowLabels.Checked;
		}

		/// <summary>
		/// Enables or disables the whole column-label group from the Show checkbox, then chains
		/// into the position handler, which chains into the repeat handler, so one call settles
		/// every dependent control.
		/// </summary>
		private void chkShowColLabels_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			ctrlColLabelFormat.Enabled = chkShowColLabels.Checked;
			chkUseAltColorForColBG.Enabled = chkShowColLabels.Checked;
			lblColLabelVAlign.Enabled = chkShowColLabels.Checked;
			cboColLabelVAlign.Enabled = chkShowColLabels.Checked;
			lblColPos[0].Enabled = chkShowColLabels.Checked;
			cboColLabelPos.Enabled = chkShowColLabels.Checked;
			lblColPos[1].Enabled = chkShowColLabels.Checked;
			// Enabling the repeat checkbox here is provisional; the position handler called next
			// disables it again when labels sit at the Bottom.
			chkRepeatColLabels.Enabled = chkShowColLabels.Checked;
			// also disable repeat freq ctrl

			cboColLabelPos_SelectedIndexChanged(cboColLabelPos, new System.EventArgs());
		}

		/// <summary>
		/// Row counterpart of chkShowColLabels_CheckStateChanged, with the same chain through
		/// position to repeat frequency.
		/// </summary>
		private void chkShowRowLabels_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			ctrlRowLabelFormat.Enabled = chkShowRowLabels.Checked;
			chkUseAltColorForRowBG.Enabled = chkShowRowLabels.Checked;
			lblRowLabelVAlign.Enabled = chkShowRowLabels.Checked;
			cboRowLabelVAlign.Enabled = chkShowRowLabels.Checked;
			lblRowPos[0].Enabled = chkShowRowLabels.Checked;
			cboRowLabelPos.Enabled = chkShowRowLabels.Checked;
			lblRowPos[1].Enabled = chkShowRowLabels.Checked;
			chkRepeatRowLabels.Enabled = chkShowRowLabels.Checked;
			// also disable repeat freq ctrl

			cboRowLabelPos_SelectedIndexChanged(cboRowLabelPos, new System.EventArgs());
		}

		/// <summary>
		/// The totals label box and its edit button follow the checkbox; the label text itself is
		/// kept when they are disabled.
		/// </summary>
		private void chkTotalCol_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			lblTotalColLabel.Enabled = chkTotalCol.Checked;
			txtTotalColLabel.Enabled = chkTotalCol.Checked;
			cmdEditTotalColLabel.Enabled = chkTotalCol.Checked;
		}

		/// <summary>
		/// Same rule for the totals row controls.
		/// </summary>
		private void chkTotalRow_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			lblTotalRowLabel.Enabled = chkTotalRow.Checked;
			txtTotalRowLabel.Enabled = chkTotalRow.Checked;
			cmdEditTotalRowLabel.Enabled = chkTotalRow.Checked;
		}

		/// <summary>
		/// The Advanced dialog gets the question's four script settings; on OK they are written
		/// straight into GridQuest rather than through Save, so they apply even if Verify would
		/// later fail.
		/// </summary>
		private void cmdAdvanced_Click(object sender, System.EventArgs e)
		{
			using (AdvancedCiWSettingsForm frmSummary = new AdvancedCiWSettingsForm() {
					ErrorMsgSettingsTabVisible = false,
					HtmlHead = GridQuest.HtmlHead,
					CallJavaScript = GridQuest.CallJavaScript,
					JavaScriptCallOrder = GridQuest.JavaScriptCallOrder,
					JavaScript = GridQuest.JavaScript
				})
			{

				// The dialog is shown with no owner window, unlike the label editors below, which
				// pass this form.
				if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frmSummary, null) == System.Windows.Forms.DialogResult.OK) {
					GridQuest.HtmlHead = frmSummary.HtmlHead;
					GridQuest.CallJavaScript = frmSummary.CallJavaScript;
					GridQuest.JavaScriptCallOrder = frmSummary.JavaScriptCallOrder;
					GridQuest.JavaScript = frmSummary.JavaScript;
				}
			}
		}

		/// <summary>
		/// Writes nothing to GridQuest. Any changes already pushed into it by Preview, Advanced, a
		/// confirmed direction switch, a rename or the skip editor's query are not undone here.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// The single-line box holds the label in its one-line form; it is expanded for the
		/// multi-line editor and folded back only on OK, so Cancel leaves the box as it was.
		/// </summary>
		private void cmdEditTotalColLabel_Click(object sender, System.EventArgs e)
		{
			using (SyntaxEditorForm frmEditText = new SyntaxEditorForm() {
					EditText = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtTotalColLabel.Text),
					Language = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.HtmlLanguage
				})
			{

				if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frmEditText, this) == System.Windows.Forms.DialogResult.OK) {
					txtTotalColLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(frmEditText.EditText);
				}
			}
		}

		/// <summary>
		/// Same round trip for the totals row label.
		/// </summary>
		private void cmdEditTotalRowLabel_Click(object sender, System.EventArgs e)
		{
			using (SyntaxEditorForm frmEditText = new SyntaxEditorForm() {
					EditText = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtTotalRowLabel.Text),
					Language = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.HtmlLanguage
				})
			{
				if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frmEditText, this) == System.Windows.Forms.DialogResult.OK) {
					txtTotalRowLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(frmEditText.EditText);
				}
			}
		}

		/// <summary>
		/// Verify may switch tabs and show a message; on false the dialog stays open and nothing is
		/// saved.
		/// </summary>
		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			if (!Verify())
				return;

			// Save runs before DialogResult is set, so the caller sees OK only with GridQuest
			// already updated.
			Save();
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Preview saves into GridQuest first, so settings the user sees there stay in the question
		/// even if the dialog is later cancelled.
		/// </summary>
		private void cmdPreview_Click(object sender, System.EventArgs e)
		{
			try {
				if (!Verify())
					return;

				Save();
				ShowPreview();
			}
            catch (global::System.Exception ex) {
				// Any exception from Verify, Save or ShowPreview ends up here and is shown to the
				// user instead of escaping the click handler.
				System.Windows.Forms.MessageBox.Show("The following preview error occurred:" + '\n' + '\n' + ex.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		private void cmdRename_Click(object sender, System.EventArgs e)
		{
			// RenameQuestion may or may not change GridQuest.Name; the lines below resync the
			// caption, both lists and the skip editor to whatever name it now holds.
			BRASATEC.ZaldeVia.Modules.StudyHelpers.RenameQuestion(this, GridQuest);

			this.Text = "Grid Question - " + GridQuest.Name;
			ctrlRowList.QuestionName = GridQuest.Name;
			ctrlColList.QuestionName = GridQuest.Name;
			ctrlSkipLogic.RenameQuestion(GridQuest.Name);
		}

		/// <summary>
		/// Shows type, required and error name for the selected columns, and only while columns
		/// hold the questions. Each field shows a value only if every selected item agrees with the
		/// first; for example selecting a Numeric and a Select column gives the multiple-types
		/// text.
		/// </summary>
		private void ctrlColList_ListItemClick(object Sender, BRASATEC.ZaldeVia.Classes.ListItemClickEventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			// The selected indices are used directly as positions in GridQuest.Variables, so the
			// list items and the variables line up one to one.
			System.Collections.Generic.List<int> alIndices = e.SelectedIndices;
			int lIndex = 0;

			// --------
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS)
				return;
			// --------

			// No selections means not applicable...blank groups out.
			if (alIndices.Count == 0) {
				lblColInfoType.Text = "Type:  <No columns selected>";
				lblColInfoRequired.Text = "Required:  <No columns selected>";
				lblColInfoErrName.Text = "Error Name:  <No columns selected>";

			} else {
				// Start with the first selected item..its easier to seek out differences this way
				bool bTypeMatch = true;
				bool bRequiredMatch = true;
				bool bErrorNameMatch = true;

				BRASATEC.ZaldeVia.Classes.GridVariableCollection objVars = GridQuest.Variables;
				// The first selected item is the baseline; the loop starts at position 1 and only
				// ever clears the three match flags.
				BRASATEC.ZaldeVia.Interfaces.IGridVariable objFirstItem = objVars[alIndices[0]];
				for (int lLoopIndex = 1; lLoopIndex < alIndices.Count; lLoopIndex++) {
					lIndex = alIndices[lLoopIndex];

					if (objFirstItem.VariableType != objVars[lIndex].VariableType) {
						bTypeMatch = false;
					}

					if (objFirstItem.Required != objVars[lIndex].Required) {
						bRequiredMatch = false;
					}

					if (objFirstItem.ErrorString != objVars[lIndex].ErrorString) {
						bErrorNameMatch = false;
					}
				}

				// ...display info
				if (bTypeMatch) {
					// A variable type not listed in this switch leaves the type label with its
					// previous text.
					switch (objFirstItem.VariableType) {
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.CONSTANT_SUM:
							lblColInfoType.Text = "Type:  Constant Sum";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.NUMERIC:
							lblColInfoType.Text = "Type:  Numeric";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.OPEN_END:
							lblColInfoType.Text = "Type:  Open-end";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.RANKING:
							lblColInfoType.Text = "Type:  Ranking";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.SELECT:
							lblColInfoType.Text = "Type:  Select";
							break;
					}
				} else {
					lblColInfoType.Text = "Type:  <Multiple types are selected>";
				}

				if (bRequiredMatch) {
					if (objFirstItem.Required) {
						lblColInfoRequired.Text = "Required:  Yes";
					} else {
						lblColInfoRequired.Text = "Required:  No";
					}
				} else {
					lblColInfoRequired.Text = "Required:  <Multiple required values are selected>";
				}

				if (bErrorNameMatch) {
					// Two error names match only when the strings are equal, compared with != on
					// the strings.
					lblColInfoErrName.Text = "Error Name:  " + objFirstItem.ErrorString;
				} else {
					lblColInfoErrName.Text = "Error Name:  <Multiple error names are selected>";
				}
			}
		}

		/// <summary>
		/// Only the new list type affects this form: it decides whether the randomize checkbox or
		/// the constructed-list note is shown.
		/// </summary>
		private void ctrlColList_ListChange(object Sender, BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeEventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			BRASATEC.ZaldeVia.Modules.EListType.Enum enumNewListType = e.enumNewListType;
			int lListSize = e.lNewListSize;
			string strListName = e.strNewListName;

			RefreshColRandomization(enumNewListType);
		}

		/// <summary>
		/// Row counterpart of ctrlColList_ListItemClick; it returns at once while columns hold the
		/// questions.
		/// </summary>
		private void ctrlRowList_ListItemClick(object Sender, BRASATEC.ZaldeVia.Classes.ListItemClickEventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			// Row indices map to GridQuest.Variables by position, as for columns.
			System.Collections.Generic.List<int> alIndices = e.SelectedIndices;
			int lIndex = 0;

			// --------
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.COLS)
				return;
			// --------

			// No selections means not applicable...blank groups out.
			if (alIndices.Count == 0) {
				lblRowInfoType.Text = "Type:  <No rows selected>";
				lblRowInfoRequired.Text = "Required:  <No rows selected>";
				lblRowInfoErrName.Text = "Error Name:  <No rows selected>";
			} else {
				// Start with the first selected item..its easier to seek out differences this way
				bool bTypeMatch = true;
				bool bRequiredMatch = true;
				bool bErrorNameMatch = true;

				BRASATEC.ZaldeVia.Classes.GridVariableCollection objVars = GridQuest.Variables;
				BRASATEC.ZaldeVia.Interfaces.IGridVariable objFirstItem = objVars[alIndices[0]];
				for (int lLoopIndex = 1; lLoopIndex < alIndices.Count; lLoopIndex++) {
					lIndex = alIndices[lLoopIndex];

					if (objFirstItem.VariableType != objVars[lIndex].VariableType) {
						bTypeMatch = false;
					}

					if (objFirstItem.Required != objVars[lIndex].Required) {
						bRequiredMatch = false;
					}

					if (objFirstItem.ErrorString != objVars[lIndex].ErrorString) {
						bErrorNameMatch = false;
					}
				}

				// ...display info
				if (bTypeMatch) {
					switch (objFirstItem.VariableType) {
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.CONSTANT_SUM:
							lblRowInfoType.Text = "Type:  Constant Sum";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.NUMERIC:
							lblRowInfoType.Text = "Type:  Numeric";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.OPEN_END:
							lblRowInfoType.Text = "Type:  Open-end";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.RANKING:
							lblRowInfoType.Text = "Type:  Ranking";
							break;
						case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.SELECT:
							lblRowInfoType.Text = "Type:  Select";
							break;
					}
				} else {
					lblRowInfoType.Text = "Type:  <Multiple types are selected>";
				}

				if (bRequiredMatch) {
					if (objFirstItem.Required) {
						lblRowInfoRequired.Text = "Required:  Yes";
					} else {
						lblRowInfoRequired.Text = "Required:  No";
					}
				} else {
					lblRowInfoRequired.Text = "Required:  <Multiple required values are selected>";
				}

				if (bErrorNameMatch) {
					lblRowInfoErrName.Text = "Error Name:  " + objFirstItem.ErrorString;
				} else {
					lblRowInfoErrName.Text = "Error Name:  <Multiple error names are selected>";
				}
			}
		}

		/// <summary>
		/// Row counterpart of ctrlColList_ListChange, updating the row randomize panel.
		/// </summary>
		private void ctrlRowList_ListChange(object Sender, BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeEventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			BRASATEC.ZaldeVia.Modules.EListType.Enum enumNewListType = e.enumNewListType;
			int lListSize = e.lNewListSize;
			string strListName = e.strNewListName;

			RefreshRowRandomization(enumNewListType);
		}

		/// <summary>
		/// The skip editor asks for the question to be valid and saved before it goes on. The
		/// result is not passed back through e.
		/// </summary>
		private void ctrlSkipLogic_QueryVerify(object Sender, BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyEventArgs e)
		{
			bool bCancel = e.bCancel;

			if (!Verify())
			{
				e.bCancel = true;
				return;
			}

			Save();
		}

		/// <summary>
		/// Fills the form from GridQuest in a fixed order: text editors, direction, formatting,
		/// then each list with its randomize panel, totals and label options, then the skip editor.
		/// Controls are mostly filled with events muted and the handlers are then run by hand, so
		/// each dependent group ends in the right enabled state whether or not a change event
		/// fired.
		/// </summary>
		private void frmGRIDForm_Load(object sender, System.EventArgs e)
		{
			// Both totals label editors use the shared HTML language; the editor dialogs opened by
			// the edit buttons use the same one.
			txtTotalRowLabel.Document.Language = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.HtmlLanguage;
			txtTotalColLabel.Document.Language = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.HtmlLanguage;

			// give the variables a pointer to the list manager
			GridQuest.Variables.ListManager = ListManager;
			// The variable collection also receives the question's name; cmdRename updates the
			// list controls and the skip editor after a rename but does not reset this value.
			GridQuest.Variables.QuestName = GridQuest.Name;

			this.Text = "Grid Question - " + GridQuest.Name;
			HelpContextId = m_strQuestionTextTabHelpId;

			// Initialize stuff
			ctrlHeader1.Initialize(GridQuest.Header1Text, this, delegate(string newValue) {
				GridQuest.Header1Text.Text = newValue;
			});
			ctrlHeader2.Initialize(GridQuest.Header2Text, this, delegate(string newValue) {
				GridQuest.Header2Text.Text = newValue;
			});
			ctrlFooter.Initialize(GridQuest.FooterText, this, delegate(string newValue) {
				GridQuest.FooterText.Text = newValue;
			});
			ctrlGridHeader.Initialize(GridQuest.GridHeaderText, this, delegate(string newValue) {
				GridQuest.GridHeaderText.Text = newValue;
			});
			ctrlGridFooter.Initialize(GridQuest.GridFooterText, this, delegate(string newValue) {
				GridQuest.GridFooterText.Text = newValue;
			});
			ctrlCornerLabel.Initialize(GridQuest.DiagLabelText, this, delegate(string newValue) {
				GridQuest.DiagLabelText.Text = newValue;
			});




			// Combo and checkbox changes made while filling the form would otherwise run handlers
			// that read controls not yet loaded. The handlers run by hand later, with the flag
			// off, once their inputs are set.
			m_bIgnoreEvents = true;
			// Set the combo box
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS) {
				cboQuestDirection.SelectedIndex = 0;
				// Both direction pictures start hidden in the designer, so only the one for the
				// stored direction is turned on here.
				picRowDirection.Visible = true;
			} else {
				cboQuestDirection.SelectedIndex = 1;
				picColDirection.Visible = true;
			}

			// The handler runs once on purpose, with the direction already matching the question,
			// so it only lays out the frames and attaches the extender to the right list.
			m_bIgnoreEvents = false;
			cboQuestDirection_SelectedIndexChanged(cboQuestDirection, new System.EventArgs());
			m_bIgnoreEvents = true;

            // Index 0 stands for rows and 1 for columns, matching the order of the combo items.
            if (this.GridQuest.AltColorDir == EGridDirection.Enum.ROWS) {
                cboAltColorDir.SelectedIndex = 0;
			} else {
				cboAltColorDir.SelectedIndex = 1;
			}

			ctlAltColor1.Color = GridQuest.AltColor1;
			ctlAltColor2.Color = GridQuest.AltColor2;

			// Free Format
			ctlQuestWidth.AllowEmpty = true;
			ctlQuestWidth.Text = GridQuest.QuestWidth;
			ctlBodyBorder.AllowEmpty = true;
			ctlBodyBorder.Text = GridQuest.BodyBorder;
			ctlBodyWidth.AllowEmpty = true;
			ctlBodyWidth.Text = GridQuest.BodyWidth;
            // A stored alignment outside these four cases leaves the combo unselected at -1, and
            // Save then leaves BodyAlign unchanged because no case matches.
            switch (GridQuest.BodyAlign) {
                case EAlign.Enum.DEFAULT:
                    cboBodyAlign.SelectedIndex = 0;
                    break;
                case EAlign.Enum.LEFT:
                    cboBodyAlign.SelectedIndex = 1;
                    break;
                case EAlign.Enum.CENTER:
                    cboBodyAlign.SelectedIndex = 2;
                    break;
                case EAlign.Enum.RIGHT:
                    cboBodyAlign.SelectedIndex = 3;
                    break;
            }

			// The labels column width is later checked by Verify against a limit of 100.
			ctlLabelsColWidth.AllowEmpty = true;
			ctlLabelsColWidth.Text = GridQuest.LabelsColWidth;
			ctlCellPadding.AllowEmpty = true;
			ctlCellPadding.Text = GridQuest.CellPadding;

			// Mobile Adaption
			chkMobileAdaption.Checked = GridQuest.UseMobileAdaption;

			// Row List
			ctrlRowList.UserControl_Initialize(0, "");
			ctrlRowList.HelpContextId = m_strRowsTabHelpId;
			ctrlRowList.ListManager = ListManager;
			ctrlRowList.QuestionName = GridQuest.Name;
			ctrlRowList.ListSuffix = "RowList";
			ctrlRowList.ListName = GridQuest.RowListName;


			//Setup randomize buttons
			RefreshRowRandomization((global::BRASATEC.ZaldeVia.Modules.EListType.Enum) ctrlRowList.List.ListType);

			// Events stay on through the totals and Show Labels settings below, so their handlers
			// may run as the values are assigned.
			m_bIgnoreEvents = false;
			// The totals row belongs only to column questions. Otherwise the box stays unchecked,
			// but the label text is still loaded so it survives a later direction switch.
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.COLS) {
				// Totals
				txtTotalRowLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(GridQuest.TotalsLabel);
				// The stored totals state belongs to the row side only when columns hold the
				// questions.
				chkTotalRow.Checked = GridQuest.IncludeTotals;
			} else {
				// With row questions the totals row is forced off, while the shared label text is
				// still loaded.
				txtTotalRowLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(GridQuest.TotalsLabel);
				chkTotalRow.CheckState = System.Windows.Forms.CheckState.Unchecked;
			}
			// Run by hand because no CheckStateChanged fires when the checkbox already held the
			// loaded state, which would leave the label box enabled wrongly.
			chkTotalRow_CheckStateChanged(chkTotalRow, new System.EventArgs());

			// Row Labels
			chkShowRowLabels.Checked = GridQuest.ShowRowLabels;
			ctrlRowLabelFormat.FormattedText = GridQuest.RowLabelText;
			chkUseAltColorForRowBG.Checked = GridQuest.UseAltColorsInRowLabels;

			// Events are muted again so the alignment and position combos load without running the
			// position handler before the repeat state is known.
			m_bIgnoreEvents = true;
            switch (GridQuest.RowLabelVAlign) {
                case EAlign.Enum.DEFAULT:
                    cboRowLabelVAlign.SelectedIndex = 0;
                    break;
                case EAlign.Enum.TOP:
                    cboRowLabelVAlign.SelectedIndex = 1;
                    break;
                case EAlign.Enum.MIDDLE:
                    cboRowLabelVAlign.SelectedIndex = 2;
                    break;
                case EAlign.Enum.BOTTOM:
                    cboRowLabelVAlign.SelectedIndex = 3;
                    break;
            }

			// Random stuff
			chkRandomizeRows.Checked = GridQuest.RandomizeRows;
            // Any stored row label position other than LEFT loads as Right (index 1).
            if (GridQuest.RowLabelPos == EAlign.Enum.LEFT) {
                cboRowLabelPos.SelectedIndex = 0;
            } else {
                cboRowLabelPos.SelectedIndex = 1;
            }

			// The stored frequency is loaded only when repeating is on; otherwise the box keeps
			// its current value, and Save writes that value back either way.
			if (GridQuest.RepeatRowLabels) {
				chkRepeatRowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
				// The value must lie between the box's Minimum and its designer Maximum of 999, or
				// NumericUpDown rejects the assignment.
				ctrlRowRepeatFrequency.Value = GridQuest.RowRepeatFrequency;
			} else {
				// Events are turned on for just this change so the repeat-frequency box is
				// disabled to match.
				m_bIgnoreEvents = false;
				chkRepeatRowLabels.CheckState = System.Windows.Forms.CheckState.Unchecked;
				m_bIgnoreEvents = true;
			}

			// Force the controls to enable or disable correctly
			m_bIgnoreEvents = false;
			chkShowRowLabels_CheckStateChanged(chkShowRowLabels, new System.EventArgs());
			m_bIgnoreEvents = true;

			// Col List
			ctrlColList.UserControl_Initialize(0, "");
			// The column list is also given the rows help topic; the rows and columns constants
			// hold the same id.
			ctrlColList.HelpContextId = m_strRowsTabHelpId;
			ctrlColList.ListManager = ListManager;
			ctrlColList.QuestionName = GridQuest.Name;
			ctrlColList.ListSuffix = "ColList";
			// As for rows, ctrlColList.List is read right after, so the column list name has to
			// resolve here.
			ctrlColList.ListName = GridQuest.ColListName;

			//Setup randomize buttons
			RefreshColRandomization((global::BRASATEC.ZaldeVia.Modules.EListType.Enum) ctrlColList.List.ListType);

			// Events are on for the totals and Show Labels settings, as in the row section.
			m_bIgnoreEvents = false;
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS) {
				// Totals
				txtTotalColLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(GridQuest.TotalsLabel);
				// The stored totals state belongs to the column side only when rows hold the
				// questions.
				chkTotalCol.Checked = GridQuest.IncludeTotals;
			} else {
				txtTotalColLabel.Text = BRASATEC.ZaldeVia.Modules.StringHelpers.MultiToSingleLine(GridQuest.TotalsLabel);
				chkTotalCol.CheckState = System.Windows.Forms.CheckState.Unchecked;
			}
			chkTotalCol_CheckStateChanged(chkTotalCol, new System.EventArgs());

			// Col Labels
			chkShowColLabels.Checked = GridQuest.ShowColLabels;
			// Muted from here so the label format, alignment and position load without running the
			// position handler early.
			m_bIgnoreEvents = true;
			ctrlColLabelFormat.FormattedText = GridQuest.ColLabelText;
			chkUseAltColorForColBG.Checked = GridQuest.UseAltColorsInColLabels;
            switch (GridQuest.ColLabelVAlign) {
                case EAlign.Enum.DEFAULT:
                    cboColLabelVAlign.SelectedIndex = 0;
                    break;
                case EAlign.Enum.TOP:
                    cboColLabelVAlign.SelectedIndex = 1;
                    break;
                case EAlign.Enum.MIDDLE:
                    cboColLabelVAlign.SelectedIndex = 2;
                    break;
                case EAlign.Enum.BOTTOM:
                    cboColLabelVAlign.SelectedIndex = 3;
                    break;
            }

			// Random stuff
			chkRandomizeCols.Checked = GridQuest.RandomizeCols;
            // Any stored column label position other than TOP loads as Bottom (index 1).
            if (GridQuest.ColLabelPos == EAlign.Enum.TOP) {
                cboColLabelPos.SelectedIndex = 0;
            } else {
                cboColLabelPos.SelectedIndex = 1;
            }

			// Same rule as for rows: the frequency is loaded only with repeating on.
			if (GridQuest.RepeatColLabels) {
				chkRepeatColLabels.CheckState = System.Windows.Forms.CheckState.Checked;
				ctrlColRepeatFrequency.Value = GridQuest.ColRepeatFrequency;
			} else {
				m_bIgnoreEvents = false;
				chkRepeatColLabels.CheckState = System.Windows.Forms.CheckState.Unchecked;
				m_bIgnoreEvents = true;
			}

			// Force the controls to enable or disable correctly
			m_bIgnoreEvents = false;
			chkShowColLabels_CheckStateChanged(chkShowColLabels, new System.EventArgs());
			m_bIgnoreEvents = true;

			// Skips
			ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
			ctrlSkipLogic.QuestionNames = QuestionNames;
			ctrlSkipLogic.QuestionTypes = QuestionTypes;
			ctrlSkipLogic.Skips = GridQuest.Skips;
			ctrlSkipLogic.QuestionView = GridQuest.Name;
            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

			// From here on, user changes run the handlers normally.
			m_bIgnoreEvents = false;
			 
			// The frequency box and its trailing label are placed after the checkbox, whose width
			// comes from AutoSize on its text.
			ctrlRowRepeatFrequency.Left = chkRepeatRowLabels.Right + 5;
			// The trailing label is placed after the frequency box, so the box must be moved
			// first.
			lblRepeatRowLabels.Left = ctrlRowRepeatFrequency.Right + 5;
			ctrlColRepeatFrequency.Left = chkRepeatColLabels.Right + 5;
			lblRepeatColLabels.Left = ctrlColRepeatFrequency.Right + 5;
		}

		private void tabSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Leaving the rows or columns tab with an invalid list forces the user back. Setting
			// SelectedIndex re-raises this event, and the flag stops that nested call from
			// verifying again or reloading the list.
			if (!m_bIgnoreTabClickVerify) {
				switch (m_lPrevTab) {
					// Only the rows and columns tabs are checked on leave; leaving any other tab
					// goes through freely.
					case m_lRowsTab:
						if (!ctrlRowList.Verify()) {
							m_bIgnoreTabClickVerify = true;
							tabSettings.SelectedIndex = m_lRowsTab;
							m_bIgnoreTabClickVerify = false;
							return;
						} else {
							// SAVE THE CONTROL!!!
							ctrlRowList.Save();
						}
						// Reached after a passing check and save, so the switch to the new tab is
						// allowed.
						break;
					case m_lColumnsTab:
						if (!ctrlColList.Verify()) {
							m_bIgnoreTabClickVerify = true;
							tabSettings.SelectedIndex = m_lColumnsTab;
							m_bIgnoreTabClickVerify = false;
							return;
						} else {
							// SAVE THE CONTROL!!!
							ctrlColList.Save();
						}
						break;
				}
			}

			// m_lPrevTab is set only after a successful leave, so a blocked switch keeps the list
			// tab as the one to verify next time.
			m_lPrevTab = tabSettings.SelectedIndex;

			// Each tab sets the help topic used when help is requested for the form.
			switch (tabSettings.SelectedIndex) {
				case m_lQuestionTextTab:
					HelpContextId = m_strQuestionTextTabHelpId;
					break;
				case m_lGridTextTab:
					HelpContextId = m_strGridTextTabHelpId;
					break;
				case m_lRowsTab:
					HelpContextId = m_strRowsTabHelpId;
					// The list reloads on entry so that edits saved from the other tab show up.
					if (!m_bIgnoreTabClickVerify) {
						// Skipped during code-driven jumps, so Verify moving to this tab does not
						// reload the list the user must correct.
						ctrlRowList.ReloadList();
					}
					break;
				case m_lColumnsTab:
					HelpContextId = m_strColumnsTabHelpId;
					if (!m_bIgnoreTabClickVerify) {
						ctrlColList.ReloadList();
					}
					break;
				case m_lFormatTab:
					HelpContextId = m_strFormatTabHelpId;
					break;
				case m_lSkipLogicTab:
					HelpContextId = m_strSkipLogicTabHelpId;
					break;
			}
		}
		#endregion

		#region "Private Functions"
		/// <summary>
		/// Marking the event handled stops any further default help processing after the topic is
		/// shown.
		/// </summary>
		private void frmGRIDForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

        /// <summary>
        /// Opens a fixed help topic; GetControls also exposes this picture box together with this
        /// handler.
        /// </summary>
        private void imgMobileAdaptation_Click(object sender, System.EventArgs e)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic("HID_WEB_GRID_MOBILE");
        }

        /// <summary>
        /// A predefined list shows the randomize checkbox panel; any other type hides it and shows
        /// a note. Save reads chkRandomizeCols only for predefined lists, so a hidden checkbox
        /// never changes the stored flag.
        /// </summary>
        private void RefreshColRandomization(global::BRASATEC.ZaldeVia.Modules.EListType.Enum enumListType) {
			if (enumListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED) {
				picRandCols.Visible = true;
				lblRandColsHelp.Visible = false;
			} else {
				picRandCols.Visible = false;
				lblRandColsHelp.Visible = true;
				lblRandColsHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
			}
		}

		/// <summary>
		/// Row counterpart of RefreshColRandomization.
		/// </summary>
		private void RefreshRowRandomization(global::BRASATEC.ZaldeVia.Modules.EListType.Enum enumListType) {
			if (enumListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED) {
				picRandRows.Visible = true;
				lblRandRowsHelp.Visible = false;
			} else {
				picRandRows.Visible = false;
				lblRandRowsHelp.Visible = true;
				lblRandRowsHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
			}
		}

		/// <summary>
		/// Copies every control back into GridQuest and saves both list controls; each caller in
		/// this form runs Verify first. Label text, alignment and alt-colour options are written
		/// only when their labels are shown, so hiding labels keeps the older values in the
		/// question.
		/// </summary>
		public void Save()
		{
			// The six formatted texts are replaced by the editors' current objects.
			GridQuest.Header1Text = ctrlHeader1.FormattedText;
			GridQuest.Header2Text = ctrlHeader2.FormattedText;
			GridQuest.FooterText = ctrlFooter.FormattedText;
			GridQuest.GridHeaderText = ctrlGridHeader.FormattedText;
			GridQuest.GridFooterText = ctrlGridFooter.FormattedText;
			GridQuest.DiagLabelText = ctrlCornerLabel.FormattedText;

			// Free Format settings
			GridQuest.QuestWidth = ctlQuestWidth.Text;
			GridQuest.BodyBorder = ctlBodyBorder.Text;
			GridQuest.BodyWidth = ctlBodyWidth.Text;
            // An unselected combo (index -1) matches no case and leaves BodyAlign as it was.
            switch (cboBodyAlign.SelectedIndex) {
                case 0:
                    GridQuest.BodyAlign = EAlign.Enum.DEFAULT;
                    break;
                case 1:
                    GridQuest.BodyAlign = EAlign.Enum.LEFT;
                    break;
                case 2:
                    GridQuest.BodyAlign = EAlign.Enum.CENTER;
                    break;
                case 3:
                    GridQuest.BodyAlign = EAlign.Enum.RIGHT;
                    break;
            }
			GridQuest.LabelsColWidth = ctlLabelsColWidth.Text;
			GridQuest.CellPadding = ctlCellPadding.Text;

            // Index 0 means rows and any other index means columns, the same mapping Load uses.
            if (cboAltColorDir.SelectedIndex == 0) {
                GridQuest.AltColorDir = EGridDirection.Enum.ROWS;
            } else {
                GridQuest.AltColorDir = EGridDirection.Enum.COLS;
            }
			GridQuest.AltColor1 = ctlAltColor1.Color;
			GridQuest.AltColor2 = ctlAltColor2.Color;

            // This normally already matches VariableDir, since a confirmed switch sets it and a
            // declined one puts the combo back.
            if (cboQuestDirection.SelectedIndex == 0) {
                GridQuest.VariableDir = EGridDirection.Enum.ROWS;
            } else {
				GridQuest.VariableDir = EGridDirection.Enum.COLS;
			}

			// Mobile Adaption
			GridQuest.UseMobileAdaption = chkMobileAdaption.Checked;

			// Row Items
			ctrlRowList.Save();
			// Saved after ctrlRowList.Save, so the name read here is the one the list control ends
			// with.
			GridQuest.RowListName = ctrlRowList.ListName;

			// The totals fields belong to whichever side shows them: the row totals with column
			// questions and the column totals with row questions. Only one side writes
			// IncludeTotals and TotalsLabel.
			if (cboQuestDirection.SelectedIndex == 1) {
				// Totals
				GridQuest.IncludeTotals = chkTotalRow.Checked;
				GridQuest.TotalsLabel = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtTotalRowLabel.Text);
			}

			// When labels are hidden only ShowRowLabels is written; text, alternate colour and
			// alignment keep their earlier values.
			if (chkShowRowLabels.Checked) {
				GridQuest.ShowRowLabels = true;
				GridQuest.RowLabelText = ctrlRowLabelFormat.FormattedText;
				GridQuest.UseAltColorsInRowLabels = chkUseAltColorForRowBG.Checked;
                switch (cboRowLabelVAlign.SelectedIndex) {
                    case 0:
                        GridQuest.RowLabelVAlign = EAlign.Enum.DEFAULT;
                        break;
                    case 1:
                        GridQuest.RowLabelVAlign = EAlign.Enum.TOP;
                        break;
                    case 2:
                        GridQuest.RowLabelVAlign = EAlign.Enum.MIDDLE;
                        break;
                    case 3:
                        GridQuest.RowLabelVAlign = EAlign.Enum.BOTTOM;
                        break;
                }
			} else {
				GridQuest.ShowRowLabels = false;
			}
			
			// The randomize flag is saved only for predefined lists. For a constructed list the
			// stored value stays as it was, because the checkbox is hidden.
			if (ctrlRowList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED) {
				GridQuest.RandomizeRows = chkRandomizeRows.Checked;
			}
			

			// Repeat settings are saved even when labels are hidden or the controls are disabled.
			GridQuest.RepeatRowLabels = chkRepeatRowLabels.Checked;
			// The decimal Value is converted to a whole number for the question.
			GridQuest.RowRepeatFrequency = System.Convert.ToInt32(ctrlRowRepeatFrequency.Value);
            if (cboRowLabelPos.SelectedIndex == 0) {
                GridQuest.RowLabelPos = EAlign.Enum.LEFT;
            } else {
                GridQuest.RowLabelPos = EAlign.Enum.RIGHT;
            }

			// Col Items
			ctrlColList.Save();
			// Saved after ctrlColList.Save, like the row list name.
			GridQuest.ColListName = ctrlColList.ListName;

			// With row questions the totals come from the column side, the only other writer of
			// IncludeTotals and TotalsLabel.
			if (cboQuestDirection.SelectedIndex == 0) {
				// Totals
				GridQuest.IncludeTotals = chkTotalCol.Checked;
				GridQuest.TotalsLabel = BRASATEC.ZaldeVia.Modules.StringHelpers.SingleToMultiLine(txtTotalColLabel.Text);
			}

			// Same rule as for rows: hiding column labels keeps the older text, colour and
			// alignment.
			if (chkShowColLabels.Checked) {
				GridQuest.ShowColLabels = true;
				GridQuest.ColLabelText = ctrlColLabelFormat.FormattedText;
				GridQuest.UseAltColorsInColLabels = chkUseAltColorForColBG.Checked;
                switch (cboColLabelVAlign.SelectedIndex) {
                    case 0:
                        GridQuest.ColLabelVAlign = EAlign.Enum.DEFAULT;
                        break;
                    case 1:
                        GridQuest.ColLabelVAlign = EAlign.Enum.TOP;
                        break;
                    case 2:
                        GridQuest.ColLabelVAlign = EAlign.Enum.MIDDLE;
                        break;
                    case 3:
                        GridQuest.ColLabelVAlign = EAlign.Enum.BOTTOM;
                        break;
                }
			} else {
				GridQuest.ShowColLabels = false;
			}

			if (ctrlColList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED) {
				GridQuest.RandomizeCols = chkRandomizeCols.Checked;
			}

			// Written regardless of whether column labels are shown.
			GridQuest.RepeatColLabels = chkRepeatColLabels.Checked;
			GridQuest.ColRepeatFrequency = System.Convert.ToInt32(ctrlColRepeatFrequency.Value);
            if (cboColLabelPos.SelectedIndex == 0) {
                GridQuest.ColLabelPos = EAlign.Enum.TOP;
            } else {
                GridQuest.ColLabelPos = EAlign.Enum.BOTTOM;
            }

		}

		/// <summary>
		/// Previews this question alone inside a clone of the current study; the caller in this
		/// form saves first, so the clone reflects the current controls.
		/// </summary>
		public void ShowPreview()
		{
            global::BRASATEC.ZaldeVia.Classes.IListManager objPreviewListManager = null;
			// The preview uses a clone of the study with this question added, so the real study is
			// not changed. The list manager is swapped to the dialog's own, which holds unsaved
			// list edits, and is always put back in finally, even when the preview throws.
			try {
				// Clone the study for the preview:
                global::BRASATEC.ZaldeVia.Classes.Study objPreviewStudy = global::BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study.GetPreviewClone();

				// Now add this question:
                objPreviewStudy.QuestionManager.Add(GridQuest.Clone());

				// Now, create the preview
				objPreviewListManager = global::BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study.ListManager;
                // From here until finally, code that reads the study's list manager gets this
                // dialog's ListManager.
                global::BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study.ListManager = ListManager;

                // The form's license manager is passed to the preview manager.
                global::BRASATEC.ZaldeVia.Classes.PreviewManager objPreviewManager = new global::BRASATEC.ZaldeVia.Classes.PreviewManager(_licenseManager);
                objPreviewManager.PreviewStudy(objPreviewStudy, BRASATEC.ZaldeVia.Modules.EPreviewType.Enum.QUESTION, 0);
			} finally {
				// If the swap was never reached, objPreviewListManager is still null, so nothing
				// is put back.
				if (objPreviewListManager != null) {
					// Replace the original list manager so it is updated correctly...
					global::BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study.ListManager = objPreviewListManager;
				}
			}
		}

		/// <summary>
		/// Checks every tab, not just the visible one, and on the first failure switches to the tab
		/// holding the bad value and returns false, so Save never runs on a half-valid form. Each
		/// tab switch sets m_bIgnoreTabClickVerify so tabSettings_SelectedIndexChanged does not
		/// verify and reload the lists again while the jump happens.
		/// </summary>
		public bool Verify() {
            // Typed holders for casts inside the variable loop; tempList is reused both for list
            // sizes and for combo-ranking lists.
            global::BRASATEC.ZaldeVia.Classes.PredefinedList tempList = null;
            global::BRASATEC.ZaldeVia.Classes.GridVariableNumeric objVarNumeric = null;
            global::BRASATEC.ZaldeVia.Classes.GridVariableOpenEnd objVarOpen = null;
            global::BRASATEC.ZaldeVia.Classes.GridVariableSelect objVarSelect = null;


			// Tab to jump to when a variable fails: the list tab that holds the questions.
			int lListTabIndex = 0;

			// The list on the current tab is checked first, with no tab switch, so its error shows
			// where the user already is. Both lists are checked again below whichever tab is
			// showing.
			if (tabSettings.SelectedIndex == m_lRowsTab) {
                    if (!ctrlRowList.Verify()) {
						return false;
					}
			} else if (tabSettings.SelectedIndex == m_lColumnsTab) {
                if (!ctrlColList.Verify()) {
                    return false;
                }
			}

            // The labels column width is checked before the lists, so an out-of-range value sends
            // the user to the Format tab even when a list also has an error.
            if (!ctlLabelsColWidth.VerifyLessThanOrEqual(lblLabelsColWidth.Text, 100)) {
                m_bIgnoreTabClickVerify = true;
                tabSettings.SelectedIndex = m_lFormatTab;
                m_bIgnoreTabClickVerify = false;
                ctlLabelsColWidth.Focus();
                return false;
            }

			// No matter what, verify the rows list...
			if (!ctrlRowList.Verify()) {
				// The flag stops the tab handler from verifying and saving the tab being left, and
				// from reloading the row list, during this jump.
				m_bIgnoreTabClickVerify = true;
				tabSettings.SelectedIndex = m_lRowsTab;
				m_bIgnoreTabClickVerify = false;
				// Focus goes to the list control after the jump so the user lands on the failing
				// list.
				ctrlRowList.Focus();
				return false;
			}

			// The frequency counts only when labels are shown and repeating is on; with both true,
			// a value of 0 is rejected.
			if (chkShowRowLabels.Checked && chkRepeatRowLabels.Checked && ctrlRowRepeatFrequency.Value < 1) {
				m_bIgnoreTabClickVerify = true;
				tabSettings.SelectedIndex = m_lRowsTab;
				m_bIgnoreTabClickVerify = false;
				System.Windows.Forms.MessageBox.Show("The value for \"" + chkRepeatRowLabels.Text + " ___" + lblRepeatRowLabels.Text + "\" must be greater than 0.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				ctrlRowRepeatFrequency.Focus();
				return false;
			}

			// No matter what, verify the col list...
			if (!ctrlColList.Verify()) {
				// Same jump pattern for the column list.
				m_bIgnoreTabClickVerify = true;
				tabSettings.SelectedIndex = m_lColumnsTab;
				m_bIgnoreTabClickVerify = false;
				ctrlColList.Focus();
				return false;
			}

			// Same frequency rule for column labels.
			if (chkShowColLabels.Checked && chkRepeatColLabels.Checked && ctrlColRepeatFrequency.Value < 1) {
				m_bIgnoreTabClickVerify = true;
				tabSettings.SelectedIndex = m_lColumnsTab;
				m_bIgnoreTabClickVerify = false;
				System.Windows.Forms.MessageBox.Show("The value for \"" + chkRepeatColLabels.Text + "___" + lblRepeatColLabels.Text + "\" must be greater than 0.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				ctrlColRepeatFrequency.Focus();
				return false;
			}

			// No matter what, Verify the skip logic...
			if (!ctrlSkipLogic.Verify()) {
				m_bIgnoreTabClickVerify = true;
				tabSettings.SelectedIndex = m_lSkipLogicTab;
				m_bIgnoreTabClickVerify = false;
				return false;
			}

			// lListSize is the response-option count used by the ranking checks and by the
			// single-input warning further down.
			int lIndex = 0;
			int lListSize = 0;
			// The number of response options for each row or column question is the size of the
			// other list. With rows as questions this is the column count. A constructed list is
			// measured by its parent list, and a missing parent counts as 0.
			if (GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS) {
				// With row questions the response options are the columns; a predefined list is
				// cast and counted, a constructed one measured by its parent.
				tempList = ctrlColList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED ? (BRASATEC.ZaldeVia.Classes.PredefinedList) ctrlColList.List : ListManager.GetParentListByName(ctrlColList.List.Name);
				lListSize = tempList != null ? tempList.Count : 0;
				// Errors in row questions send the user to the Rows tab, and errors in column
				// questions to the Columns tab.
				lListTabIndex = m_lRowsTab;
			} else {
				tempList = ctrlRowList.List.ListType == global::BRASATEC.ZaldeVia.Modules.EListType.Enum.PREDEFINED ? (BRASATEC.ZaldeVia.Classes.PredefinedList) ctrlRowList.List : ListManager.GetParentListByName(ctrlRowList.List.Name);
				lListSize = tempList != null ? tempList.Count : 0;
				lListTabIndex = m_lColumnsTab;
			}
			// Used in messages as, for example, "Row 3" for the variable at index 2.
			string strSingular = GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS ? "Row" : "Column";
            string strOppositeSingular = GridQuest.VariableDir == global::BRASATEC.ZaldeVia.Modules.EGridDirection.Enum.ROWS ? "Column" : "Row";

			// go through the variables, okay?
			for (lIndex = 0; lIndex < GridQuest.Variables.Count; lIndex++) {
				// Each case casts to the concrete class that matches the variable's type, so the
				// check relies on every variable's class agreeing with its VariableType.
				global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum enumType = GridQuest.Variables[lIndex].VariableType;

				switch (enumType) {
					case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.SELECT:
						// Only check-box selects with a range rule are tested; other select
						// settings are not inspected here.
						objVarSelect = (BRASATEC.ZaldeVia.Classes.GridVariableSelect) GridQuest.Variables[lIndex];
						int lMaxChecks = 0, lMinChecks = 0;
						// Only check-box selects with a range are compared, and only when both
						// limits parse as whole numbers. A blank or non-numeric limit skips the
						// check. For example, min 3 and max 2 fails.
						if (objVarSelect.SelectType == BRASATEC.ZaldeVia.Modules.ESelectQuestionType.Enum.CHECK && objVarSelect.CheckVerType == BRASATEC.ZaldeVia.Modules.ECheckVerificationType.Enum.RANGE && int.TryParse(objVarSelect.MaxChecks, out lMaxChecks) && int.TryParse(objVarSelect.MinChecks, out lMinChecks) && lMaxChecks < lMinChecks) {
							// The first failing variable stops the check; later variables are not
							// examined.
							m_bIgnoreTabClickVerify = true;
							tabSettings.SelectedIndex = lListTabIndex;
							m_bIgnoreTabClickVerify = false;
                            System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The value specified for the maximum number of checks is less than the value specified for the minimum number of checks." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
							return false;
						}
						break;
					case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.NUMERIC:
						// A numeric variable is checked only when both bounds parse as numbers.
						objVarNumeric = (BRASATEC.ZaldeVia.Classes.GridVariableNumeric) GridQuest.Variables[lIndex];
						double dLower = 0;
						double dUpper = 0;

						// If either bound is blank or not a number, neither the range check nor
						// the N/A check runs.
						if (BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarNumeric.MaxValue, out dUpper, false) && BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarNumeric.MinValue, out dLower, false)) {
							// For example, max 5 with min 10 fails, while equal bounds such as 5
							// and 5 pass.
							if (dUpper < dLower) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The value specified for the maximum value is less than the value specified for the minimum value." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}

							// The N/A check needs the bounds parsed above, which is why it sits
							// inside the same block.
							double dNa = 0;
							// The N/A code must fall outside the allowed range. With min 0 and max
							// 10, an N/A of 99 passes and an N/A of 5 fails. The bounds are
							// inclusive, so 10 also fails.
							if (BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarNumeric.NAValue, out dNa, false) && dNa <= dUpper && dNa >= dLower) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The value specified for the N/A value cannot be between the minimum value and the maximum value." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
						}
						break;
					case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.RANKING:
						// Ranking checks use lListSize unless the ranking takes its options from
						// its own combo list.
						BRASATEC.ZaldeVia.Classes.GridVariableRanking objVarRanking = (BRASATEC.ZaldeVia.Classes.GridVariableRanking) GridQuest.Variables[lIndex];

						// With RankAllItems set, none of the ranking checks below run.
						if (!objVarRanking.RankAllItems) {
							// The trimmed text is compared with "0", so an entry such as "00" is
							// not caught here.
							if (objVarRanking.RequireResponse && objVarRanking.MinRankNumItems.Trim() == "0") {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  Require Response cannot be checked when the minimum number of items to rank is 0." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
							// Starts as the size of the opposite list, measured before the loop.
							int lItemRows = lListSize;
							// A combo-style ranking takes its options from its own list, not from
							// the opposite grid dimension.
							if (objVarRanking.RankType == BRASATEC.ZaldeVia.Modules.ERankingType.Enum.COMBO) {
								tempList = ListManager.GetParentListByName(objVarRanking.ComboList);
								lItemRows = tempList != null ? tempList.Count : 0;
							}
							// Zero options fails even when the minimum and maximum are blank; a
							// combo list that cannot be found counts as 0.
							if (lItemRows == 0) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The number of response options cannot be 0." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
							double dMin = 0;
							// The minimum may be 0 and the maximum must be at least 1. With 5
							// options, min 0..5 and max 1..5 are accepted.
							if (BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarRanking.MinRankNumItems, out dMin, false) && (dMin < 0 || dMin > lItemRows)) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The minimum number of items to rank cannot be less than 0 or more than the number of response options." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
							double dMax = 0;
							// For example, with 4 options a maximum of 0 or 5 fails, and 1 to 4
							// passes.
							if (BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarRanking.MaxRankNumItems, out dMax, false) && (dMax < 1 || dMax > lItemRows)) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The maximum number of items to rank cannot be less than 1 or more than the number of response options." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
							// dMin and dMax keep the values parsed by the two checks above, so
							// this only compares numbers that both parsed.
							if (BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarRanking.MinRankNumItems, false) && BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(objVarRanking.MaxRankNumItems, false) && dMin > dMax) {
								m_bIgnoreTabClickVerify = true;
								tabSettings.SelectedIndex = lListTabIndex;
								m_bIgnoreTabClickVerify = false;
                                System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The minimum number of items to rank cannot be greater than the maximum number of items to rank." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
								return false;
							}
						}
						break;
					case global::BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.OPEN_END:
						// The character limits are compared only when a response is required.
						objVarOpen = (BRASATEC.ZaldeVia.Classes.GridVariableOpenEnd) GridQuest.Variables[lIndex];
						// The non-short-circuit & evaluates both sides, but the result matches &&.
						// The rule applies only when a response is required.
						if (objVarOpen.MaxChars < objVarOpen.MinChars & objVarOpen.RequireResponse) {
							m_bIgnoreTabClickVerify = true;
							tabSettings.SelectedIndex = lListTabIndex;
							m_bIgnoreTabClickVerify = false;
							System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " has an error.  The value specified for the maximum number of characters is less than the value specified for the minimum number of characters." + '\n' + '\n' + "Please fix this error.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
							return false;
						}
						break;
				}
			}


			// Now check for equal # of Input Rows and Constant Sum
			for (lIndex = 0; lIndex < GridQuest.Variables.Count; lIndex++) {
				// A constant sum or ranking across a single input needs little thought from the
				// respondent, so the user is warned. Answering No lets the save go ahead, and Yes
				// jumps to the direction setting.
				if (GridQuest.Variables[lIndex].VariableType == BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.CONSTANT_SUM | GridQuest.Variables[lIndex].VariableType == BRASATEC.ZaldeVia.Modules.EGridVariableType.Enum.RANKING) {
					// lListSize is the opposite-list size worked out above; with one column and
					// two constant-sum rows the question is asked once for each such row until the
					// user answers Yes.
					if (lListSize == 1) {
						if ((System.Windows.Forms.MessageBox.Show(strSingular + " " + (lIndex + 1) + " is either a constant sum or a ranking type variable and your grid currently has only one input " + strOppositeSingular + ".  We recommend that you verify the question direction and/or add more input " + strOppositeSingular + "s.\n\nWould you like to verify the settings for this question now?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)) {
							m_bIgnoreTabClickVerify = true;
							tabSettings.SelectedIndex = m_lFormatTab;
							m_bIgnoreTabClickVerify = false;
							// Focus lands on the direction combo on the Format tab so the user can
							// change it.
							cboQuestDirection.Focus();
							return false;
						}
					}
				}
			}

			// Reached only when every check passed and every warning was answered No.
			return true;
		}


		#region Jint Control Method
		/// <summary>
		/// The controls are exposed to the script host by stable names. Only those on the current
		/// tab, plus the buttons shared by all tabs, are given. Rows and Columns reuse the same
		/// names, which is safe because only one of those tabs is listed at a time.
		/// </summary>
		public global::System.Collections.Generic.IEnumerable<global::AldeTix.Wcf.Interfaces.IJintControl> GetControls()
		{
			// As an iterator, the method reads tabSettings.SelectedIndex only when the caller
			// enumerates this far, not when GetControls is first called.
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormGridQuestionSettings");
			// The tab control and the form-level buttons below are listed whatever tab is showing,
			// because they sit outside the tab pages.
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsTabControl(tabSettings, "TabsGridQuestionSettings");
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdRename, "ButtonRename");
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdPreview, "ButtonPreview");
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdOk, "ButtonOK");
			yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdCancel, "ButtonCancel");

			// Case values are the tab indices also held in the m_l...Tab constants.
			switch (tabSettings.SelectedIndex)
			{
				case 0:
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlHeader1.cmdEditText, "ButtonEditHeader1");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlHeader2.cmdEditText, "ButtonEditHeader2");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlFooter.cmdEditText, "ButtonEditFooter");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
					break;
				case 1:
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlGridHeader.cmdEditText, "ButtonEditGridHeader");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlGridHeader.ctlFormat.btFormat, "ButtonFormatGridHeader");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlGridFooter.cmdEditText, "ButtonEditGridFooter");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlGridFooter.ctlFormat.btFormat, "ButtonFormatGridFooter");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlCornerLabel.cmdEditText, "ButtonEditCornerLabel");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlCornerLabel.ctlFormat.btFormat, "ButtonFormatCornerLabel");
					break;
				case 2:
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlBodyWidth, "TextboxBodyWidth");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlBodyBorder, "TextboxBodyBorder");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboBodyAlign, "ComboboxBodyAlignment");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlLabelsColWidth, "TextboxWidthLabelsColumn");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlCellPadding, "TextboxCellPadding");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboAltColorDir, "ComboboxAltColorDirection");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkMobileAdaption, "CheckboxMobileGrid");
					// The picture box is passed with its click handler, which opens the mobile
					// help topic.
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsPictureBox(imgMobileAdaptation, imgMobileAdaptation_Click, "ButtonMobileGridHelp");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboQuestDirection, "ComboboxQuestionDirection");
					break;
				case 3:
					// The row tab entries use the same names as the column tab entries further
					// down.
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRandomizeRows, "CheckboxRandomize");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkShowRowLabels, "CheckboxShowLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlRowLabelFormat.btFormat, "ButtonFormatLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkUseAltColorForRowBG, "CheckboxAltColorBackground");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboRowLabelVAlign, "ComboboxVerticalAlignment");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboRowLabelPos, "ComboboxPositionLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRepeatRowLabels, "CheckboxRepeatLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsNumericUpDown(ctrlRowRepeatFrequency, "NumericRepeatLabelEvery");
					// The totals controls are listed only for the side that shows them in this
					// direction.
					if (cboQuestDirection.SelectedIndex == 1)
					{
						// With column questions the totals row is the one shown, so its checkbox
						// and edit button are listed here.
						yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkTotalRow, "CheckboxIncludeTotals");
						yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditTotalRowLabel, "ButtonEditTotalsLabel");
					}
					break;
				case 4:
					// Same names as the row tab, reused for the column controls.
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRandomizeCols, "CheckboxRandomize");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkShowColLabels, "CheckboxShowLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlColLabelFormat.btFormat, "ButtonFormatLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkUseAltColorForColBG, "CheckboxAltColorBackground");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboColLabelVAlign, "ComboboxVerticalAlignment");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(cboColLabelPos, "ComboboxPositionLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRepeatColLabels, "CheckboxRepeatLabels");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsNumericUpDown(ctrlColRepeatFrequency, "NumericRepeatLabelEvery");
					// With row questions the totals column is the one shown, so its controls are
					// listed.
					if (cboQuestDirection.SelectedIndex == 0)
					{
						yield return new global::AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkTotalCol, "CheckboxIncludeTotals");
						yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditTotalColLabel, "ButtonEditTotalsLabel");
					}
					break;
				case 5:
					// The skip editor's inner controls are listed directly, using the control
					// fields the skip editor exposes.
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsListView(ctrlSkipLogic.lvSkips, "ListViewSkips");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdCut, "ButtonCut");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdCopy, "ButtonCopy");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdPaste, "ButtonPaste");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdAdd, "ButtonAdd");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdDelete, "ButtonDelete");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdImport, "ButtonImport");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdExport, "ButtonExport");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsRadioButton(ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsRadioButton(ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdVerify, "ButtonVerify");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
					yield return new global::AldeTix.Wcf.Classes.JintWinFormsTextBox(ctrlSkipLogic.txtComment, "TextboxComment");
					break;
			}
		}
		#endregion
        #endregion

		#region Designer Generated
        #region Constructor

        /// <summary>
        /// The two services are kept for Load and ShowPreview; both label arrays are filled after
        /// InitializeComponent, because their label fields are null until it runs.
        /// </summary>
        public frmGRIDForm(global::WPF.Core.IDialogService dialogService, global::ZalmeRex.Core.ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            // Creates every control and attaches all event handlers of this class.
            InitializeComponent();

            // Must follow InitializeComponent; before it, _lblRowPos_0 and _lblRowPos_1 are still
            // null.
            InitializelblRowPos();
            InitializelblColPos();
        }

        #endregion

        #region Windows Form Designer generated code

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing)
		{
			// Designer components are released only on an explicit dispose; the base then disposes
			// the form and its child controls.
			if (Disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(Disposing);
		}
		/// <summary>
		/// Required by the Windows Form Designer
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Shared tooltip provider; the two totals edit buttons get their tooltips from it.
		/// </summary>
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button cmdEditTotalRowLabel;
		private System.Windows.Forms.Button cmdEditTotalColLabel;
		private System.Windows.Forms.Button cmdAdvanced;
		private System.Windows.Forms.GroupBox fraQuestFormat;
		private System.Windows.Forms.PictureBox imgMobileAdaptation;
		private System.Windows.Forms.CheckBox chkMobileAdaption;
		private System.Windows.Forms.ComboBox cboAltColorDir;
		private System.Windows.Forms.ComboBox cboBodyAlign;
		private global::BRASATEC.ZaldeVia.Components.NumericTextBox ctlBodyWidth;
		private global::BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
		private global::BRASATEC.ZaldeVia.Components.NumericTextBox ctlBodyBorder;
		private global::BRASATEC.ZaldeVia.Components.NumericTextBox ctlLabelsColWidth;
		private global::BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellPadding;
		private global::BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor2;
		private global::BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor1;
		private System.Windows.Forms.Label lblAltColorDir;
		private System.Windows.Forms.Label lblBodyWidth;
		private System.Windows.Forms.Label lblQuestWidth;
		private System.Windows.Forms.Label lblBodyBorder;
		private System.Windows.Forms.Label lblCellPadding;
		private System.Windows.Forms.Label lblBodyAlign;
		private System.Windows.Forms.Label lblLabelsColWidth;
		private System.Windows.Forms.GroupBox fraQuestParams;
		private System.Windows.Forms.PictureBox picColDirection;
		private System.Windows.Forms.PictureBox picRowDirection;
		private System.Windows.Forms.ComboBox cboQuestDirection;
		private System.Windows.Forms.Label lblQuestionDirection;
		private System.Windows.Forms.GroupBox fraTotalRow;
		/// <summary>
		/// Totals row label editor; InitializeComponent gives it a single-line document and Load
		/// sets its language to HTML.
		/// </summary>
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtTotalRowLabel;
		private System.Windows.Forms.CheckBox chkTotalRow;
		private System.Windows.Forms.Label lblTotalRowLabel;
		/// <summary>
		/// Row list control; its list item click and list change events are handled by the
		/// ctrlRowList handlers above.
		/// </summary>
		private global::BRASATEC.ZaldeVia.Controls.QuestionListManager ctrlRowList;
		private System.Windows.Forms.GroupBox fraRowLabelFormat;
		private System.Windows.Forms.ComboBox cboRowLabelPos;
		private System.Windows.Forms.CheckBox chkRepeatRowLabels;
		private System.Windows.Forms.CheckBox chkShowRowLabels;
		private System.Windows.Forms.CheckBox chkUseAltColorForRowBG;
		private System.Windows.Forms.ComboBox cboRowLabelVAlign;
		private global::BRASATEC.ZaldeVia.Controls.FormatEditor ctrlRowLabelFormat;
		private System.Windows.Forms.NumericUpDown ctrlRowRepeatFrequency;
		/// <summary>
		/// Two position labels for the row labels group, filled by InitializelblRowPos: index 0 is
		/// the lead-in text and index 1 the trailing text.
		/// </summary>
		private System.Windows.Forms.Label[] lblRowPos = new System.Windows.Forms.Label[2];
		private System.Windows.Forms.Label _lblRowPos_0;
		private System.Windows.Forms.Label _lblRowPos_1;
		private System.Windows.Forms.Label lblRepeatRowLabels;
		private System.Windows.Forms.Label lblRowLabelVAlign;
		private System.Windows.Forms.GroupBox fraRandomizeRows;
		private System.Windows.Forms.PictureBox picRandRows;
		private System.Windows.Forms.CheckBox chkRandomizeRows;
		private System.Windows.Forms.Label lblRowRandNote;
		private System.Windows.Forms.Label lblRandRowsHelp;
		private System.Windows.Forms.GroupBox fraRowInfo;
		private System.Windows.Forms.Label lblRowInfoType;
		private System.Windows.Forms.Label lblRowInfoRequired;
		private System.Windows.Forms.Label lblRowInfoErrName;
		private System.Windows.Forms.GroupBox fraTotalCol;
		private System.Windows.Forms.CheckBox chkTotalCol;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtTotalColLabel;
		private System.Windows.Forms.Label lblTotalColLabel;
		/// <summary>
		/// Column list control, wired to the ctrlColList handlers in the same way as the row list.
		/// </summary>
		private global::BRASATEC.ZaldeVia.Controls.QuestionListManager ctrlColList;
		private System.Windows.Forms.GroupBox fraColumnLabelFormat;
		private System.Windows.Forms.ComboBox cboColLabelPos;
		private System.Windows.Forms.CheckBox chkRepeatColLabels;
		private System.Windows.Forms.CheckBox chkShowColLabels;
		private System.Windows.Forms.CheckBox chkUseAltColorForColBG;
		private System.Windows.Forms.ComboBox cboColLabelVAlign;
		private global::BRASATEC.ZaldeVia.Controls.FormatEditor ctrlColLabelFormat;
		private System.Windows.Forms.NumericUpDown ctrlColRepeatFrequency;
		/// <summary>
		/// Column counterpart of lblRowPos, filled by InitializelblColPos.
		/// </summary>
		private System.Windows.Forms.Label[] lblColPos = new System.Windows.Forms.Label[2];
		private System.Windows.Forms.Label _lblColPos_1;
		private System.Windows.Forms.Label _lblColPos_0;
		private System.Windows.Forms.Label lblRepeatColLabels;
		private System.Windows.Forms.Label lblColLabelVAlign;
		private System.Windows.Forms.GroupBox fraRandomizeCols;
		private System.Windows.Forms.PictureBox picRandCols;
		private System.Windows.Forms.CheckBox chkRandomizeCols;
		private System.Windows.Forms.Label lblColRandNote;
		private System.Windows.Forms.Label lblRandColsHelp;
		private System.Windows.Forms.GroupBox fraColInfo;
		private System.Windows.Forms.Label lblColInfoErrName;
		private System.Windows.Forms.Label lblColInfoRequired;
		private System.Windows.Forms.Label lblColInfoType;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdRename;
		/// <summary>
		/// Skip editor control; its QueryVerify event is handled by ctrlSkipLogic_QueryVerify.
		/// </summary>
		private global::BRASATEC.ZaldeVia.Controls.SkipEditor ctrlSkipLogic;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabPage _tabSettings_Tab4;
		private System.Windows.Forms.TabPage _tabSettings_Tab5;
		private System.Windows.Forms.TabPage _tabSettings_Tab6;
		/// <summary>
		/// Holds six pages added in the order that the m_l...Tab constants number them.
		/// </summary>
		private System.Windows.Forms.TabControl tabSettings;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlFooter;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlHeader2;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlHeader1;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlCornerLabel;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlGridFooter;
		private global::BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctrlGridHeader;

		/// <summary>
		/// The debugger steps over InitializeComponent. The event wiring it contains is the only
		/// place the handlers in this class are attached, so renaming a handler means renaming it
		/// there too.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGRIDForm));
            ActiproSoftware.SyntaxEditor.Document Document1 = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document Document2 = new ActiproSoftware.SyntaxEditor.Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEditTotalRowLabel = new System.Windows.Forms.Button();
            this.cmdEditTotalColLabel = new System.Windows.Forms.Button();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.fraQuestFormat = new System.Windows.Forms.GroupBox();
            this.imgMobileAdaptation = new System.Windows.Forms.PictureBox();
            this.chkMobileAdaption = new System.Windows.Forms.CheckBox();
            this.cboAltColorDir = new System.Windows.Forms.ComboBox();
            this.cboBodyAlign = new System.Windows.Forms.ComboBox();
            this.ctlBodyWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlBodyBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlLabelsColWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlAltColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlAltColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.lblAltColorDir = new System.Windows.Forms.Label();
            this.lblBodyWidth = new System.Windows.Forms.Label();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.lblBodyBorder = new System.Windows.Forms.Label();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblBodyAlign = new System.Windows.Forms.Label();
            this.lblLabelsColWidth = new System.Windows.Forms.Label();
            this.fraQuestParams = new System.Windows.Forms.GroupBox();
            this.picColDirection = new System.Windows.Forms.PictureBox();
            this.picRowDirection = new System.Windows.Forms.PictureBox();
            this.cboQuestDirection = new System.Windows.Forms.ComboBox();
            this.lblQuestionDirection = new System.Windows.Forms.Label();
            this.fraTotalRow = new System.Windows.Forms.GroupBox();
            this.txtTotalRowLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.chkTotalRow = new System.Windows.Forms.CheckBox();
            this.lblTotalRowLabel = new System.Windows.Forms.Label();
            this.fraRowLabelFormat = new System.Windows.Forms.GroupBox();
            this.cboRowLabelPos = new System.Windows.Forms.ComboBox();
            this.chkRepeatRowLabels = new System.Windows.Forms.CheckBox();
            this.chkShowRowLabels = new System.Windows.Forms.CheckBox();
            this.chkUseAltColorForRowBG = new System.Windows.Forms.CheckBox();
            this.cboRowLabelVAlign = new System.Windows.Forms.ComboBox();
            this.ctrlRowLabelFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctrlRowRepeatFrequency = new System.Windows.Forms.NumericUpDown();
            this._lblRowPos_0 = new System.Windows.Forms.Label();
            this._lblRowPos_1 = new System.Windows.Forms.Label();
            this.lblRepeatRowLabels = new System.Windows.Forms.Label();
            this.lblRowLabelVAlign = new System.Windows.Forms.Label();
            this.fraRandomizeRows = new System.Windows.Forms.GroupBox();
            this.picRandRows = new System.Windows.Forms.PictureBox();
            this.chkRandomizeRows = new System.Windows.Forms.CheckBox();
            this.lblRowRandNote = new System.Windows.Forms.Label();
            this.lblRandRowsHelp = new System.Windows.Forms.Label();
            this.fraRowInfo = new System.Windows.Forms.GroupBox();
            this.lblRowInfoType = new System.Windows.Forms.Label();
            this.lblRowInfoRequired = new System.Windows.Forms.Label();
            this.lblRowInfoErrName = new System.Windows.Forms.Label();
            this.fraTotalCol = new System.Windows.Forms.GroupBox();
            this.chkTotalCol = new System.Windows.Forms.CheckBox();
            this.txtTotalColLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblTotalColLabel = new System.Windows.Forms.Label();
            this.fraColumnLabelFormat = new System.Windows.Forms.GroupBox();
            this.cboColLabelPos = new System.Windows.Forms.ComboBox();
            this.chkRepeatColLabels = new System.Windows.Forms.CheckBox();
            this.chkShowColLabels = new System.Windows.Forms.CheckBox();
            this.chkUseAltColorForColBG = new System.Windows.Forms.CheckBox();
            this.cboColLabelVAlign = new System.Windows.Forms.ComboBox();
            this.ctrlColLabelFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctrlColRepeatFrequency = new System.Windows.Forms.NumericUpDown();
            this._lblColPos_1 = new System.Windows.Forms.Label();
            this._lblColPos_0 = new System.Windows.Forms.Label();
            this.lblRepeatColLabels = new System.Windows.Forms.Label();
            this.lblColLabelVAlign = new System.Windows.Forms.Label();
            this.fraRandomizeCols = new System.Windows.Forms.GroupBox();
            this.picRandCols = new System.Windows.Forms.PictureBox();
            this.chkRandomizeCols = new System.Windows.Forms.CheckBox();
            this.lblColRandNote = new System.Windows.Forms.Label();
            this.lblRandColsHelp = new System.Windows.Forms.Label();
            this.fraColInfo = new System.Windows.Forms.GroupBox();
            this.lblColInfoErrName = new System.Windows.Forms.Label();
            this.lblColInfoRequired = new System.Windows.Forms.Label();
            this.lblColInfoType = new System.Windows.Forms.Label();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctrlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.ctrlCornerLabel = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlGridFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctrlGridHeader = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            this.ctrlRowList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
            this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
            this.ctrlColList = new BRASATEC.ZaldeVia.Controls.QuestionListManager();
            this._tabSettings_Tab6 = new System.Windows.Forms.TabPage();
            this.ctrlSkipLogic = new BRASATEC.ZaldeVia.Controls.SkipEditor();
            ((System.ComponentModel.ISupportInitialize)(this.imgMobileAdaptation)).BeginInit();
            this.fraQuestFormat.SuspendLayout();
            this.fraQuestParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRowDirection)).BeginInit();
            this.fraTotalRow.SuspendLayout();
            this.fraRowLabelFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlRowRepeatFrequency)).BeginInit();
            this.fraRandomizeRows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRandRows)).BeginInit();
            this.picRandRows.SuspendLayout();
            this.fraRowInfo.SuspendLayout();
            this.fraTotalCol.SuspendLayout();
            this.fraColumnLabelFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlColRepeatFrequency)).BeginInit();
            this.fraRandomizeCols.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRandCols)).BeginInit();
            this.picRandCols.SuspendLayout();
            this.fraColInfo.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this._tabSettings_Tab5.SuspendLayout();
            this._tabSettings_Tab6.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdEditTotalRowLabel
            // 
            this.cmdEditTotalRowLabel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditTotalRowLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditTotalRowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditTotalRowLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditTotalRowLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditTotalRowLabel.Location = new System.Drawing.Point(288, 56);
            this.cmdEditTotalRowLabel.Name = "cmdEditTotalRowLabel";
            this.cmdEditTotalRowLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditTotalRowLabel.Size = new System.Drawing.Size(33, 33);
            this.cmdEditTotalRowLabel.TabIndex = 3;
            this.cmdEditTotalRowLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdEditTotalRowLabel, "Edit Text");
            this.cmdEditTotalRowLabel.UseVisualStyleBackColor = true;
            this.cmdEditTotalRowLabel.Click += new System.EventHandler(this.cmdEditTotalRowLabel_Click);
            // 
            // cmdEditTotalColLabel
            // 
            this.cmdEditTotalColLabel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditTotalColLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditTotalColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditTotalColLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditTotalColLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditTotalColLabel.Location = new System.Drawing.Point(288, 56);
            this.cmdEditTotalColLabel.Name = "cmdEditTotalColLabel";
            this.cmdEditTotalColLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditTotalColLabel.Size = new System.Drawing.Size(33, 33);
            this.cmdEditTotalColLabel.TabIndex = 3;
            this.cmdEditTotalColLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdEditTotalColLabel, "Edit Text");
            this.cmdEditTotalColLabel.UseVisualStyleBackColor = true;
            this.cmdEditTotalColLabel.Click += new System.EventHandler(this.cmdEditTotalColLabel_Click);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // fraQuestFormat
            // 
            this.fraQuestFormat.Controls.Add(this.imgMobileAdaptation);
            this.fraQuestFormat.Controls.Add(this.chkMobileAdaption);
            this.fraQuestFormat.Controls.Add(this.cboAltColorDir);
            this.fraQuestFormat.Controls.Add(this.cboBodyAlign);
            this.fraQuestFormat.Controls.Add(this.ctlBodyWidth);
            this.fraQuestFormat.Controls.Add(this.ctlQuestWidth);
            this.fraQuestFormat.Controls.Add(this.ctlBodyBorder);
            this.fraQuestFormat.Controls.Add(this.ctlLabelsColWidth);
            this.fraQuestFormat.Controls.Add(this.ctlCellPadding);
            this.fraQuestFormat.Controls.Add(this.ctlAltColor2);
            this.fraQuestFormat.Controls.Add(this.ctlAltColor1);
            this.fraQuestFormat.Controls.Add(this.lblAltColorDir);
            this.fraQuestFormat.Controls.Add(this.lblBodyWidth);
            this.fraQuestFormat.Controls.Add(this.lblQuestWidth);
            this.fraQuestFormat.Controls.Add(this.lblBodyBorder);
            this.fraQuestFormat.Controls.Add(this.lblCellPadding);
            this.fraQuestFormat.Controls.Add(this.lblBodyAlign);
            this.fraQuestFormat.Controls.Add(this.lblLabelsColWidth);
            this.fraQuestFormat.Location = new System.Drawing.Point(5, 3);
            this.fraQuestFormat.Name = "fraQuestFormat";
            this.fraQuestFormat.Size = new System.Drawing.Size(760, 185);
            this.fraQuestFormat.TabIndex = 0;
            this.fraQuestFormat.TabStop = false;
            this.fraQuestFormat.Text = "Question Format";
            // 
            // imgMobileAdaptation
            // 
            this.imgMobileAdaptation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgMobileAdaptation.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_24;
            this.imgMobileAdaptation.Location = new System.Drawing.Point(713, 139);
            this.imgMobileAdaptation.Name = "imgMobileAdaptation";
            this.imgMobileAdaptation.Size = new System.Drawing.Size(24, 24);
            this.imgMobileAdaptation.TabIndex = 14;
            this.imgMobileAdaptation.TabStop = false;
            this.imgMobileAdaptation.Click += new System.EventHandler(this.imgMobileAdaptation_Click);
            // 
            // chkMobileAdaption
            // 
            this.chkMobileAdaption.BackColor = System.Drawing.SystemColors.Control;
            this.chkMobileAdaption.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkMobileAdaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkMobileAdaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkMobileAdaption.Location = new System.Drawing.Point(408, 139);
            this.chkMobileAdaption.Name = "chkMobileAdaption";
            this.chkMobileAdaption.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkMobileAdaption.Size = new System.Drawing.Size(316, 24);
            this.chkMobileAdaption.TabIndex = 13;
            this.chkMobileAdaption.Text = "This label is set in code.  You should never see this.";
            this.chkMobileAdaption.UseVisualStyleBackColor = true;
            // 
            // cboAltColorDir
            // 
            this.cboAltColorDir.BackColor = System.Drawing.SystemColors.Window;
            this.cboAltColorDir.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboAltColorDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAltColorDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboAltColorDir.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboAltColorDir.Items.AddRange(new object[] {
            "Rows",
            "Columns"});
            this.cboAltColorDir.Location = new System.Drawing.Point(544, 40);
            this.cboAltColorDir.Name = "cboAltColorDir";
            this.cboAltColorDir.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboAltColorDir.Size = new System.Drawing.Size(81, 21);
            this.cboAltColorDir.TabIndex = 6;
            // 
            // cboBodyAlign
            // 
            this.cboBodyAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboBodyAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboBodyAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBodyAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBodyAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboBodyAlign.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
            this.cboBodyAlign.Location = new System.Drawing.Point(224, 96);
            this.cboBodyAlign.Name = "cboBodyAlign";
            this.cboBodyAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboBodyAlign.Size = new System.Drawing.Size(65, 21);
            this.cboBodyAlign.TabIndex = 3;
            // 
            // ctlBodyWidth
            // 
            this.ctlBodyWidth.Location = new System.Drawing.Point(224, 46);
            this.ctlBodyWidth.MaxLength = 4;
            this.ctlBodyWidth.Name = "ctlBodyWidth";
            this.ctlBodyWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlBodyWidth.TabIndex = 1;
            this.ctlBodyWidth.Text = "0";
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(224, 21);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 0;
            this.ctlQuestWidth.Text = "0";
            // 
            // ctlBodyBorder
            // 
            this.ctlBodyBorder.Location = new System.Drawing.Point(224, 71);
            this.ctlBodyBorder.MaxLength = 4;
            this.ctlBodyBorder.Name = "ctlBodyBorder";
            this.ctlBodyBorder.Size = new System.Drawing.Size(41, 20);
            this.ctlBodyBorder.TabIndex = 2;
            this.ctlBodyBorder.Text = "0";
            // 
            // ctlLabelsColWidth
            // 
            this.ctlLabelsColWidth.Location = new System.Drawing.Point(224, 120);
            this.ctlLabelsColWidth.MaxLength = 3;
            this.ctlLabelsColWidth.Name = "ctlLabelsColWidth";
            this.ctlLabelsColWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlLabelsColWidth.TabIndex = 4;
            this.ctlLabelsColWidth.Text = "0";
            // 
            // ctlCellPadding
            // 
            this.ctlCellPadding.Location = new System.Drawing.Point(224, 144);
            this.ctlCellPadding.MaxLength = 4;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new System.Drawing.Size(41, 20);
            this.ctlCellPadding.TabIndex = 5;
            this.ctlCellPadding.Text = "0";
            // 
            // ctlAltColor2
            // 
            this.ctlAltColor2.AutoSize = true;
            this.ctlAltColor2.Caption = "Alternating Color #2";
            this.ctlAltColor2.Color = "";
            this.ctlAltColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor2.Location = new System.Drawing.Point(408, 104);
            this.ctlAltColor2.Name = "ctlAltColor2";
            this.ctlAltColor2.Size = new System.Drawing.Size(193, 29);
            this.ctlAltColor2.TabIndex = 8;
            // 
            // ctlAltColor1
            // 
            this.ctlAltColor1.AutoSize = true;
            this.ctlAltColor1.Caption = "Alternating Color #1";
            this.ctlAltColor1.Color = "";
            this.ctlAltColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAltColor1.Location = new System.Drawing.Point(408, 72);
            this.ctlAltColor1.Name = "ctlAltColor1";
            this.ctlAltColor1.Size = new System.Drawing.Size(193, 29);
            this.ctlAltColor1.TabIndex = 7;
            // 
            // lblAltColorDir
            // 
            this.lblAltColorDir.BackColor = System.Drawing.SystemColors.Control;
            this.lblAltColorDir.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAltColorDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAltColorDir.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAltColorDir.Location = new System.Drawing.Point(408, 43);
            this.lblAltColorDir.Name = "lblAltColorDir";
            this.lblAltColorDir.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAltColorDir.Size = new System.Drawing.Size(129, 17);
            this.lblAltColorDir.TabIndex = 12;
            this.lblAltColorDir.Text = "Alternating Color Direction";
            this.lblAltColorDir.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblBodyWidth
            // 
            this.lblBodyWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblBodyWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBodyWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBodyWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBodyWidth.Location = new System.Drawing.Point(88, 49);
            this.lblBodyWidth.Name = "lblBodyWidth";
            this.lblBodyWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBodyWidth.Size = new System.Drawing.Size(129, 17);
            this.lblBodyWidth.TabIndex = 2;
            this.lblBodyWidth.Text = "Body Width (pixels)";
            this.lblBodyWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(97, 24);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(120, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBodyBorder
            // 
            this.lblBodyBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblBodyBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBodyBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBodyBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBodyBorder.Location = new System.Drawing.Point(96, 74);
            this.lblBodyBorder.Name = "lblBodyBorder";
            this.lblBodyBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBodyBorder.Size = new System.Drawing.Size(121, 17);
            this.lblBodyBorder.TabIndex = 4;
            this.lblBodyBorder.Text = "Body Border (pixels)";
            this.lblBodyBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(72, 146);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(145, 17);
            this.lblCellPadding.TabIndex = 10;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBodyAlign
            // 
            this.lblBodyAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblBodyAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBodyAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBodyAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBodyAlign.Location = new System.Drawing.Point(40, 100);
            this.lblBodyAlign.Name = "lblBodyAlign";
            this.lblBodyAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBodyAlign.Size = new System.Drawing.Size(177, 17);
            this.lblBodyAlign.TabIndex = 6;
            this.lblBodyAlign.Text = "Body Alignment";
            this.lblBodyAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLabelsColWidth
            // 
            this.lblLabelsColWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblLabelsColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLabelsColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabelsColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLabelsColWidth.Location = new System.Drawing.Point(56, 123);
            this.lblLabelsColWidth.Name = "lblLabelsColWidth";
            this.lblLabelsColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLabelsColWidth.Size = new System.Drawing.Size(161, 17);
            this.lblLabelsColWidth.TabIndex = 8;
            this.lblLabelsColWidth.Text = "Width of Labels Column (%)";
            this.lblLabelsColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraQuestParams
            // 
            this.fraQuestParams.Controls.Add(this.picColDirection);
            this.fraQuestParams.Controls.Add(this.picRowDirection);
            this.fraQuestParams.Controls.Add(this.cboQuestDirection);
            this.fraQuestParams.Controls.Add(this.lblQuestionDirection);
            this.fraQuestParams.Location = new System.Drawing.Point(5, 195);
            this.fraQuestParams.Name = "fraQuestParams";
            this.fraQuestParams.Size = new System.Drawing.Size(313, 201);
            this.fraQuestParams.TabIndex = 1;
            this.fraQuestParams.TabStop = false;
            this.fraQuestParams.Text = "Question Direction";
            // 
            // picColDirection
            // 
            this.picColDirection.BackColor = System.Drawing.SystemColors.Control;
            this.picColDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.picColDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picColDirection.Image = ((System.Drawing.Image)(resources.GetObject("picColDirection.Image")));
            this.picColDirection.Location = new System.Drawing.Point(32, 64);
            this.picColDirection.Name = "picColDirection";
            this.picColDirection.Size = new System.Drawing.Size(243, 112);
            this.picColDirection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picColDirection.TabIndex = 29;
            this.picColDirection.TabStop = false;
            this.picColDirection.Visible = false;
            // 
            // picRowDirection
            // 
            this.picRowDirection.BackColor = System.Drawing.SystemColors.Control;
            this.picRowDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.picRowDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picRowDirection.Image = ((System.Drawing.Image)(resources.GetObject("picRowDirection.Image")));
            this.picRowDirection.Location = new System.Drawing.Point(32, 64);
            this.picRowDirection.Name = "picRowDirection";
            this.picRowDirection.Size = new System.Drawing.Size(244, 105);
            this.picRowDirection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picRowDirection.TabIndex = 30;
            this.picRowDirection.TabStop = false;
            this.picRowDirection.Visible = false;
            // 
            // cboQuestDirection
            // 
            this.cboQuestDirection.BackColor = System.Drawing.SystemColors.Window;
            this.cboQuestDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboQuestDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboQuestDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboQuestDirection.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboQuestDirection.Items.AddRange(new object[] {
            "Rows",
            "Columns"});
            this.cboQuestDirection.Location = new System.Drawing.Point(112, 22);
            this.cboQuestDirection.Name = "cboQuestDirection";
            this.cboQuestDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboQuestDirection.Size = new System.Drawing.Size(81, 21);
            this.cboQuestDirection.TabIndex = 0;
            this.cboQuestDirection.SelectedIndexChanged += new System.EventHandler(this.cboQuestDirection_SelectedIndexChanged);
            // 
            // lblQuestionDirection
            // 
            this.lblQuestionDirection.BackColor = System.Drawing.Color.Transparent;
            this.lblQuestionDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestionDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestionDirection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestionDirection.Location = new System.Drawing.Point(16, 25);
            this.lblQuestionDirection.Name = "lblQuestionDirection";
            this.lblQuestionDirection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestionDirection.Size = new System.Drawing.Size(97, 17);
            this.lblQuestionDirection.TabIndex = 0;
            this.lblQuestionDirection.Text = "Question Direction";
            this.lblQuestionDirection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraTotalRow
            // 
            this.fraTotalRow.Controls.Add(this.txtTotalRowLabel);
            this.fraTotalRow.Controls.Add(this.cmdEditTotalRowLabel);
            this.fraTotalRow.Controls.Add(this.chkTotalRow);
            this.fraTotalRow.Controls.Add(this.lblTotalRowLabel);
            this.fraTotalRow.Location = new System.Drawing.Point(429, 3);
            this.fraTotalRow.Name = "fraTotalRow";
            this.fraTotalRow.Size = new System.Drawing.Size(337, 97);
            this.fraTotalRow.TabIndex = 1;
            this.fraTotalRow.TabStop = false;
            this.fraTotalRow.Text = "Totals Row";
            // 
            // txtTotalRowLabel
            // 
            this.txtTotalRowLabel.AcceptsTab = false;
            this.txtTotalRowLabel.BracketHighlightingInclusive = true;
            this.txtTotalRowLabel.BracketHighlightingVisible = true;
            Document1.Multiline = false;
            this.txtTotalRowLabel.Document = Document1;
            this.txtTotalRowLabel.HideSelection = true;
            this.txtTotalRowLabel.IndicatorMarginVisible = false;
            this.txtTotalRowLabel.Location = new System.Drawing.Point(48, 64);
            this.txtTotalRowLabel.Name = "txtTotalRowLabel";
            this.txtTotalRowLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.AlwaysHideHorizontalKeepVertical;
            this.txtTotalRowLabel.SelectionMarginWidth = 5;
            this.txtTotalRowLabel.Size = new System.Drawing.Size(233, 22);
            this.txtTotalRowLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.NoEditorSplit;
            this.txtTotalRowLabel.TabIndex = 2;
            // 
            // chkTotalRow
            // 
            this.chkTotalRow.BackColor = System.Drawing.SystemColors.Control;
            this.chkTotalRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkTotalRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTotalRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkTotalRow.Location = new System.Drawing.Point(24, 24);
            this.chkTotalRow.Name = "chkTotalRow";
            this.chkTotalRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkTotalRow.Size = new System.Drawing.Size(257, 17);
            this.chkTotalRow.TabIndex = 0;
            this.chkTotalRow.Text = "Include a \"Totals\" Row at the bottom of the grid";
            this.chkTotalRow.UseVisualStyleBackColor = true;
            this.chkTotalRow.CheckStateChanged += new System.EventHandler(this.chkTotalRow_CheckStateChanged);
            // 
            // lblTotalRowLabel
            // 
            this.lblTotalRowLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblTotalRowLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTotalRowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalRowLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTotalRowLabel.Location = new System.Drawing.Point(48, 48);
            this.lblTotalRowLabel.Name = "lblTotalRowLabel";
            this.lblTotalRowLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTotalRowLabel.Size = new System.Drawing.Size(233, 17);
            this.lblTotalRowLabel.TabIndex = 1;
            this.lblTotalRowLabel.Text = "\"Totals\" Row Label";
            // 
            // fraRowLabelFormat
            // 
            this.fraRowLabelFormat.Controls.Add(this.cboRowLabelPos);
            this.fraRowLabelFormat.Controls.Add(this.chkRepeatRowLabels);
            this.fraRowLabelFormat.Controls.Add(this.chkShowRowLabels);
            this.fraRowLabelFormat.Controls.Add(this.chkUseAltColorForRowBG);
            this.fraRowLabelFormat.Controls.Add(this.cboRowLabelVAlign);
            this.fraRowLabelFormat.Controls.Add(this.ctrlRowLabelFormat);
            this.fraRowLabelFormat.Controls.Add(this.ctrlRowRepeatFrequency);
            this.fraRowLabelFormat.Controls.Add(this._lblRowPos_0);
            this.fraRowLabelFormat.Controls.Add(this._lblRowPos_1);
            this.fraRowLabelFormat.Controls.Add(this.lblRepeatRowLabels);
            this.fraRowLabelFormat.Controls.Add(this.lblRowLabelVAlign);
            this.fraRowLabelFormat.Location = new System.Drawing.Point(429, 195);
            this.fraRowLabelFormat.Name = "fraRowLabelFormat";
            this.fraRowLabelFormat.Size = new System.Drawing.Size(337, 257);
            this.fraRowLabelFormat.TabIndex = 3;
            this.fraRowLabelFormat.TabStop = false;
            this.fraRowLabelFormat.Text = "Row Labels";
            // 
            // cboRowLabelPos
            // 
            this.cboRowLabelPos.BackColor = System.Drawing.SystemColors.Window;
            this.cboRowLabelPos.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRowLabelPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRowLabelPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRowLabelPos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRowLabelPos.Items.AddRange(new object[] {
            "Left",
            "Right"});
            this.cboRowLabelPos.Location = new System.Drawing.Point(156, 168);
            this.cboRowLabelPos.Name = "cboRowLabelPos";
            this.cboRowLabelPos.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRowLabelPos.Size = new System.Drawing.Size(65, 21);
            this.cboRowLabelPos.TabIndex = 6;
            this.cboRowLabelPos.SelectedIndexChanged += new System.EventHandler(this.cboRowLabelPos_SelectedIndexChanged);
            // 
            // chkRepeatRowLabels
            // 
            this.chkRepeatRowLabels.AutoSize = true;
            this.chkRepeatRowLabels.BackColor = System.Drawing.SystemColors.Control;
            this.chkRepeatRowLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRepeatRowLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRepeatRowLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRepeatRowLabels.Location = new System.Drawing.Point(20, 208);
            this.chkRepeatRowLabels.Name = "chkRepeatRowLabels";
            this.chkRepeatRowLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRepeatRowLabels.Size = new System.Drawing.Size(150, 17);
            this.chkRepeatRowLabels.TabIndex = 8;
            this.chkRepeatRowLabels.Text = "Repeat Row Labels Every";
            this.chkRepeatRowLabels.UseVisualStyleBackColor = true;
            this.chkRepeatRowLabels.CheckStateChanged += new System.EventHandler(this.chkRepeatRowLabels_CheckStateChanged);
            // 
            // chkShowRowLabels
            // 
            this.chkShowRowLabels.BackColor = System.Drawing.SystemColors.Control;
            this.chkShowRowLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkShowRowLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowRowLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkShowRowLabels.Location = new System.Drawing.Point(20, 24);
            this.chkShowRowLabels.Name = "chkShowRowLabels";
            this.chkShowRowLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowRowLabels.Size = new System.Drawing.Size(281, 17);
            this.chkShowRowLabels.TabIndex = 0;
            this.chkShowRowLabels.Text = "Show Row Labels";
            this.chkShowRowLabels.UseVisualStyleBackColor = true;
            this.chkShowRowLabels.CheckStateChanged += new System.EventHandler(this.chkShowRowLabels_CheckStateChanged);
            // 
            // chkUseAltColorForRowBG
            // 
            this.chkUseAltColorForRowBG.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseAltColorForRowBG.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseAltColorForRowBG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseAltColorForRowBG.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseAltColorForRowBG.Location = new System.Drawing.Point(20, 104);
            this.chkUseAltColorForRowBG.Name = "chkUseAltColorForRowBG";
            this.chkUseAltColorForRowBG.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseAltColorForRowBG.Size = new System.Drawing.Size(165, 49);
            this.chkUseAltColorForRowBG.TabIndex = 2;
            this.chkUseAltColorForRowBG.Text = "Use Alternating Color for Row Label Background Color";
            this.chkUseAltColorForRowBG.UseVisualStyleBackColor = true;
            // 
            // cboRowLabelVAlign
            // 
            this.cboRowLabelVAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboRowLabelVAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRowLabelVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRowLabelVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRowLabelVAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRowLabelVAlign.Items.AddRange(new object[] {
            "",
            "Top",
            "Middle",
            "Bottom"});
            this.cboRowLabelVAlign.Location = new System.Drawing.Point(240, 120);
            this.cboRowLabelVAlign.Name = "cboRowLabelVAlign";
            this.cboRowLabelVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRowLabelVAlign.Size = new System.Drawing.Size(65, 21);
            this.cboRowLabelVAlign.TabIndex = 4;
            // 
            // ctrlRowLabelFormat
            // 
            this.ctrlRowLabelFormat.AutoSize = true;
            this.ctrlRowLabelFormat.Location = new System.Drawing.Point(20, 56);
            this.ctrlRowLabelFormat.Name = "ctrlRowLabelFormat";
            this.ctrlRowLabelFormat.ShowLabel = false;
            this.ctrlRowLabelFormat.Size = new System.Drawing.Size(33, 33);
            this.ctrlRowLabelFormat.TabIndex = 1;
            // 
            // ctrlRowRepeatFrequency
            // 
            this.ctrlRowRepeatFrequency.Location = new System.Drawing.Point(176, 207);
            this.ctrlRowRepeatFrequency.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.ctrlRowRepeatFrequency.Name = "ctrlRowRepeatFrequency";
            this.ctrlRowRepeatFrequency.Size = new System.Drawing.Size(49, 20);
            this.ctrlRowRepeatFrequency.TabIndex = 9;
            // 
            // _lblRowPos_0
            // 
            this._lblRowPos_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblRowPos_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblRowPos_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblRowPos_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblRowPos_0.Location = new System.Drawing.Point(10, 170);
            this._lblRowPos_0.Name = "_lblRowPos_0";
            this._lblRowPos_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblRowPos_0.Size = new System.Drawing.Size(145, 17);
            this._lblRowPos_0.TabIndex = 5;
            this._lblRowPos_0.Text = "Position Row Labels on the";
            this._lblRowPos_0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblRowPos_1
            // 
            this._lblRowPos_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblRowPos_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblRowPos_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblRowPos_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblRowPos_1.Location = new System.Drawing.Point(224, 170);
            this._lblRowPos_1.Name = "_lblRowPos_1";
            this._lblRowPos_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblRowPos_1.Size = new System.Drawing.Size(73, 17);
            this._lblRowPos_1.TabIndex = 7;
            this._lblRowPos_1.Text = "of the grid";
            // 
            // lblRepeatRowLabels
            // 
            this.lblRepeatRowLabels.AutoSize = true;
            this.lblRepeatRowLabels.BackColor = System.Drawing.SystemColors.Control;
            this.lblRepeatRowLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRepeatRowLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRepeatRowLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRepeatRowLabels.Location = new System.Drawing.Point(232, 210);
            this.lblRepeatRowLabels.Name = "lblRepeatRowLabels";
            this.lblRepeatRowLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRepeatRowLabels.Size = new System.Drawing.Size(47, 13);
            this.lblRepeatRowLabels.TabIndex = 10;
            this.lblRepeatRowLabels.Text = "Columns";
            // 
            // lblRowLabelVAlign
            // 
            this.lblRowLabelVAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblRowLabelVAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRowLabelVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowLabelVAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRowLabelVAlign.Location = new System.Drawing.Point(224, 104);
            this.lblRowLabelVAlign.Name = "lblRowLabelVAlign";
            this.lblRowLabelVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRowLabelVAlign.Size = new System.Drawing.Size(95, 17);
            this.lblRowLabelVAlign.TabIndex = 3;
            this.lblRowLabelVAlign.Text = "Vertical Alignment";
            this.lblRowLabelVAlign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraRandomizeRows
            // 
            this.fraRandomizeRows.Controls.Add(this.picRandRows);
            this.fraRandomizeRows.Controls.Add(this.lblRandRowsHelp);
            this.fraRandomizeRows.Location = new System.Drawing.Point(429, 107);
            this.fraRandomizeRows.Name = "fraRandomizeRows";
            this.fraRandomizeRows.Size = new System.Drawing.Size(337, 81);
            this.fraRandomizeRows.TabIndex = 2;
            this.fraRandomizeRows.TabStop = false;
            this.fraRandomizeRows.Text = "Randomize Rows";
            // 
            // picRandRows
            // 
            this.picRandRows.BackColor = System.Drawing.SystemColors.Control;
            this.picRandRows.Controls.Add(this.chkRandomizeRows);
            this.picRandRows.Controls.Add(this.lblRowRandNote);
            this.picRandRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.picRandRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picRandRows.Location = new System.Drawing.Point(8, 16);
            this.picRandRows.Name = "picRandRows";
            this.picRandRows.Size = new System.Drawing.Size(321, 57);
            this.picRandRows.TabIndex = 43;
            this.picRandRows.TabStop = false;
            // 
            // chkRandomizeRows
            // 
            this.chkRandomizeRows.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeRows.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeRows.Location = new System.Drawing.Point(16, 7);
            this.chkRandomizeRows.Name = "chkRandomizeRows";
            this.chkRandomizeRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandomizeRows.Size = new System.Drawing.Size(295, 17);
            this.chkRandomizeRows.TabIndex = 0;
            this.chkRandomizeRows.Text = "Randomize Rows";
            this.chkRandomizeRows.UseVisualStyleBackColor = true;
            // 
            // lblRowRandNote
            // 
            this.lblRowRandNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblRowRandNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRowRandNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowRandNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRowRandNote.Location = new System.Drawing.Point(32, 24);
            this.lblRowRandNote.Name = "lblRowRandNote";
            this.lblRowRandNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRowRandNote.Size = new System.Drawing.Size(280, 28);
            this.lblRowRandNote.TabIndex = 1;
            this.lblRowRandNote.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the " +
    "list will not be randomized.";
            // 
            // lblRandRowsHelp
            // 
            this.lblRandRowsHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandRowsHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandRowsHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandRowsHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandRowsHelp.Location = new System.Drawing.Point(16, 24);
            this.lblRandRowsHelp.Name = "lblRandRowsHelp";
            this.lblRandRowsHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandRowsHelp.Size = new System.Drawing.Size(305, 49);
            this.lblRandRowsHelp.TabIndex = 0;
            this.lblRandRowsHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the constructe" +
    "d list instructions.";
            // 
            // fraRowInfo
            // 
            this.fraRowInfo.Controls.Add(this.lblRowInfoType);
            this.fraRowInfo.Controls.Add(this.lblRowInfoRequired);
            this.fraRowInfo.Controls.Add(this.lblRowInfoErrName);
            this.fraRowInfo.Location = new System.Drawing.Point(429, 3);
            this.fraRowInfo.Name = "fraRowInfo";
            this.fraRowInfo.Size = new System.Drawing.Size(337, 97);
            this.fraRowInfo.TabIndex = 0;
            this.fraRowInfo.TabStop = false;
            this.fraRowInfo.Text = "Row Question Info";
            // 
            // lblRowInfoType
            // 
            this.lblRowInfoType.BackColor = System.Drawing.SystemColors.Control;
            this.lblRowInfoType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRowInfoType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowInfoType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRowInfoType.Location = new System.Drawing.Point(16, 24);
            this.lblRowInfoType.Name = "lblRowInfoType";
            this.lblRowInfoType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRowInfoType.Size = new System.Drawing.Size(313, 13);
            this.lblRowInfoType.TabIndex = 0;
            this.lblRowInfoType.Text = "Type:";
            // 
            // lblRowInfoRequired
            // 
            this.lblRowInfoRequired.BackColor = System.Drawing.SystemColors.Control;
            this.lblRowInfoRequired.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRowInfoRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowInfoRequired.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRowInfoRequired.Location = new System.Drawing.Point(16, 48);
            this.lblRowInfoRequired.Name = "lblRowInfoRequired";
            this.lblRowInfoRequired.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRowInfoRequired.Size = new System.Drawing.Size(313, 13);
            this.lblRowInfoRequired.TabIndex = 1;
            this.lblRowInfoRequired.Text = "Required:";
            // 
            // lblRowInfoErrName
            // 
            this.lblRowInfoErrName.BackColor = System.Drawing.SystemColors.Control;
            this.lblRowInfoErrName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRowInfoErrName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRowInfoErrName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRowInfoErrName.Location = new System.Drawing.Point(16, 72);
            this.lblRowInfoErrName.Name = "lblRowInfoErrName";
            this.lblRowInfoErrName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRowInfoErrName.Size = new System.Drawing.Size(313, 13);
            this.lblRowInfoErrName.TabIndex = 2;
            this.lblRowInfoErrName.Text = "Error Name:";
            // 
            // fraTotalCol
            // 
            this.fraTotalCol.Controls.Add(this.chkTotalCol);
            this.fraTotalCol.Controls.Add(this.cmdEditTotalColLabel);
            this.fraTotalCol.Controls.Add(this.txtTotalColLabel);
            this.fraTotalCol.Controls.Add(this.lblTotalColLabel);
            this.fraTotalCol.Location = new System.Drawing.Point(429, 3);
            this.fraTotalCol.Name = "fraTotalCol";
            this.fraTotalCol.Size = new System.Drawing.Size(337, 97);
            this.fraTotalCol.TabIndex = 1;
            this.fraTotalCol.TabStop = false;
            this.fraTotalCol.Text = "Totals Column";
            // 
            // chkTotalCol
            // 
            this.chkTotalCol.BackColor = System.Drawing.SystemColors.Control;
            this.chkTotalCol.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkTotalCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTotalCol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkTotalCol.Location = new System.Drawing.Point(24, 24);
            this.chkTotalCol.Name = "chkTotalCol";
            this.chkTotalCol.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkTotalCol.Size = new System.Drawing.Size(297, 17);
            this.chkTotalCol.TabIndex = 0;
            this.chkTotalCol.Text = "Include a \"Totals\" Column at the Right of the Grid";
            this.chkTotalCol.UseVisualStyleBackColor = true;
            this.chkTotalCol.CheckStateChanged += new System.EventHandler(this.chkTotalCol_CheckStateChanged);
            // 
            // txtTotalColLabel
            // 
            this.txtTotalColLabel.AcceptsTab = false;
            this.txtTotalColLabel.BracketHighlightingInclusive = true;
            this.txtTotalColLabel.BracketHighlightingVisible = true;
            Document2.Multiline = false;
            this.txtTotalColLabel.Document = Document2;
            this.txtTotalColLabel.HideSelection = true;
            this.txtTotalColLabel.IndicatorMarginVisible = false;
            this.txtTotalColLabel.Location = new System.Drawing.Point(48, 64);
            this.txtTotalColLabel.Name = "txtTotalColLabel";
            this.txtTotalColLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.AlwaysHideHorizontalKeepVertical;
            this.txtTotalColLabel.SelectionMarginWidth = 5;
            this.txtTotalColLabel.Size = new System.Drawing.Size(233, 22);
            this.txtTotalColLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.NoEditorSplit;
            this.txtTotalColLabel.TabIndex = 2;
            // 
            // lblTotalColLabel
            // 
            this.lblTotalColLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblTotalColLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTotalColLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalColLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTotalColLabel.Location = new System.Drawing.Point(48, 48);
            this.lblTotalColLabel.Name = "lblTotalColLabel";
            this.lblTotalColLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTotalColLabel.Size = new System.Drawing.Size(233, 17);
            this.lblTotalColLabel.TabIndex = 1;
            this.lblTotalColLabel.Text = "\"Totals\" Column Label";
            // 
            // fraColumnLabelFormat
            // 
            this.fraColumnLabelFormat.Controls.Add(this.cboColLabelPos);
            this.fraColumnLabelFormat.Controls.Add(this.chkRepeatColLabels);
            this.fraColumnLabelFormat.Controls.Add(this.chkShowColLabels);
            this.fraColumnLabelFormat.Controls.Add(this.chkUseAltColorForColBG);
            this.fraColumnLabelFormat.Controls.Add(this.cboColLabelVAlign);
            this.fraColumnLabelFormat.Controls.Add(this.ctrlColLabelFormat);
            this.fraColumnLabelFormat.Controls.Add(this.ctrlColRepeatFrequency);
            this.fraColumnLabelFormat.Controls.Add(this._lblColPos_1);
            this.fraColumnLabelFormat.Controls.Add(this._lblColPos_0);
            this.fraColumnLabelFormat.Controls.Add(this.lblRepeatColLabels);
            this.fraColumnLabelFormat.Controls.Add(this.lblColLabelVAlign);
            this.fraColumnLabelFormat.Location = new System.Drawing.Point(429, 195);
            this.fraColumnLabelFormat.Name = "fraColumnLabelFormat";
            this.fraColumnLabelFormat.Size = new System.Drawing.Size(337, 257);
            this.fraColumnLabelFormat.TabIndex = 3;
            this.fraColumnLabelFormat.TabStop = false;
            this.fraColumnLabelFormat.Text = "Column Labels";
            // 
            // cboColLabelPos
            // 
            this.cboColLabelPos.BackColor = System.Drawing.SystemColors.Window;
            this.cboColLabelPos.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboColLabelPos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboColLabelPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboColLabelPos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboColLabelPos.Items.AddRange(new object[] {
            "Top",
            "Bottom"});
            this.cboColLabelPos.Location = new System.Drawing.Point(176, 168);
            this.cboColLabelPos.Name = "cboColLabelPos";
            this.cboColLabelPos.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboColLabelPos.Size = new System.Drawing.Size(65, 21);
            this.cboColLabelPos.TabIndex = 6;
            this.cboColLabelPos.SelectedIndexChanged += new System.EventHandler(this.cboColLabelPos_SelectedIndexChanged);
            // 
            // chkRepeatColLabels
            // 
            this.chkRepeatColLabels.AutoSize = true;
            this.chkRepeatColLabels.BackColor = System.Drawing.SystemColors.Control;
            this.chkRepeatColLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRepeatColLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRepeatColLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRepeatColLabels.Location = new System.Drawing.Point(20, 208);
            this.chkRepeatColLabels.Name = "chkRepeatColLabels";
            this.chkRepeatColLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRepeatColLabels.Size = new System.Drawing.Size(163, 17);
            this.chkRepeatColLabels.TabIndex = 8;
            this.chkRepeatColLabels.Text = "Repeat Column Labels Every";
            this.chkRepeatColLabels.UseVisualStyleBackColor = true;
            this.chkRepeatColLabels.CheckStateChanged += new System.EventHandler(this.chkRepeatColLabels_CheckStateChanged);
            // 
            // chkShowColLabels
            // 
            this.chkShowColLabels.BackColor = System.Drawing.SystemColors.Control;
            this.chkShowColLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkShowColLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowColLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkShowColLabels.Location = new System.Drawing.Point(20, 24);
            this.chkShowColLabels.Name = "chkShowColLabels";
            this.chkShowColLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowColLabels.Size = new System.Drawing.Size(281, 17);
            this.chkShowColLabels.TabIndex = 0;
            this.chkShowColLabels.Text = "Show Column Labels";
            this.chkShowColLabels.UseVisualStyleBackColor = true;
            this.chkShowColLabels.CheckStateChanged += new System.EventHandler(this.chkShowColLabels_CheckStateChanged);
            // 
            // chkUseAltColorForColBG
            // 
            this.chkUseAltColorForColBG.BackColor = System.Drawing.SystemColors.Control;
            this.chkUseAltColorForColBG.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkUseAltColorForColBG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseAltColorForColBG.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkUseAltColorForColBG.Location = new System.Drawing.Point(20, 104);
            this.chkUseAltColorForColBG.Name = "chkUseAltColorForColBG";
            this.chkUseAltColorForColBG.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkUseAltColorForColBG.Size = new System.Drawing.Size(180, 47);
            this.chkUseAltColorForColBG.TabIndex = 2;
            this.chkUseAltColorForColBG.Text = "Use Alternating Color for Column Label Background Color";
            this.chkUseAltColorForColBG.UseVisualStyleBackColor = true;
            // 
            // cboColLabelVAlign
            // 
            this.cboColLabelVAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboColLabelVAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboColLabelVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboColLabelVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboColLabelVAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboColLabelVAlign.Items.AddRange(new object[] {
            "",
            "Top",
            "Middle",
            "Bottom"});
            this.cboColLabelVAlign.Location = new System.Drawing.Point(240, 120);
            this.cboColLabelVAlign.Name = "cboColLabelVAlign";
            this.cboColLabelVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboColLabelVAlign.Size = new System.Drawing.Size(65, 21);
            this.cboColLabelVAlign.TabIndex = 4;
            // 
            // ctrlColLabelFormat
            // 
            this.ctrlColLabelFormat.AutoSize = true;
            this.ctrlColLabelFormat.Location = new System.Drawing.Point(20, 56);
            this.ctrlColLabelFormat.Name = "ctrlColLabelFormat";
            this.ctrlColLabelFormat.ShowLabel = false;
            this.ctrlColLabelFormat.Size = new System.Drawing.Size(33, 33);
            this.ctrlColLabelFormat.TabIndex = 1;
            // 
            // ctrlColRepeatFrequency
            // 
            this.ctrlColRepeatFrequency.Location = new System.Drawing.Point(184, 207);
            this.ctrlColRepeatFrequency.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.ctrlColRepeatFrequency.Name = "ctrlColRepeatFrequency";
            this.ctrlColRepeatFrequency.Size = new System.Drawing.Size(49, 20);
            this.ctrlColRepeatFrequency.TabIndex = 9;
            // 
            // _lblColPos_1
            // 
            this._lblColPos_1.BackColor = System.Drawing.SystemColors.Control;
            this._lblColPos_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblColPos_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblColPos_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblColPos_1.Location = new System.Drawing.Point(248, 170);
            this._lblColPos_1.Name = "_lblColPos_1";
            this._lblColPos_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblColPos_1.Size = new System.Drawing.Size(73, 17);
            this._lblColPos_1.TabIndex = 7;
            this._lblColPos_1.Text = "of the grid";
            // 
            // _lblColPos_0
            // 
            this._lblColPos_0.BackColor = System.Drawing.SystemColors.Control;
            this._lblColPos_0.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblColPos_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblColPos_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this._lblColPos_0.Location = new System.Drawing.Point(10, 170);
            this._lblColPos_0.Name = "_lblColPos_0";
            this._lblColPos_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._lblColPos_0.Size = new System.Drawing.Size(160, 17);
            this._lblColPos_0.TabIndex = 5;
            this._lblColPos_0.Text = "Position Column Labels on the";
            this._lblColPos_0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblRepeatColLabels
            // 
            this.lblRepeatColLabels.AutoSize = true;
            this.lblRepeatColLabels.BackColor = System.Drawing.SystemColors.Control;
            this.lblRepeatColLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRepeatColLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRepeatColLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRepeatColLabels.Location = new System.Drawing.Point(240, 210);
            this.lblRepeatColLabels.Name = "lblRepeatColLabels";
            this.lblRepeatColLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRepeatColLabels.Size = new System.Drawing.Size(34, 13);
            this.lblRepeatColLabels.TabIndex = 10;
            this.lblRepeatColLabels.Text = "Rows";
            // 
            // lblColLabelVAlign
            // 
            this.lblColLabelVAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblColLabelVAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblColLabelVAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColLabelVAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblColLabelVAlign.Location = new System.Drawing.Point(224, 104);
            this.lblColLabelVAlign.Name = "lblColLabelVAlign";
            this.lblColLabelVAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblColLabelVAlign.Size = new System.Drawing.Size(95, 17);
            this.lblColLabelVAlign.TabIndex = 3;
            this.lblColLabelVAlign.Text = "Vertical Alignment";
            this.lblColLabelVAlign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // fraRandomizeCols
            // 
            this.fraRandomizeCols.Controls.Add(this.picRandCols);
            this.fraRandomizeCols.Controls.Add(this.lblRandColsHelp);
            this.fraRandomizeCols.Location = new System.Drawing.Point(429, 107);
            this.fraRandomizeCols.Name = "fraRandomizeCols";
            this.fraRandomizeCols.Size = new System.Drawing.Size(337, 81);
            this.fraRandomizeCols.TabIndex = 2;
            this.fraRandomizeCols.TabStop = false;
            this.fraRandomizeCols.Text = "Randomize Columns";
            // 
            // picRandCols
            // 
            this.picRandCols.BackColor = System.Drawing.SystemColors.Control;
            this.picRandCols.Controls.Add(this.chkRandomizeCols);
            this.picRandCols.Controls.Add(this.lblColRandNote);
            this.picRandCols.Cursor = System.Windows.Forms.Cursors.Default;
            this.picRandCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picRandCols.Location = new System.Drawing.Point(8, 16);
            this.picRandCols.Name = "picRandCols";
            this.picRandCols.Size = new System.Drawing.Size(321, 57);
            this.picRandCols.TabIndex = 71;
            this.picRandCols.TabStop = false;
            // 
            // chkRandomizeCols
            // 
            this.chkRandomizeCols.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeCols.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeCols.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeCols.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeCols.Location = new System.Drawing.Point(16, 7);
            this.chkRandomizeCols.Name = "chkRandomizeCols";
            this.chkRandomizeCols.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandomizeCols.Size = new System.Drawing.Size(277, 17);
            this.chkRandomizeCols.TabIndex = 0;
            this.chkRandomizeCols.Text = "Randomize Columns";
            this.chkRandomizeCols.UseVisualStyleBackColor = true;
            // 
            // lblColRandNote
            // 
            this.lblColRandNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblColRandNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblColRandNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColRandNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblColRandNote.Location = new System.Drawing.Point(32, 24);
            this.lblColRandNote.Name = "lblColRandNote";
            this.lblColRandNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblColRandNote.Size = new System.Drawing.Size(275, 28);
            this.lblColRandNote.TabIndex = 1;
            this.lblColRandNote.Text = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the " +
    "list will not be randomized.";
            // 
            // lblRandColsHelp
            // 
            this.lblRandColsHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblRandColsHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRandColsHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRandColsHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRandColsHelp.Location = new System.Drawing.Point(24, 24);
            this.lblRandColsHelp.Name = "lblRandColsHelp";
            this.lblRandColsHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRandColsHelp.Size = new System.Drawing.Size(289, 49);
            this.lblRandColsHelp.TabIndex = 74;
            this.lblRandColsHelp.Text = "To randomize a constructed list, include a Randomize( ) function in the construct" +
    "ed list instructions.";
            // 
            // fraColInfo
            // 
            this.fraColInfo.Controls.Add(this.lblColInfoErrName);
            this.fraColInfo.Controls.Add(this.lblColInfoRequired);
            this.fraColInfo.Controls.Add(this.lblColInfoType);
            this.fraColInfo.Location = new System.Drawing.Point(429, 3);
            this.fraColInfo.Name = "fraColInfo";
            this.fraColInfo.Size = new System.Drawing.Size(337, 97);
            this.fraColInfo.TabIndex = 2;
            this.fraColInfo.TabStop = false;
            this.fraColInfo.Text = "Column Question Info";
            // 
            // lblColInfoErrName
            // 
            this.lblColInfoErrName.BackColor = System.Drawing.SystemColors.Control;
            this.lblColInfoErrName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblColInfoErrName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColInfoErrName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblColInfoErrName.Location = new System.Drawing.Point(16, 72);
            this.lblColInfoErrName.Name = "lblColInfoErrName";
            this.lblColInfoErrName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblColInfoErrName.Size = new System.Drawing.Size(313, 13);
            this.lblColInfoErrName.TabIndex = 2;
            this.lblColInfoErrName.Text = "Error Name:";
            // 
            // lblColInfoRequired
            // 
            this.lblColInfoRequired.BackColor = System.Drawing.SystemColors.Control;
            this.lblColInfoRequired.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblColInfoRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColInfoRequired.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblColInfoRequired.Location = new System.Drawing.Point(16, 48);
            this.lblColInfoRequired.Name = "lblColInfoRequired";
            this.lblColInfoRequired.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblColInfoRequired.Size = new System.Drawing.Size(313, 13);
            this.lblColInfoRequired.TabIndex = 1;
            this.lblColInfoRequired.Text = "Required:";
            // 
            // lblColInfoType
            // 
            this.lblColInfoType.BackColor = System.Drawing.SystemColors.Control;
            this.lblColInfoType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblColInfoType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColInfoType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblColInfoType.Location = new System.Drawing.Point(16, 24);
            this.lblColInfoType.Name = "lblColInfoType";
            this.lblColInfoType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblColInfoType.Size = new System.Drawing.Size(313, 13);
            this.lblColInfoType.TabIndex = 0;
            this.lblColInfoType.Text = "Type:";
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOk.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOk.Location = new System.Drawing.Point(592, 544);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOk.Size = new System.Drawing.Size(89, 25);
            this.cmdOk.TabIndex = 4;
            this.cmdOk.Text = "&OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Controls.Add(this._tabSettings_Tab4);
            this.tabSettings.Controls.Add(this._tabSettings_Tab5);
            this.tabSettings.Controls.Add(this._tabSettings_Tab6);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctrlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctrlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctrlHeader1);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // ctrlFooter
            // 
            this.ctrlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlFooter.Label = "Footer";
            this.ctrlFooter.Location = new System.Drawing.Point(4, 339);
            this.ctrlFooter.Name = "ctrlFooter";
            this.ctrlFooter.PreviewableForm = null;
            this.ctrlFooter.SaveValFunc = null;
            this.ctrlFooter.Size = new System.Drawing.Size(760, 145);
            this.ctrlFooter.TabIndex = 2;
            // 
            // ctrlHeader2
            // 
            this.ctrlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlHeader2.Label = "Header 2";
            this.ctrlHeader2.Location = new System.Drawing.Point(4, 179);
            this.ctrlHeader2.Name = "ctrlHeader2";
            this.ctrlHeader2.PreviewableForm = null;
            this.ctrlHeader2.SaveValFunc = null;
            this.ctrlHeader2.Size = new System.Drawing.Size(760, 145);
            this.ctrlHeader2.TabIndex = 1;
            // 
            // ctrlHeader1
            // 
            this.ctrlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlHeader1.Label = "Header 1";
            this.ctrlHeader1.Location = new System.Drawing.Point(4, 19);
            this.ctrlHeader1.Name = "ctrlHeader1";
            this.ctrlHeader1.PreviewableForm = null;
            this.ctrlHeader1.SaveValFunc = null;
            this.ctrlHeader1.Size = new System.Drawing.Size(760, 145);
            this.ctrlHeader1.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.ctrlCornerLabel);
            this._tabSettings_Tab2.Controls.Add(this.ctrlGridFooter);
            this._tabSettings_Tab2.Controls.Add(this.ctrlGridHeader);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Grid Text";
            // 
            // ctrlCornerLabel
            // 
            this.ctrlCornerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlCornerLabel.Label = "Corner Label";
            this.ctrlCornerLabel.Location = new System.Drawing.Point(4, 339);
            this.ctrlCornerLabel.Name = "ctrlCornerLabel";
            this.ctrlCornerLabel.PreviewableForm = null;
            this.ctrlCornerLabel.SaveValFunc = null;
            this.ctrlCornerLabel.Size = new System.Drawing.Size(760, 145);
            this.ctrlCornerLabel.TabIndex = 2;
            // 
            // ctrlGridFooter
            // 
            this.ctrlGridFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGridFooter.Label = "Grid Footer";
            this.ctrlGridFooter.Location = new System.Drawing.Point(4, 179);
            this.ctrlGridFooter.Name = "ctrlGridFooter";
            this.ctrlGridFooter.PreviewableForm = null;
            this.ctrlGridFooter.SaveValFunc = null;
            this.ctrlGridFooter.Size = new System.Drawing.Size(760, 145);
            this.ctrlGridFooter.TabIndex = 1;
            // 
            // ctrlGridHeader
            // 
            this.ctrlGridHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlGridHeader.Label = "Grid Header";
            this.ctrlGridHeader.Location = new System.Drawing.Point(4, 19);
            this.ctrlGridHeader.Name = "ctrlGridHeader";
            this.ctrlGridHeader.PreviewableForm = null;
            this.ctrlGridHeader.SaveValFunc = null;
            this.ctrlGridHeader.Size = new System.Drawing.Size(760, 145);
            this.ctrlGridHeader.TabIndex = 0;
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.fraQuestFormat);
            this._tabSettings_Tab3.Controls.Add(this.fraQuestParams);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Format";
            // 
            // _tabSettings_Tab4
            // 
            this._tabSettings_Tab4.Controls.Add(this.fraRowLabelFormat);
            this._tabSettings_Tab4.Controls.Add(this.fraRandomizeRows);
            this._tabSettings_Tab4.Controls.Add(this.ctrlRowList);
            this._tabSettings_Tab4.Controls.Add(this.fraRowInfo);
            this._tabSettings_Tab4.Controls.Add(this.fraTotalRow);
            this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Rows";
            // 
            // ctrlRowList
            // 
            this.ctrlRowList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlRowList.HelpContextId = null;
            this.ctrlRowList.Location = new System.Drawing.Point(5, 3);
            this.ctrlRowList.Name = "ctrlRowList";
            this.ctrlRowList.Size = new System.Drawing.Size(409, 481);
            this.ctrlRowList.TabIndex = 0;
            this.ctrlRowList.ListItemClick += new BRASATEC.ZaldeVia.Classes.ListItemClickHandler(this.ctrlRowList_ListItemClick);
            this.ctrlRowList.ListChange += new BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeHandler(this.ctrlRowList_ListChange);
            // 
            // _tabSettings_Tab5
            // 
            this._tabSettings_Tab5.Controls.Add(this.fraColumnLabelFormat);
            this._tabSettings_Tab5.Controls.Add(this.fraRandomizeCols);
            this._tabSettings_Tab5.Controls.Add(this.fraColInfo);
            this._tabSettings_Tab5.Controls.Add(this.ctrlColList);
            this._tabSettings_Tab5.Controls.Add(this.fraTotalCol);
            this._tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
            this._tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab5.TabIndex = 4;
            this._tabSettings_Tab5.Text = "Columns";
            // 
            // ctrlColList
            // 
            this.ctrlColList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlColList.HelpContextId = null;
            this.ctrlColList.Location = new System.Drawing.Point(5, 3);
            this.ctrlColList.Name = "ctrlColList";
            this.ctrlColList.Size = new System.Drawing.Size(409, 481);
            this.ctrlColList.TabIndex = 0;
            this.ctrlColList.ListItemClick += new BRASATEC.ZaldeVia.Classes.ListItemClickHandler(this.ctrlColList_ListItemClick);
            this.ctrlColList.ListChange += new BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeHandler(this.ctrlColList_ListChange);
            // 
            // _tabSettings_Tab6
            // 
            this._tabSettings_Tab6.Controls.Add(this.ctrlSkipLogic);
            this._tabSettings_Tab6.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab6.Name = "_tabSettings_Tab6";
            this._tabSettings_Tab6.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab6.TabIndex = 5;
            this._tabSettings_Tab6.Text = "Skip Logic";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.HelpContextId = null;
            this.ctrlSkipLogic.Location = new System.Drawing.Point(5, 3);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(761, 489);
            this.ctrlSkipLogic.TabIndex = 0;
            this.ctrlSkipLogic.QueryVerify += new BRASATEC.ZaldeVia.Controls.SkipEditor.QueryVerifyHandler(this.ctrlSkipLogic_QueryVerify);
            // 
            // frmGRIDForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(792, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmGRIDForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grid Question";
            this.Load += new System.EventHandler(this.frmGRIDForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmGRIDForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.imgMobileAdaptation)).EndInit();
            this.fraQuestFormat.ResumeLayout(false);
            this.fraQuestFormat.PerformLayout();
            this.fraQuestParams.ResumeLayout(false);
            this.fraQuestParams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRowDirection)).EndInit();
            this.fraTotalRow.ResumeLayout(false);
            this.fraRowLabelFormat.ResumeLayout(false);
            this.fraRowLabelFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlRowRepeatFrequency)).EndInit();
            this.fraRandomizeRows.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRandRows)).EndInit();
            this.picRandRows.ResumeLayout(false);
            this.fraRowInfo.ResumeLayout(false);
            this.fraTotalCol.ResumeLayout(false);
            this.fraColumnLabelFormat.ResumeLayout(false);
            this.fraColumnLabelFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlColRepeatFrequency)).EndInit();
            this.fraRandomizeCols.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRandCols)).EndInit();
            this.picRandCols.ResumeLayout(false);
            this.fraColInfo.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this._tabSettings_Tab4.ResumeLayout(false);
            this._tabSettings_Tab5.ResumeLayout(false);
            this._tabSettings_Tab6.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

        /// <summary>
        /// Fills lblRowPos so the Show Labels handler can switch both position labels by index.
        /// </summary>
        private void InitializelblRowPos()
        {
            this.lblRowPos[0] = this._lblRowPos_0;
            this.lblRowPos[1] = this._lblRowPos_1;
        }

        private void InitializelblColPos()
        {
            // The index order fixes which label is the lead-in and which is the trailing text.
            // Code above uses indices 0 and 1.
            this.lblColPos[1] = this._lblColPos_1;
            this.lblColPos[0] = this._lblColPos_0;
        }
        #endregion

        /// <summary>
        /// Explicit interface member that forwards to Form.ShowDialog, so the dialog runs modally
        /// when opened through the interface.
        /// </summary>
        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// Same forwarding with an owner window, which the base uses as the parent of the modal
        /// dialog.
        /// </summary>
        System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(System.Windows.Forms.IWin32Window parent)
        {
            return base.ShowDialog(parent);
        }

        /// <summary>
        /// Returns the control name set in InitializeComponent, not the window caption.
        /// </summary>
        string AldeTix.Wcf.Interfaces.IJintControlProvider.Name => base.Name;
    }
}
