/*
 * Rebuilds every shape whenever the data context or size changes. Redraw takes the lowest minimum
 * and highest maximum over all boxes as one shared axis. It draws one row per dictionary entry in
 * enumeration order, and sets the canvas height last so the scroll viewer can reach every row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using BRASATEC.Analysis.BoxPlots;

namespace BRASATEC.Desktop.Wpf.BoxPlots
{
    /// <summary>
    /// Draws one horizontal box plot per entry of its data context, an
    /// <c>IDictionary&lt;string, BoxPlot&gt;</c> keyed by label, on one shared value axis: whiskers
    /// from minimum to maximum, a box from the first to the third quartile, a line at the median and
    /// a dot at the mean.
    /// </summary>
    public class BoxPlotGraph : UserControl
    {
        private const double LabelWidth = 160.0;
        private const double RowHeight = 28.0;
        private const double Margin = 8.0;

        private readonly Canvas _canvas = new Canvas();

        public BoxPlotGraph()
        {
            Content = new ScrollViewer { Content = _canvas, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            DataContextChanged += (s, e) => Redraw();
            SizeChanged += (s, e) => Redraw();
        }

        private void Redraw()
        {
            // Cleared before the checks, so a null, non-dictionary or empty data context leaves an
            // empty graph.
            _canvas.Children.Clear();
            if (!(DataContext is IDictionary<string, BoxPlot> boxPlots) || boxPlots.Count == 0)
            {
                return;
            }

            double min = boxPlots.Values.Min(b => b.Minimum);
            double max = boxPlots.Values.Max(b => b.Maximum);
            // When all boxes collapse to one value, widening the range by 1 keeps X from dividing
            // by zero.
            if (max <= min)
            {
                max = min + 1.0;
            }

            // Width left after the label column and three margins, at least 50: at ActualWidth 600
            // it is 416, so X maps min to 176 and max to 592.
            double plotWidth = Math.Max(ActualWidth - LabelWidth - 3 * Margin, 50.0);
            double X(double value) => LabelWidth + 2 * Margin + (value - min) / (max - min) * plotWidth;

            int row = 0;
            foreach (var pair in boxPlots)
            {
                var box = pair.Value;
                // Rows are 28 apart after an 8 margin: row 2 has top 64 and middle 78.
                double top = Margin + row * RowHeight;
                double middle = top + RowHeight / 2;
                var culture = box.DisplayLocale ?? CultureInfo.CurrentCulture;
                // A null precision gives "F2", two decimals, for the tool tip values.
                string format = "F" + (box.DisplayPrecision ?? 2);

                var label = new TextBlock { Text = pair.Key, Width = LabelWidth, TextTrimming = TextTrimming.CharacterEllipsis };
                Canvas.SetLeft(label, Margin);
                Canvas.SetTop(label, middle - 8);
                _canvas.Children.Add(label);

                _canvas.Children.Add(new Line { X1 = X(box.Minimum), X2 = X(box.Maximum), Y1 = middle, Y2 = middle, Stroke = Brushes.Black });
                // The end caps at minimum and maximum span the row less 8 at top and bottom.
                _canvas.Children.Add(new Line { X1 = X(box.Minimum), X2 = X(box.Minimum), Y1 = top + 8, Y2 = top + RowHeight - 8, Stroke = Brushes.Black });
                _canvas.Children.Add(new Line { X1 = X(box.Maximum), X2 = X(box.Maximum), Y1 = top + 8, Y2 = top + RowHeight - 8, Stroke = Brushes.Black });

                // At least 1 wide, so the box stays visible when Q1 equals Q3.
                var rectangle = new Rectangle
                {
                    Width = Math.Max(X(box.ThirdQuartile) - X(box.FirstQuartile), 1.0),
                    Height = RowHeight - 8,
                    Fill = Brushes.LightSteelBlue,
                    Stroke = Brushes.Black,
                    ToolTip = string.Format(culture, "Min {0}, Q1 {1}, Median {2}, Q3 {3}, Max {4}, Mean {5}",
                        box.Minimum.ToString(format, culture), box.FirstQuartile.ToString(format, culture), box.Median.ToString(format, culture),
                        box.ThirdQuartile.ToString(format, culture), box.Maximum.ToString(format, culture), box.Mean.ToString(format, culture)),
                };
                Canvas.SetLeft(rectangle, X(box.FirstQuartile));
                Canvas.SetTop(rectangle, top + 4);
                _canvas.Children.Add(rectangle);

                _canvas.Children.Add(new Line { X1 = X(box.Median), X2 = X(box.Median), Y1 = top + 4, Y2 = top + RowHeight - 4, Stroke = Brushes.Black, StrokeThickness = 2 });

                var mean = new Ellipse { Width = 6, Height = 6, Fill = Brushes.DarkRed };
                // Offsets of 3, half the 6-unit size, center the dot on the mean.
                Canvas.SetLeft(mean, X(box.Mean) - 3);
                Canvas.SetTop(mean, middle - 3);
                _canvas.Children.Add(mean);

                row++;
            }

            // A Canvas reports no size of its own to the scroll viewer, so the height is set from
            // the rows: three rows give 16 + 84 = 100.
            _canvas.Height = 2 * Margin + row * RowHeight;
        }
    }
}
