/*
 * Converts a MaxDiff utility report into the multi-key dictionaries that the bar chart and box
 * plot panels take as their data context. Unanchored segments are read first and anchored segments
 * second, keyed by rescaling description, fixed segment label and, for box plots, item label. An
 * anchored entry with the same key overwrites the unanchored one. Item order follows itemLabels,
 * which must line up position by position with the report's per-item averages and box plots.
 */
using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BRASATEC.Desktop.Wpf.Utilities.MaxDiff
{
    /// <summary>
    /// Contains extension methods for MaxDiff utility report types.
    /// </summary>
    internal static class MaxDiffUtilityReportInfoExtensions
    {
        /// <summary>
        /// Converts a <see cref="MaxDiffUtilityReportInfo"/> to a <c>MultiKeyDictionary&lt;string, CategoricalChartSeries&gt;</c>.
        /// </summary>
        /// <param name="reportInfo">The report info.</param>
        /// <param name="itemLabels">The item labels.</param>
        /// <returns></returns>
        public static MultiKeyDictionary<string, CategoricalChartSeries> ToBarCharts(this MaxDiffUtilityReportInfo reportInfo, IList<string> itemLabels, int precision, CultureInfo locale)
        {
            // There are two key dimensions, rescaling description and then segment label, in the
            // order the bar chart panel reads them.
            var series = new MultiKeyDictionary<string, CategoricalChartSeries>(2);

            // A local function lets both loops share the label fixing and the series setup. The
            // averages are paired with itemLabels by position.
            void AddToSeries(string rescaleMethod, string segment, IList<double> averages)
            {
                segment = SegmentationProviderConstants.FixSegmentLabel(segment, reportInfo.SegmentLabels);

                series[rescaleMethod, segment] = new CategoricalChartSeries
                {
                    SeriesLabel = null,
                    Type = ChartType.Bar,
                    ValueType = ChartValueType.Y,
                    Precision = precision,
                    Locale = locale,
                    Source = new CategoricalChartDataCollection(ChartValueType.Y, itemLabels, averages, null),
                };
            }

            if (reportInfo.UnanchoredSegments is not null)
            {
                foreach (var item in reportInfo.UnanchoredSegments)
                {
                    AddToSeries(item.Key.ScalingMethod.ToDescription(), item.Key.SegmentLabel, item.Value.Averages);
                }
            }

            if (reportInfo.AnchoredSegments is not null)
            {
                foreach (var item in reportInfo.AnchoredSegments)
                {
                    AddToSeries(item.Key.ScalingMethod.ToDescription(), item.Key.SegmentLabel, item.Value.Averages);
                }
            }

            return series;
        }

        /// <summary>
        /// Converts a <see cref="MaxDiffUtilityReportInfo"/> to a <c>MultiKeyDictionary&lt;string, BoxPlot&gt;</c>.
        /// </summary>
        /// <param name="reportInfo">The report info.</param>
        /// <param name="itemLabels">The item labels.</param>
        /// <returns></returns>
        public static MultiKeyDictionary<string, BoxPlot> ToBoxPlots(this MaxDiffUtilityReportInfo reportInfo, IList<string> itemLabels, int precision, CultureInfo locale)
        {
            // There are three key dimensions: rescaling description, segment label and item label.
            var boxPlots = new MultiKeyDictionary<string, BoxPlot>(3);

            if (reportInfo.UnanchoredSegments is not null)
            {
                foreach (var summaryItem in reportInfo.UnanchoredSegments)
                {
                    var boxPlotItems = summaryItem.Value.GetBoxPlots().ToList();

                    // boxPlotItems is indexed by label position, so the report must give at least
                    // as many box plots as there are labels, and any extra plots are left out.
                    for (var i = 0; i < itemLabels.Count; i++)
                    {
                        // Both conversions pass segment labels through FixSegmentLabel with the
                        // report's segment labels, so bar chart and box plot keys use the same
                        // segment names.
                        var segment = SegmentationProviderConstants.FixSegmentLabel(summaryItem.Key.SegmentLabel, reportInfo.SegmentLabels);

                        boxPlots[summaryItem.Key.ScalingMethod.ToDescription(), segment, itemLabels[i]] = boxPlotItems[i];
                    }
                }
            }

            if (reportInfo.AnchoredSegments is not null)
            {
                foreach (var item in reportInfo.AnchoredSegments)
                {
                    var boxPlotItems = item.Value.GetBoxPlots().ToList();

                    for (var i = 0; i < itemLabels.Count; i++)
                    {
                        // Each anchored box plot also gets the precision and locale, which the box
                        // plot panel reads from the first plot of a selection.
                        boxPlotItems[i].DisplayPrecision = precision;
                        boxPlotItems[i].DisplayLocale = locale;

                        var segment = SegmentationProviderConstants.FixSegmentLabel(item.Key.SegmentLabel, reportInfo.SegmentLabels);
                        boxPlots[item.Key.ScalingMethod.ToDescription(), segment, itemLabels[i]] = boxPlotItems[i];
                    }
                }
            }

            return boxPlots;
        }
    }
}
