/*
 * Edits one quota question in a modal dialog. Initialize copies the question's settings into the
 * controls, and the change handlers on the Cells tab write each edit back into the question's cell
 * list and the matching list-view row as it happens. The list view and Question.QuotaCells are
 * kept in the same order and matched by cell name, while _selectedQuotaCells mirrors the list-view
 * selection; the cell editors only write when exactly one cell is selected. Two flags keep
 * handlers quiet while code changes controls: _refreshingQuotaCellSettings for the cell editors
 * and _manualQuotaControlTab for the tab and disqualified-question combo. Renames are checked and
 * announced to the project through broadcast messages, and OK runs Verify, then Save, before
 * closing; Initialize must run after construction and before the form is shown.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Xml.Linq;

using Keys = System.Windows.Forms.Keys;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Holds Question, the quota question under edit, and changes it in place while the form is
    /// open. QuickPrint lets the project print it through the IQuickPrint interface.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class QuotaControlQuestionSettingsForm : Form, IQuickPrint
    {
        #region Constants

        /// <summary>
        /// The first five constants are the positions of the items in cellOrderMethodCombobox, in
        /// the order InitializeComponent adds them (Sequentially, Least Fill (Percentage), Least
        /// Fill (Counts), Randomize All, Randomize Subset), so that item list and these numbers
        /// must change together. The last four are the inclusive ranges Verify enforces on the time
        /// limit and completion-rate boxes.
        /// </summary>
        private const int
            SequentialIndex = 0,
            LeastFillPercentagesIndex = 1,
            LeastFillCountsIndex = 2,
            RandomizeAllIndex = 3,
            RandomizeRangeIndex = 4,
            MinTimeLimit = 0,
            MaxTimeLimit = 999999,
            MinCompletionRate = 0,
            MaxCompletionRate = 100;

        #endregion

        #region Instance Variables

        /// <summary>
        /// Set only by Initialize. Every handler that reaches the name manager, question manager or
        /// message broadcast needs it, so none of them may run before Initialize.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Names of all project questions, read once in Initialize to fill the
        /// disqualified-question combo box; questions added to the project later are not listed.
        /// </summary>
        private List<string> _questionNames;

        /// <summary>
        /// _refreshingQuotaCellSettings is true while code fills the cell editors or reorders rows,
        /// so the change handlers skip writing into the selected cell. _manualQuotaControlTab is
        /// true while code switches tabs or reselects the disqualified question, so
        /// TabControl_Click and DisqualifiedQuestion_SelectedIndexChanged neither validate nor
        /// prompt. Both are raised just before the control change and lowered right after it.
        /// </summary>
        private bool _refreshingQuotaCellSettings,
            _manualQuotaControlTab;

        /// <summary>
        /// Column labels in order: written as the first row of an export, and required as the
        /// header row of an import after trimming and upper-casing both sides. Each data row must
        /// have the same six fields.
        /// </summary>
        private readonly string[] _csvHeader = { "Value", "Cell Name", "Cell Limit", "Always Qualify", "Logic", "Comment" };

        /// <summary>
        /// The QuotaCell objects whose rows are selected in the list view, in selected-index order.
        /// They are the same instances held by Question.QuotaCells, so editing one edits the
        /// question's cell directly. Rebuilt by UpdateSelectedQuotaCells and set directly by add,
        /// insert, delete and OK.
        /// </summary>
        private QuotaCellList _selectedQuotaCells;

        #endregion

        #region Constructor

        public QuotaControlQuestionSettingsForm()
        {
            // Only builds the controls; the form holds no question until Initialize runs.
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the form to a question and project and copies every setting into the controls. The
        /// order matters: _selectedQuotaCells must exist before InitializeQuotaCells adds the first
        /// cell to it, and the disqualified-question combo needs its items before
        /// SelectDisqualifiedQuestion can pick one.
        /// </summary>
        public void Initialize(QuotaQuestion quotaQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            _questionNames = _lighthouseProject.QuestionManager.GetQuestionNames().ToList();

            Question = quotaQuestion;
            Text = $"Quota - {Question.Name}";
            // Created before InitializeQuotaCells, which selects the first cell by adding it to
            // this list.
            _selectedQuotaCells = new QuotaCellList();

            // Typed cell names are cut off at 24 characters.
            ctrlNameMaskEdit.MaxLength = 24;

            _quotaCellsListView.View = View.Details;
            _quotaCellsListView.MultiSelect = true;
            _quotaCellsListView.FullRowSelect = true;
            // The five columns set the sub-item order used by every other method: index 0 value, 1
            // name, 2 limit, 3 logic or "Always qualify", 4 comment. The name column is how each
            // row is tied back to its cell.
            _quotaCellsListView.Columns.Add("Value", 45);
            _quotaCellsListView.Columns.Add("Cell Name", 135);
            _quotaCellsListView.Columns.Add("Cell Limit", 100);
            _quotaCellsListView.Columns.Add("Qualification Logic", 230);
            _quotaCellsListView.Columns.Add("Comment", 190);

            InitializeQuotaCells();

            // The empty first entry stands for no skip target. SelectDisqualifiedQuestion falls
            // back to index 0 when the stored name is not found, and Save then stores an empty
            // DisqualifiedQuestion.
            cboDisqualifiedQuestion.Items.Add(string.Empty);
            foreach (string questionName in _questionNames)
            {
                cboDisqualifiedQuestion.Items.Add(questionName);
            }

            // Raised around the initial selection so that choosing the stored question does not
            // run the type check and confirmation prompts of the change handler.
            _manualQuotaControlTab = true;
            SelectDisqualifiedQuestion();
            _manualQuotaControlTab = false;

            // Checking either radio button raises PredictQuota_CheckedChanged, which enables the
            // time-limit and completion-rate controls only for InProcess. A count method other
            // than these two leaves both buttons unchecked.
            switch (Question.QuotaCellCountMethod)
            {
                case QuotaCellCountMethod.Completes:
                    optCompletes.Checked = true;
                    break;
                case QuotaCellCountMethod.InProcess:
                    optInProcess.Checked = true;
                    break;
            }

            // The number boxes are filled even when their checkbox is off, so the stored values
            // reappear if the user turns the option back on.
            chkTimeLimit.Checked = Question.UseTimeLimit;
            ctrlTimeLimitNumTextBox.Text = Question.TimeLimit.ToString();

            chkCompletionRate.Checked = Question.UseCompletionRate;
            ctrlCompletionRateNumTextBox.Text = Question.CompletionRate.ToString();

            // Setting SelectedIndex raises CellOrderMethodComboBox_SelectedIndexChanged, which
            // writes the same value back into Question.RandomizeCells and enables the subset panel
            // only for Range. A value not listed here leaves the combo as it was.
            switch (Question.RandomizeCells)
            {
                case RandomizationType.None:
                    cellOrderMethodCombobox.SelectedIndex = SequentialIndex;
                    break;
                case RandomizationType.LeastFillCounts:
                    cellOrderMethodCombobox.SelectedIndex = LeastFillCountsIndex;
                    break;
                case RandomizationType.LeastFillPercentages:
                    cellOrderMethodCombobox.SelectedIndex = LeastFillPercentagesIndex;
                    break;
                case RandomizationType.All:
                    cellOrderMethodCombobox.SelectedIndex = RandomizeAllIndex;
                    break;
                case RandomizationType.Range:
                    cellOrderMethodCombobox.SelectedIndex = RandomizeRangeIndex;
                    break;
            }

            // Gives the single-line logic editor the same language that EditText_Click gives the
            // full editor.
            txtLogic.Document.Language = LanguageSyntaxSingletons.CalvaVelLanguage;

            // Skip logic
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, () =>
            {
                // The callback handed to the skip editor validates the whole form and saves it,
                // returning a completed task with false and saving nothing if Verify fails.
                if (!Verify())
                {
                    return System.Threading.Tasks.Task.FromResult(false);
                }

                Save();
                return System.Threading.Tasks.Task.FromResult(true);
            });

            // Fills both range combo boxes with the current cell names and reselects the stored
            // begin and end cells.
            SelectRandRange();
            // Runs the tab check once at start-up; with the first cell selected and its own name
            // in the editor, the name check passes and nothing changes.
            TabControl_Click(_tabControl, new EventArgs());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The quota question under edit. Most cell edits are written into it as they happen rather
        /// than on Save, and CancelButton_Click does nothing to reverse them.
        /// </summary>
        public QuotaQuestion Question { get; private set; }

        #endregion

        #region IQuickPrint Member

        /// <summary>
        /// Prints the question for the project's quick-print, passing the project in an argument
        /// dictionary under the key "ILighthouseProject" and handing the settings table on by
        /// reference, so PrintToFile may replace it.
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
        {
            Dictionary<string, object> arguments =
                new Dictionary<string, object>()
                {
                    { "ILighthouseProject", _lighthouseProject }
                };

            Question.PrintToFile(oFile, arguments, true, ref dictSettings);
        }

        #endregion

        #region Private Methods

        #region Form Events.

        /// <summary>
        /// Picks the help topic from the selected tab, with the cells topic as the default for the
        /// Cells tab, and marks the event handled so the default help handling does not also run.
        /// </summary>
        private void QuotaControlQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string helpTopic = "quota-control-settings";
            if (_tabControl.SelectedTab == _advancedTabPage)
            {
                helpTopic = "quota-control-advanced-settings";
            }
            else if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                helpTopic = "skip-logic";
            }
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(helpTopic);

            hlpevent.Handled = true;
        }

        /// <summary>
        /// Runs on tab clicks and once from Initialize. If the name typed for the selected cell
        /// cannot be used, it forces the Cells tab back so the user fixes the name before working
        /// elsewhere; while the flag is raised the check is skipped entirely.
        /// </summary>
        private void TabControl_Click(object sender, EventArgs e)
        {
            if (!_manualQuotaControlTab)
            {
                if (!VerifyCurrentQuotaCellName())
                {
                    _manualQuotaControlTab = true;
                    _tabControl.SelectedTab = _cellsTabPage;
                    _manualQuotaControlTab = false;
                    return;
                }
            }
        }

        #endregion

        #region QuotaCells Events.

        /// <summary>
        /// Brings _selectedQuotaCells in line with the list view after a click, but first commits
        /// the edits of the cell that was selected before. If the pending name cannot be used, the
        /// old selection is restored so the unsaved edits stay with the cell they belong to.
        /// </summary>
        private void QuotaCellsListView_Click(object sender, EventArgs e)
        {
            // Ignores clicks raised while code is changing rows or selection, such as during
            // moves.
            if (_refreshingQuotaCellSettings) return;

            if (VerifyCurrentQuotaCellName()) // Is the current name OK?
            {
                // Yes. Update the selected quota cells.
                SaveCurrentQuotaCellSelection();

                // Rebuild the selection from the view, then reload the editors: with one cell
                // selected they show that cell, otherwise they are cleared and disabled.
                UpdateSelectedQuotaCells();
                RefreshQuotaCellSettings();
            }
            else
            {
                // No. Reselect the quota cells that were selected before the user 
                // clicked on a new quota selection.
                QuotaCellViewUnselectAll();
                // Reselects by name, since rows and cells are matched one to one by the name
                // column.
                for (int ii = 0; ii < _selectedQuotaCells.Count; ii++)
                {
                    QuotaCellViewSelect(_selectedQuotaCells[ii].Name);
                }
                return;
            }
        }

        private void QuotaCellsListView_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyCode is compared without the modifiers, so extra modifiers such as Shift still count. Each
            // shortcut runs only when its button is enabled, the same as clicking the button.
            if (e.Control && e.KeyCode == Keys.X)
            {
                if (_cutButton.Enabled) CutButton_Click(_cutButton, new EventArgs());
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                if (_copyButton.Enabled) CopyButton_Click(_copyButton, new EventArgs());
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                if (_pasteButton.Enabled) PasteButton_Click(_pasteButton, new EventArgs());
            }
            else if (e.KeyData == Keys.Delete)
            {
                if (_deleteButton.Enabled) DeleteButton_Click(_deleteButton, new EventArgs());
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Moves from the last selected row, so with rows 2 and 4 selected Down goes to row
                // 5; without Shift the old selection is cleared first, with Shift row 5 is added
                // to it. At the last row nothing moves, but the key is still marked handled so the
                // list view's own arrow handling does not run.
                if (_quotaCellsListView.SelectedIndices.Count > 0)
                {
                    int curIndex = _quotaCellsListView.SelectedIndices[_quotaCellsListView.SelectedIndices.Count - 1];
                    if (curIndex < _quotaCellsListView.Items.Count - 1)
                    {
                        if (!e.Shift) QuotaCellViewUnselectAll();
                        
                        ListViewItem lvi = _quotaCellsListView.Items[curIndex + 1];
                        lvi.Selected = true;
                        lvi.Focused = true;
                        _quotaCellsListView.EnsureVisible(lvi.Index);
                        // Reuses the click handler so the pending edits are committed and the
                        // editors follow the new selection.
                        QuotaCellsListView_Click(_quotaCellsListView, new EventArgs());
                    }
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up starts from the first selected row instead, so with rows 2 and 4 selected it
                // moves to row 1; at row 0 nothing moves.
                if (_quotaCellsListView.SelectedIndices.Count > 0)
                {
                    int curIndex = _quotaCellsListView.SelectedIndices[0];
                    if (curIndex > 0)
                    {
                        if (!e.Shift) QuotaCellViewUnselectAll();

                        ListViewItem lvi = _quotaCellsListView.Items[curIndex - 1];
                        lvi.Selected = true;
                        lvi.Focused = true;
                        _quotaCellsListView.EnsureVisible(lvi.Index);
                        QuotaCellsListView_Click(_quotaCellsListView, new EventArgs());
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resyncs the selection when focus leaves the list view, in case rows were selected
        /// without a Click reaching QuotaCellsListView_Click.
        /// </summary>
        private void QuotaCellsListView_LostFocus(object sender, EventArgs e)
        {
            CheckUpdateSelectedQuotaCells();
        }

        private void QuotaCellsListView_MouseMove(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedQuotaCells();
        }

        /// <summary>
        /// Catches selection changes made with the mouse, such as Ctrl-click or dragging, once the
        /// button is released.
        /// </summary>
        private void QuotaCellsListView_MouseUp(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedQuotaCells();
        }

        #endregion

        #region Quota Cell Buttons Events.

        /// <summary>
        /// Adds one cell with a project-unique name right after the last selected cell, or at the
        /// end if nothing is selected, and gives it the next free value above that neighbour's
        /// value. The new cell becomes the only selection and its name is selected in the name box,
        /// ready to be overtyped.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            // Searches upward from lStartValue for a value no other cell uses, wrapping from
            // 999999999 back to 1. Example: with values 1, 2 and 5 and a start of 1, it tries 2
            // (taken), then 3 (free) and returns 3. Reaching lStartValue itself ends the search,
            // so after a full wrap with every value taken it returns the start value.
            int FindAvailableValue(int lStartValue)
            {
                bool bInUse;
                int lNewValue = lStartValue;

                do
                {
                    bInUse = false;
                    lNewValue++;
                    if (lNewValue > 999999999)
                    {
                        lNewValue = 1;
                    }

                    for (int ii = 0; ii < Question.QuotaCells.Count; ii++)
                    {
                        if (lNewValue == Question.QuotaCells[ii].Value)
                        {
                            if (lNewValue == lStartValue)
                            {
                                break;
                            }
                            bInUse = true;
                            break;
                        }
                    }
                } while (bInUse);

                return lNewValue;
            }

            int lIndex = 0, lCurValue = 0;
            QuotaCell oQuotaCell = null;

            // Stops before anything changes if the pending rename is not allowed;
            // VerifyCurrentQuotaCellName has already shown the message.
            if (!VerifyCurrentQuotaCellName())
            { // Entered name isn't valid.  Tell user.
                return;
            }

            // Commits the current editors into the selected cell so its value is current before it
            // is used as the starting point.
            SaveCurrentQuotaCellSelection();

            // With a selection the new cell goes right after the last selected cell and counts up
            // from its value. Example: last selected cell at index 2 with value 7 gives lIndex 3
            // and a first candidate of 8.
            if (_selectedQuotaCells.Count > 0)
            {
                oQuotaCell = _selectedQuotaCells[_selectedQuotaCells.Count - 1];
                lIndex = Question.QuotaCells.IndexOf(x => x.Name == oQuotaCell.Name) + 1;
                lCurValue = oQuotaCell.Value;
            }
            else
            {
                // Without a selection it goes to the end and counts up from the last cell's value,
                // or from 0 in an empty list, so the first cell of a question gets value 1.
                lIndex = Question.QuotaCells.Count;
                lCurValue = 0;
                if (lIndex != 0)
                {
                    lCurValue = Question.QuotaCells[lIndex - 1].Value;
                }
            }

            string strName, errorMessage;
            // Asks the name manager for a unique name based on "NewQuotaCell" and registers it;
            // when this fails nothing has been inserted yet, so the method just reports and
            // returns.
            if (!_lighthouseProject.NameManager.AddUnique("NewQuotaCell", NameType.QuotaCell, out errorMessage, out strName))
            {
                // Add failed, tell user.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The add failed for the following reason: \n\n" + errorMessage, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                return;
            }

            oQuotaCell = new QuotaCell
            {
                Name = strName
            };

            // A cell with no value holds -1; starting from 0 keeps the search in the valid range,
            // so 1 becomes the first candidate.
            if (lCurValue < 0)
            {
                lCurValue = 0;
            }

            oQuotaCell.Value = FindAvailableValue(lCurValue);

            // The question's list and the view receive the same index so each row stays aligned
            // with its cell.
            Question.QuotaCells.Insert(lIndex, oQuotaCell);
            InsertInQuotaCellView(lIndex, oQuotaCell);

            QuotaCellViewUnselectAll();
            _selectedQuotaCells.Clear();
            _quotaCellsListView.Items[lIndex].Selected = true;
            _selectedQuotaCells.Add(oQuotaCell);

            RefreshQuotaCellSettings();

            ctrlNameMaskEdit.Focus();
            ctrlNameMaskEdit.SelectionStart = 0;
            ctrlNameMaskEdit.SelectionLength = ctrlNameMaskEdit.Text.Length;
            // Refills the range pickers so the new name can be chosen as begin or end.
            SelectRandRange();
        }

        /// <summary>
        /// Asks for confirmation, worded for one or several cells, before deleting.
        /// DeleteSelectedQuotaCells may still ask again when a deleted cell is a randomize-range
        /// end, and a No there leaves everything in place.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            UserInteractionResult curAnswer;
            string strMsg;

            if (_selectedQuotaCells.Count < 1)
            { // Nothing selected to delete.
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more quota cells to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            if (_selectedQuotaCells.Count == 1)
            { // Only 1 selected to delete.
                curAnswer = LighthouseApplicationSingleton.Instance.DialogService.Present("Are you sure you would like to delete the selected quota cell?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
            }
            else
            { // Multiple quota cells selected for deletion.
                strMsg = string.Format("Are you sure you would like to delete all {0} selected quota cells?", _selectedQuotaCells.Count);
                curAnswer = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
            }

            if (curAnswer == UserInteractionResult.Yes)
            {
                DeleteSelectedQuotaCells();
                SelectRandRange();
            }
        }

        /// <summary>
        /// Commits the selected cell's edits first so the data exported or merged reflects them;
        /// nothing happens if the pending name cannot be used.
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            if (VerifyCurrentQuotaCellName())
            {
                SaveCurrentQuotaCellSelection();
                ImportQuotas();
            }
        }

        /// <summary>
        /// Same guard as import: a blocked rename stops the export before the file dialog opens.
        /// </summary>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            if (VerifyCurrentQuotaCellName())
            {
                SaveCurrentQuotaCellSelection();
                ExportQuotas();
            }
        }

        /// <summary>
        /// Copies the selected cells to the clipboard and then deletes them. The clipboard is saved
        /// first because copying replaces it; if the user declines the range warning during the
        /// delete, the saved content is put back so the cancelled cut leaves the clipboard as it
        /// was.
        /// </summary>
        private void CutButton_Click(object sender, EventArgs e)
        {
            IDataObject clipBoard = null;

            if (!VerifyCurrentQuotaCellName())
            { // Entered name isn't valid.  Tell user.
                return;
            }

            SaveCurrentQuotaCellSelection();

            if (_selectedQuotaCells.Count < 1)
            { // Nothing selected to delete.
                // A beep, not a message, is the only feedback for an empty selection or a failed
                // clipboard write.
                SystemSounds.Beep.Play();
                return;
            }

            clipBoard = Clipboard.GetDataObject(); // Save a copy of the current clipboard.

            if (CopySelectedQuotaCells())
            {
                if (!DeleteSelectedQuotaCells())
                { // The deletion was canceled.  Put things back.
                    Clipboard.SetDataObject(clipBoard);
                }
            }
            else
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        /// <summary>
        /// The same checks as cut, without the delete: commit the edits, beep if nothing is
        /// selected, otherwise place the selected cells on the clipboard as XML.
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName())
            { // Entered name isn't valid.  Tell user.
                return;
            }

            SaveCurrentQuotaCellSelection();

            if (_selectedQuotaCells.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            CopySelectedQuotaCells();
        }

        /// <summary>
        /// Reads the clipboard XML, turns every quotaCell element into a new cell, registers each
        /// under a unique name and inserts the registered ones after the last selected row. A cell
        /// whose name cannot be registered is reported and left out while the rest are still
        /// pasted.
        /// </summary>
        private void PasteButton_Click(object sender, EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName())
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            // Add quota cells from clipboard to quota cells object.
            SawtoothClipboardData clipboardData = new SawtoothClipboardData(null);
            // The wrapper is built without a project path for reading; its Xml is null when the
            // clipboard holds nothing it recognises, and the paste ends with a beep.
            clipboardData.GetClipboardData();

            // Verify data is xml array
            if (clipboardData.Xml == null)
            { // Unrecognized clipboard data.
                SystemSounds.Beep.Play();
                return;
            }

            // Only get XElement objects of type quotaCell.
            IEnumerable<XElement> quotaCells = clipboardData.Xml.Descendants("quotaCell");
            // Descendants finds quotaCell elements at any depth; no such element means nothing to
            // paste.
            int numQuotaCells = quotaCells.Count();
            if (numQuotaCells < 1)
            { // Unrecognized clipboard data.
                SystemSounds.Beep.Play();
                return;
            }

            // Convert from XElement to Quota.
            QuotaCellList newQuotaCells = new QuotaCellList();
            foreach (XElement cell in quotaCells)
            {
                QuotaCell newQuotaCell = new QuotaCell();
                newQuotaCell.SetElement(cell);

                string updatedName, errorMessage;

                // The cell takes the name returned in updatedName, which may differ from the one
                // in the clipboard XML.
                if (_lighthouseProject.NameManager.AddUnique(newQuotaCell.Name, NameType.QuotaCell, out errorMessage, out updatedName))
                {
                    newQuotaCell.Name = updatedName;
                    newQuotaCells.Add(newQuotaCell);
                }
                else
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"Pasting '{newQuotaCell.Name}' failed for the following reason: \n\n{errorMessage}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }

            // false inserts after the last selected row, or at the end when nothing is selected,
            // and makes the pasted cells the selection. Pasted values are kept as they are, so a
            // value that repeats an existing cell is only caught when Verify runs on OK.
            InsertQuotaCells(newQuotaCells, false);
            RefreshQuotaCellSettings();
            SelectRandRange();
        }

        /// <summary>
        /// Commits the selected cell's edits so the printed output includes them, then hands the
        /// question name and this form to the project's quick-print.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            if (VerifyCurrentQuotaCellName())
            {
                SaveCurrentQuotaCellSelection();
                _lighthouseProject.QuickPrint(Question.Name, this);
            }
        }

        /// <summary>
        /// Moves every selected row up by one, working from the top, so rows 3 and 4 become rows 2
        /// and 3: row 3 swaps with 2 first, then row 4 swaps into slot 3. Nothing moves when row 0
        /// is selected, which keeps the block shape. _selectedQuotaCells needs no update because it
        /// holds the same cell objects, which stay selected.
        /// </summary>
        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            if (_selectedQuotaCells.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (_quotaCellsListView.Items[0].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            List<int> selIndices = GetSelectedQuotaCellIndices();

            // Raised while rows are rewritten and selection flags toggled, so the click and editor
            // handlers do not write back in the middle of the swap.
            _refreshingQuotaCellSettings = true;

            foreach (var i in selIndices)
            {
                // MoveUp swaps the cell with the one above it; both rows are then rewritten from
                // the cells and the selection mark moves with the cell.
                Question.QuotaCells.MoveUp(i);

                UpdateQuotaCellInList(i - 1, Question.QuotaCells[i - 1]);
                UpdateQuotaCellInList(i, Question.QuotaCells[i]);
                _quotaCellsListView.Items[i - 1].Selected = true;
                _quotaCellsListView.Items[i].Selected = false;
            }

            _refreshingQuotaCellSettings = false;
        }

        /// <summary>
        /// Mirror of moving up: indices are processed bottom first, so with rows 2 and 3 selected,
        /// row 3 moves to 4 before row 2 moves into 3. Nothing moves when the last row is selected.
        /// </summary>
        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            if (_selectedQuotaCells.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (_quotaCellsListView.Items[_quotaCellsListView.Items.Count - 1].Selected)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var selIndices = GetSelectedQuotaCellIndices();
            selIndices.Reverse();

            _refreshingQuotaCellSettings = true;

            foreach (var iIndex in selIndices)
            {
                Question.QuotaCells.MoveDown(iIndex);

                UpdateQuotaCellInList(iIndex, Question.QuotaCells[iIndex]);
                UpdateQuotaCellInList(iIndex + 1, Question.QuotaCells[iIndex + 1]);
                _quotaCellsListView.Items[iIndex].Selected = false;
                _quotaCellsListView.Items[iIndex + 1].Selected = true;
            }

            _refreshingQuotaCellSettings = false;
        }

        #endregion

        #region Quota Settings Events

        /// <summary>
        /// Checks and stores the skip target for respondents who do not qualify. A question type
        /// that cannot be a skip target is refused, and any target other than a termination
        /// question with TERM_INCOMPLETE status needs a Yes to the prompt. Refusals and a No
        /// reselect the stored value through SelectDisqualifiedQuestion, which raises the flag so
        /// this handler does not run again for that change.
        /// </summary>
        private void DisqualifiedQuestion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_manualQuotaControlTab)
            {
                return;
            }

            int iIndex = 0;
            QuestionType QType = QuestionType.Undefined;

            // The empty first entry has index 0 and also takes this branch; when no question
            // carries the selected name, iIndex is below 0, the checks are skipped and the text is
            // stored as it is.
            if (cboDisqualifiedQuestion.SelectedIndex > -1)
            {
                // Select the question from the question manager.
                iIndex = _lighthouseProject.QuestionManager.IndexOf((IQuestion x) => x.Name == cboDisqualifiedQuestion.Text);
                if (iIndex >= 0)
                {
                    // Is the Disqualified Question a valid Skip question?
                    QType = _lighthouseProject.QuestionManager[iIndex].QuestionType;
                    if (!QType.IsValidSkipToQuestionType())
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(QType.ToDescription() + " questions cannot be the \"Respondents that do not qualify skip to\" question.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        SelectDisqualifiedQuestion();
                        return;
                    }

                    if (QType == QuestionType.Termination)
                    {
                        // Check to see if the termination question is marked as disqualified.
                        if (((TerminationQuestion)_lighthouseProject.QuestionManager[iIndex]).TerminationStatus != RespondentTerminationStatus.TERM_INCOMPLETE)
                        {
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present("Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" The selected question is not marked as \"Disqualified.\" Are you sure you want to skip to this question?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                            {
                                SelectDisqualifiedQuestion();
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present("Respondents that do not qualify are typically redirected to a Terminate/Link Question with the status set to \"Disqualified.\" Are you sure you want to skip to the selected " + QType.ToDescription() + " question?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            SelectDisqualifiedQuestion();
                            return;
                        }
                    }
                }

                Question.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;
            }
            else
            {
                // Reached only when the combo has no selection at all.
                Question.DisqualifiedQuestion = "";
            }
        }

        /// <summary>
        /// The range boundaries are stored by cell name rather than position, so they survive
        /// moves; rename and delete keep them in step by name.
        /// </summary>
        private void RandRangeBegin_SelectedIndexChanged(object sender, EventArgs e)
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

        /// <summary>
        /// Same as the begin picker: no selection stores an empty end name, which Verify rejects
        /// for Randomize Subset.
        /// </summary>
        private void RandRangeEnd_SelectedIndexChanged(object sender, EventArgs e)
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
        /// Maps the combo position back to the enum and must stay the inverse of the switch in
        /// Initialize. The begin and end pickers are usable only for Randomize Subset, although the
        /// stored begin and end names are kept under the other methods.
        /// </summary>
        private void CellOrderMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cellOrderMethodCombobox.SelectedIndex)
            {
                case SequentialIndex:
                    Question.RandomizeCells = RandomizationType.None;
                    break;
                case LeastFillPercentagesIndex:
                    Question.RandomizeCells = RandomizationType.LeastFillPercentages;
                    break;
                case LeastFillCountsIndex:
                    Question.RandomizeCells = RandomizationType.LeastFillCounts;
                    break;
                case RandomizeAllIndex:
                    Question.RandomizeCells = RandomizationType.All;
                    break;
                case RandomizeRangeIndex:
                    Question.RandomizeCells = RandomizationType.Range;
                    break;
            }

            // Enabling the panel enables both pickers and their labels together.
            randomizeSubsetPanel.Enabled = (cellOrderMethodCombobox.SelectedIndex == RandomizeRangeIndex);
        }

        #endregion

        #region Advanced Settings Events

        /// <summary>
        /// The completion-rate input and its labels follow the checkbox;
        /// PredictQuota_CheckedChanged also disables them whenever predictive counting is off.
        /// </summary>
        private void CompletionRate_CheckStateChanged(object sender, EventArgs e)
        {
            EnableCompletionRateSecondary(chkCompletionRate.Checked);
        }

        /// <summary>
        /// The time-limit input and its labels follow the checkbox in the same way.
        /// </summary>
        private void TimeLimit_CheckStateChanged(object sender, EventArgs e)
        {
            EnableTimeLimitSecondary(chkTimeLimit.Checked);
        }

        #endregion

        #region Cell Settings Events

        /// <summary>
        /// Opens the multi-line editor on the logic, expanding the single-line text for editing and
        /// collapsing the result back. The logic box keeps its old text unless the dialog returns
        /// true; assigning txtLogic.Text then raises Logic_Change, which stores the new logic in
        /// the selected cell.
        /// </summary>
        private void EditText_Click(object sender, EventArgs e)
        {
            SyntaxEditorForm editForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = txtLogic.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.CalvaVelLanguage, HtmlToolBar = false };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(editForm) == true)
            {
                txtLogic.Text = editForm.EditText.MultiToSingleLine();
            }
        }

        /// <summary>
        /// Commits the current editors, then checks the logic as a boolean expression against the
        /// authoring symbol table and shows either all collected messages or a success notice. A
        /// failing check does not stop OK or Save.
        /// </summary>
        private void Verify_Click(object sender, EventArgs e)
        {
            if (!VerifyCurrentQuotaCellName())
            {
                return;
            }

            SaveCurrentQuotaCellSelection();

            string strlogic = txtLogic.Text.SingleToMultiLine();
            var results = _lighthouseProject.VerifyBooleanExpression(strlogic, SymbolTableType.Authoring, string.Empty, true);

            if (results.GetErrorCount() > 0)
            {
                // Report failure to user.
                LighthouseApplicationSingleton.Instance.DialogService.Present(results.AggregateMessages(), "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.Error);
                txtLogic.Focus();
                return;
            }

            // Report success to user.
            LighthouseApplicationSingleton.Instance.DialogService.Present("Success!", "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.Information);
        }

        /// <summary>
        /// Runs on every keystroke in the name box. The rename check runs without a message here,
        /// so an unusable partial name is simply not stored yet; a usable one is committed at once,
        /// which broadcasts a rename from the previous name.
        /// </summary>
        private void NameMaskEdit_Change(object sender, EventArgs e)
        {
            if (_refreshingQuotaCellSettings)
            {
                return;
            }

            if (!VerifyCurrentQuotaCellName(false))
            {
                return;
            }

            SaveCurrentQuotaCellSelection();
        }

        /// <summary>
        /// Writes the limit straight into the selected cell and its row. An empty box stores -1,
        /// which is shown and exported as an empty field.
        /// </summary>
        private void LimitNumTextBox_Change(object sender, EventArgs e)
        {
            int iIndex = 0;
            QuotaCell oQuotaCell = null;

            if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
            {
                oQuotaCell = _selectedQuotaCells[0];
                // The row is found through the cell's index in Question.QuotaCells, because the
                // view and the list share order.
                iIndex = Question.QuotaCells.IndexOf(x => x.Name == oQuotaCell.Name);

                var lvi = _quotaCellsListView.Items[iIndex];
                if (ctrlLimitNumTextBox.Text != "")
                {
                    oQuotaCell.Limit = Convert.ToInt32(ctrlLimitNumTextBox.Value);
                    lvi.SubItems[2].Text = oQuotaCell.Limit.ToString();
                }
                else
                {
                    oQuotaCell.Limit = -1;
                    lvi.SubItems[2].Text = "";
                }
            }
        }

        /// <summary>
        /// An empty box or 0 both store -1, the marker for a cell with no value, and blank the
        /// value column; Verify rejects the cell until a value from 1 to 999999998 is entered.
        /// </summary>
        private void ValueNumTextBox_Change(object sender, EventArgs e)
        {
            int iIndex = 0;
            QuotaCell oQuotaCell = null;
            bool bEntered = false;

            if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
            {
                oQuotaCell = _selectedQuotaCells[0];
                iIndex = Question.QuotaCells.IndexOf(x => x.Name == oQuotaCell.Name);
                var lvi = _quotaCellsListView.Items[iIndex];
                bEntered = false;

                if (ctrlValueNumTextBox.Text.Length != 0)
                {
                    if (Convert.ToInt32(ctrlValueNumTextBox.Value) != 0)
                    {
                        bEntered = true;
                        oQuotaCell.Value = Convert.ToInt32(ctrlValueNumTextBox.Value);
                        lvi.Text = ctrlValueNumTextBox.Text;
                    }
                }
                if (!bEntered)
                {
                    oQuotaCell.Value = -1;
                    lvi.Text = "";
                }
            }
        }

        /// <summary>
        /// Disables the logic controls while the cell always qualifies. The cell's stored Logic
        /// text is kept; only the list column shows "Always qualify".
        /// </summary>
        private void AlwaysQualify_CheckedChanged(object sender, EventArgs e)
        {
            if (optAlwaysQualify.Checked)
            {
                int iIndex = 0;

                txtLogic.Enabled = false;
                cmdVerify.Enabled = false;
                cmdEditText.Enabled = false;

                // Only modify state variables when not refreshing settings and a single quota cell is selected.
                if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
                {
                    _selectedQuotaCells[0].AlwaysQualify = optAlwaysQualify.Checked;
                    iIndex = Question.QuotaCells.IndexOf(x => x.Name == _selectedQuotaCells[0].Name);
                    _quotaCellsListView.Items[iIndex].SubItems[3].Text = "Always qualify";
                }
            }
        }

        /// <summary>
        /// Shared by both count-method radio buttons. The time limit and completion rate only apply
        /// to InProcess counting, so their checkboxes are enabled only then, and their inputs only
        /// when the matching checkbox is also checked.
        /// </summary>
        private void PredictQuota_CheckedChanged(object sender, EventArgs e)
        {
            chkTimeLimit.Enabled = optInProcess.Checked;
            EnableTimeLimitSecondary(optInProcess.Checked && chkTimeLimit.Checked);

            chkCompletionRate.Enabled = optInProcess.Checked;
            EnableCompletionRateSecondary(optInProcess.Checked && chkCompletionRate.Checked);
        }

        /// <summary>
        /// Re-enables the logic controls and shows the cell's stored logic in the list column
        /// again.
        /// </summary>
        private void QualifyIfTrue_CheckedChanged(object sender, EventArgs e)
        {
            if (optQualifyIfTrue.Checked)
            {
                int iIndex = 0;
                QuotaCell oQuotaCell = null;

                txtLogic.Enabled = true;
                cmdVerify.Enabled = true;
                cmdEditText.Enabled = true;

                // Only modify state variables when not refreshing settings and a single quota cell is selected.
                if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
                {
                    oQuotaCell = _selectedQuotaCells[0];
                    // This stores false, because this branch only runs when optQualifyIfTrue is
                    // checked.
                    oQuotaCell.AlwaysQualify = !optQualifyIfTrue.Checked;
                    iIndex = Question.QuotaCells.IndexOf(x => x.Name == _selectedQuotaCells[0].Name);
                    _quotaCellsListView.Items[iIndex].SubItems[3].Text = oQuotaCell.Logic;
                }
            }
        }

        /// <summary>
        /// Keeps the cell's comment and the comment column in step with each keystroke.
        /// </summary>
        private void Comment_Change(object sender, EventArgs e)
        {
            int iIndex = 0;
            QuotaCell oQuotaCell = null;

            if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
            {
                oQuotaCell = _selectedQuotaCells[0];
                oQuotaCell.Comment = txtComment.Text;
                iIndex = Question.QuotaCells.IndexOf(x => x.Name == _selectedQuotaCells[0].Name);
                _quotaCellsListView.Items[iIndex].SubItems[4].Text = oQuotaCell.Comment;
            }
        }

        /// <summary>
        /// The editor holds a single-line form of the logic; SingleToMultiLine converts it to the
        /// form stored on the cell, and RefreshQuotaCellSettings applies MultiToSingleLine when
        /// loading. The list column shows the stored form.
        /// </summary>
        private void Logic_Change(object sender, EventArgs e)
        {
            int iIndex = 0;
            QuotaCell oQuotaCell = null;

            if (!_refreshingQuotaCellSettings && _selectedQuotaCells.Count == 1)
            {
                oQuotaCell = _selectedQuotaCells[0];
                oQuotaCell.Logic = txtLogic.Text.SingleToMultiLine();
                iIndex = Question.QuotaCells.IndexOf(x => x.Name == _selectedQuotaCells[0].Name);
                _quotaCellsListView.Items[iIndex].SubItems[3].Text = oQuotaCell.Logic;
            }
        }

        #endregion

        #region Bottom Form Buttons Events.

        /// <summary>
        /// Renames the question itself through the project, then updates the caption and passes the
        /// new name to the skip editor.
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            Question.RenameQuestion(_lighthouseProject);
            Text = $"Quota - {Question.Name}";

            _skipEditorView.RenameQuestion(Question.Name);
        }

        /// <summary>
        /// When Verify fails the form stays open on the tab holding the problem; only a passing
        /// check saves and closes.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                // Deselect all Quota cells, so that when you bring it back up all cells are
                // unselected.
                Save();
                QuotaCellViewUnselectAll();
                _selectedQuotaCells.Clear();

                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Closes the dialog with Cancel; edits already written into Question stay there.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Compares the names selected in the view with _selectedQuotaCells and, if the counts
        /// differ or any selected name is missing, rebuilds the selection and reloads the editors.
        /// When they match it does nothing, so the editors keep any unsaved input.
        /// </summary>
        private void CheckUpdateSelectedQuotaCells()
        {
            bool bFound = false;

            StringDictionary FindSelectedQuotaCells()
            {
                StringDictionary sdTmp = new StringDictionary();

                // Get selected indicies
                for (int jj = 0; jj < _quotaCellsListView.SelectedIndices.Count; jj++)
                {
                    var idx = _quotaCellsListView.SelectedIndices[jj];
                    // The name column serves as both key and value; StringDictionary lowercases
                    // its keys, but the values keep the original case, which the loop below
                    // compares exactly.
                    sdTmp.Add(_quotaCellsListView.Items[idx].SubItems[1].Text, _quotaCellsListView.Items[idx].SubItems[1].Text);
                }

                return sdTmp;
            }

            var sdSelectedQuotaCells = FindSelectedQuotaCells();

            if (sdSelectedQuotaCells.Count != _selectedQuotaCells.Count)
            {
                UpdateSelectedQuotaCells();
                RefreshQuotaCellSettings();
                return;
            }

            foreach (string strName in sdSelectedQuotaCells.Values)
            {
                bFound = false;
                for (int kk = 0; kk < _selectedQuotaCells.Count; kk++)
                {
                    if (strName.Equals(_selectedQuotaCells[kk].Name))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    UpdateSelectedQuotaCells();
                    RefreshQuotaCellSettings();
                    return;
                }
            }
        }

        /// <summary>
        /// Serialises each selected cell to XML in selection order inside a clipboard object that
        /// carries the project file path, and returns whether writing the clipboard succeeded. The
        /// wait cursor is set through Cursor.Current and restored afterwards.
        /// </summary>
        private bool CopySelectedQuotaCells()
        {
            Cursor CursorOld = Cursor;

            Cursor.Current = Cursors.WaitCursor;

            SawtoothClipboardData clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);

            foreach (var quotaCell in _selectedQuotaCells)
            {
                clipboardData.Xml.Add(quotaCell.GetElement());
            }

            bool success = clipboardData.SetClipboardData(null);

            Cursor.Current = CursorOld;

            return success;
        }

        /// <summary>
        /// Removes one cell from the question and its row from the view by name, and clears the
        /// range begin or end if either pointed at it.
        /// </summary>
        private void DeleteQuotaCellByName(string name)
        {
            void DeleteQuotaCellViewByName(string strName)
            {
                // Removes only the first row whose name column matches.
                for (int jj = 0; jj < _quotaCellsListView.Items.Count; jj++)
                {
                    if (_quotaCellsListView.Items[jj].SubItems[1].Text == strName)
                    {
                        _quotaCellsListView.Items.RemoveAt(jj);
                        return;
                    }
                }
            }

            // Remove the item from the quota cells.
            Question.QuotaCells.RemoveAll(x => x.Name == name);

            // Remove the item from the quota cell view.
            DeleteQuotaCellViewByName(name);

            // Make sure the quota cell is not being used with randomization.
            if (Question.BeginRandomCell == name)
            {
                Question.BeginRandomCell = "";
            }
            if (Question.EndRandomCell == name)
            {
                Question.EndRandomCell = "";
            }
        }

        /// <summary>
        /// Returns false with nothing deleted if the user declines the range warning. Otherwise
        /// deletes every selected cell, empties the selection, broadcasts the removed names and
        /// clears the editors. The warning is checked for all selected cells before any deletion,
        /// so a No leaves the list untouched.
        /// </summary>
        private bool DeleteSelectedQuotaCells()
        {
            Cursor curCursor = Cursor;
            UserInteractionResult curAnswer;

            Cursor = Cursors.WaitCursor;

            // Remove the selected items from the quota cells.
            for (int ii = 0; ii <= _selectedQuotaCells.Count - 1; ii++)
            {
                string strName = _selectedQuotaCells[ii].Name;

                // Need special verification when deleting quota cells associated with QuotaCellRandomization.
                if (Question.RandomizeCells == RandomizationType.Range)
                {
                    if (strName == Question.BeginRandomCell || strName == Question.EndRandomCell)
                    {
                        string strMsg = "A selected cell is used by quota cell randomization.  If the cell is deleted, then you must respecify quota cell randomization.\n\nWould you like to continue and delete the selected cell(s)?";
                        // The normal cursor is shown while the question is on screen, and the wait
                        // cursor returns after a Yes.
                        Cursor = Cursors.Default;
                        curAnswer = LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);

                        if (curAnswer == UserInteractionResult.No)
                        {
                            Cursor = curCursor;
                            return false;
                        }

                        Cursor = Cursors.WaitCursor;
                    }
                }
            }

            foreach (QuotaCell oSelectedQuotaCell in _selectedQuotaCells)
            {
                DeleteQuotaCellByName(oSelectedQuotaCell.Name);
            }

            // The names are collected for the broadcast before the selection is cleared; the cells
            // are already gone from the question at this point.
            List<string> quotaCellsToDelete = _selectedQuotaCells.Select(c => c.Name).ToList();

            // clear the selected quota cells.
            _selectedQuotaCells.Clear();

            _lighthouseProject.BroadcastMessage(new QuotaCellsDeletedEvent
            {
                QuotaCellNames = quotaCellsToDelete
            });
            
            // With the selection now empty this clears and disables the cell editors.
            RefreshQuotaCellSettings();

            Cursor = curCursor;

            return true;
        }

        /// <summary>
        /// Enables or disables the completion-rate input and both of its labels as one group; the
        /// value in the box is kept.
        /// </summary>
        private void EnableCompletionRateSecondary(bool bEnabled)
        {
            lblCompletionRatePre.Enabled = bEnabled;
            ctrlCompletionRateNumTextBox.Enabled = bEnabled;
            lblCompletionRatePost.Enabled = bEnabled;
        }

        /// <summary>
        /// Same grouping for the time-limit input and its two labels.
        /// </summary>
        private void EnableTimeLimitSecondary(bool bEnabled)
        {
            lblTimeLimitPre.Enabled = bEnabled;
            ctrlTimeLimitNumTextBox.Enabled = bEnabled;
            lblTimeLimitPost.Enabled = bEnabled;
        }

        /// <summary>
        /// Reads a CSV in the export layout and merges it into the question: a row whose name
        /// matches an existing cell updates that cell in place, any other row makes a new cell
        /// appended at the end. Every check happens while reading and any failure is reported by
        /// the catch with its row number; cells updated before a bad row keep their new values,
        /// while no new cells are added.
        /// </summary>
        private void ImportQuotas()
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog
                {
                    InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                    Title = "Import Quota Cells",
                    Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*",
                };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(fd) == true)
                {
                    // Lookup of the current cells by exact, case-sensitive name; Add throws on a
                    // repeated name and the catch reports it.
                    Dictionary<string, QuotaCell> oDictQuotaCells = new Dictionary<string, QuotaCell>();
                    foreach (QuotaCell oQuotaCell in Question.QuotaCells)
                    {
                        oDictQuotaCells.Add(oQuotaCell.Name, oQuotaCell);
                    }

                    Cursor = Cursors.WaitCursor;

                    QuotaCellList oNewQuotaCells = new QuotaCellList();

                    int lImportCtr = 0;

                    using (CsvFileReader file = new CsvFileReader(fd.FileName))
                    {
                        #region Column and row verification
                        var strRecord = file.ColumnLabels;
                        // Example: a header of "value, cell name, cell limit, always qualify,
                        // logic, comment" passes because every label is trimmed and upper-cased
                        // before comparing, while a header with five or seven columns fails.
                        if (_csvHeader.Length != strRecord.Length)
                        {
                            throw new Exception($"The header row in the import file must have {_csvHeader.Length} columns.");
                        }

                        for (int lCol = 0; lCol < _csvHeader.Length; lCol++)
                        {
                            if (strRecord[lCol].Trim().ToUpper() != _csvHeader[lCol].Trim().ToUpper())
                            {
                                throw new Exception($"Column {lCol + 1} of the header row in the import file must be labeled \"{_csvHeader[lCol]}\".");
                            }
                        }
                        #endregion

                        strRecord = file.ReadRecord();
                        while (strRecord != null)
                        {
                            // The row number shown in messages is the reader's Line minus one.
                            int lRow = file.Line - 1;
                            if (strRecord.Length != _csvHeader.Length)
                            {
                                throw new Exception($"Row {lRow} in the import file must have {_csvHeader.Length} columns.");
                            }

                            #region Calc value

                            int lCellValue = 0;

                            // Any integer passes here, including 0 or negative numbers; the 1 to
                            // 999999998 range is enforced later by Verify on OK.
                            if (!int.TryParse(strRecord[0], out lCellValue))
                            {
                                throw new Exception($"The \"Value\" value on row {lRow} in the import file is not valid. It must be a number between {1} and {999999999}.");
                            }
                            #endregion

                            #region Calc name

                            string strCellName = strRecord[1];
                            var bNewQuotaCell = false;
                            QuotaCell oQuotaCell;

                            // A name match counts as an update and reuses the existing cell;
                            // otherwise a fresh cell is built and only added after the whole file
                            // has been read.
                            if (oDictQuotaCells.TryGetValue(strCellName, out oQuotaCell))
                            {
                                // Already have it in the dictionary, existing cell is being updated
                                lImportCtr++;
                            }
                            else
                            {
                                // Dont.  Adding new one.
                                bNewQuotaCell = true;
                                oQuotaCell = new QuotaCell();
                            }

                            oQuotaCell.Value = lCellValue;
                            // The name is not checked here; new names are registered with the name
                            // manager after the loop.
                            oQuotaCell.Name = strCellName;
                            #endregion

                            #region Calc limit

                            lCellValue = 0;
                            if (!int.TryParse(strRecord[2], out lCellValue))
                            {
                                throw new Exception($"The \"Cell Limit\" value on row {lRow} in the import file is not valid. It must be a number between 0 and {new string('9', 9)}.");
                            }

                            // 0 to 999999999 passes: a ten-digit value such as 1000000000 fails
                            // the length test and a negative one fails the sign test. An empty
                            // field fails TryParse, so every imported cell gets a limit.
                            if (lCellValue < 0 || lCellValue.ToString().Length > 9)
                            {
                                throw new Exception($"The \"Cell Limit\" value on row {lRow} in the import file is not valid. It must be a number between 0 and {new string('9', 9)}.");
                            }

                            oQuotaCell.Limit = lCellValue;
                            #endregion

                            // Set the AlwaysQualify and Logic values
                            if (strRecord[3] == "0")
                            {
                                oQuotaCell.AlwaysQualify = false;
                            }
                            else if (strRecord[3] == "1")
                            {
                                oQuotaCell.AlwaysQualify = true;
                            }
                            else
                            {
                                throw new Exception($"The \"Always Qualify\" value on row {lRow} in the import file is not valid.  It must be 0 or 1.");
                            }

                            // An always-qualify row must have empty logic and its cell keeps
                            // whatever Logic it had; otherwise the logic is copied as written,
                            // with no conversion and no syntax check.
                            if (oQuotaCell.AlwaysQualify)
                            {
                                // Verify that the logic is blank.
                                if (strRecord[4] != "")
                                {
                                    throw new Exception($"The \"Logic\" value on row {lRow} in the import file is not valid.  It must be empty if the \"Always Qualify\" value is 1.");
                                }
                            }
                            else
                            {
                                oQuotaCell.Logic = strRecord[4];
                            }

                            // Set the comment.
                            oQuotaCell.Comment = strRecord[5];
                            // The comment is assigned first and then checked; one holding a
                            // carriage return or line feed stops the import with this row's
                            // number.
                            if (oQuotaCell.Comment.IndexOfAny(new char[] { '\r', '\n' }) >= 0)
                            {
                                throw new Exception($"The \"Comment\" value on row {lRow} in the import file must be on one line.");
                            }

                            if (bNewQuotaCell)
                            {
                                // Add the quota cell to our list of quota cells.
                                oNewQuotaCells.Add(oQuotaCell);
                            }

                            strRecord = file.ReadRecord();
                        }
                    }

                    #region  For error messaging, scan name list by making new list with all the new names
                    string strError = "";
                    // New names are registered only after every row has passed; a registration
                    // failure still stops the import before any new cell is inserted.
                    for (int ii = 0; ii < oNewQuotaCells.Count; ii++)
                    {
                        if (!_lighthouseProject.NameManager.TryAdd(oNewQuotaCells[ii].Name, NameType.QuotaCell, out strError, true))
                        {
                            throw new Exception($"Error adding the quota cell name '{oNewQuotaCells[ii].Name}'.\n\n" + strError +
                                "\n\nPlease contact Northwind Analytics.\n\n");
                        }
                    }

                    // true appends the new cells at the end and makes them the selection.
                    InsertQuotaCells(oNewQuotaCells, true);
                    RefreshQuotaCellSettings();
                    #endregion

                    int jj = 0;
                    // Rewrites every row so cells updated in place show their imported values.
                    foreach (QuotaCell oQuotaCell in Question.QuotaCells) UpdateQuotaCellInList(jj++, oQuotaCell);
                    // Example: a file with 5 rows, 2 of which match existing names, reports 3
                    // imported and 2 updated.
                    string strMsg = $"The quota cells were imported successfully. Number of quota cells imported: {oNewQuotaCells.Count}, updated: {lImportCtr}.";
                    LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while importing the quota cells: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                // Runs on success, on failure and when the file dialog is cancelled.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes the header and one row per cell in list order. Negative value and limit markers
        /// become empty fields, Always Qualify becomes "1" or "0", and the logic field is left
        /// empty for always-qualify cells, which matches the import rule for such rows. The user
        /// may then open the written file.
        /// </summary>
        private void ExportQuotas()
        {
            try
            {
                SaveFileDialog saveFile = new SaveFileDialog
                {
                    FileName = $"{Question.Name}_Quota_Cells.csv",
                    InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                    Title = "Export Quota Cells",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    OverwritePrompt = true
                };
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFile) == true)
                {
                    Cursor = Cursors.WaitCursor;

                    using (CsvFileWriter fileWriter = new CsvFileWriter(saveFile.FileName))
                    {
                        fileWriter.WriteRecord(_csvHeader);
                        foreach (QuotaCell oQuotaCell in Question.QuotaCells)
                        {
                            List<object> rowItems = new List<object>();

                            // Example: a cell with value -1, limit 50 and always qualify gives the
                            // fields empty, name, 50, "1", empty, comment.
                            if (oQuotaCell.Value >= 0)
                            {
                                rowItems.Add(oQuotaCell.Value);
                            }
                            else
                            {
                                rowItems.Add(string.Empty);
                            }
                            rowItems.Add(oQuotaCell.Name);
                            if (oQuotaCell.Limit >= 0)
                            {
                                rowItems.Add(oQuotaCell.Limit);
                            }
                            else
                            {
                                rowItems.Add(string.Empty);
                            }
                            rowItems.Add(oQuotaCell.AlwaysQualify ? "1" : "0");
                            if (!oQuotaCell.AlwaysQualify)
                            {
                                rowItems.Add(oQuotaCell.Logic);
                            }
                            else
                            {
                                rowItems.Add(string.Empty);
                            }
                            rowItems.Add(oQuotaCell.Comment);

                            fileWriter.WriteRecord(rowItems);
                        }
                    }

                    var strMsg = "The quota cells were exported successfully in the following location:\n\n" + saveFile.FileName + "\n\nWould you like to open the file now?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMsg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                    {
                        saveFile.FileName.OpenFile();
                    }
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while exporting the quota cells: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The name box content without surrounding spaces; renames compare against and store this
        /// value.
        /// </summary>
        private string GetQuotaCellName()
        {
            return ctrlNameMaskEdit.Text.Trim();
        }

        /// <summary>
        /// Selected row indices in ascending order, read from the items; the move methods rely on
        /// that order.
        /// </summary>
        private List<int> GetSelectedQuotaCellIndices()
        {
            var aindSel = new List<int>();
            for (int ii = 0; ii < _quotaCellsListView.Items.Count; ii++)
            {
                if (_quotaCellsListView.Items[ii].Selected)
                {
                    aindSel.Add(ii);
                }
            }
            return aindSel;
        }

        /// <summary>
        /// Rebuilds every row from Question.QuotaCells and selects the first cell, so a question
        /// with cells opens with its first cell's settings loaded and one with none opens with the
        /// editors disabled.
        /// </summary>
        private void InitializeQuotaCells()
        {
            Cursor CursorOld = Cursor;

            Cursor = Cursors.WaitCursor;

            _quotaCellsListView.Items.Clear();

            for (int ii = 0; ii < Question.QuotaCells.Count; ii++)
            {
                InsertInQuotaCellView(ii, Question.QuotaCells[ii]);
            }

            if (_quotaCellsListView.Items.Count > 0) // Select the first quota cell by default
            {
                _quotaCellsListView.Items[0].Selected = true;
                _selectedQuotaCells.Add(Question.QuotaCells[0]);
            }

            RefreshQuotaCellSettings();

            Cursor = CursorOld;
        }

        /// <summary>
        /// Inserts the cells as one block in their given order, either at the end or after the last
        /// selected row, and makes exactly that block the selection. Example: with rows 0 to 4 and
        /// rows 1 and 3 selected, two new cells go to positions 4 and 5 and the old row 4 moves to
        /// 6.
        /// </summary>
        private void InsertQuotaCells(QuotaCellList oQuotaCells, bool bAtEndOfList)
        {
            List<int> aindSel = GetSelectedQuotaCellIndices();
            int iIndex = Question.QuotaCells.Count;
            if (!bAtEndOfList)
            {
                if (aindSel.Count > 0) // Insert after last quota cell selected.
                {
                    iIndex = aindSel[aindSel.Count - 1] + 1;
                }
            }

            // Unselect all quota cells and add inserted quota cells to the selected quota cells.
            QuotaCellViewUnselectAll();
            // The caller reloads the editors afterwards; this method only changes the list, the
            // view and the selection.
            _selectedQuotaCells.Clear();

            // Insert quota cells into quota cell list.
            for (int ii = 0; ii < oQuotaCells.Count; ii++)
            {
                QuotaCell oQuotaCell = oQuotaCells[ii];

                Question.QuotaCells.Insert(iIndex, oQuotaCell);
                InsertInQuotaCellView(iIndex, oQuotaCell);

                _selectedQuotaCells.Add(oQuotaCell);
                _quotaCellsListView.Items[iIndex].Selected = true;

                iIndex++;
            }
        }

        /// <summary>
        /// Builds a row with its five sub-items in column order; a negative value or limit shows as
        /// empty, and an always-qualify cell shows that text in place of its logic.
        /// </summary>
        private void InsertInQuotaCellView(int lIndex, QuotaCell oQuotaCell)
        {
            string strValue = "";

            if (oQuotaCell.Value > -1)
            {
                strValue = oQuotaCell.Value.ToString();
            }

            ListViewItem lvi = _quotaCellsListView.Items.Insert(lIndex, strValue);
            lvi.SubItems.Add(oQuotaCell.Name);

            if (oQuotaCell.Limit > -1)
            {
                lvi.SubItems.Add(oQuotaCell.Limit.ToString());
            }
            else
            {
                lvi.SubItems.Add("");
            }

            if (oQuotaCell.AlwaysQualify)
            {
                lvi.SubItems.Add("Always qualify");
            }
            else
            {
                lvi.SubItems.Add(oQuotaCell.Logic);
            }

            lvi.SubItems.Add(oQuotaCell.Comment);
        }

        /// <summary>
        /// Selects the first row whose name column equals quotaName and leaves other rows as they
        /// are.
        /// </summary>
        private void QuotaCellViewSelect(string quotaName)
        {
            for (int ii = 0; ii < _quotaCellsListView.Items.Count; ii++)
            {
                if (_quotaCellsListView.Items[ii].SubItems[1].Text == quotaName)
                {
                    _quotaCellsListView.Items[ii].Selected = true;
                    break;
                }
            }
        }

        private void QuotaCellViewUnselectAll()
        {
            _quotaCellsListView.SelectedItems.Clear();
        }

        /// <summary>
        /// Loads the editors from the single selected cell, or clears and disables them when zero
        /// or several cells are selected. The flag is held for the whole method so the TextChanged,
        /// ValueChanged and CheckedChanged handlers raised by filling the editors do not write back
        /// into a cell.
        /// </summary>
        private void RefreshQuotaCellSettings()
        {
            var CellSettingsGroupBox = _cellSettingsGroupBox;

            // Clears each editor as well as setting its enabled state, so no value from the
            // previous cell is left behind.
            void EnableQuotaCellSettings(bool bEnabled)
            {
                CellSettingsGroupBox.Enabled = bEnabled;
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

            QuotaCell oQuotaCell = null;

            _refreshingQuotaCellSettings = true;

            // Reset Quota Cell Settings according to whether or not an individual quota is selected.
            if (_selectedQuotaCells.Count == 1)
            {
                EnableQuotaCellSettings(true);

                // Set fields accordingly.
                oQuotaCell = _selectedQuotaCells[0];
                ctrlNameMaskEdit.Text = oQuotaCell.Name;
                if (oQuotaCell.Value < 0)
                {
                    ctrlValueNumTextBox.Text = "";

                }
                else
                {
                    ctrlValueNumTextBox.Text = oQuotaCell.Value.ToString();
                }

                if (oQuotaCell.Limit < 0)
                {
                    ctrlLimitNumTextBox.Text = "";
                }
                else
                {
                    ctrlLimitNumTextBox.Text = oQuotaCell.Limit.ToString();
                }

                txtComment.Text = oQuotaCell.Comment;
                txtLogic.Text = oQuotaCell.Logic.MultiToSingleLine();

                // Exactly one of the two radio buttons ends up checked; its CheckedChanged handler
                // still sets the enabled state of the logic controls, since only the write-back
                // part is skipped while the flag is on.
                if (oQuotaCell.AlwaysQualify)
                {
                    optAlwaysQualify.Checked = true;
                }
                else
                {
                    optQualifyIfTrue.Checked = true;
                }
            }
            else
            {
                EnableQuotaCellSettings(false);
            }

            _refreshingQuotaCellSettings = false;
        }

        /// <summary>
        /// Copies the quota-level settings into Question after committing the selected cell. Time
        /// limit and completion rate are written only in InProcess mode and only when their
        /// checkbox is on, so a value in an unchecked box leaves the stored value unchanged.
        /// </summary>
        private void Save()
        {
            SaveCurrentQuotaCellSelection();

            // The empty first combo entry stores an empty string.
            Question.DisqualifiedQuestion = cboDisqualifiedQuestion.Text;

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
                    Question.TimeLimit = Convert.ToInt32(ctrlTimeLimitNumTextBox.Value);
                }

                Question.UseCompletionRate = chkCompletionRate.Checked;
                if (Question.UseCompletionRate)
                {
                    Question.CompletionRate = Convert.ToInt32(ctrlCompletionRateNumTextBox.Value);
                }
            }
        }

        /// <summary>
        /// Copies every editor into the single selected cell and its row; with no or several cells
        /// selected it does nothing. A changed name is broadcast and carried into the range begin
        /// and end so they keep pointing at the cell. It stores the name without checking it, so
        /// each caller first runs VerifyCurrentQuotaCellName.
        /// </summary>
        private void SaveCurrentQuotaCellSelection()
        {
            int iUpdateIndex = -1;

            if (_selectedQuotaCells.Count == 1)
            {
                QuotaCell oQuotaCell = _selectedQuotaCells[0];

                string strPrev = oQuotaCell.Name,
                    strCur = GetQuotaCellName();
                // The index is found before the name changes, because the lookup uses the stored
                // name.
                int Idx = Question.QuotaCells.IndexOf(x => x.Name == oQuotaCell.Name);

                if (strPrev != strCur)
                {
                    _lighthouseProject.BroadcastMessage(new QuotaCellRenamedEvent
                    {
                        OldName = strPrev,
                        NewName = strCur
                    });
                }
                oQuotaCell.Name = strCur;

                // Maintain quota cell randomization if a cell is renamed.
                if (Question.BeginRandomCell == strPrev)
                {
                    Question.BeginRandomCell = strCur;
                }
                if (Question.EndRandomCell == strPrev)
                {
                    Question.EndRandomCell = strCur;
                }
                SelectRandRange();

                // Set fields accordingly.
                iUpdateIndex = Idx;

                // A value of 0 and an empty box both store -1; example: typing 0 and committing
                // leaves the cell without a value.
                if (ctrlValueNumTextBox.Text.Length != 0)
                {
                    if (Convert.ToInt32(ctrlValueNumTextBox.Value) != 0)
                    {
                        oQuotaCell.Value = Convert.ToInt32(ctrlValueNumTextBox.Value);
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
                    oQuotaCell.Limit = Convert.ToInt32(ctrlLimitNumTextBox.Value);
                }
                else
                {
                    oQuotaCell.Limit = -1;
                }

                // AlwaysQualify follows the radio button, and the logic text is stored either way,
                // so switching back to logic restores it.
                oQuotaCell.AlwaysQualify = optAlwaysQualify.Checked;
                oQuotaCell.Logic = txtLogic.Text.SingleToMultiLine();
                oQuotaCell.Comment = txtComment.Text;

                UpdateQuotaCellInList(iUpdateIndex, oQuotaCell);
            }
        }

        /// <summary>
        /// Selects the combo entry equal to Question.DisqualifiedQuestion, or the empty first entry
        /// if none matches, with the flag raised so the change handler does not run. The previous
        /// flag value is put back, so callers that already raised it keep it raised.
        /// </summary>
        private void SelectDisqualifiedQuestion()
        {
            bool bFound = false, bPrevManual = _manualQuotaControlTab;
            _manualQuotaControlTab = true;

            for (int ii = 0; ii < cboDisqualifiedQuestion.Items.Count; ii++)
            {
                if (cboDisqualifiedQuestion.Items[ii].ToString().Equals(Question.DisqualifiedQuestion))
                {
                    cboDisqualifiedQuestion.SelectedIndex = ii;
                    bFound = true;
                    break;
                }
            }

            if (!bFound)
            {
                cboDisqualifiedQuestion.SelectedIndex = 0;
            }
            _manualQuotaControlTab = bPrevManual;
        }

        /// <summary>
        /// Refills the begin and end pickers with all cell names in list order and selects the
        /// entries equal to the stored begin and end names; when no name matches, this loop selects
        /// nothing in that picker.
        /// </summary>
        private void SelectRandRange()
        {
            string strName = "";

            cboRandRangeBegin.Items.Clear();
            cboRandRangeEnd.Items.Clear();

            for (int ii = 0; ii < Question.QuotaCells.Count; ii++)
            {
                strName = Question.QuotaCells[ii].Name;

                cboRandRangeBegin.Items.Add(strName);
                cboRandRangeEnd.Items.Add(strName);

                if (Question.BeginRandomCell == strName)
                {
                    cboRandRangeBegin.SelectedIndex = ii;
                }

                if (Question.EndRandomCell == strName)
                {
                    cboRandRangeEnd.SelectedIndex = ii;
                }
            }
        }

        /// <summary>
        /// Rewrites all five columns of the row at lIndex from the cell; a value of 0 or below and
        /// a negative limit show as empty fields.
        /// </summary>
        private void UpdateQuotaCellInList(int lIndex, QuotaCell oQuotaCell)
        {
            ListViewItem lvi = _quotaCellsListView.Items[lIndex];

            // Update all quota cell view fields with new data.
            if (oQuotaCell.Value > 0)
            {
                lvi.Text = oQuotaCell.Value.ToString();
            }
            else
            {
                lvi.Text = "";
            }
            lvi.SubItems[1].Text = oQuotaCell.Name;
            if (oQuotaCell.Limit >= 0)
            {
                lvi.SubItems[2].Text = oQuotaCell.Limit.ToString();
            }
            else
            {
                lvi.SubItems[2].Text = "";
            }
            if (oQuotaCell.AlwaysQualify)
            {
                lvi.SubItems[3].Text = "Always qualify";
            }
            else
            {
                lvi.SubItems[3].Text = oQuotaCell.Logic;
            }
            lvi.SubItems[4].Text = oQuotaCell.Comment;
        }

        /// <summary>
        /// Rebuilds the selection from the view in selected-index order, looking each cell up by
        /// its name column; First throws if a row's name has no matching cell, so rows and cells
        /// must stay in step.
        /// </summary>
        private void UpdateSelectedQuotaCells()
        {
            _selectedQuotaCells.Clear();
            for (int ii = 0; ii < _quotaCellsListView.SelectedIndices.Count; ii++)
            {
                int iItemIdx = _quotaCellsListView.SelectedIndices[ii];
                _selectedQuotaCells.Add(Question.QuotaCells.First(x => x.Name == _quotaCellsListView.Items[iItemIdx].SubItems[1].Text));
            }
        }

        /// <summary>
        /// Returns false only when one cell is selected, its name box differs from its stored name
        /// and the project's reply to the rename query reports no success. With zero or several
        /// cells selected, or an unchanged name, it returns true. The message and refocus happen
        /// only when bShowMsg is true.
        /// </summary>
        private bool VerifyCurrentQuotaCellName(bool bShowMsg = true)
        {
            bool bVerified = true;

            if (_selectedQuotaCells.Count == 1)
            {
                // Has the quotacell been renamed?
                string strPreName = _selectedQuotaCells[0].Name,
                    strNewName = GetQuotaCellName();

                if (strPreName != strNewName)
                {
                    // Yes.  Verify that it is legal to do so.
                    var response = _lighthouseProject.BroadcastMessage(new QuotaCellCanRenameEvent()
                    {
                        OldName = strPreName,
                        NewName = strNewName
                    });

                    if (!response.Success)
                    {
                        bVerified = false;
                        if (bShowMsg)
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present("The quota cell name '" + strNewName + "' is not valid (" + response.Message + "). Please rename the quota cell and try again.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);

                            ctrlNameMaskEdit.Focus();
                        }
                    }
                }
            }
            return bVerified;
        }

        /// <summary>
        /// Checks in order: the pending name, every cell value within 1 to 999999998, unique
        /// values, the predictive time limit and completion rate, the randomize range and the skip
        /// logic. The first failure switches to the tab holding the bad setting with the flag
        /// raised so TabControl_Click does not react, usually shows a message, and returns false.
        /// </summary>
        private bool Verify()
        {
            int ii = 0, jj = 0, lValue;

            if (!VerifyCurrentQuotaCellName())
            {
                _manualQuotaControlTab = true;
                _tabControl.SelectedTab = _cellsTabPage;
                _manualQuotaControlTab = false;
                return false;
            }

            // Verify that all the Quota Cell Values are valid integers.
            for (ii = 0; ii < Question.QuotaCells.Count; ii++)
            {
                lValue = Question.QuotaCells[ii].Value;
                // Example: -1, the marker for no value, fails, and so does 999999999; 1 and
                // 999999998 pass.
                if (lValue < 1 || lValue >= 999999999)
                {
                    _manualQuotaControlTab = true;
                    _tabControl.SelectedTab = _cellsTabPage;
                    _manualQuotaControlTab = false;
                    LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("The quota cell '{0}' does not have a valid cell value.\n\nCell values must be between {1} and {2}", Question.QuotaCells[ii].Name, 1, 999999999), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    return false;
                }
            }

            // Compares every pair once; example: values 3, 5, 3 fail on the pair at positions 0
            // and 2 and the message names both cells.
            for (ii = 0; ii < Question.QuotaCells.Count - 1; ii++)
            {
                lValue = Question.QuotaCells[ii].Value;
                for (jj = ii + 1; jj < Question.QuotaCells.Count; jj++)
                {
                    if (lValue == Question.QuotaCells[jj].Value)
                    {
                        _manualQuotaControlTab = true;
                        _tabControl.SelectedTab = _cellsTabPage;
                        _manualQuotaControlTab = false;
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The quota cells '" + Question.QuotaCells[ii].Name + "' and '" + Question.QuotaCells[jj].Name + "' have the same cell values.\n\nCells must have unique values.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        return false;
                    }
                }
            }

            // If the quota type is "In Progress", then check to be sure the time limit and completion rate are valid.
            if (optInProcess.Checked)
            {
                // Check the time limit.
                if (chkTimeLimit.Checked)
                {
                    // An empty box becomes -1 so it fails the range check; the accepted ranges are
                    // 0 to 999999 for the time limit and 0 to 100 for the completion rate.
                    if (ctrlTimeLimitNumTextBox.Text.Length == 0)
                    {
                        lValue = -1;
                    }
                    else
                    {
                        lValue = Convert.ToInt32(ctrlTimeLimitNumTextBox.Value);
                    }

                    if (lValue < MinTimeLimit || lValue > MaxTimeLimit)
                    {
                        _manualQuotaControlTab = true;
                        _tabControl.SelectedTab = _advancedTabPage;
                        _manualQuotaControlTab = false;
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + chkTimeLimit.Text + "\" must be a number between " + MinTimeLimit + " and " + MaxTimeLimit + ".", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        ctrlTimeLimitNumTextBox.Focus();
                        return false;
                    }
                }

                // Check the completion rate.
                if (chkCompletionRate.Checked)
                {
                    if (ctrlCompletionRateNumTextBox.Text.Length == 0)
                    {
                        lValue = -1;
                    }
                    else
                    {
                        lValue = Convert.ToInt32(ctrlCompletionRateNumTextBox.Value);
                    }

                    if (lValue < MinCompletionRate || lValue > MaxCompletionRate)
                    {
                        _manualQuotaControlTab = true;
                        _tabControl.SelectedTab = _advancedTabPage;
                        _manualQuotaControlTab = false;
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + chkCompletionRate.Text + "\" must be a number between " + MinCompletionRate + " and " + MaxCompletionRate + ".", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        ctrlCompletionRateNumTextBox.Focus();
                        return false;
                    }
                }
            }

            // Ensure that if Randomize Subset is selected in the quota control question, 
            // that we have both a beginning and an ending question.
            if (cellOrderMethodCombobox.SelectedIndex == RandomizeRangeIndex)
            {
                if (string.IsNullOrEmpty(Question.BeginRandomCell))
                {
                    _manualQuotaControlTab = true;
                    _tabControl.SelectedTab = _cellsTabPage;
                    _manualQuotaControlTab = false;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please choose a beginning random cell.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    cboRandRangeBegin.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(Question.EndRandomCell))
                {
                    _manualQuotaControlTab = true;
                    _tabControl.SelectedTab = _cellsTabPage;
                    _manualQuotaControlTab = false;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please choose an ending random cell.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    cboRandRangeEnd.Focus();
                    return false;
                }

                // Begin must come strictly before end in the current order; example: begin at
                // index 4 with end at 2 fails, and choosing the same cell for both fails too.
                int iBeginIdx = Question.QuotaCells.IndexOf(x => x.Name == Question.BeginRandomCell);
                int iEndIdx = Question.QuotaCells.IndexOf(x => x.Name == Question.EndRandomCell);

                if (iBeginIdx >= iEndIdx)
                { // End question comes before begin question; inform user.
                    _manualQuotaControlTab = true;
                    _tabControl.SelectedTab = _cellsTabPage;
                    _manualQuotaControlTab = false;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The beginning random cell must come before the ending random cell.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    cboRandRangeBegin.Focus();
                    return false;
                }
            }

            // Skip logic is checked last, and no message is shown here when it fails.
            if (!_skipEditorView.Verify())
            {
                _manualQuotaControlTab = true;
                _tabControl.SelectedTab = _skipLogicTabPage;
                _manualQuotaControlTab = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps each cell value of 1 or more to itself, counting a repeated value once; cells
        /// holding -1 for no value are left out.
        /// </summary>
        private Dictionary<int, int> CreatedQuotaCellValueDictionary()
        {
            Dictionary<int, int> dictTemp = new Dictionary<int, int>();

            for (int ii = 0; ii < Question.QuotaCells.Count; ii++)
            {
                int iVal = Question.QuotaCells[ii].Value;
                if (iVal >= 1)
                {
                    if (!dictTemp.ContainsKey(iVal))
                    {
                        dictTemp.Add(iVal, iVal);
                    }
                }
            }
            return dictTemp;
        }
        #endregion

        /// <summary>
        /// Creates the three tabs and the Rename, OK and Cancel row and wires each control's event
        /// to the handlers above. The item order of cellOrderMethodCombobox must match the index
        /// constants, and the list view's columns are added later by Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuotaControlQuestionSettingsForm));
            _toolTip = new ToolTip(components);
            cmdEditText = new Button();
            cmdVerify = new Button();
            _printButton = new Button();
            _cutButton = new Button();
            _copyButton = new Button();
            _pasteButton = new Button();
            _moveDownButton = new Button();
            _moveUpButton = new Button();
            _deleteButton = new Button();
            _addButton = new Button();
            _renameButton = new Button();
            _cancelButton = new Button();
            _okButton = new Button();
            _tabControl = new TabControl();
            _cellsTabPage = new TabPage();
            _cellsTableLayoutPanel = new TableLayoutPanel();
            _quotaSettingsGroupBox = new GroupBox();
            cellOrderMethodLabel = new Label();
            cellOrderMethodCombobox = new ComboBox();
            randomizeSubsetPanel = new Panel();
            lblRandRangeBegin = new Label();
            cboRandRangeBegin = new ComboBox();
            lblRandRangeEnd = new Label();
            cboRandRangeEnd = new ComboBox();
            lblDisqualifiedQuestion = new Label();
            cboDisqualifiedQuestion = new ComboBox();
            _quotaCellsGroupBox = new GroupBox();
            _quotaCellsTableLayoutPanel = new TableLayoutPanel();
            _quotaCellsListView = new ListView();
            _exportButton = new Button();
            _importButton = new Button();
            _actionsFlowLayoutPanel = new FlowLayoutPanel();
            _cellSettingsGroupBox = new GroupBox();
            txtComment = new TextBox();
            txtLogic = new SyntaxEditor();
            optAlwaysQualify = new RadioButton();
            optQualifyIfTrue = new RadioButton();
            ctrlNameMaskEdit = new Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox();
            ctrlValueNumTextBox = new NumericTextBox();
            ctrlLimitNumTextBox = new NumericTextBox();
            lblCellLimitExceed = new Label();
            lblComment = new Label();
            lblCellLimit = new Label();
            lblCellName = new Label();
            lblCellValue = new Label();
            _advancedTabPage = new TabPage();
            _predictiveQuotasGroupBox = new GroupBox();
            chkCompletionRate = new CheckBox();
            chkTimeLimit = new CheckBox();
            optInProcess = new RadioButton();
            optCompletes = new RadioButton();
            ctrlTimeLimitNumTextBox = new NumericTextBox();
            ctrlCompletionRateNumTextBox = new NumericTextBox();
            lblCompletionRatePost = new Label();
            lblCompletionRatePre = new Label();
            lblTimeLimitPost = new Label();
            lblTimeLimitPre = new Label();
            lblInProcess = new Label();
            lblCompletes = new Label();
            _skipLogicTabPage = new TabPage();
            _skipEditorView = new SkipEditorView();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _tabControl.SuspendLayout();
            _cellsTabPage.SuspendLayout();
            _cellsTableLayoutPanel.SuspendLayout();
            _quotaSettingsGroupBox.SuspendLayout();
            randomizeSubsetPanel.SuspendLayout();
            _quotaCellsGroupBox.SuspendLayout();
            _quotaCellsTableLayoutPanel.SuspendLayout();
            _actionsFlowLayoutPanel.SuspendLayout();
            _cellSettingsGroupBox.SuspendLayout();
            _advancedTabPage.SuspendLayout();
            _predictiveQuotasGroupBox.SuspendLayout();
            _skipLogicTabPage.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // cmdEditText
            // 
            cmdEditText.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            cmdEditText.Location = new System.Drawing.Point(720, 56);
            cmdEditText.Name = "cmdEditText";
            cmdEditText.Size = new System.Drawing.Size(33, 33);
            cmdEditText.TabIndex = 11;
            _toolTip.SetToolTip(cmdEditText, "Edit the Quota Logic");
            cmdEditText.UseVisualStyleBackColor = true;
            cmdEditText.Click += new EventHandler(EditText_Click);
            // 
            // cmdVerify
            // 
            cmdVerify.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            cmdVerify.Location = new System.Drawing.Point(680, 56);
            cmdVerify.Name = "cmdVerify";
            cmdVerify.Size = new System.Drawing.Size(33, 33);
            cmdVerify.TabIndex = 10;
            _toolTip.SetToolTip(cmdVerify, "Check for Errors in the Quota Logic");
            cmdVerify.UseVisualStyleBackColor = true;
            cmdVerify.Click += new EventHandler(Verify_Click);
            // 
            // _printButton
            // 
            _printButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.printer_24;
            _printButton.Location = new System.Drawing.Point(3, 127);
            _printButton.Margin = new Padding(3, 3, 3, 10);
            _printButton.Name = "_printButton";
            _printButton.Size = new System.Drawing.Size(33, 33);
            _printButton.TabIndex = 6;
            _toolTip.SetToolTip(_printButton, "Print Quotas to File");
            _printButton.UseVisualStyleBackColor = true;
            _printButton.Click += new EventHandler(PrintButton_Click);
            // 
            // _cutButton
            // 
            _cutButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            _cutButton.Location = new System.Drawing.Point(3, 3);
            _cutButton.Name = "_cutButton";
            _cutButton.Size = new System.Drawing.Size(33, 33);
            _cutButton.TabIndex = 3;
            _toolTip.SetToolTip(_cutButton, "Cut the selected quota cell(s)");
            _cutButton.UseVisualStyleBackColor = true;
            _cutButton.Click += new EventHandler(CutButton_Click);
            // 
            // _copyButton
            // 
            _copyButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            _copyButton.Location = new System.Drawing.Point(3, 42);
            _copyButton.Name = "_copyButton";
            _copyButton.Size = new System.Drawing.Size(33, 33);
            _copyButton.TabIndex = 4;
            _toolTip.SetToolTip(_copyButton, "Copy the selected quota cell(s)");
            _copyButton.UseVisualStyleBackColor = true;
            _copyButton.Click += new EventHandler(CopyButton_Click);
            // 
            // _pasteButton
            // 
            _pasteButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            _pasteButton.Location = new System.Drawing.Point(3, 81);
            _pasteButton.Margin = new Padding(3, 3, 3, 10);
            _pasteButton.Name = "_pasteButton";
            _pasteButton.Size = new System.Drawing.Size(33, 33);
            _pasteButton.TabIndex = 5;
            _toolTip.SetToolTip(_pasteButton, "Paste quota cell(s) from the clipboard");
            _pasteButton.UseVisualStyleBackColor = true;
            _pasteButton.Click += new EventHandler(PasteButton_Click);
            // 
            // _moveDownButton
            // 
            _moveDownButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            _moveDownButton.Location = new System.Drawing.Point(3, 212);
            _moveDownButton.Name = "_moveDownButton";
            _moveDownButton.Size = new System.Drawing.Size(33, 33);
            _moveDownButton.TabIndex = 8;
            _toolTip.SetToolTip(_moveDownButton, "Move the selected quota cell(s) down");
            _moveDownButton.UseVisualStyleBackColor = true;
            _moveDownButton.Click += new EventHandler(MoveDownButton_Click);
            // 
            // _moveUpButton
            // 
            _moveUpButton.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            _moveUpButton.Location = new System.Drawing.Point(3, 173);
            _moveUpButton.Name = "_moveUpButton";
            _moveUpButton.Size = new System.Drawing.Size(33, 33);
            _moveUpButton.TabIndex = 7;
            _toolTip.SetToolTip(_moveUpButton, "Move the selected quota cell(s) up");
            _moveUpButton.UseVisualStyleBackColor = true;
            _moveUpButton.Click += new EventHandler(MoveUpButton_Click);
            // 
            // _deleteButton
            // 
            _deleteButton.Location = new System.Drawing.Point(90, 271);
            _deleteButton.Margin = new Padding(3, 3, 10, 3);
            _deleteButton.Name = "_deleteButton";
            _deleteButton.Size = new System.Drawing.Size(81, 25);
            _deleteButton.TabIndex = 2;
            _deleteButton.Text = "Delete";
            _toolTip.SetToolTip(_deleteButton, "Delete the selected quota cell(s)");
            _deleteButton.UseVisualStyleBackColor = true;
            _deleteButton.Click += new EventHandler(DeleteButton_Click);
            // 
            // _addButton
            // 
            _addButton.Location = new System.Drawing.Point(3, 271);
            _addButton.Name = "_addButton";
            _addButton.Size = new System.Drawing.Size(81, 25);
            _addButton.TabIndex = 1;
            _addButton.Text = "Add";
            _toolTip.SetToolTip(_addButton, "Add a new quota cell");
            _addButton.UseVisualStyleBackColor = true;
            _addButton.Click += new EventHandler(AddButton_Click);
            // 
            // _renameButton
            // 
            _renameButton.Location = new System.Drawing.Point(3, 623);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new System.Drawing.Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += new EventHandler(RenameButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(675, 623);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // _okButton
            // 
            _okButton.Location = new System.Drawing.Point(580, 623);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new EventHandler(OkButton_Click);
            // 
            // _tabControl
            // 
            _mainTableLayoutPanel.SetColumnSpan(_tabControl, 4);
            _tabControl.Controls.Add(_cellsTabPage);
            _tabControl.Controls.Add(_advancedTabPage);
            _tabControl.Controls.Add(_skipLogicTabPage);
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Location = new System.Drawing.Point(3, 3);
            _tabControl.Name = "_tabControl";
            _tabControl.SelectedIndex = 0;
            _tabControl.Size = new System.Drawing.Size(768, 614);
            _tabControl.TabIndex = 0;
            _tabControl.Click += new EventHandler(TabControl_Click);
            // 
            // _cellsTabPage
            // 
            _cellsTabPage.Controls.Add(_cellsTableLayoutPanel);
            _cellsTabPage.Location = new System.Drawing.Point(4, 22);
            _cellsTabPage.Name = "_cellsTabPage";
            _cellsTabPage.Size = new System.Drawing.Size(760, 588);
            _cellsTabPage.TabIndex = 0;
            _cellsTabPage.Text = "Cells";
            // 
            // _cellsTableLayoutPanel
            // 
            _cellsTableLayoutPanel.ColumnCount = 1;
            _cellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _cellsTableLayoutPanel.Controls.Add(_quotaSettingsGroupBox, 0, 2);
            _cellsTableLayoutPanel.Controls.Add(_quotaCellsGroupBox, 0, 0);
            _cellsTableLayoutPanel.Controls.Add(_cellSettingsGroupBox, 0, 1);
            _cellsTableLayoutPanel.Dock = DockStyle.Fill;
            _cellsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _cellsTableLayoutPanel.Name = "_cellsTableLayoutPanel";
            _cellsTableLayoutPanel.RowCount = 3;
            _cellsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _cellsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _cellsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _cellsTableLayoutPanel.Size = new System.Drawing.Size(760, 588);
            _cellsTableLayoutPanel.TabIndex = 0;
            // 
            // _quotaSettingsGroupBox
            // 
            _quotaSettingsGroupBox.Controls.Add(cellOrderMethodLabel);
            _quotaSettingsGroupBox.Controls.Add(cellOrderMethodCombobox);
            _quotaSettingsGroupBox.Controls.Add(randomizeSubsetPanel);
            _quotaSettingsGroupBox.Controls.Add(lblDisqualifiedQuestion);
            _quotaSettingsGroupBox.Controls.Add(cboDisqualifiedQuestion);
            _quotaSettingsGroupBox.Dock = DockStyle.Fill;
            _quotaSettingsGroupBox.Location = new System.Drawing.Point(3, 494);
            _quotaSettingsGroupBox.Name = "_quotaSettingsGroupBox";
            _quotaSettingsGroupBox.Size = new System.Drawing.Size(754, 91);
            _quotaSettingsGroupBox.TabIndex = 2;
            _quotaSettingsGroupBox.TabStop = false;
            _quotaSettingsGroupBox.Text = "Quota Settings";
            // 
            // cellOrderMethodLabel
            // 
            cellOrderMethodLabel.AutoSize = true;
            cellOrderMethodLabel.Location = new System.Drawing.Point(77, 23);
            cellOrderMethodLabel.Name = "cellOrderMethodLabel";
            cellOrderMethodLabel.Size = new System.Drawing.Size(169, 13);
            cellOrderMethodLabel.TabIndex = 5;
            cellOrderMethodLabel.Text = "Check for cell membership method";
            // 
            // cellOrderMethodCombobox
            // 
            cellOrderMethodCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            cellOrderMethodCombobox.FormattingEnabled = true;
            cellOrderMethodCombobox.Items.AddRange(new object[] {
            "Sequentially",
            "Least Fill (Percentage)",
            "Least Fill (Counts)",
            "Randomize All",
            "Randomize Subset"});
            cellOrderMethodCombobox.Location = new System.Drawing.Point(253, 19);
            cellOrderMethodCombobox.Name = "cellOrderMethodCombobox";
            cellOrderMethodCombobox.Size = new System.Drawing.Size(150, 21);
            cellOrderMethodCombobox.TabIndex = 1;
            cellOrderMethodCombobox.SelectedIndexChanged += new EventHandler(CellOrderMethodComboBox_SelectedIndexChanged);
            // 
            // randomizeSubsetPanel
            // 
            randomizeSubsetPanel.Controls.Add(lblRandRangeBegin);
            randomizeSubsetPanel.Controls.Add(cboRandRangeBegin);
            randomizeSubsetPanel.Controls.Add(lblRandRangeEnd);
            randomizeSubsetPanel.Controls.Add(cboRandRangeEnd);
            randomizeSubsetPanel.Location = new System.Drawing.Point(415, 19);
            randomizeSubsetPanel.Name = "randomizeSubsetPanel";
            randomizeSubsetPanel.Size = new System.Drawing.Size(342, 34);
            randomizeSubsetPanel.TabIndex = 2;
            // 
            // lblRandRangeBegin
            // 
            lblRandRangeBegin.Location = new System.Drawing.Point(2, 4);
            lblRandRangeBegin.Name = "lblRandRangeBegin";
            lblRandRangeBegin.Size = new System.Drawing.Size(38, 17);
            lblRandRangeBegin.TabIndex = 7;
            lblRandRangeBegin.Text = "Begin";
            lblRandRangeBegin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboRandRangeBegin
            // 
            cboRandRangeBegin.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRandRangeBegin.Location = new System.Drawing.Point(42, 0);
            cboRandRangeBegin.Name = "cboRandRangeBegin";
            cboRandRangeBegin.Size = new System.Drawing.Size(129, 21);
            cboRandRangeBegin.TabIndex = 8;
            cboRandRangeBegin.SelectedIndexChanged += new EventHandler(RandRangeBegin_SelectedIndexChanged);
            // 
            // lblRandRangeEnd
            // 
            lblRandRangeEnd.Location = new System.Drawing.Point(178, 4);
            lblRandRangeEnd.Name = "lblRandRangeEnd";
            lblRandRangeEnd.Size = new System.Drawing.Size(30, 17);
            lblRandRangeEnd.TabIndex = 9;
            lblRandRangeEnd.Text = "End";
            lblRandRangeEnd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboRandRangeEnd
            // 
            cboRandRangeEnd.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRandRangeEnd.Location = new System.Drawing.Point(210, 0);
            cboRandRangeEnd.Name = "cboRandRangeEnd";
            cboRandRangeEnd.Size = new System.Drawing.Size(129, 21);
            cboRandRangeEnd.TabIndex = 10;
            cboRandRangeEnd.SelectedIndexChanged += new EventHandler(RandRangeEnd_SelectedIndexChanged);
            // 
            // lblDisqualifiedQuestion
            // 
            lblDisqualifiedQuestion.Location = new System.Drawing.Point(9, 59);
            lblDisqualifiedQuestion.Name = "lblDisqualifiedQuestion";
            lblDisqualifiedQuestion.Size = new System.Drawing.Size(237, 13);
            lblDisqualifiedQuestion.TabIndex = 11;
            lblDisqualifiedQuestion.Text = "Respondents that do not qualify skip to question";
            lblDisqualifiedQuestion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboDisqualifiedQuestion
            // 
            cboDisqualifiedQuestion.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDisqualifiedQuestion.Location = new System.Drawing.Point(253, 57);
            cboDisqualifiedQuestion.Name = "cboDisqualifiedQuestion";
            cboDisqualifiedQuestion.Size = new System.Drawing.Size(150, 21);
            cboDisqualifiedQuestion.TabIndex = 3;
            cboDisqualifiedQuestion.SelectedIndexChanged += new EventHandler(DisqualifiedQuestion_SelectedIndexChanged);
            // 
            // _quotaCellsGroupBox
            // 
            _quotaCellsGroupBox.Controls.Add(_quotaCellsTableLayoutPanel);
            _quotaCellsGroupBox.Dock = DockStyle.Fill;
            _quotaCellsGroupBox.Location = new System.Drawing.Point(3, 3);
            _quotaCellsGroupBox.Name = "_quotaCellsGroupBox";
            _quotaCellsGroupBox.Padding = new Padding(5, 3, 3, 3);
            _quotaCellsGroupBox.Size = new System.Drawing.Size(754, 318);
            _quotaCellsGroupBox.TabIndex = 0;
            _quotaCellsGroupBox.TabStop = false;
            _quotaCellsGroupBox.Text = "Quota Cells";
            // 
            // _quotaCellsTableLayoutPanel
            // 
            _quotaCellsTableLayoutPanel.ColumnCount = 6;
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _quotaCellsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _quotaCellsTableLayoutPanel.Controls.Add(_addButton, 0, 1);
            _quotaCellsTableLayoutPanel.Controls.Add(_quotaCellsListView, 0, 0);
            _quotaCellsTableLayoutPanel.Controls.Add(_exportButton, 3, 1);
            _quotaCellsTableLayoutPanel.Controls.Add(_importButton, 2, 1);
            _quotaCellsTableLayoutPanel.Controls.Add(_deleteButton, 1, 1);
            _quotaCellsTableLayoutPanel.Controls.Add(_actionsFlowLayoutPanel, 5, 0);
            _quotaCellsTableLayoutPanel.Dock = DockStyle.Fill;
            _quotaCellsTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            _quotaCellsTableLayoutPanel.Name = "_quotaCellsTableLayoutPanel";
            _quotaCellsTableLayoutPanel.RowCount = 2;
            _quotaCellsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _quotaCellsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _quotaCellsTableLayoutPanel.Size = new System.Drawing.Size(746, 299);
            _quotaCellsTableLayoutPanel.TabIndex = 0;
            // 
            // _quotaCellsListView
            // 
            _quotaCellsTableLayoutPanel.SetColumnSpan(_quotaCellsListView, 5);
            _quotaCellsListView.Dock = DockStyle.Fill;
            _quotaCellsListView.HideSelection = false;
            _quotaCellsListView.Location = new System.Drawing.Point(3, 3);
            _quotaCellsListView.Name = "_quotaCellsListView";
            _quotaCellsListView.Size = new System.Drawing.Size(695, 262);
            _quotaCellsListView.TabIndex = 0;
            _quotaCellsListView.UseCompatibleStateImageBehavior = false;
            _quotaCellsListView.Click += new EventHandler(QuotaCellsListView_Click);
            _quotaCellsListView.KeyDown += new KeyEventHandler(QuotaCellsListView_KeyDown);
            _quotaCellsListView.Leave += new EventHandler(QuotaCellsListView_LostFocus);
            _quotaCellsListView.MouseUp += new MouseEventHandler(QuotaCellsListView_MouseUp);
            // 
            // _exportButton
            // 
            _exportButton.Location = new System.Drawing.Point(271, 271);
            _exportButton.Name = "_exportButton";
            _exportButton.Size = new System.Drawing.Size(81, 25);
            _exportButton.TabIndex = 12;
            _exportButton.Text = "Export...";
            _exportButton.UseVisualStyleBackColor = true;
            _exportButton.Click += new EventHandler(ExportButton_Click);
            // 
            // _importButton
            // 
            _importButton.Location = new System.Drawing.Point(184, 271);
            _importButton.Name = "_importButton";
            _importButton.Size = new System.Drawing.Size(81, 25);
            _importButton.TabIndex = 11;
            _importButton.Text = "Import...";
            _importButton.UseVisualStyleBackColor = true;
            _importButton.Click += new EventHandler(ImportButton_Click);
            // 
            // _actionsFlowLayoutPanel
            // 
            _actionsFlowLayoutPanel.AutoSize = true;
            _actionsFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _actionsFlowLayoutPanel.Controls.Add(_cutButton);
            _actionsFlowLayoutPanel.Controls.Add(_copyButton);
            _actionsFlowLayoutPanel.Controls.Add(_pasteButton);
            _actionsFlowLayoutPanel.Controls.Add(_printButton);
            _actionsFlowLayoutPanel.Controls.Add(_moveUpButton);
            _actionsFlowLayoutPanel.Controls.Add(_moveDownButton);
            _actionsFlowLayoutPanel.Dock = DockStyle.Fill;
            _actionsFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _actionsFlowLayoutPanel.Location = new System.Drawing.Point(704, 3);
            _actionsFlowLayoutPanel.Name = "_actionsFlowLayoutPanel";
            _actionsFlowLayoutPanel.Size = new System.Drawing.Size(39, 262);
            _actionsFlowLayoutPanel.TabIndex = 13;
            // 
            // _cellSettingsGroupBox
            // 
            _cellSettingsGroupBox.Controls.Add(cmdEditText);
            _cellSettingsGroupBox.Controls.Add(txtComment);
            _cellSettingsGroupBox.Controls.Add(txtLogic);
            _cellSettingsGroupBox.Controls.Add(optAlwaysQualify);
            _cellSettingsGroupBox.Controls.Add(optQualifyIfTrue);
            _cellSettingsGroupBox.Controls.Add(cmdVerify);
            _cellSettingsGroupBox.Controls.Add(ctrlNameMaskEdit);
            _cellSettingsGroupBox.Controls.Add(ctrlValueNumTextBox);
            _cellSettingsGroupBox.Controls.Add(ctrlLimitNumTextBox);
            _cellSettingsGroupBox.Controls.Add(lblCellLimitExceed);
            _cellSettingsGroupBox.Controls.Add(lblComment);
            _cellSettingsGroupBox.Controls.Add(lblCellLimit);
            _cellSettingsGroupBox.Controls.Add(lblCellName);
            _cellSettingsGroupBox.Controls.Add(lblCellValue);
            _cellSettingsGroupBox.Dock = DockStyle.Fill;
            _cellSettingsGroupBox.Location = new System.Drawing.Point(3, 327);
            _cellSettingsGroupBox.Name = "_cellSettingsGroupBox";
            _cellSettingsGroupBox.Size = new System.Drawing.Size(754, 161);
            _cellSettingsGroupBox.TabIndex = 1;
            _cellSettingsGroupBox.TabStop = false;
            _cellSettingsGroupBox.Text = "Cell Settings";
            // 
            // txtComment
            // 
            txtComment.Location = new System.Drawing.Point(80, 128);
            txtComment.Name = "txtComment";
            txtComment.Size = new System.Drawing.Size(673, 20);
            txtComment.TabIndex = 13;
            txtComment.TextChanged += new EventHandler(Comment_Change);
            // 
            // txtLogic
            // 
            txtLogic.AcceptsTab = false;
            txtLogic.BracketHighlightingInclusive = true;
            txtLogic.BracketHighlightingVisible = true;
            Document document1 = new Document();
            document1.Multiline = false;
            txtLogic.Document = document1;
            txtLogic.HideSelection = true;
            txtLogic.IndentationGuidesVisible = false;
            txtLogic.IndicatorMarginVisible = false;
            txtLogic.Location = new System.Drawing.Point(80, 96);
            txtLogic.Name = "txtLogic";
            txtLogic.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
            txtLogic.SelectionMarginWidth = 5;
            txtLogic.Size = new System.Drawing.Size(673, 22);
            txtLogic.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            txtLogic.TabIndex = 9;
            txtLogic.TextChanged += new EventHandler(Logic_Change);
            // 
            // optAlwaysQualify
            // 
            optAlwaysQualify.Location = new System.Drawing.Point(64, 54);
            optAlwaysQualify.Name = "optAlwaysQualify";
            optAlwaysQualify.Size = new System.Drawing.Size(121, 17);
            optAlwaysQualify.TabIndex = 7;
            optAlwaysQualify.TabStop = true;
            optAlwaysQualify.Text = "Always qualify";
            optAlwaysQualify.UseVisualStyleBackColor = true;
            optAlwaysQualify.CheckedChanged += new EventHandler(AlwaysQualify_CheckedChanged);
            // 
            // optQualifyIfTrue
            // 
            optQualifyIfTrue.Location = new System.Drawing.Point(64, 72);
            optQualifyIfTrue.Name = "optQualifyIfTrue";
            optQualifyIfTrue.Size = new System.Drawing.Size(257, 17);
            optQualifyIfTrue.TabIndex = 8;
            optQualifyIfTrue.TabStop = true;
            optQualifyIfTrue.Text = "Qualify if the following logic evaluates to true:";
            optQualifyIfTrue.UseVisualStyleBackColor = true;
            optQualifyIfTrue.CheckedChanged += new EventHandler(QualifyIfTrue_CheckedChanged);
            // 
            // ctrlNameMaskEdit
            // 
            ctrlNameMaskEdit.Location = new System.Drawing.Point(240, 24);
            ctrlNameMaskEdit.MaximumSize = new System.Drawing.Size(5000, 20);
            ctrlNameMaskEdit.MinimumSize = new System.Drawing.Size(20, 20);
            ctrlNameMaskEdit.Name = "ctrlNameMaskEdit";
            ctrlNameMaskEdit.SelectionLength = 0;
            ctrlNameMaskEdit.SelectionStart = 0;
            ctrlNameMaskEdit.Size = new System.Drawing.Size(177, 20);
            ctrlNameMaskEdit.TabIndex = 3;
            ctrlNameMaskEdit.TextChanged += new EventHandler(NameMaskEdit_Change);
            // 
            // ctrlValueNumTextBox
            // 
            ctrlValueNumTextBox.Location = new System.Drawing.Point(80, 24);
            ctrlValueNumTextBox.MaxLength = 9;
            ctrlValueNumTextBox.Name = "ctrlValueNumTextBox";
            ctrlValueNumTextBox.Size = new System.Drawing.Size(73, 20);
            ctrlValueNumTextBox.TabIndex = 1;
            ctrlValueNumTextBox.Text = "0";
            ctrlValueNumTextBox.TextAlign = HorizontalAlignment.Right;
            ctrlValueNumTextBox.ValueChanged += new EventHandler(ValueNumTextBox_Change);
            // 
            // ctrlLimitNumTextBox
            // 
            ctrlLimitNumTextBox.Location = new System.Drawing.Point(496, 24);
            ctrlLimitNumTextBox.MaxLength = 9;
            ctrlLimitNumTextBox.Name = "ctrlLimitNumTextBox";
            ctrlLimitNumTextBox.Size = new System.Drawing.Size(73, 20);
            ctrlLimitNumTextBox.TabIndex = 5;
            ctrlLimitNumTextBox.Text = "0";
            ctrlLimitNumTextBox.TextAlign = HorizontalAlignment.Right;
            ctrlLimitNumTextBox.ValueChanged += new EventHandler(LimitNumTextBox_Change);
            // 
            // lblCellLimitExceed
            // 
            lblCellLimitExceed.Location = new System.Drawing.Point(576, 25);
            lblCellLimitExceed.Name = "lblCellLimitExceed";
            lblCellLimitExceed.Size = new System.Drawing.Size(125, 17);
            lblCellLimitExceed.TabIndex = 6;
            lblCellLimitExceed.Text = "(may be exceeded)";
            // 
            // lblComment
            // 
            lblComment.Location = new System.Drawing.Point(8, 131);
            lblComment.Name = "lblComment";
            lblComment.Size = new System.Drawing.Size(72, 17);
            lblComment.TabIndex = 12;
            lblComment.Text = "Comment";
            lblComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellLimit
            // 
            lblCellLimit.Location = new System.Drawing.Point(423, 25);
            lblCellLimit.Name = "lblCellLimit";
            lblCellLimit.Size = new System.Drawing.Size(66, 17);
            lblCellLimit.TabIndex = 4;
            lblCellLimit.Text = "Cell Limit";
            lblCellLimit.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellName
            // 
            lblCellName.Location = new System.Drawing.Point(172, 25);
            lblCellName.Name = "lblCellName";
            lblCellName.Size = new System.Drawing.Size(61, 17);
            lblCellName.TabIndex = 2;
            lblCellName.Text = "Cell Name";
            lblCellName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellValue
            // 
            lblCellValue.Location = new System.Drawing.Point(4, 25);
            lblCellValue.Name = "lblCellValue";
            lblCellValue.Size = new System.Drawing.Size(76, 17);
            lblCellValue.TabIndex = 0;
            lblCellValue.Text = "Value (Code)";
            lblCellValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _advancedTabPage
            // 
            _advancedTabPage.Controls.Add(_predictiveQuotasGroupBox);
            _advancedTabPage.Location = new System.Drawing.Point(4, 22);
            _advancedTabPage.Name = "_advancedTabPage";
            _advancedTabPage.Size = new System.Drawing.Size(760, 588);
            _advancedTabPage.TabIndex = 2;
            _advancedTabPage.Text = "Advanced";
            // 
            // _predictiveQuotasGroupBox
            // 
            _predictiveQuotasGroupBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            _predictiveQuotasGroupBox.Controls.Add(chkCompletionRate);
            _predictiveQuotasGroupBox.Controls.Add(chkTimeLimit);
            _predictiveQuotasGroupBox.Controls.Add(optInProcess);
            _predictiveQuotasGroupBox.Controls.Add(optCompletes);
            _predictiveQuotasGroupBox.Controls.Add(ctrlTimeLimitNumTextBox);
            _predictiveQuotasGroupBox.Controls.Add(ctrlCompletionRateNumTextBox);
            _predictiveQuotasGroupBox.Controls.Add(lblCompletionRatePost);
            _predictiveQuotasGroupBox.Controls.Add(lblCompletionRatePre);
            _predictiveQuotasGroupBox.Controls.Add(lblTimeLimitPost);
            _predictiveQuotasGroupBox.Controls.Add(lblTimeLimitPre);
            _predictiveQuotasGroupBox.Controls.Add(lblInProcess);
            _predictiveQuotasGroupBox.Controls.Add(lblCompletes);
            _predictiveQuotasGroupBox.Location = new System.Drawing.Point(3, 3);
            _predictiveQuotasGroupBox.Name = "_predictiveQuotasGroupBox";
            _predictiveQuotasGroupBox.Size = new System.Drawing.Size(754, 233);
            _predictiveQuotasGroupBox.TabIndex = 0;
            _predictiveQuotasGroupBox.TabStop = false;
            _predictiveQuotasGroupBox.Text = "Predictive Quota Control";
            // 
            // chkCompletionRate
            // 
            chkCompletionRate.Location = new System.Drawing.Point(56, 176);
            chkCompletionRate.Name = "chkCompletionRate";
            chkCompletionRate.Size = new System.Drawing.Size(175, 17);
            chkCompletionRate.TabIndex = 8;
            chkCompletionRate.Text = "Use projected completion rate";
            chkCompletionRate.UseVisualStyleBackColor = true;
            chkCompletionRate.CheckStateChanged += new EventHandler(CompletionRate_CheckStateChanged);
            // 
            // chkTimeLimit
            // 
            chkTimeLimit.Location = new System.Drawing.Point(56, 128);
            chkTimeLimit.Name = "chkTimeLimit";
            chkTimeLimit.Size = new System.Drawing.Size(114, 17);
            chkTimeLimit.TabIndex = 4;
            chkTimeLimit.Text = "Use time limit";
            chkTimeLimit.UseVisualStyleBackColor = true;
            chkTimeLimit.CheckStateChanged += new EventHandler(TimeLimit_CheckStateChanged);
            // 
            // optInProcess
            // 
            optInProcess.Location = new System.Drawing.Point(16, 80);
            optInProcess.Name = "optInProcess";
            optInProcess.Size = new System.Drawing.Size(180, 17);
            optInProcess.TabIndex = 2;
            optInProcess.TabStop = true;
            optInProcess.Text = "Use Predictive Quota Control";
            optInProcess.UseVisualStyleBackColor = true;
            optInProcess.CheckedChanged += new EventHandler(PredictQuota_CheckedChanged);
            // 
            // optCompletes
            // 
            optCompletes.Location = new System.Drawing.Point(16, 24);
            optCompletes.Name = "optCompletes";
            optCompletes.Size = new System.Drawing.Size(721, 17);
            optCompletes.TabIndex = 0;
            optCompletes.TabStop = true;
            optCompletes.Text = "Do not use Predictive Quota Control";
            optCompletes.UseVisualStyleBackColor = true;
            optCompletes.CheckedChanged += new EventHandler(PredictQuota_CheckedChanged);
            // 
            // ctrlTimeLimitNumTextBox
            // 
            ctrlTimeLimitNumTextBox.Location = new System.Drawing.Point(283, 152);
            ctrlTimeLimitNumTextBox.MaxLength = 6;
            ctrlTimeLimitNumTextBox.Name = "ctrlTimeLimitNumTextBox";
            ctrlTimeLimitNumTextBox.Size = new System.Drawing.Size(54, 20);
            ctrlTimeLimitNumTextBox.TabIndex = 6;
            ctrlTimeLimitNumTextBox.Text = "0";
            ctrlTimeLimitNumTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // ctrlCompletionRateNumTextBox
            // 
            ctrlCompletionRateNumTextBox.Location = new System.Drawing.Point(144, 197);
            ctrlCompletionRateNumTextBox.MaxLength = 3;
            ctrlCompletionRateNumTextBox.Name = "ctrlCompletionRateNumTextBox";
            ctrlCompletionRateNumTextBox.Size = new System.Drawing.Size(41, 20);
            ctrlCompletionRateNumTextBox.TabIndex = 10;
            ctrlCompletionRateNumTextBox.Text = "0";
            ctrlCompletionRateNumTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // lblCompletionRatePost
            // 
            lblCompletionRatePost.Location = new System.Drawing.Point(188, 200);
            lblCompletionRatePost.Name = "lblCompletionRatePost";
            lblCompletionRatePost.Size = new System.Drawing.Size(384, 17);
            lblCompletionRatePost.TabIndex = 11;
            lblCompletionRatePost.Text = "percent of \"in progress\" respondents will complete the survey";
            // 
            // lblCompletionRatePre
            // 
            lblCompletionRatePre.Location = new System.Drawing.Point(56, 200);
            lblCompletionRatePre.Name = "lblCompletionRatePre";
            lblCompletionRatePre.Size = new System.Drawing.Size(88, 17);
            lblCompletionRatePre.TabIndex = 9;
            lblCompletionRatePre.Text = "Assume that";
            lblCompletionRatePre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTimeLimitPost
            // 
            lblTimeLimitPost.Location = new System.Drawing.Point(339, 154);
            lblTimeLimitPost.Name = "lblTimeLimitPost";
            lblTimeLimitPost.Size = new System.Drawing.Size(311, 17);
            lblTimeLimitPost.TabIndex = 7;
            lblTimeLimitPost.Text = "minutes have transpired since entering the quota cell";
            // 
            // lblTimeLimitPre
            // 
            lblTimeLimitPre.Location = new System.Drawing.Point(39, 154);
            lblTimeLimitPre.Name = "lblTimeLimitPre";
            lblTimeLimitPre.Size = new System.Drawing.Size(242, 17);
            lblTimeLimitPre.TabIndex = 5;
            lblTimeLimitPre.Text = "Count a respondent as \"in progress\" until";
            lblTimeLimitPre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblInProcess
            // 
            lblInProcess.Location = new System.Drawing.Point(32, 96);
            lblInProcess.Name = "lblInProcess";
            lblInProcess.Size = new System.Drawing.Size(721, 33);
            lblInProcess.TabIndex = 3;
            lblInProcess.Text = resources.GetString("lblInProcess.Text");
            // 
            // lblCompletes
            // 
            lblCompletes.Location = new System.Drawing.Point(32, 40);
            lblCompletes.Name = "lblCompletes";
            lblCompletes.Size = new System.Drawing.Size(721, 33);
            lblCompletes.TabIndex = 1;
            lblCompletes.Text = resources.GetString("lblCompletes.Text");
            // 
            // _skipLogicTabPage
            // 
            _skipLogicTabPage.Controls.Add(_skipEditorView);
            _skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            _skipLogicTabPage.Name = "_skipLogicTabPage";
            _skipLogicTabPage.Size = new System.Drawing.Size(760, 588);
            _skipLogicTabPage.TabIndex = 3;
            _skipLogicTabPage.Text = "Skip Logic";
            // 
            // _skipEditorView
            // 
            _skipEditorView.Dock = DockStyle.Fill;
            _skipEditorView.Location = new System.Drawing.Point(0, 0);
            _skipEditorView.Name = "_skipEditorView";
            _skipEditorView.Size = new System.Drawing.Size(760, 588);
            _skipEditorView.TabIndex = 0;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 4;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_renameButton, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_tabControl, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 3, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 2, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(774, 651);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // QuotaControlQuestionSettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(784, 661);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new System.Drawing.Size(800, 700);
            Name = "QuotaControlQuestionSettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Quota Control";
            HelpRequested += new HelpEventHandler(QuotaControlQuestionSettingsForm_HelpRequested);
            _tabControl.ResumeLayout(false);
            _cellsTabPage.ResumeLayout(false);
            _cellsTableLayoutPanel.ResumeLayout(false);
            _quotaSettingsGroupBox.ResumeLayout(false);
            _quotaSettingsGroupBox.PerformLayout();
            randomizeSubsetPanel.ResumeLayout(false);
            _quotaCellsGroupBox.ResumeLayout(false);
            _quotaCellsTableLayoutPanel.ResumeLayout(false);
            _quotaCellsTableLayoutPanel.PerformLayout();
            _actionsFlowLayoutPanel.ResumeLayout(false);
            _cellSettingsGroupBox.ResumeLayout(false);
            _cellSettingsGroupBox.PerformLayout();
            _advancedTabPage.ResumeLayout(false);
            _predictiveQuotasGroupBox.ResumeLayout(false);
            _predictiveQuotasGroupBox.PerformLayout();
            _skipLogicTabPage.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the components container, and with it the tool tip, only when called from
        /// Dispose rather than a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Container created in InitializeComponent; the tool tip is the component added to it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Hosts the skip rules; Initialize sets it up with a callback that verifies and saves this
        /// form, and Verify checks it last.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView _skipEditorView;
        private TabPage _cellsTabPage;
        private TabPage _advancedTabPage;
        private TabPage _skipLogicTabPage;
        private Button _renameButton;
        private Button _cancelButton;
        private Button _okButton;
        private TabControl _tabControl;
        private GroupBox _cellSettingsGroupBox;
        private Button cmdEditText;
        private TextBox txtComment;
        /// <summary>
        /// Single-line logic editor whose document is set to non-multiline; Logic_Change copies its
        /// text into the selected cell.
        /// </summary>
        private SyntaxEditor txtLogic;
        private RadioButton optAlwaysQualify;
        private RadioButton optQualifyIfTrue;
        private Button cmdVerify;
        /// <summary>
        /// Cell name editor, capped at 24 characters by Initialize; each change runs the silent
        /// rename check.
        /// </summary>
        private Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox ctrlNameMaskEdit;
        /// <summary>
        /// Cell value box; ValueChanged runs ValueNumTextBox_Change, which stores -1 for empty or
        /// 0.
        /// </summary>
        private NumericTextBox ctrlValueNumTextBox;
        private NumericTextBox ctrlLimitNumTextBox;
        private Label lblCellLimitExceed;
        private Label lblComment;
        private Label lblCellLimit;
        private Label lblCellName;
        private Label lblCellValue;
        private GroupBox _quotaCellsGroupBox;
        /// <summary>
        /// Rows mirror Question.QuotaCells in order, and the name column ties each row to its cell.
        /// </summary>
        private ListView _quotaCellsListView;
        private Button _printButton;
        private Button _cutButton;
        private Button _copyButton;
        private Button _pasteButton;
        private Button _moveDownButton;
        private Button _moveUpButton;
        private Button _deleteButton;
        private Button _addButton;
        private GroupBox _predictiveQuotasGroupBox;
        private CheckBox chkCompletionRate;
        private CheckBox chkTimeLimit;
        private RadioButton optInProcess;
        private RadioButton optCompletes;
        private NumericTextBox ctrlTimeLimitNumTextBox;
        private NumericTextBox ctrlCompletionRateNumTextBox;
        private Label lblCompletionRatePost;
        private Label lblCompletionRatePre;
        private Label lblTimeLimitPost;
        private Label lblTimeLimitPre;
        private Label lblInProcess;
        private Label lblCompletes;
        private Button _importButton;
        private Button _exportButton;
        /// <summary>
        /// The positions of its items are the index constants declared at the top of the class.
        /// </summary>
        private ComboBox cellOrderMethodCombobox;
        private Label cellOrderMethodLabel;
        private ComboBox cboRandRangeEnd;
        private ComboBox cboRandRangeBegin;
        private Label lblRandRangeEnd;
        private Label lblRandRangeBegin;
        /// <summary>
        /// Its first entry is the empty string added by Initialize, meaning no skip target.
        /// </summary>
        private ComboBox cboDisqualifiedQuestion;
        private Label lblDisqualifiedQuestion;
        /// <summary>
        /// Holds the begin and end pickers; enabled only while Randomize Subset is chosen.
        /// </summary>
        private Panel randomizeSubsetPanel;
        private GroupBox _quotaSettingsGroupBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _cellsTableLayoutPanel;
        private TableLayoutPanel _quotaCellsTableLayoutPanel;
        private FlowLayoutPanel _actionsFlowLayoutPanel;
        private ToolTip _toolTip;
    }
}
