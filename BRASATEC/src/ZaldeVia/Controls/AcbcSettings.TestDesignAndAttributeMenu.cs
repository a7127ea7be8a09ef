/*
 * Runs an ACBC test design from the settings control, and manages the design help label and the
 * attribute grid's context menu. The test-design handler validates and saves, then swaps the
 * global event manager and study for fresh copies and adds a cloned exercise to the cloned study.
 * When prohibitions exist, it also adds a prohibition-free copy whose field logic is generated
 * Perl. It then verifies the clone, prepares the output file, runs simulated respondents under a
 * progress dialog and exports the results grid to xlsx. A finally block restores the originals.
 * Right-clicks on the attribute grid build "Set column To" submenus, which write a combo value
 * into each editable target cell through the grid's editing control.
 */
using Alphaleonis.Win32.Filesystem;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using FarPoint.Excel;
using FarPoint.Win.Spread;
using Prism.Ioc;
using BRASATEC.Data.Conjoint;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using LighthouseStudio.Core.WPF.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using static BRASATEC.ZaldeVia.Forms.ACBCAltSpecMissingLevelTextForm;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcSettings : UserControl, IQuickPrint
    {
        private void cmdTestDesign_Click(object sender, EventArgs e)
        {
            // Validation, Save and the price check all run before the try block, so returning here
            // leaves the global event manager and study untouched.
            if (!Verify() || !VerifyLevelLists()) return;
            Save();
            if (!VerifyPriceForTestDesign())
                return;

            // The originals are captured so the finally block can restore them on every exit from
            // the try, whether by return or by exception.
            var origEventManager = GlobalVariablesSingleton.EventManager;
            var origStudy = GlobalVariablesSingleton.Study;

            try
            {
                var studyPath = GlobalVariablesSingleton.Study.GetProjectFolder();
                // The name joins the exercise name, "_testdesign" and a timestamp accurate to the
                // second, so two runs within the same second produce the same name and reach the
                // overwrite prompt below.
                var outputFilename = Path.Combine(studyPath, Exercise.Name + "_testdesign" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx");

                GlobalVariablesSingleton.EventManager = new EventManager();

                // From here on, every GlobalVariablesSingleton.Study reference is the clone;
                // origStudy is kept for PrepareTestStudy and for restoring in the finally block.
                GlobalVariablesSingleton.Study = origStudy.GetAcbcTestDesignStudyClone();

                // The test exercise is a clone with conditional relationships and merged rows
                // cleared, so the design test runs on the attribute list without them.
                var oExercise = Exercise.Clone();
                oExercise.AttributeListManager.CondRelManager.Clear();
                oExercise.AttributeListManager.MergedRowManager.Clear();
                oExercise.DesignParams.NumCalibs = 0; // never use cal concepts for test design

                string nameError = "";
                // The clone keeps the exercise's own name and is registered in the cloned study's
                // name manager before being added to its ACBC manager.
                GlobalVariablesSingleton.Study.NameManager.AddNameNoVerify(oExercise.Name, ENameType.Enum.EXERCISE, ref nameError);
                GlobalVariablesSingleton.Study.AcbcManager.Add(oExercise);

                oExercise.UpdateQuestionList(2);

                AcbcExercise oNoProhibEx = null;
                IQuestionManager qm = GlobalVariablesSingleton.Study.QuestionManager;

                Dictionary<string, List<string>> oFieldLogic = new Dictionary<string, List<string>>();
                // The export after the progress dialog runs only if this flag becomes true during
                // the progress action.
                showTestDesignReport = false;

                // generate no-prohibition exercise if needed to do custom logic:
                if (oExercise.AttributeListManager.Prohibitions.Count > 0)
                {
                    string mangledName = "";
                    // The second clone drops all prohibitions and takes a mangled name from the
                    // name manager, so it can sit in the same study next to the test exercise.
                    oNoProhibEx = oExercise.Clone();
                    oNoProhibEx.AttributeListManager.Prohibitions.Clear();
                    GlobalVariablesSingleton.Study.NameManager.AddMangle(oNoProhibEx.Name, ENameType.Enum.EXERCISE, ref nameError, ref mangledName);
                    oNoProhibEx.Name = mangledName;
                    GlobalVariablesSingleton.Study.AcbcManager.Add(oNoProhibEx);

                    // firstLastQuestion marks where the new exercise's questions start, because
                    // UpdateQuestionList(qm.Count) appends them after the existing ones.
                    int firstLastQuestion = qm.Count;
                    oNoProhibEx.UpdateQuestionList(qm.Count);

                    int questionPos = 3;
                    // Each pass discards the question at firstLastQuestion and moves the next one
                    // to questionPos, stepping three places. The insertion shifts the appended
                    // block right by one, so firstLastQuestion is incremented to follow it. With
                    // 10 existing questions, moves land at 3, 6, 9 and 12, then questionPos 15
                    // passes firstLastQuestion 14 and the loop ends.
                    while ((questionPos < qm.Count) && (questionPos < firstLastQuestion))
                    {
                        qm.RemoveAt(firstLastQuestion, false);
                        IQuestion screenerIntro = qm[firstLastQuestion];
                        qm.RemoveAt(firstLastQuestion, false);
                        qm.Insert(questionPos, screenerIntro);

                        questionPos += 3;
                        firstLastQuestion += 1;
                    }


                    // A page break left at the last target position is removed.
                    if (qm[questionPos].QuestionType == QuestionType.PageBreak)
                    {
                        qm.RemoveAt(questionPos, false);
                    }

                    ProhibitionManager oProhibitions = oExercise.AttributeListManager.Prohibitions;
                    // Each attribute that appears in any prohibition gets exactly one script, even
                    // if it appears in several prohibitions.
                    int[] usedAttIdxs = oProhibitions.SelectMany(p => p.GetUsedAttributes()).Distinct().ToArray();
                    var attScripts = new Dictionary<int, string>();
                    var oRespRecHelper = new AcbcRespRecHelper() { ExerciseName = oExercise.Name };

                    foreach (int iAtt in usedAttIdxs)
                    {
                        int iLevelCount =
                            ((AcbcAttribute)oExercise.AttributeListManager.Attributes[iAtt]).LevelPrices
                                .Count;

                        // The script starts with every level allowed, numbered from 1. For an
                        // attribute with 4 levels it declares (1..4) and a hash holding keys 1 to
                        // 4.
                        attScripts[iAtt] = "my @OriginalValues = (1.." + iLevelCount + ");\n";
                        attScripts[iAtt] += "my %UseValues = map {$_ => 1} @OriginalValues;\n";
                    }

                    foreach (Prohibition oProhibition in oProhibitions)
                    {
                        // For each member i of a prohibition, the condition joins all the other
                        // members with "&&", and member i's level is deleted from its own
                        // attribute's allowed set. For a pair (attribute 0 level 1, attribute 2
                        // level 0), attribute 0 gets "if (VALUE('key of 2') == 1) delete 2", and
                        // attribute 2 gets "if (VALUE('key of 0') == 2) delete 1".
                        for (int i = 0; i < oProhibition.Count; i++)
                        {
                            string szDelim = "";
                            string szCond = "";
                            for (int j = 0; j < oProhibition.Count; j++)
                            {
                                if (i != j)
                                {
                                    int iAtt, iLevel;
                                    oProhibition.GetAttLev(j, out iAtt, out iLevel);
                                    szCond += szDelim;
                                    szDelim = " && ";
                                    // Levels are written 1-based here (iLevel + 1) to match the
                                    // 1-based values in @OriginalValues.
                                    szCond += string.Format("VALUE('{0}') == {1}",
                                        oRespRecHelper.GetByoKey(iAtt), iLevel + 1);
                                }
                            }

                            int iCurAtt, iCurLevel;
                            oProhibition.GetAttLev(i, out iCurAtt, out iCurLevel);
                            attScripts[iCurAtt] += "if (" + szCond + ")\n{\n\tdelete $UseValues{'" + (iCurLevel + 1) +
                                                 "'};\n}\n";
                        }
                    }

                    // Each script ends by choosing a value. If every level was deleted, it falls
                    // back to all original levels. A single remaining level is returned directly.
                    // Otherwise it picks randomly, where $#Values + 1 is the element count.
                    foreach (int attIdx in usedAttIdxs)
                    {
                        string script = attScripts[attIdx] + "my @Values = ();\n";
                        script += "if (keys %UseValues == 0)\n{\n\t@Values = @OriginalValues;\n}\n";
                        script += "else\n{\n\t@Values = keys %UseValues;\n}\n";
                        script += "if (@Values == 1)\n{\n\treturn $Values[0];\n}\n";
                        script +=
                            "return $Values[$BRASATEC::ZALDEVIA::Perltools::SystemRandom->Next(int($#Values + 1))];\n";
                        // The logic is keyed by the attribute's BYO key, the same key the
                        // conditions read through VALUE().
                        oFieldLogic[oRespRecHelper.GetByoKey(attIdx)] = new List<string> { script };
                    }
                }

                // PrepareTestStudy runs on every exercise now in the cloned study, including the
                // prohibition-free copy when one was added.
                foreach (AcbcExercise testExercise in GlobalVariablesSingleton.Study.AcbcManager)
                {
                    testExercise.AttributeListManager.PrepareTestStudy(origStudy, GlobalVariablesSingleton.Study);
                }

                var verifyResults = GlobalVariablesSingleton.Study.StudyVerify();
                var constructedListErrors = new ErrorQueryResultList();
                // Only results that mention the test exercise as a whole word are kept. Others are
                // discarded, except errors, which are collected as constructed-list errors
                // for a separate prompt. The index is decremented after RemoveAt so no item is
                // skipped.
                for (int i = 0; i < verifyResults.Count; ++i)
                {
                    // The \b anchors make "Cars" match "Cars" but not "Cars2".
                    if (!Regex.IsMatch(verifyResults[i].Message, @"\b" + oExercise.Name + @"\b"))
                    {
                        if (verifyResults[i].Type == ErrorQueryResultType.Error)
                        {
                            constructedListErrors.Add(verifyResults[i]);
                        }
                        verifyResults.RemoveAt(i);
                        --i;
                    }
                }
                // The error list allows continuing only when it holds warnings alone.
                if (verifyResults.GetErrorCount() > 0 || verifyResults.GetWarningCount() > 0)
                {
                    var errorListWindow = new ErrorListWindow();
                    // The window is told it can continue only when no errors remain.
                    errorListWindow.Initialize(verifyResults, verifyResults.GetErrorCount() == 0, true);
                    // The run stops if the window is not confirmed, and it also stops on errors
                    // even if the window returns true.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow, true) != true || verifyResults.GetErrorCount() > 0)
                    {
                        return;
                    }
                }
                // Errors discarded by the filter above, since they do not name the exercise, are
                // shown together in a yes/no warning, and No aborts.
                if (constructedListErrors.GetErrorCount() > 0)
                {
                    StringBuilder constructedAnnouncement = new StringBuilder("Constructed lists are ignored when running Test Design.\nThe following are errors in the questionnaire that could cause Test Design to not work.\n\n");
                    constructedAnnouncement.AppendFormat("{0}\n\n", string.Join("\n", constructedListErrors.Select(err => err.Message)));
                    constructedAnnouncement.Append("Are you sure you want to continue?");
                    if (MessageBox.Show(constructedAnnouncement.ToString(), "Lighthouse Studio",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                        == DialogResult.No)
                    {
                        return;
                    }
                }
                if (Directory.Exists(studyPath))
                {
                    // Throwing here lands in the catch below, which shows the message; the finally
                    // block still restores the globals.
                    if (new DirectoryInfo(studyPath).Attributes.HasFlag(System.IO.FileAttributes.ReadOnly))
                    {
                        throw new Exception(studyPath +
                                            " is marked read-only, therefore no files can be written.");
                    }

                    // An existing file is deleted only after the user confirms, and a read-only
                    // file raises an exception instead.
                    if (File.Exists(outputFilename))
                    {
                        if (DialogResult.Yes !=
                            MessageBox.Show("The existing file\n\n" + outputFilename +
                                            "\n\nwill be overwritten.  Are you sure you want to continue?",
                                "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                        {
                            return;
                        }

                        FileInfo fileInfo = new FileInfo(outputFilename);
                        if (fileInfo.Exists)
                        {
                            if (fileInfo.IsReadOnly)
                            {
                                throw new Exception(outputFilename +
                                                    " is marked read-only and cannot be overwritten.");
                            }
                            else
                            {
                                fileInfo.Delete();
                            }
                        }
                    }
                }
                else
                {
                    // A missing study folder is created together with its parents before anything
                    // is written.
                    if (!global::Shared.FileHelpers.FileMethods.CreateFolderAndParentFolders(studyPath))
                    {
                        throw new Exception("The folder (" + studyPath +
                                            ") does not exist and could not be created.  Please contact Fabrikam Analytics for assistance.");
                    }
                }

                // This dialog owns the grid that the progress action fills and that is later saved
                // as the workbook.
                dlgAnalysisResults oCalcResults = new dlgAnalysisResults(true)
                {
                    Text = Exercise.Name + " Test Design",
                    OutputFolder = studyPath,
                    HelpContextId = "HID_WEB_DesignTab_2"
                };
                var spreadWrapper = new FarpointSpreadWrapper() { Spread = oCalcResults.fpGrid };

                var acbcTestDesign = new AcbcTestDesign(GlobalVariablesSingleton.Study);
                var testDesignPath = GlobalVariablesSingleton.Study.GetLocalTestFolder(UploadType.LocalAcbcTestDesign);

                // The form's Action does the work while the dialog is shown. Cancellation is
                // polled through the form, which is why CancellationToken.None is passed.
                using (TextProgressForm progressForm = new TextProgressForm() { CancelEnable = true, ProgressBarStyle = ProgressBarStyle.Continuous })
                {
                    progressForm.Action = delegate ()
                    {
                        // RunDesignTest receives the respondent count, the Perl field logic and
                        // the local test folder of the cloned study.
                        acbcTestDesign.RunDesignTest(
                            Exercise.TestDesignSettings.Respondents,
                            oFieldLogic,
                            testDesignPath, progressForm, CancellationToken.None
                        );
                        if (progressForm.CheckForCancel())
                        {
                            return;
                        }
                        // Invoke runs the result computation on the thread that owns the grid, and
                        // it receives both exercise clones; oNoProhibEx is null when there are no
                        // prohibitions.
                        oCalcResults.fpGrid.Invoke((Action)(() => ComputeAndRecordTestResults(progressForm, spreadWrapper,
                            acbcTestDesign, testDesignPath, oExercise, oNoProhibEx)));
                        // Errors gathered by the design test are raised as an exception only after
                        // the results have been computed.
                        if (acbcTestDesign.Errors.Length > 0)
                        {
                            throw new Exception(acbcTestDesign.Errors);
                        }
                    };

                    // A cancelled dialog skips the export; otherwise the export also needs
                    // showTestDesignReport to be true.
                    if (progressForm.ShowDialog(this) != DialogResult.Cancel)
                    {
                        if (showTestDesignReport)
                        {
                            for (int i = 0; i < oCalcResults.fpGrid.Sheets.Count; i++)
                            {   // Hit a bug in XLSX exporting: when a locked cell is formatted, FormatRule values weren't preserved, so just unprotect all here.
                                oCalcResults.fpGrid.Sheets[i].Protect = false;
                            }
                            // The workbook is written in OOXML format with both custom and visible
                            // values, as viewed, before the results dialog is shown.
                            oCalcResults.fpGrid.SaveExcel(outputFilename, ExcelSaveFlags.UseOOXMLFormat | ExcelSaveFlags.SaveBothCustomAndVisibleValues | ExcelSaveFlags.SaveAsViewed);
                            oCalcResults.ShowDialog(this);
                            oCalcResults.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from anywhere in the try, including the folder and file checks, end
                // up here as a warning box.
                MessageBox.Show(ex.Message, "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Each original is restored only if it was non-null; otherwise the replacement
                // stays in the global.
                if (origEventManager != null)
                {
                    GlobalVariablesSingleton.EventManager = origEventManager;
                }

                if (origStudy != null)
                {
                    GlobalVariablesSingleton.Study = origStudy;
                }
            }
        }

        private void designSettings_Leave(object sender, EventArgs e)
        {
            // Leaving a design setting resets the label to the default prompt.
            lblDesignHelp.Text =
                "Help for Design Settings will be displayed here as the settings are selected.";
        }

        private void designSettings_Enter(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control != null && control.Tag != null)
            {
                // Tag is cast straight to string, so a control wired to this handler must carry
                // its help text as a string, or no Tag at all to get the default.
                lblDesignHelp.Text = (string)control.Tag;
            }
            else
            {
                lblDesignHelp.Text =
                    "Help for Design Settings will be displayed here as the settings are selected.";
            }
        }

        private void txtNumUnacceptables_Enter(object sender, EventArgs e)
        {
            if (txtNumScreeners.TextAsLong == 0)
            {
                lblDesignHelp.Text = "No unacceptables will be included because the number of screener tasks is 0.";
                return;
            }
            // The help text is formatted with the screener count and that count minus 3, floored
            // at 0; for example, 5 screeners gives "5" and 2.
            lblDesignHelp.Text = string.Format(UnacceptablesHelpText, txtNumScreeners.Text, Math.Max(txtNumScreeners.TextAsLong - 3, 0));
        }

        private void txtNumMustHaves_Enter(object sender, EventArgs e)
        {
            if (txtNumScreeners.TextAsLong == 0)
            {
                lblDesignHelp.Text = "No must haves will be included because the number of screener tasks is 0.";
                return;
            }
            // Same pattern with an offset of 4; for example, 5 screeners gives "5" and 1.
            lblDesignHelp.Text = string.Format(MustHavesHelpText, txtNumScreeners.Text, Math.Max(txtNumScreeners.TextAsLong - 4, 0));
        }

        private void mnuAttributes_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Submenus are built only when the menu is empty, so a menu already filled by
            // dgvAttributes_MouseClick is left as it is.
            if (mnuAttributes.Items.Count == 0)
            {
                // Column 0 is seeded so it never gets a submenu, and HashSet.Add lets each other
                // selected column produce only one submenu, however many of its cells are
                // selected.
                var selectedColumns = new HashSet<int> { 0 };

                foreach (DataGridViewCell dataGridCell in dgvAttributes.SelectedCells)
                {
                    var columnIndex = dataGridCell.ColumnIndex;
                    if (selectedColumns.Add(columnIndex))
                    {
                        mnuAttributes.Items.Add(BuildAttributeSubMenu(columnIndex,
                            () => dgvAttributes.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex)));
                    }
                }
            }
        }

        private void dgvAttributes_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is rebuilt on each right-click; hits other than a cell or a column
                // header leave it empty and unshown.
                mnuAttributes.Items.Clear();
                var hit = dgvAttributes.HitTest(e.X, e.Y);
                switch (hit.Type)
                {
                    case DataGridViewHitTestType.Cell:
                        var selectedColumns = new HashSet<int> { 0 };

                        foreach (DataGridViewCell dataGridCell in dgvAttributes.SelectedCells)
                        {
                            var columnIndex = dataGridCell.ColumnIndex;
                            if (selectedColumns.Add(columnIndex))
                            {
                                mnuAttributes.Items.Add(BuildAttributeSubMenu(columnIndex,
                                    () => dgvAttributes.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex)));
                            }
                        }

                        mnuAttributes.Show(dgvAttributes, e.Location, ToolStripDropDownDirection.BelowRight);
                        break;

                    case DataGridViewHitTestType.ColumnHeader:
                        // A header click targets every row of that column, except column 0, which
                        // gets no menu.
                        if (hit.ColumnIndex != 0)
                        {
                            mnuAttributes.Items.Add(BuildAttributeSubMenu(hit.ColumnIndex,
                                () => dgvAttributes.Rows.Cast<DataGridViewRow>().Select(r => r.Index)));

                            mnuAttributes.Show(dgvAttributes, e.Location, ToolStripDropDownDirection.BelowRight);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Values are set through the combo editing control, one cell at a time, so each change
        /// goes through the grid's normal edit cycle.
        /// </summary>
        private void mnuAttributesSubMenu_Click(int column, int value, IEnumerable<int> rows)
        {
            var currentCell = dgvAttributes.CurrentCell;
            // The first editable cell is edited with the option at PROMPT; after one cell
            // succeeds, the remaining cells are edited with it at IGNORE.
            m_enumLevelListOption = ContextMenuLevelListOption.PROMPT;

            try
            {
                foreach (int row in rows)
                {
                    var cell = dgvAttributes[column, row];
                    if (!cell.ReadOnly)
                    {
                        dgvAttributes.CurrentCell = dgvAttributes[column,row];
                        dgvAttributes.BeginEdit(false);
                        var comboBox = (DataGridViewComboBoxEditingControl)dgvAttributes.EditingControl;
                        comboBox.SelectedIndex = value;
                        dgvAttributes.EndEdit();
                        // If the cell does not hold the chosen value after EndEdit, the remaining
                        // rows are skipped; the finally block still runs.
                        if ((int) cell.Value != value)
                        {
                            return;
                        }

                        m_enumLevelListOption = ContextMenuLevelListOption.IGNORE;
                    }
                }
            }
            finally
            {
                // The menu is cleared so the next opening rebuilds it, and the user's current cell
                // is put back.
                m_enumLevelListOption = ContextMenuLevelListOption.PROMPT;
                mnuAttributes.Items.Clear();
                dgvAttributes.CurrentCell = currentCell;
            }
        }

        private void LoadAltSpecTab()
        {
            // An empty or null selected attribute list hides the rules host and the missing-level
            // button, and shows the note instead.
            bool isSelected = !string.IsNullOrEmpty((string) cboAttributeList.ComboBox.SelectedItem);
            elementHost1.Visible = isSelected;
            cmdMissingLevelText.Visible = isSelected;

            lblAlternativeSpecificNote.Visible = !isSelected;

            if (!isSelected)
            {
                return;
            }

            var attributeTable = Exercise.ToAttributeModel(true);

            // Indices are positions in the attribute list; every attribute whose type is not
            // Normal is passed as fixed.
            var fixedAttributeIndices = from o in Exercise.AttributeListManager.Attributes.Select((a, i) => new { Type = a.AttributeType, Index = i })
                                        where o.Type != AcbcAttributeType.Normal
                                        select o.Index;

            altSpecRulesGrid.DataContext = Exercise.AlternativeSpecificManager.Rules.ToViewModel(
                attributeTable,
                null,
                fixedAttributeIndices
                );

        }

        private void cmdMissingLevelText_Click(object sender, EventArgs e)
        {
            // The form edits clones, so its changes reach the exercise and list manager only when
            // it returns OK.
            using (var form = new ACBCAltSpecMissingLevelTextForm()
            {
                AttributeListManager = Exercise.AttributeListManager.Clone(),
                ListManager = (ListManager)ListManager.Clone()
            })
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Exercise.AttributeListManager = form.AttributeListManager;
                    ListManager = form.ListManager;
                }
            }
        }

        /// <summary>
        /// Builds a menu item whose entries set the given column to each of its values for the rows returned by <paramref name="func"/>.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="func">A function that gets a collection of rows.</param>
        /// <returns></returns>
        private ToolStripMenuItem BuildAttributeSubMenu(int column, Func<IEnumerable<int>> func)
        {
            var subMenu = new ToolStripMenuItem("Set " + dgvAttributes.Columns[column].HeaderText + " To");
            var comboTemplate = (DataGridViewIndexableComboBoxCell)dgvAttributes.Columns[column].CellTemplate;
            for (int i = 0; i < comboTemplate.Items.Count; ++i)
            {
                // Template items are read as string/int pairs: the key is the label and the value
                // is the index written to the cells. A blank label is shown as "<Blank>".
                var pair = (KeyValuePair<string, int>)comboTemplate.Items[i];
                var displayText = pair.Key;
                if (string.IsNullOrWhiteSpace(displayText)) displayText = "<Blank>";
                var menuItem = new ToolStripMenuItem(displayText);
                subMenu.DropDownItems.Add(menuItem);
                // pair is declared inside the loop, so each item captures its own value; func runs
                // only when the item is clicked.
                menuItem.Click += (o, args) => mnuAttributesSubMenu_Click(column, pair.Value, func());
            }
            return subMenu;
        }
    }
}
