/*
 * Builds an ACBC test-design report in a spreadsheet grid and saves it as an Excel file.
 * Initialize reads the simulated respondents' data for the test design, and
 * ComputeAndRecordTestResults fills sheets for level counts, standard errors, optional warnings
 * and errors, D-efficiency and the raw individual data. Standard errors come from turning each
 * data row into an AcbcRespondent with GetRespondent, writing those respondents to a temporary
 * build file and running a logit estimation: once for the exercise and, when supplied, once more
 * for its variant without prohibitions. D-efficiency is computed per respondent from a design
 * matrix coded by GetAcbcOrthogonalCoding, GetSingleCodingMatrix and Cholesky. Initialize sets the
 * output folder, so it must run before the folder button is used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.Models;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[ExcludeFromCodeCoverage]
[SavesWindowStateInfo]
public partial class AcbcTestDesignResultsForm : Form
{
    /// <summary>
    /// Topic key passed to the help provider when the user presses F1 on this form.
    /// </summary>
    private const string HelpContextId = "acbc-test-design";

    /// <summary>
    /// Set by Initialize; supplies the attribute and level lists, the project folder and the admin
    /// credentials for the local server.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    private string _outputFolder;
    /// <summary>
    /// Set from the caller in Initialize and set to true once at least one respondent yields data.
    /// </summary>
    private bool _showTestDesignReport;

    public AcbcTestDesignResultsForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Fills the whole report synchronously and then writes it to outputFilePath. The token is
    /// honoured during the main standard-error estimation and between respondents in the
    /// D-efficiency pass; cancellation surfaces as an OperationCanceledException.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, AcbcTestDesign acbcTestDesign, AcbcExercise exercise, AcbcExercise exerciseWithoutProhibitions, string testDesignPath, bool showTestDesignReport, string outputFilePath, CancellationToken cancellationToken)
    {
        _lighthouseProject = lighthouseProject;
        
        Text = exercise.Name + " Test Design";
        _outputFolder = _lighthouseProject.GetProjectFolder(true);
        _showTestDesignReport = showTestDesignReport;

        // All sheets are built before saving; if this throws, including on cancellation, no Excel
        // file is written.
        ComputeAndRecordTestResults(acbcTestDesign, exercise, exerciseWithoutProhibitions, testDesignPath, cancellationToken);       

        // Saves every sheet in the grid, so it has to follow the computation above.
        _fpSpread.SaveExcel(outputFilePath, (FarPoint.Excel.ExcelSaveFlags)152);
    }

    private void AcbcTestDesignResultsForm_Load(object sender, EventArgs e)
    {
        // While the grid has focus, the Delete key clears the selected cells.
        _fpSpread.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused).Put(new FarPoint.Win.Spread.Keystroke(Keys.Delete, Keys.None), FarPoint.Win.Spread.SpreadActions.ClearSelectedCells);

        _fpSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;

        // Covers the sheets added by Initialize when it ran before the form loaded; any sheet
        // added afterwards keeps its own alignment.
        for (var idx = 0; idx < _fpSpread.Sheets.Count; idx++)
            _fpSpread.Sheets[idx].DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
    }

    private void AcbcTestDesignResultsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);

        // Marking the event handled stops it from travelling on to parent controls.
        hlpevent.Handled = true;
    }

    private void Copy_Click(object sender, EventArgs e)
    {
        // Copies the selection of the designer's sheet; the grid's options exclude headers from
        // the copied text.
        _sheetView.ClipboardCopy();
    }

    private void OpenOutputFolder_Click(object sender, EventArgs e)
    {
        _outputFolder.OpenFolder();
    }

    private void Close_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Fills the grid sheet by sheet. Each section makes its sheet active before calling the
    /// wrapper's helpers, which take no sheet argument. The pairing of SetLong(row, col) with
    /// ActiveSheet.Cells[row - 1, col - 1] below shows the helpers use 1-based indices while Cells
    /// uses 0-based ones. Rows of the test data are read by respondent order, so the table needs at
    /// least TestDesignSettings.Respondents rows.
    /// </summary>
    private void ComputeAndRecordTestResults(AcbcTestDesign acbcTestDesign, AcbcExercise exercise, AcbcExercise exerciseWithoutProhibitions, string testDesignPath, CancellationToken cancellationToken)
    {
        var testdata = acbcTestDesign.GetTestData(testDesignPath);

        // Level Counts and Standard Errors are fixed; Warnings and Errors are appended only when
        // there is content, and D-Efficiency and Individual-Data are appended after them.
        _fpSpread.Sheets.Count = 2;

        _fpSpread.ActiveSheetIndex = 0;

        _fpSpread.ActiveSheet.SheetName = "Level Counts";
        _fpSpread.ActiveSheet.Protect = false;
        _fpSpread.ActiveSheet.ColumnCount = 2;
        // Rows 1 to 3 hold the description, row 4 the attribute names, row 5 the level names, and
        // respondents fill rows 6 onward, one each.
        _fpSpread.ActiveSheet.RowCount = 5 + exercise.TestDesignSettings.Respondents;
        _fpSpread.ClearHeaders();

        _fpSpread.SetColWidth(0, 2);
        _fpSpread.SetColWidth(1, 80);

        _fpSpread.SetText(1, 1,
            "This report tabulates how many times each level appeared within each test respondent’s core set of near-neighbor cards (prior to any additional replacement cards)." +
            "\r\nBYO-selected levels are oversampled.  In general, we recommend each respondent see each level a minimum of 2 times and preferably 3 times (depending on how much precision you require at the individual level)." +
            "\r\nTest respondents are sorted from those having the lowest minimum counts on any level to those who have the highest minimum counts.  Frequencies level is color-coded in red when less than 2 and yellow if 2.");
        _fpSpread.ActiveSheet.Cells[0, 0].CellType = new FarPoint.Win.Spread.CellType.TextCellType { Multiline = true, EnableSubEditor = false, Static = true, WordWrap = true };
        _fpSpread.ActiveSheet.Cells[0, 0].VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
        _fpSpread.ActiveSheet.Cells[0, 0].CellPadding = new FarPoint.Win.Spread.CellPadding(5, 5, 0, 0);
        // The description spans three rows and fifteen columns.
        _fpSpread.AddCellSpan(1, 1, 3, 15);

        // Merges the row-4 cells above the respondent-number and minimum headers.
        _fpSpread.AddCellSpan(4, 1, 1, 2);

        _fpSpread.SetText(5, 1, "Respondent Number");
        _fpSpread.SetWordWrap(5, 1, true);

        _fpSpread.SetText(5, 2, "Minimum Times Any Level Shown");
        _fpSpread.SetWordWrap(5, 2, true);

        _fpSpread.SetCellBorder(5, 1, 5, 1, FarPointCellBorderStyles.Bottom, Color.Black, 1);
        _fpSpread.SetCellBorder(4, 1, 4, 2, FarPointCellBorderStyles.Right, Color.Black, 1);
        _fpSpread.SetCellBorder(4, 2, _fpSpread.ActiveSheet.RowCount, 2, FarPointCellBorderStyles.Right, Color.Black, 1);

        _fpSpread.SetCellBorder(5, 2, 5, 2, FarPointCellBorderStyles.Right | FarPointCellBorderStyles.Bottom, Color.Black, 1);

        var attributeList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.AttributeListName);

        var numAttributes = attributeList.Count;
        attributeList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.AttributeListName);
        // Per attribute, the 0-based column where its level columns begin; the same index places
        // its counts inside each respondent's count array.
        var tmpPredefinedList = new int[numAttributes];
        // Per attribute, how many level columns it occupies; the D-efficiency coding also uses it
        // as that attribute's level count.
        var ChoiceDesignColumnNumOCfa = new int[numAttributes];
        // Stays -1 when no attribute is a summed price; with several, the last one wins.
        var iSummedPriceIdx = -1;
        var table = new AttributeModel();
        List<int> oByoExcludedAtts = new();
        List<bool> oByoLevels = new();
        List<AcbcOmittedLevelOption> oOmittedLevels = new();

        // Running 0-based column index; it starts at 2 because columns 0 and 1 hold the respondent
        // number and the minimum count.
        var levelCountInColumns = 2;
        // Row index 3 is the 0-based form of row 4, the attribute-name row.
        _fpSpread.Sheets[0].Rows[3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
        var offset = numAttributes << 3;
        // Set when the summed price has no variation; the price attribute then gets one column and
        // is left at 0 in the D-efficiency design rows.
        var bFractional = false;

        var oIncrementalLevelValues = new double[numAttributes][];

        for (var i = 0; i < ChoiceDesignColumnNumOCfa.Length; i++)
        {
            // One entry per attribute, consumed by the build writer and by the parameter labels on
            // the Standard Errors sheet.
            oOmittedLevels.Add(AcbcOmittedLevelOption.NoLevelsOmitted);

            // Records the start column before this attribute's columns are added to the running
            // count.
            tmpPredefinedList[i] = levelCountInColumns;

            if (exercise.AttributeListManager.Attributes[i].AttributeType == ZaldeVia.Modules.AcbcAttributeType.SummedPrice)
            {
                var oDqManager = (ZaldeVia.Classes.AcbcExerciseAnalysisModel)exercise.CreateAnalysisModel();

                // Two BYO flags, one for each of the Low and High price levels added to the model
                // below.
                oByoLevels.Add(true);
                oByoLevels.Add(true);

                table.Add(new(attributeList[i].GetInternalLabelOrDisplayText(), AttributeRankOrder.WorstToBest, true));

                // With no values, both levels get 0; otherwise the first two values are used, so a
                // non-empty list needs at least two.
                if (oDqManager.AnalysisAttributeListManager.AttributeList[i].Values.Count == 0)
                {
                    oIncrementalLevelValues[i] = new double[2];
                    table[i].Add(new("Low", 0));
                    table[i].Add(new("High", 0));
                }
                else
                {
                    oIncrementalLevelValues[i] = new[]
                    {
                        oDqManager.AnalysisAttributeListManager.AttributeList[i].Values[0],
                        oDqManager.AnalysisAttributeListManager.AttributeList[i].Values[1]
                    };
                    table[i].Add(new("Low", oDqManager.AnalysisAttributeListManager.AttributeList[i].Values[0]));
                    table[i].Add(new("High", oDqManager.AnalysisAttributeListManager.AttributeList[i].Values[1]));
                }

                // Converts the percentage settings to fractions, so 30 becomes 0.3.
                var summedPriceVariationBelow = exercise.AttributeListManager.SummedPricing.PriceVariationBelow.ToDouble(false) / 100;
                var summedPriceVariationAbove = exercise.AttributeListManager.SummedPricing.PriceVariationAbove.ToDouble(false) / 100;
                iSummedPriceIdx = i;

                // With no variation the price band collapses to one column labelled "0% to 0%".
                if (summedPriceVariationBelow == 0 && summedPriceVariationAbove == 0)
                {
                    bFractional = true;

                    levelCountInColumns++;

                    ChoiceDesignColumnNumOCfa[i] = 1;

                    _fpSpread.ActiveSheet.ColumnCount++;
                    _fpSpread.SetText(5, _fpSpread.ActiveSheet.ColumnCount, "0% to 0%");
                    _fpSpread.SetWordWrap(5, _fpSpread.ActiveSheet.ColumnCount, true);
                    _fpSpread.SetCellBorder(5, _fpSpread.ActiveSheet.ColumnCount, 5, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Bottom, Color.Black, 1);
                }
                else
                {
                    // Splits the range into four equal bands. Example: below 30 and above 10 gives
                    // -0.3 to 0.1 in steps of 0.1, labelled -30% to -20%, -20% to -10%, -10% to 0%
                    // and 0% to 10%.
                    var incr = (summedPriceVariationAbove + summedPriceVariationBelow) / 4;
                    var allL = summedPriceVariationBelow * -1;
                    levelCountInColumns = levelCountInColumns + 4;

                    ChoiceDesignColumnNumOCfa[i] = 4;

                    for (var j = 0; j < 4; j++)
                    {
                        var beginning = allL;
                        var ending = allL + incr;
                        allL += incr;
                        _fpSpread.ActiveSheet.ColumnCount++;
                        _fpSpread.SetText(5, _fpSpread.ActiveSheet.ColumnCount, (beginning * 100).ToFriendlyString(15, null) + "% to " + (ending * 100).ToFriendlyString(15, null) + "%");
                        _fpSpread.SetWordWrap(5, _fpSpread.ActiveSheet.ColumnCount, true);
                        _fpSpread.SetCellBorder(5, _fpSpread.ActiveSheet.ColumnCount, 5, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Bottom, Color.Black, 1);
                    }
                }

                // The price attribute is coded linearly from its Low and High values.
                table.AttributeCodingMethods.Add(i, AttributeCodingMethod.Linear);
            }
            else
            {
                var acbcAttribute = (ZaldeVia.Classes.AcbcAttribute)exercise.AttributeListManager.Attributes[i];

                // Non-price attributes carry their own preference order and are coded as
                // part-worths.
                table.Add(new(attributeList[i].GetInternalLabelOrDisplayText(), acbcAttribute.PreferenceOrder, false));

                // Attributes left out of BYO are passed to the build writer by index.
                if (!acbcAttribute.IncludeInByo)
                {
                    oByoExcludedAtts.Add(i);
                }

                var levelsList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.Attributes[i].LevelListName);
                var numLevels = levelsList.Count;
                levelsList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.Attributes[i].LevelListName);

                levelCountInColumns = levelCountInColumns + numLevels;
                ChoiceDesignColumnNumOCfa[i] = numLevels;

                oIncrementalLevelValues[i] = new double[numLevels];
                for (var j = 0; j < numLevels; j++)
                {
                    // Level values run 1 to n, matching the level codes added to the model below.
                    oIncrementalLevelValues[i][j] = j + 1.0;
                    // One BYO flag per level, so the flags line up with the level order across all
                    // attributes.
                    oByoLevels.Add(acbcAttribute.IncludeInByo);
                    var listItem = levelsList[j];

                    _fpSpread.ActiveSheet.ColumnCount++;
                    _fpSpread.SetText(5, _fpSpread.ActiveSheet.ColumnCount, listItem.GetInternalLabelOrDisplayText());
                    _fpSpread.SetWordWrap(5, _fpSpread.ActiveSheet.ColumnCount, true);
                    _fpSpread.SetCellBorder(5, _fpSpread.ActiveSheet.ColumnCount, 5, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Bottom, Color.Black, 1);

                    table[i].Add(new(listItem.GetInternalLabelOrDisplayText(), j + 1));
                }

                table.AttributeCodingMethods.Add(i, AttributeCodingMethod.PartWorth);
            }

            // The attribute name goes in row 4 above its level columns; the 1-based column is the
            // stored 0-based start plus one.
            _fpSpread.SetHeader(4, tmpPredefinedList[i] + 1, attributeList[i].GetInternalLabelOrDisplayText());
            _fpSpread.AddCellSpan(4, tmpPredefinedList[i] + 1, 1, ChoiceDesignColumnNumOCfa[i]);
            _fpSpread.SetWordWrap(4, tmpPredefinedList[i] + 1, true);

            // Draws a right border down the attribute's last column, from row 4 to the bottom,
            // separating it from the next attribute.
            _fpSpread.SetCellBorder(4, _fpSpread.ActiveSheet.ColumnCount, _fpSpread.ActiveSheet.RowCount, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Right, Color.Black, 1);
            _fpSpread.SetCellBorder(4, tmpPredefinedList[i] + 1, 4, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Right, Color.Black, 1);
            _fpSpread.SetCellBorder(5, _fpSpread.ActiveSheet.ColumnCount, 5, _fpSpread.ActiveSheet.ColumnCount, FarPointCellBorderStyles.Right | FarPointCellBorderStyles.Bottom, Color.Black, 1);

            // Even-indexed attributes get a shaded band so neighbouring attributes are easier to
            // tell apart.
            if ((i & 1) == 0)
            {
                // The range is 0-based: from row 4 to the last row, across this attribute's
                // columns.
                _fpSpread.Sheets[0].Cells[3, tmpPredefinedList[i], _fpSpread.ActiveSheet.RowCount - 1, tmpPredefinedList[i] + ChoiceDesignColumnNumOCfa[i] - 1].BackColor = SystemColors.ButtonFace;
            }
        }

        // Effects pairing an attribute with itself are skipped; every other pair becomes an
        // interaction in the model.
        foreach (var effect in exercise.TestDesignSettings.Effects.Where(pair => pair.Item1 != pair.Item2))
            table.Interactions.Add(new AttributeInteraction(effect.Item1, effect.Item2));

        var respondents = new List<AcbcRespondent>();
        // One count row per respondent; entries stay null for respondents whose data row has no
        // BYO value.
        var oTestCards = new int[exercise.TestDesignSettings.Respondents][];
        var respRecHelper = new ZaldeVia.Classes.AcbcRespRecHelper { ExerciseName = exercise.Name };
        List<AcbcRespondent> oIdealRespondents = null;
        ZaldeVia.Classes.AcbcRespRecHelper idealRespRecHelper = null;
        // The ideal respondents are rebuilt from the same data rows under the other exercise,
        // whose keys carry its own name.
        if (exerciseWithoutProhibitions != null)
        {
            oIdealRespondents = new List<AcbcRespondent>();
            idealRespRecHelper = new ZaldeVia.Classes.AcbcRespRecHelper { ExerciseName = exerciseWithoutProhibitions.Name };
        }

        for (var respOrder = 0; respOrder < exercise.TestDesignSettings.Respondents; respOrder++)
        {
            // Returns null when the BYO value is empty; such a respondent appears in none of the
            // sheets except Individual-Data.
            var oRespModel = GetRespondent(testdata.Rows[respOrder], oByoLevels, oIncrementalLevelValues, numAttributes, exercise, respRecHelper, offset);
            if (oRespModel != null)
            {
                respondents.Add(oRespModel);
                if (exerciseWithoutProhibitions != null)
                {
                    oRespModel = GetRespondent(testdata.Rows[respOrder], oByoLevels, oIncrementalLevelValues, numAttributes, exerciseWithoutProhibitions, idealRespRecHelper, offset);
                    oIdealRespondents.Add(oRespModel);
                }

                // Index 0 holds the respondent number, index 1 the minimum count, and each
                // attribute's level counts start at its recorded column.
                var respLevelCounts = new int[_fpSpread.ActiveSheet.ColumnCount];
                respLevelCounts[0] = (int)testdata.Rows[respOrder].Field<long>("sys_RespNum");
                var lvlCountKey = $"sys_ACBC_{exercise.Name}_levelCnt1";
                if(testdata.Rows[respOrder].NotEmpty(lvlCountKey))
                {
                    // The stored counts are one array per attribute, copied into place at that
                    // attribute's start column.
                    var respLevelCounts2d = JsonConvert.DeserializeObject<int[][]>(testdata.Rows[respOrder].Field<string>(lvlCountKey));
                    for (var attIdx = 0; attIdx < numAttributes; attIdx++)
                        Array.Copy(respLevelCounts2d[attIdx], 0, respLevelCounts, tmpPredefinedList[attIdx], respLevelCounts2d[attIdx].Length);

                    // The minimum covers every level column. Example: counts 3, 2, 4 give 2.
                    // Without a stored count value the row stays zero.
                    respLevelCounts[1] = respLevelCounts.Skip(2).Min();
                }
               
                oTestCards[respOrder] = respLevelCounts;
            }
        }

        // With no respondent data the method stops here, leaving only the Level Counts headers;
        // Initialize still saves the file.
        if (respondents.Count > 0)
            _showTestDesignReport = true;
        else
            return;

        _fpSpread.SetRowAutoHeight(5);

        var rowOrder = 6;
        // Respondents with the lowest minimum come first, so the weakest coverage shows at the
        // top.
        foreach (var oRecord in oTestCards.Where(rec => rec != null).OrderBy(rec => rec[1]))
        {
            _fpSpread.SetLong(rowOrder, 1, oRecord[0]);
            for (var recOrder = 1; recOrder < oRecord.Length; recOrder++)
            {
                _fpSpread.SetLong(rowOrder, recOrder + 1, oRecord[recOrder]);
                // The minimum column and each level column are coloured red below 2 and yellow at
                // exactly 2; Cells uses 0-based indices, hence the shifts by one.
                if (oRecord[recOrder] < 2)
                    _fpSpread.ActiveSheet.Cells[rowOrder - 1, recOrder].BackColor = Color.Red;
                else if (oRecord[recOrder] == 2)
                    _fpSpread.ActiveSheet.Cells[rowOrder - 1, recOrder].BackColor = Color.Yellow;
            }

            rowOrder++;
        }

        _fpSpread.ActiveSheetIndex = 1;

        _fpSpread.ActiveSheet.SheetName = "Standard Errors";
        _fpSpread.ActiveSheet.Protect = false;
        _fpSpread.ActiveSheet.ColumnCount = 2;
        _fpSpread.ActiveSheet.RowCount = 1;
        _fpSpread.ClearHeaders();

        _fpSpread.SetColWidth(0, 2);

        _fpSpread.SetHeader(1, 1, "Attribute Level");

        _fpSpread.SetColWidth(1, 170);
        _fpSpread.SetCellBorder(1, 1, 1, 2, FarPointCellBorderStyles.Bottom, Color.Black, 1);

        _fpSpread.SetHeader(1, 2, "Standard Errors");
        _fpSpread.SetColWidth(2, 170);

        // With an ideal exercise there are four columns: label, standard errors as specified,
        // standard errors without prohibitions, and relative efficiency.
        if (exerciseWithoutProhibitions != null)
        {
            _fpSpread.ActiveSheet.ColumnCount += 2;

            _fpSpread.SetHeader(1, 2, $"Standard Errors: Design as specified");
            _fpSpread.SetHeader(1, 3, $"Standard Errors: Without prohibitions");
            _fpSpread.SetHeader(1, 4, $"Relative Efficiency: Design as specified vs. Without Prohibitions");
            _fpSpread.SetCellBorder(1, 1, 1, 4, FarPointCellBorderStyles.Bottom, Color.Black, 1);
            _fpSpread.ActiveSheet.Columns[1].Width = (float)$"Standard Errors: Design as specified".GetPreferredWidth();
            _fpSpread.ActiveSheet.Columns[2].Width = (float)$"Standard Errors: Without prohibitions".GetPreferredWidth();
            _fpSpread.ActiveSheet.Columns[3].Width = (float)$"Relative Efficiency: Design as specified vs. Without Prohibitions".GetPreferredWidth();
        }

        // The ideal estimation runs on a thread-pool task at the same time as the main one below,
        // and receives no cancellation token.
        Task<double[]> idealStdErrsTask = null;
        if(exerciseWithoutProhibitions != null)
            idealStdErrsTask = Task<double[]>.Factory.StartNew(() => GetAcbcTestDesignStdErrs(table, oOmittedLevels, iSummedPriceIdx, oByoExcludedAtts, testdata.AsEnumerable().Any(r => HasScreenerTasksPresent(r, exerciseWithoutProhibitions)), oIdealRespondents));

        var stdErrors = GetAcbcTestDesignStdErrs(table, oOmittedLevels, iSummedPriceIdx, oByoExcludedAtts, testdata.AsEnumerable().Any(r => HasScreenerTasksPresent(r, exercise)), respondents, cancellationToken);
        // A null result means the estimation was cancelled.
        if (stdErrors == null)
            throw new OperationCanceledException(cancellationToken);

        double[] idealStdErrs = null;
        var paramLabels = table.GetAcbcPartiallyExpandedParameterLabels(oOmittedLevels, true).ToList();
        // One row per parameter label, starting at row 2 under the header row.
        _fpSpread.ActiveSheet.RowCount += paramLabels.Count; 
            rowOrder = 2;

        if (idealStdErrsTask != null)
        {
            // Wait rethrows any failure of the background estimation wrapped in an
            // AggregateException.
            idealStdErrsTask.Wait();
            idealStdErrs = idealStdErrsTask.Result;
        }

        for (var paramIdx = 0; paramIdx < paramLabels.Count; paramIdx++)
        {
            _fpSpread.SetText(rowOrder, 1, paramLabels[paramIdx]);
            // Labels beyond the number of standard errors get no values.
            if (paramIdx < stdErrors.Length)
            {
                _fpSpread.SetDouble(rowOrder, 2, stdErrors[paramIdx], 4);
                if (idealStdErrs != null)
                {
                    _fpSpread.SetDouble(rowOrder, 3, idealStdErrs[paramIdx], 4);
                    // Relative efficiency is the ratio of variances. Example: 0.10 without
                    // prohibitions and 0.125 as specified give 0.01 / 0.015625 = 64%.
                    _fpSpread.SetPercent(rowOrder, 4, idealStdErrs[paramIdx] * idealStdErrs[paramIdx] / (stdErrors[paramIdx] * stdErrors[paramIdx]), 4);
                }
            }

            rowOrder++;
        }


        // The Warnings sheet is added only when the design log has rows.
        var warningsTable = acbcTestDesign.GetDesignLogData(testDesignPath);
        if (warningsTable.Rows.Count > 0)
        {
            _fpSpread.Sheets.Count++;

            _fpSpread.ActiveSheetIndex = _fpSpread.Sheets.Count - 1;

            _fpSpread.ActiveSheet.ColumnCount = warningsTable.Columns.Count;
            _fpSpread.ActiveSheet.RowCount = 1;
            _fpSpread.ClearHeaders();

            _fpSpread.SetColWidth(0, 2);

            _fpSpread.ActiveSheet.SheetName = "Warnings";

            for (var i = 0; i < warningsTable.Columns.Count; i++)
            {
                _fpSpread.SetBanner(1, i + 1, warningsTable.Columns[i].ColumnName);
                _fpSpread.ActiveSheet.Columns[i].Width = (float)warningsTable.Columns[i].ColumnName.GetPreferredWidth();
            }

            // The last column is made five times as wide as its header text.
            _fpSpread.ActiveSheet.Columns[warningsTable.Columns.Count - 1].Width *= 5;
            _fpSpread.ActiveSheet.RowCount += warningsTable.Rows.Count;

            rowOrder = 2;
            for (var i = 0; i < warningsTable.Rows.Count; i++)
            {                
                // Reads eight fixed columns from the log table, with columns 0 and 3 as longs and
                // the others as strings.
                _fpSpread.SetLong(rowOrder, 1, (int)warningsTable.Rows[i].Field<long>(0));
                _fpSpread.SetText(rowOrder, 2, warningsTable.Rows[i].Field<string>(1));
                _fpSpread.SetText(rowOrder, 3, warningsTable.Rows[i].Field<string>(2));
                _fpSpread.SetLong(rowOrder, 4, (int)warningsTable.Rows[i].Field<long>(3));
                _fpSpread.SetText(rowOrder, 5, warningsTable.Rows[i].Field<string>(4));
                _fpSpread.SetText(rowOrder, 6, warningsTable.Rows[i].Field<string>(5));
                _fpSpread.SetText(rowOrder, 7, warningsTable.Rows[i].Field<string>(6));
                _fpSpread.SetText(rowOrder, 8, warningsTable.Rows[i].Field<string>(7));

                rowOrder++;
            }
        }

        // Address of the local test server's scripts, built from its current port number.
        var webBaseUrl = $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/ACBC Test Design/cgi-bin";
        var credentialsModel = _lighthouseProject.ServerSettings.AdminUser;
        var apiProvider = new AdminModuleApiProvider(new BRASATEC.Desktop.LocalServer.LighthouseStudio.RestHandler(), _lighthouseProject.GetProjectLabel(), webBaseUrl, credentialsModel.UserName, credentialsModel.Password);
        // Running the request on the thread pool and blocking for the result keeps the awaited
        // continuation off the UI thread.
        var errorsResponse = Task.Run(async () => await apiProvider.NewErrorsExist().ConfigureAwait(false)).GetAwaiter().GetResult();

        // A failed request counts as no new errors.
        var bAnyErrors = errorsResponse.IsSuccess && errorsResponse.NewLogsExist;

        if (bAnyErrors || !string.IsNullOrEmpty(acbcTestDesign.Errors))
        {
            _fpSpread.Sheets.Count++;

            _fpSpread.ActiveSheetIndex = _fpSpread.Sheets.Count - 1;

            _fpSpread.ActiveSheet.SheetName = "Errors";
            _fpSpread.ActiveSheet.ColumnCount = 1;
            // Rows are added one at a time below, each line written into the newly added last row.
            _fpSpread.ActiveSheet.RowCount = 0;
            _fpSpread.ClearHeaders();

            _fpSpread.SetColWidth(0, 2);
            _fpSpread.SetColWidth(1, 900);

            if(!string.IsNullOrEmpty(acbcTestDesign.Errors))
            {
                // Each line of the design's error text becomes its own row.
                using (var sr = new StringReader(acbcTestDesign.Errors))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        _fpSpread.ActiveSheet.RowCount++;
                        _fpSpread.SetText(_fpSpread.ActiveSheet.RowCount, 1, line);
                    }
                }
            }

            if(bAnyErrors)
            {
                // Server log messages follow the design's own errors on the same sheet.
                var logsResponse = Task.Run(async () => await apiProvider.GetSurveyLogs(true, false, false, true).ConfigureAwait(false)).GetAwaiter().GetResult();
                if(logsResponse.IsSuccess)
                {
                    foreach(var log in logsResponse.Logs)
                    {
                        _fpSpread.ActiveSheet.RowCount++;
                        _fpSpread.SetText(_fpSpread.ActiveSheet.RowCount, 1, log.Message);
                    }
                }
            }
        }

        _fpSpread.Sheets.Count++;

        _fpSpread.ActiveSheetIndex = _fpSpread.Sheets.Count - 1;

        _fpSpread.ActiveSheet.SheetName = "D-Efficiency";
        _fpSpread.ActiveSheet.ColumnCount = 3;
        // One header row plus one row per respondent; rows of skipped respondents stay blank.
        _fpSpread.ActiveSheet.RowCount = 1 + exercise.TestDesignSettings.Respondents;
        _fpSpread.ClearHeaders();

        _fpSpread.SetColWidth(0, 2);

        _fpSpread.SetHeader(1, 1, "Respondent Number");
        _fpSpread.SetColWidth(1, 170);

        _fpSpread.SetHeader(1, 2, "D-Efficiency w/BYO");
        _fpSpread.SetColWidth(2, 170);

        _fpSpread.SetHeader(1, 3, "D-Efficiency w/o BYO");
        _fpSpread.SetColWidth(3, 170);
        _fpSpread.SetCellBorder(1, 1, 1, 3, FarPointCellBorderStyles.Bottom, Color.Black, 1);

        List<double[]> oTasks = new();

        rowOrder = 2;
        // Slot 0 stays 0 and the BYO levels go from index 1. The array is shared across
        // respondents, and only the rows after it in oTasks feed the design below.
        var oActiveUtil = new double[numAttributes + 1];
        var oSelRecs = new List<int>();
        var oDesignRecs = new List<int[]>();

        var oByoKey = respRecHelper.GetSysByoKey();

        var nNonEmpty = 0;
        for (var respIdx = 0; respIdx < exercise.TestDesignSettings.Respondents; respIdx++)
        {
            // Cancellation is checked once per respondent.
            cancellationToken.ThrowIfCancellationRequested();

            if (oTestCards[respIdx] == null)
                continue;

            nNonEmpty++;

            var oRespRec = testdata.Rows[respIdx];
            oTasks.Clear();
            oSelRecs.Clear();

            // The BYO value is a comma-separated list of level numbers.
            var oByoLvls = oRespRec.Field<string>(oByoKey).Split(',').Select(s => s.ToDouble(false)).ToArray();
            Array.Copy(oByoLvls, 0, oActiveUtil, 1, oByoLvls.Length);

            oTasks.Add(oActiveUtil);
            // Each design row holds a record number at index 0 followed by one level per
            // attribute.
            if (oRespRec.NotEmpty(respRecHelper.GetDesignKey(1)))
                oTasks.AddRange(JsonConvert.DeserializeObject<double[][]>(oRespRec.Field<string>(respRecHelper.GetDesignKey(1))));

            // Price levels per record are read only when a summed price attribute has real
            // variation.
            if (iSummedPriceIdx != -1 && !bFractional)
            {
                if (oRespRec.NotEmpty(respRecHelper.GetPriceLevelsKey(1)))
                    oSelRecs.AddRange(
                        JsonConvert.DeserializeObject<int[]>(oRespRec.Field<string>(respRecHelper.GetPriceLevelsKey(1))));
            }

            oDesignRecs.Clear();
            // For each non-price attribute, one row per level with only that attribute set, such
            // as 0,2,0 for level 2 of attribute 1; these rows come first in oDesignRecs.
            for (var i = 0; i < numAttributes; i++)
            {
                if (i == iSummedPriceIdx)
                    continue;

                for (var j = 0; j < ChoiceDesignColumnNumOCfa[i]; j++)
                {
                    var tmpChoiceDesignColumnList = new int[table.Count];
                    tmpChoiceDesignColumnList[i] = j + 1;
                    oDesignRecs.Add(tmpChoiceDesignColumnList);
                }
            }

            // build a really long list by replicating design for each record.
            var counter = oDesignRecs.Count;
            for (var sel = 1; sel < oTasks.Count; sel++)
            {
                var tmpOS = new int[table.Count];
                for (var i = 0; i < numAttributes; i++)
                {
                    // A task's record number is 1-based, so record 1 picks the first stored price
                    // level; with a fractional price the attribute stays 0.
                    if (i == iSummedPriceIdx)
                    {
                        if (!bFractional)
                            tmpOS[i] = oSelRecs[(int)oTasks[sel][0] - 1];
                    }
                    else
                    {
                        tmpOS[i] = (int)oTasks[sel][i + 1];
                    }
                }
                oDesignRecs.Add(tmpOS);
            }

            _fpSpread.SetText(rowOrder, 1, oRespRec["sys_RespNum"].ToString());

            // get KKT for current record. 
            var kktArray = GetAcbcOrthogonalCoding(oDesignRecs.Skip(counter).ToList(), ChoiceDesignColumnNumOCfa);
            var kktCount = kktArray.RowCount();
            var effValue = ComputeEfficiency(kktArray, kktArray.RowCount(), kktArray.RowCount(), kktArray.ColumnCount());
            _fpSpread.SetDouble(rowOrder, 3, effValue, 10);

            kktArray = GetAcbcOrthogonalCoding(oDesignRecs, ChoiceDesignColumnNumOCfa);
            // The second adds the single-level rows to the sum but still divides by the task-row
            // count, so it can only be as high or higher before clamping.
            effValue = ComputeEfficiency(kktArray, kktArray.RowCount(), kktCount, kktArray.ColumnCount());
            _fpSpread.SetDouble(rowOrder, 2, effValue, 10);

            rowOrder++;
        }

        _fpSpread.Sheets.Count++;
        _fpSpread.ActiveSheetIndex = _fpSpread.Sheets.Count - 1;

        _fpSpread.ActiveSheet.SheetName = "Individual-Data";
        _fpSpread.ActiveSheet.ColumnCount = testdata.Columns.Count;
        _fpSpread.ActiveSheet.RowCount = 1 + exercise.TestDesignSettings.Respondents;
        _fpSpread.ClearHeaders();

        _fpSpread.SetColWidth(0, 2);

        _fpSpread.SetCellBorder(1, 1, 1, testdata.Columns.Count, FarPointCellBorderStyles.Bottom, Color.Black, 1);
        for (var i = 1; i <= testdata.Columns.Count; i++)
        {
            _fpSpread.SetHeader(1, i, testdata.Columns[i - 1].ColumnName);
            _fpSpread.SetColWidth(i, 170);
        }

        // Maps each column type to the call that writes it; a column of any other type throws
        // KeyNotFoundException. The three wider integer types are cast to int.
        var displayFunctions = new Dictionary<Type, Action<int, int, DataRow>>
        {
            { typeof (float), (row, col, data) => _fpSpread.SetDouble(row, col, data.Field<float>(col - 1), 5) },
            { typeof (double), (row, col, data) => _fpSpread.SetDouble(row, col, data.Field<double>(col - 1), 5) },
            { typeof (ulong), (row, col, data) => _fpSpread.SetLong(row, col, (int)data.Field<ulong>(col - 1))},
            { typeof (long), (row, col, data) => _fpSpread.SetLong(row, col, (int)data.Field<long>(col - 1))},
            { typeof (uint), (row, col, data) => _fpSpread.SetLong(row, col, (int)data.Field<uint>(col - 1))},
            { typeof (int), (row, col, data) => _fpSpread.SetLong(row, col, data.Field<int>(col - 1))},
            { typeof (ushort), (row, col, data) => _fpSpread.SetLong(row, col, data.Field<ushort>(col - 1))},
            { typeof (short), (row, col, data) => _fpSpread.SetLong(row, col, data.Field<short>(col - 1))},
            { typeof (bool), (row, col, data) => _fpSpread.SetLong(row, col, data.Field<bool>(col - 1) ? 1 : 0)},
            { typeof (string), (row, col, data) => _fpSpread.SetText(row, col, data.Field<string>(col - 1))}
        };

        rowOrder = 2;
        for (var i = 0; i < exercise.TestDesignSettings.Respondents; i++)
        {
            for (var j = 0; j < testdata.Columns.Count; j++)
            {
                // Empty cells are skipped and stay blank.
                if (testdata.Rows[i].NotEmpty(j))
                    displayFunctions[testdata.Columns[j].DataType](rowOrder, j + 1, testdata.Rows[i]);
            }

            rowOrder++;
        }

        // Leaves Level Counts as the sheet the user sees first.
        _fpSpread.ActiveSheetIndex = 0;
    }

    /// <summary>
    /// Turns one data row into a respondent with a BYO task, screener tasks, tournament choice
    /// tasks and one single-concept screener per rejected concept. It returns null when the BYO
    /// value is empty. Concepts are looked up by record number in oSeenDesigns, so every number
    /// cited in the screener, tournament and rejected columns must appear in a design column.
    /// </summary>
    private AcbcRespondent GetRespondent(DataRow oRespRec, List<bool> oByoLevels, double[][] oIncrementalLevelValues, int numAttributes, AcbcExercise oExercise, ZaldeVia.Classes.AcbcRespRecHelper oHelper, int bytes)
    {
        if (oRespRec.IsEmpty(oHelper.GetSysByoKey()))
            return null;

        // Record number 0 is the BYO concept; design rows add their own record numbers.
        var oSeenDesigns = new Dictionary<int, double[]>();
        oSeenDesigns[0] = oRespRec.Field<string>(oHelper.GetSysByoKey()).Split(',').Select(s => s.ToDouble(false)).ToArray();

        var tmpOrder = 1;
        var tmpKey = oHelper.GetDesignKey(tmpOrder);
        // Design columns are read in order from 1 until one is missing or empty.
        while (oRespRec.Table.Columns.Contains(tmpKey) &&
               oRespRec.NotEmpty(tmpKey))
            {
                var tmpDesign = JsonConvert.DeserializeObject<double[][]>(oRespRec.Field<string>(tmpKey));
                foreach (var val in tmpDesign)
                {
                    // The first value of each design row is its record number and the rest are its
                    // attribute levels.
                    var tmp = Convert.ToInt32(val[0]);
                    oSeenDesigns[tmp] = val.Skip(1).ToArray();
                }

                // Advance to next record
                tmpOrder++;
                tmpKey = oHelper.GetDesignKey(tmpOrder);
            }

        // Every respondent gets weight 1 and the same level inclusion flags and level values;
        // demographics and priors are left unset.
        var oRespModel = new AcbcRespondent
        {
            ID = oRespRec["sys_RespNum"].ToString(),
            IncludedLevels = oByoLevels.ToArray(),
            Weight = 1.0,
            IncrementalLevelValues = oIncrementalLevelValues,
            Demographics = null,
            Priors = null
        };

        var hwBYO = new AcbcTask
        {
            Concepts = new[] { oSeenDesigns[0] },
            Type = AcbcTaskType.BYO
        };
        oRespModel.AddTask(hwBYO);

        // One screener task is added per configured screener, even when none of its concepts were
        // answered.
        for (var i = 0; i < oExercise.DesignParams.NumScreeners; i++)
        {
            var Responses = new List<double>();
            var Concepts = new List<double[]>();
            var screenerSeenKey = oHelper.GetScreenersSeenKey(i);
            int[] seen = null;
            if (oRespRec.Table.Columns.Contains(screenerSeenKey))
            {
                if (oRespRec.NotEmpty(screenerSeenKey))
                    seen = oRespRec.Field<string>(screenerSeenKey).Split(',').Select(int.Parse).ToArray();
            }

            // The seen list gives the record number shown at each concept position j.
            for (var j = 0; j < oExercise.DesignParams.NumConceptsPerScreeningTask; j++)
            {
                var tmpKey2 = oHelper.GetScreenerKey(i, j);
                if (oRespRec.Table.Columns.Contains(tmpKey2))
                {
                    if (oRespRec.NotEmpty(tmpKey2))
                    {
                        var bResp = oRespRec.Field<bool>(tmpKey2);
                        Responses.Add(bResp ? 1d : 0d);
                        var tmpDesign = seen[j];
                        Concepts.Add(oSeenDesigns[tmpDesign]);
                    }
                }
            }

            var screener = new AcbcTask
            {
                Type = AcbcTaskType.Screener,
                Concepts = Concepts.ToArray(),
                Responses = Responses.ToArray()
            };

            oRespModel.AddTask(screener);
        }

        // Tournament tasks are read in order from 1 until the seen column is missing or empty.
        var chKey1 = oHelper.GetTournamentSeenKey(1);
        var chKey2 = oHelper.GetChoiceTaskKey(1);
        var tmpCount = 1;
        while (oRespRec.Table.Columns.Contains(chKey1) &&
               oRespRec.NotEmpty(chKey1))
        {
            var oShown = oRespRec.Field<string>(chKey1).Split(',').Select(int.Parse)
                .ToArray();
            // The stored choice is 1-based; the chosen concept's response is set to 1 and the
            // others stay 0.
            var iSel = Convert.ToInt32(oRespRec.Field<long>(chKey2)) - 1;

            var cho = new AcbcTask
            {
                Type = AcbcTaskType.Standard,
                Responses = new double[oShown.Length],
                Concepts = new double[oShown.Length][],
            };

            cho.Responses[iSel] = 1.0;
            for (var j = 0; j < oShown.Length; j++)
            {
                var recNum = oShown[j];
                cho.Concepts[j] = oSeenDesigns[recNum];
            }

            oRespModel.AddTask(cho);

            tmpCount++;
            chKey1 = oHelper.GetTournamentSeenKey(tmpCount);
            chKey2 = oHelper.GetChoiceTaskKey(tmpCount);
        }

        // Rejected columns are read from 1 upward while they exist; an empty one is skipped
        // without ending the loop.
        for (var i = 1; oRespRec.Table.Columns.Contains(oHelper.GetRejectedKey(i)); i++)
        {
            if (oRespRec.NotEmpty(oHelper.GetRejectedKey(i)))
            {
                var oRecords = JsonConvert.DeserializeObject<int[]>(oRespRec.Field<string>(oHelper.GetRejectedKey(i)));
                foreach (var rec in oRecords)
                {
                    // Each rejected concept becomes a one-concept screener with response 0.
                    hwBYO = new AcbcTask
                    {
                        Type = AcbcTaskType.Screener,
                        Responses = new double[1],
                        Concepts = MatrixExtensions.AllocateMatrix<double>(1, numAttributes),
                    };

                    hwBYO.Concepts[0] = oSeenDesigns[rec];
                    oRespModel.AddTask(hwBYO);
                }
            }
        }

        return oRespModel;
    }

    /// <summary>
    /// Orthonormalises the columns of dX in place by Gram-Schmidt, each column projected off the
    /// earlier normalised ones, then scales all entries by the square root of the row count, so
    /// each column's squares sum to numRows. A column that depends on earlier ones gets a zero norm
    /// and turns into NaN values.
    /// </summary>
    private void Cholesky(int numRows, int numCols, double[,] dX)
    {
        var v = new double[numCols];
        for (var j = 0; j < numCols; j++)
        {
            var sum = 0.0;
            Array.Clear(v, 0, v.Length);
            for (var k = 0; k < j; k++)
            {
                for (var i = 0; i < numRows; i++)
                    v[k] += dX[i, k] * dX[i, j];
            }
            for (var i = 0; i < numRows; i++)
            {
                for (var k = 0; k < j; k++)
                    dX[i, j] -= dX[i, k] * v[k];
            }
            for (var i = 0; i < numRows; i++)
                sum += dX[i, j] * dX[i, j];
            sum = Math.Sqrt(sum);
            for (var i = 0; i < numRows; i++)
                dX[i, j] /= sum;
        }
        var x = Math.Sqrt(numRows);
        for (var i = 0; i < numRows; i++)
        {
            for (var j = 0; j < numCols; j++)
                dX[i, j] *= x;
        }
    }

    /// <summary>
    /// Returns numLevels rows by numLevels - 1 columns, with row k coding level k + 1. Example for
    /// 3 levels: (1.2247, -0.7071), (0, 1.4142), (-1.2247, -0.7071); every column sums to zero and
    /// the columns are orthogonal.
    /// </summary>
    private double[,] GetSingleCodingMatrix(int numLevels)
    {
        var dCodingMatrix = new double[numLevels, numLevels - 1];
        if (numLevels == 2)
        {
            dCodingMatrix[0, 0] = 1;
            dCodingMatrix[1, 0] = -1;
        }
        else
        {
            // Column 0 is all ones; for the first n - 1 rows row j has 1 in column j + 1, and the
            // last row has -1 in every column after the first.
            var TX = new double[numLevels, numLevels];
            for (var j = 0; j < numLevels; j++)
            {
                TX[j, 0] = 1;
                if (j == numLevels - 1)
                {
                    for (var i = 1; i < numLevels; i++)
                        TX[j, i] = -1;
                }
                else
                {
                    for (var i = 1; i < numLevels; i++)
                    {
                        if (j == i - 1)
                            TX[j, i] = 1;
                    }
                }
            }
            Cholesky(numLevels, numLevels, TX);
            // The constant column is dropped after orthogonalisation, leaving columns orthogonal
            // to the intercept.
            for (var j = 0; j < numLevels; j++)
            {
                for (var i = 1; i < numLevels; i++)
                    dCodingMatrix[j, i - 1] = TX[j, i];
            }
        }
        return dCodingMatrix;
    }

    /// <summary>
    /// Writes the coded row for one task into codedDesign, using levels minus one values per
    /// attribute. A level of 0 writes zeros, so that attribute adds nothing to the row.
    /// </summary>
    private void CodeTask(int[] oTask, double[] codedDesign, int[] oAttLvlCnts, Dictionary<int, double[,]> oCachedCodingMatrices)
    {
        var index = 0;
        for (int i = 0, nI = oAttLvlCnts.Length; i < nI; i++)
        {
            double[,] codingMatrix;
            if (oTask[i] == 0)
            {
                for (var j = 0; j < oAttLvlCnts[i] - 1; j++)
                {
                    codedDesign[index] = 0;
                    index++;
                }
            }
            else
            {
                // Cache the single attribute coding matrices, they're likely to come up often
                if (!oCachedCodingMatrices.TryGetValue(oAttLvlCnts[i], out codingMatrix))
                {
                    codingMatrix = GetSingleCodingMatrix(oAttLvlCnts[i]);

                    oCachedCodingMatrices.Add(oAttLvlCnts[i], codingMatrix);
                }

                for (var j = 0; j < oAttLvlCnts[i] - 1; j++)
                {
                    codedDesign[index] = codingMatrix[(oTask[i] - 1), j];
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Builds one row per task with an intercept of 1 followed by the coded attributes. Example:
    /// attributes with 3 and 2 levels give 1 + 2 + 1 = 4 columns.
    /// </summary>
    private double[,] GetAcbcOrthogonalCoding(IList<int[]> oTasks, int[] oAttLvlCnts)
    {
        var numDesignCols = oAttLvlCnts.Sum(i => i - 1);
        var numRows = oTasks.Count;
        var numCols = numDesignCols + 1;
        var X = new double[numRows, numCols];

        var task = new double[numCols];
        // Coding matrices are cached per level count for this call only.
        var oCachedCodingMatrices = new Dictionary<int, double[,]>();
        for (var n = 0; n < numRows; n++)
        {
            CodeTask(oTasks[n], task, oAttLvlCnts, oCachedCodingMatrices);
            X[n, 0] = 1;

            for (var c = 0; c < numCols - 1; c++)
            {
                X[n, c + 1] = task[c];
            }
        }
        return X;
    }

    /// <summary>
    /// Forms X'X from the first rows of matrix, filling the upper triangle and mirroring it.
    /// </summary>
    private double[,] ComputeXpX(double[,] matrix, int rows, int variables)
    {
        var xpXReturn = new double[variables, variables];

        for (var i = 0; i < variables; i++)
        {
            for (var j = i; j < variables; j++)
            {
                for (var k = 0; k < rows; k++)
                    xpXReturn[i, j] += matrix[k, i] * matrix[k, j];

                if (i != j)
                    xpXReturn[j, i] = xpXReturn[i, j];
            }
        }

        return xpXReturn;
    }

    /// <summary>
    /// Returns det(X'X)^(1/p) / normRows, clamped to 0..1, with p the number of variables. Example:
    /// a balanced orthogonal design of N rows gives X'X = N·I, so det^(1/p) = N and the efficiency
    /// is 1. A determinant of zero or below gives 0.
    /// </summary>
    private double ComputeEfficiency(double[,] matrix, int sumRows, int normRows, int variables)
    {
        var determinant = LinearAlgebra.Determinant(ComputeXpX(matrix, sumRows, variables));
        if (determinant <= 0)
            return 0;

        return Math.Max(Math.Min(1 / (normRows * Math.Pow(1 / determinant, 1.0 / variables)), 1.0), 0.0);
    }

    /// <summary>
    /// Writes the respondents to a temporary build file, estimates a logit model on it and returns
    /// its standard errors. It throws with the build message when the build fails, throws with the
    /// estimation message on failure, and returns null on cancellation. The build step ignores the
    /// token; only the estimation uses it.
    /// </summary>
    internal static double[] GetAcbcTestDesignStdErrs(IAttributeModel table, IEnumerable<AcbcOmittedLevelOption> oOmittedLevels,
         int iSummedPriceIdx, IEnumerable<int> oByoExcludedAtts, bool bScreenerTasksPresent, IEnumerable<AcbcRespondent> respondents, CancellationToken cancellationToken = default)
    {
        var tmpPath = Path.GetTempFileName();
        using (var writer = new AcbcBuildFileWriter(tmpPath, table, oOmittedLevels, iSummedPriceIdx, oByoExcludedAtts, 1.0, bScreenerTasksPresent, AcbcEstimationMethod.Logit, null))
        {
            var tmpDesc = "";
            foreach (var resp in respondents)
                writer.AddRespondent(resp, out tmpDesc);

            int validData, invalidData, otherErrors;
            validData = invalidData = otherErrors = 0;
            var oBuildResult = writer.EndBuild(false, null, CancellationToken.None, out validData, out invalidData, out otherErrors, out tmpDesc);
            tmpDesc ??= "";
            // Both counts are filled by EndBuild. The trailing period is trimmed
            // so that the message appended next reads as a separate sentence.
            if (validData == 0 || invalidData == 0)
                tmpDesc = tmpDesc.TrimEnd('.');

            // Gives a message when no respondent was counted and the writer gave none.
            if ((validData == 0) && (invalidData == 0) && (tmpDesc == ""))
                tmpDesc += "No valid respondent data were found.  Please make sure respondents have CBC data.";

            // On a failed build the temporary file is removed before throwing; a failed delete is
            // ignored so the build message still surfaces.
            if (oBuildResult == BRASATEC.Analysis.Build.Acbc.Legacy.AcbcBuildFileWriter.BuildResult.Error)
            {
                try
                {
                    File.Delete(tmpPath);
                }
                catch { }
                throw new Exception(tmpDesc);
            }
        }

        using var dataProvider = new BRASATEC.Analysis.Acbc.LatentClass.Core.AcbcLogitBuildFileDataProvider(tmpPath, new AcbcLogitSettings());
        // The estimation honours the caller's token.
        var results = new AcbcLogit(dataProvider).Estimate(null, cancellationToken, new BRASATEC.Shared.ReportGrid.Core.ReportGridData());

        if(results.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Failure)
            throw new Exception(results.Message);

        if(results.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled)
            return default;
        
        return results.Model.StandardErrors;
    }

    /// <summary>
    /// Fixed estimation settings: standard report detail, step 1, at most 100 iterations,
    /// convergence at 1e-05 and no constraints.
    /// </summary>
    private class AcbcLogitSettings : IAcbcLogitSettings
    {
        public AcbcLogitReportDetail ReportDetail => AcbcLogitReportDetail.Standard;

        public double StepValue => 1.0;

        public int MaxIterations => 100;

        public double ConvergenceLimit => 1e-05;

        public IEnumerable<AcbcConstraint> Constraints => null;
    }

    /// <summary>
    /// True as soon as any screener response column for the exercise exists in the row and holds a
    /// value.
    /// </summary>
    internal static bool HasScreenerTasksPresent (DataRow dataRow, AcbcExercise exercise)
    {
        var helper = new ZaldeVia.Classes.AcbcRespRecHelper { ExerciseName = exercise.Name };

        var nScreeners = exercise.DesignParams.NumScreeners;
        var nConcepts = exercise.DesignParams.NumConceptsPerScreeningTask;

        for(var i = 0; i < nScreeners; ++i)
            for(var j = 0; j < nConcepts; ++j)
            {
                var screenKey = helper.GetScreenerKey(i, j);
                if(dataRow.Table.Columns.Contains(screenKey) && dataRow.NotEmpty(screenKey))
                    return true;
            }

        return false;
    }
}
