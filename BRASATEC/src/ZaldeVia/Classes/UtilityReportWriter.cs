/*
 * Fills a four-sheet spreadsheet with conjoint utility results through FarpointSpreadWrapper: a
 * summary, per-respondent zero-centered diff utilities, per-respondent raw utilities and
 * per-respondent attribute importances. WriteResultsAsync is the entry point and fixes the order
 * of steps. Prep has to run first because the header writers need the parameter labels.
 * RespLoopAsync then fetches each respondent's record, writes one row on each of the three data
 * sheets and feeds the record to the rescaler. WriteSummaryTab runs last because it reads the
 * respondent count and the averages built up during that loop. _respondentCount is never reset, so
 * a second run adds to the first count.
 */
namespace BRASATEC.ZaldeVia.Classes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Interfaces;

using Analysis.Conjoint.Core;
using Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Extensions.Core;

[Obsolete("Refactor to ConjointUtilityReportGenerator")]
public class UtilityReportWriter
{
    /// <summary>
    /// Sheet indices are fixed here: the summary is sheet 0, and the final loop in RespLoopAsync
    /// treats sheets 1 through ImpSheet as the data sheets.
    /// </summary>
    private const int SummarySheet = 0;
    private const int DiffUtilSheet = 1;
    private const int RawUtilSheet = 2;
    private const int ImpSheet = 3;
    private const int SheetCount = 4;
    private const int NumColsSummarySheet = 3;
    private const int NumDecimalPlaces = 5;
    private const int HeaderRow = 1;
    /// <summary>
    /// Each utility sheet starts with three columns (respondent, fit statistic, parameter count),
    /// so parameter values begin at column 4.
    /// </summary>
    private const int NumHeaderColsUtilSheet = 3;
    /// <summary>
    /// Only the respondent column stays frozen when scrolling sideways.
    /// </summary>
    private const int NumHeaderColsFrozen = 1;

    private readonly string _title;
    private readonly IConjointAnalysisModel _analysisModel;
    private readonly IConjointUtilityProvider _utilityProvider;
    private readonly IAttributeModel _attributeModel;
    private readonly string _studyName;
    private readonly string _exerciseName;
    private readonly string _fitStatisticDescription;
    private readonly FarpointSpreadWrapper _farpointSpreadWrapper;
    /// <summary>
    /// Holds the indices of attributes whose coding method is Excluded. These attributes get no
    /// importance column or summary row, but the importance arrays are still indexed by each
    /// attribute's original position.
    /// </summary>
    private readonly int[] _excludedAtts;
    /// <summary>
    /// Accumulates every respondent's utilities during RespLoopAsync so that WriteSummaryTab can
    /// read averages and standard deviations from it.
    /// </summary>
    private readonly ConjointUtilityRescaler _utilityRescaler;
    private readonly bool _hasNoneOption;

    /// <summary>
    /// Stays null until Prep fills it from the utility provider's model.
    /// </summary>
    private string[] _parameterLabels;
    private int _respondentCount;

    public UtilityReportWriter(string title, IConjointAnalysisModel analysisModel,
        IConjointUtilityProvider utilityDataProvider, IAttributeModel attributeModel, string studyName, string exerciseName, string fitStatisticDescription,
        FarpointSpreadWrapper farpointSpreadWrapper)
    {
        this._title = title;
        this._analysisModel = analysisModel;
        this._utilityProvider = utilityDataProvider;
        this._attributeModel = attributeModel;
        this._exerciseName = exerciseName;
        this._studyName = studyName;
        this._fitStatisticDescription = fitStatisticDescription;
        this._farpointSpreadWrapper = farpointSpreadWrapper;

        this._hasNoneOption = this._analysisModel.HasNoneParameter;

        var excludedAtts = new List<int>();
        // For example, with four attributes where only index 2 is Excluded, _excludedAtts is [2],
        // and the importance sheet gets Respondent plus three attribute columns.
        for (var lAtt = 0; lAtt < this._attributeModel.Count; lAtt++)
        {
            if (this._attributeModel.AttributeCodingMethods[lAtt] == AttributeCodingMethod.Excluded)
            {
                excludedAtts.Add(lAtt);
            }
        }

        this._excludedAtts = excludedAtts.ToArray();
        this._utilityRescaler = new ConjointUtilityRescaler(this._attributeModel, this._hasNoneOption);
    }

