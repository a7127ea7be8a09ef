/*
 * Turns respondents into tasks of item indices while keeping running statistics for a build
 * report. Each Code call first adds the respondent's chosen items, choice positions and anchor
 * answers to the instance's counters. It then builds tasks in which the anchor appears as an extra
 * pseudo-item with index ItemCount, not as coded rows. GetBuildReport reads the accumulated
 * counters, so it reflects every respondent passed to Code so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff
{
    public class NewBuild
    {
        /// <summary>
        /// Keyed by the zero-based position of the chosen item within a task's Items, as returned
        /// by IndexOf. An entry is counted for every task, whether or not a best was given.
        /// </summary>
        private Dictionary<int,int> dicBestByPosition    = new Dictionary<int, int>();
        private Dictionary<int,int> dicWorstByPosition   = new Dictionary<int, int>();
        /// <summary>
        /// Seeded in Create with all four keys, so the increment in Code never meets a missing key.
        /// </summary>
        private Dictionary<DualAnchorResponse,int> dicDualAnchorCounts = new Dictionary<DualAnchorResponse,int>();
        /// <summary>
        /// One row per item; columns 0, 1 and 2 count Unknown, GreaterThan and LessThan answers.
        /// </summary>
        private int[,]              aaiBinaryAnchorCounts;

        /// <summary>
        /// Times each item was chosen, indexed by item number, so Best and Worst must be below
        /// ItemCount.
        /// </summary>
        private int[] aiChosenBest;
        private int[] aiChosenWorst;

        /// <summary>
        /// Number of Code calls; the divisor for the per-respondent and direct-binary percentages.
        /// </summary>
        private int iBuiltCount;

        #region Properties

        public int               ItemCount    { get; private set; }
        public AnchorMethod      AnchorMethod { get; private set; }
        public MaxDiffIncludedResponses Responses    { get; private set; }

        #endregion Properties

        #region Constructor

        private NewBuild()
        {}

        public static NewBuild Create(int itemcount, AnchorMethod anchor, MaxDiffIncludedResponses responses)
        {
            // The dictionary initializer inside the object initializer calls Add on the field's
            // already-created dictionary rather than replacing it.
            return new NewBuild
            {
                ItemCount    = itemcount,
                AnchorMethod = anchor,
                Responses    = responses,

                aiChosenBest  = new int[itemcount],
                aiChosenWorst = new int[itemcount],

                dicDualAnchorCounts =
                {
                    { DualAnchorResponse.Missing,           0 },
                    { DualAnchorResponse.AllAreImportant,   0 },
                    { DualAnchorResponse.SomeAreImportant,  0 },
                    { DualAnchorResponse.NoneAreImportant,  0 }
                },

                aaiBinaryAnchorCounts = new int[itemcount, 3]
            };
        }

        #endregion Constructor

        /// <summary>
        /// Updates the statistics first, then builds the tasks. iBuiltCount and the task counts
        /// change before the direct-binary check can throw, so a respondent that throws there is
        /// still counted in the report.
        /// </summary>
        public NewBuildRespondent Code(Respondent resp)
        {
            ++iBuiltCount;

            //Task statistics not related to building the export file (tasks, not respondents)
            foreach (Task task in resp.Tasks)
            {
                //Count which items were chosen
                if (task.Best != -1)
                    aiChosenBest[task.Best]++;

                //Count positions of 'Best'
                int p = task.Items.IndexOf(i => i == task.Best);
                // First time this position is seen.
                if (!dicBestByPosition.ContainsKey(p))
                    dicBestByPosition[p] = 0;
                dicBestByPosition[p]++;

                //Count which items were chosen
                if (task.Worst != -1)
                    aiChosenWorst[task.Worst]++;

                //Count positions of 'Worst'
                int r = task.Items.IndexOf(i => i == task.Worst);
                if (!dicWorstByPosition.ContainsKey(r))
                    dicWorstByPosition[r] = 0;
                dicWorstByPosition[r]++;

                //Count anchor responses
                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                    dicDualAnchorCounts[task.AnchorResponse]++;
            }

            //We're going to go through and count the direct binary responses separately
            //rather than trying to interleave them with the tasks, since we only need
            //to count them once per respondent
            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                // Runs once per respondent, not per task, and reads ItemAnchorResponses at every
                // index below ItemCount.
                for (int i = 0; i < ItemCount; i++)
                {
                    switch (resp.ItemAnchorResponses[i])
                    {
                        case BinaryAnchorResponse.Unknown:     ++aaiBinaryAnchorCounts[i,0];
                            break;

                        case BinaryAnchorResponse.GreaterThan: ++aaiBinaryAnchorCounts[i,1];
                            break;

                        case BinaryAnchorResponse.LessThan:    ++aaiBinaryAnchorCounts[i,2];
                            break;
                    }
                }
            }

            //Now build the codes for the respondent's tasks
            NewBuildRespondent build = new NewBuildRespondent
            {
                ID     = resp.ID.Copy(),
                Weight = resp.Weight
            };

            if (resp.Demographics != null)
                build.Demographics = resp.Demographics.Copy();

            List<NewBuildRespondent.Task> tasks = new List<NewBuildRespondent.Task>();

            foreach (Task task in resp.Tasks)
            {
                // Missing and SomeImportant yield one task each; AllImportant and NoneImportant
                // yield two.
                if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
                {
                    switch (task.AnchorResponse)
                    {
                        case DualAnchorResponse.Missing:
                            tasks.AddRange(new NewBuildRespondent.Task[] { CodeTask(task) });
                            break;

                        case DualAnchorResponse.AllAreImportant:
                            tasks.AddRange(CodeTaskAllImportant(task));
                            break;

                        case DualAnchorResponse.SomeAreImportant:
                            tasks.AddRange(new NewBuildRespondent.Task[] { CodeTaskSomeImportant(task) });
                            break;

                        case DualAnchorResponse.NoneAreImportant:
                            tasks.AddRange(CodeTaskNoneImportant(task));
                            break;
                    }
                }
                else
                    tasks.AddRange(new NewBuildRespondent.Task[] { CodeTask(task) });
            }

            // Each known answer adds a task with Items {i, ItemCount}, where ItemCount stands for
            // the anchor. Best is i for GreaterThan and the anchor otherwise; Worst is not set.
            // Example: ItemCount 6 with item 2 answered LessThan gives Items {2,6} and Best 6.
            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                if (resp.ItemAnchorResponses == null || resp.ItemAnchorResponses.Length != ItemCount)
                    throw new Exception("The responses to use for direct-binary anchoring are invalid.");

                for (int i = 0; i < ItemCount; i++)
                {
                    if (resp.ItemAnchorResponses[i] != BinaryAnchorResponse.Unknown)
                    {
                        NewBuildRespondent.Task task = new NewBuildRespondent.Task { Items = new int[] { i, ItemCount } };
                        if (resp.ItemAnchorResponses[i] == BinaryAnchorResponse.GreaterThan)
                            task.Best = i;
                        else
                            task.Best = ItemCount;

                        tasks.Add(task);
                    }
                }
            }

            //Remove tasks for which all response options are excluded by the MaxDiffIncludedResponses enum
            build.Tasks = tasks
                .Where(t => t.Best >= 0 || t.Worst >= 0)
                .ToArray();

            // The filter above keeps only tasks whose Best or Worst is nonnegative. CodeTask and
            // CodeTaskSomeImportant set these only for included responses that are not -1.
            return build;
        }

        /// <summary>
        /// Code must have run with at least one task, because Max over an empty key set throws.
        /// When dicDualAnchorText is given, it is read by indexer for each label shown.
        /// </summary>
        public void GetBuildReport(IReportGrid grid, IDictionary<DualAnchorResponse, string> dicDualAnchorText = null)
        {
            grid.AddTab("Build Report");

            grid.Write("** Data Summary **", ReportGridAlignment.Left  , ReportGridFontStyle.Bold, ReportGridCellStyles.Bottom | ReportGridCellStyles.Left);
            grid.LineFeed();

            grid.Write("Total respondents", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
            grid.Write(iBuiltCount        , ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
            grid.LineFeed();

            if (Responses != MaxDiffIncludedResponses.Worst)
            {
                grid.Write("Total 'Best' choices", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write(aiChosenBest.Sum(), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();
            }

            if (Responses != MaxDiffIncludedResponses.Best)
            {
                grid.Write("Total 'Worst' choices", ReportGridAlignment.Left, ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write(aiChosenWorst.Sum(), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();
            }

            if (Responses != MaxDiffIncludedResponses.Worst)
            {
                grid.Write("'Best' choices per respondent", ReportGridAlignment.Left , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                // Example: 40 best choices over 10 respondents prints 4.
                grid.Write((double)aiChosenBest.Sum() / (double)iBuiltCount           , ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();
            }

            if (Responses != MaxDiffIncludedResponses.Best)
            {
                grid.Write("'Worst' choices per respondent", ReportGridAlignment.Left , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write((double)aiChosenWorst.Sum() / (double)iBuiltCount            , ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed(2);
            }

            // One past the largest position seen in either dictionary, so both tables get the same
            // rows. Example: a largest key of 4 gives rows [1] through [5].
            int iMaxPosition = Math.Max(dicBestByPosition.Keys.Max(), dicWorstByPosition.Keys.Max()) + 1;

            if (Responses != MaxDiffIncludedResponses.Worst && dicBestByPosition.Values.Sum() > 0)
            {
                grid.Write("'Best' responses by position", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Bottom | ReportGridCellStyles.Left);
                grid.LineFeed();

                double dSum = aiChosenBest.Sum();
                // A position that was never chosen prints 0.00%.
                for (int i = 0; i < iMaxPosition; i++)
                {
                    grid.Write(String.Format("[{0}]", i + 1), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    int iCount = 0;
                    if (dicBestByPosition.ContainsKey(i))
                        iCount = dicBestByPosition[i];
                    // Share of all best choices. Example: 15 of 60 prints 25.00%.
                    grid.Write(String.Format("{0:F2}%", iCount / dSum * 100), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    grid.LineFeed();
                }
                grid.LineFeed();
            }

            if (Responses != MaxDiffIncludedResponses.Best && dicWorstByPosition.Values.Sum() > 0)
            {
                grid.Write("'Worst' responses by position", ReportGridAlignment.Left  , ReportGridFontStyle.Bold, ReportGridCellStyles.Bottom | ReportGridCellStyles.Left);
                grid.LineFeed();

                double dSum = aiChosenWorst.Sum();
                for (int i = 0; i < iMaxPosition; i++)
                {
                    grid.Write(String.Format("[{0}]", i + 1), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    int iCount = 0;
                    if (dicWorstByPosition.ContainsKey(i))
                        iCount = dicWorstByPosition[i];
                    grid.Write(String.Format("{0:F2}%", iCount / dSum * 100), ReportGridAlignment.Right, ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    grid.LineFeed();
                }
                grid.LineFeed();
            }

            if (AnchorMethod == AnchorMethod.DualResponse || AnchorMethod == AnchorMethod.Both)
            {
                grid.Write("Anchored Scaling (Dual-Response Indirect Method) Responses" , ReportGridAlignment.Left  , ReportGridFontStyle.Bold   , ReportGridCellStyles.Bottom | ReportGridCellStyles.Left);
                grid.LineFeed();

                // Falls back to built-in English labels when no text map is passed.
                string strAllAreImportant = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.AllAreImportant] : "All are important";
                grid.Write(strAllAreImportant           , ReportGridAlignment.Left  , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write(dicDualAnchorCounts[DualAnchorResponse.AllAreImportant], ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();

                string strSomeAreImportant = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.SomeAreImportant] : "Some are important";
                grid.Write(strSomeAreImportant           , ReportGridAlignment.Left  , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write(dicDualAnchorCounts[DualAnchorResponse.SomeAreImportant], ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();

                string strNoneAreImportant = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.NoneAreImportant] : "None are important";
                grid.Write(strNoneAreImportant           , ReportGridAlignment.Left  , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                grid.Write(dicDualAnchorCounts[DualAnchorResponse.NoneAreImportant], ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                grid.LineFeed();

                // The Missing row appears only when at least one task had a missing anchor answer.
                if (dicDualAnchorCounts[DualAnchorResponse.Missing] > 0)
                {
                    string strMissing = dicDualAnchorText != null ? dicDualAnchorText[DualAnchorResponse.Missing] : "Missing";
                    grid.Write(strMissing           , ReportGridAlignment.Left  , ReportGridFontStyle.Regular, ReportGridCellStyles.RowLabel);
                    grid.Write(dicDualAnchorCounts[DualAnchorResponse.Missing], ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    grid.LineFeed();
                }

                grid.LineFeed();
            }

            if (AnchorMethod == AnchorMethod.DirectBinary || AnchorMethod == AnchorMethod.Both)
            {
                grid.Write("Anchored Scaling (Direct Binary Approach) Responses (percent greater than anchor)", ReportGridAlignment.Left  , ReportGridFontStyle.Bold   , ReportGridCellStyles.Bottom | ReportGridCellStyles.Left);
                grid.LineFeed();

                for (int i = 0; i < ItemCount; i++)
                {
                    grid.Write(String.Format("[{0}]", i + 1)                  , ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    // Divides by all respondents built, including those who answered Unknown.
                    // Example: 3 GreaterThan answers among 12 respondents prints 25.00%.
                    grid.Write(String.Format("{0:F2}%", ((aaiBinaryAnchorCounts[i,1] / (double)iBuiltCount) * 100)), ReportGridAlignment.Right , ReportGridFontStyle.Regular, ReportGridCellStyles.Default);
                    grid.LineFeed();
                }
            }
        }

        /// <summary>
        /// Copies the shown items and sets Best or Worst only when Responses includes that side and
        /// the choice is not -1; otherwise it stays at the Task type's default.
        /// </summary>
        private NewBuildRespondent.Task CodeTask(Task task)
        {
            NewBuildRespondent.Task build = new NewBuildRespondent.Task
            {
                Items = task.Items.Copy()
            };
            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
                build.Best = task.Best;

            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
                build.Worst = task.Worst;

            return build;
        }

        /// <summary>
        /// Adds the ordinary task, then a task with the anchor index ItemCount appended as the last
        /// item and chosen as worst, which places the anchor below every shown item. Best is not
        /// set on that task.
        /// </summary>
        private IEnumerable<NewBuildRespondent.Task> CodeTaskAllImportant(Task task)
        {
            List<NewBuildRespondent.Task> builds = new List<NewBuildRespondent.Task>();
            builds.AddRange(new[] { CodeTask(task) });

            var all_are_important = new NewBuildRespondent.Task();
            List<int> values = task.Items.ToList();
            values.Add(ItemCount);
            all_are_important.Items = values.ToArray();
            all_are_important.Worst = ItemCount;
            builds.Add(all_are_important);

            return builds;
        }

        /// <summary>
        /// One task with the anchor appended but not chosen: the original best and worst are kept,
        /// so the anchor sits between them.
        /// </summary>
        private NewBuildRespondent.Task CodeTaskSomeImportant(Task task)
        {
            NewBuildRespondent.Task build = new NewBuildRespondent.Task();
            List<int> values = task.Items.ToList();
            values.Add(ItemCount);
            build.Items = values.ToArray();

            if (Responses != MaxDiffIncludedResponses.Worst && task.Best != -1)
                build.Best = task.Best;

            if (Responses != MaxDiffIncludedResponses.Best && task.Worst != -1)
                build.Worst = task.Worst;

            return build;
        }

        /// <summary>
        /// Adds the ordinary task, then a task with the anchor appended and chosen as best, which
        /// places the anchor above every shown item.
        /// </summary>
        private IEnumerable<NewBuildRespondent.Task> CodeTaskNoneImportant(Task task)
        {
            List<NewBuildRespondent.Task> builds = new List<NewBuildRespondent.Task>();
            builds.AddRange(new[] { CodeTask(task) });

            var none_are_important = new NewBuildRespondent.Task();
            List<int> values = task.Items.ToList();
            values.Add(ItemCount);
            none_are_important.Items = values.ToArray();
			none_are_important.Best = ItemCount;
            builds.Add(none_are_important);

            return builds;
        }
    }
}
