/*
 * Accumulates MaxDiff survey counts one respondent at a time, then writes them as a build report
 * into a report grid. AddRespondent updates several running tallies: best and worst choices per
 * item, best and worst choices by position within each task, a per-item seen count, and
 * anchor-response counts chosen by the anchor method given to the constructor. GetBuildReport only
 * reads these counters, so every respondent must be added before it is called. The
 * included-responses setting hides best or worst sections at that point but does not change what
 * is counted. The report needs at least one task added, since it takes Max over the position keys.
 */
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Build.MaxDiff.Reporting
{
    public class MaxDiffBuildReport
    {
        /// <summary>
        /// Item numbers used in tasks and in item anchor responses serve as array indexes, so they
        /// run from 0 to this count minus one.
        /// </summary>
        private readonly int _itemCount;
        private readonly MaxDiffAnchorMethod _anchorMethod;
        private readonly MaxDiffIncludedResponses _responses;
        private readonly int[] _itemChosenBest;
        private readonly int[] _itemChosenWorst;
        /// <summary>
        /// Keyed by the zero-based position of the chosen best item in a task's item list, or -1
        /// when no best was chosen or it is not in the list; each task adds one to exactly one key.
        /// </summary>
        private readonly Dictionary<int, int> _bestByPosition = new Dictionary<int, int>();
        private readonly Dictionary<MaxDiffDualAnchorResponse, int> _dualAnchorCounts = new Dictionary<MaxDiffDualAnchorResponse, int>();
        private readonly int[][] _binaryAnchorCounts;
        private readonly Dictionary<int, int> _worstByPosition = new Dictionary<int, int>();
        /// <summary>
        /// Counts respondents rather than showings: an item shown in several tasks of one
        /// respondent adds only one here.
        /// </summary>
        private readonly double[] _itemSeenCounts;

        /// <summary>
        /// Held as a double so the per-respondent averages in GetBuildReport divide in floating
        /// point.
        /// </summary>
        private double _totalRespondentsBuilt;


        public MaxDiffBuildReport(int itemCount,
                                  MaxDiffAnchorMethod anchorMethod,
                                  MaxDiffIncludedResponses includedResponses)
        {
            _itemCount = itemCount;
            _anchorMethod = anchorMethod;
            _responses = includedResponses;

            _itemChosenBest = new int[itemCount];
            _itemChosenWorst = new int[itemCount];
            // All four dual-anchor keys are seeded with zero so AddRespondent can increment
            // through the indexer and GetBuildReport can read each key even when no task gave that
            // answer.
            _dualAnchorCounts[MaxDiffDualAnchorResponse.Missing] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.AllAreImportant] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.SomeAreImportant] = 0;
            _dualAnchorCounts[MaxDiffDualAnchorResponse.NoneAreImportant] = 0;
            // One row per item with three columns laid out Unknown, GreaterThan, LessThan, as noted in
            // AddRespondent.
            _binaryAnchorCounts = MatrixExtensions.AllocateMatrix<int>(itemCount, 3);
            _itemSeenCounts = new double[itemCount];
        }


        /// <summary>
        /// Folds one respondent into every running counter; nothing here writes to the report.
        /// </summary>
        public void AddRespondent(MaxDiffRespondent resp)
        {
            _totalRespondentsBuilt++;

            // Collects item numbers across all of this respondent's tasks so that each item is
            // counted once, after the task loop.
            var seenItems = new HashSet<int>();

            foreach (var task in resp.Tasks)
            {
                seenItems.AddRange(task.Items);

                // Increment best count, if needed
                if (task.Best != -1)
                {
                    // A Best of -1 marks a task with no best choice: it is kept out of the
                    // per-item tally but is still recorded by position under key -1.
                    _itemChosenBest[task.Best]++;
                }

                // Get the position of the Best item.  If not there, a position of -1 is returned.
                var posBest = task.Items.IndexOf(i => i == task.Best);

                // Add a new position-based counter if needed.
                if (!_bestByPosition.ContainsKey(posBest))
                {
                    _bestByPosition[posBest] = 0;
                }

                // Increment the by-position total.
                _bestByPosition[posBest]++;

                // Repeat the same for worst.
                if (task.Worst != -1)
                {
                    _itemChosenWorst[task.Worst]++;
                }

                // Example: items [4, 7, 2] with Worst 2 give position 2, while Worst -1 gives
                // position -1, a key the report never prints because its loop starts at 0.
                var posWorst = task.Items.IndexOf(i => i == task.Worst);

                if (!_worstByPosition.ContainsKey(posWorst))
                {
                    _worstByPosition[posWorst] = 0;
                }

                _worstByPosition[posWorst]++;

                // If the dual-response anchor was used, then also add
                // it to the dual-anchor tally shown in the report.
                if (_anchorMethod == MaxDiffAnchorMethod.DualResponse ||
                    _anchorMethod == MaxDiffAnchorMethod.Both)
                {
                    // Each task adds one to the key of its anchor response, so under these methods
                    // the four counts sum to the number of tasks added.
                    _dualAnchorCounts[task.AnchorResponse]++;
                }
            }

            // By-item seen counting.
            foreach (var item in seenItems)
            {
                _itemSeenCounts[item]++;
            }

            // Binary anchor answers belong to the respondent, not to a task, so they are tallied
            // once here after the task loop. ItemAnchorResponses must hold at least _itemCount
            // entries, and values outside the three cases are not counted.
            if (_anchorMethod == MaxDiffAnchorMethod.DirectBinary ||
                _anchorMethod == MaxDiffAnchorMethod.Both)
            {
                for (int i = 0; i < _itemCount; i++)
                {
                    switch (resp.ItemAnchorResponses[i])
                    {
                        // Unknown=0, GreaterThan=1, LessThan=2

                        case MaxDiffBinaryAnchorResponse.Unknown:
                            _binaryAnchorCounts[i][0]++;
                            break;

                        case MaxDiffBinaryAnchorResponse.GreaterThan:
                            _binaryAnchorCounts[i][1]++;
                            break;

                        case MaxDiffBinaryAnchorResponse.LessThan:
                            _binaryAnchorCounts[i][2]++;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the report from the counters. When dualAnchorText is given, it replaces the
        /// built-in labels and must hold every dual-anchor key that gets printed, because it is
        /// read with the indexer.
        /// </summary>
        public void GetBuildReport(IReportGrid reportGrid,
                                   IDictionary<MaxDiffDualAnchorResponse, string> dualAnchorText = null)
        {
            reportGrid.BeginWriting(true, "Build Report");

            reportGrid.Write("** Data Summary **", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
            // The first header sits on row 0; later headers pass reportGrid.Row so the merge lands
            // on whatever row they were written to.
            reportGrid.MergeCells(0, 0, 1, 2);
            reportGrid.LineFeed();

            reportGrid.Write("Total respondents", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
            // Converted back to an int so the respondent count prints without decimals.
            reportGrid.Write(Convert.ToInt32(_totalRespondentsBuilt), ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
            reportGrid.LineFeed();

            // Summary rows follow the included-responses setting: best rows are skipped for
            // WorstOnly and worst rows for BestOnly.
            if (_responses != MaxDiffIncludedResponses.WorstOnly)
            {
                reportGrid.Write("Total 'Best' choices", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_itemChosenBest.Sum(), ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();
            }

            if (_responses != MaxDiffIncludedResponses.BestOnly)
            {
                reportGrid.Write("Total 'Worst' choices", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_itemChosenWorst.Sum(), ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();
            }

            if (_responses != MaxDiffIncludedResponses.WorstOnly)
            {
                reportGrid.Write("'Best' choices per respondent", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                // An integer sum divided by the double respondent count, so 120 best choices over
                // 10 respondents prints 12.
                reportGrid.Write(_itemChosenBest.Sum() / _totalRespondentsBuilt, ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();
            }

            if (_responses != MaxDiffIncludedResponses.BestOnly)
            {
                reportGrid.Write("'Worst' choices per respondent", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_itemChosenWorst.Sum() / _totalRespondentsBuilt, ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                // The blank line that closes the summary comes only from this call, so it appears
                // only when the worst rows are written.
                reportGrid.LineFeed(2);
            }

            // One past the highest position seen in either tally, so both position tables get the
            // same number of rows; positions never chosen print as 0.00%.
            int maxPosViewed = Math.Max(_bestByPosition.Keys.Max(), _worstByPosition.Keys.Max()) + 1;

            if (_responses != MaxDiffIncludedResponses.WorstOnly && _bestByPosition.Values.Sum() > 0)
            {
                reportGrid.Write("'Best' responses by position", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
                reportGrid.MergeCells(reportGrid.Row, 0, 1, 2);
                reportGrid.LineFeed();

                // Percentages are taken over best choices actually made, which leaves out the -1
                // bucket. Example: positions 0 and 2 chosen once each, plus one task with no best,
                // give rows [1] 50.00%, [2] 0.00%, [3] 50.00%.
                double total = _itemChosenBest.Sum();

                for (int i = 0; i < maxPosViewed; i++)
                {
                    reportGrid.Write($"[{i + 1}]", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);

                    // TryGetValue leaves count at 0 for positions that have no entry.
                    _bestByPosition.TryGetValue(i, out int count);
                    reportGrid.Write($"{count / total * 100.0:F2}%", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
            }

            if (_responses != MaxDiffIncludedResponses.BestOnly && _worstByPosition.Values.Sum() > 0)
            {
                reportGrid.Write("'Worst' responses by position", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
                reportGrid.MergeCells(reportGrid.Row, 0, 1, 2);
                reportGrid.LineFeed();

                // Same layout as the best table, with the worst-choice total as the base.
                double total = _itemChosenWorst.Sum();

                for (int i = 0; i < maxPosViewed; i++)
                {
                    reportGrid.Write($"[{i + 1}]", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);

                    _worstByPosition.TryGetValue(i, out int count);
                    reportGrid.Write($"{count / total * 100.0:F2}%", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
            }

            if (_anchorMethod == MaxDiffAnchorMethod.DualResponse ||
                _anchorMethod == MaxDiffAnchorMethod.Both)
            {
                reportGrid.Write("Anchored Scaling (Dual-Response Indirect Method) Responses", ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
                reportGrid.MergeCells(reportGrid.Row, 0, 1, 2);
                reportGrid.LineFeed();


                // The three main answers always print, even when their counts are zero.
                string anchorMessage = (dualAnchorText != null) ?
                        dualAnchorText[MaxDiffDualAnchorResponse.AllAreImportant] :
                        "All are important";

                reportGrid.Write(anchorMessage, ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_dualAnchorCounts[MaxDiffDualAnchorResponse.AllAreImportant], ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();


                anchorMessage = (dualAnchorText != null) ?
                        dualAnchorText[MaxDiffDualAnchorResponse.SomeAreImportant] :
                        "Some are important";

                reportGrid.Write(anchorMessage, ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_dualAnchorCounts[MaxDiffDualAnchorResponse.SomeAreImportant], ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();

                anchorMessage = (dualAnchorText != null) ?
                        dualAnchorText[MaxDiffDualAnchorResponse.NoneAreImportant] :
                        "None are important";

                reportGrid.Write(anchorMessage, ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                reportGrid.Write(_dualAnchorCounts[MaxDiffDualAnchorResponse.NoneAreImportant], ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                reportGrid.LineFeed();

                // The Missing row is printed only when at least one task recorded it, so
                // dualAnchorText needs a Missing entry only in that case.
                if (_dualAnchorCounts[MaxDiffDualAnchorResponse.Missing] > 0)
                {
                    anchorMessage = (dualAnchorText != null) ?
                            dualAnchorText[MaxDiffDualAnchorResponse.Missing] :
                            "Missing";
                    reportGrid.Write(anchorMessage, ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Label, null, ReportGridFontStyles.Regular);
                    reportGrid.Write(_dualAnchorCounts[MaxDiffDualAnchorResponse.Missing], ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
            }

            if (_anchorMethod == MaxDiffAnchorMethod.DirectBinary ||
                _anchorMethod == MaxDiffAnchorMethod.Both)
            {
                reportGrid.Write("Anchored Scaling (Direct Binary Approach) Responses (percent greater than anchor)",
                    ReportGridContentType.Auto, null, ReportGridAlignment.Left, ReportGridCellStyles.Header, null, ReportGridFontStyles.Bold);
                reportGrid.MergeCells(reportGrid.Row, 0, 1, 2);
                reportGrid.LineFeed();

                for (int i = 0; i < _itemCount; i++)
                {
                    // The base includes Unknown answers, so counts of Unknown 2, GreaterThan 6 and
                    // LessThan 2 give 6 / 10 = 60.00% for the row.
                    double den = _binaryAnchorCounts[i].Sum(x => x);

                    reportGrid.Write($"[{i + 1}]", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);

                    // An item with no recorded answers prints 0.00% rather than dividing by zero.
                    if (den > 0)
                        reportGrid.Write($"{_binaryAnchorCounts[i][1] / den * 100.0:F2}%", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);
                    else
                        reportGrid.Write("0.00%", ReportGridContentType.Auto, null, ReportGridAlignment.Right, ReportGridCellStyles.None, null, ReportGridFontStyles.Regular);

                    reportGrid.LineFeed();
                }
            }

            // Closes the grid that BeginWriting opened at the top of this method.
            reportGrid.FinishedWriting();
        }
    }
}
