/*
 * Builds a four-tab conjoint utility report in a report grid from one utility provider.
 * GenerateReport reads the respondent IDs once, builds a new rescaler and the expanded parameter
 * labels, and stores all three in AsyncLocal fields that the tab writers read. The tabs are then
 * written one after another, in a fixed order, between BeginWriting and FinishedWriting. Each tab
 * fetches every respondent's utilities from the provider again, one respondent at a time. Only the
 * Summary tab adds records to the shared rescaler; the other tabs rescale each record on its own
 * through static rescaler methods.
 */
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using ConjointUtilityRescaler = BRASATEC.ZaldeVia.Classes.ConjointUtilityRescaler;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Analysis;

/// <summary>
/// Provides functionality for generating a conjoint analysis utility report.
/// </summary>
internal static class ConjointUtilityReportGenerator
{
    /// <summary>
    /// Set at the start of every GenerateReport call and read by all tab writers. Each report's
    /// async flow sees only the values it set, so two reports generated at the same time keep
    /// their own state.
    /// </summary>
    private static readonly AsyncLocal<string[]?> _respondentIds = new();
    /// <summary>
    /// Replaced by a new instance on every GenerateReport call, so the averages in one report never
    /// include records added by an earlier report.
    /// </summary>
    private static readonly AsyncLocal<ConjointUtilityRescaler?> _utilityRescaler = new();
    /// <summary>
    /// Column headers for both utility tabs and row labels for the summary averages; the summary
    /// reads as many averages as there are labels.
    /// </summary>
    private static readonly AsyncLocal<string[]?> _parameterLabels = new();
    
    /// <summary>
    /// Generates a report summarizing utility and importance scores from a conjoint analysis utility provider.
    /// </summary>
    /// <param name="title">Title of the report.</param>
    /// <param name="utilityProvider">
    /// A utility provider created from alpha-numerically sort respondent IDs.
    /// </param>
    /// <param name="projectName">Name of the source project.</param>
    /// <param name="exerciseName">Name of the conjoint exercise.</param>
    /// <param name="fitStatisticDescription">Description of the model's fit statistic (if any).</param>
    /// <param name="reportGrid">Grid with which to create the report.</param>
    public static async Task GenerateReport(string title, IConjointUtilityProvider utilityProvider,
        string projectName, string exerciseName, string fitStatisticDescription, IReportGrid reportGrid)
    {
        // The IDs are stored as an array because each tab loops over them again, and the row order
        // in every tab follows the order the provider returns.
        _respondentIds.Value = (await utilityProvider.GetRespondentIdsAsync(CancellationToken.None).ConfigureAwait(false)).AsArray();
        // Built from the same model and None flag as the labels below, so its average arrays can
        // be read by label position.
        _utilityRescaler.Value = new ConjointUtilityRescaler(utilityProvider.Model, utilityProvider.ContainsNoneParameter);
        _parameterLabels.Value = EffectsCodingHelpers.GetExpandedVariableLabels(utilityProvider.Model, utilityProvider.ContainsNoneParameter).ToArray();
        
        // Everything from here until FinishedWriting belongs to one report; tabs appear in the
        // order AddTab is called.
        reportGrid.BeginWriting(false, "");
        
        // Each tab is awaited before the next starts because all writes go to the grid's current
        // tab and position.
        await WriteSummaryTab(title, utilityProvider, utilityProvider.Model,
            projectName, exerciseName, reportGrid).ConfigureAwait(false);
        await WriteZeroCenteredDifferencesTab(utilityProvider, utilityProvider.Model,
            utilityProvider.ContainsNoneParameter, fitStatisticDescription, reportGrid).ConfigureAwait(false);
        // The raw tab writes the provider's utilities unchanged, while the tab before it shows the
        // same records zero-centered.
        await WriteRawUtilitiesTab(utilityProvider, fitStatisticDescription, reportGrid).ConfigureAwait(false);
        await WriteImportancesTab(utilityProvider, utilityProvider.Model, reportGrid).ConfigureAwait(false);

        reportGrid.FinishedWriting();
    }
        
