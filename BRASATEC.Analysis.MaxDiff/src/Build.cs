/*
 * Turns each respondent's MaxDiff tasks into choice sets for score building and keeps summary
 * tallies for a report. Create fixes the item count, the anchoring method and which answers (best,
 * worst or both) are modeled, then sizes the tally arrays and seeds the dual-anchor counts. Each
 * Code call returns a BuildRespondent whose tasks hold one row per shown alternative, built by the
 * static Code helper, with a 1 in Y at the chosen row; the same call updates the shared tallies.
 * GetBuildReport only reads those tallies, so it belongs after all respondents are coded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff
{
    public class Build
    {
        /// <summary>
        /// Number of respondents passed through Code; it is the divisor for the per-respondent
        /// averages and the direct-binary percentages.
        /// </summary>
        private int iBuiltCount;
        /// <summary>
        /// Best picks per item, indexed by zero-based item number; tasks whose Best is -1 are not
        /// counted here.
        /// </summary>
        private int[] aiChosenBest;
        private int[] aiChosenWorst;
        /// <summary>
        /// One row per item, with columns counting Unknown, GreaterThan and LessThan direct-binary
        /// answers in that order.
        /// </summary>
        private int[,] aaiBinaryAnchorCounts;
        /// <summary>
        /// Maps a position in a task's item list to how often the best pick sat there; keys exist
        /// only once seen, and the report shows absent positions as zero.
        /// </summary>
        private Dictionary<int, int> dicBestByPosition = new Dictionary<int, int>();
        private Dictionary<int, int> dicWorstByPosition = new Dictionary<int, int>();
        /// <summary>
        /// Task counts per dual-anchor answer; the ++ in Code and the direct lookups in the report
        /// need every key present.
        /// </summary>
        private Dictionary<DualAnchorResponse, int> dicDualAnchorCounts = new Dictionary<DualAnchorResponse, int>();

        /// <summary>
        /// Gets the available items in <b>one-based</b> counting.
        /// </summary>
        public int ItemCount { get; private set; }

        /// <summary>
        /// Gets the method used to calculate anchored scaling.
        /// </summary>
        public AnchorMethod AnchorMethod { get; private set; }

        /// <summary>
        /// Gets the included responses for MaxDiff.
        /// </summary>
        public MaxDiffIncludedResponses Responses { get; private set; }

        /// <summary>
        /// Gets the coded parameter count.
        /// </summary>
        public int CodedParameterCount { get; private set; }

        /// <summary>
        /// Private so instances come only from Create, which allocates the arrays and seeds the
        /// counts.
        /// </summary>
        private Build()
        {
        }

        /// <summary>
        /// Creates a new MaxDiff building object.
        /// </summary>
        /// <param name="itemcount">The number of items available in the study.</param>
        /// <param name="anchor">The anchored scaling method to use.</param>
        /// <param name="responses">The responses to include in MaxDiff.</param>
        public static Build Create(int itemcount, AnchorMethod anchor, MaxDiffIncludedResponses responses)
        {
            Build b = new Build() { ItemCount = itemcount, AnchorMethod = anchor, Responses = responses };
            // Without anchoring one item has to be the zero reference and gets no column, so 6
            // items give 5 parameters; with any anchor the anchor row is the zero reference and
            // all 6 items keep a column.
            if (b.AnchorMethod == AnchorMethod.None)
            {
                b.CodedParameterCount = itemcount - 1;
            }
            else
            {
                b.CodedParameterCount = itemcount;
            }
            b.aiChosenBest = new int[itemcount];
            b.aiChosenWorst = new int[itemcount];
            // All four answers are seeded to zero so later increments and report lookups never hit
            // a missing key.
            b.dicDualAnchorCounts[DualAnchorResponse.Missing] = 0;
            b.dicDualAnchorCounts[DualAnchorResponse.AllAreImportant] = 0;
            b.dicDualAnchorCounts[DualAnchorResponse.SomeAreImportant] = 0;
            b.dicDualAnchorCounts[DualAnchorResponse.NoneAreImportant] = 0;
            b.aaiBinaryAnchorCounts = new int[itemcount, 3];
            return b;
        }

        /// <summary>
        /// Codes a respondent for score building.
        /// </summary>
        public BuildRespondent Code(Respondent resp)
        {
            // Translate tasks to coded form
            BuildRespondent br = new BuildRespondent()
            {
                ID = resp.ID.Copy(),
                Weight = resp.Weight
            };
            if(resp.Demographics != null)
            {
                // Cloned so later changes to the source array don't reach the coded respondent.
                br.Demographics = (double[])resp.Demographics.Clone();
            }
            List<BuildRespondent.Task> lsttasks = new List<BuildRespondent.Task>();
            foreach (Task task in resp.Tasks)
            {
                // With dual-response anchoring the anchor answer picks the coding; Missing falls
                // back to plain coding so the task still contributes its choices.
                if(AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                {
                    switch (task.AnchorResponse)
                    {
                        case DualAnchorResponse.Missing:
                            lsttasks.AddRange(CodeTask(task));
                            break;
                        case DualAnchorResponse.AllAreImportant:
                            lsttasks.AddRange(CodeTaskAllImportant(task));
                            break;
                        case DualAnchorResponse.SomeAreImportant:
                            lsttasks.AddRange(CodeTaskSomeImportant(task));
                            break;
                        case DualAnchorResponse.NoneAreImportant:
                            lsttasks.AddRange(CodeTaskNoneImportant(task));
                            break;
                    }
                }
                else
                {
                    lsttasks.AddRange(CodeTask(task));
                }
            }
            if(AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                // Direct-binary coding needs one answer per item; the exception fires before any
                // tally changes, so a rejected respondent leaves the counts untouched.
                if ((resp.ItemAnchorResponses == null) || (resp.ItemAnchorResponses.Length != ItemCount))
                {
                    throw new Exception("The responses to use for direct-binary anchoring are invalid.");
                }
                for (int i = 0; i < ItemCount; i++)
                {
                    // Unknown answers add no task. Each known answer becomes a two-row set: row 0
                    // is the item coded +1 and row 1 is never written, standing in for the anchor.
                    if (resp.ItemAnchorResponses[i] != BinaryAnchorResponse.Unknown)
                    {
                        var bout = new BuildRespondent.Task();
                        bout.X = CollectionExtensions.AllocateMatrix<double>(2, CodedParameterCount);
                        bout.Y = new double[2];
                        double[] coded = Code(ItemCount, i, true, 1)
                            .ToArray();
                        for (int c = 0; c < CodedParameterCount; c++)
                        {
                            bout.X[0][c] = coded[c];
                        }
                        // GreaterThan marks the item row as chosen; any other known answer marks
                        // the anchor row.
                        if(resp.ItemAnchorResponses[i] == BinaryAnchorResponse.GreaterThan)
                        {
                            bout.Y[0] = 1;
                        }
                        else
                        {
                            bout.Y[1] = 1;
                        }
                        lsttasks.Add(bout);
                    }
                }
            }
            br.Tasks = lsttasks.ToArray();

            // Count up chosen options
            iBuiltCount++;
            // Tallies come from the raw tasks whatever Responses says, so they don't depend on
            // which answers are modeled.
            foreach (var task in resp.Tasks)
            {
                if (task.Best != -1)
                {
                    aiChosenBest[task.Best]++;
                }
                // The position is recorded for every task, including those whose Best is -1.
                var iPosition = task.Items.IndexOf(i => (i == task.Best));
                if (!dicBestByPosition.ContainsKey(iPosition))
                {
                    dicBestByPosition[iPosition] = 0;
                }
                dicBestByPosition[iPosition]++;
                if (task.Worst != -1)
                {
                    aiChosenWorst[task.Worst]++;
                }
                iPosition = task.Items.IndexOf(i => (i == task.Worst));
                if (!dicWorstByPosition.ContainsKey(iPosition))
                {
                    dicWorstByPosition[iPosition] = 0;
                }
                dicWorstByPosition[iPosition]++;
                // Missing answers are counted as well; the report shows that row only when it is
                // non-zero.
                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                {
                    dicDualAnchorCounts[task.AnchorResponse]++;
                }
            }
            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                // Relies on ItemAnchorResponses having passed the length check above; each item
                // adds to the column for its answer.
                for (int c = 0; c < ItemCount; c++)
                {
                    switch (resp.ItemAnchorResponses[c])
                    {
                        case BinaryAnchorResponse.Unknown:
                            aaiBinaryAnchorCounts[c, 0]++;
                            break;
                        case BinaryAnchorResponse.GreaterThan:
                            aaiBinaryAnchorCounts[c, 1]++;
                            break;
                        case BinaryAnchorResponse.LessThan:
                            aaiBinaryAnchorCounts[c, 2]++;
                            break;
                    }
                }
            }
            return br;
        }

        /// <summary>
        /// Gets a report describing the build.
        /// </summary>
        public void GetBuildReport(IReportGrid grid, IDictionary<DualAnchorResponse, string> dicDualAnchorText = null)
        {
            // Call after coding: the averages divide by iBuiltCount, and the position tables need
            // at least one coded task.
            grid.AddTab("Build Report");
            grid.Write("** Data Summary **", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.ColumnLabel | ReportGridCellStyles.RowLabel);
            grid.LineFeed();

            grid.Write("Total respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
            grid.Write(iBuiltCount);
            grid.LineFeed();

            if(Responses != MaxDiffIncludedResponses.Worst)
            {
                grid.Write("Total 'Best' choices", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write(aiChosenBest.Sum());
                grid.LineFeed();
            }
            if(Responses != MaxDiffIncludedResponses.Best)
            {
                grid.Write("Total 'Worst' choices", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write(aiChosenWorst.Sum());
                grid.LineFeed();
            }

            if (Responses != MaxDiffIncludedResponses.Worst)
            {
                grid.Write("'Best' choices per respondent", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                // For example, 240 best picks over 20 respondents writes 12.
                grid.Write((double)aiChosenBest.Sum() / iBuiltCount);
                grid.LineFeed();
            }
            if (Responses != MaxDiffIncludedResponses.Best)
            {
                grid.Write("'Worst' choices per respondent", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write((double)aiChosenWorst.Sum() / iBuiltCount);
                grid.LineFeed(2);
            }

            // Both position tables get the same rows, the highest position seen in either plus
            // one; Max throws if no task has been coded.
            int positionCount = Math.Max(this.dicBestByPosition.Keys.Max(), this.dicWorstByPosition.Keys.Max()) + 1;
            if((Responses != MaxDiffIncludedResponses.Worst) && (this.dicBestByPosition.Values.Sum() > 0))
            {
                grid.Write("'Best' responses by position", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.ColumnLabel | ReportGridCellStyles.RowLabel);
                grid.LineFeed();
                double d_aiChosenBest = aiChosenBest.Sum();
                for (int i = 0; i < positionCount; i++)
                {
                    grid.Write(string.Format("[{0}]", i + 1), ReportGridAlignment.Right);
                    int iCount = 0;
                    if(this.dicBestByPosition.ContainsKey(i))
                    {
                        iCount = this.dicBestByPosition[i];
                    }
                    // Share of all best picks counted in aiChosenBest that fell at this position;
                    // 30 of 120 gives "25.00%".
                    grid.Write(string.Format("{0:F2}%", ((double)iCount / d_aiChosenBest * 100)), ReportGridAlignment.Right);
                    grid.LineFeed();
                }
                grid.LineFeed();
            }

            if ((Responses != MaxDiffIncludedResponses.Best) && (this.dicWorstByPosition.Values.Sum() > 0))
            {
                grid.Write("'Worst' responses by position", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.ColumnLabel | ReportGridCellStyles.RowLabel);
                grid.LineFeed();
                double d_aiChosenWorst = aiChosenWorst.Sum();
                for (int i = 0; i < positionCount; i++)
                {
                    grid.Write(string.Format("[{0}]", i + 1), ReportGridAlignment.Right);
                    int iCount = 0;
                    if (this.dicWorstByPosition.ContainsKey(i))
                    {
                        iCount = this.dicWorstByPosition[i];
                    }
                    grid.Write(string.Format("{0:F2}%", ((double)iCount / d_aiChosenWorst * 100)), ReportGridAlignment.Right);
                    grid.LineFeed();
                }
                grid.LineFeed();
            }

            if (this.AnchorMethod == AnchorMethod.DualResponse || this.AnchorMethod == AnchorMethod.Both)
            {
                grid.Write("Anchored Scaling (Dual-Response Indirect Method) Responses", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.ColumnLabel | ReportGridCellStyles.RowLabel);
                grid.LineFeed();

                // Supplied labels need an entry for every answer shown, since the dictionary is
                // indexed without a check.
                string sResponse = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.AllAreImportant] : "All are important";
                grid.Write(sResponse, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write(this.dicDualAnchorCounts[DualAnchorResponse.AllAreImportant], ReportGridAlignment.Right);
                grid.LineFeed();

                sResponse = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.SomeAreImportant] : "Some are important";
                grid.Write(sResponse, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write(this.dicDualAnchorCounts[DualAnchorResponse.SomeAreImportant], ReportGridAlignment.Right);
                grid.LineFeed();

                sResponse = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.NoneAreImportant] : "None are important";
                grid.Write(sResponse, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                grid.Write(this.dicDualAnchorCounts[DualAnchorResponse.NoneAreImportant], ReportGridAlignment.Right);
                grid.LineFeed();

                if(this.dicDualAnchorCounts[DualAnchorResponse.Missing] > 0)
                {
                    sResponse = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.Missing] : "Missing";
                    grid.Write(sResponse, ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.Label);
                    grid.Write(this.dicDualAnchorCounts[DualAnchorResponse.Missing], ReportGridAlignment.Right);
                    grid.LineFeed();
                }
                grid.LineFeed();
            }

            if(this.AnchorMethod == AnchorMethod.DirectBinary || this.AnchorMethod == AnchorMethod.Both)
            {
                grid.Write("Anchored Scaling (Direct Binary Approach) Responses (percent greater than anchor)", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.ColumnLabel | ReportGridCellStyles.RowLabel);
                grid.LineFeed();
                for(int i = 0; i< ItemCount; i++)
                {
                    grid.Write(string.Format("[{0}]", (i + 1)), ReportGridAlignment.Right);
                    // Share of all coded respondents who put the item above the anchor; 30
                    // GreaterThan answers among 120 respondents gives "25.00%".
                    grid.Write(string.Format("{0:F2}%", (this.aaiBinaryAnchorCounts[i, 1] / (double)iBuiltCount * 100)), ReportGridAlignment.Right);
                    grid.LineFeed();
                }
            }
        }

        /// <summary>
        /// Yields up to two sets from one task: a best set with items coded +1 and a worst set with
        /// items coded -1, so the worst pick is the top choice on negated values. A set is skipped
        /// when Responses excludes it or its pick is -1.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTask(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();

            if ((Responses != MaxDiffIncludedResponses.Worst) && (task.Best != -1))
            {
                BuildRespondent.Task taround = new BuildRespondent.Task();
                taround.X = task.Items.Length.AllocateMatrix<double>(CodedParameterCount);
                taround.Y = new double[task.Items.Length];
                for (int t = 0; t < task.Items.Length; t++)
                {
                    double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None)
                        .ToArray();
                    for (int x = 0; x < CodedParameterCount; x++)
                    {
                        taround.X[t][x] = coded[x];
                    }
                }
                // The Y index is the chosen item's position in the task's item list, not its item
                // number.
                taround.Y[task.Items.IndexOf(i => i == task.Best)] = 1;
                tasks.Add(taround);
            }
            if ((Responses != MaxDiffIncludedResponses.Best) && (task.Worst != -1))
            {
                BuildRespondent.Task taround = new BuildRespondent.Task();
                taround.X = task.Items.Length.AllocateMatrix<double>(CodedParameterCount);
                taround.Y = new double[task.Items.Length];
                for (int t = 0; t < task.Items.Length; t++)
                {
                    double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None, -1)
                        .ToArray();
                    for (int x = 0; x < CodedParameterCount; x++)
                    {
                        taround.X[t][x] = coded[x];
                    }
                }
                taround.Y[task.Items.IndexOf(i => i == task.Worst)] = 1;
                tasks.Add(taround);
            }
            return tasks;
        }
        /// <summary>
        /// All-important: after the plain sets, adds a set of items coded -1 plus one trailing row
        /// left unwritten as the anchor, with the anchor chosen, so under the negated coding every
        /// shown item ranks above the anchor. Five items give six rows and Y[5] = 1.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskAllImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            tasks.AddRange(CodeTask(task));
            // Answering the anchor question gives 'one point' of information :
            // [ actual1 ... actual5 anchor ]
            BuildRespondent.Task taround = new BuildRespondent.Task();
            taround.X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount);
            taround.Y = new double[task.Items.Length + 1];
            for (int t = 0; t < task.Items.Length; t++)
            {
                double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None, -1)
                    .ToArray();
                for (int x = 0; x < CodedParameterCount; x++)
                {
                    taround.X[t][x] = coded[x];
                }
            }
            taround.Y[task.Items.Length] = 1;
            tasks.Add(taround);
            return tasks;
        }
        /// <summary>
        /// Some-important: like the plain coding, but every set carries the extra anchor row, never
        /// chosen, so the best pick ranks above the anchor and the worst pick, coded -1, ranks
        /// below it.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskSomeImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            if ((Responses != MaxDiffIncludedResponses.Worst) && (task.Best != -1))
            {
                BuildRespondent.Task taround = new BuildRespondent.Task();
                // Answering the anchor question gives 'one point' of information :
                // [ actual1 ... actual5 anchor ]
                taround.X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount);
                taround.Y = new double[task.Items.Length + 1];
                for (int t = 0; t < task.Items.Length; t++)
                {
                    double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None)
                        .ToArray();
                    for (int x = 0; x < CodedParameterCount; x++)
                    {
                        taround.X[t][x] = coded[x];
                    }
                }
                taround.Y[task.Items.IndexOf(i => i == task.Best)] = 1;
                tasks.Add(taround);
            }
            if ((Responses != MaxDiffIncludedResponses.Best) && (task.Worst != -1))
            {
                BuildRespondent.Task taround = new BuildRespondent.Task();
                // Answering the anchor question gives 'one point' of information :
                // [ actual1 ... actual5 anchor ]
                taround.X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount);
                taround.Y = new double[task.Items.Length + 1];
                for (int t = 0; t < task.Items.Length; t++)
                {
                    double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None, -1)
                        .ToArray();
                    for (int x = 0; x < CodedParameterCount; x++)
                    {
                        taround.X[t][x] = coded[x];
                    }
                }
                taround.Y[task.Items.IndexOf(i => i == task.Worst)] = 1;
                tasks.Add(taround);
            }
            return tasks;
        }
        /// <summary>
        /// None-important: the plain sets plus a set of items coded +1 with the anchor row chosen,
        /// so the anchor ranks above every shown item.
        /// </summary>
        private IEnumerable<BuildRespondent.Task> CodeTaskNoneImportant(Task task)
        {
            List<BuildRespondent.Task> tasks = new List<BuildRespondent.Task>();
            tasks.AddRange(CodeTask(task));
            // Answering the anchor question gives 'one point' of information :
            // [ actual1 ... actual5 anchor ]
            BuildRespondent.Task taround = new BuildRespondent.Task();
            taround.X = (task.Items.Length + 1).AllocateMatrix<double>(CodedParameterCount);
            taround.Y = new double[task.Items.Length + 1];
            for (int t = 0; t < task.Items.Length; t++)
            {
                double[] coded = Code(ItemCount, task.Items[t], AnchorMethod != AnchorMethod.None)
                    .ToArray();
                for (int x = 0; x < CodedParameterCount; x++)
                {
                    taround.X[t][x] = coded[x];
                }
            }
            taround.Y[task.Items.Length] = 1;
            tasks.Add(taround);
            return tasks;
        }

        /// <summary>
        /// Builds one alternative's row, all zeros except code at the item's index. Without
        /// anchoring the row is one shorter, so the last item stays all zeros as the reference:
        /// with 4 items, item 1 gives [0, 1, 0] and item 3 gives [0, 0, 0]; with anchoring, item 3
        /// gives [0, 0, 0, 1].
        /// </summary>
        private static IEnumerable<double> Code(int itemcount, int item, bool anchor, double code = 1)
        {
            double[] arround = new double[anchor ? itemcount : itemcount - 1];
            if (item < arround.Length)
            {
                arround[item] = code;
            }
            return arround;
        }
    }
}
