/*
 * Builds MaxDiff utility summaries for every segment and every scaling method, and can optionally
 * keep each respondent's rescaled utilities. The constructor fixes the item labels, item count and
 * segment labels. Generate then pulls the respondent ids and, for each respondent, its utility
 * record, segment flags and weight. It rescales the record once per scaling method, using the
 * anchored or unanchored method family depending on whether the provider reports an anchor. It
 * adds each rescaled vector to the summary of every segment the respondent belongs to. The summary
 * dictionaries only exist after Generate has called InitializeSegments.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Analysis.Weighting;

namespace BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport
{
    public class MaxDiffUtilityReportInfo
    {
        private readonly IMaxDiffUtilityProvider _utilityProvider;
        private readonly ISegmentationProvider _segmentationProvider;
        private readonly IRespondentWeightingProvider _respondentWeightingProvider;
        /// <summary>
        /// These hold every defined value of each scaling enum, so the summaries and the rescaling
        /// loops cover all of them.
        /// </summary>
        private readonly IEnumerable<MaxDiffUnanchoredUtilityScalingMethod> _unanchoredMethods;
        private readonly IEnumerable<MaxDiffAnchoredUtilityScalingMethod> _anchoredMethods;
        /// <summary>
        /// Only the dictionary matching ContainsAnchor is created, so the other one stays null and
        /// its public property returns null, as both do before Generate runs.
        /// </summary>
        private Dictionary<(string, MaxDiffUnanchoredUtilityScalingMethod), MaxDiffUtilitySummary> _unanchoredSegments;
        private Dictionary<(string, MaxDiffAnchoredUtilityScalingMethod), MaxDiffUtilitySummary> _anchoredSegments;
        /// <summary>
        /// Keyed by scaling method and respondent id, each value pairs the record's fit with that
        /// method's rescaled utilities; both dictionaries are created once here and are only
        /// written by key, never cleared.
        /// </summary>
        private readonly Dictionary<(MaxDiffUnanchoredUtilityScalingMethod, string), (double, IList<double>)> _unanchoredIndividualUtilities;
        private readonly Dictionary<(MaxDiffAnchoredUtilityScalingMethod, string), (double, IList<double>)> _anchoredIndividualUtilities;

        public int ItemCount { get; }
        public int ItemsPerTask { get; }
        public bool ContainsAnchor { get; private set; }
        public IList<string> ItemLabelsIncludingAnchor { get; }
        public IList<string> SegmentLabels { get; }
        public IReadOnlyDictionary<(string SegmentLabel, MaxDiffUnanchoredUtilityScalingMethod ScalingMethod), MaxDiffUtilitySummary> UnanchoredSegments => _unanchoredSegments;
        public IReadOnlyDictionary<(string SegmentLabel, MaxDiffAnchoredUtilityScalingMethod ScalingMethod), MaxDiffUtilitySummary> AnchoredSegments => _anchoredSegments;
        public bool IncludeIndividualUtilities { get; private set; }
        public IReadOnlyDictionary<(MaxDiffUnanchoredUtilityScalingMethod, string RespondentId), (double Fit, IList<double> Values)> UnanchoredIndividualUtilities => _unanchoredIndividualUtilities;
        public IReadOnlyDictionary<(MaxDiffAnchoredUtilityScalingMethod, string RespondentId), (double Fit, IList<double> Values)> AnchoredIndividualUtilities => _anchoredIndividualUtilities;

        /// <summary>
        /// Without a segmentation provider all respondents form the one Total segment; without a
        /// weighting provider each respondent takes the weight of its utility record. With an
        /// anchor the utilities hold one more value than the items, labelled "Anchor".
        /// </summary>
        public MaxDiffUtilityReportInfo(
            IList<string> itemLabels,
            int itemsPerTask,
            IMaxDiffUtilityProvider utilityProvider,
            ISegmentationProvider segmentationProvider = null,
            IRespondentWeightingProvider respondentWeightingProvider = null)
        {
            _utilityProvider = utilityProvider;
            _segmentationProvider = segmentationProvider ?? new DefaultSegmentProvider();
            _respondentWeightingProvider = respondentWeightingProvider ?? new UtilityRunRespondentWeighting();
            // A new enum member also needs a case in Generate's switch, otherwise the first
            // respondent processed throws NotImplementedException.
            _unanchoredMethods = (MaxDiffUnanchoredUtilityScalingMethod[])Enum.GetValues(typeof(MaxDiffUnanchoredUtilityScalingMethod));
            _anchoredMethods = (MaxDiffAnchoredUtilityScalingMethod[])Enum.GetValues(typeof(MaxDiffAnchoredUtilityScalingMethod));
            _unanchoredIndividualUtilities = new Dictionary<(MaxDiffUnanchoredUtilityScalingMethod, string), (double, IList<double>)>();
            _anchoredIndividualUtilities = new Dictionary<(MaxDiffAnchoredUtilityScalingMethod, string), (double, IList<double>)>();

            ContainsAnchor = utilityProvider.ContainsAnchor;
            ItemLabelsIncludingAnchor = new List<string>(itemLabels);
            // With an anchor the record holds one extra value, so the label list grows to match;
            // for example, 10 item labels become 11, and ItemCount, which every rescaler and
            // summary uses, becomes 11.
            if (ContainsAnchor)
            {
                ItemLabelsIncludingAnchor.Add("Anchor");
            }
            ItemCount = ItemLabelsIncludingAnchor.Count;
            ItemsPerTask = itemsPerTask;
            // The async provider call is blocked on here, so the segment labels are fixed for the
            // lifetime of the object.
            SegmentLabels = _segmentationProvider.GetSegmentLabelsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Each call rebuilds the segment summaries from scratch, so calling it twice does not
        /// double-count respondents, while individual utilities from an earlier call stay unless
        /// the same key is overwritten.
        /// </summary>
        public void Generate(bool includeIndividualUtilities, CancellationToken cancellationToken)
        {
            IncludeIndividualUtilities = includeIndividualUtilities;
            InitializeSegments();

            // Respondents are fetched and processed one at a time, each with blocking calls, and
            // cancellation is only observed by the provider calls that receive the token.
            var respondentIds = _utilityProvider.GetRespondentIdsAsync(cancellationToken).GetAwaiter().GetResult();

            foreach (var respondentId in respondentIds)
            {
                var utilityRecord = _utilityProvider.GetUtilitiesAsync(respondentId, cancellationToken).GetAwaiter().GetResult();
                var respSegments = _segmentationProvider.GetRespSegmentsAsync(respondentId, cancellationToken).GetAwaiter().GetResult();
                // For the default weighting type the weight comes from the utility record itself
                // and the provider is not called; the initial 1.0 is always replaced. A null
                // weight later counts as 1.0 in MaxDiffUtilitySummary.Add.
                double? respWeight = 1.0;
                if (_respondentWeightingProvider is UtilityRunRespondentWeighting)
                {
                    respWeight = utilityRecord.Weight;
                }
                else
                {
                    respWeight = _respondentWeightingProvider.GetWeightAsync(respondentId, cancellationToken).GetAwaiter().GetResult();
                }

                // The anchor flag decides which method family runs, so a respondent never
                // contributes to both dictionaries.
                if (ContainsAnchor)
                {
                    foreach (var methodToAdd in _anchoredMethods)
                    {
                        IList<double> utilities;
                        switch (methodToAdd)
                        {
                            case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw:
                                utilities = MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredRaw(utilityRecord.Utilities, ItemCount);
                                break;
                            case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval:
                                // This rescaler also returns its scale, so only the rescaled values
                                // are taken.
                                utilities = MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredInterval(utilityRecord.Utilities, ItemCount).rescaled;
                                break;
                            case MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled:
                                utilities = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityScaled(utilityRecord.Utilities, ItemCount, ItemsPerTask);
                                break;
                            case MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor:
                                utilities = MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityVersusAnchor(utilityRecord.Utilities, ItemCount, ItemsPerTask);
                                break;                
                            default:
                                // Reached only for an enum value that has no case above.
                                throw new NotImplementedException();
                        }

                        // Flag i refers to SegmentLabels[i], so the provider must return flags in
                        // the same order as the labels and no more flags than there are labels.
                        for (var i = 0; i < respSegments.Length; i++)
                        {
                            if (respSegments[i])
                            {
                                // The summary copies the values into its own array, so passing the
                                // same list to several segments is fine.
                                _anchoredSegments[(SegmentLabels[i], methodToAdd)].Add(utilities, respWeight);
                            }
                        }

                        if (includeIndividualUtilities)
                        {
                            // The same list instance that was added to the segments is stored here
                            // together with the record's fit.
                            _anchoredIndividualUtilities[(methodToAdd, respondentId)] = (utilityRecord.Fit, utilities);
                        }
                    }
                }
                else
                {
                    foreach (var methodToAdd in _unanchoredMethods)
                    {
                        IList<double> utilities;
                        switch (methodToAdd)
                        {
                            case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw:
                                utilities = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredRaw(utilityRecord.Utilities, ItemCount);
                                break;
                            case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval:
                                utilities = MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(utilityRecord.Utilities, ItemCount);
                                break;
                            case MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled:
                                utilities = MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(utilityRecord.Utilities, ItemCount, ItemsPerTask);
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        for (var i = 0; i < respSegments.Length; i++)
                        {
                            if (respSegments[i])
                            {
                                _unanchoredSegments[(SegmentLabels[i], methodToAdd)].Add(utilities, respWeight);
                            }
                        }

                        if (includeIndividualUtilities)
                        {
                            _unanchoredIndividualUtilities[(methodToAdd, respondentId)] = (utilityRecord.Fit, utilities);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one empty summary sized to ItemCount for each segment label and scaling method
        /// of the active family; Generate relies on every key existing, because the indexer lookups
        /// there throw for a missing key.
        /// </summary>
        private void InitializeSegments()
        {
            if (ContainsAnchor)
            {
                _anchoredSegments = new Dictionary<(string, MaxDiffAnchoredUtilityScalingMethod), MaxDiffUtilitySummary>();
            }
            else
            {
                _unanchoredSegments = new Dictionary<(string, MaxDiffUnanchoredUtilityScalingMethod), MaxDiffUtilitySummary>();
            }

            foreach (var segmentLabel in SegmentLabels)
            {
                if (ContainsAnchor)
                {
                    foreach (var method in _anchoredMethods)
                    {
                        _anchoredSegments[(segmentLabel, method)] = new MaxDiffUtilitySummary(ItemCount);
                    }
                }
                else
                {
                    foreach (var method in _unanchoredMethods)
                    {
                        _unanchoredSegments[(segmentLabel, method)] = new MaxDiffUtilitySummary(ItemCount);
                    }
                }
            }
        }
    }
}