    public async Task WriteResultsAsync()
    {
        // Must run before PrepUtilSheet, which sizes its columns from _parameterLabels, and before
        // any sheet is selected, because Prep creates the four sheets.
        this.Prep();

        this.PrepUtilSheet(DiffUtilSheet, "Individual Utilities (ZC Diffs)");
        this.PrepUtilSheet(RawUtilSheet, "Individual Utilities (Raw)");

        this.PrepImpSheet();

        // The respondent loop has to finish before the summary is written, because the summary
        // reads _respondentCount and the rescaler's accumulated averages.
        await this.RespLoopAsync().ConfigureAwait(false);
        this.WriteSummaryTab();

        this._farpointSpreadWrapper.ActiveSheetIndex = ImpSheet;
        this._farpointSpreadWrapper.SetColumnAutoWidth(1);
        // lCol starts at 2 because column 1 holds the respondent, and it advances only for
        // included attributes, matching the layout from PrepImpSheet.
        for (int lAtt = 0, lCol = 2; lAtt < this._attributeModel.Count; lAtt++)
        {
            if (!this._excludedAtts.Contains(lAtt))
            {
                this._farpointSpreadWrapper.SetColumnAutoWidth(lCol);
                lCol++;
            }
        }

        this._farpointSpreadWrapper.ActiveSheetIndex = DiffUtilSheet;

        // Auto-sizes columns 1 through the parameter-label count plus 3, which covers the three
        // header columns and every labelled parameter.
        for (var lCol = 0; lCol < this._parameterLabels.Length + 3; lCol++)
        {
            this._farpointSpreadWrapper.SetColumnAutoWidth(lCol + 1);
        }

        this._farpointSpreadWrapper.ActiveSheetIndex = RawUtilSheet;

        for (var lCol = 0; lCol < this._parameterLabels.Length + 3; lCol++)
        {
            this._farpointSpreadWrapper.SetColumnAutoWidth(lCol + 1);
        }
    }

    private void Prep()
    {
        this._parameterLabels = EffectsCodingHelpers.GetExpandedVariableLabels(this._utilityProvider.Model, this._hasNoneOption).ToArray();
        // Four sheets are created here; the protection change applies to whichever sheet is active
        // at this point.
        this._farpointSpreadWrapper.Sheets.Count = SheetCount;
        this._farpointSpreadWrapper.ActiveSheet.Protect = false;
    }

    private void PrepImpSheet()
    {
        this._farpointSpreadWrapper.ActiveSheetIndex = ImpSheet;
        this._farpointSpreadWrapper.ActiveSheet.SheetName = "Individual Importances";

        // The sheet is cut back to just the header row; RespLoopAsync adds the data rows later by
        // growing RowCount.
        this._farpointSpreadWrapper.ActiveSheet.RowCount = HeaderRow;
        this._farpointSpreadWrapper.ActiveSheet.ColumnCount = 1;
        this._farpointSpreadWrapper.SetText(HeaderRow, 1, "Respondent");

        for (int lAtt = 0; lAtt < this._attributeModel.Count; lAtt++)
        {
            if (!this._excludedAtts.Contains(lAtt))
            {
                // Growing ColumnCount by one makes the new count the 1-based index of the column
                // just added. For example, after Respondent in column 1, the first included
                // attribute goes into column 2.
                this._farpointSpreadWrapper.ActiveSheet.ColumnCount++;
                this._farpointSpreadWrapper.SetText(HeaderRow, this._farpointSpreadWrapper.ActiveSheet.ColumnCount,
                    this._attributeModel[lAtt].Label);
            }
        }
    }

    private void PrepUtilSheet(int lSheet, string strSheetName)
    {
        this._farpointSpreadWrapper.ActiveSheetIndex = lSheet;

        this._farpointSpreadWrapper.ActiveSheet.SheetName = strSheetName;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = HeaderRow;
        // For example, ten parameter labels give 13 columns: three header columns plus one per
        // parameter.
        this._farpointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + this._parameterLabels.Length;

        this._farpointSpreadWrapper.SetText(1, 1, "Respondent");
        this._farpointSpreadWrapper.SetText(1, 2, this._fitStatisticDescription);
        this._farpointSpreadWrapper.SetText(1, 3, "Num Parameters");

        for (int lCol = 0; lCol < this._parameterLabels.Length; lCol++)
        {
            this._farpointSpreadWrapper.SetText(HeaderRow, NumHeaderColsUtilSheet + lCol + 1, this._parameterLabels[lCol]);
        }
    }

