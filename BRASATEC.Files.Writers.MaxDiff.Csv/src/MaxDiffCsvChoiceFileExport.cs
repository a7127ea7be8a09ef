/*
 * Writes MaxDiff choices as a long-format CSV with one row for each item shown in each task.
 * Either constructor opens the target, builds an uncoded task builder from the item count and
 * options, and writes the header at once. Each AddRespondentAsync call runs the builder on one
 * respondent, appends its rows and raises running totals. GetReport turns those totals into a
 * summary message, and Close or Dispose releases the writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Files.Writers.MaxDiff.Csv
{
	public class MaxDiffCsvChoiceFileExport : IDisposable
    {
        /// <summary>
        /// Both totals rise only after all of a respondent's rows are written, so a respondent that
        /// throws part-way leaves its earlier rows in the output but adds nothing to these counts.
        /// </summary>
        int _tasksWritten;
        int _respondentsWritten;
        CsvStreamWriter _writer;
        /// <summary>
        /// Shared by both constructors; it turns each raw respondent into tasks whose item indices
        /// are compared against Best and Worst below.
        /// </summary>
        readonly MaxDiffUncodedBuild _uncodedBuild;

        public int ItemCount { get; private set; }

        /// <summary>Export all respondents and tasks to a file</summary>
        /// <remarks>Open the file and write the header</remarks>
        /// <param name="fileName">Full path of the output file name</param>
        public MaxDiffCsvChoiceFileExport(string fileName, int itemCount, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo, CultureInfo locale)
        {
            _writer = new CsvFileWriter(fileName, locale);
            ItemCount = itemCount;
            _uncodedBuild = new MaxDiffUncodedBuild(itemCount, anchorMethod, includedResponses, missingItemInfo);
            WriteHeader();
        }

        /// <summary>Export all respondents and tasks to a stream</summary>
        /// <remarks>Write the header</remarks>
        /// <param name="stream">Output stream</param>
        public MaxDiffCsvChoiceFileExport(Stream stream, int itemCount, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo, CultureInfo locale)
        {
            _writer = new CsvStreamWriter(new StreamWriter(stream), locale);
            ItemCount = itemCount;
            _uncodedBuild = new MaxDiffUncodedBuild(itemCount, anchorMethod, includedResponses, missingItemInfo);
            WriteHeader();
        }

        void WriteHeader()
        {
            // Five columns, matching the five fields each row in AddRespondentAsync writes.
            _writer.WriteRecord(new[] { "ID", "Set", "Position", "Item", "Response" });
        }

        /// <summary>Add a respondent to the file</summary>
        /// <param name="respondent">Respondent to add</param>
        public async Task<OperationResult> AddRespondentAsync(MaxDiffRespondent respondent)
        {
            try
            {
                var built = await _uncodedBuild.CodeAsync(respondent);
                // A respondent with no eligible tasks writes no rows and is not counted; a failure
                // result is returned instead of an exception.
                if (built.Tasks.Length == 0)
                    return new OperationResult(OperationResultStatus.Failure, "Respondent " + built.ID + " was skipped because there were no eligible tasks.");

                for (var t = 0; t < built.Tasks.Count(); ++t)
                {
                    var task = built.Tasks[t];
                    for (var r = 0; r < task.Items.Count(); ++r)
                    {
                        var record = new List<string>();
                        // Set and Position are one-based: the third item in the second task gets
                        // Set 2 and Position 3.
                        record.AddRange(new[] { built.ID, $"{t + 1}", $"{r + 1}" });

                        var item = task.Items[r];
                        // Item indices are zero-based in the built tasks, so item 0 is written as
                        // 1.
                        record.Add($"{(item + 1)}");

                        // Best is tested first, so an item equal to both Best and Worst would be
                        // written as 1; shown items that were not picked get 0.
                        if (task.Best == item)
                            record.Add("1");
                        else if (task.Worst == item)
                            record.Add("-1");
                        else
                            record.Add("0");

                        _writer.WriteRecord(record);
                    }
                }
                _tasksWritten += built.Tasks.Length;
                _respondentsWritten++;
            }
            catch (Exception ex)
            {
                // Any exception, from coding or from writing, comes back as a failure carrying its
                // message instead of propagating.
                return new OperationResult(OperationResultStatus.Failure, ex.Message);
            }

            return new OperationResult();
        }

        public bool GetReport(ref int respondentsBuilt, ref int totalTasks, ref string results)
        {
            try
            {
                respondentsBuilt = _respondentsWritten;
                totalTasks = _tasksWritten;

                // The success text is appended to whatever results already held, while each
                // failure text replaces it.
                if (_respondentsWritten > 0 && _tasksWritten > 0)
                    results += string.Format("\nThe file was exported successfully with {0} respondents.\n", _respondentsWritten);
                else if (_respondentsWritten == 0)
                    results = "There were no qualified respondents.  The data file may be corrupt, or all respondents were disqualified using respondent filters.";
                else if (_tasksWritten == 0)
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
