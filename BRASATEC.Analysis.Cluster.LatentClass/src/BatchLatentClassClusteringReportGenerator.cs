/*
 * Writes a multi-tab report for a batch latent class clustering run that holds one fitted solution
 * per group count from MinGroups to MaxGroups. Generate checks its arguments and calls
 * BeginWriting. It then writes a Summary tab comparing fit statistics and memberships across group
 * counts, and one tab per group count with cluster sizes and means. Next it hands the solutions to
 * the shared reproducibility, tabulation and separation generators, and it ends with a Settings
 * tab before FinishedWriting. Group counts absent from ResultsByGroupCount appear as "N/A" or an
 * italic note in the Summary and per-group tabs, while the shared generators receive only the
 * counts that have results. Cells land at the grid's current position, so the order of Write,
 * NextColumn, LineFeed and AddTab calls is what lays out each table.
 */
namespace BRASATEC.Analysis.Cluster.LatentClass;

using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Extensions.Core;

/// <summary>
/// Generates reports for batch latent class clustering analysis.
/// </summary>
public static class BatchLatentClassClusteringReportGenerator
{
  /// <summary>
  /// Generates a report for the given batch latent class clustering results.
  /// </summary>
  /// <param name="reportGrid"> The report grid to write to. </param>
  /// <param name="results"> The batch results. </param>
  /// <param name="provider"> The original clustering data. </param>
  /// <param name="settings"> The settings used for the analysis. </param>
  public static void Generate(
    IReportGrid reportGrid,
    BatchLatentClassClusterResults results,
    IClusteringDataProvider provider,
    IBatchLatentClassSettings settings)
  {
    // All four checks run before BeginWriting, so a null argument throws before any tab or cell
    // has been written.
    if (reportGrid == null) throw new ArgumentNullException(nameof(reportGrid));
    if (results == null) throw new ArgumentNullException(nameof(results));
    if (provider == null) throw new ArgumentNullException(nameof(provider));
    if (settings == null) throw new ArgumentNullException(nameof(settings));

    reportGrid.BeginWriting(false, "");

    reportGrid.AddTab("Summary");
    // The title carries the local date and time in the current culture's short formats, taken when
    // the report is generated rather than when the analysis ran.
    reportGrid.Write(
      value: "Latent Class Clustering (" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ")",
      style: ReportGridCellStyles.DefaultValue,
      fontStyles: ReportGridFontStyles.Bold);
    reportGrid.LineFeed(2);

    reportGrid.Write("Model Fit", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Bold);
    reportGrid.LineFeed(1);
    // Skipping one column leaves the cell above the row labels empty, so each "N Groups" header
    // sits over its values. For example, with MinGroups 2 and MaxGroups 4, the headers fill
    // columns two to four and each statistic row below writes its label plus three values.
    reportGrid.NextColumn(1);
    // If MinGroups exceeds MaxGroups, this and every other range loop runs zero times, leaving
    // only labels and the Settings values.
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
      reportGrid.Write(string.Format("{0} Groups", i), style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1); 
    
    reportGrid.Write("BIC", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
    {
      // Each statistic row walks the same range as the header, and a missing group count still
      // writes "N/A", so a missing solution cannot shift later values under the wrong header.
      if (results.ResultsByGroupCount.TryGetValue(i, out LatentClassClusterResults? result))
        reportGrid.Write(result.BIC, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      else
        reportGrid.Write("N/A", style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    }
    reportGrid.LineFeed(1);
    
    reportGrid.Write("Log-Likelihood", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
    {
      if (results.ResultsByGroupCount.TryGetValue(i, out LatentClassClusterResults? result))
        reportGrid.Write(result.LogLikelihood, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      else
        reportGrid.Write("N/A", style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    }
    reportGrid.LineFeed(1);
    
    reportGrid.Write("Degrees of Freedom", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
    {
      if (results.ResultsByGroupCount.TryGetValue(i, out LatentClassClusterResults? result))
        reportGrid.Write(result.DegreesOfFreedom, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      else
        reportGrid.Write("N/A", style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    }
    reportGrid.LineFeed(1); 
    
    reportGrid.Write("Covariance Model", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
    {
      // The covariance model is shown through its ToDescription text rather than its raw value,
      // matching the per-group tab.
      if (results.ResultsByGroupCount.TryGetValue(i, out LatentClassClusterResults? result))
        reportGrid.Write(result.CovarianceModel.ToDescription(), style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      else
        reportGrid.Write("N/A", style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    }
    reportGrid.LineFeed(2);

    reportGrid.Write("Cluster Membership", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Bold);
    reportGrid.LineFeed(1);
    // Unlike the Model Fit header, this header fills the first column with "ID" instead of
    // skipping it with NextColumn.
    reportGrid.Write("ID", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    for (int i = settings.MinGroups; i <= settings.MaxGroups; i++)
      reportGrid.Write(string.Format("{0} Groups", i), style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);
    // One row per record in provider order. Membership[i] is read by the same position, so every
    // solution's membership must line up index for index with provider.IDs.
    for (int i = 0; i < provider.IDs.Count; ++i)
    {
      reportGrid.Write(provider.IDs[i], style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      for (int j = settings.MinGroups; j <= settings.MaxGroups; j++)
      {
        if (results.ResultsByGroupCount.TryGetValue(j, out LatentClassClusterResults? result))
          reportGrid.Write(result.Membership[i] + 1, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
        else
          reportGrid.Write("N/A", style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      }
      reportGrid.LineFeed(1);
    }

    // One tab is added for every group count in the range, including counts without a solution, so
    // the tab list always mirrors the configured range.
    for (int groups = settings.MinGroups; groups <= settings.MaxGroups; groups++)
    {
      reportGrid.AddTab(string.Format("{0} Groups", groups));
      reportGrid.Write(
        value: string.Format("{0} Group Solution", groups),
        style: ReportGridCellStyles.DefaultValue,
        fontStyles: ReportGridFontStyles.Bold);
      reportGrid.LineFeed(2);

      // A missing solution gets an explanatory line, and continue skips its statistics, its
      // cluster table and the empty-group note.
      if (!results.ResultsByGroupCount.TryGetValue(groups, out LatentClassClusterResults? groupResults))
      {   
        reportGrid.Write(string.Format("No {0} group solution could be estimated.", groups), style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Italic);
        reportGrid.LineFeed(1);
        continue;    
      }
        
      reportGrid.Write("BIC", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.Write(groupResults.BIC, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.LineFeed(1);
      
      reportGrid.Write("Log-Likelihood", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.Write(groupResults.LogLikelihood, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.LineFeed(1);
      
      reportGrid.Write("Degrees of freedom", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.Write(groupResults.DegreesOfFreedom, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.LineFeed(1);
      
      reportGrid.Write("Covariance model", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.Write(groupResults.CovarianceModel.ToDescription(), style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.LineFeed(2);

      // The mean columns follow VariableLabels. Each row later writes Clusters[i] in its own
      // enumeration order, so that order must match the labels for the means to sit under the
      // right variable.
      reportGrid.Write("Cluster", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.Write("Size", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
      foreach (string label in provider.VariableLabels)
        reportGrid.Write(label, style: ReportGridCellStyles.None, fontStyles: ReportGridFontStyles.Regular);
      reportGrid.LineFeed(1);
      var emptyGroups = new List<int>();
      // Clusters are indexed 0 to groups−1 internally and shown as i+1. Size is the member count
      // GetMembersOfGroup returns for that index.
      for (int i = 0; i < groups; ++i)
      {
        int groupSize = groupResults.Membership.GetMembersOfGroup(i).Count;
        // Empty clusters are recorded in the same 1-based numbering as the Cluster column. For
        // example, with three groups and no member in index 1, the list becomes [2].
        if (groupSize == 0) emptyGroups.Add(i + 1);
        reportGrid.Write(string.Format("{0}", i + 1), style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
        reportGrid.Write(groupSize, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
        foreach (double mean in groupResults.Clusters[i])
          reportGrid.Write(mean, style: ReportGridCellStyles.None, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
        reportGrid.LineFeed(1);
      }

      // The note follows the cluster table on the same tab and adds nothing when every cluster has
      // members.
      WriteEmptyGroupNote(reportGrid, emptyGroups);
    }

    // The remaining tabs follow all per-group tabs in this fixed order. The reproducibility and
    // separation tabs depend on settings flags, while tabulation and settings are always added.
    WriteReproducibilityTab(reportGrid, results, settings);
    WriteTabulationTab(reportGrid, results, provider, settings);
    WriteSeparationTab(reportGrid, results, provider, settings);
    WriteSettingsTab(reportGrid, settings);

    reportGrid.FinishedWriting();
  }

  /// <summary>
  /// Notes clusters that ended a replication with no members. Latent-class has
  /// no customary empty-cluster warning (unlike k-means), so without this an
  /// empty cluster silently reads as a genuine, modelled class. Writes nothing
  /// when every cluster has at least one member.
  /// </summary>
  private static void WriteEmptyGroupNote(IReportGrid reportGrid, List<int> emptyGroups)
  {
    // An empty list means every cluster has members, so nothing is written, not even the spacing
    // line.
    if (emptyGroups.Count == 0) return;

    // Picks singular or plural wording. For example, [2] gives "Group 2 has no members" and [2, 4]
    // gives "Groups 2, 4 have no members".
    string note = emptyGroups.Count == 1
      ? string.Format("Group {0} has no members", emptyGroups[0])
      : "Groups " + string.Join(", ", emptyGroups) + " have no members";

    // The blank line separates the note from the last cluster row.
    reportGrid.LineFeed(1);
    reportGrid.Write("Note: " + note + ". No record was more likely to belong to it than to any other class, so its means are not a profile of anyone -- read this solution as having fewer groups than requested.",
      style: ReportGridCellStyles.RepeatRowLabelTop,
      fontStyles: ReportGridFontStyles.Italic);
    reportGrid.LineFeed(1);
  }

  private static void WriteReproducibilityTab(IReportGrid reportGrid, BatchLatentClassClusterResults results, IBatchLatentClassSettings settings)
  {
    // When ShowReproducibility is off, no tab is added and no results are read.
    if (!settings.ShowReproducibility) return;

    // These lists are parallel: groupCounts[k] names the solution whose reproducibility is
    // reproductions[k]. Missing group counts are skipped in both lists, so they stay the same
    // length.
    var groupCounts = new List<int>();
    var reproductions = new List<ReplicationReproducibility>();
    for (int groups = settings.MinGroups; groups <= settings.MaxGroups; groups++)
    {
      if (!results.ResultsByGroupCount.TryGetValue(groups, out LatentClassClusterResults? groupResults)) continue;
      groupCounts.Add(groups);
      reproductions.Add(groupResults.Reproducibility);
    }

    // Layout of the reproducibility tab is left to the shared generator, which receives only group
    // counts that have a solution.
    ClusterReproducibilityReportGenerator.WriteReproducibilityTab(reportGrid, groupCounts, reproductions);
  }

  private static void WriteTabulationTab(IReportGrid reportGrid, BatchLatentClassClusterResults results, IClusteringDataProvider provider, IBatchLatentClassSettings settings)
  {
    (List<int> groupCounts, List<GroupMembership> memberships) = CollectSolutions(results, settings);
    // The tabulation tab is written unconditionally and is given the record count from
    // provider.IDs, the same count that drives the Summary membership rows.
    ClusterTabulationReportGenerator.WriteTabulationTab(reportGrid, groupCounts, memberships, provider.IDs.Count);
  }

  private static void WriteSeparationTab(IReportGrid reportGrid, BatchLatentClassClusterResults results, IClusteringDataProvider provider, IBatchLatentClassSettings settings)
  {
    // The flag is checked before CollectSolutions so no lists are built when the tab is not
    // wanted.
    if (!settings.ShowSeparationStatistics) return;
    (List<int> groupCounts, List<GroupMembership> memberships) = CollectSolutions(results, settings);
    ClusterSeparationReportGenerator.WriteSeparationTab(reportGrid, provider, groupCounts, memberships);
  }

  /// <summary>
  /// Gathers the converged solutions across the group-count range in the order
  /// report tabs are later written (the report only ever contains those).
  /// </summary>
  private static (List<int> GroupCounts, List<GroupMembership> Memberships) CollectSolutions(BatchLatentClassClusterResults results, IBatchLatentClassSettings settings)
  {
    // Builds two parallel lists in ascending group count, skipping counts without a solution. For
    // example, MinGroups 2 and MaxGroups 5 with no 4-group result give counts [2, 3, 5] and their
    // three memberships in that order.
    var groupCounts = new List<int>();
    var memberships = new List<GroupMembership>();
    for (int groups = settings.MinGroups; groups <= settings.MaxGroups; groups++)
    {
      if (!results.ResultsByGroupCount.TryGetValue(groups, out LatentClassClusterResults? groupResults)) continue;
      groupCounts.Add(groups);
      memberships.Add(groupResults.Membership);
    }
    return (groupCounts, memberships);
  }

  private static void WriteSettingsTab(IReportGrid reportGrid, IBatchLatentClassSettings settings)
  {
    // The tab echoes the requested settings, including the full group range, even when some group
    // counts produced no solution, so a reader can compare the request with the tabs actually
    // filled.
    reportGrid.AddTab("Settings");

    reportGrid.Write("Minimum number of groups", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.Write(settings.MinGroups, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Maximum number of groups", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.Write(settings.MaxGroups, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Replication count", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.Write(settings.ReplicationCount, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Iteration count", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.Write(settings.IterationCount, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Convergence threshold", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    // The threshold is written as the settings hold it, with no rescaling or rounding applied
    // here.
    reportGrid.Write(settings.ConvergenceThreshold, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1); 

    reportGrid.Write("Best replication criterion", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    // The criterion and covariance structure are passed straight from settings to Write without
    // conversion to description text.
    reportGrid.Write(settings.BestReplicationCriterion, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Covariance structure", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.Write(settings.CovarianceType, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);

    reportGrid.Write("Random seed", style: ReportGridCellStyles.RepeatRowLabelTop, fontStyles: ReportGridFontStyles.Regular);
    // Recording the seed alongside the replication and iteration counts gives the settings a run
    // was made with.
    reportGrid.Write(settings.RandomSeed, style: ReportGridCellStyles.RepeatRowLabelTop, alignment: ReportGridAlignment.RightJustify, fontStyles: ReportGridFontStyles.Regular);
    reportGrid.LineFeed(1);
  }
}
