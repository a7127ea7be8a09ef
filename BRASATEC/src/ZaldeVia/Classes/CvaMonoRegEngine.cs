/*
 * Runs a CVA monotone-regression estimation on a COM engine and writes the results to a
 * three-sheet spread, a .utl file and an .att file. The constructor creates the engine and
 * completes a two-step unlock handshake. Estimate stores the build file for Start, shows a modal
 * progress form given this object, and stops if that form reports cancel or error. It then reads
 * respondents one by one: each is painted on the utilities and importances sheets, written to the
 * .utl file and added to a rescaler. The summary sheet is filled last, from the rescaler's
 * averages and the engine's report. Exercise, AnalysisModel and FarPointSpreadWrapper must be set
 * before Estimate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Interop.Analysis.Cva.UtilCalc;
using Interop.Design.Cva;
using Interop.Legacy.BRASATECUnlockModule;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Analysis.Utilities.UtilityConversion.Core;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Conjoint.LegacyAttributeFile.Abstractions;
using BRASATEC.Files.Writers.Conjoint.LegacyAtt;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;



namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaMonoRegEngine : IComProgressUser, IDisposable
    {

        /// <summary>
        /// Indices of the three sheets PrepPaint sets up; SheetCount is the number of sheets the
        /// spread is resized to.
        /// </summary>
        private const int SummarySheet = 0;
        private const int UtilSheet = 1;
        private const int ImportancesSheet = 2;
        private const int SheetCount = 3;

        /// <summary>
        /// One header row on the utilities and importances sheets: labels go in row 1, and the Nth
        /// respondent read lands in row 1 + N because PaintResults advances the row before writing.
        /// </summary>
        private const int NumHeaderRowsUtilAndImportancesSheet = 1;
        /// <summary>
        /// The respondent label and Tau columns come before the level columns, so the first level
        /// value lands in column 3.
        /// </summary>
        private const int NumHeaderColsUtilSheet = 2;
        private const int NumHeaderColsImportancesSheet = 1;
        private const int NumHeaderColsFrozenUtilSheet = 2;
        private const int NumHeaderColsFrozenImportancesSheet = 1;

        private const int NumColsSummarySheet = 3;
        private const int NumDecimalPlaces = 5;
        /// <summary>
        /// Summary rows besides one per level and one per attribute: the empty top row, title,
        /// respondent count, two section headers and the blank spacer rows EndPaint leaves between
        /// them.
        /// </summary>
        private const int NumFixedRowsSummarySheet = 8;
        readonly IDialogService _dialogService;
        /// <summary>
        /// Row counter shared by the utilities and importances sheets, so each respondent gets the
        /// same row on both; Estimate resets it to the header row before the respondent loop.
        /// </summary>
        private int _rowUtilAndImportancesSheet;
        private AttributeManager _attributeManager;
        private CoCvaUtilCalc.CoCVAMonoReg _monoRegEngine;
        private LegacyUtilityFileWriter _utlFile;
        private UtilityRescaler _utilityRescaler;
        private CvaExercise _exercise;
        private CvaExerciseAnalysisModel _analysisModel;
        private IAttributeModel _attributeModel;

        /// <summary>
        /// Starts the CVA Mono Regression estimation process.
        /// </summary>
        /// <param name="oProgress"></param>
        public void Start(CoCvaDesign.IProgressWindow oProgress)
        {
            // The cast succeeds for ComProgressWindowAdapter, which implements both interfaces; a
            // window implementing only the Design interface throws InvalidCastException here.
            _monoRegEngine.Estimate(_buildFile, (CoCvaUtilCalc.IProgressWindow)oProgress);
        }

        /// <summary>
        /// Path of the .att file.
        /// </summary>
        public string AttFile { private get; set; }

        /// <summary>
        /// Exercise of type IExercise
        /// </summary>
        public IExercise Exercise { set { _exercise = (CvaExercise)value; } }

        /// <summary>
        /// Analysis model of the CVA exercise.
        /// </summary>
        public IConjointAnalysisModel AnalysisModel { set { _analysisModel = (CvaExerciseAnalysisModel)value; } }

        /// <summary>
        /// Farpoint Sheetview
        /// </summary>
        public FarpointSpreadWrapper FarPointSpreadWrapper { private get; set; }

        /// <summary>
        /// Path of .utl file.
        /// </summary>
        public string UtlFile { private get; set; }

        /// <summary>
        /// Executes the call to CVA_Design.dll MonoReg Function
        /// </summary>
        /// <param name="strBuildFile">Path of the .bld file to build utilities from.</param>
        /// <param name="hWnd">Handle id of parent C# window.</param>
        /// <param name="utilities"></param>
        /// <returns>Returns bool value of whether utilities were successfully built.</returns>
        public bool Estimate(string strBuildFile, int hWnd, out CoCvaUtilCalc.ICVAUtilities utilities)
        {
            // Set first so every false return leaves the out parameter null.
            utilities = null;
            double[] adUtilities = null;
            double dTau = 0;
            int lRespNum = 0;
            // Start reads _buildFile, so the path must be stored before the progress form is
            // shown.
            _buildFile = strBuildFile;
            ComProgressForm progressForm = new ComProgressForm();
            progressForm.Initialize(_dialogService, this);
            // Because the show is modal, the check below runs only after the form has closed.
            _dialogService.Show(progressForm, isModal: true);
            // On either outcome nothing is painted or saved and no output file is opened.
            if (progressForm.CancelClicked || progressForm.Error)
            {
                return false; //cancelled or errored.
            }
            _attributeManager = _exercise.AttManager;
            // Results are read through the same COM object cast to ICVAUtilities, and Reset is
            // called before the respondent count and the GetNextRespondent loop use it.
            utilities = (CoCvaUtilCalc.ICVAUtilities)_monoRegEngine;
            utilities.Reset();
            int lNumRespondents = utilities.GetNumRespondents();

            string taskInfo = this.GetTaskInfo(lNumRespondents);

            // Any <TASKINFO> marker in the form's final report is replaced by the task, constraint
            // and respondent text from GetTaskInfo before EndPaint splits the report into lines.
            string strReport = progressForm.FinalReport.Replace("<TASKINFO>", taskInfo).Trim();

            // Paint results - prepare sheets
            PrepPaint(lNumRespondents);

            // Save results - prepare files
            PrepSave();

            // Compute summary results
            PrepSummary();

            // With the counter at 1, the first PaintResults call writes the first respondent on
            // row 2, below the labels.
            _rowUtilAndImportancesSheet = NumHeaderRowsUtilAndImportancesSheet;

            // GetNextRespondent fills the respondent number, tau and utility array through its ref
            // parameters and returns false once no respondent is left; each respondent goes to the
            // sheets, the .utl file and the rescaler in that order.
            while (utilities.GetNextRespondent(ref lRespNum, ref dTau, ref adUtilities))
            {
                PaintResults(lRespNum, dTau, adUtilities);
                SaveRespondent(lRespNum, dTau, ref adUtilities);
                AddToSummary(ref adUtilities);
            }

            // The averages need every respondent in the rescaler, so EndPaint and EndSave run only
            // after the loop.
            EndPaint(lNumRespondents, strReport);
            EndSave();

            return true;
        }

        /// <summary>
        /// Add respondent utilities to the utility rescaler
        /// </summary>
        /// <param name="adUtilities"></param>
        private void AddToSummary(ref double[] adUtilities)
        {
            // Every respondent is added with weight 1.0, so the averages EndPaint reads weight all
            // respondents equally.
            _utilityRescaler.AddRecord(adUtilities, 1.0);
        }

        /// <summary>
        /// End painting and calculate average respondent as well as print report/summary
        /// </summary>
        /// <param name="lNumRespondents"></param>
        /// <param name="strReport"></param>
        private void EndPaint(int lNumRespondents, string strReport)
        {
            double[] averageUtilities, stDevOfAverageUtilities;

            // The utility loop below reads these arrays with one running index over every level of
            // every attribute, in attribute order.
            _utilityRescaler.GetAverageUtilities(UtilityScalingMethod.ZeroCenteredDifferences, out averageUtilities, out stDevOfAverageUtilities);

            double[] averageImportances, stDevOfAverageImportances;

            // Importances are read below by attribute position.
            _utilityRescaler.GetAverageImportances(out averageImportances, out stDevOfAverageImportances);

            FarPointSpreadWrapper.ActiveSheetIndex = SummarySheet;
            // Label sheet
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Summary";
            // Example: 3 attributes with 4 levels each give 8 + 12 + 3 = 23 rows; the report lines
            // are added later.
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumFixedRowsSummarySheet + _attributeManager.GetTotalLevelCount() + _attributeManager.Count;
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumColsSummarySheet;

            // Column 0 is narrowed to 2 as on the other sheets, leaving columns 1 to 3 for labels,
            // averages and deviations.
            FarPointSpreadWrapper.SetColWidth(0, 2);
            FarPointSpreadWrapper.SetColWidth(1, 320);
            FarPointSpreadWrapper.SetColWidth(2, 170);
            FarPointSpreadWrapper.SetColWidth(3, 170);
            FarPointSpreadWrapper.ClearHeaders();

            //UPDATE ROW #   -  Summary Title
            int row = 0;
            // Row 0 stays empty and the title goes in row 1.
            row++;
            int col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "CVA Monotone Regression Run Results Summary");
            FarPointSpreadWrapper.AddCellSpan(row, 1, 1, FarPointSpreadWrapper.ActiveSheet.ColumnCount);//center the header over all the columns

            //UPDATE ROW # -  Population info
            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Number of Respondents");
            col = 2;
            FarPointSpreadWrapper.SetLong(row, col, lNumRespondents);

            //UPDATE ROW # -  Average Utilities
            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Utilities (Zero-Centered Diffs)");
            col = 2;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Utilities");
            col = 3;
            FarPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");
            int index = 0;
            foreach (LhsConjointAttribute attribute in _attributeManager)
            {
                for (int i = 0; i < attribute.Count; i++)
                {
                    row++;
                    col = 1;
                    FarPointSpreadWrapper.SetText(row, col, attribute[i].FriendlyLabelOrDisplayTextIfNone);
                    col = 2;
                    FarPointSpreadWrapper.SetDouble(row, col, averageUtilities[index], NumDecimalPlaces);
                    col = 3;
                    FarPointSpreadWrapper.SetDouble(row, col, stDevOfAverageUtilities[index], NumDecimalPlaces);
                    index++;
                }
            }

            //UPDATE ROW # - Average Importances
            row++;
            row++;
            col = 1;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Importances");
            col = 2;
            FarPointSpreadWrapper.SetHeader(row, col, "Average Importances");
            col = 3;
            FarPointSpreadWrapper.SetHeader(row, col, "Standard Deviation");
            // Unlike the utility loop, this one indexes the importance arrays by attribute
            // position.
            for (int attIndex = 0; attIndex < _attributeManager.Count; attIndex++)
            {
                LhsConjointAttribute att = _attributeManager[attIndex];
                row++;
                col = 1;
                FarPointSpreadWrapper.SetText(row, col, att.FriendlyLabelOrDisplayTextIfNone);
                col = 2;
                // Importances are multiplied by 100, so 0.25 shows as 25.00000.
                FarPointSpreadWrapper.SetDouble(row, col, averageImportances[attIndex] * 100.0, NumDecimalPlaces);
                col = 3;
                FarPointSpreadWrapper.SetDouble(row, col, stDevOfAverageImportances[attIndex] * 100.0, NumDecimalPlaces);
            }

            //Update ROW # - Winsorization & TAU Info
            string[] report = strReport.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            FarPointSpreadWrapper.ActiveSheet.RowCount = FarPointSpreadWrapper.ActiveSheet.RowCount + report.Length;
            //must add to row count first
            row += 2;
            for (int i = 2; i < report.Length; i++)
            {
                row++;
                col = 1;
                FarPointSpreadWrapper.SetText(row, col, report[i]);
            }
        }

        /// <summary>
        /// Closes the .utl writer filled by SaveRespondent, then writes the .att file at AttFile
        /// from the exercise's attribute info and conditional price tuples.
        /// </summary>
        private void EndSave()
        {
            // Close utility object
            _utlFile.Close();

            // The task list, nonconforming tasks and prohibitions are handed to the writer as
            // null.
            LegacyAttributeFileTaskListItem[] taskList = null;
            IDictionary<string, int[]> prohibitions = null;
            IDictionary<string, ConjointTask> nonconformingTasks = null;

            LegacyAttributeFileWriter.Create(AttFile, _exercise.AttributeInfo, true, taskList, nonconformingTasks, prohibitions, _exercise.AttManager.CondRelManager.ToLegacyAttributeFileConditionalPriceTupleTable(_exercise));
        }
        /// <summary>
        /// Get task information for report.
        /// </summary>
        /// <param name="lNumRespondents"></param>
        /// <returns>Returns Report of task information.</returns>
        private string GetTaskInfo(int lNumRespondents)
        {
            List<int> values;
            string taskType;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Tasks Included: ");
            // Any task type other than PairwiseComparison is described as Single Concept.
            if (_exercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison)
            {
                taskType = "Pairwise";
            }
            else
            {
                taskType = "Single Concept";
            }
            // With no excluded tasks the text reads All Pairwise or All Single Concept; otherwise
            // each included task is named by the exercise name and its 1-based number.
            if (_analysisModel.TasksNotIncluded.Count == 0)
            {
                stringBuilder.Append("All " + taskType);
            }
            else
            {
                List<int> tasksIncluded = _analysisModel.GetTasksIncluded(_exercise.DesignParams.TaskCount);
                for (int i = 0; i < tasksIncluded.Count; i++)
                {
                    // Example: exercise cva1 with tasks 0 and 2 included gives "cva1_1 cva1_3 ".
                    stringBuilder.Append(_exercise.Name + "_" + (tasksIncluded[i] + 1) + " ");
                }
            }
            // With constraints taken from the study, each attribute whose a priori ranking is not
            // Unranked is listed by 1-based position; rankings on attributes 0 and 3 give
            // "Attribute 1, Attribute 4".
            if (_analysisModel.ConstraintsFromStudy)
            {
                values = new List<int>();
                AttributeManager attMgr = _exercise.AttManager;
                for (int i = 0; i < attMgr.Count; i++)
                {
                    if (attMgr[i].APrioriRanking != AttributeRankOrder.Unranked)
                    {
                        values.Add(i);
                    }
                }
                if (values.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Additional Utility Constraints:" + Environment.NewLine);
                    stringBuilder.Append("  All Attribute Levels:" + Environment.NewLine);
                    stringBuilder.Append("    ");
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (i > 0)
                        {
                            stringBuilder.Append(", ");
                        }
                        stringBuilder.Append("Attribute " + (values[i] + 1));
                    }
                }
            }
            else
            {
                // Otherwise the analysis model's tuples are read: a two-value tuple constrains a
                // whole attribute named by its first value, and a three-value tuple states a
                // preference between two levels of one attribute.
                IntegerTupleList constraints = _analysisModel.Constraints;
                if (constraints.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Additional Utility Constraints:");
                }
                values = new List<int>();
                IntegerTuple tuple;
                for (int i = 0; i < constraints.Count; i++)
                {
                    tuple = constraints[i];
                    if (tuple.Count == 2)
                    {
                        values.Add(tuple[0]);
                    }
                }
                if (values.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + "  All Attribute Levels:");
                    stringBuilder.Append(Environment.NewLine + "    ");
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (i > 0)
                        {
                            stringBuilder.Append(", ");
                        }
                        stringBuilder.Append("Attribute " + (values[i] + 1));
                    }
                }
                // The partial section appears when some tuples are not two-value ones and prints
                // the three-value tuples; (1, 0, 2) prints "Attribute 2 Level 1 is preferred to
                // Level 3".
                if (constraints.Count - values.Count > 0)
                {
                    stringBuilder.Append(Environment.NewLine + "  Partial Attribute Levels:");
                    for (int i = 0; i < constraints.Count; i++)
                    {
                        tuple = constraints[i];
                        if (tuple.Count == 3)
                        {
                            stringBuilder.AppendFormat("{0}    Attribute {1} Level {2} is preferred to Level {3}", Environment.NewLine, (tuple[0] + 1), (tuple[1] + 1), (tuple[2] + 1));
                        }
                    }
                }
            }
            // The closing sentence is singular only for exactly one respondent, with a separate
            // wording for zero.
            switch (lNumRespondents)
            {
                case 0:
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "No utilities were computed because there are 0 respondents.");
                    break;
                case 1:
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Successfully computed utilities for 1 respondent.");
                    break;
                default:
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Successfully computed utilities for " + lNumRespondents + " respondents.");
                    break;
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Paint individual respondent's utilities.
        /// </summary>
        /// <param name="lRespNum"></param>
        /// <param name="dTau"></param>
        /// <param name="adUtilities"></param>
        private void PaintResults(int lRespNum, double dTau, double[] adUtilities)
        {
            // The shared row counter is advanced first, so this respondent's row matches on both
            // sheets.
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            int col = 1;

            _rowUtilAndImportancesSheet++;
            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, col, lRespNum.ToString());

            // tau - decimal
            col++;
            // Tau is shown with 3 decimals, utilities and importances with 5.
            FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, dTau, 3);

            // Resetting to the header column count puts the first utility in column 3, after the
            // label and Tau columns.
            col = NumHeaderColsUtilSheet;
            foreach (double util in adUtilities)
            {
                col++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, util, 5);
            }

            // Importances for this respondent are derived from its utilities through the attribute
            // model PrepSummary built.
            double[] utilities = UtilityRescaler.GetImportances(_attributeModel, adUtilities);

            col = 1;
            // The importances sheet has one header column, so the first importance lands in column
            // 2; this sheet is left active when the method returns.
            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            FarPointSpreadWrapper.SetText(_rowUtilAndImportancesSheet, col, lRespNum.ToString());
            col = 1;
            foreach (double utility in utilities)
            {
                col++;
                FarPointSpreadWrapper.SetDouble(_rowUtilAndImportancesSheet, col, utility * 100.0, 5);
            }
        }

        /// <summary>
        /// Prep FarPointSpreadWrapper for paint actions.
        /// </summary>
        /// <param name="lNumRespondents"></param>
        private void PrepPaint(int lNumRespondents)
        {
            // The summary sheet is only unprotected here; EndPaint sizes and fills it after the
            // loop.
            int width = 135;
            int lNumLevels = _attributeManager.GetTotalLevelCount();
            // Prepare sheets
            FarPointSpreadWrapper.Sheets.Count = SheetCount;
            // The sheet count is set first so the three sheet indices used below exist.
            FarPointSpreadWrapper.ActiveSheetIndex = SummarySheet;

            // summary sheet
            FarPointSpreadWrapper.ActiveSheet.Protect = false;

            // setup individual utility sheet
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
            FarPointSpreadWrapper.ActiveSheet.Protect = false;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Utilities";
            // One row per respondent plus the label row, and one column per level plus the label
            // and Tau columns; 200 respondents and 12 levels give 201 rows and 14 columns.
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + lNumLevels;

            //make the row headers areas small
            FarPointSpreadWrapper.SetColWidth(0, 2);

            // get rid of any row/column headers
            FarPointSpreadWrapper.ClearHeaders();

            // Freeze rows and columns
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenUtilSheet;
            // The label and Tau columns and the label row stay visible while scrolling.
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;

            // Set titles
            int row = 0, col = 0, width2;
            // The respondent column is titled with the numbering method's description, or with the
            // variable name when the method is Other.
            string numberingVariableLabel = _analysisModel.RespondentNumberingMethod != RespondentNumberingMethod.Other ? _analysisModel.RespondentNumberingMethod.ToDescription() : _analysisModel.RespondentNumberingVariable;
            row++;
            col++;
            FarPointSpreadWrapper.SetColWidth(col, width);
            FarPointSpreadWrapper.SetText(row, col, numberingVariableLabel);
            col++;
            FarPointSpreadWrapper.SetText(row, col, "Tau");

            // Level columns are 90 wide and titled with each level's label in attribute-then-level
            // order.
            width2 = 90;
            foreach (LhsConjointAttribute attribute in _attributeManager)
            {
                for (int i = 0; i < attribute.Count; i++)
                {
                    col++;
                    FarPointSpreadWrapper.SetColWidth(col, width2);
                    FarPointSpreadWrapper.SetText(row, col, attribute[i].FriendlyLabelOrDisplayTextIfNone);
                }
            }

            // setup individual importance sheet
            FarPointSpreadWrapper.ActiveSheetIndex = ImportancesSheet;
            FarPointSpreadWrapper.ActiveSheet.SheetName = "Individual Importances";
            FarPointSpreadWrapper.ActiveSheet.RowCount = NumHeaderRowsUtilAndImportancesSheet + lNumRespondents;
            // One column per attribute after the respondent label column.
            FarPointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsImportancesSheet + _attributeManager.Count;

            // make the row headers areas small
            FarPointSpreadWrapper.SetColWidth(0, 2);

            // get rid of any row/column headers
            FarPointSpreadWrapper.ClearHeaders();

            // Freeze rows and columns
            FarPointSpreadWrapper.ActiveSheet.FrozenRowCount = NumHeaderRowsUtilAndImportancesSheet;
            FarPointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenImportancesSheet;

            row = 0;
            col = 0;
            width = 135;

            // Set titles
            row++;
            col++;
            FarPointSpreadWrapper.SetColWidth(col, width);
            FarPointSpreadWrapper.SetText(row, col, numberingVariableLabel);

            width = 90;
            for (int i = 0; i < _attributeManager.Count; i++)
            {
                LhsConjointAttribute att = _attributeManager[i];
                col++;
                FarPointSpreadWrapper.SetColWidth(col, width);
                FarPointSpreadWrapper.SetText(row, col, att.FriendlyLabelOrDisplayTextIfNone);
            }

            // The utilities sheet is left active for the painting that follows.
            FarPointSpreadWrapper.ActiveSheetIndex = UtilSheet;
        }

        /// <summary>
        /// Prepare the .utl file writer.
        /// </summary>
        private void PrepSave()
        {
            _utlFile = new LegacyUtilityFileWriter(UtlFile);
        }

        /// <summary>
        /// Build the attribute model and utility rescaler used for summary statistics.
        /// </summary>
        private void PrepSummary()
        {
            // Declared outside the loop; the switch copies each attribute's a priori ranking into
            // it.
            AttributeRankOrder apriorOrder = AttributeRankOrder.Unranked;
            _attributeModel = new AttributeModel();
            for (int i = 0; i < _attributeManager.Count; i++)
            {
                LhsConjointAttribute attribute = _attributeManager[i];
                switch (attribute.APrioriRanking)
                {
                    case AttributeRankOrder.Unranked:
                        apriorOrder = AttributeRankOrder.Unranked;
                        break;
                    case AttributeRankOrder.Ascending:
                        apriorOrder = AttributeRankOrder.Ascending;
                        break;
                    case AttributeRankOrder.Descending:
                        apriorOrder = AttributeRankOrder.Descending;
                        break;
                }

                // Each attribute is added as categorical with its label and ranking, and its
                // levels take 0-based codes, so a four-level attribute gets codes 0 to 3.
                _attributeModel.Add(new Data.Conjoint.Attributes.Abstractions.Attribute(attribute.FriendlyLabelOrDisplayTextIfNone, apriorOrder, false, VariableType.Categorical));
                double[] levelValues = new double[attribute.Count];
                for (int j = 0; j < attribute.Count; j++)
                {
                    levelValues[j] = j + 1;
                    _attributeModel[i].Add(new AttributeLevel(attribute[j].FriendlyLabelOrDisplayTextIfNone, j));
                }
                _attributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.Categorical;
            }
            // This rescaler collects respondents in AddToSummary and supplies the averages
            // EndPaint shows, while PaintResults uses the same model for importances.
            _utilityRescaler = new UtilityRescaler(_attributeModel, false);
        }

        /// <summary>
        /// Save one respondent to .utl file.
        /// </summary>
        /// <param name="lRespNum"></param>
        /// <param name="dRSq"></param>
        /// <param name="adUtilities"></param>
        private void SaveRespondent(int lRespNum, double dRSq, ref double[] adUtilities)
        {
            // Estimate passes tau as dRSq, so the value stored in that slot of each .utl record is
            // the respondent's tau.
            _utlFile.WriteRespondent(lRespNum, dRSq, false, adUtilities);
        }

        /// <summary>
        /// Constructor. Unlocks CoCVAMonoReg engine object.
        /// </summary>
        /// <param name="dialogService"></param>
        public CvaMonoRegEngine(IDialogService dialogService)
        {
            // Empty defaults keep the path members non-null until the caller sets them.
            _buildFile = "";
            _dialogService = dialogService;
            UtlFile = "";
            AttFile = "";

            // Unlock engine
            int[] pPrimes = null;
            // The client module is given this table before it generates its first key.
            int[,] primes = new int[3, 4];
            primes[0, 0] = 0; primes[0, 1] = 0; primes[0, 2] = 0; primes[0, 3] = 0;
            primes[1, 0] = 0; primes[1, 1] = 0; primes[1, 2] = 0; primes[1, 3] = 0;
            primes[2, 0] = 0; primes[2, 1] = 0; primes[2, 2] = 0; primes[2, 3] = 0;
            UnlockModule client = new UnlockModule();
            client.SetPrimes(primes);
            // The client writes key A into pPrimes; UnlockA takes it by ref, the client verifies
            // the resulting array, and only then is key B generated and passed to UnlockB.
            client.GenerateClientUnlockAKey(ref pPrimes);
            // The engine is created from its COM class id, and the same object is then cast to the
            // unlock module interface.
            Type classType = Marshal.GetTypeFromCLSID(new Guid("CBC00523-5205-11D1-A694-444553540000"));
            _monoRegEngine = (CoCvaUtilCalc.CoCVAMonoReg)Activator.CreateInstance(classType);
            CoBRASATECUnlockModule server = (CoBRASATECUnlockModule)_monoRegEngine;
            // Every failed step throws the same exception, so a constructor that returns has an
            // engine on which UnlockB succeeded.
            if (server.UnlockA(ref pPrimes))
            {
                if (client.VerifyServerUnlockAKey(pPrimes))
                {
                    client.GenerateClientUnlockBKey(ref pPrimes);
                    if (!server.UnlockB(ref pPrimes))
                    {
                        throw new Exception("The CVA Monotone Regression Engine could not be unlocked.");
                    }
                }
                else
                {
                    throw new Exception("The CVA Monotone Regression Engine could not be unlocked.");
                }
            }
            else
            {
                throw new Exception("The CVA Monotone Regression Engine could not be unlocked.");
            }

        }

        /// <summary>
        /// Set by Estimate and read by Start.
        /// </summary>
        string _buildFile;

        /// <summary>
        /// Disposes CoCVAMonoReg engine objects.
        /// </summary>
        public void Dispose()
        {
            // Only the engine reference is cleared; afterwards Start and Estimate throw a
            // NullReferenceException once they reach the engine.
            _monoRegEngine = null;
        }
    }
}
