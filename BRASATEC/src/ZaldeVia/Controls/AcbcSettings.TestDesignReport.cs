/*
 * Builds the ACBC test design report in a spreadsheet from simulated test respondent data. The
 * method reads the test data, lays out a Level Counts sheet with one column per attribute level,
 * and converts each data row into an analysis respondent through GetRespondent. Those respondents
 * feed EstimateLogit for the Standard Errors sheet. When a no-prohibitions exercise is supplied, a
 * second estimate runs on another task. It then adds Warnings and Errors sheets when there is
 * content for them, computes per-respondent D-efficiency from the stored design cards, and copies
 * the raw data to a final sheet. Each block writes to whichever sheet index was set just before
 * it, so the order of the sheet switches decides where output lands.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.AdminModule;
using BRASATEC.ZaldeVia.Classes.RequestHandling;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Analysis;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Data.Conjoint;
using AttributeCodingMethod = BRASATEC.Data.Conjoint.AttributeCodingMethod;
using ModelAttribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using ModelAttributeLevel = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel;
using ModelCoding = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod;
using ModelRankOrder = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcSettings : UserControl, IQuickPrint
    {
        #region "Report Design"

        /// <summary>
        /// Fills the report through spreadWrapper and reports progress and messages through
        /// oCallback. oNoProhibEx is optional: when it is null, only one standard-error column is
        /// produced and no second estimate runs. Returns early without building the later sheets
        /// when no respondent could be built, and also when the user cancels during the
        /// D-efficiency pass.
        /// </summary>
        private void ComputeAndRecordTestResults(IReporter oCallback, FarpointSpreadWrapper spreadWrapper, AcbcTestDesign acbcTestDesign, string testDesignPath, AcbcExercise oExercise, AcbcExercise oNoProhibEx)
        {
            // One DataRow per test respondent, indexed in step with the respondent loops below,
            // which use j from 0 to TestDesignSettings.Respondents - 1.
            var testdata = acbcTestDesign.GetTestData(testDesignPath);

            oCallback.SendTitleMessage("Preparing Design Report");
            oCallback.SendMessage("Computing one way counts");
            oCallback.SendProgress(0);

            // Starts with the Level Counts and Standard Errors sheets; the Warnings, Errors,
            // D-Efficiency and Individual-Data sheets are appended later by raising SheetCount by
            // one each time.
            spreadWrapper.SheetCount = 2;
            spreadWrapper.Sheet = 0;

            spreadWrapper.SheetName = "Level Counts";
            spreadWrapper.Protect = false;
            spreadWrapper.MaxCols = 2;
            // Rows 1 to 5 hold the note and the two header rows, so respondent rows start at row
            // 6.
            spreadWrapper.MaxRows = 5 + oExercise.TestDesignSettings.Respondents;
            spreadWrapper.ClearHeaders();
            spreadWrapper.SetRowHeight(0, 15.25);
            spreadWrapper.SetRowHeight(5, 50);
            spreadWrapper.SetColWidth(0, 2);
            spreadWrapper.SetColWidth(1, 80);

            var reportNote = "This report tabulates how many times each level appeared within each test respondent’s core set of near-neighbor cards (prior to any additional replacement cards).\r\n" +
                       "BYO-selected levels are oversampled.  In general, we recommend each respondent see each level a minimum of 2 times and preferably 3 times (depending on how much precision you require at the individual level).\r\n" +
                       "Test respondents are sorted from those having the lowest minimum counts on any level to those who have the highest minimum counts.  Frequencies level is color-coded in red when less than 2 and yellow if 2.";
            spreadWrapper.SetText(1, 1, reportNote);
            // Cells here is zero-based, so [0, 0] is the wrapper's cell (1, 1) that holds the
            // note; it is made static multi-line text so the long note wraps inside its span.
            spreadWrapper.Spread.ActiveSheet.Cells[0, 0].CellType = new FarPoint.Win.Spread.CellType.TextCellType { Multiline = true, EnableSubEditor = false, Static = true, WordWrap = true };
            spreadWrapper.Spread.ActiveSheet.Cells[0, 0].VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
            spreadWrapper.Spread.ActiveSheet.Cells[0, 0].CellPadding = new FarPoint.Win.Spread.CellPadding(5, 5, 0, 0);
            // The note spans three rows by fifteen columns, and row 4 columns 1 to 2 are merged
            // above the two fixed headers.
            spreadWrapper.AddCellSpan(1, 1, 3, 15);
            spreadWrapper.AddCellSpan(4, 1, 1, 2);
            spreadWrapper.SetText(5, 1, "Respondent Number");
            spreadWrapper.SetWordWrap(5, 1, true);
            spreadWrapper.SetText(5, 2, "Minimum Times Any Level Shown");
            spreadWrapper.SetWordWrap(5, 2, true);
            spreadWrapper.SetCellBorder(5, 1, 5, 1, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
            spreadWrapper.SetCellBorder(4, 1, 4, 2, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
            // Right border down the whole "Minimum Times Any Level Shown" column, which separates
            // the fixed columns from the level columns.
            spreadWrapper.SetCellBorder(4, 2, spreadWrapper.MaxRows, 2, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
            spreadWrapper.SetCellBorder(5, 2, 5, 2, EFarPointCellBorderStyleIndex.Enum.RIGHT | EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);

            //build attribute table using the parent lists since the value type is level when level codes are used
            var listManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            // The first list is used only for its Count, and the list from the static call is the
            // one indexed later; numToKeep is the attribute count that sizes every per-attribute
            // array below.
            var childList = listManager.GetParentListByName(oExercise.AttributeListManager.AttributeListName);
            var numToKeep = childList.Count;
            childList = ListManager.GetParentListByName(oExercise.AttributeListManager.AttributeListName);
            // attributeLevelOffsets[j] is the index in a respondent's count row where attribute
            // j's first level sits, and the spreadsheet column of that level is one higher.
            // attributeNumLevels[j] is how many columns attribute j occupies.
            var attributeLevelOffsets = new int[numToKeep];
            var attributeNumLevels = new int[numToKeep];
            int summedPriceIndex = -1; // -1 indicates that the attributes did not include a summed price
            // Attribute model handed to the logit estimation; each attribute and its levels are
            // added in the loop below, in attribute order, so table[j] matches attribute j.
            var table = new AttributeModel
            {
                AvailableCodingMethods = new[] { AttributeCodingMethod.Effects, AttributeCodingMethod.Orthogonal }
            };
            // byoExcludedAtts collects indexes of attributes left out of BYO. useEffectsCoding
            // holds one flag per level across all attributes. omittedLevels gets one entry per
            // attribute.
            var byoExcludedAtts = new List<int>();
            var useEffectsCoding = new List<bool>();
            var omittedLevels = new List<OmittedLevelOption>();
            // Per attribute, the values handed to GetRespondent: the low and high prices for a
            // summed price attribute, and the level codes 1..n for every other attribute.
            var summedPrices = new double[numToKeep][];

            var i = 2; // 0 is the respondent number 1 is min level count

            // Row index 3 is zero-based, which is wrapper row 4, the attribute name header row.
            spreadWrapper.Spread.Sheets[0].Rows[3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
            // Eight times the attribute count; it is passed unchanged to every GetRespondent call.
            var unorderedEffectsCodingLength = numToKeep << 3;
            var anySummedPriceWithIntervals = false;
            // Each pass adds attribute j to the model, adds its level header columns, and moves
            // the running offset i past its columns.
            for (var j = 0; j < attributeLevelOffsets.Length; j++)
            {
                omittedLevels.Add(OmittedLevelOption.NoLevelsOmitted);
                attributeLevelOffsets[j] = i;
                // The summed price branch reads the exercise's analysis model for its low and high
                // values and codes the attribute linearly. The number of count columns it gets
                // depends on the price variation settings.
                if (Exercise.AttributeListManager.Attributes[j].AttributeType == BRASATEC.ZaldeVia.Modules.AcbcAttributeType.SummedPrice)
                {
                    var oExerciseAna = (AcbcExerciseAnalysisModel)oExercise.CreateAnalysisModel();
                    // Summed price contributes exactly two levels (Low and High), so two flags are
                    // added to keep useEffectsCoding aligned with the levels.
                    useEffectsCoding.AddRange(new[] {true, true});
                    table.Add(new ModelAttribute(childList[j].FriendlyLabelOrDisplayTextIfNone, ModelRankOrder.WorstToBest, true));
                    // An empty value list would make the Values[0] and Values[1] reads below
                    // throw, so both prices fall back to zero.
                    if (oExerciseAna.AnalysisAttributeListManager.AttributeList[j].Values.Count == 0)
                    {
                        // this is a programming error instead of a user error... but we don't 
                        // want bad design logic to cause a fatal error
                        summedPrices[j] = new[] {0d, 0d};
                        table[j].Add(new ModelAttributeLevel("Low", 0d));
                        table[j].Add(new ModelAttributeLevel("High", 0d));
                    }
                    else
                    {
                        summedPrices[j] = new[] { oExerciseAna.AnalysisAttributeListManager.AttributeList[j].Values[0], oExerciseAna.AnalysisAttributeListManager.AttributeList[j].Values[1] };
                        table[j].Add(new ModelAttributeLevel("Low", oExerciseAna.AnalysisAttributeListManager.AttributeList[j].Values[0]));
                        table[j].Add(new ModelAttributeLevel("High", oExerciseAna.AnalysisAttributeListManager.AttributeList[j].Values[1]));
                    }
                    // Variations are stored as percent strings and converted to fractions, for
                    // example "20" becomes 0.2.
                    var summedPricingunBelowVariation = NumericHelpers.StringToDouble(Exercise.AttributeListManager.SummedPricing.PriceVariationBelow, false) / 100.0;
                    var summedPricingVariationAbove = NumericHelpers.StringToDouble(Exercise.AttributeListManager.SummedPricing.PriceVariationAbove, false) / 100.0;
                    summedPriceIndex = j;
                    // Both variations zero gives one "0% to 0%" column. This branch is also the
                    // only place anySummedPriceWithIntervals becomes true, and that flag later
                    // decides whether price levels are read for the D-efficiency design.
                    if (Math.Abs(summedPricingunBelowVariation - 0) < double.Epsilon && Math.Abs(summedPricingVariationAbove - 0) < double.Epsilon)
                    {
                        anySummedPriceWithIntervals = true;
                        i += 1;
                        attributeNumLevels[j] = 1;
                        spreadWrapper.MaxCols++;
                        spreadWrapper.SetText(5, spreadWrapper.MaxCols, "0% to 0%");
                        spreadWrapper.SetWordWrap(5, spreadWrapper.MaxCols, true);
                        spreadWrapper.SetCellBorder(5, spreadWrapper.MaxCols, 5, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                    }
                    else
                    {
                        // The range from -below to +above is split into four equal intervals. With
                        // below 0.2 and above 0.2 the width is 0.1 and the headers read -20% to
                        // -10%, -10% to 0%, 0% to 10% and 10% to 20%.
                        var intervalSizePercentRange = (summedPricingVariationAbove + summedPricingunBelowVariation) / 4;
                        var headerStartingValue = -summedPricingunBelowVariation;
                        // we use four intervals
                        i += 4;
                        attributeNumLevels[j] = 4;
                        for (var interval = 0; interval < 4; interval++)
                        {
                            var intervalStart = headerStartingValue;
                            var intervalEnd = headerStartingValue + intervalSizePercentRange;
                            headerStartingValue = headerStartingValue + intervalSizePercentRange;
                            spreadWrapper.MaxCols++;
                            // Header text is built from each interval's start and end, converted
                            // back to percent.
                            spreadWrapper.SetText(5, spreadWrapper.MaxCols, (intervalStart * 100).ToFloatingPointString(15) + "% to " + (intervalEnd * 100).ToFloatingPointString(15) + "%");
                            spreadWrapper.SetWordWrap(5, spreadWrapper.MaxCols, true);
                            spreadWrapper.SetCellBorder(5, spreadWrapper.MaxCols, 5, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                        }
                    }
                    // Summed price is coded linearly, while every other attribute is effects
                    // coded (part-worths).
                    table.AttributeCodingMethods.Add(j, ModelCoding.Linear);
                }
                else
                {
                    // Non-price attributes get one column per level, integer level codes 1..n, and
                    // part-worth coding.
                    var attribute = (AcbcAttribute)Exercise.AttributeListManager.Attributes[j];
                    // tell the analysis component how the exercise asked with regard to attribute ranking (that is where a preference exists)
                    table.Add(new ModelAttribute(childList[j].FriendlyLabelOrDisplayTextIfNone, attribute.PreferenceOrder, false));
                    // Attributes not offered in BYO are listed so the estimation can treat them
                    // separately. Their levels are also flagged false in useEffectsCoding.
                    if (!attribute.IncludeInByo) { byoExcludedAtts.Add(j); }
                    var childLevelList = listManager.GetParentListByName(oExercise.AttributeListManager.Attributes[j].LevelListName);
                    var keepLevels = childLevelList.Count;
                    childLevelList = ListManager.GetParentListByName(oExercise.AttributeListManager.Attributes[j].LevelListName);
                    // The running offset moves past this attribute's levels; for example, if this
                    // attribute starts at offset 2 and has 3 levels, the next one starts at 5.
                    i += keepLevels;
                    attributeNumLevels[j] = keepLevels;
                    summedPrices[j] = new double[keepLevels];
                    for (var k = 0; k < keepLevels; k++)
                    {
                        // Level codes are 1-based, and the same code is given to the model level
                        // below.
                        summedPrices[j][k] = k + 1;
                        useEffectsCoding.Add(attribute.IncludeInByo);
                        var level = childLevelList[k];
                        spreadWrapper.MaxCols++;
                        spreadWrapper.SetText(5, spreadWrapper.MaxCols, level.FriendlyLabelOrDisplayTextIfNone);
                        spreadWrapper.SetWordWrap(5, spreadWrapper.MaxCols, true);
                        spreadWrapper.SetCellBorder(5, spreadWrapper.MaxCols, 5, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                        table[j].Add(new ModelAttributeLevel(level.FriendlyLabelOrDisplayTextIfNone, k + 1));
                    }
                    table.AttributeCodingMethods.Add(j, ModelCoding.PartWorth);
                }
                // Header row 4 shows the attribute name over a span as wide as its level columns;
                // attributeLevelOffsets[j] + 1 converts the row-array index to a spreadsheet
                // column.
                spreadWrapper.SetHeader(4, attributeLevelOffsets[j] + 1, childList[j].FriendlyLabelOrDisplayTextIfNone);
                spreadWrapper.AddCellSpan(4, attributeLevelOffsets[j] + 1, 1, attributeNumLevels[j]);
                spreadWrapper.SetWordWrap(4, attributeLevelOffsets[j] + 1, true);
                // MaxCols now points at the attribute's last level column, so these borders close
                // off the right edge of the attribute's block.
                spreadWrapper.SetCellBorder(4, spreadWrapper.MaxCols, spreadWrapper.MaxRows, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
                spreadWrapper.SetCellBorder(4, attributeLevelOffsets[j] + 1, 4, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
                spreadWrapper.SetCellBorder(5, spreadWrapper.MaxCols, 5, spreadWrapper.MaxCols, EFarPointCellBorderStyleIndex.Enum.RIGHT | EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                // Attributes at even positions get a shaded background from the header row to the
                // bottom, so neighbouring attributes are easy to tell apart; the zero-based Cells
                // range covers exactly this attribute's columns.
                if ((j & 1) == 0) { spreadWrapper.Spread.Sheets[0].Cells[3, attributeLevelOffsets[j], spreadWrapper.MaxRows - 1, attributeLevelOffsets[j] + attributeNumLevels[j] - 1].BackColor = SystemColors.ButtonFace; }
            }
            // Interaction pairs whose two items are equal are skipped; every other pair becomes an
            // interaction in the model.
            foreach (var effect in oExercise.TestDesignSettings.Effects.Where(pair => pair.Item1 != pair.Item2)) { table.AddInteraction(effect.Item1, effect.Item2); }
            var respondents = new List<Analysis.ACBC.Respondent>();
            // One count row per test respondent. An entry stays null when GetRespondent returns
            // null, and later loops skip those entries.
            var resp = new int[Exercise.TestDesignSettings.Respondents][];
            var jss = new JavaScriptSerializer();
            var details = new AcbcRespRecHelper
            {
                ExerciseName = oExercise.Name
            };
            // These stay null unless a no-prohibitions exercise is given; the second respondent
            // list is built from the same data rows against that exercise.
            List<Analysis.ACBC.Respondent> oIdealRespondents = null;
            AcbcRespRecHelper idealDetails = null;
            if (oNoProhibEx != null)
            {
                oIdealRespondents = new List<Analysis.ACBC.Respondent>();
                idealDetails = new AcbcRespRecHelper
                {
                    ExerciseName = oNoProhibEx.Name
                };

            }
            // This pass fills the first half of the progress bar, from 0 to 50.
            for (var j = 0; j < Exercise.TestDesignSettings.Respondents; j++)
            {
                oCallback.SendProgress(NumericHelpers.ToPercentage(j + 1, Exercise.TestDesignSettings.Respondents, 50));
                var respondent = GetRespondent(testdata.Rows[j], useEffectsCoding, summedPrices,
                    numToKeep, oExercise, details, jss, unorderedEffectsCodingLength);
                // Only respondents that could be built are counted. The ideal respondent is built
                // only in that case, so both lists stay the same length and in the same order.
                if (respondent != null)
                {
                    respondents.Add(respondent);
                    if (oNoProhibEx != null)
                    {
                        respondent = GetRespondent(testdata.Rows[j], useEffectsCoding, summedPrices,
                            numToKeep, oNoProhibEx, idealDetails, jss, unorderedEffectsCodingLength);
                        oIdealRespondents.Add(respondent);
                    }
                    // Row layout: index 0 is the respondent number, index 1 the minimum count, and
                    // the level counts follow at each attribute's offset; the length equals the
                    // number of columns on the sheet.
                    var row = new int[spreadWrapper.MaxCols];
                    row[0] = (int)testdata.Rows[j].Field<long>("sys_RespNum");
                    var key = "sys_ACBC_" + oExercise.Name + "_levelCnt1";
                    // Without a level count entry the row keeps zeros, so its minimum is 0 and it
                    // sorts first.
                    if (testdata.Rows[j].NotEmpty(key))
                    {
                        var levelCountsJson = testdata.Rows[j].Field<string>("sys_ACBC_" + oExercise.Name + "_levelCnt1");
                        // The JSON is a jagged array with one count array per attribute, in
                        // attribute order.
                        var levelCounts = jss.Deserialize<int[][]>(levelCountsJson);
                        for (var k = 0; k < numToKeep; k++)
                        {
                            // Each attribute's counts are copied to the attribute's offset in the
                            // row.
                            Array.Copy(levelCounts[k], 0, row, attributeLevelOffsets[k], levelCounts[k].Length);

                        }
                        // The minimum over all level columns only, skipping the respondent number
                        // and the minimum slot itself; for counts {3, 2, 4} the result is 2.
                        row[1] = new ReadOnlyCollection<int>(row).Skip(2).Min();
                    }
                    resp[j] = row;
                }
            }
            // The report flag is set only when at least one respondent was built.
            if (respondents.Count > 0)
            {
                showTestDesignReport = true;
            }
            else
            {
                // Nothing beyond the Level Counts layout is produced when no respondent was built.
                return;
            }

            // First data row, directly under the headers set at row 5.
            var respRow = 6;
            // Rows are written in ascending order of their minimum count, so the respondents with
            // the weakest coverage appear first.
            foreach (var rowValues in resp.Where(rec => rec != null).OrderBy(rec => rec[1]))
            {
                // This pass fills the second half of the progress bar, from 50 to 100; respRow - 5
                // counts rows from 1.
                oCallback.SendProgress(50 + NumericHelpers.ToPercentage(respRow - 5, respondents.Count, 50));
                spreadWrapper.SetLong(respRow, 1, rowValues[0]);
                // Value j goes to spreadsheet column j + 1. Colouring also applies to the minimum
                // column, but not to the respondent number.
                for (var j = 1; j < rowValues.Length; j++)
                {
                    spreadWrapper.SetLong(respRow, j + 1, rowValues[j]);
                    // Cells is zero-based, so [respRow - 1, j] is the same cell that SetLong just
                    // wrote at (respRow, j + 1). Values below 2 turn red and values of exactly 2
                    // turn yellow.
                    if (rowValues[j] < 2)
                    {
                        spreadWrapper.Spread.ActiveSheet.Cells[respRow - 1, j].BackColor = Color.Red;
                    }
                    else if (rowValues[j] == 2)
                    {
                        spreadWrapper.Spread.ActiveSheet.Cells[respRow - 1, j].BackColor = Color.Yellow;
                    }
                }
                respRow++;
            }

            oCallback.SendMessage("Computing aggregate logit standard errors");

            // Switches writes to the second sheet; the header row is row 1, and the label rows
            // start at row 2.
            spreadWrapper.Sheet = 1;
            spreadWrapper.SheetName = "Standard Errors";
            spreadWrapper.Protect = false;
            spreadWrapper.MaxCols = 2;
            spreadWrapper.MaxRows = 1;
            spreadWrapper.ClearHeaders();
            spreadWrapper.SetRowHeight(0, 15.25);
            spreadWrapper.SetColWidth(0, 2);
            spreadWrapper.SetHeader(1, 1, "Attribute Level");
            spreadWrapper.SetColWidth(1, 170);
            spreadWrapper.SetCellBorder(1, 1, 1, 2, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
            spreadWrapper.SetHeader(1, 2, "Standard Errors");
            spreadWrapper.SetColWidth(2, 170);
            // With a comparison run, the sheet gets two more columns, one for the no-prohibitions
            // errors and one for the relative efficiency.
            if (oNoProhibEx != null)
            {
                spreadWrapper.MaxCols += 2;
                spreadWrapper.SetHeader(1, 2, "Standard Errors: Design as specified");
                spreadWrapper.SetHeader(1, 3, "Standard Errors: Without prohibitions");
                spreadWrapper.SetHeader(1, 4, "Relative Efficiency: Design as specified vs. Without Prohibitions");
                spreadWrapper.SetCellBorder(1, 1, 1, 4, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                spreadWrapper.Spread.ActiveSheet.Columns[1].Width = "Standard Errors: Design as specified".GetPreferredWidth();
                spreadWrapper.Spread.ActiveSheet.Columns[2].Width = "Standard Errors: Without prohibitions".GetPreferredWidth();
                spreadWrapper.Spread.ActiveSheet.Columns[3].Width = "Relative Efficiency: Design as specified vs. Without Prohibitions".GetPreferredWidth();
            }
            // The no-prohibitions estimate runs on a separate task so it can proceed alongside the
            // main estimate. It reports to its own DummyReporter rather than to oCallback.
            Task<double[]> noProhibEstimate = null;
            if (oNoProhibEx != null)
            {
                // The second estimate uses the same attribute model, omitted levels and summed
                // price index, but takes the ideal respondents and its own screener check.
                noProhibEstimate = Task<double[]>.Factory.StartNew(() =>
                {
                    var progress = new DummyReporter();

                    return EstimateLogit(table, omittedLevels, summedPriceIndex, byoExcludedAtts, testdata.AsEnumerable().Any(r => HasScreenerData(r, oNoProhibEx)), oIdealRespondents, progress);
                });
            }
            // The main estimate runs on this thread and reports progress to the caller; its result
            // supplies one standard error per parameter, in label order.
            var explodedData = EstimateLogit(table, omittedLevels, summedPriceIndex, byoExcludedAtts, testdata.AsEnumerable().Any(r => HasScreenerData(r, oExercise)), respondents, oCallback);
            double[] errorExploded = null;
            // Parameter labels are taken from the same model and omitted levels as the estimate,
            // one sheet row each.
            var labels = Analysis.ACBC.Build.GetPartiallyExpandedParameterLabels(table, omittedLevels, true).ToList();
            spreadWrapper.MaxRows += labels.Count;
            respRow = 2;
            // Blocks until the background estimate finishes, so both result arrays are ready
            // before the rows are written.
            if (noProhibEstimate != null)
            {
                noProhibEstimate.Wait();
                errorExploded = noProhibEstimate.Result;
            }
            for (var j = 0; j < labels.Count; j++)
            {
                spreadWrapper.SetText(respRow, 1, labels[j]);
                // Labels beyond the end of the estimate array get a label but no values.
                if (j < explodedData.Length)
                {
                    spreadWrapper.SetDouble(respRow, 2, explodedData[j], 4);
                    if (errorExploded != null)
                    {
                        spreadWrapper.SetDouble(respRow, 3, errorExploded[j], 4);
                        // Relative efficiency is the ratio of squared errors, without prohibitions
                        // over as specified; errors of 0.05 and 0.1 give 0.0025 / 0.01 = 25%.
                        spreadWrapper.SetPercent(respRow, 4, (errorExploded[j] * errorExploded[j]) / (explodedData[j] * explodedData[j]), 4);
                    }
                }
                respRow++;
            }
            // Design log rows become a Warnings sheet only when there is at least one row.
            var warningsRead = acbcTestDesign.GetDesignLogData(testDesignPath);
            if (warningsRead.Rows.Count > 0)
            {
                // New sheets are appended at the end and made active before anything is written to
                // them.
                spreadWrapper.SheetCount++;
                spreadWrapper.Sheet = spreadWrapper.SheetCount - 1;
                spreadWrapper.MaxCols = warningsRead.Columns.Count;
                spreadWrapper.MaxRows = 1;
                spreadWrapper.ClearHeaders();
                spreadWrapper.SetColWidth(0, 2);
                spreadWrapper.SetRowHeight(0, 15.25);
                spreadWrapper.SheetName = "Warnings";
                int index;
                // One banner per log column, with the width sized to the column name.
                for (index = 0; index < warningsRead.Columns.Count; index++)
                {
                    spreadWrapper.SetBanner(1, index + 1, warningsRead.Columns[index].ColumnName);
                    spreadWrapper.Spread.ActiveSheet.Columns[index].Width = warningsRead.Columns[index].ColumnName.GetPreferredWidth();
                }
                // The last log column is widened to five times its header width.
                spreadWrapper.Spread.ActiveSheet.Columns[warningsRead.Columns.Count - 1].Width *= 5;
                spreadWrapper.MaxRows += warningsRead.Rows.Count;
                respRow = 2;
                // The first eight log columns are read by position; the first and fourth hold long
                // values and the rest hold strings.
                for (var j = 0; j < warningsRead.Rows.Count; j++)
                {
                    spreadWrapper.SetLong(respRow, 1, (int)warningsRead.Rows[j].Field<long>(0));
                    spreadWrapper.SetText(respRow, 2, warningsRead.Rows[j].Field<string>(1));
                    spreadWrapper.SetText(respRow, 3, warningsRead.Rows[j].Field<string>(2));
                    spreadWrapper.SetLong(respRow, 4, (int)warningsRead.Rows[j].Field<long>(3));
                    spreadWrapper.SetText(respRow, 5, warningsRead.Rows[j].Field<string>(4));
                    spreadWrapper.SetText(respRow, 6, warningsRead.Rows[j].Field<string>(5));
                    spreadWrapper.SetText(respRow, 7, warningsRead.Rows[j].Field<string>(6));
                    spreadWrapper.SetText(respRow, 8, warningsRead.Rows[j].Field<string>(7));
                    respRow++;
                }
            }

            // Points the admin API at the local test server's port for the test design survey,
            // using the study's admin credentials.
            var url = string.Format("http://localhost:{0}/{1}/cgi-bin", BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, "ACBC Test Design");
            var surveyManager = new AdminModuleApiProvider(new RestHandler(), GlobalVariablesSingleton.Study.Name,
                url, GlobalVariablesSingleton.Study.ServerSettings.AdminUser.UserName, GlobalVariablesSingleton.Study.ServerSettings.AdminUser.Password);
            // Blocks on the asynchronous call; the server logs are shown only if the call succeeds
            // and reports new entries.
            var newErrors = surveyManager.NewErrorsExist().ConfigureAwait(false).GetAwaiter().GetResult();
            var showServerLogs = newErrors.IsSuccess && newErrors.NewLogsExist;

            // The Errors sheet is created when the server has new logs or the design produced
            // error text.
            if (showServerLogs || !string.IsNullOrEmpty(acbcTestDesign.Errors))
            {
                spreadWrapper.SheetCount++;
                spreadWrapper.Sheet = spreadWrapper.SheetCount - 1;
                spreadWrapper.SheetName = "Errors";
                spreadWrapper.MaxCols = 1;
                spreadWrapper.MaxRows = 0;
                spreadWrapper.ClearHeaders();
                spreadWrapper.SetColWidth(0, 2);
                spreadWrapper.SetRowHeight(0, 15.25);
                spreadWrapper.SetColWidth(1, 900);
                // Each line of the error text becomes one row. MaxRows starts at 0 and grows by
                // one before each write, so every line goes to the new last row.
                if (acbcTestDesign.Errors.Length > 0)
                {
                    using (var sr = new StringReader(acbcTestDesign.Errors))
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            spreadWrapper.MaxRows++;
                            spreadWrapper.SetText(spreadWrapper.MaxRows, 1, line);
                            line = sr.ReadLine();
                        }
                    }
                }
                // Server log messages follow the design errors in the same column; a failed log
                // request adds nothing.
                if (showServerLogs)
                {
                    var serverLogsResult = surveyManager.GetSurveyLogs(true, false, false, true).ConfigureAwait(false).GetAwaiter().GetResult();
                    if (serverLogsResult.IsSuccess)
                    {
                        foreach (var log in serverLogsResult.Logs)
                        {
                            spreadWrapper.MaxRows++;
                            spreadWrapper.SetText(spreadWrapper.MaxRows, 1, log.Message);
                        }
                    }
                }
            }
            // Always appended once this point is reached, with one row per configured respondent
            // under a single header row.
            spreadWrapper.SheetCount++;
            spreadWrapper.Sheet = spreadWrapper.SheetCount - 1;
            spreadWrapper.SheetName = "D-Efficiency";
            
            spreadWrapper.MaxCols = 3;
            spreadWrapper.MaxRows = 1 + Exercise.TestDesignSettings.Respondents;
            spreadWrapper.ClearHeaders();
            spreadWrapper.SetRowHeight(0, 15.25);
            spreadWrapper.SetColWidth(0, 2);
            spreadWrapper.SetHeader(1, 1, "Respondent Number");
            spreadWrapper.SetColWidth(1, 170);
            spreadWrapper.SetHeader(1, 2, "D-Efficiency w/BYO");
            spreadWrapper.SetColWidth(2, 170);
            spreadWrapper.SetHeader(1, 3, "D-Efficiency w/o BYO");
            spreadWrapper.SetColWidth(3, 170);
            spreadWrapper.SetCellBorder(1, 1, 1, 3, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);

            // Per-respondent work lists, cleared or rebuilt on each pass. byoRow keeps slot 0 free
            // so BYO levels line up with the card rows, whose attribute values start at index 1.
            var logLevelsOnly = new List<double[]>();
            respRow = 2;
            var byoRow = new double[numToKeep + 1];
            var summedLogPriceLevels = new List<int>();
            var logLevels = new List<int[]>();
            // Name of the data column that holds each respondent's comma-separated BYO choices.
            var keyToDesign = details.GetSysByoKey();
            var count = 0;
            for (var j = 0; j < Exercise.TestDesignSettings.Respondents; j++)
            {
                // Cancelling stops the report here, so the D-Efficiency and Individual-Data sheets
                // are left unfinished.
                if (oCallback.CheckForCancel()) { return; }

                // Respondents that could not be built are skipped; count only counts the processed
                // ones, so progress reaches 100 at the last of them.
                if (resp[j] == null) { continue; }
                count++;

                var rowData = testdata.Rows[j];
                oCallback.SendMessage("Computing D-Efficiency for respondent " + resp[j][0]);
                oCallback.SendProgress(NumericHelpers.ToPercentage(count, respondents.Count, 100));

                logLevelsOnly.Clear();
                summedLogPriceLevels.Clear();

                // The BYO text is split on commas and parsed to numbers, for example "2,1,3"
                // becomes {2, 1, 3}.
                var byoLevels = rowData.Field<string>(keyToDesign).Split(',').Select(s => NumericHelpers.StringToDouble(s, false)).ToArray();
                Array.Copy(byoLevels, 0, byoRow, 1, byoLevels.Length);
                logLevelsOnly.Add(byoRow);

                // The design cards are stored as JSON rows; in each row, index 0 is used as the
                // price index and index x + 1 holds attribute x's level.
                if (rowData.NotEmpty(details.GetDesignKey(1))) { logLevelsOnly.AddRange(jss.Deserialize<double[][]>(rowData.Field<string>(details.GetDesignKey(1)))); }
                // Price levels are read only when the exercise has a summed price and the
                // four-interval branch was taken for it.
                if (summedPriceIndex != -1 && !anySummedPriceWithIntervals && rowData.NotEmpty(details.GetPriceLevelsKey(1))) { summedLogPriceLevels.AddRange(jss.Deserialize<int[]>(rowData.Field<string>(details.GetPriceLevelsKey(1)))); }
                logLevels.Clear();
                // Adds one row per level of every attribute except the summed price, each with
                // only that attribute set to its level and every other slot 0. Attributes with 3
                // and 4 levels give 7 rows.
                for (var x = 0; x < numToKeep; x++)
                {
                    if (x != summedPriceIndex)
                    {
                        // Here we need to add at the beginning of logLevels a new int[] for each level (except those from the summed price attribute)
                        // in the attribute.
                        for (var levelsCounter = 0; levelsCounter < attributeNumLevels[x]; levelsCounter++)
                        {
                            var levelRow = new int[numToKeep];
                            levelRow[x] = levelsCounter + 1;
                            logLevels.Add(levelRow);
                        }
                    }
                }
                // Marks where the card rows begin, so the first efficiency can use the cards
                // alone.
                var lastIndx = logLevels.Count;
                // Starts at 1 because entry 0 is the BYO row, which is not turned into a design
                // row here.
                for (var k = 1; k < logLevelsOnly.Count; k++)
                {
                    var levelRow = new int[numToKeep];
                    for (var x = 0; x < numToKeep; x++)
                    {
                        if (x == summedPriceIndex)
                        {
                            // summed price
                            // does not contribute to the design check when there are intervals
                            if (!anySummedPriceWithIntervals)
                            {
                                // The card's first value picks a 1-based entry of the stored price
                                // levels; a value of 3 picks the third stored level.
                                levelRow[x] = summedLogPriceLevels[(int)logLevelsOnly[k][0] - 1];
                            }
                        }
                        else
                        {
                            // Card values are offset by one because slot 0 holds the price index.
                            levelRow[x] = (int)logLevelsOnly[k][x + 1];
                        }
                    }
                    logLevels.Add(levelRow);
                }
                spreadWrapper.SetText(respRow, 1, rowData["sys_RespNum"].ToString());
                // Column 3 (without BYO) codes only the card rows. numRows keeps that row count,
                // and it is reused for the second efficiency.
                var cm = GetAcbcOrthogonalCoding(logLevels.Skip(lastIndx).ToList(), attributeNumLevels);
                var numRows = cm.GetLength(0);
                double result = ComputeEfficiency(cm);
                spreadWrapper.SetDouble(respRow, 3, result, 10);

                // Column 2 (with BYO) codes the per-level rows together with the cards. A
                // determinant of zero or less is reported as an efficiency of 0.
                cm = GetAcbcOrthogonalCoding(logLevels, attributeNumLevels);
                var det = BRASATEC.Analysis.HB.MatrixMath.Determinant(ComputeXpX(cm, cm.GetLength(0), cm.GetLength(1)));
                if (det <= 0) { result = 0.0; }
                else { result = ComputeEfficiency(det, numRows, cm.GetLength(1)); }
                spreadWrapper.SetDouble(respRow, 2, result, 10);

                respRow++;
            }

            // The final sheet copies every test data column, one row per configured respondent
            // under a header row.
            spreadWrapper.SheetCount++;
            spreadWrapper.Sheet = spreadWrapper.SheetCount - 1;
            spreadWrapper.SheetName = "Individual-Data";
            spreadWrapper.MaxCols = testdata.Columns.Count;
            spreadWrapper.MaxRows = 1 + Exercise.TestDesignSettings.Respondents;
            spreadWrapper.ClearHeaders();
            spreadWrapper.SetRowHeight(0, 15.25);
            spreadWrapper.SetColWidth(0, 2);

            spreadWrapper.SetCellBorder(1, 1, 1, testdata.Columns.Count, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
            for (var j = 1; j <= testdata.Columns.Count; j++)
            {
                oCallback.SendMessage("Loading individual data " + testdata.Columns[j - 1].ColumnName);
                oCallback.SendProgress(NumericHelpers.ToPercentage(j, testdata.Columns.Count, 100));
                spreadWrapper.SetHeader(1, j, testdata.Columns[j - 1].ColumnName);
                spreadWrapper.SetColWidth(j, 170);
            }

            // Chooses how to write a cell from its column's DataType. The integer types are
            // written as int, and bool is written as 1 or 0. A column type missing from this map
            // throws KeyNotFoundException when a non-empty cell of that type is reached.
            Dictionary<Type, Action<int, int, DataRow>> cellWriters = new Dictionary<Type, Action<int, int, DataRow>>
            {
                { typeof(float), (row, col, data) => spreadWrapper.SetDouble(row, col, data.Field<float>(col - 1), 5) },
                { typeof(double), (row, col, data) => spreadWrapper.SetDouble(row, col, data.Field<double>(col - 1), 5) },
                { typeof(ulong), (row, col, data) => spreadWrapper.SetLong(row, col, (int)data.Field<ulong>(col - 1)) },
                { typeof(long), (row, col, data) => spreadWrapper.SetLong(row, col, (int)data.Field<long>(col - 1)) },
                { typeof(uint), (row, col, data) => spreadWrapper.SetLong(row, col, (int)data.Field<uint>(col - 1)) },
                { typeof(int), (row, col, data) => spreadWrapper.SetLong(row, col, data.Field<int>(col - 1)) },
                { typeof(ushort), (row, col, data) => spreadWrapper.SetLong(row, col, data.Field<ushort>(col - 1)) },
                { typeof(short), (row, col, data) => spreadWrapper.SetLong(row, col, data.Field<short>(col - 1)) },
                { typeof(bool), (row, col, data) => spreadWrapper.SetLong(row, col, data.Field<bool>(col - 1) ? 1 : 0) },
                { typeof(string), (row, col, data) => spreadWrapper.SetText(row, col, data.Field<string>(col - 1)) }
            }; // dictionary to save if-else cases for each of the datatypes

            // Spreadsheet column j + 1 holds data column j; each writer reads column col - 1 of
            // the row.
            respRow = 2;
            for (var respIdx = 0; respIdx < Exercise.TestDesignSettings.Respondents; respIdx++)
            {
                oCallback.SendMessage("Loading individual data for respondent " + testdata.Rows[respIdx]["sys_RespNum"]);
                oCallback.SendProgress(NumericHelpers.ToPercentage(respIdx + 1, Exercise.TestDesignSettings.Respondents, 100));
                for (var j = 0; j < testdata.Columns.Count; j++)
                {
                    // Empty cells are left blank and are not passed to a writer.
                    if (testdata.Rows[respIdx].NotEmpty(j)) { cellWriters[testdata.Columns[j].DataType](respRow, j + 1, testdata.Rows[respIdx]); }
                }
                respRow++;
            }
            // Switches back to the first sheet so the level counts are the active sheet when the
            // method ends.
            spreadWrapper.Sheet = 0;
        }

        #endregion
    }
}
