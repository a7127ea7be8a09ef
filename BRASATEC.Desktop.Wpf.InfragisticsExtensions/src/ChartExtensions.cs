/*
 * Links a XamDataChart to a CategoricalChartSeriesInfo through the SeriesInfo attached property:
 * attaching stores the chart on the info and fills it, and any later change of the info's Source
 * rebuilds the chart's series. A Source set before the info is attached changes nothing until
 * attachment, which then draws it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Charts;

namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// The series shown on a chart, given as <see cref="CategoricalChartSeries"/>.
    /// </summary>
    public class CategoricalChartSeriesInfo : DependencyObject
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(IEnumerable<CategoricalChartSeries>), typeof(CategoricalChartSeriesInfo),
                new PropertyMetadata(null, (d, e) => ((CategoricalChartSeriesInfo)d).UpdateChart()));

        /// <summary>
        /// Set only by OnSeriesInfoChanged; while it is null, UpdateChart does nothing.
        /// </summary>
        internal XamDataChart Chart { get; set; }

        public IEnumerable<CategoricalChartSeries> Source
        {
            get => (IEnumerable<CategoricalChartSeries>)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Puts one chart series per source series on the chart, each with the source's points.
        /// </summary>
        internal void UpdateChart()
        {
            if (Chart == null)
            {
                return;
            }

            // Clearing first replaces rather than appends, so a new Source leaves none of the old
            // series; a null Source leaves the chart empty.
            Chart.Series.Clear();
            foreach (var series in Source ?? Enumerable.Empty<CategoricalChartSeries>())
            {
                // Tag keeps the CategoricalChartSeries, with its type, precision and locale, on
                // the chart series built from it.
                Chart.Series.Add(new Series { ItemsSource = series.Source, Tag = series });
            }
        }
    }

    /// <summary>
    /// Attached properties of the charts.
    /// </summary>
    public static class ChartExtensions
    {
        public static readonly DependencyProperty SeriesInfoProperty =
            DependencyProperty.RegisterAttached("SeriesInfo", typeof(CategoricalChartSeriesInfo), typeof(ChartExtensions),
                new PropertyMetadata(null, OnSeriesInfoChanged));

        public static CategoricalChartSeriesInfo GetSeriesInfo(DependencyObject element) => (CategoricalChartSeriesInfo)element.GetValue(SeriesInfoProperty);

        public static void SetSeriesInfo(DependencyObject element, CategoricalChartSeriesInfo value) => element.SetValue(SeriesInfoProperty, value);

        private static void OnSeriesInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Set on anything but a XamDataChart, or set to null, the property does nothing here.
            if (d is XamDataChart chart && e.NewValue is CategoricalChartSeriesInfo info)
            {
                info.Chart = chart;
                info.UpdateChart();
            }
        }
    }
}