    private async Task RespLoopAsync()
    {
        // The row counter starts at the header row and goes up before each respondent is written,
        // so the first respondent lands on row 2.
        int lRow = HeaderRow;

        // Respondent ids are fetched once, and records are then awaited one at a time in id order,
        // without cancellation.
        string[] respondentIds = (await this._utilityProvider.GetRespondentIdsAsync(System.Threading.CancellationToken.None).ConfigureAwait(false)).AsArray();
        for (int i = 0; i < respondentIds.Length; i++)
        {
            UtilityRecord record = await this._utilityProvider.GetUtilitiesAsync(respondentIds[i], System.Threading.CancellationToken.None).ConfigureAwait(false);
            int lNumParms = record.Utilities.Length;
            double lFit = record.Fit;

            // Every record is added to the rescaler and counted, so the summary averages cover all
            // respondents written to the sheets.
            this._utilityRescaler.AddRecord(record.Utilities, 1);
            this._respondentCount++;

            lRow++;
            this._farpointSpreadWrapper.ActiveSheetIndex = ImpSheet;
            this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;

            // Importances are indexed by attribute position, excluded ones included, and are
            // written multiplied by 100; for example, 0.234 is shown as 23.4.
            double[] importances = ConjointUtilityRescaler.GetImportances(
                this._attributeModel,
                record.Utilities);

            int lCol = 1;
            this._farpointSpreadWrapper.SetText(lRow, lCol, record.ID);

            for (int lAtt = 0; lAtt < this._attributeModel.Count; lAtt++)
            {
                if (!this._excludedAtts.Contains(lAtt))
                {
                    lCol++;
                    this._farpointSpreadWrapper.SetDouble(
                        lRow, lCol, importances[lAtt] * 100, NumDecimalPlaces);
                }
            }

            this._farpointSpreadWrapper.ActiveSheetIndex = RawUtilSheet;
            this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;

            // The raw sheet widens when a respondent has more utilities than the sheet has room
            // for, and never shrinks. For example, 12 utilities need 15 columns, so a 13-column
            // sheet is widened to 15.
            if (NumHeaderColsUtilSheet + lNumParms > this._farpointSpreadWrapper.ActiveSheet.ColumnCount)
            {
                this._farpointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + lNumParms;
            }

            this._farpointSpreadWrapper.SetText(lRow, 1, record.ID);
            this._farpointSpreadWrapper.SetDouble(lRow, 2, lFit, 3);
            // The parameter-count column shows this respondent's own utility count, which can
            // differ between respondents.
            this._farpointSpreadWrapper.SetLong(lRow, 3, record.Utilities.Length);

            for (var lParm = 0; lParm < lNumParms; lParm++)
            {
                this._farpointSpreadWrapper.SetDouble(lRow, NumHeaderColsUtilSheet + lParm + 1, record.Utilities[lParm],
                    NumDecimalPlaces);
            }

            this._farpointSpreadWrapper.ActiveSheetIndex = DiffUtilSheet;
            this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;


            // The rescaled array can differ in length from the raw utilities, so the diff sheet
            // makes its own width check and writes its own count.
            var utilities = ConjointUtilityRescaler.Rescale(
                ConjointUtilityScalingMethod.ZeroCenteredDiffs,
                this._attributeModel,
                this._hasNoneOption,
                record.Utilities);

            if (NumHeaderColsUtilSheet + utilities.Length > this._farpointSpreadWrapper.ActiveSheet.ColumnCount)
            {
                this._farpointSpreadWrapper.ActiveSheet.ColumnCount = NumHeaderColsUtilSheet + utilities.Length;
            }

            this._farpointSpreadWrapper.SetText(lRow, 1, record.ID);
            this._farpointSpreadWrapper.SetDouble(lRow, 2, lFit, 3);
            this._farpointSpreadWrapper.SetLong(lRow, 3, utilities.Length);

            for (var lParm = 0; lParm < utilities.Length; lParm++)
            {
                this._farpointSpreadWrapper.SetDouble(
                    lRow, NumHeaderColsUtilSheet + lParm + 1, utilities[lParm], NumDecimalPlaces);
            }
        }

        // After all rows are written, the three data sheets have their headers cleared and the
        // respondent column and header row frozen; the summary sheet is handled in
        // WriteSummaryTab.
        for (var sheet = 1; sheet <= ImpSheet; sheet++)
        {
            this._farpointSpreadWrapper.ActiveSheetIndex = sheet;
            this._farpointSpreadWrapper.ClearHeaders();

            this._farpointSpreadWrapper.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozen;
            this._farpointSpreadWrapper.ActiveSheet.FrozenRowCount = HeaderRow;
        }
    }

