// Stand-in for Spire.Presentation.Charts: a chart with its data sheet, series and categories, held
// in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Spire.Presentation.Drawing;

namespace Spire.Presentation.Charts
{
    public enum ChartType { ClusteredColumn, ClusteredBar, Line, Pie }

    public enum ChartDataLabelPosition { Center, InsideEnd, InsideBase, OutEnd, BestFit }

    public enum AxisPositionType { Bottom, Left, Right, Top }

    public enum TickLabelPositionType { None, High, Low, NextTo }

    /// <summary>
    /// One cell of the chart's data sheet.
    /// </summary>
    public class CellRange
    {
        public string Text { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// A block of the chart's data sheet, from (firstRow, firstColumn) to (lastRow, lastColumn).
    /// </summary>
    public class CellRanges
    {
        internal CellRanges(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public int FirstRow { get; }

        public int FirstColumn { get; }

        public int LastRow { get; }

        public int LastColumn { get; }
    }

    public class ChartData
    {
        private readonly Dictionary<(int, int), CellRange> _cells = new Dictionary<(int, int), CellRange>();

        public CellRange this[int row, int column]
        {
            get
            {
                if (!_cells.TryGetValue((row, column), out var cell))
                {
                    _cells[(row, column)] = cell = new CellRange();
                }

                return cell;
            }
        }

        public CellRanges this[int firstRow, int firstColumn, int lastRow, int lastColumn] => new CellRanges(firstRow, firstColumn, lastRow, lastColumn);
    }

    public class ChartDataLabel
    {
        public bool LabelValueVisible { get; set; }

        public ChartDataLabelPosition Position { get; set; }
    }

    public class ChartDataLabelCollection : IEnumerable<ChartDataLabel>
    {
        private readonly List<ChartDataLabel> _labels = new List<ChartDataLabel>();

        public ChartDataLabel Add()
        {
            var label = new ChartDataLabel();
            _labels.Add(label);
            return label;
        }

        public IEnumerator<ChartDataLabel> GetEnumerator() => _labels.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ChartSeriesDataFormat
    {
        public CellRanges Values { get; set; }

        public FillFormat Fill { get; } = new FillFormat();

        public bool InvertIfNegative { get; set; } = true;

        public ChartDataLabelCollection DataLabels { get; } = new ChartDataLabelCollection();
    }

    /// <summary>
    /// The series; setting <see cref="SeriesLabel"/> makes one series per column of the range.
    /// </summary>
    public class ChartSeriesFormatCollection
    {
        private readonly List<ChartSeriesDataFormat> _series = new List<ChartSeriesDataFormat>();
        private CellRanges _seriesLabel;

        public CellRanges SeriesLabel
        {
            get => _seriesLabel;
            set
            {
                _seriesLabel = value;
                _series.Clear();
                for (int c = value.FirstColumn; c <= value.LastColumn; c++)
                {
                    _series.Add(new ChartSeriesDataFormat());
                }
            }
        }

        public int Count => _series.Count;

        public ChartSeriesDataFormat this[int index] => _series[index];
    }

    public class ChartCategoryCollection
    {
        public CellRanges CategoryLabels { get; set; }
    }

    public class ChartAxis
    {
        public AxisPositionType Position { get; set; }

        public TickLabelPositionType TickLabelPosition { get; set; }
    }

    public interface IChart
    {
        ChartType Type { get; }

        ChartData ChartData { get; }

        ChartSeriesFormatCollection Series { get; }

        ChartCategoryCollection Categories { get; }

        ChartAxis PrimaryCategoryAxis { get; }

        bool HasLegend { get; set; }
    }

    internal class Chart : IChart
    {
        public Chart(ChartType type, RectangleF frame)
        {
            Type = type;
            Frame = frame;
        }

        public ChartType Type { get; }

        public RectangleF Frame { get; }

        public ChartData ChartData { get; } = new ChartData();

        public ChartSeriesFormatCollection Series { get; } = new ChartSeriesFormatCollection();

        public ChartCategoryCollection Categories { get; } = new ChartCategoryCollection();

        public ChartAxis PrimaryCategoryAxis { get; } = new ChartAxis();

        public bool HasLegend { get; set; } = true;
    }
}
