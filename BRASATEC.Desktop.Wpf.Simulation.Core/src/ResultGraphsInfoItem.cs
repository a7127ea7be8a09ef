/*
 * Describes one selectable chart for the results view: a label, an optional segment, the chart
 * kind and the data for that kind. Instances come only from the static Create methods, each of
 * which fills exactly one of the five data properties and leaves the rest null, so a reader checks
 * Type before picking the data property.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;

namespace BRASATEC.Desktop.Wpf.Simulation.Core
{
    [ExcludeFromCodeCoverage]
    public class ResultGraphsInfoItem
    {
        public string Label { get; private set; }
        public string Segment { get; private set; }
        public ChartType Type { get; private set; }
        public CategoricalChartDataCollection PieInfo { get; private set; }
        public ObservableCollection<CategoricalChartSeries> BarInfo { get; private set; }
        public ObservableCollection<CategoricalChartSeries> ColumnInfo { get; private set; }
        public ObservableCollection<CategoricalChartSeries> LineInfo { get; private set; }
        public ObservableCollection<NumericChartSeries> ScatterInfo { get; private set; }

        /// <summary>
        /// Private so every item goes through a factory, which keeps Type and the filled data
        /// property in step.
        /// </summary>
        private ResultGraphsInfoItem() { }

        public static ResultGraphsInfoItem CreatePie(string label, string segment, CategoricalChartDataCollection info)
        {
            var item = new ResultGraphsInfoItem { Label = label };
            // An empty segment is stored as null, the same as no segment; a null segment also
            // stays null.
            if (!string.IsNullOrEmpty(segment))
            {
                item.Segment = segment;
            } else
            {
                item.Segment = null;
            }
            item.Type = ChartType.Pie;
            item.PieInfo = info;
            return item;
        }

        public static ResultGraphsInfoItem CreateBar(string label, ObservableCollection<CategoricalChartSeries> info)
        {
            // Bar and column items never carry a segment, so they are identified by label alone.
            return new ResultGraphsInfoItem { Label = label, Segment = null, Type = ChartType.Bar, BarInfo = info };
        }

        public static ResultGraphsInfoItem CreateColumn(string label, ObservableCollection<CategoricalChartSeries> info)
        {
            return new ResultGraphsInfoItem { Label = label, Segment = null, Type = ChartType.Column, ColumnInfo = info };
        }

        public static ResultGraphsInfoItem CreateLine(string label, string segment, ObservableCollection<CategoricalChartSeries> info)
        {
            return new ResultGraphsInfoItem { Label = label, Segment = segment, Type = ChartType.Line, LineInfo = info };
        }

        public static ResultGraphsInfoItem CreateScatter(string label, string segment, ObservableCollection<NumericChartSeries> info)
        {
            return new ResultGraphsInfoItem { Label = label, Segment = segment, Type = ChartType.Scatter, ScatterInfo = info };
        }
    }
}
