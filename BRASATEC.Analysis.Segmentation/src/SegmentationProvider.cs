/*
 * Turns demographic category selections into respondent segments. The constructor resolves each
 * selected variable and forms the segments and their labels once; GetRespSegmentsAsync then flags
 * a respondent against them. The flag array lines up with the label list: one flag per segment in
 * the same order, then Other, then Total. Index _segments.Count is therefore Other, and the last
 * index is Total.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.Analysis.Segmentation
{
    /// <summary>
    /// Segments respondents by the selected categories of demographic variables. The labels are
    /// the segments in variable and category order, then <see
    /// cref="SegmentationProviderConstants.OtherSegmentLabel"/> for respondents in none of them,
    /// then <see cref="SegmentationProviderConstants.TotalSegmentLabel"/> for everyone.
    /// </summary>
    public class SegmentationProvider : ISegmentationProvider
    {
        private const string VariableSeparator = ": ";
        private const string CombinationSeparator = " & ";

        private readonly IDemographicProvider _demographics;
        private readonly CultureInfo _culture;
        private readonly IList<string> _labels;
        // One entry per survey segment: for each variable in it, the category it requires.
        private readonly List<(DemographicVariable Variable, DemographicVariable.Category Category)[]> _segments;

        private SegmentationProvider(IDemographicProvider demographics, IDictionary<string, string[]> segmentVariables, CultureInfo culture, SegmentationAnalysisMethod method)
        {
            _demographics = demographics ?? throw new ArgumentNullException(nameof(demographics));
            _culture = culture ?? CultureInfo.CurrentCulture;

            // Categories are kept in the variable's own order, not the order of the selected
            // labels, and matching on labels is case-sensitive. A variable with no matching label
            // is dropped by the Where, so it forms no segment and does not count toward
            // selections.Count. An unknown variable label throws ArgumentException when ToList
            // runs.
            var selections = segmentVariables.Select(kvp =>
            {
                var variable = demographics[kvp.Key] ?? throw new ArgumentException($"The demographic variable '{kvp.Key}' does not exist.");
                var categories = (variable.Categories ?? new DemographicVariable.Category[0])
                    .Where(c => kvp.Value.Contains(c.Label))
                    .Select(c => (Variable: variable, Category: c))
                    .ToArray();
                return categories;
            }).Where(s => s.Length > 0).ToList();

            _segments = new List<(DemographicVariable, DemographicVariable.Category)[]>();
            var labels = new List<string>();
            // A product is formed only when at least two variables survive. With one variable, or
            // with None, Additive or LatentClass, each category becomes its own segment below.
            if (method == SegmentationAnalysisMethod.Multiplicative && selections.Count > 1)
            {
                IEnumerable<(DemographicVariable, DemographicVariable.Category)[]> combinations = new[] { new (DemographicVariable, DemographicVariable.Category)[0] };
                foreach (var selection in selections)
                {
                    // Each pass extends every partial combination by every category of the next
                    // variable. For Gender {M, F} and Region {N, S} this yields M & N, M & S, F &
                    // N and F & S, so the count is the product of the category counts.
                    combinations = combinations.SelectMany(c => selection.Select(s => c.Concat(new[] { s }).ToArray())).ToList();
                }

                foreach (var combination in combinations)
                {
                    _segments.Add(combination);
                    labels.Add(string.Join(CombinationSeparator, combination.Select(s => s.Item2.Label)));
                }
            }
            else
            {
                foreach (var selection in selections)
                {
                    foreach (var segment in selection)
                    {
                        _segments.Add(new[] { segment });
                        // The variable label is prefixed only when several variables survive. One
                        // variable gives bare labels such as M, while two give labels such as
                        // Gender: M.
                        labels.Add(selections.Count > 1 ? segment.Variable.Label + VariableSeparator + segment.Category.Label : segment.Category.Label);
                    }
                }
            }

            labels.Add(SegmentationProviderConstants.OtherSegmentLabel);
            labels.Add(SegmentationProviderConstants.TotalSegmentLabel);
            _labels = labels;
        }

        /// <param name="demographics">The respondents' demographic values.</param>
        /// <param name="segmentVariables">Variable labels with the labels of their selected categories.</param>
        /// <param name="culture">The culture numeric category values are written in.</param>
        /// <param name="method">How several variables combine into segments.</param>
        public static ISegmentationProvider Create(IDemographicProvider demographics, IDictionary<string, string[]> segmentVariables, CultureInfo culture, SegmentationAnalysisMethod method)
        {
            return new SegmentationProvider(demographics, segmentVariables, culture, method);
        }

        public Task<IList<string>> GetSegmentLabelsAsync(CancellationToken cancellationToken = default)
        {
            // Returns a copy, so a caller who changes the list leaves the provider's labels
            // intact.
            return Task.FromResult<IList<string>>(_labels.ToList());
        }

        public Task<bool[]> GetRespSegmentsAsync(string respondentId, CancellationToken cancellationToken = default)
        {
            // An unknown respondent gets an empty value set, so every segment flag is false and
            // only Other and Total are set.
            var values = _demographics.GetRespondent(respondentId) ?? new Dictionary<string, string>();
            var flags = new bool[_labels.Count];
            var any = false;
            for (var i = 0; i < _segments.Count; i++)
            {
                // A segment needs all of its variable and category pairs to match, and a missing
                // variable value fails it. Several segments can be true at once.
                flags[i] = _segments[i].All(s => values.TryGetValue(s.Variable.Label, out var value) && Matches(value, s.Category));
                any |= flags[i];
            }

            flags[_segments.Count] = !any;
            flags[_segments.Count + 1] = true;
            return Task.FromResult(flags);
        }

        /// <summary>
        /// A respondent's value names a category by its value or its label; numeric values match
        /// when they are the same number.
        /// </summary>
        private bool Matches(string value, DemographicVariable.Category category)
        {
            if (value == null)
            {
                return false;
            }

            // Whitespace is trimmed, and the text is compared case-insensitively against both the
            // category value and the label. Only then are both sides parsed as numbers in the
            // provider's culture, so under the invariant culture "1.0" matches a category value of
            // "1". Text that fails to parse on either side never matches.
            value = value.Trim();
            if (string.Equals(value, category.Value, StringComparison.OrdinalIgnoreCase) || string.Equals(value, category.Label, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return double.TryParse(value, NumberStyles.Float, _culture, out var number)
                && double.TryParse(category.Value, NumberStyles.Float, _culture, out var categoryNumber)
                && number == categoryNumber;
        }
    }
}