    /// <summary>
    /// Writes the header block, then fills the shared rescaler with every respondent's record
    /// before reading averages from it, so the averages need the loop to finish first.
    /// </summary>
    private static async Task WriteSummaryTab(string title, IConjointUtilityProvider utilityProvider,
        IAttributeModel attributeModel, string projectName, string exerciseName, IReportGrid reportGrid)
    {
        reportGrid.AddTab("Summary");

        reportGrid.Write(title + " Results Summary", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.LineFeed(2);

        reportGrid.Write("Project Name", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write(projectName, alignment: ReportGridAlignment.Right);
        reportGrid.LineFeed(1);

        reportGrid.Write("Exercise Name", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write(exerciseName, alignment: ReportGridAlignment.Right);
        reportGrid.LineFeed(1);

        reportGrid.Write("Respondent Count", fontStyle: ReportGridFontStyles.Bold);
        // The count is the length of the ID array, so a provider with no respondents shows 0.
        reportGrid.Write(_respondentIds.Value!.Length, alignment: ReportGridAlignment.Right);
        reportGrid.LineFeed(2);

        reportGrid.Write("Average Utilities (Zero-Centered Diffs)", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.LineFeed();
        reportGrid.Write("Level", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write("Average Utility", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write("Standard Deviation", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.LineFeed();

        //Compute average utilities.
        foreach (var id in _respondentIds.Value)
        {
            var record = await utilityProvider.GetUtilitiesAsync(id, CancellationToken.None).ConfigureAwait(false);
            _utilityRescaler.Value!.AddRecord(record.Utilities, 1);
        }
        // ZeroCenteredDiffs is the same scaling the per-respondent tab uses, so the averages here
        // match that tab's columns.
        _utilityRescaler.Value!.GetAverageUtilities(ConjointUtilityScalingMethod.ZeroCenteredDiffs, out double[] averageUtilities, out double[] utilityStdevs);

        // The label count decides the number of rows; each index picks the matching average and
        // standard deviation.
        for (int atLevel = 0; atLevel < _parameterLabels.Value!.Length; atLevel++)
        {
            reportGrid.Write(_parameterLabels.Value[atLevel], cellStyle: ReportGridCellStyles.LeftAligned);
            reportGrid.Write(averageUtilities[atLevel], decimals: 5, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.LeftAligned);
            reportGrid.Write(utilityStdevs[atLevel], decimals: 5, alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.LeftAligned);
            reportGrid.LineFeed();
        }
        reportGrid.LineFeed();
        
        reportGrid.Write("Average Importances", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.LineFeed();
        reportGrid.Write("Attribute", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write("Average Importance", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write("Standard Deviation", fontStyle: ReportGridFontStyles.Bold);
        reportGrid.LineFeed();
        
        //Compute average importances.
        _utilityRescaler.Value.GetAverageImportances(out double[] averageImportances, out double[] importanceStdevs);

        // Importance arrays are indexed by attribute position, so a skipped Excluded attribute
        // still takes its slot and the rows that follow stay aligned.
        for (int atAttribute = 0; atAttribute < attributeModel.Count; atAttribute++)
        {
            // Excluded attributes get no row in the summary.
            if (attributeModel.AttributeCodingMethods[atAttribute] == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded)
                continue;
                
            // The attribute's label becomes the row name, and its importance and spread are shown
            // as percentages with two decimals.
            reportGrid.Write(attributeModel[atAttribute].Label);
            reportGrid.Write(averageImportances[atAttribute], contentType: ReportGridContentType.Percentage, decimals: 2,
                alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.LeftAligned);
            reportGrid.Write(importanceStdevs[atAttribute], contentType: ReportGridContentType.Percentage, decimals: 2,
                alignment: ReportGridAlignment.Right, cellStyle: ReportGridCellStyles.LeftAligned);
            reportGrid.LineFeed();
        }
    }

    /// <summary>
    /// Writes one row per respondent with the ID, the fit value and that respondent's zero-centered
    /// utilities, computed on their own rather than taken from the shared rescaler.
    /// </summary>
    private static async Task WriteZeroCenteredDifferencesTab(IConjointUtilityProvider utilityProvider,
        IAttributeModel attributeModel, bool hasNoneOption, string fitStatisticDescription, IReportGrid reportGrid)
    {
        reportGrid.AddTab("Respondent Utilities (ZC Diffs)");
        
        // One frozen row and one frozen column match the single header row and the ID column
        // written below.
        reportGrid.SetFrozenRowColumnCounts(1, 1);

        reportGrid.Write("ID", cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        // The fit column's header is whatever description the caller passed, so an empty string
        // leaves this header cell blank.
        reportGrid.Write(fitStatisticDescription, cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        foreach (var label in _parameterLabels.Value!)
        {
            reportGrid.Write(label, cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        }
        reportGrid.LineFeed();

        foreach (var id in _respondentIds.Value!)
        {
            var record = await utilityProvider.GetUtilitiesAsync(id, CancellationToken.None).ConfigureAwait(false);
            // The static Rescale works on a single record and leaves the shared rescaler's
            // accumulated state untouched.
            double[] zeroCenteredDifferences = ConjointUtilityRescaler.Rescale(ConjointUtilityScalingMethod.ZeroCenteredDiffs,
                attributeModel, hasNoneOption, record.Utilities);
                
            reportGrid.Write(id);
            // The fit value is rounded to three decimals; the utilities that follow use five.
            reportGrid.Write(record.Fit, decimals: 3, alignment: ReportGridAlignment.Right);
            for (int at = 0; at < zeroCenteredDifferences.Length; at++)
            {
                reportGrid.Write(zeroCenteredDifferences[at], decimals: 5, alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed();
        }
    }

    /// <summary>
    /// Writes each respondent's utilities exactly as the provider returns them, with the same
    /// header layout as the zero-centered tab.
    /// </summary>
    private static async Task WriteRawUtilitiesTab(IConjointUtilityProvider utilityProvider,
        string fitStatisticDescription, IReportGrid reportGrid)
    {
        reportGrid.AddTab("Respondent Utilities (Raw)");

        reportGrid.SetFrozenRowColumnCounts(1, 1);

        reportGrid.Write("ID", cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        reportGrid.Write(fitStatisticDescription, cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        foreach (var label in _parameterLabels.Value!)
        {
            reportGrid.Write(label, cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        }
        reportGrid.LineFeed();

        foreach (var id in _respondentIds.Value!)
        {
            var record = await utilityProvider.GetUtilitiesAsync(id, CancellationToken.None).ConfigureAwait(false);
            reportGrid.Write(id);
            reportGrid.Write(record.Fit, decimals: 3, alignment: ReportGridAlignment.Right);
            // The row's width follows the length of the record's utility array, not the number of
            // header labels.
            for (int at = 0; at < record.Utilities.Length; at++)
            {
                reportGrid.Write(record.Utilities[at], decimals: 5, alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed();
        }
    }

    /// <summary>
    /// Writes one row per respondent with one importance per position of the array that
    /// GetImportances returns for that record.
    /// </summary>
    private static async Task WriteImportancesTab(IConjointUtilityProvider utilityProvider,
        IAttributeModel attributeModel, IReportGrid reportGrid)
    {
        // Frozen panes are set for each tab separately, so this tab freezes its own header row and
        // ID column.
        reportGrid.AddTab("Respondent Importances");

        reportGrid.SetFrozenRowColumnCounts(1, 1);

        reportGrid.Write("ID", cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        // Headers come from every attribute label, while the summary skips Excluded attributes,
        // so the two lists can differ in length.
        foreach (var label in attributeModel.GetAttributeLabels())
        {
            reportGrid.Write(label, cellStyle: ReportGridCellStyles.LeftAligned, fontStyle: ReportGridFontStyles.Bold);
        }
        reportGrid.LineFeed();

        // This is the fourth pass over all respondents, each fetching the record again from the
        // provider.
        foreach (var id in _respondentIds.Value!)
        {
            var record = await utilityProvider.GetUtilitiesAsync(id, CancellationToken.None).ConfigureAwait(false);
            // Importances come from the raw utilities and the attribute model, one record at a
            // time, without using the shared rescaler.
            var importances = ConjointUtilityRescaler.GetImportances(attributeModel, record.Utilities);
                
            reportGrid.Write(id);
            for (int at = 0; at < importances.Length; at++)
            {
                // Per-respondent importances use five decimals, while the summary averages use
                // two.
                reportGrid.Write(importances[at], contentType: ReportGridContentType.Percentage, decimals: 5, alignment: ReportGridAlignment.Right);
            }
            reportGrid.LineFeed();
        }
    }
}
