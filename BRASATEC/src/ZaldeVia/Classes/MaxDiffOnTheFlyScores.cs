/*
 * Computes MaxDiff scores by sending each respondent's tasks, one respondent at a time, to a
 * scoring API on the given port. For each respondent it maps the full predefined item list to the
 * shorter list of items that respondent actually saw. It then rewrites the tasks as Perl-style
 * hash text using the shorter indices, and maps the returned utilities and ranks back to
 * predefined positions. Results are collected in respondent order; cancellation stops after the
 * current respondent and returns what has been computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.ApiProvider.Perltools.Models;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class MaxDiffOnTheFlyScores
    {
        #region Private Fields

        private readonly IPerlToolsApiProvider _perlToolsApiProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Without an injected provider, a default one over a new RestHandler is created.
        /// </summary>
        public MaxDiffOnTheFlyScores(IPerlToolsApiProvider perlToolsApiProvider = null)
        {
            _perlToolsApiProvider = perlToolsApiProvider ?? new PerlToolsApiProvider(new RestHandler());
        }

        #endregion

        #region Methods 

        public async Task<IList<Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult>> ComputeScoresAsync(int portNumber, IList<MaxDiffRespondent> respondents, PredefinedList predefinedList, IMaxDiffMissingItemInfo missingItemInfo, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            List<Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult> results = new List<Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult>();

            int respondentCount = respondents.Count;
            double completedCount = 1.0;

            foreach (MaxDiffRespondent respondent in respondents)
            {
                int itemCountThisRespondent = predefinedList.Count;
                // This is an identity map for when no missing-item info is supplied: predefined
                // index i is constructed index i.
                Dictionary<int, int> predefinedToConstructed = Enumerable.Range(0, predefinedList.Count).ToDictionary(k => k, v => v);
                if (missingItemInfo != null)
                {
                    IDictionary<int, MaxDiffItemMissingReason> missingItemsThisRespondent = await missingItemInfo.GetMissingItemsAsync(respondent.ID).ConfigureAwait(false);

                    itemCountThisRespondent -= missingItemsThisRespondent.Count;
                    // Example: five predefined items with 1 and 3 missing give [0, 2, 4].
                    // Predefined 0, 2 and 4 then become constructed 0, 1 and 2, and three items
                    // are sent to the API.
                    int[] constructedToPredefinedForThisRespondent = Enumerable.Range(0, predefinedList.Count).Except(missingItemsThisRespondent.Keys).ToArray();

                    predefinedToConstructed.Clear();
                    for (int constructedIndex = 0; constructedIndex < constructedToPredefinedForThisRespondent.Length; constructedIndex++)
                    {
                        predefinedToConstructed[constructedToPredefinedForThisRespondent[constructedIndex]] = constructedIndex;
                    }
                }
                
                // Reverse lookup that turns the API's constructed indices back into predefined
                // ones.
                Dictionary<int, int> constructedToPredefined = predefinedToConstructed.ToDictionary(k => k.Value, v => v.Key);
                
                StringBuilder builder = new StringBuilder();
                builder.Append("[");
                string separator = "";
                foreach (MaxDiffTask task in respondent.Tasks)
                {
                    builder.Append(separator);
                    builder.Append("{");
                    // Produces text such as {"design"=>[0,2],"best"=>0,"worst"=>2}. Every shown,
                    // best and worst item must be in the map, so a task showing an item marked
                    // missing throws KeyNotFoundException.
                    builder.AppendFormat("\"{0}\"=>[{1}]", "design", string.Join(",", task.Items.Select(x => predefinedToConstructed[x])));
                    
                    // A value of -1 marks no best answer, and the key is then left out.
                    if (task.Best != -1)
                    {
                        builder.AppendFormat(",\"{0}\"=>{1}", "best", predefinedToConstructed[task.Best]);
                    }
                    
                    if (task.Worst != -1)
                    {
                        builder.AppendFormat(",\"{0}\"=>{1}", "worst", predefinedToConstructed[task.Worst]);
                    }
                    
                    builder.Append("}");
                    separator = ",";
                }
                builder.Append("]");
                string tasksAsPerl = builder.ToString();

                ComputeOnTheFlyUtilitiesResponseModel result = await _perlToolsApiProvider.ComputeOnTheFlyUtilities(portNumber, respondent.ID, tasksAsPerl, itemCountThisRespondent).ConfigureAwait(false);

                // None are missing for this respondent
                if (itemCountThisRespondent == predefinedList.Count)
                {
                    // With nothing missing the mapping is the identity, so the utilities are
                    // already in predefined order and only the ranks need rewriting.
                    Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult resultForRespondent = result.OnTheFlyResult;
                    int[] fixedRanks = new int[predefinedList.Count];
                    fixedRanks.Initialize(-1);

                    // The API's Ranks list holds one-based constructed item numbers in rank order;
                    // this loop turns it into a rank per item. Example: Ranks [3, 1, 2] with the
                    // identity map gives item 2 rank 1, item 0 rank 2 and item 1 rank 3.
                    for (int constructedIndex = 0; constructedIndex < resultForRespondent.Ranks.Length; constructedIndex++)
                    {
                        int predefinedIndex = constructedToPredefined[resultForRespondent.Ranks[constructedIndex] - 1];
                        fixedRanks[predefinedIndex] = constructedIndex + 1;
                    }

                    resultForRespondent.Ranks = fixedRanks;
                    results.Add(resultForRespondent);
                }
                else
                {
                    Desktop.ApiProvider.Perltools.Models.MaxDiffOnTheFlyResult resultForRespondent = result.OnTheFlyResult;

                    double[] fixedUtilities = new double[predefinedList.Count];
                    fixedUtilities.Initialize(double.Epsilon);

                    // Each returned utility is moved to its predefined slot. Slots of missing
                    // items are never written and keep their initial value.
                    for (int constructedIndex = 0; constructedIndex < resultForRespondent.Utilities.Length; constructedIndex++)
                    {
                        int predefinedIndex = constructedToPredefined[constructedIndex];
                        fixedUtilities[predefinedIndex] = resultForRespondent.Utilities[constructedIndex];
                    }

                    resultForRespondent.Utilities = fixedUtilities;

                    int[] fixedRanks = new int[predefinedList.Count];
                    fixedRanks.Initialize(-1);

                    // Same rank rewrite as above, but through the reduced map; missing items keep
                    // their initial rank value. Example: with the map [0, 2, 4], Ranks [2, 3, 1]
                    // gives predefined 2 rank 1, predefined 4 rank 2 and predefined 0 rank 3.
                    for (int constructedIndex = 0; constructedIndex < resultForRespondent.Ranks.Length; constructedIndex++)
                    {
                        int predefinedIndex = constructedToPredefined[resultForRespondent.Ranks[constructedIndex] - 1];
                        fixedRanks[predefinedIndex] = constructedIndex + 1;
                    }

                    resultForRespondent.Ranks = fixedRanks;
                    results.Add(resultForRespondent);
                }

                // Checked only after a respondent finishes, so the returned list includes the
                // respondent just scored; no exception is raised.
                if (cancellationToken.IsCancellationRequested)
                {
                    return results;
                }

                // completedCount starts at 1 and is reported before it is incremented, so with
                // three respondents the fractions are 1/3, 2/3 and 1.
                progress?.Report(new ProgressUpdate((completedCount)/respondentCount, $"Computing on the fly utilities for respondent {completedCount} of {respondentCount}...", null));

                completedCount = completedCount + 1;
            }

            return results;
        }

        #endregion
    }
}
