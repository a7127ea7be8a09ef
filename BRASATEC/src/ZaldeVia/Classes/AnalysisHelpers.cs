/*
 * Prepares analysis inputs and output locations for a project. GetSettingsSummarySheet writes the
 * model's settings into a report-grid tab, and CreateAnalysisRunOutputPath makes a per-run folder
 * under the project folder. GetDataTable checks the data schema, the numbering column, the
 * required columns, the segment variables and the filters, in that order, and only then loads the
 * filtered respondent list. Each failed check throws, so no respondents are loaded unless every
 * check passes. After loading, the list must have unique numbering (unless told to ignore it) and
 * at least one respondent.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class AnalysisHelpers
    {
        /// <summary>
        /// Builds a two-column table. Each Write fills the next cell of the current row, and
        /// LineFeed ends the row. The table starts with a bold "Setting"/"Value" header row and a
        /// "Study Path" row holding the project file path, followed by one row per settings-summary
        /// pair.
        /// </summary>
        public static void GetSettingsSummarySheet(IReportGrid reportGrid, IConjointAnalysisModel analysisModel, ILighthouseProject lighthouseProject)
        {
            reportGrid.AddTab("Settings Summary");
            reportGrid.Write("Setting", ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.Write("Value", ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Bold, null, null);
            reportGrid.LineFeed();
            reportGrid.Write("Study Path", ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.Write(lighthouseProject.ProjectFilePath, ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Regular, null, null);
            reportGrid.LineFeed();
            // The summary is read through the IAnalysisModel view of the conjoint model. Rows
            // appear in whatever order the dictionary enumerates its pairs.
            IDictionary<string, string> settingsSummary = ((IAnalysisModel)analysisModel).GetSettingsSummary();
            foreach (KeyValuePair<string, string> pair in settingsSummary)
            {
                reportGrid.Write(pair.Key, ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Regular, null, null);
                reportGrid.Write(pair.Value, ReportGridContentType.Text, null, ReportGridAlignment.Main, ReportGridCellStyles.BottomBorder, null, ReportGridFontStyles.Regular, null, null);
                reportGrid.LineFeed();
            }
        }

        /// <summary>
        /// The path is &lt;project folder&gt;/Analysis Runs/&lt;runName&gt;, so runName "Run1"
        /// yields ".../Analysis Runs/Run1". Directory.CreateDirectory creates any missing parent
        /// folders and does not fail when the folder already exists.
        /// </summary>
        public static string CreateAnalysisRunOutputPath(string runName, ILighthouseProject lighthouseProject)
        {
            string analysisRunOutputPath = Path.Combine(lighthouseProject.GetProjectFolder(false), "Analysis Runs", runName);
            var dirInfo = Directory.CreateDirectory(analysisRunOutputPath);
            Directory.CreateDirectory(analysisRunOutputPath);
            // If the folder is marked read-only, it tries to clear that flag. A failure is logged
            // as error 3003 instead of being thrown, so the path is still returned.
            if (dirInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
            {
                try
                {
                    dirInfo.Attributes &= ~FileAttributes.ReadOnly;
                }
                catch (Exception ex)
                {
                    LighthouseApplicationSingleton.Instance.EventLogManager.WriteError($@"Failed to remove read-only attribute from {analysisRunOutputPath}. Please ensure the directory is writable. {ex.Message}", 3003);
                }
            }
            return analysisRunOutputPath;
        }

        /// <summary>
        /// Gets the RespondentDataTable for analysis based on the provided respondent numbering method, columns to check, respondent filter and project filter names.
        /// </summary>
        /// <param name="progress">Implementation of IProgress. Used to report progress messages to the calling thread.</param>
        /// <param name="numbering">Respondent numbering method. Used with the numberingField argument.</param>
        /// <param name="numberingField">
        /// Field name for respondent numbering. Used to for the Other case.
        /// It refers to a field in the response data file.</param>
        /// <param name="columnsToCheckInclude">List of column names that must exist in the response data file.</param>
        /// <param name="segmentsToCheck">List of segment variables associated with the analysis.</param>
        /// <param name="filter">List of filter names to apply to the analysis.</param>
        /// <param name="lighthouseProject">The ILighthouseProject under analysis.</param>
        /// <param name="additionalFilters">An additional predicate used when loading the respondents.</param>
        public static RespondentRecordList GetDataTable(IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate>? progress
                                                      , RespondentNumberingMethod numbering
                                                      , string? numberingField
                                                      , IEnumerable<string> columnsToCheckInclude
                                                      , IEnumerable<string> segmentsToCheck
                                                      , IEnumerable<string>? filter
                                                      , ILighthouseProject lighthouseProject
                                                      , Func<RespondentRecord, bool>? additionalFilters = null
                                                      , bool ignoreUniqueError = false)
        {
            // The timer is disposed when the method exits, so the whole call is timed, including
            // exits by exception.
            using var _ = new Diagnostics.Core.TraceTimer("AnalysisHelpers.GetDataTable()", false);

            // Turns the numbering method into the column that holds respondent numbers. Other uses
            // the caller's numberingField as given, and any method not listed throws
            // NotSupportedException.
            string numberingColName = numbering switch
            {
                RespondentNumberingMethod.Internal => "sys_RespNum",
                RespondentNumberingMethod.Sequential => "sys_SequentialRespNum",
                RespondentNumberingMethod.Other => numberingField!,
                _ => throw new NotSupportedException(),
            };

            var dataTable = lighthouseProject.DataManager.Schema;

            // A schema with no columns means no respondent data has been accumulated, so nothing
            // can be analyzed.
            if (dataTable.Columns.Count == 0)
            {
                throw new Exception("There is no respondent data to analyze. Please accumulate respondent data.");
            }

            //
            // ensure the numbering column exists and
            // is the correct type for respondent numbering (big integer)
            //
            if (numberingColName != "sys_SequentialRespNum")
            {
                // Every numbering column except sys_SequentialRespNum must exist in the schema and
                // be typed long. This includes a numberingField that names some other column.
                if (!dataTable.Columns.Contains(numberingColName))
                {
                    throw new Exception($"The selected respondent number column does not exist in the data file (column {numberingColName}).  Please choose a different respondent numbering method.");
                }
                else if (dataTable.Columns[numberingColName]!.DataType != typeof(long))
                {
                    throw new Exception($"The selected respondent number column is not a valid numeric type (column {numberingColName}).  Please choose a different respondent numbering method.");
                }
            }

            //
            // ensure all the specified columns exist in the table
            //
            foreach (var columnName in columnsToCheckInclude.Where(v => v != "sys_SequentialRespNum"))
            {
                // sys_SequentialRespNum is skipped here as well. The first missing required column
                // throws, and an empty list passes.
                if (!dataTable.Columns.Contains(columnName))
                {
                    throw new Exception($"The column {columnName} does not exist in the data file.  It is a required column.");
                }
            }

            //verify segment variables
            VerifySegmentVariables(segmentsToCheck, lighthouseProject);

            //
            // find any project filters that are in the list of filters we were given but no longer defined in the project file.
            //
            var filterNames = new HashSet<string>(lighthouseProject.FilterManager.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
            // Filter names are matched against project filters without regard to case. A null
            // filter list skips this step. The query is lazy and runs again for Any, Join and
            // Except.
            var missingProjectFilters = filter?.Where(f => !filterNames.Contains(f));
            if (missingProjectFilters != null && missingProjectFilters.Any())
            {
                // The user is only informed; analysis continues without the missing filters.
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The following filters are no longer available and will not be used for analysis:\r\n\r\n{string.Join("\r\n", missingProjectFilters)}",
                           $"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                // Except also drops any duplicate names left in the filter list.
                filter = filter?.Except(missingProjectFilters);
            }

            //verify filters
            var filterErrors = lighthouseProject.FilterManager.VerifyRespFilterLogic(lighthouseProject, filter);
            // Any error in the remaining filter logic stops the run, and the error text gathers
            // every message.
            if (filterErrors.Any())
            {
                throw new Exception("There is a problem with the Respondent Filter logic.  The problem must be fixed to continue.\r\n\r\n" + ErrorQueryResultListExtensions.AggregateMessages(filterErrors));
            }

            // The status message is reported with NaN in place of a progress amount.
            progress?.Report(new(double.NaN, "Applying respondent filter..."));
            var respDT = new RespondentRecordList(lighthouseProject);
            respDT.Load(numbering, numberingColName, filter, additionalFilters, progress);

            // The uniqueness check comes before the empty check, so a non-unique list throws first
            // unless ignoreUniqueError is set.
            if (!ignoreUniqueError && !respDT.HasUniqueNumbering)
            {
                throw new Exception(respDT.UniqueNumberingError);
            }

            // This can happen even when every check passed, for example when the filters or
            // additionalFilters reject every respondent.
            if (respDT.Count == 0)
            {
                throw new Exception("The respondent filter removed all respondents.");
            }

            return respDT;
        }

        /// <summary>
        /// Only project segment variables whose Name exactly (case-sensitively) matches an entry of
        /// colNames are verified. If the project has no segment variables, nothing is checked. All
        /// errors are collected before anything is reported, so the user sees every problem at
        /// once.
        /// </summary>
        private static void VerifySegmentVariables(IEnumerable<string> colNames, ILighthouseProject lighthouseProject)
        {
            var segmentVariables = lighthouseProject.DataManager.SegmentVariables.ToList();
            if (segmentVariables.Count > 0)
            {
                var usedColNames = new HashSet<string>(colNames);
                var errors = new ErrorQueryResultList();
                var filterList = lighthouseProject.FilterManager;
                foreach (var segmentVariable in segmentVariables.Where(s => usedColNames.Contains(s.Name)))
                {
                    SegmentVariableExtensions.VerifySegmentVariable(segmentVariable, filterList, errors, lighthouseProject);
                }

                if (errors.Count > 0)
                {
                    // The full error list is shown in a text report window before throwing. The
                    // exception carries only a generic message.
                    SystemSounds.Exclamation.Play();
                    string message = "The following variables contain errors:\r\n\r\n" + ErrorQueryResultListExtensions.AggregateMessages(errors) + "\r\n\r\nThe problem must be fixed to continue.";
                    var viewModel = new TextReportViewModel("Analysis Errors", message, null, false, null);
                    var reportWindow = new TextReportWindow { DataContext = viewModel };
                    LighthouseApplicationSingleton.Instance.DialogService.Show(reportWindow, true);
                    throw new IgnoredException("There is a problem with segment and weight variables. The problem must be fixed to continue.");
                }
            }
        }
    }
}
