/*
 * Turns a MaxDiff respondent's answers into choice tasks for estimation. Each coded task is a
 * matrix X, with one row per alternative and one column per coded parameter, plus a vector Y that
 * marks the chosen row. The constructor fixes the item count, anchor method and included
 * responses, and reads the missing-item reasons once; these set the parameter count through the
 * index helper. CodeAsync walks the respondent's tasks and routes each through CodeTask or a
 * dual-response variant, then appends direct-binary anchor tasks and missing-item threshold tasks.
 * Code is the shared helper that turns one item index into a row.
 */
using BRASATEC.Analysis.Build.MaxDiff.Reporting;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Build.MaxDiff.Legacy
{
    public class MaxDiffCodedBuild
    {
        #region properties

        /// <summary>
        /// Derives CodedParameterCount and whether an inferior threshold column exists from the
        /// item count, anchor method and missing reasons; every row width below comes from it.
        /// </summary>
        private readonly MaxDiffUtilityIndexHelper _indexHelper;
        public int ItemCount { get; private set; }

        public MaxDiffAnchorMethod AnchorMethod { get; private set; }

        public MaxDiffIncludedResponses Responses { get; private set; }

        public int CodedParameterCount => _indexHelper.CodedParameterCount;

        public bool HasCodedInferiorThresholdParameter => _indexHelper.HasCodedInferiorThresholdParameter;

        private readonly IMaxDiffMissingItemInfo _missingItemInfo;
        /// <summary>
        /// Copied from the index helper at construction; when true, CodeAsync adds a threshold task
        /// per item for every respondent.
        /// </summary>
        private readonly bool _containsMissingInferior;

        #endregion

        #region constructors

        public MaxDiffCodedBuild(
            int itemCount,
            MaxDiffAnchorMethod anchorMethod,
            MaxDiffIncludedResponses includedResponses,
            IMaxDiffMissingItemInfo missingItemInfo)
        {
            ItemCount = itemCount;
            AnchorMethod = anchorMethod;
            Responses = includedResponses;

            // A null source is replaced by a default one, so the later calls to
            // GetUniqueReasonsAsync and GetMissingItemsAsync need no null checks.
            _missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
            // Blocks on the async call because a constructor cannot await; the reasons decide
            // whether a threshold column is counted.
            _indexHelper = new MaxDiffUtilityIndexHelper(itemCount, anchorMethod, _missingItemInfo.GetUniqueReasonsAsync().GetAwaiter().GetResult());
            _containsMissingInferior = _indexHelper.HasCodedInferiorThresholdParameter;

            BuildReport = new MaxDiffBuildReport(ItemCount, anchorMethod, includedResponses);
        }

        #endregion

        public MaxDiffBuildReport BuildReport { get; private set; }

        public async System.Threading.Tasks.Task<MaxDiffCodedBuildRespondent> CodeAsync(MaxDiffRespondent resp)
        {
            // The report sees each respondent before coding begins, so it records one even when
            // the direct-binary check below throws.
            this.BuildReport.AddRespondent(resp);

            MaxDiffCodedBuildRespondent buildRespondent = new MaxDiffCodedBuildRespondent()
            {
                ID = resp.ID,
                Weight = resp.Weight,
                Demographics = (resp.Demographics == null ? null : resp.Demographics.Copy())
            };
            List<MaxDiffCodedBuildRespondent.Task> codedTasks = new List<MaxDiffCodedBuildRespondent.Task>();

            foreach (MaxDiffTask task in resp.Tasks)
            {
                // Under DualResponse or Both, how a task is coded depends on the respondent's
                // anchor answer for that task; under other methods each task gets the plain
                // best/worst coding of CodeTask.
                if (this.AnchorMethod == MaxDiffAnchorMethod.DualResponse || this.AnchorMethod == MaxDiffAnchorMethod.Both)
                {
                    // A value outside these four cases adds no coded task for that MaxDiff task.
                    switch (task.AnchorResponse)
                    {
                        case MaxDiffDualAnchorResponse.Missing:
                            codedTasks.AddRange(this.CodeTask(task));
                            break;
                        case MaxDiffDualAnchorResponse.AllAreImportant:
                            codedTasks.AddRange(this.CodeTaskAllImportant(task));
                            break;
                        case MaxDiffDualAnchorResponse.SomeAreImportant:
                            codedTasks.AddRange(this.CodeTaskSomeImportant(task));
                            break;
                        case MaxDiffDualAnchorResponse.NoneAreImportant:
                            codedTasks.AddRange(this.CodeTaskNoneImportant(task));
                            break;
                    }
                }
                else
                {
                    codedTasks.AddRange(this.CodeTask(task));
                }
            }

            if (this.AnchorMethod == MaxDiffAnchorMethod.DirectBinary || this.AnchorMethod == MaxDiffAnchorMethod.Both)
            {
                // Direct-binary coding needs one answer per item, in item order; a null or
                // wrong-length array aborts coding of the whole respondent.
                if (resp.ItemAnchorResponses == null || resp.ItemAnchorResponses.Length != this.ItemCount)
                    throw new Exception("The responses to use for direct-binary anchoring are invalid.");

                for (int i = 0; i < this.ItemCount; ++i)
                {
                    // Unknown answers are skipped, so a respondent can contribute fewer than
                    // ItemCount binary tasks.
                    if (resp.ItemAnchorResponses[i] != MaxDiffBinaryAnchorResponse.Unknown)
                    {
                        // Two rows: the item coded +1 and an all-zero row that stands for the
                        // anchor. Example with four coded parameters and item 2: X =
                        // [[0,0,1,0],[0,0,0,0]].
                        MaxDiffCodedBuildRespondent.Task ans = new MaxDiffCodedBuildRespondent.Task()
                        {
                            X = MatrixExtensions.AllocateMatrix<double>(2, CodedParameterCount),
                            Y = new double[]{ 0d, 0d },
                        };

                        double[] item1 = this.Code(i, 1.0);
                        for (int j = 0; j < this.CodedParameterCount; ++j)
                            ans.X[0][j] = item1[j];

                        // GreaterThan picks the item row, and any other counted answer picks the
                        // zero anchor row.
                        if (resp.ItemAnchorResponses[i] == MaxDiffBinaryAnchorResponse.GreaterThan)
                            ans.Y[0] = 1.0;
                        else
                            ans.Y[1] = 1.0;

                        codedTasks.Add(ans);
                    }
                }
            }

            // Fetched for every respondent, though the result is only read when the threshold is
            // coded.
            var missingItems = await _missingItemInfo.GetMissingItemsAsync(resp.ID);
            // Missing-item tasks are added whenever the study codes an inferior threshold, even
            // for a respondent with no item missing as Inferior.
            if (_containsMissingInferior)
            {
                // For each item: if it is missing as Inferior, the threshold beats the item; if it
                // is missing for any other reason, no task is added; if it is not missing, the
                // item beats the threshold. Example: items 0..2 with {1: MissingInferior, 2:
                // another reason} yield a superior task for item 0 and an inferior task for item
                // 1.
                foreach (int i in Enumerable.Range(0, ItemCount))
                {
                    if (missingItems.ContainsKey(i))
                    {
                        if (missingItems[i] == MaxDiffItemMissingReason.MissingInferior)
                            codedTasks.Add(CodeMissingInferiorTask(i));
                    }
                    else
                    {
                        codedTasks.Add(CodeMissingSuperiorTask(i));
                    }
                }
            }

            buildRespondent.Tasks = codedTasks.ToArray();

            return buildRespondent;
        }

        private double[] Code(int item, double code = 1.0)
        {
            // Returns the coded array based on the given item.
            // The code 1.0 is used for best or important and -1.0 for worst or unimportant.

            int codedItemCount = this.ItemCount;
            // Without an anchor, the last item is the reference: it gets an all-zero row, which
            // fixes its utility at zero. Example: ItemCount 5 with anchor None gives
            // codedItemCount 4, so Code(4) is all zeros while Code(3, -1) sets index 3 to -1.
            if (this.AnchorMethod == MaxDiffAnchorMethod.None)
                --codedItemCount;

            // Width follows CodedParameterCount, and every column other than the item's own stays
            // zero.
            double[] codedItem = new double[this.CodedParameterCount];
            if (item < codedItemCount)
                codedItem[item] = code;

            return codedItem;
        }

        /// <summary>
        /// Produces up to two tasks from one set: a best choice with the items coded +1, and a
        /// worst choice with the same items coded -1, so picking the worst from the negated rows is
        /// modeled like picking a best. A side is skipped when Responses excludes it or its answer
        /// is -1, so the result may be empty.
        /// </summary>
        private IList<MaxDiffCodedBuildRespondent.Task> CodeTask(MaxDiffTask task)
        {
            List<MaxDiffCodedBuildRespondent.Task> ans = new List<MaxDiffCodedBuildRespondent.Task>();

            if (this.Responses != MaxDiffIncludedResponses.WorstOnly && task.Best != -1)
            {
                MaxDiffCodedBuildRespondent.Task ansBest = new MaxDiffCodedBuildRespondent.Task()
                {
                    X = new double[task.Items.Length][],
                    Y = new double[task.Items.Length],
                };

                for (int i = 0; i < task.Items.Length; ++i)
                {
                    double[] item = this.Code(task.Items[i], 1.0);

                    ansBest.X[i] = new double[this.CodedParameterCount];

                    for (int j = 0; j < this.CodedParameterCount; ++j)
                        ansBest.X[i][j] = item[j];
                }

                // Rows follow the order of task.Items, and Y marks the row holding task.Best.
                // Example: Items {3,7,9} with Best 7 gives Y = [0,1,0].
                ansBest.Y[task.Items.IndexOf(i => i == task.Best)] = 1.0;

                ans.Add(ansBest);
            }

            if (this.Responses != MaxDiffIncludedResponses.BestOnly && task.Worst != -1)
            {
                MaxDiffCodedBuildRespondent.Task ansWorst = new MaxDiffCodedBuildRespondent.Task()
                {
                    X = new double[task.Items.Length][],
                    Y = new double[task.Items.Length],
                };

                for (int i = 0; i < task.Items.Length; ++i)
                {
                    double[] item = this.Code(task.Items[i], -1.0);

                    ansWorst.X[i] = new double[this.CodedParameterCount];

                    for (int j = 0; j < this.CodedParameterCount; ++j)
                        ansWorst.X[i][j] = item[j];
                }

                ansWorst.Y[task.Items.IndexOf(i => i == task.Worst)] = 1.0;

                ans.Add(ansWorst);
            }

            return ans;
        }

        /// <summary>
        /// Codes the plain best and worst tasks, then adds one task in which every item is coded -1
        /// beside an all-zero anchor row. The anchor is chosen, so it is picked as worst and every
        /// shown item is placed above it.
        /// </summary>
        private IList<MaxDiffCodedBuildRespondent.Task> CodeTaskAllImportant(MaxDiffTask task)
        {
            List<MaxDiffCodedBuildRespondent.Task> ans = new List<MaxDiffCodedBuildRespondent.Task>();
            ans.AddRange(this.CodeTask(task));

            MaxDiffCodedBuildRespondent.Task ansImportant = new MaxDiffCodedBuildRespondent.Task()
            {
                X = MatrixExtensions.AllocateMatrix<double>(task.Items.Length + 1, this.CodedParameterCount),
                Y = new double[task.Items.Length + 1],
            };

            for (int i = 0; i < task.Items.Length; ++i)
            {
                double[] item = this.Code(task.Items[i], -1.0);

                for (int j = 0; j < this.CodedParameterCount; ++j)
                    ansImportant.X[i][j] = item[j];
            }

            // The extra last row is never filled, so it stays all zero, and it is the chosen row.
            ansImportant.Y[task.Items.Length] = 1.0;

            ans.Add(ansImportant);

            return ans;
        }

        /// <summary>
        /// Like CodeTask, but each best and worst task gets an extra all-zero anchor row that is
        /// never chosen, so the anchor stands among the alternatives without winning either side.
        /// Example: Items {3,7,9} with Best 7 give X four rows and Y = [0,1,0,0].
        /// </summary>
        private IList<MaxDiffCodedBuildRespondent.Task> CodeTaskSomeImportant(MaxDiffTask task)
        {
            List<MaxDiffCodedBuildRespondent.Task> ans = new List<MaxDiffCodedBuildRespondent.Task>();

            if (this.Responses != MaxDiffIncludedResponses.WorstOnly && task.Best != -1)
            {
                MaxDiffCodedBuildRespondent.Task ansBest = new MaxDiffCodedBuildRespondent.Task()
                {
                    X = MatrixExtensions.AllocateMatrix<double>(task.Items.Length + 1, this.CodedParameterCount),
                    Y = new double[task.Items.Length + 1],
                };

                for (int i = 0; i < task.Items.Length; ++i)
                {
                    double[] item = this.Code(task.Items[i], 1.0);

                    for (int j = 0; j < this.CodedParameterCount; ++j)
                        ansBest.X[i][j] = item[j];
                }

                ansBest.Y[task.Items.IndexOf(i => i == task.Best)] = 1.0;

                ans.Add(ansBest);
            }

            if (this.Responses != MaxDiffIncludedResponses.BestOnly && task.Worst != -1)
            {
                MaxDiffCodedBuildRespondent.Task ansWorst = new MaxDiffCodedBuildRespondent.Task()
                {
                    X = MatrixExtensions.AllocateMatrix<double>(task.Items.Length + 1, this.CodedParameterCount),
                    Y = new double[task.Items.Length + 1],
                };

                for (int i = 0; i < task.Items.Length; ++i)
                {
                    double[] item = this.Code(task.Items[i], -1.0);

                    for (int j = 0; j < this.CodedParameterCount; ++j)
                        ansWorst.X[i][j] = item[j];
                }

                ansWorst.Y[task.Items.IndexOf(i => i == task.Worst)] = 1.0;

                ans.Add(ansWorst);
            }

            return ans;
        }

        /// <summary>
        /// Plain best and worst tasks, plus one task in which the items are coded +1 and the
        /// all-zero anchor row is chosen as best, placing the anchor above every shown item.
        /// </summary>
        private IList<MaxDiffCodedBuildRespondent.Task> CodeTaskNoneImportant(MaxDiffTask task)
        {
            List<MaxDiffCodedBuildRespondent.Task> ans = new List<MaxDiffCodedBuildRespondent.Task>();
            ans.AddRange(this.CodeTask(task));

            MaxDiffCodedBuildRespondent.Task ansImportant = new MaxDiffCodedBuildRespondent.Task()
            {
                X = MatrixExtensions.AllocateMatrix<double>(task.Items.Length + 1, this.CodedParameterCount),
                Y = new double[task.Items.Length + 1],
            };

            for (int i = 0; i < task.Items.Length; ++i)
            {
                double[] item = this.Code(task.Items[i], 1.0);

                for (int j = 0; j < this.CodedParameterCount; ++j)
                    ansImportant.X[i][j] = item[j];
            }

            ansImportant.Y[task.Items.Length] = 1.0;

            ans.Add(ansImportant);

            return ans;
        }

        /// <summary>
        /// A two-row task that pits the item (+1) against a threshold row. Y = {0,1} chooses the
        /// threshold, so the item counts as below it.
        /// </summary>
        private MaxDiffCodedBuildRespondent.Task CodeMissingInferiorTask(int item)
        {
            MaxDiffCodedBuildRespondent.Task ans = new MaxDiffCodedBuildRespondent.Task()
            {
                X = new double[2][],
                Y = new double[] { 0, 1 },
            };
            ans.X[0] = Code(item);
            ans.X[1] = new double[this.CodedParameterCount];
            // The threshold is the last parameter column, and this row carries no item entry.
            ans.X[1][this.CodedParameterCount - 1] = 1;
            return ans;
        }

        /// <summary>
        /// Same rows as CodeMissingInferiorTask, but Y = {1,0} chooses the item, which places it
        /// above the threshold.
        /// </summary>
        private MaxDiffCodedBuildRespondent.Task CodeMissingSuperiorTask(int item)
        {
            MaxDiffCodedBuildRespondent.Task ans = new MaxDiffCodedBuildRespondent.Task()
            {
                X = MatrixExtensions.AllocateMatrix<double>(2, this.CodedParameterCount),
                Y = new double[] { 1, 0 },
            };
            // The allocated rows are replaced: row 0 takes the array from Code and row 1 a fresh
            // threshold row.
            ans.X[0] = Code(item);
            ans.X[1] = new double[this.CodedParameterCount];
            ans.X[1][this.CodedParameterCount - 1] = 1;
            return ans;
        }
    }
}
