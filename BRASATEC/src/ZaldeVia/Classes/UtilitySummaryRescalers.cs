/*
 * Collects weighted per-respondent utility arrays and reports, for each element, the weighted mean
 * and population standard deviation after a chosen transform. The two public classes differ only
 * in their scaling enum and in the library rescaler they forward to. Each one owns a
 * UtilitySummary that stores the model, the none flag and the optional min/max map, and passes
 * them back to the library when averaging. Records are copied as they are added, and the transform
 * runs only when an average is requested. This lets one set of AddRecord calls be followed by any
 * number of Get calls, using different scaling methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The summary sheets of the analysis engines take each respondent's utilities (AddRecord) and
    /// then the weighted averages and standard deviations of the rescaled utilities and of the
    /// importances. The rescaling and importances are the library's
    /// (BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler).
    /// </summary>
    public class ConjointUtilityRescaler
    {
        /// <summary>
        /// Holds the copied records together with the settings that every rescale and importance
        /// call receives.
        /// </summary>
        private readonly UtilitySummary _summary;

        public ConjointUtilityRescaler(IAttributeModel model, bool hasNone, IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
        {
            // userSpecifiedMinMax may be null; it is stored as given and handed to the library on
            // every average.
            _summary = new UtilitySummary(model, hasNone, userSpecifiedMinMax);
        }

        /// <summary>
        /// Static, so it can rescale a single utility array without any records having been added.
        /// </summary>
        public static double[] Rescale(ConjointUtilityScalingMethod method, IAttributeModel model, bool hasNone, double[] utilities,
            IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
            => BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler.Rescale(method, model, hasNone, utilities, userSpecifiedMinMax);

        public static double[] GetImportances(IAttributeModel model, double[] utilities, IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
            => BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler.GetImportances(model, utilities, userSpecifiedMinMax);

        public void AddRecord(double[] utilities, double weight) => _summary.Add(utilities, weight);

        /// <summary>
        /// Every stored record is rescaled on its own before averaging, so the result is the
        /// average of the rescaled utilities. Calling this again with another method reuses the
        /// same raw records.
        /// </summary>
        public void GetAverageUtilities(ConjointUtilityScalingMethod method, out double[] averages, out double[] standardDeviations)
            => _summary.Average(u => Rescale(method, _summary.Model, _summary.HasNone, u, _summary.MinMax), out averages, out standardDeviations);

        /// <summary>
        /// Importances are computed for each record and then averaged, which is not the same as the
        /// importances of the averaged utilities.
        /// </summary>
        public void GetAverageImportances(out double[] averages, out double[] standardDeviations)
            => _summary.Average(u => GetImportances(_summary.Model, u, _summary.MinMax), out averages, out standardDeviations);
    }

    /// <summary>
    /// The same summary for the engines that rescale with UtilityScalingMethod
    /// (BRASATEC.Analysis.Utilities.UtilityConversion.Core.UtilityRescaler).
    /// </summary>
    public class UtilityRescaler
    {
        /// <summary>
        /// Plays the same role as in ConjointUtilityRescaler, but its Rescale forwards to the
        /// UtilityScalingMethod library.
        /// </summary>
        private readonly UtilitySummary _summary;

        public UtilityRescaler(IAttributeModel model, bool hasNone, IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
        {
            _summary = new UtilitySummary(model, hasNone, userSpecifiedMinMax);
        }

        public static double[] Rescale(UtilityScalingMethod method, IAttributeModel model, bool hasNone, double[] utilities,
            IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
            => BRASATEC.Analysis.Utilities.UtilityConversion.Core.UtilityRescaler.Rescale(method, model, hasNone, utilities, userSpecifiedMinMax);

        public static double[] GetImportances(IAttributeModel model, double[] utilities, IDictionary<int, (double Min, double Max)> userSpecifiedMinMax = null)
            => BRASATEC.Analysis.Utilities.UtilityConversion.Core.UtilityRescaler.GetImportances(model, utilities, userSpecifiedMinMax);

        public void AddRecord(double[] utilities, double weight) => _summary.Add(utilities, weight);

        /// <summary>
        /// Each record is rescaled and then averaged, exactly as in
        /// ConjointUtilityRescaler.GetAverageUtilities.
        /// </summary>
        public void GetAverageUtilities(UtilityScalingMethod method, out double[] averages, out double[] standardDeviations)
            => _summary.Average(u => Rescale(method, _summary.Model, _summary.HasNone, u, _summary.MinMax), out averages, out standardDeviations);

        public void GetAverageImportances(out double[] averages, out double[] standardDeviations)
            => _summary.Average(u => GetImportances(_summary.Model, u, _summary.MinMax), out averages, out standardDeviations);
    }

    /// <summary>
    /// Weighted records and their weighted means and (population) standard deviations.
    /// </summary>
    internal class UtilitySummary
    {
        /// <summary>
        /// Records in the order they were added; each array is this object's own copy.
        /// </summary>
        private readonly List<(double[] Utilities, double Weight)> _records = new List<(double[] Utilities, double Weight)>();

        public UtilitySummary(IAttributeModel model, bool hasNone, IDictionary<int, (double Min, double Max)> minMax)
        {
            Model = model;
            HasNone = hasNone;
            MinMax = minMax;
        }

        public IAttributeModel Model { get; }
        public bool HasNone { get; }
        public IDictionary<int, (double Min, double Max)> MinMax { get; }

        /// <summary>
        /// Clone copies the array, so the caller may reuse or change its buffer after the call. A
        /// null array throws here.
        /// </summary>
        public void Add(double[] utilities, double weight) => _records.Add(((double[])utilities.Clone(), weight));

        public void Average(Func<double[], double[]> transform, out double[] averages, out double[] standardDeviations)
        {
            // ToList runs the transform exactly once per record. Without it, every Sum below would
            // run the transform again through the lazy Select.
            var values = _records.Select(r => (Values: transform(r.Utilities), r.Weight)).ToList();
            // The output length comes from the first transformed record. Every other transformed
            // record must be at least that long; any extra elements are ignored.
            int count = values.Count == 0 ? 0 : values[0].Values.Length;
            averages = new double[count];
            standardDeviations = new double[count];
            // With no records, or with weights summing to zero or less, the method returns
            // zero-filled arrays, which have length 0 when there are no records.
            double totalWeight = values.Sum(v => v.Weight);
            if (totalWeight <= 0)
                return;

            for (int i = 0; i < count; i++)
            {
                // For example, values 2 and 4 with weights 1 and 3 give a mean of (2 + 12) / 4 =
                // 3.5. The variance is (1·2.25 + 3·0.25) / 4 = 0.75, so the SD is about 0.866. The
                // divisor is the total weight, not the total minus one.
                double mean = values.Sum(v => v.Weight * v.Values[i]) / totalWeight;
                averages[i] = mean;
                standardDeviations[i] = Math.Sqrt(values.Sum(v => v.Weight * (v.Values[i] - mean) * (v.Values[i] - mean)) / totalWeight);
            }
        }
    }
}