    private void WriteSummaryTab()
    {
        this._farpointSpreadWrapper.ActiveSheetIndex = SummarySheet;
        this._farpointSpreadWrapper.ActiveSheet.SheetName = "Summary";

        // The summary is rebuilt from zero rows, with RowCount grown before each row is written.
        this._farpointSpreadWrapper.ActiveSheet.RowCount = 0;
        this._farpointSpreadWrapper.ActiveSheet.ColumnCount = NumColsSummarySheet;

        this._farpointSpreadWrapper.SetColWidth(0, 2);
        this._farpointSpreadWrapper.SetColWidth(1, 320);
        this._farpointSpreadWrapper.SetColWidth(2, 170);
        this._farpointSpreadWrapper.SetColWidth(3, 170);

        int lRow = 1;

        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        this._farpointSpreadWrapper.SetHeader(lRow, 1, this._title + " Results Summary");
        // The title cell spans all three summary columns.
        this._farpointSpreadWrapper.AddCellSpan(lRow, 1, 1, this._farpointSpreadWrapper.ActiveSheet.ColumnCount);

        // These two steps leave an empty spacer row before the study details.
        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        this._farpointSpreadWrapper.SetHeader(lRow, 1, "Study Name");
        this._farpointSpreadWrapper.SetTextRight(lRow, 2, this._studyName);

        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        this._farpointSpreadWrapper.SetHeader(lRow, 1, "Exercise Name");
        this._farpointSpreadWrapper.SetTextRight(lRow, 2, this._exerciseName);

        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        this._farpointSpreadWrapper.SetHeader(lRow, 1, "Number of Respondents");
        this._farpointSpreadWrapper.SetLong(lRow, 2, this._respondentCount);

        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;

        this._farpointSpreadWrapper.SetHeader(lRow, 1, "Average Utilities (Zero-Centered Diffs)");
        this._farpointSpreadWrapper.SetHeader(lRow, 2, "Average Utilities");
        this._farpointSpreadWrapper.SetHeader(lRow, 3, "Standard Deviation");

        // The averages and standard deviations are in the same parameter order as
        // _parameterLabels, which supplies each row's label.
        this._utilityRescaler.GetAverageUtilities(ConjointUtilityScalingMethod.ZeroCenteredDiffs, out double[] averageUtilities, out double[] stdDevs);

        for (var lParm = 0; lParm < this._parameterLabels.Length; lParm++)
        {
            lRow++;
            this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
            this._farpointSpreadWrapper.SetText(lRow, 1, this._parameterLabels[lParm]);
            this._farpointSpreadWrapper.SetDouble(lRow, 2, averageUtilities[lParm], NumDecimalPlaces);
            this._farpointSpreadWrapper.SetDouble(lRow, 3, stdDevs[lParm], NumDecimalPlaces);
        }

        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;
        lRow++;
        this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;

        this._farpointSpreadWrapper.SetHeader(lRow, 1, "Average Importances");
        this._farpointSpreadWrapper.SetHeader(lRow, 2, "Average Importances");
        this._farpointSpreadWrapper.SetHeader(lRow, 3, "Standard Deviation");

        this._utilityRescaler.GetAverageImportances(out double[] importances, out double[] stdDevImportances);

        // Excluded attributes are skipped here too, while importances and stdDevImportances are
        // still read at the attribute's original index.
        for (var lAtt = 0; lAtt < this._attributeModel.Count; lAtt++)
        {
            if (!this._excludedAtts.Contains(lAtt))
            {
                lRow++;
                this._farpointSpreadWrapper.ActiveSheet.RowCount = lRow;

                this._farpointSpreadWrapper.SetText(lRow, 1, this._attributeModel[lAtt].Label);
                // Multiplied by 100 so the summary matches the scale used on the importance sheet.
                this._farpointSpreadWrapper.SetDouble(lRow, 2, importances[lAtt] * 100, NumDecimalPlaces);
                this._farpointSpreadWrapper.SetDouble(lRow, 3, stdDevImportances[lAtt] * 100, NumDecimalPlaces);
            }
        }

        this._farpointSpreadWrapper.ClearHeaders();
    }
}
