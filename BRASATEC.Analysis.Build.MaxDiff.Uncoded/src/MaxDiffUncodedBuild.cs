using BRASATEC.Analysis.Build.MaxDiff.Reporting;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Build.MaxDiff.Uncoded
{
    /// <summary>
    /// Codes each respondent's best-worst tasks into uncoded tasks. It adds anchor or threshold
    /// comparisons according to AnchorMethod and the missing-item info, and records every
    /// respondent in BuildReport, including those whose tasks are all dropped later.
    /// </summary>
    public class MaxDiffUncodedBuild
    {
        private readonly IMaxDiffMissingItemInfo _missingItemInfo;
        private readonly MaxDiffUtilityIndexHelper _indexHelper;
        private readonly bool _containsMissingInferior;

        public MaxDiffUncodedBuild(int itemCount, MaxDiffAnchorMethod anchorMethod, MaxDiffIncludedResponses includedResponses, IMaxDiffMissingItemInfo missingItemInfo)
        {
            ItemCount = itemCount;
            AnchorMethod = anchorMethod;
            Responses = includedResponses;
            _missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
            // A constructor cannot await, so this blocks on the unique missing reasons. The index
            // helper needs them to place the threshold index.
            _indexHelper = new MaxDiffUtilityIndexHelper(itemCount, anchorMethod, _missingItemInfo.GetUniqueReasonsAsync().GetAwaiter().GetResult());
            _containsMissingInferior = _indexHelper.HasCodedInferiorThresholdParameter;
            BuildReport = new MaxDiffBuildReport(ItemCount, anchorMethod, includedResponses);
        }

        public int ItemCount { get; private set; }

        public MaxDiffAnchorMethod AnchorMethod { get; private set; }

        public MaxDiffIncludedResponses Responses { get; private set; }

        public MaxDiffBuildReport BuildReport { get; private set; }

        /// <summary>
        /// This helper class takes in a Respondent and codes based on some configuration/setting values
        /// to produce a CodedRespondent.  This represents the coded outcome of the respondent's tasks.
        /// </summary>
        public async Task<MaxDiffUncodedBuildRespondent> CodeAsync(MaxDiffRespondent resp)
        {
            //build the report entry
            BuildReport.AddRespondent(resp);

            var buildRespondent = new MaxDiffUncodedBuildRespondent
            {
                ID = resp.ID,
                Weight = resp.Weight,
                Demographics = resp.Demographics?.Copy()
            };
            

            var tasks = new List<MaxDiffUncodedBuildRespondent.Task>();

            foreach (var t in resp.Tasks)
            {
                //down-query the dual anchor tasks, others not affected
                if (AnchorMethod == MaxDiffAnchorMethod.DualResponse ||
                    AnchorMethod == MaxDiffAnchorMethod.Both)
                {
                    // All-important appends a second task with the anchor as worst. None-important
                    // appends one with the anchor as best. Some-important adds the anchor to the
                    // set without choosing it. Any other AnchorResponse adds nothing for this task.
                    switch (t.AnchorResponse)
                    {
                        case MaxDiffDualAnchorResponse.Missing:
                            tasks.AddRange(new [] { CodeTask(t) });
                            break;
                        case MaxDiffDualAnchorResponse.AllAreImportant:
                            tasks.AddRange(CodeTaskAllImportant(t));
                            break;
                        case MaxDiffDualAnchorResponse.SomeAreImportant:
                            tasks.AddRange(new [] { CodeTaskSomeImportant(t) });
                            break;
                        case MaxDiffDualAnchorResponse.NoneAreImportant:
                            tasks.AddRange(CodeTaskNoneImportant(t));
                            break;
                    }//swith (t.AnchorResponse)
                }//if (AnchorMethod == MaxDiffAnchorMethod.DualResponse ||
                else
                {
                    tasks.AddRange(new[] { CodeTask(t) });
                }
            }//foreach (var t in resp.Tasks)

            // Adds one two-item task per item against the anchor. An Unknown response gives no
            // task. This throws when the responses are null or their count is not ItemCount.
            if (AnchorMethod == MaxDiffAnchorMethod.DirectBinary ||
                AnchorMethod == MaxDiffAnchorMethod.Both)
            {
                if (resp.ItemAnchorResponses == null || resp.ItemAnchorResponses.Length != ItemCount)
                {
                    throw new Exception("The responses to use for direct-binary anchoring are invalid.");
                }

                for (int i = 0; i < ItemCount; i++)
                {
                    if (resp.ItemAnchorResponses[i] != MaxDiffBinaryAnchorResponse.Unknown)
                    {
                        var t = new MaxDiffUncodedBuildRespondent.Task
                        {
                            Items = new int[2]
                        };

                        t.Items[0] = i;
                        t.Items[1] = _indexHelper.UncodedAnchorIndex;
                        // Any response other than GreaterThan (Unknown is already
                        // skipped) makes the anchor the winner.
                        if (resp.ItemAnchorResponses[i] == MaxDiffBinaryAnchorResponse.GreaterThan)
                        {
                            t.Best = i;
                        }
                        else
                        {
                            t.Best = _indexHelper.UncodedAnchorIndex;
                        }
                        tasks.Add(t);
                    }
                }
            }

            var missingDict = await _missingItemInfo.GetMissingItemsAsync(resp.ID);
            // Threshold tasks are added whenever the study codes an inferior threshold, even for a
            // respondent with no item marked Inferior. Then each unlisted item beats the
            // threshold, each Inferior item loses to it, and items listed for any other reason
            // get no task.
            if (_containsMissingInferior)
            {
                foreach (var i in Enumerable.Range(0, ItemCount))
                {
                    if (missingDict.ContainsKey(i))
                    {
                        if (missingDict[i] == MaxDiffItemMissingReason.MissingInferior)
                        {
                            tasks.Add(CodeMissingInferiorTask(i));
                        }
                    }
                    else
                    {
                        tasks.Add(CodeMissingSuperiorTask(i));
                    }
                }
            }

            // Drops tasks with neither a best nor a worst, such as a worst-only task under
            // BestOnly. The result can be an empty array, never null.
            buildRespondent.Tasks = tasks.Where(t => t.Best > -1 || t.Worst > -1).ToArray();

            return buildRespondent;
        }

        /// <summary>
        /// The item loses to the threshold; used for items marked Inferior.
        /// </summary>
        private MaxDiffUncodedBuildRespondent.Task CodeMissingInferiorTask(int item)
        {
            var task = new MaxDiffUncodedBuildRespondent.Task();
            task.Items = new int[2] { item, _indexHelper.UncodedInferiorThresholdIndex };
            task.Best = _indexHelper.UncodedInferiorThresholdIndex;
            task.Worst = item;

            return task;
        }

        /// <summary>
        /// The item beats the same inferior threshold index; used for items not listed as missing.
        /// </summary>
        private MaxDiffUncodedBuildRespondent.Task CodeMissingSuperiorTask(int item)
        {
            var task = new MaxDiffUncodedBuildRespondent.Task();
            task.Items = new int[2] { item, _indexHelper.UncodedInferiorThresholdIndex };
            task.Best = item;
            task.Worst = _indexHelper.UncodedInferiorThresholdIndex;

            return task;
        }

        /// <summary>
        /// Best and Worst stay -1 when Responses excludes that side or the respondent gave no
        /// choice.
        /// </summary>
        private MaxDiffUncodedBuildRespondent.Task CodeTask(MaxDiffTask task)
        {
            var p = new MaxDiffUncodedBuildRespondent.Task()
            {
                Items = task.Items.Copy()
            };

            //if best only, set the best item
            if (Responses != MaxDiffIncludedResponses.WorstOnly && task.Best != -1)
            {
                p.Best = task.Best;
            }

            //if worst only, set the worst item
            if (Responses != MaxDiffIncludedResponses.BestOnly && task.Worst != -1)
            {
                p.Worst = task.Worst;
            }

            return p;
        }

        /// <summary>
        /// The extra task has no best. The anchor, appended last, is the worst of the set.
        /// </summary>
        private IList<MaxDiffUncodedBuildRespondent.Task> CodeTaskAllImportant(MaxDiffTask task)
        {
            var tasks = new List<MaxDiffUncodedBuildRespondent.Task>();
            tasks.AddRange(new[] { CodeTask(task) });

            var x = new MaxDiffUncodedBuildRespondent.Task();
            var items = task.Items.ToList();
            items.Add(_indexHelper.UncodedAnchorIndex);
            x.Items = items.ToArray();
            x.Worst = _indexHelper.UncodedAnchorIndex;

            tasks.Add(x);

            return tasks;
        }
        
        /// <summary>
        /// The anchor widens the set without being picked, so the respondent's own best and worst
        /// stand against it.
        /// </summary>
        private MaxDiffUncodedBuildRespondent.Task CodeTaskSomeImportant(MaxDiffTask task)
        {
            var p = new MaxDiffUncodedBuildRespondent.Task();
            var items = task.Items.ToList();
            items.Add(_indexHelper.UncodedAnchorIndex);
            p.Items = items.ToArray();

            //if best only, set the best item
            if (Responses != MaxDiffIncludedResponses.WorstOnly && task.Best != -1)
            {
                p.Best = task.Best;
            }

            //if worst only, set the worst item
            if (Responses != MaxDiffIncludedResponses.BestOnly && task.Worst != -1)
            {
                p.Worst = task.Worst;
            }

            return p;
        }

        /// <summary>
        /// The extra task has no worst. The anchor, appended last, beats every shown item.
        /// </summary>
        private IList<MaxDiffUncodedBuildRespondent.Task> CodeTaskNoneImportant(MaxDiffTask task)
        {
            var tasks = new List<MaxDiffUncodedBuildRespondent.Task>();
            tasks.AddRange(new[] { CodeTask(task) });

            var x = new MaxDiffUncodedBuildRespondent.Task();
            var items = task.Items.ToList();
            items.Add(_indexHelper.UncodedAnchorIndex);
            x.Items = items.ToArray();
            x.Best = _indexHelper.UncodedAnchorIndex;

            tasks.Add(x);

            return tasks;
        }

       
    }
}
