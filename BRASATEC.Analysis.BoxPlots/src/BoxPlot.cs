using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Analysis.BoxPlots
{
    /// <summary>
    /// The five-number summary and mean of a set of values, as a box plot draws them. Quartiles
    /// interpolate linearly between the sorted values (the inclusive method, as Excel's
    /// QUARTILE.INC). No values give NaN throughout.
    /// </summary>
    public class BoxPlot
    {
        public BoxPlot(IEnumerable<double> values)
        {
            var sorted = values.OrderBy(v => v).ToArray();
            if (sorted.Length == 0)
            {
                Minimum = FirstQuartile = Median = ThirdQuartile = Maximum = Mean = double.NaN;
                return;
            }

            Minimum = sorted[0];
            FirstQuartile = Quantile(sorted, 0.25);
            Median = Quantile(sorted, 0.5);
            ThirdQuartile = Quantile(sorted, 0.75);
            Maximum = sorted[sorted.Length - 1];
            Mean = sorted.Average();
        }

        public double Minimum { get; }

        public double FirstQuartile { get; }

        public double Median { get; }

        public double ThirdQuartile { get; }

        public double Maximum { get; }

        public double Mean { get; }

        /// <summary>Decimal places to show the values with; null for the viewer's default.</summary>
        public int? DisplayPrecision { get; set; }

        /// <summary>The culture to show the values in; null for the viewer's default.</summary>
        public CultureInfo DisplayLocale { get; set; }

        private static double Quantile(double[] sorted, double p)
        {
            var position = p * (sorted.Length - 1);
            var lower = (int)Math.Floor(position);
            var upper = Math.Min(lower + 1, sorted.Length - 1);
            return sorted[lower] + (position - lower) * (sorted[upper] - sorted[lower]);
        }
    }
}
