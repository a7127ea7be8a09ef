/*
 * Writes MaxDiff choices as a dummy-coded CSV design matrix, with one row per coded alternative
 * and a 1/0 Response column. Each constructor stores the item count and options, builds a coded
 * task builder and copies its coded parameter count. It then writes a header whose item columns
 * depend on the anchor method and on whether the builder codes an inferior threshold.
 * AddRespondentAsync codes one respondent and writes every row of each task's X matrix with its Y
 * value. GetReport summarises the running totals, and Close or Dispose releases the writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Files.Writers.MaxDiff.Csv
{
	public class MaxDiffCsvChoiceFileExportDummyCoding : IDisposable
    {
        /// <summary>
        /// Sums the task counts the coded builder returns and is reported as totalTasks by
        /// GetReport. Like the respondent count, it rises only after all of a respondent's rows are
        /// written.
        /// </summary>
        int _expandedTasksWritten;
        int _respondentsWritten;
        CsvStreamWriter _writer;
        readonly MaxDiffCodedBuild _codedBuild;

        public int ItemCount { get; private set; }
        public MaxDiffAnchorMethod AnchorMethod { get; private set; }
        public MaxDiffIncludedResponses Responses { get; private set; }
        public int CodedParameterCount { get; private set; }

        /// <summary>Export all respondents and tasks to a file</summary>
        /// <remarks>Open the file and write the header</remarks>
        /// <param name="fileName">Full path of the output file name</param>
        /// <param name="itemLabels">An array of item labels, one for each item</param>
        public MaxDiffCsvChoiceFileExportDummyCoding(string fileName, IList<string> itemLabels, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo, CultureInfo locale)
        {
            _writer = new CsvFileWriter(fileName, locale);
            // The label count sets the item count, so every item needs exactly one label.
            ItemCount = itemLabels.Count;
            AnchorMethod = anchorMethod;
            Responses = includedResponses;
            _codedBuild = new MaxDiffCodedBuild(ItemCount, anchorMethod, includedResponses, missingItemInfo);
            CodedParameterCount = _codedBuild.CodedParameterCount;
            WriteHeader(itemLabels);
        }

        /// <summary>Export all respondents and tasks to a stream</summary>
        /// <remarks>Write the header</remarks>
        /// <param name="stream">Output stream</param>
        /// <param name="itemLabels">An array of item labels, one for each item</param>
        public MaxDiffCsvChoiceFileExportDummyCoding(Stream stream, IList<string> itemLabels, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo, CultureInfo locale)
        {
            _writer = new CsvStreamWriter(new StreamWriter(stream), locale);
            ItemCount = itemLabels.Count;
            AnchorMethod = anchorMethod;
            Responses = includedResponses;
            _codedBuild = new MaxDiffCodedBuild(ItemCount, anchorMethod, includedResponses, missingItemInfo);
            CodedParameterCount = _codedBuild.CodedParameterCount;
            WriteHeader(itemLabels);
        }

        /// <summary>
        /// The column layout is ID, Task, Concept, item columns, an optional InferiorThreshold and
        /// Response. For the file to stay rectangular, each X matrix from the builder must have as
        /// many columns as the item and threshold columns written here.
        /// </summary>
        void WriteHeader(IList<string> itemLabels)
        {
            var row = new List<string>();
            row.AddRange(new[] { "ID", "Task", "Concept" });

            // Without an anchor the last item is the reference and gets no column, so the header
            // matches a design matrix with one fewer item column. With 5 labels only the first 4
            // become columns.
            if (AnchorMethod == MaxDiffAnchorMethod.None)
            {
                for (var item = 0; item < itemLabels.Count - 1; ++item)
                    row.Add(itemLabels[item]);
            }
            else
            {
                // With an anchor every item gets a column, so 5 labels give 5 item columns.
                for (var item = 0; item < itemLabels.Count; ++item)
                    row.Add(itemLabels[item]);
            }

            // The builder decides whether a threshold parameter is coded; the header adds its
            // column only in that case.
            if (_codedBuild.HasCodedInferiorThresholdParameter)
                row.Add("InferiorThreshold");

            row.Add("Response");

            _writer.WriteRecord(row);
        }

        /// <summary>Add a respondent to the file</summary>
        /// <param name="respondent">Respondent to add</param>
        public async Task<OperationResult> AddRespondentAsync(MaxDiffRespondent respondent)
        {
            try
            {
                var built = await _codedBuild.CodeAsync(respondent);
                // A respondent with no eligible tasks writes nothing and is not counted; a failure
                // result is returned instead.
                if (built.Tasks.Length == 0)
                    return new OperationResult(OperationResultStatus.Failure, "Respondent " + built.ID + " was skipped because there were no eligible tasks.");

                for (var t = 0; t < built.Tasks.Count(); ++t)
                {
                    var task = built.Tasks[t];
                    // Each X row is one coded alternative of the task and becomes its own line;
                    // Concept is that row's one-based number.
                    for (var r = 0; r < task.X.RowCount(); ++r)
                    {
                        var row = new List<string>();
                        row.AddRange(new[] { built.ID, (t + 1).ToString() });
                        row.Add((r + 1).ToString());

                        // Cells are written in column order, so they must line up with the
                        // header's item and threshold columns.
                        for (var c = 0; c < task.X.ColumnCount(); ++c)
                            row.Add(task.X[r][c].ToString());
                        // Only a Y of exactly 1.0 counts as chosen; any other value, such as
                        // 0.999, is written as 0.
                        row.Add(task.Y[r] == 1.0 ? "1" : "0");

                        _writer.WriteRecord(row);
                    }
                }
                // Counts coded tasks, not rows: a task whose X has 4 rows adds 1 here but writes 4
                // lines.
                _expandedTasksWritten += built.Tasks.Length;
                _respondentsWritten++;
            }
            catch (Exception ex)
            {
                // Any exception from coding or writing becomes a failure with its message instead
                // of propagating.
                return new OperationResult(OperationResultStatus.Failure, ex.Message);
            }

            return new OperationResult();
        }

        public bool GetReport(ref int respondentsBuilt, ref int totalTasks, ref string results)
        {
            try
            {
                respondentsBuilt = _respondentsWritten;
                totalTasks = _expandedTasksWritten;

                // The success text is appended to whatever results already held, while each
                // failure text replaces it.
                if (_respondentsWritten > 0 && _expandedTasksWritten > 0)
                    results += string.Format("\nThe file was exported successfully with {0} respondents.\n", _respondentsWritten);
                else if (_respondentsWritten == 0)
                    results = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                else if (_expandedTasksWritten == 0)
                    results = "There were no tasks written for any of the respondents.  The data file may be corrupt, or all tasks were excluded using task filters.";
            }
            catch (Exception ex)
            {
                results = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Close()
        {
            // Clearing the field makes a second Close, or Dispose after Close, do nothing.
            _writer?.Close();
            _writer = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
