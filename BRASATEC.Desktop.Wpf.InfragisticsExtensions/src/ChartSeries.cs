using System.Collections.ObjectModel;
using System.Globalization;

namespace BRASATEC.Desktop.Wpf.InfragisticsExtensions
{
    /// <summary>
    /// A series of a categorical (bar, column, line) chart.
    /// </summary>
    public class CategoricalChartSeries
    {
        public string SeriesLabel { get; set; }

        public ChartType Type { get; set; }

        public ChartValueType ValueType { get; set; }

        public int Precision { get; set; }

        public CultureInfo Locale { get; set; } = CultureInfo.CurrentCulture;

        public CategoricalChartDataCollection Source { get; set; }

        public bool ShowCustomToolTips { get; set; }
    }

    /// <summary>
    /// One point of a scatter chart.
    /// </summary>
    public class NumericChartData
    {
        public NumericChartData(double x, double y, string label = null)
        {
            X = x;
            Y = y;
            Label = label;
        }

        public double X { get; }

        public double Y { get; }

        public string Label { get; }
    }

    /// <summary>
    /// A series of a scatter chart.
    /// </summary>
    public class NumericChartSeries
    {
        public string SeriesLabel { get; set; }

        public ChartType Type { get; set; } = ChartType.Scatter;

        public int Precision { get; set; }

        public CultureInfo Locale { get; set; } = CultureInfo.CurrentCulture;

        public ObservableCollection<NumericChartData> Source { get; set; }
    }
}
