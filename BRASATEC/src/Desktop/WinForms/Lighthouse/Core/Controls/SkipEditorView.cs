/*
 * Edits an ordered list of skip rules for a project's questions. The view can cover every
 * question, or be locked to a single question. Initialize must run first: it fills the Skip From
 * and Skip To combos from the project's parallel name and type lists, builds the lists of valid
 * sources and targets, and loads the grid. The grid mirrors Skips row for row. Selecting exactly
 * one row loads that skip into the settings panel through RefreshSkipSettings, and each control
 * change writes back through SaveSkipSettings, with _isRefreshingSettings keeping the two
 * directions apart. Add, delete, move, cut, copy, paste, import and export all change Skips and
 * then rebuild the grid from it.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Holds no skip data of its own until Initialize supplies the project and the SkipList. Nearly
    /// every handler reads Skips and _lighthouseProject, so they assume Initialize has already run.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SkipEditorView : UserControl, IQuickPrint
    {
        #region Members
        // ReSharper disable InconsistentNaming
        private const string CsvHeader = "Skip From, Skip Type, Always Skip, Logic, Skip To, Comment";
        /// <summary>
        /// Supplies the question names and types, the folder for file dialogs, the project file
        /// path stored with copied skips, logic checking and printing.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Question names in project order. Index i here matches index i in _questionTypes and in
        /// the Skip From combo, and index i + 4 in the Skip To combo.
        /// </summary>
        private List<string> _questionNames;
        /// <summary>
        /// Question types parallel to _questionNames. They decide which names may be sources or
        /// targets and give the wording of the rejection messages.
        /// </summary>
        private List<QuestionType> _questionTypes;
        /// <summary>
        /// True while code loads values into the settings controls. The change handlers and
        /// SaveSkipSettings return early while it is set, so changes made by code are not written
        /// back into a skip.
        /// </summary>
        private bool _isRefreshingSettings = false;
        /// <summary>
        /// Set by Initialize when it gets a non-empty question view name. It fixes the source of
        /// added, imported and pasted skips and keeps the Skip From combo disabled.
        /// </summary>
        private bool _isQuestionView = false;
        /// <summary>
        /// Names whose question type allows skipping from them. Import, paste and the Skip From
        /// combo check against this list.
        /// </summary>
        private List<string> _validSkipFromQuestionNames;
        /// <summary>
        /// Names whose question type allows being skipped to directly. Import, paste and the Skip
        /// To combo check against this list.
        /// </summary>
        private List<string> _validSkipToQuestionNames;
        /// <summary>
        /// Optional callback awaited before a logic check. A false result cancels the check, and a
        /// null callback lets the check run straight away.
        /// </summary>
        private Func<Task<bool>> _queryVerifyHandler;
        /// <summary>
        /// The four fixed Skip To labels are the enum descriptions wrapped in angle brackets. They
        /// therefore differ from the bare descriptions used in CSV files and grid cells.
        /// RefreshSkipSettings finds them in the combo by this exact text.
        /// </summary>
        private readonly string _nextQuestion = $"<{SkipToType.NEXT_QUESTION.ToDescription()}>";
        private readonly string _endOfBlock = $"<{SkipToType.END_OF_BLOCK.ToDescription()}>";
        private readonly string _nextLoopIteration = $"<{SkipToType.NEXT_LOOP_ITERATION.ToDescription()}>";
        private readonly string _endOfLoop = $"<{SkipToType.END_OF_LOOP.ToDescription()}>";
        /// <summary>
        /// Empty in the full view. Otherwise it holds the name of the question this view is locked
        /// to, which RenameQuestion keeps current.
        /// </summary>
        private string _questionViewName = "";

        // ReSharper restore InconsistentNaming
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SkipEditorView()
        {
            // Builds the child controls and wires their events. The view holds no project or skips
            // until Initialize is called.
            InitializeComponent();
        }
        #endregion

        #region Methods

        #region Initialize
        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="questionViewName">The question view name if the view is for a specific question</param>
        /// <param name="lighthouseProject">The project containing the skips</param>
        /// <param name="skipArray">The skip array</param>
        /// <param name="queryVerifyHandler">The method that will be invoked to check if the user wants to continue after any question deletions</param>
        public void Initialize(string questionViewName, ILighthouseProject lighthouseProject, SkipList skipArray, Func<Task<bool>> queryVerifyHandler)
        {
            // The project is dereferenced on the next lines, so it has to be supplied. The handler
            // may be null.
            _lighthouseProject = lighthouseProject;
            _queryVerifyHandler = queryVerifyHandler;

            // Names and types are copied into lists once. Later changes in the project are not
            // seen here, except a rename passed through RenameQuestion.
            _questionNames = _lighthouseProject.QuestionManager.GetQuestionNames().ToList();
            _questionTypes = _lighthouseProject.QuestionManager.GetQuestionTypes().ToList();

            // The four fixed Skip To targets must come before any question name.
            // SkipTo_SelectedIndexChanged and SaveSkipSettings both treat indexes 0 to 3 as these
            // targets.
            _skipToComboBox.Items.Add(_nextQuestion);
            _skipToComboBox.Items.Add(_endOfBlock);
            _skipToComboBox.Items.Add(_nextLoopIteration);
            _skipToComboBox.Items.Add(_endOfLoop);

            // Question names follow the fixed targets, so question i ends up at combo index i + 4.
            // With three questions the combo holds seven items.
            for (var i = 0; i < _questionNames.Count; i++)
            {
                _skipToComboBox.Items.Add(_questionNames[i]);
            }

            // A non-empty question view name fixes every skip's source to that question and locks
            // the Skip From controls.
            if (!string.IsNullOrEmpty(questionViewName))
            {
                _isQuestionView = true;
                _questionViewName = questionViewName;
                _skipFromLabel.Enabled = false;
                _skipFromComboBox.Enabled = false;
            }

            // Skips is set before the refresh calls below, which read from it.
            Skips = skipArray;

            _logicSyntaxEditor.Document.Language = LanguageSyntaxSingletons.CalvaVelLanguage;

            // Both valid-name lists start empty and are filled only by the loop below.
            _validSkipFromQuestionNames = new List<string>();
            _validSkipToQuestionNames = new List<string>();

            // _questionTypes and _questionNames are parallel lists from the question manager, so
            // position i in one describes position i in the other. Both valid-name lists are
            // filtered from them by that shared index.
            for (var i = 0; i < _questionTypes.Count; i++)
            {
                var questionType = _questionTypes[i];

                // A question may land in both lists, in one of them, or in neither. A name in
                // neither list still appears in the combos but is refused when chosen.
                if (questionType.IsValidSkipFromQuestionType())
                {
                    _validSkipFromQuestionNames.Add(_questionNames[i]);
                }
                if (questionType.IsValidSkipToQuestionType())
                {
                    _validSkipToQuestionNames.Add(_questionNames[i]);
                }
            }

            // Every question is offered as a source, valid or not, which keeps each combo index
            // equal to its question index. SkipFrom_SelectedIndexChanged rejects an invalid choice
            // after it is made.
            for (var i = 0; i < _questionNames.Count; i++)
            {
                _skipFromComboBox.Items.Add(_questionNames[i]);
            }

            // In a question view, the locked Skip From combo is preselected with that question.
            if (_isQuestionView)
            {
                // IndexOf returns -1 when the view name is not among the questions, which leaves
                // the combo with no selection.
                _skipFromComboBox.SelectedIndex = _skipFromComboBox.Items.IndexOf(_questionViewName);
            }

            // The grid is filled first, so the selection read by RefreshSkipSettings and
            // RefreshControlStates refers to the new rows.
            RefreshSkipList();
            RefreshSkipSettings();
            RefreshControlStates();
        }
        #endregion

        #region RenameQuestion
        /// <summary>
        /// Rename a question
        /// </summary>
        public void RenameQuestion(string strName)
        {
            // The question list is rebuilt with the view's question renamed. Only the first
            // matching combo item in each list is replaced.
            var strQuestionNames = _questionNames;
            // A new list replaces the field rather than changing the old one in place. Names that
            // do not match the current view name are copied unchanged.
            _questionNames = new List<string>();

            for (var i = 0; i < strQuestionNames.Count; i++)
            {
                // Matching is by exact text against the current view name. In the full view that
                // name is empty.
                if (_questionViewName == strQuestionNames[i])
                {
                    // The renamed entry keeps its position, so the list still lines up with
                    // _questionTypes and with both combos.
                    _questionNames.Add(strName);
                }
                else
                {
                    _questionNames.Add(strQuestionNames[i]);
                }
            }

            for (var i = 0; i < _skipFromComboBox.Items.Count; i++)
            {
                // Items are compared through ToString, the same text the combo displays.
                if (_questionViewName == _skipFromComboBox.Items[i].ToString())
                {
                    // Replacing an item can raise SelectedIndexChanged. The flag stops that from
                    // saving the renamed text into the selected skip.
                    var isRefreshingSettings = _isRefreshingSettings;
                    try
                    {
                        _isRefreshingSettings = true;
                        _skipFromComboBox.Items[i] = strName;
                    }
                    finally
                    {
                        _isRefreshingSettings = isRefreshingSettings;
                    }
                    break;
                }
            }

            for (var i = 0; i < _skipToComboBox.Items.Count; i++)
            {
                if (_questionViewName == _skipToComboBox.Items[i].ToString())
                {
                    _skipToComboBox.Items[i] = strName;
                    break;
                }
            }

            // Only the source of stored skips is renamed. A skip whose SkipTo names the old
            // question keeps that text.
            for (var i = 0; i < Skips.Count; i++)
            {
                if (_questionViewName == Skips[i].SkipFrom) Skips[i].SkipFrom = strName;
            }

            // The stored view name changes before the grid refresh, after the loops above have
            // matched against the old name.
            _questionViewName = strName;
            // The grid is redrawn from Skips, so renamed sources appear at once. The settings
            // panel is not reloaded here.
            RefreshSkipList();
        }
        #endregion

        #region Verify
        /// <summary>
        /// Verifies the skip rules
        /// </summary>
        public bool Verify()
        {
            // The scan stops at the first skip with a blank source, so the user is asked at most
            // once, however many skips lack a source.
            for (var i = 0; i < Skips.Count; i++)
            {
                // A source that holds only white space counts as blank.
                if (string.IsNullOrWhiteSpace(Skips[i].SkipFrom))
                {
                    const string strMsg = "One or more skips do not have a 'Skip From' question specified.  These skips will not be saved.\n\n" +
                                          "Do you want to go back and edit the skips?";

                    var result = ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMsg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Exclamation);
                    // Yes returns false. Any other answer breaks out of the loop and reaches the
                    // final return true.
                    if (result != UserInteractionResult.Yes)
                        break;
                    return false;
                }
            }
            return true;
        }
        #endregion

        #endregion

        #region Properties
        /// <summary>
        /// Gets the logic rule set being edited
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SkipList Skips { get; private set; }
        #endregion

        #region IQuickPrint
        #region QuickPrint
        /// <summary>
        /// IQuickPrint.QuickPrint implementation
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile oFile, Hashtable dictSettings)
        {
            // Starts empty, so the first skip gets a blank line before it unless its own source is
            // also empty.
            var strPrevSkipFrom = "";

            oFile.Header1("Skip Section");
            // A blank line is written whenever the source question changes from the previous skip,
            // grouping consecutive skips for the same question.
            for (var i = 0; i < Skips.Count; i++)
            {
                // With sources A, A and B, the output is a blank line, skip A, skip A, another
                // blank line, then skip B.
                if (strPrevSkipFrom != Skips[i].SkipFrom)
                {
                    oFile.WriteLine("");
                    strPrevSkipFrom = Skips[i].SkipFrom;
                }
                // Each skip writes its own lines, and the last argument is true for every skip.
                Skips[i].PrintToFile(oFile, dictSettings, true);
            }
        }
        #endregion
        #endregion

        #region Events

        #region HelpRequested
        private void SkipEditorView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the skip-logic help topic. Marking the event handled stops the help request
            // from also going to parent controls.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("skip-logic");
            hlpevent.Handled = true;
        }
        #endregion

        #region SkipLogicRules_SelectionChanged
        private void SkipLogicRules_SelectionChanged(object sender, EventArgs e)
        {
            // Both calls read the grid's current selection. The button states are updated before
            // the settings panel reloads.
            RefreshControlStates();
            RefreshSkipSettings();
        }
        #endregion

        #region SkipLogicRules_KeyDown
        private void SkipLogicRules_KeyDown(object sender, KeyEventArgs e)
        {
            // The Ctrl shortcuts check the cut button's state, which RefreshControlStates ties to
            // having a selected row. Delete checks the delete button instead.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C: // Copy
                        if (_cutButton.Enabled)
                        {
                            Copy_Click(_cutButton, EventArgs.Empty);
                        }
                        break;

                    case Keys.V: // Paste
                        if (_cutButton.Enabled)
                        {
                            Paste_Click(_pasteButton, EventArgs.Empty);
                        }
                        break;

                    case Keys.X: // Cut
                        if (_cutButton.Enabled)
                        {
                            Cut_Click(_cutButton, EventArgs.Empty);
                        }
                        break;
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (_deleteButton.Enabled)
                {
                    Delete_Click(_deleteButton, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Add_Click
        private void Add_Click(object sender, EventArgs e)
        {
            // Indexes come back sorted ascending, so Max is the lowest selected row on screen.
            var skipIndices = GetSelectedSkipIndices();
            // A new skip goes just after the last selected row, or at the end when nothing is
            // selected. For example, with rows 1 and 3 selected it is inserted at 4.
            var index = skipIndices.Count > 0 ? skipIndices.Max() + 1 : Skips.Count;

            // A new Skip starts with its own default values. In the full view its source starts
            // empty, which Verify later reports.
            var skip = new Skip();
            if (_isQuestionView)
            {
                skip.SkipFrom = _questionViewName;
            }

            // The skip goes into Skips first. The grid rebuild that follows creates a row for it
            // at the same index.
            Skips.Insert(index, skip);
            RefreshSkipList();

            // Only the new row is left selected, so the settings panel then opens on it for
            // editing.
            _skipLogicRulesDataGridView.ClearSelection();
            _skipLogicRulesDataGridView.Rows[index].Selected = true;

            RefreshSkipSettings();
            RefreshControlStates();
        }
        #endregion

        #region Delete_Click
        private void Delete_Click(object sender, EventArgs e)
        {
            // This default wording serves one skip without a comment, and also the case where no
            // row is selected and the delete removes nothing.
            var strMsg = "Delete the selected skip?";

            var skipIndices = GetSelectedSkipIndices();
            // A single selected skip with a comment is named by its comment in the prompt. Several
            // skips are counted instead.
            if (skipIndices.Count == 1 && !string.IsNullOrWhiteSpace(Skips[skipIndices[0]].Comment))
            {
                strMsg = "Delete the selected skip \"" + Skips[skipIndices[0]].Comment + "\"?";
            }
            else if (skipIndices.Count > 1)
            {
                strMsg = string.Format("Delete all {0} selected skips?", skipIndices.Count);
            }

            // Only a Yes answer deletes. Any other answer leaves Skips as it was.
            if (((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMsg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
            {
                DeleteSelectedSkips();
            }
        }
        #endregion

        #region Import_Click
#pragma warning disable CA1502 // Wrote some ugly code here.

        private void Import_Click(object sender, EventArgs e)
        {
            // Pending edits in the settings panel are written to the selected skip before the list
            // changes or is written out.
            SaveSkipSettings();

            // Any exception in this block, from the dialog, the reader or a validation check, ends
            // in the single catch below.
            try
            {
                // Rows are collected into a separate list and added only after the whole file
                // passes validation. Any exception leaves Skips unchanged.
                SkipList oSkipArray;

                using (var fileDialog = new OpenFileDialog())
                {
                    // The dialog opens in the project folder and lists CSV files first.
                    fileDialog.InitialDirectory = _lighthouseProject.GetProjectFolder();
                    fileDialog.Title = "Import Skips";
                    fileDialog.Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*";

                    // Anything other than true, a cancel included, returns before any file is read
                    // or the cursor is changed.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(fileDialog, true) != true)
                    {
                        return;
                    }

                    Cursor = Cursors.WaitCursor;
                    oSkipArray = new SkipList();

                    // The reader is disposed when this block ends, including when a validation
                    // exception leaves it.
                    using (var oFile = new CsvFileReader(fileDialog.FileName))
                    {
                        // Verify the headers
                        var header = CsvHeader.Split(',');
                        // Splitting the constant on commas leaves leading spaces, as in " Skip
                        // Type". The Trim calls below remove them before comparing.
                        var line = oFile.ColumnLabels;
                        // The header must match CsvHeader column by column, ignoring case and
                        // surrounding spaces. Import and export share that constant, so changing
                        // it changes both.
                        if (header.Length != line.Length)
                        {
                            throw new Exception(string.Format("The header row in the import file must have {0} columns.", header.Length));
                        }

                        for (var i = 0; i < header.Length; i++)
                        {
                            // For example, a label "skip from" passes, while "SkipFrom" fails and
                            // names column 1.
                            if (line[i].Trim().ToUpper() != header[i].Trim().ToUpper())
                            {
                                throw new Exception(string.Format("Column {0} of the header row in the import file must be labeled \"{1}\".", i + 1, header[i]));
                            }
                        }

                        // Process each logic
                        line = oFile.ReadRecord();
                        // A null record ends the loop. A file with only a header row therefore
                        // imports zero skips and still reports success.
                        while (line != null)
                        {
                            // The reader's line count includes the header, so subtracting one
                            // gives the data row number shown in messages. For example, the first
                            // data row is file line 2 and is reported as row 1.
                            var iLineNumber = oFile.Line - 1; // Skip the header row
                            // Every data row needs exactly six fields. A short or long row stops
                            // the whole import, not just that row.
                            if (line.Length != header.Length)
                            {
                                throw new Exception(string.Format("Row {0} in the import file must have {1} columns.", iLineNumber, header.Length));
                            }

                            // Each row builds a fresh Skip whose fields keep their defaults until
                            // they are set below.
                            var skip = new Skip();

                            // Skip From
                            skip.SkipFrom = line[0];
                            // In a single-question view, each imported row must come from that
                            // question. In the full view, the row must name a question that is a
                            // valid skip source.
                            if (_isQuestionView)
                            {
                                // The source must equal the view name exactly, including case.
                                if (skip.SkipFrom != _questionViewName)
                                {
                                    throw new Exception(string.Format("The \"Skip From\" value on row {0} in the import file is not valid.  It must be '{1}'.  To import skips for multiple questions, press the \"Skip Logic\" button dialog on the Write Questionnaire dialog.", iLineNumber, _questionViewName));
                                }
                            }
                            else if (!_validSkipFromQuestionNames.Contains(skip.SkipFrom))
                            {
                                throw new Exception(string.Format("The \"Skip From\" value on row {0} in the import file is not valid.", iLineNumber));
                            }

                            // Skip Type
                            try
                            {
                                // Any failure to map the description to a SkipType is reported as
                                // an invalid Skip Type for this row.
                                skip.SkipType = line[1].FromDescription<SkipType>();
                            }
                            catch
                            {
                                throw new Exception(string.Format("The \"Skip Type\" value on row {0} in the import file is not valid.", iLineNumber));
                            }

                            // Always Skip
                            if (line[2] == "0")
                            {
                                skip.AlwaysSkip = false;
                            }
                            else if (line[2] == "1")
                            {
                                skip.AlwaysSkip = true;
                            }
                            else
                            {
                                throw new Exception(string.Format("The \"Always Skip\" value on row {0} in the import file is not valid.  It must be 0 or 1.", iLineNumber));
                            }

                            // Logic
                            if (skip.AlwaysSkip)
                            {
                                // An always-skip row must leave Logic empty, and the skip's Logic
                                // then keeps its default value.
                                if (line[3] != "")
                                {
                                    throw new Exception(string.Format("The \"Logic\" value on row {0} in the import file is not valid.  It must be empty if the \"Always Skip\" value is 1.", iLineNumber));
                                }
                            }
                            else
                            {
                                // Logic text is stored as read. Its syntax is not checked during
                                // import.
                                skip.Logic = line[3];
                            }

                            // Skip To
                            if ((line[4].ToUpper() == SkipToType.NEXT_QUESTION.ToDescription().ToUpper()))
                            {
                                skip.SkipToType = SkipToType.NEXT_QUESTION;
                            }
                            else if ((line[4].ToUpper() == SkipToType.END_OF_BLOCK.ToDescription().ToUpper()))
                            {
                                skip.SkipToType = SkipToType.END_OF_BLOCK;
                            }
                            else if ((line[4].ToUpper() == SkipToType.NEXT_LOOP_ITERATION.ToDescription().ToUpper()))
                            {
                                skip.SkipToType = SkipToType.NEXT_LOOP_ITERATION;
                            }
                            else if ((line[4].ToUpper() == SkipToType.END_OF_LOOP.ToDescription().ToUpper()))
                            {
                                skip.SkipToType = SkipToType.END_OF_LOOP;
                            }
                            else
                            {
                                skip.SkipToType = SkipToType.NAMED_QUESTION;
                                // Named targets are matched against the valid targets with
                                // case-sensitive List.Contains, so a question name typed in a
                                // different case is rejected.
                                skip.SkipTo = line[4];
                                if (!_validSkipToQuestionNames.Contains(skip.SkipTo))
                                {
                                    throw new Exception(string.Format("The \"Skip To\" value on row {0} in the import file is not valid.", iLineNumber));
                                }
                            }

                            // Comment
                            skip.Comment = line[5];
                            // Comments must be on one line because the comment is edited in a
                            // single-line text box.
                            if (skip.Comment.IndexOfAny(new[] {'\r', '\n',}) >= 0)
                            {
                                throw new Exception(string.Format("The \"Comment\" value on row {0} in the import file must be on one line.", iLineNumber));
                            }

                            // A row is collected only after all six fields have passed.
                            oSkipArray.Add(skip);

                            line = oFile.ReadRecord();
                        }
                    }
                }

                // Success, refresh the window with the imported skips
                InsertSkips(oSkipArray, true);
                RefreshSkipList();
                // The settings panel reloads for the current selection. The button states are not
                // refreshed here.
                RefreshSkipSettings();

                // The cursor is reset before the success message, so the message is not shown
                // under the wait cursor.
                Cursor = Cursors.Default;

                // The count comes from the collected list, so it is the number of data rows in the
                // file.
                var strMessage = $"The skips were imported successfully.  {oSkipArray.Count} skips were imported.";
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(strMessage, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);

            }
            catch (Exception ex)
            {
                // The cursor is also reset on failure. Row numbers in validation messages count
                // data rows only, so they point to the bad line.
                Cursor = Cursors.Default;
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("The following error occurred while importing the skips:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }
#pragma warning restore CA1502
        #endregion

        #region Export_Click
        private void Export_Click(object sender, EventArgs e)
        {
            // Pending edits in the panel are saved first, so the file includes the skip that is
            // being edited.
            SaveSkipSettings();
            try
            {

                using (var saveFileDialog = new SaveFileDialog())
                {
                    var fileName = "Skips";
                    if (_isQuestionView)
                    {
                        // In a single-question view, the suggested file name is prefixed with the
                        // question name.
                        fileName = _questionViewName + "_" + fileName;
                    }

                    // With a view locked to a question named Q1, the suggested name is
                    // Q1_Skips.csv. The full view suggests Skips.csv.
                    saveFileDialog.FileName = fileName + ".csv";
                    saveFileDialog.InitialDirectory = _lighthouseProject.GetProjectFolder();
                    saveFileDialog.Title = "Export Skips";
                    saveFileDialog.Filter = "Comma-separated values (*.csv)|*.csv";
                    // Picking an existing file asks the user before the file is overwritten.
                    saveFileDialog.OverwritePrompt = true;

                    // A cancel returns before the cursor changes or any file is created.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog, true) != true)
                    {
                        return;
                    }

                    Cursor = Cursors.WaitCursor;

                    // Write the csv file
                    using (var oFile = new CsvFileWriter(saveFileDialog.FileName))
                    {
                        // The header comes from the same constant Import_Click checks, so an
                        // exported file can be imported again.
                        oFile.WriteRecord(CsvHeader);

                        // Write each logic
                        foreach (var skip in Skips)
                        {
                            // The column order here must match CsvHeader and the positions read in
                            // Import_Click.
                            var line = new List<object>
                            {
                                skip.SkipFrom,
                                skip.SkipType.ToDescription(),
                                skip.AlwaysSkip ? "1" : "0"
                            };

                            if (skip.AlwaysSkip)
                            {
                                // Always-skip rows write an empty Logic field even when the skip
                                // still holds logic text, which is what Import_Click requires for
                                // those rows.
                                line.Add(string.Empty);
                            }
                            else
                            {
                                line.Add(skip.Logic);
                            }

                            if (skip.SkipToType == SkipToType.NAMED_QUESTION)
                            {
                                line.Add(skip.SkipTo);
                            }
                            else
                            {
                                // Fixed targets are written as their descriptions, which
                                // Import_Click matches back ignoring case.
                                line.Add(skip.SkipToType.ToDescription());
                            }

                            // The comment is written last, as the sixth column.
                            line.Add(skip.Comment);

                            oFile.WriteRecord(line);
                        }
                    }

                    Cursor = Cursors.Default;

                    // Answering Yes passes the saved path to ProcessExtensions.OpenFile.
                    if (((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("The skips were exported successfully in the following location:\n\n" + saveFileDialog.FileName + "\n\nWould you like to open the file now?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
                    {
                        ProcessExtensions.OpenFile(saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Write failures restore the cursor and are shown as a message, not raised to the
                // caller.
                Cursor = Cursors.Default;
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("The following error occurred while exporting the skips: \n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }
        #endregion

        #region Cut_Click
        private void Cut_Click(object sender, EventArgs e)
        {
            // Rows are deleted only after the copy succeeded, so a failed clipboard write never
            // loses skips.
            if (CopySelectedSkips())
            {
                DeleteSelectedSkips();
            }
        }
        #endregion

        #region Copy_Click
        private void Copy_Click(object sender, EventArgs e)
        {
            // A failed clipboard write is signalled only by the system beep.
            if (!CopySelectedSkips())
            {
                SystemSounds.Beep.Play();
            }
        }
        #endregion

        #region Paste_Click
        private void Paste_Click(object sender, EventArgs e)
        {
            var clip = new SawtoothClipboardData(null);
            // GetClipboardData fills clip.Xml. A null Xml afterwards is treated as having nothing
            // to paste.
            clip.GetClipboardData();

            // Nothing to paste, or clipboard data without any skip elements, only beeps.
            if (clip.Xml == null)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Descendants finds skip elements at any depth, in document order, so the pasted skips
            // keep their order in the XML.
            var xSkips = clip.Xml.Descendants("skip");

            if (xSkips.Count() < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var oSkip = new SkipList();

            foreach (var skip in xSkips)
            {
                var skipClass = new Skip();
                // Each element is loaded into a new Skip through SetElement, the counterpart of
                // the GetElement call in CopySelectedSkips.
                skipClass.SetElement(skip);

                // A pasted skip in a single-question view always takes that question as its
                // source. In the full view, a source that is not a valid skip source is cleared
                // instead of rejected.
                if (_isQuestionView)
                {
                    skipClass.SkipFrom = _questionViewName;
                }
                else if (!_validSkipFromQuestionNames.Contains(skipClass.SkipFrom))
                {
                    skipClass.SkipFrom = "";
                }
                // An unknown target is blanked, but its old name is kept in PreviousSkipTo.
                // Pasting between projects therefore loses the target without failing.
                if (!_validSkipToQuestionNames.Contains(skipClass.SkipTo))
                {
                    skipClass.PreviousSkipTo = skipClass.SkipTo;
                    skipClass.SkipTo = "";
                }
                oSkip.Add(skipClass);
            }

            // Pasted skips go after the last selected row, or at the end when nothing is selected,
            // and keep their clipboard order.
            InsertSkips(oSkip, false);
            RefreshSkipList();
            // The settings panel reloads for the current selection. The button states are not
            // refreshed here.
            RefreshSkipSettings();
        }
        #endregion

        #region QuickPrint_Click
        private void QuickPrint_Click(object sender, EventArgs e)
        {
            // Passes this control, which implements IQuickPrint, to the project together with the
            // print title.
            _lighthouseProject.QuickPrint("Skip Logic", this);
        }
        #endregion

        #region MoveSkipUp_Click
        private void MoveSkipUp_Click(object sender, EventArgs e)
        {
            var skipIndices = GetSelectedSkipIndices();

            // Ascending order keeps a block together. With rows 2 and 3 selected, row 2 moves to 1
            // first, then row 3 moves to 2.
            foreach (var index in skipIndices)
            {
                Skips.MoveUp(index);
            }

            // The grid rebuild drops the selection, so the moved rows are selected again below.
            RefreshSkipList();

            _skipLogicRulesDataGridView.ClearSelection();
            foreach (var index in skipIndices)
            {
                // Each moved row now sits one position higher. The button is enabled only when the
                // lowest selected index is above 0, so index - 1 never goes negative.
                _skipLogicRulesDataGridView.Rows[index - 1].Selected = true;
            }

            RefreshControlStates();
            RefreshSkipSettings();
        }
        #endregion

        #region MoveSkipDown_Click
        private void MoveSkipDown_Click(object sender, EventArgs e)
        {
            var skipIndices = GetSelectedSkipIndices();

            // Moving bottom-most rows first lets a block of adjacent selected rows shift down
            // together without one move undoing another. MoveSkipUp relies on the ascending order
            // from GetSelectedSkipIndices for the same reason.
            foreach (var index in skipIndices.OrderByDescending(x => x))
            {
                // With six rows and rows 3 and 4 selected, row 4 moves to 5 first, then row 3
                // moves to 4, so they stay adjacent.
                Skips.MoveDown(index);
            }

            RefreshSkipList();

            _skipLogicRulesDataGridView.ClearSelection();
            foreach (var index in skipIndices)
            {
                // Each moved row now sits one position lower. The button is enabled only when the
                // highest index is below the last row.
                _skipLogicRulesDataGridView.Rows[index + 1].Selected = true;
            }

            // Button states are refreshed for the new positions, so Down turns off once the block
            // reaches the last row.
            RefreshControlStates();
            RefreshSkipSettings();
        }
        #endregion

        #region VerifyLogicButton_Click
        /// <summary>
        /// The handler is async void, as event handlers must return void. The UI stays responsive
        /// while the callback is awaited.
        /// </summary>
        private async void VerifyLogicButton_Click(object sender, EventArgs e)
        {
            // The handler may cancel the check. It is awaited before the project checks the logic
            // text.
            if (_queryVerifyHandler != null && !await _queryVerifyHandler.Invoke())
            {
                return;
            }

            // Only the text in the editor is checked, so the result reflects unsaved edits as
            // well.
            var errors = _lighthouseProject.VerifyBooleanExpression(_logicSyntaxEditor.Text, BRASATEC.Desktop.Data.Lighthouse.Scripting.SymbolTableType.Authoring, string.Empty);

            // When the error count is above zero, all messages are shown together and focus
            // returns to the editor so the text can be corrected.
            if (errors.GetErrorCount() > 0)
            {
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(errors.AggregateMessages(), "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.None);
                _logicSyntaxEditor.Focus();
            }
            else
            {
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Success!", "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }
        #endregion

        #region EditLogicButton_Click
        private void EditLogicButton_Click(object sender, EventArgs e)
        {
            // The logic editor is single-line. Text is expanded for the multi-line dialog and
            // collapsed again when the dialog is accepted.
            using (var form = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _logicSyntaxEditor.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.CalvaVelLanguage, HtmlToolBar = false })
            {
                // Only an accepted dialog changes the text. Setting the text raises
                // Logic_TextChanged, which saves it into the selected skip.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
                {
                    _logicSyntaxEditor.Text = form.EditText.MultiToSingleLine();
                }
            }
        }
        #endregion

        #region SkipFrom_SelectedIndexChanged
        private void SkipFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isRefreshingSettings)
            {
                return;
            }

            var index = _skipFromComboBox.SelectedIndex;

            // An index of -1 means nothing is selected, as after the panel is cleared. The skip is
            // then left alone and nothing is saved.
            if (index < 0)
            {
                return;
            }

            // The Skip From combo lists every question in the same order as _questionNames, so the
            // selected index also indexes _questionTypes. An invalid source is cleared with a
            // message rather than saved.
            if (!_validSkipFromQuestionNames.Contains(_questionNames[index]))
            {
                var questionType = _questionTypes[index];

                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                    $"{questionType.ToDescription()} questions cannot be skipped from.",
                    "Lighthouse Studio", UserInteractionOption.OK,
                    UserInteractionIcon.None);


                // The flag is saved and restored rather than cleared. Resetting the combo to -1
                // fires SelectedIndexChanged again, and that nested call must see the flag set.
                // Any outer refresh must then still see it afterwards.
                var isRefreshingSettings = _isRefreshingSettings;
                try
                {
                    _isRefreshingSettings = true;
                    _skipFromComboBox.SelectedIndex = -1;
                }
                finally
                {
                    _isRefreshingSettings = isRefreshingSettings;
                }
            }

            // After a rejected choice the combo is empty, so this save stores an empty source in
            // the selected skip.
            SaveSkipSettings();
        }
        #endregion

        #region SkipTo_SelectedIndexChanged
        private void SkipTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isRefreshingSettings)
            {
                return;
            }

            // The first four Skip To entries are the fixed targets added in Initialize, so only
            // positions 4 and up are questions. Subtracting 4 gives the matching index into
            // _questionNames and _questionTypes; for example, SelectedIndex 6 is question 2.
            if (_skipToComboBox.SelectedIndex >= 4)
            {
                var index = _skipToComboBox.SelectedIndex - 4;

                if (!_validSkipToQuestionNames.Contains(_questionNames[index]))
                {
                    var questionType = _questionTypes[index];

                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                       $"{questionType.ToDescription()} questions cannot be skipped to directly.",
                        "Lighthouse Studio", UserInteractionOption.OK,
                        UserInteractionIcon.None);


                    // As in SkipFrom_SelectedIndexChanged, the previous flag value is restored so
                    // that clearing the selection here neither saves nor re-prompts.
                    var isRefreshingSettings = _isRefreshingSettings;
                    try
                    {
                        _isRefreshingSettings = true;
                        _skipToComboBox.SelectedIndex = -1;
                    }
                    finally
                    {
                        _isRefreshingSettings = isRefreshingSettings;
                    }
                }
            }

            // Fixed targets, indexes 0 to 3, need no check and come straight here. After a
            // rejected choice the index is -1, which SaveSkipSettings treats as a named question
            // with empty text.
            SaveSkipSettings();
        }
        #endregion

        #region SkipType_SelectedIndexChanged
        private void SkipType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SaveSkipSettings turns index 0 into a pre-skip and any other index into a post-skip.
            SaveSkipSettings();
        }
        #endregion

        #region AlwaysSkip_CheckedChanged
        private void AlwaysSkip_CheckedChanged(object sender, EventArgs e)
        {
            // Always skip disables the logic editor and its buttons. The logic text is left in
            // place rather than cleared.
            if (_alwaysSkipRadioButton.Checked)
            {
                _logicSyntaxEditor.Enabled = false;
                _verifyLogicButton.Enabled = false;
                _editLogicButton.Enabled = false;
                // While RefreshSkipSettings is loading a skip, this save returns at once, but the
                // editor and its buttons are still disabled above.
                SaveSkipSettings();
            }
        }
        #endregion

        #region SkipIfTrue_CheckedChanged
        private void SkipIfTrue_CheckedChanged(object sender, EventArgs e)
        {
            // Only the radio button being checked saves, so one switch between the pair saves
            // once, not twice.
            if (_skipIfTrueRadioButton.Checked)
            {
                _logicSyntaxEditor.Enabled = true;
                _verifyLogicButton.Enabled = true;
                _editLogicButton.Enabled = true;
                // As with Always skip, the editor and buttons change state even during a refresh,
                // while the save itself is held back by the flag.
                SaveSkipSettings();
            }
        }
        #endregion

        #region Logic_TextChanged
        private void Logic_TextChanged(object sender, EventArgs e)
        {
            // Each change of text saves the whole settings panel into the selected skip and
            // updates its grid row.
            SaveSkipSettings();
        }
        #endregion

        #region Comment_TextChanged
        private void Comment_TextChanged(object sender, EventArgs e)
        {
            // Like the logic editor, every change saves at once, so the panel has no separate
            // apply step.
            SaveSkipSettings();
        }
        #endregion

        #endregion

        #region Private Methods

        #region RefreshSkipList
        private void RefreshSkipList()
        {
            // Clearing the rows also drops the selection. Callers that need a selection set it
            // again afterwards.
            _skipLogicRulesDataGridView.Rows.Clear();

            if (Skips.Count > 0)
            {
                // All rows are added in one call and then filled by position, so grid row i always
                // shows Skips[i].
                _skipLogicRulesDataGridView.Rows.Add(Skips.Count);
                for (var i = 0; i < Skips.Count; i++)
                {
                    var skip = Skips[i];

                    // In a single-question view, the grid always shows the view's question as the
                    // source, whatever the skip holds.
                    _skipLogicRulesDataGridView[0, i].Value = _isQuestionView ? _questionViewName : skip.SkipFrom;
                    _skipLogicRulesDataGridView[1, i].Value = skip.SkipType.ToDescription();
                    // Always-skip rules show the text Always skip in place of their logic.
                    _skipLogicRulesDataGridView[2, i].Value = skip.AlwaysSkip ? "Always skip" : skip.Logic;
                    // Named targets show the question name. Fixed targets show the bare
                    // description, without the angle brackets used in the combo.
                    _skipLogicRulesDataGridView[3, i].Value = skip.SkipToType == SkipToType.NAMED_QUESTION ? skip.SkipTo : skip.SkipToType.ToDescription();
                    _skipLogicRulesDataGridView[4, i].Value = skip.Comment;
                }
            }
        }
        #endregion

        #region RefreshControlStates
        private void RefreshControlStates()
        {
            // Delete, cut and copy need at least one row. Add and paste are never disabled here.
            var hasSelectedItems = _skipLogicRulesDataGridView.SelectedRows.Count > 0;
            _deleteButton.Enabled = hasSelectedItems;
            _cutButton.Enabled = hasSelectedItems;
            _copyButton.Enabled = hasSelectedItems;

            var skipIndices = GetSelectedSkipIndices();
            // Up is disabled when the first row is selected, and Down when the last row is, so
            // moves never step outside the list.
            _moveSkipUpButton.Enabled = skipIndices.Count > 0 && skipIndices.Min() > 0;
            // With five skips and rows 3 and 4 selected, Up is enabled because 3 > 0, and Down is
            // disabled because 4 is the last index.
            _moveSkipDownButton.Enabled = skipIndices.Count > 0 && skipIndices.Max() < Skips.Count - 1;
        }
        #endregion

        #region RefreshSkipSettings
        /// <summary>
        /// In the designer there is no project or skip list, so refreshing is skipped.
        /// </summary>
        private void RefreshSkipSettings()
        {
            if (DesignMode)
            {
                return;
            }

            // A refresh started while another is running is ignored, which keeps the controls from
            // being reloaded midway.
            if (_isRefreshingSettings)
            {
                return;
            }

            // While this flag is set, the change handlers and SaveSkipSettings return early. That
            // way, loading a skip into the controls does not write half-loaded values back into
            // the skip being shown.
            _isRefreshingSettings = true;

            var skipIndices = GetSelectedSkipIndices();

            // Settings are shown and editable only when exactly one row is selected. With zero or
            // several rows the panel is disabled and cleared.
            if (skipIndices.Count == 1)
            {
                var skip = Skips[skipIndices[0]];

                _skipRuleSettingsGroupBox.Enabled = true;
                // The source combo is editable only in the full view.
                _skipFromComboBox.Enabled = !_isQuestionView;

                // IndexOf gives -1 for a source that is not a listed question, such as an empty
                // one, and the combo then shows blank.
                if (_skipFromComboBox.Items.Count > 0)
                {
                    _skipFromComboBox.SelectedIndex = _skipFromComboBox.Items.IndexOf(skip.SkipFrom);
                }

                // Combo index 0 is Pre-Skip and 1 is Post-Skip, matching the item order set in the
                // designer. SaveSkipSettings maps them back the same way.
                if (skip.SkipType == SkipType.POST_SKIP)
                {
                    _skipTypeComboBox.SelectedIndex = 1;
                }
                else
                {
                    _skipTypeComboBox.SelectedIndex = 0;
                }

                if (_skipToComboBox.Items.Count > 0)
                {
                    switch (skip.SkipToType)
                    {
                        case SkipToType.NAMED_QUESTION:
                            // A named target that is not in the combo also gives -1 and shows
                            // blank.
                            _skipToComboBox.SelectedIndex = _skipToComboBox.Items.IndexOf(skip.SkipTo);
                            break;
                        case SkipToType.NEXT_QUESTION:
                            _skipToComboBox.SelectedIndex = _skipToComboBox.Items.IndexOf(_nextQuestion);
                            break;
                        case SkipToType.END_OF_BLOCK:
                            _skipToComboBox.SelectedIndex = _skipToComboBox.Items.IndexOf(_endOfBlock);
                            break;
                        case SkipToType.NEXT_LOOP_ITERATION:
                            _skipToComboBox.SelectedIndex = _skipToComboBox.Items.IndexOf(_nextLoopIteration);
                            break;
                        case SkipToType.END_OF_LOOP:
                            _skipToComboBox.SelectedIndex = _skipToComboBox.Items.IndexOf(_endOfLoop);
                            break;
                        // A SkipToType with no combo entry cannot be shown and is raised as an
                        // error.
                        default:
                            throw new ArgumentOutOfRangeException(nameof(skip.SkipToType));
                    }
                }

                if (skip.AlwaysSkip)
                {
                    // Both radio buttons are set explicitly. Their CheckedChanged handlers still
                    // run and switch the logic editor on or off, but their saves return early
                    // while the flag is set.
                    _alwaysSkipRadioButton.Checked = true;
                    _skipIfTrueRadioButton.Checked = false;
                }
                else
                {
                    _alwaysSkipRadioButton.Checked = false;
                    _skipIfTrueRadioButton.Checked = true;
                }

                // The stored logic may span lines, but the inline editor's document is
                // single-line, so the logic is collapsed for display. SaveSkipSettings expands it
                // again.
                _logicSyntaxEditor.Text = skip.Logic.MultiToSingleLine();
                // The comment goes into the text box unchanged. Its TextChanged save is held back
                // by the flag.
                _commentTextBox.Text = skip.Comment;
            }
            else
            {
                // The group box is disabled before its controls are cleared, so nothing in it can
                // be edited while no single skip is selected.
                _skipRuleSettingsGroupBox.Enabled = false;
                // In a single-question view, the Skip From selection stays on that question even
                // when the panel is cleared.
                if (!_isQuestionView)
                {
                    _skipFromComboBox.SelectedIndex = -1;
                }
                // Setting -1 clears the type and target combos. The handlers this raises return
                // early because the flag is still set.
                _skipTypeComboBox.SelectedIndex = -1;
                _alwaysSkipRadioButton.Checked = false;
                _skipIfTrueRadioButton.Checked = false;
                _logicSyntaxEditor.Text = string.Empty;
                _skipToComboBox.SelectedIndex = -1;
                _commentTextBox.Text = string.Empty;
            }

            // Clearing the flag lets later user edits save again.
            _isRefreshingSettings = false;
        }
        #endregion

        #region CopySelectedSkips
        private bool CopySelectedSkips()
        {
            // The cursor in use before is saved here and restored after the clipboard write,
            // whatever the result.
            var prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // The project path is stored with the clipboard data. Copying returns false when the
            // clipboard could not be set, and Cut then deletes nothing.
            var clip = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);

            var skipIndices = GetSelectedSkipIndices();
            for (var i = 0; i < skipIndices.Count; i++)
            {
                // Skips are added in ascending row order, and Paste_Click later inserts them in
                // that same order.
                clip.Xml.Add(Skips[skipIndices[i]].GetElement());
            }

            // The result of the clipboard write is what Cut_Click uses to decide whether to
            // delete.
            var success = clip.SetClipboardData(null);
            Cursor.Current = prevCursor;
            return success;
        }
        #endregion

        #region DeleteSelectedSkips
        private void DeleteSelectedSkips()
        {
            var skipIndices = GetSelectedSkipIndices();

            // Removing from the highest index down keeps the remaining, lower indexes valid.
            // Removing ascending would shift every later row by one.
            foreach (var index in skipIndices.OrderByDescending(x => x))
            {
                Skips.RemoveAt(index);
            }

            // The grid rebuild drops the selection, so the settings panel then clears and the row
            // buttons are disabled.
            RefreshSkipList();
            RefreshSkipSettings();
            RefreshControlStates();
        }
        #endregion

        #region GetSelectedSkipIndices
        /// <summary>
        /// SelectedRows does not list rows by position, which is why the indexes are sorted here.
        /// </summary>
        private IList<int> GetSelectedSkipIndices()
        {
            // The indexes are returned sorted ascending. Callers use the last entry as the
            // insertion point and rely on the order when moving rows.
            return _skipLogicRulesDataGridView.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).OrderBy(x => x).ToArray();
        }
        #endregion

        #region InsertSkips
        private void InsertSkips(SkipList oSkipArray, bool bAtEndOfList)
        {
            var skipIndices = GetSelectedSkipIndices();
            // Imports always append to the end. Pastes go after the last selected row when there
            // is one, and each following skip goes one row further down to keep the pasted order.
            var index = Skips.Count;
            // Passing true ignores the selection and always appends.
            if (!bAtEndOfList && skipIndices.Count > 0)
            {
                // Two selected rows ending at index 5 give a first insert position of 6.
                index = skipIndices[skipIndices.Count - 1] + 1;
            }

            // Each skip goes in at a rising position. Starting at 6 with three skips, they land at
            // 6, 7 and 8 in their original order.
            for (var i = 0; i < oSkipArray.Count; i++)
            {
                var skip = oSkipArray[i];
                Skips.Insert(index, skip);
                index++;
            }
        }
        #endregion

        #region SaveSkipSettings
        private void SaveSkipSettings()
        {
            // Returns during a refresh, so loading a skip into the controls never writes back into
            // it.
            if (_isRefreshingSettings)
            {
                return;
            }

            var skipIndices = GetSelectedSkipIndices();

            // Edits apply only to a single selected skip. The grid row is updated in place instead
            // of rebuilding the whole grid, which would reset the selection.
            if (skipIndices.Count == 1)
            {
                var index = skipIndices[0];
                var skip = Skips[index];

                // The combo's Text is stored. With no item selected that Text is empty, so the
                // skip then has an empty source.
                skip.SkipFrom = _skipFromComboBox.Text;
                skip.SkipType = _skipTypeComboBox.SelectedIndex == 0 ? SkipType.PRE_SKIP : SkipType.POST_SKIP;
                skip.AlwaysSkip = _alwaysSkipRadioButton.Checked;
                // Logic is stored in multi-line form even when typed into the single-line editor.
                skip.Logic = _logicSyntaxEditor.Text.SingleToMultiLine();

                // Cases 0 to 3 depend on the order Initialize adds the four fixed targets. If that
                // order changes, this switch must change with it. Any higher index is a named
                // question, and its text is stored as SkipTo.
                switch (_skipToComboBox.SelectedIndex)
                {
                    case 0:
                        skip.SkipToType = SkipToType.NEXT_QUESTION;
                        break;
                    case 1:
                        skip.SkipToType = SkipToType.END_OF_BLOCK;
                        break;
                    case 2:
                        skip.SkipToType = SkipToType.NEXT_LOOP_ITERATION;
                        break;
                    case 3:
                        skip.SkipToType = SkipToType.END_OF_LOOP;
                        break;
                    // An index of -1 also lands here, storing NAMED_QUESTION with the combo's
                    // empty text.
                    default:
                        skip.SkipToType = SkipToType.NAMED_QUESTION;
                        skip.SkipTo = _skipToComboBox.Text;
                        break;
                }

                skip.Comment = _commentTextBox.Text;

                // These cell writes match RefreshSkipList column for column, so a change to the
                // grid columns must be made in both places.
                _skipLogicRulesDataGridView[0, index].Value = _isQuestionView ? _questionViewName : skip.SkipFrom;
                _skipLogicRulesDataGridView[1, index].Value = skip.SkipType.ToDescription();
                _skipLogicRulesDataGridView[2, index].Value = skip.AlwaysSkip ? "Always skip" : skip.Logic;
                _skipLogicRulesDataGridView[3, index].Value = skip.SkipToType == SkipToType.NAMED_QUESTION ? skip.SkipTo : skip.SkipToType.ToDescription();
                _skipLogicRulesDataGridView[4, index].Value = skip.Comment;
            }
        }
        #endregion

        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// class release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
#pragma warning disable

        /// <summary>
        /// Designer component container, disposed in Dispose when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _printButton;
        private System.Windows.Forms.Button _addButton;
        /// <summary>
        /// Delete, cut and copy follow the row selection through RefreshControlStates, while add
        /// and paste stay enabled.
        /// </summary>
        private System.Windows.Forms.Button _deleteButton;
        private System.Windows.Forms.Button _moveSkipUpButton;
        private System.Windows.Forms.Button _moveSkipDownButton;
        private System.Windows.Forms.Button _pasteButton;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _cutButton;
        private System.Windows.Forms.GroupBox _skipRuleListGroupBox;
        private System.Windows.Forms.Button _editLogicButton;
        /// <summary>
        /// Disabled together with the logic editor whenever Always skip is checked.
        /// </summary>
        private System.Windows.Forms.Button _verifyLogicButton;
        /// <summary>
        /// All three combos are drop-down lists, so their Text is always one of their items or
        /// empty. SaveSkipSettings relies on that when it stores Text.
        /// </summary>
        private System.Windows.Forms.ComboBox _skipFromComboBox;
        /// <summary>
        /// Its two designer items are mapped to skip types by index, so reordering them would swap
        /// the stored types.
        /// </summary>
        private System.Windows.Forms.ComboBox _skipTypeComboBox;
        private System.Windows.Forms.ComboBox _skipToComboBox;
        /// <summary>
        /// The two radio buttons share a container, so checking one unchecks the other.
        /// RefreshSkipSettings can still leave both unchecked.
        /// </summary>
        private System.Windows.Forms.RadioButton _skipIfTrueRadioButton;
        private System.Windows.Forms.RadioButton _alwaysSkipRadioButton;
        private System.Windows.Forms.Label _skipTypeLabel;
        /// <summary>
        /// Disabled together with the Skip From combo in a single-question view.
        /// </summary>
        private System.Windows.Forms.Label _skipFromLabel;
        private System.Windows.Forms.Label _skipToLabel;
        private System.Windows.Forms.Label _commentLabel;
        /// <summary>
        /// Enabled only while exactly one grid row is selected.
        /// </summary>
        private System.Windows.Forms.GroupBox _skipRuleSettingsGroupBox;
        /// <summary>
        /// A single-line text box, which is why Import_Click rejects comments that contain line
        /// breaks.
        /// </summary>
        private System.Windows.Forms.TextBox _commentTextBox;
        private System.Windows.Forms.Button _importButton;
        private System.Windows.Forms.Button _exportButton;
        /// <summary>
        /// Its document is set to single-line in InitializeComponent, hence the line conversions in
        /// RefreshSkipSettings, SaveSkipSettings and EditLogicButton_Click.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _logicSyntaxEditor;
        /// <summary>
        /// A read-only grid with full-row selection and five columns that cannot be sorted, so its
        /// row order always matches Skips.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Core.DataGridView _skipLogicRulesDataGridView;
        /// <summary>
        /// Column positions 0 to 4 are the indexes written by RefreshSkipList and SaveSkipSettings:
        /// source, type, logic, target and comment.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn skipFromColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn skipTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn logicColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn skipToColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn commentColumn;
        private System.Windows.Forms.TableLayoutPanel _skipsTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel _actionsFlowLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _skipTableLayoutPanel;
        /// <summary>
        /// The rule list fills the top row of this layout, and the settings group below it sizes
        /// itself to its content.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var document1 = new ActiproSoftware.SyntaxEditor.Document();
            this._addButton = new System.Windows.Forms.Button();
            this._deleteButton = new System.Windows.Forms.Button();
            this._skipRuleListGroupBox = new System.Windows.Forms.GroupBox();
            this._skipsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._skipLogicRulesDataGridView = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            skipFromColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            skipTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            logicColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            skipToColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            commentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._exportButton = new System.Windows.Forms.Button();
            this._importButton = new System.Windows.Forms.Button();
            this._actionsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._cutButton = new System.Windows.Forms.Button();
            this._copyButton = new System.Windows.Forms.Button();
            this._pasteButton = new System.Windows.Forms.Button();
            this._printButton = new System.Windows.Forms.Button();
            this._moveSkipUpButton = new System.Windows.Forms.Button();
            this._moveSkipDownButton = new System.Windows.Forms.Button();
            this._skipRuleSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._skipTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._logicSyntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this._commentTextBox = new System.Windows.Forms.TextBox();
            this._skipIfTrueRadioButton = new System.Windows.Forms.RadioButton();
            this._alwaysSkipRadioButton = new System.Windows.Forms.RadioButton();
            this._skipFromLabel = new System.Windows.Forms.Label();
            this._commentLabel = new System.Windows.Forms.Label();
            this._skipToComboBox = new System.Windows.Forms.ComboBox();
            this._editLogicButton = new System.Windows.Forms.Button();
            this._skipToLabel = new System.Windows.Forms.Label();
            this._skipFromComboBox = new System.Windows.Forms.ComboBox();
            this._verifyLogicButton = new System.Windows.Forms.Button();
            this._skipTypeLabel = new System.Windows.Forms.Label();
            this._skipTypeComboBox = new System.Windows.Forms.ComboBox();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._skipRuleListGroupBox.SuspendLayout();
            this._skipsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._skipLogicRulesDataGridView)).BeginInit();
            this._actionsFlowLayoutPanel.SuspendLayout();
            this._skipRuleSettingsGroupBox.SuspendLayout();
            this._skipTableLayoutPanel.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _addButton
            // 
            this._addButton.Location = new System.Drawing.Point(3, 247);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(81, 25);
            this._addButton.TabIndex = 1;
            this._addButton.Text = "Add";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += new System.EventHandler(this.Add_Click);
            // 
            // _deleteButton
            // 
            this._deleteButton.Location = new System.Drawing.Point(90, 247);
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Size = new System.Drawing.Size(81, 25);
            this._deleteButton.TabIndex = 2;
            this._deleteButton.Text = "Delete";
            this._deleteButton.UseVisualStyleBackColor = true;
            this._deleteButton.Click += new System.EventHandler(this.Delete_Click);
            // 
            // _skipRuleListGroupBox
            // 
            this._skipRuleListGroupBox.Controls.Add(this._skipsTableLayoutPanel);
            this._skipRuleListGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipRuleListGroupBox.Location = new System.Drawing.Point(3, 3);
            this._skipRuleListGroupBox.Name = "_skipRuleListGroupBox";
            this._skipRuleListGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._skipRuleListGroupBox.Size = new System.Drawing.Size(694, 294);
            this._skipRuleListGroupBox.TabIndex = 0;
            this._skipRuleListGroupBox.TabStop = false;
            this._skipRuleListGroupBox.Text = "Question Skips";
            // 
            // _skipsTableLayoutPanel
            // 
            this._skipsTableLayoutPanel.ColumnCount = 6;
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipsTableLayoutPanel.Controls.Add(this._skipLogicRulesDataGridView, 0, 0);
            this._skipsTableLayoutPanel.Controls.Add(this._addButton, 0, 1);
            this._skipsTableLayoutPanel.Controls.Add(this._exportButton, 4, 1);
            this._skipsTableLayoutPanel.Controls.Add(this._importButton, 3, 1);
            this._skipsTableLayoutPanel.Controls.Add(this._deleteButton, 1, 1);
            this._skipsTableLayoutPanel.Controls.Add(this._actionsFlowLayoutPanel, 5, 0);
            this._skipsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipsTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            this._skipsTableLayoutPanel.Name = "_skipsTableLayoutPanel";
            this._skipsTableLayoutPanel.RowCount = 2;
            this._skipsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._skipsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipsTableLayoutPanel.Size = new System.Drawing.Size(686, 275);
            this._skipsTableLayoutPanel.TabIndex = 2;
            // 
            // _skipLogicRulesDataGridView
            // 
            this._skipLogicRulesDataGridView.AllowSpacesToParseColumns = false;
            this._skipLogicRulesDataGridView.AllowUserToAddRows = false;
            this._skipLogicRulesDataGridView.AllowUserToDeleteRows = false;
            this._skipLogicRulesDataGridView.AllowUserToResizeRows = false;
            this._skipLogicRulesDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this._skipLogicRulesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._skipLogicRulesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.skipFromColumn,
            this.skipTypeColumn,
            this.logicColumn,
            this.skipToColumn,
            this.commentColumn});
            this._skipsTableLayoutPanel.SetColumnSpan(this._skipLogicRulesDataGridView, 5);
            this._skipLogicRulesDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipLogicRulesDataGridView.GridColor = System.Drawing.SystemColors.Control;
            this._skipLogicRulesDataGridView.HandleKeyDownEvents = false;
            this._skipLogicRulesDataGridView.Location = new System.Drawing.Point(3, 3);
            this._skipLogicRulesDataGridView.Name = "_skipLogicRulesDataGridView";
            this._skipLogicRulesDataGridView.ReadOnly = true;
            this._skipLogicRulesDataGridView.RowHeadersVisible = false;
            this._skipLogicRulesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._skipLogicRulesDataGridView.ShowEditingIcon = false;
            this._skipLogicRulesDataGridView.ShowRowNumbers = false;
            this._skipLogicRulesDataGridView.Size = new System.Drawing.Size(635, 238);
            this._skipLogicRulesDataGridView.TabIndex = 11;
            this._skipLogicRulesDataGridView.SelectionChanged += new System.EventHandler(this.SkipLogicRules_SelectionChanged);
            this._skipLogicRulesDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SkipLogicRules_KeyDown);
            // 
            // skipFromColumn
            // 
            this.skipFromColumn.HeaderText = "Skip From";
            this.skipFromColumn.Name = "skipFromColumn";
            this.skipFromColumn.ReadOnly = true;
            this.skipFromColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // skipTypeColumn
            // 
            this.skipTypeColumn.HeaderText = "Skip Type";
            this.skipTypeColumn.Name = "skipTypeColumn";
            this.skipTypeColumn.ReadOnly = true;
            this.skipTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // logicColumn
            // 
            this.logicColumn.HeaderText = "Logic";
            this.logicColumn.Name = "logicColumn";
            this.logicColumn.ReadOnly = true;
            this.logicColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // skipToColumn
            // 
            this.skipToColumn.HeaderText = "Skip To";
            this.skipToColumn.Name = "skipToColumn";
            this.skipToColumn.ReadOnly = true;
            this.skipToColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.skipToColumn.Width = 200;
            // 
            // commentColumn
            // 
            this.commentColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.commentColumn.HeaderText = "Comment";
            this.commentColumn.Name = "commentColumn";
            this.commentColumn.ReadOnly = true;
            this.commentColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _exportButton
            // 
            this._exportButton.Location = new System.Drawing.Point(557, 247);
            this._exportButton.Name = "_exportButton";
            this._exportButton.Size = new System.Drawing.Size(81, 25);
            this._exportButton.TabIndex = 10;
            this._exportButton.Text = "Export...";
            this._exportButton.UseVisualStyleBackColor = true;
            this._exportButton.Click += new System.EventHandler(this.Export_Click);
            // 
            // _importButton
            // 
            this._importButton.Location = new System.Drawing.Point(470, 247);
            this._importButton.Name = "_importButton";
            this._importButton.Size = new System.Drawing.Size(81, 25);
            this._importButton.TabIndex = 9;
            this._importButton.Text = "Import...";
            this._importButton.UseVisualStyleBackColor = true;
            this._importButton.Click += new System.EventHandler(this.Import_Click);
            // 
            // _actionsFlowLayoutPanel
            // 
            this._actionsFlowLayoutPanel.AutoSize = true;
            this._actionsFlowLayoutPanel.Controls.Add(this._cutButton);
            this._actionsFlowLayoutPanel.Controls.Add(this._copyButton);
            this._actionsFlowLayoutPanel.Controls.Add(this._pasteButton);
            this._actionsFlowLayoutPanel.Controls.Add(this._printButton);
            this._actionsFlowLayoutPanel.Controls.Add(this._moveSkipUpButton);
            this._actionsFlowLayoutPanel.Controls.Add(this._moveSkipDownButton);
            this._actionsFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._actionsFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._actionsFlowLayoutPanel.Location = new System.Drawing.Point(644, 3);
            this._actionsFlowLayoutPanel.Name = "_actionsFlowLayoutPanel";
            this._actionsFlowLayoutPanel.Size = new System.Drawing.Size(39, 238);
            this._actionsFlowLayoutPanel.TabIndex = 12;
            // 
            // _cutButton
            // 
            this._cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this._cutButton.Location = new System.Drawing.Point(3, 3);
            this._cutButton.Name = "_cutButton";
            this._cutButton.Size = new System.Drawing.Size(33, 33);
            this._cutButton.TabIndex = 3;
            this._cutButton.UseVisualStyleBackColor = true;
            this._cutButton.Click += new System.EventHandler(this.Cut_Click);
            // 
            // _copyButton
            // 
            this._copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this._copyButton.Location = new System.Drawing.Point(3, 42);
            this._copyButton.Name = "_copyButton";
            this._copyButton.Size = new System.Drawing.Size(33, 33);
            this._copyButton.TabIndex = 4;
            this._copyButton.UseVisualStyleBackColor = true;
            this._copyButton.Click += new System.EventHandler(this.Copy_Click);
            // 
            // _pasteButton
            // 
            this._pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this._pasteButton.Location = new System.Drawing.Point(3, 81);
            this._pasteButton.Name = "_pasteButton";
            this._pasteButton.Size = new System.Drawing.Size(33, 33);
            this._pasteButton.TabIndex = 5;
            this._pasteButton.UseVisualStyleBackColor = true;
            this._pasteButton.Click += new System.EventHandler(this.Paste_Click);
            // 
            // _printButton
            // 
            this._printButton.Image = global::LighthouseStudio.Core.Properties.Resources.printer_24;
            this._printButton.Location = new System.Drawing.Point(3, 127);
            this._printButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._printButton.Name = "_printButton";
            this._printButton.Size = new System.Drawing.Size(33, 33);
            this._printButton.TabIndex = 6;
            this._printButton.UseVisualStyleBackColor = true;
            this._printButton.Click += new System.EventHandler(this.QuickPrint_Click);
            // 
            // _moveSkipUpButton
            // 
            this._moveSkipUpButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
            this._moveSkipUpButton.Location = new System.Drawing.Point(3, 173);
            this._moveSkipUpButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._moveSkipUpButton.Name = "_moveSkipUpButton";
            this._moveSkipUpButton.Size = new System.Drawing.Size(33, 33);
            this._moveSkipUpButton.TabIndex = 7;
            this._moveSkipUpButton.UseVisualStyleBackColor = true;
            this._moveSkipUpButton.Click += new System.EventHandler(this.MoveSkipUp_Click);
            // 
            // _moveSkipDownButton
            // 
            this._moveSkipDownButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
            this._moveSkipDownButton.Location = new System.Drawing.Point(42, 3);
            this._moveSkipDownButton.Name = "_moveSkipDownButton";
            this._moveSkipDownButton.Size = new System.Drawing.Size(33, 33);
            this._moveSkipDownButton.TabIndex = 8;
            this._moveSkipDownButton.UseVisualStyleBackColor = true;
            this._moveSkipDownButton.Click += new System.EventHandler(this.MoveSkipDown_Click);
            // 
            // _skipRuleSettingsGroupBox
            // 
            this._skipRuleSettingsGroupBox.AutoSize = true;
            this._skipRuleSettingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._skipRuleSettingsGroupBox.Controls.Add(this._skipTableLayoutPanel);
            this._skipRuleSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipRuleSettingsGroupBox.Location = new System.Drawing.Point(3, 303);
            this._skipRuleSettingsGroupBox.Name = "_skipRuleSettingsGroupBox";
            this._skipRuleSettingsGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._skipRuleSettingsGroupBox.Size = new System.Drawing.Size(694, 194);
            this._skipRuleSettingsGroupBox.TabIndex = 1;
            this._skipRuleSettingsGroupBox.TabStop = false;
            this._skipRuleSettingsGroupBox.Text = "Skip Settings";
            // 
            // _skipTableLayoutPanel
            // 
            this._skipTableLayoutPanel.AutoSize = true;
            this._skipTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._skipTableLayoutPanel.ColumnCount = 7;
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._skipTableLayoutPanel.Controls.Add(this._commentTextBox, 1, 5);
            this._skipTableLayoutPanel.Controls.Add(this._skipFromLabel, 0, 0);
            this._skipTableLayoutPanel.Controls.Add(this._commentLabel, 0, 5);
            this._skipTableLayoutPanel.Controls.Add(this._skipToComboBox, 1, 4);
            this._skipTableLayoutPanel.Controls.Add(this._editLogicButton, 6, 3);
            this._skipTableLayoutPanel.Controls.Add(this._skipToLabel, 0, 4);
            this._skipTableLayoutPanel.Controls.Add(this._skipFromComboBox, 1, 0);
            this._skipTableLayoutPanel.Controls.Add(this._verifyLogicButton, 5, 3);
            this._skipTableLayoutPanel.Controls.Add(this._skipTypeLabel, 3, 0);
            this._skipTableLayoutPanel.Controls.Add(this._skipTypeComboBox, 4, 0);
            this._skipTableLayoutPanel.Controls.Add(this._alwaysSkipRadioButton, 1, 1);
            this._skipTableLayoutPanel.Controls.Add(this._skipIfTrueRadioButton, 1, 2);
            this._skipTableLayoutPanel.Controls.Add(this._logicSyntaxEditor, 1, 3);
            this._skipTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            this._skipTableLayoutPanel.Name = "_skipTableLayoutPanel";
            this._skipTableLayoutPanel.RowCount = 6;
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._skipTableLayoutPanel.Size = new System.Drawing.Size(686, 175);
            this._skipTableLayoutPanel.TabIndex = 2;
            // 
            // _logicSyntaxEditor
            // 
            this._logicSyntaxEditor.AcceptsTab = false;
            this._logicSyntaxEditor.BracketHighlightingInclusive = true;
            this._logicSyntaxEditor.BracketHighlightingVisible = true;
            this._skipTableLayoutPanel.SetColumnSpan(this._logicSyntaxEditor, 4);
            this._logicSyntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            document1.Multiline = false;
            this._logicSyntaxEditor.Document = document1;
            this._logicSyntaxEditor.HideSelection = true;
            this._logicSyntaxEditor.IndentationGuidesVisible = false;
            this._logicSyntaxEditor.IndicatorMarginVisible = false;
            this._logicSyntaxEditor.Location = new System.Drawing.Point(89, 83);
            this._logicSyntaxEditor.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this._logicSyntaxEditor.Name = "_logicSyntaxEditor";
            this._logicSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.SmartHorizontalVertical;
            this._logicSyntaxEditor.SelectionMarginWidth = 5;
            this._logicSyntaxEditor.Size = new System.Drawing.Size(538, 22);
            this._logicSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this._logicSyntaxEditor.TabIndex = 6;
            this._logicSyntaxEditor.WhitespaceLineEndsVisible = true;
            this._logicSyntaxEditor.TextChanged += new System.EventHandler(this.Logic_TextChanged);
            // 
            // _commentTextBox
            // 
            this._skipTableLayoutPanel.SetColumnSpan(this._commentTextBox, 6);
            this._commentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._commentTextBox.Location = new System.Drawing.Point(69, 152);
            this._commentTextBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._commentTextBox.Name = "_commentTextBox";
            this._commentTextBox.Size = new System.Drawing.Size(614, 20);
            this._commentTextBox.TabIndex = 12;
            this._commentTextBox.TextChanged += new System.EventHandler(this.Comment_TextChanged);
            // 
            // _skipIfTrueRadioButton
            // 
            this._skipIfTrueRadioButton.AutoSize = true;
            this._skipTableLayoutPanel.SetColumnSpan(this._skipIfTrueRadioButton, 2);
            this._skipIfTrueRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipIfTrueRadioButton.Location = new System.Drawing.Point(69, 60);
            this._skipIfTrueRadioButton.Name = "_skipIfTrueRadioButton";
            this._skipIfTrueRadioButton.Size = new System.Drawing.Size(230, 17);
            this._skipIfTrueRadioButton.TabIndex = 5;
            this._skipIfTrueRadioButton.TabStop = true;
            this._skipIfTrueRadioButton.Text = "Skip if the following logic evaluates to true:";
            this._skipIfTrueRadioButton.UseVisualStyleBackColor = true;
            this._skipIfTrueRadioButton.CheckedChanged += new System.EventHandler(this.SkipIfTrue_CheckedChanged);
            // 
            // _alwaysSkipRadioButton
            // 
            this._alwaysSkipRadioButton.AutoSize = true;
            this._skipTableLayoutPanel.SetColumnSpan(this._alwaysSkipRadioButton, 2);
            this._alwaysSkipRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._alwaysSkipRadioButton.Location = new System.Drawing.Point(69, 37);
            this._alwaysSkipRadioButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._alwaysSkipRadioButton.Name = "_alwaysSkipRadioButton";
            this._alwaysSkipRadioButton.Size = new System.Drawing.Size(230, 17);
            this._alwaysSkipRadioButton.TabIndex = 4;
            this._alwaysSkipRadioButton.TabStop = true;
            this._alwaysSkipRadioButton.Text = "Always skip";
            this._alwaysSkipRadioButton.UseVisualStyleBackColor = true;
            this._alwaysSkipRadioButton.CheckedChanged += new System.EventHandler(this.AlwaysSkip_CheckedChanged);
            // 
            // _skipFromLabel
            // 
            this._skipFromLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipFromLabel.Location = new System.Drawing.Point(3, 0);
            this._skipFromLabel.Name = "_skipFromLabel";
            this._skipFromLabel.Size = new System.Drawing.Size(60, 27);
            this._skipFromLabel.TabIndex = 0;
            this._skipFromLabel.Text = "Skip From";
            this._skipFromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _commentLabel
            // 
            this._commentLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._commentLabel.Location = new System.Drawing.Point(3, 152);
            this._commentLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._commentLabel.Name = "_commentLabel";
            this._commentLabel.Size = new System.Drawing.Size(60, 23);
            this._commentLabel.TabIndex = 11;
            this._commentLabel.Text = "Comment";
            this._commentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _skipToComboBox
            // 
            this._skipToComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipToComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._skipToComboBox.Location = new System.Drawing.Point(69, 118);
            this._skipToComboBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._skipToComboBox.Name = "_skipToComboBox";
            this._skipToComboBox.Size = new System.Drawing.Size(180, 21);
            this._skipToComboBox.TabIndex = 10;
            this._skipToComboBox.SelectedIndexChanged += new System.EventHandler(this.SkipTo_SelectedIndexChanged);
            // 
            // _editLogicButton
            // 
            this._editLogicButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this._editLogicButton.Location = new System.Drawing.Point(661, 83);
            this._editLogicButton.Name = "_editLogicButton";
            this._editLogicButton.Size = new System.Drawing.Size(22, 22);
            this._editLogicButton.TabIndex = 8;
            this._editLogicButton.UseVisualStyleBackColor = true;
            this._editLogicButton.Click += new System.EventHandler(this.EditLogicButton_Click);
            // 
            // _skipToLabel
            // 
            this._skipToLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipToLabel.Location = new System.Drawing.Point(3, 118);
            this._skipToLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._skipToLabel.Name = "_skipToLabel";
            this._skipToLabel.Size = new System.Drawing.Size(60, 24);
            this._skipToLabel.TabIndex = 9;
            this._skipToLabel.Text = "Skip To";
            this._skipToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _skipFromComboBox
            // 
            this._skipFromComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipFromComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._skipFromComboBox.Location = new System.Drawing.Point(69, 3);
            this._skipFromComboBox.Name = "_skipFromComboBox";
            this._skipFromComboBox.Size = new System.Drawing.Size(180, 21);
            this._skipFromComboBox.TabIndex = 1;
            this._skipFromComboBox.SelectedIndexChanged += new System.EventHandler(this.SkipFrom_SelectedIndexChanged);
            // 
            // _verifyLogicButton
            // 
            this._verifyLogicButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_16;
            this._verifyLogicButton.Location = new System.Drawing.Point(633, 83);
            this._verifyLogicButton.Name = "_verifyLogicButton";
            this._verifyLogicButton.Size = new System.Drawing.Size(22, 22);
            this._verifyLogicButton.TabIndex = 7;
            this._verifyLogicButton.UseVisualStyleBackColor = true;
            this._verifyLogicButton.Click += new System.EventHandler(this.VerifyLogicButton_Click);
            // 
            // _skipTypeLabel
            // 
            this._skipTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipTypeLabel.Location = new System.Drawing.Point(305, 0);
            this._skipTypeLabel.Name = "_skipTypeLabel";
            this._skipTypeLabel.Size = new System.Drawing.Size(65, 27);
            this._skipTypeLabel.TabIndex = 2;
            this._skipTypeLabel.Text = "Skip Type";
            this._skipTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _skipTypeComboBox
            // 
            this._skipTypeComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._skipTypeComboBox.Items.AddRange(new object[] {
            "Pre-Skip (executed before the question is shown)",
            "Post-Skip (executed after the question is answered)"});
            this._skipTypeComboBox.Location = new System.Drawing.Point(376, 3);
            this._skipTypeComboBox.Name = "_skipTypeComboBox";
            this._skipTypeComboBox.Size = new System.Drawing.Size(251, 21);
            this._skipTypeComboBox.TabIndex = 3;
            this._skipTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.SkipType_SelectedIndexChanged);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._skipRuleSettingsGroupBox, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._skipRuleListGroupBox, 0, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(700, 500);
            this._mainTableLayoutPanel.TabIndex = 2;
            // 
            // SkipEditorView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "SkipEditorView";
            this.Size = new System.Drawing.Size(700, 500);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SkipEditorView_HelpRequested);
            this._skipRuleListGroupBox.ResumeLayout(false);
            this._skipsTableLayoutPanel.ResumeLayout(false);
            this._skipsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._skipLogicRulesDataGridView)).EndInit();
            this._actionsFlowLayoutPanel.ResumeLayout(false);
            this._skipRuleSettingsGroupBox.ResumeLayout(false);
            this._skipRuleSettingsGroupBox.PerformLayout();
            this._skipTableLayoutPanel.ResumeLayout(false);
            this._skipTableLayoutPanel.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #pragma warning restore
        #endregion
    }
}
