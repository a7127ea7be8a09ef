/*
 * Extension methods that build PowerPoint slides with Spire.Presentation: they pick the next slide
 * and add borderless text boxes, numbered lists, clustered column charts and tables inside a
 * rectangle the caller supplies. Charts and tables take a two-dimensional value grid whose first
 * index is the row (a category or table row) and whose second is the column (a series or table
 * column). Their label lists must match the grid's size, and numbers are rounded to the given
 * precision. Series colors come from GraphColors by series index, and the constants give layout
 * sizes and font heights for callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Spire.Presentation;
using Spire.Presentation.Charts;
using Spire.Presentation.Collections;
using Spire.Presentation.Drawing;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    [ExcludeFromCodeCoverage]
    internal static class SpirePresentationExtensions
    {
        /// <summary>
        /// Series colors as HTML hex strings; series i uses entry i modulo 15, so the sixteenth
        /// series reuses the first color.
        /// </summary>
        public static readonly string[] GraphColors = {
            "#6699cc", "#ff6633", "#999999", "#ffcc00", "#3366cc",
            "#669933", "#336699", "#993300", "#666666", "#996600",
            "#333366", "#336633", "#6699cc", "#ff9966", "#cccccc"
        };

        public const int SlidePadding = 20;
        public const int TitleHeight = 80;
        public const float TitleFontHeight = 48f;
        public const float TextFontHeight = 36f;

        /// <summary>
        /// The first call returns the existing slide at index 0 and clears the flag; every later
        /// call appends a new slide. Callers must pass the same flag variable on each call.
        /// </summary>
        public static ISlide AddNewSlide(this Presentation presentation, ref bool firstSlide)
        {
            if (firstSlide)
            {
                firstSlide = false;
                return presentation.Slides[0];
            }
            return presentation.Slides.Append();
        }

        /// <summary>
        /// Adds a borderless text shape with the given text at the given position
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="text"></param>
        /// <param name="rect"></param>
        public static void AddTextArea(this ISlide slide, string text, RectangleF rect)
        {
            var autoShape = slide.Shapes.AppendShape(ShapeType.Rectangle, rect);
            // A transparent outline and no fill leave only the text visible.
            autoShape.ShapeStyle.LineColor.Color = Color.Transparent;
            autoShape.Fill.FillType = FillFormatType.None;
            autoShape.AppendTextFrame(text);
            var textRange = autoShape.TextFrame.TextRange;
            textRange.Fill.FillType = FillFormatType.Solid;
            textRange.Fill.SolidColor.Color = Color.Black;
            // Uses the title font height (48) for all text in the box.
            textRange.FontHeight = TitleFontHeight;
            // Shape autofit lets the box grow to fit the text instead of clipping it.
            autoShape.TextFrame.AutofitType = TextAutofitType.Shape;
        }

        public static void AddNumberedList(this ISlide slide, IEnumerable<string> items, RectangleF rect)
        {
            var autoShape = slide.Shapes.AppendShape(ShapeType.Rectangle, rect);
            autoShape.ShapeStyle.LineColor.Color = Color.Transparent;
            autoShape.Fill.FillType = FillFormatType.None;
            // Materialized once so the sequence is enumerated a single time and can be indexed.
            var _items = items.ToList();
            for (var _i = 0; _i < _items.Count(); ++_i)
            {
                // The text frame already holds one paragraph, so the first item fills it and later
                // items are appended; paragraph index _i therefore matches item _i. With no items,
                // the box is added empty.
                if (_i == 0)
                {
                    // Each item gets a leading space, which separates the text from the number
                    // bullet.
                    autoShape.TextFrame.Text = " " + _items[_i];
                    autoShape.TextFrame.AutofitType = TextAutofitType.Shape;
                    autoShape.TextFrame.AnchoringType = TextAnchorType.Top;
                }
                else
                {
                    var _newParagraph = new TextParagraph()
                    {
                        Text = " " + _items[_i]
                    };
                    autoShape.TextFrame.Paragraphs.Append(_newParagraph);
                }
                // Formatting is applied per paragraph: left aligned, Arabic numbering with a
                // period (1., 2., ...), and black text at height 36.
                autoShape.TextFrame.Paragraphs[_i].Alignment = TextAlignmentType.Left;
                autoShape.TextFrame.Paragraphs[_i].BulletType = TextBulletType.Numbered;
                autoShape.TextFrame.Paragraphs[_i].BulletStyle = NumberedBulletStyle.BulletArabicPeriod;
                autoShape.TextFrame.Paragraphs[_i].FirstTextRange.Fill.FillType = FillFormatType.Solid;
                autoShape.TextFrame.Paragraphs[_i].FirstTextRange.Fill.SolidColor.Color = Color.Black;
                autoShape.TextFrame.Paragraphs[_i].FirstTextRange.FontHeight = TextFontHeight;
            }
        }

        public static void AddBarChart(this ISlide slide, IEnumerable<string> columnlabels, IEnumerable<string> rowlabels, double[,] values, int precision, RectangleF rect)
        {
            // Checked before anything is added, so a mismatch throws and leaves the slide
            // unchanged. There must be one column label per value column (series) and one row
            // label per value row (category).
            if (columnlabels.Count() != values.ColumnCount() ||
                rowlabels.Count() != values.RowCount())
            {
                throw new Exception("The dimensions do not match the labels.");
            }
            // Chart data layout: row 0 holds series names from column 1 on, column 0 holds
            // category names from row 1 on, and value [i, j] goes to cell [i + 1, j + 1]. With 2
            // series and 3 categories, the values fill cells [1..3, 1..2].
            var _chart = slide.Shapes.AppendChart(ChartType.ClusteredColumn, rect);
            var _clabels = columnlabels.ToArray();
            for (var _i = 0; _i < _clabels.Count(); ++_i)
            {
                _chart.ChartData[0, _i + 1].Text = _clabels[_i];
            }
            var _rlabels = rowlabels.ToArray();
            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                _chart.ChartData[_i + 1, 0].Text = _rlabels[_i];
            }
            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                for (var _j = 0; _j < _clabels.Count(); ++_j)
                {
                    // Math.Round rounds midpoints to even, so 2.5 at precision 0 becomes 2; a
                    // precision outside 0 to 15 throws.
                    _chart.ChartData[_i + 1, _j + 1].Value = Math.Round(values[_i, _j], precision);
                }
            }
            // The range indexer takes first row, first column, last row and last column, so this
            // selects the header cells [0, 1] through [0, seriesCount].
            _chart.Series.SeriesLabel = _chart.ChartData[0, 1, 0, columnlabels.Count()];
            _chart.Categories.CategoryLabels = _chart.ChartData[1, 0, rowlabels.Count(), 0];
            // A single series needs no legend, because the category axis already names the bars.
            if (columnlabels.Count() == 1)
            {
                _chart.HasLegend = false;
            }
            for (var _i = 0; _i < _clabels.Count(); ++_i)
            {
                // Series _i reads its values from data column _i + 1, from row 1 through the
                // category count.
                _chart.Series[_i].Values = _chart.ChartData[1, _i + 1, rowlabels.Count(), _i + 1];
                _chart.Series[_i].Fill.FillType = FillFormatType.Solid;
                _chart.Series[_i].Fill.SolidColor.Color = ColorTranslator.FromHtml(GraphColors[ _i % GraphColors.Count()]);
                
                // One data label per category, showing the value just outside the end of each bar.
                for (var j = 0; j < _rlabels.Count(); ++j)
                {
                    var _val = _chart.Series[_i].DataLabels.Add();
                    _val.LabelValueVisible = true;
                    _val.Position = ChartDataLabelPosition.OutEnd;
                }
            }

        }
        /// <summary>
        /// Same data layout as AddBarChart, with segments as series and items as categories; only
        /// the axis and negative-value settings differ.
        /// </summary>
        public static void AddUtilityChart(this ISlide slide, IEnumerable<string> segmentLabels, IEnumerable<string> itemLabels, double[,] values, int precision, RectangleF rect)
        {
            if (segmentLabels.Count() != values.ColumnCount() ||
                itemLabels.Count() != values.RowCount())
            {
                throw new Exception("The dimensions do not match the labels.");
            }
            var _chart = slide.Shapes.AppendChart(ChartType.ClusteredColumn, rect);
            var _clabels = segmentLabels.ToArray();
            for (var _i = 0; _i < _clabels.Count(); ++_i)
            {
                _chart.ChartData[0, _i + 1].Text = _clabels[_i];
            }
            var _rlabels = itemLabels.ToArray();
            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                _chart.ChartData[_i + 1, 0].Text = _rlabels[_i];
            }

            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                for (var _j = 0; _j < _clabels.Count(); ++_j)
                {
                    _chart.ChartData[_i + 1, _j + 1].Value = Math.Round(values[_i, _j], precision);
                }
            }
            _chart.Series.SeriesLabel = _chart.ChartData[0, 1, 0, segmentLabels.Count()];
            _chart.Categories.CategoryLabels = _chart.ChartData[1, 0, itemLabels.Count(), 0];
            _chart.PrimaryCategoryAxis.Position = AxisPositionType.Bottom;
            // Low keeps the item names at the bottom of the plot even when bars fall below zero,
            // rather than beside the zero line.
            _chart.PrimaryCategoryAxis.TickLabelPosition = TickLabelPositionType.Low;
            if (segmentLabels.Count() == 1)
            {
                _chart.HasLegend = false;
            }
            for (var _i = 0; _i < _clabels.Count(); ++_i)
            {
                _chart.Series[_i].Values = _chart.ChartData[1, _i + 1, _rlabels.Count(), _i + 1];
                _chart.Series[_i].Fill.FillType = FillFormatType.Solid;
                _chart.Series[_i].Fill.SolidColor.Color = ColorTranslator.FromHtml(GraphColors[_i % GraphColors.Count()]);
                // Keeps bars with negative values in the series color rather than an inverted
                // fill.
                _chart.Series[_i].InvertIfNegative = false;
                for (var j = 0; j < _rlabels.Count(); ++j)
                {
                    var _val = _chart.Series[_i].DataLabels.Add();
                    _val.LabelValueVisible = true;
                    _val.Position = ChartDataLabelPosition.OutEnd;
                }
            }

        }

        public static void AddTable(this ISlide slide, IEnumerable<string> columnlabels, IEnumerable<string> rowlabels, object[,] values, int precision, RectangleF rect)
        {
            // columnlabels includes the header of the row-label column, so it has one more entry
            // than the value grid has columns.
            if (columnlabels.Count() != values.ColumnCount() + 1 ||
                rowlabels.Count() != values.RowCount())
            {
                throw new Exception("The dimensions do not match the labels.");
            }
            // Every row, the header row included, gets the same height: a 300-high rectangle with
            // 4 row labels gives 5 rows of 60.
            var _rheights = Enumerable.Repeat(rect.Height / (rowlabels.Count() + 1d), rowlabels.Count() + 1).ToArray();
            var _cwidths = new double[columnlabels.Count()];
            // The label column takes 20% of the width; the value columns share the other 80%, each
            // capped at 20%. A width of 1000 with 3 column labels gives 200, 200 and 200; with 6
            // labels, each value column gets 160.
            _cwidths[0] = rect.Width * 0.2;
            for (var _i = 1; _i < _cwidths.Count(); ++_i)
            {
                _cwidths[_i] = Math.Min(rect.Width * 0.8 / (columnlabels.Count() - 1), rect.Width * 0.2);
            }
            // Centers the table horizontally: the 600-wide case above is shifted right by 200.
            var _xoff = Convert.ToSingle((rect.Width - _cwidths.Sum()) / 2);

            // Table cells are indexed [column, row], the opposite order from the values grid.
            var _table = slide.Shapes.AppendTable(rect.X + _xoff, rect.Y, _cwidths, _rheights);
            _table.StylePreset = TableStylePreset.NoStyleGridLowlight;

            var _clabels = columnlabels.ToArray();
            for (var _i = 0; _i < _clabels.Count(); ++_i)
            {
                _table[_i, 0].TextFrame.Text = _clabels[_i];
                _table[_i, 0].TextFrame.Paragraphs[0].Alignment = TextAlignmentType.Center;
                _table[_i, 0].TextFrame.AnchoringType = TextAnchorType.Center;
                _table[_i, 0].TextFrame.AutofitType = TextAutofitType.Shape;
            }

            var _rlabels = rowlabels.ToArray();
            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                _table[0, _i + 1].TextFrame.Text = _rlabels[_i];
                _table[0, _i + 1].TextFrame.Paragraphs[0].Alignment = TextAlignmentType.Left;
                _table[0, _i + 1].TextFrame.AnchoringType = TextAnchorType.Center;
                _table[0, _i + 1].TextFrame.AutofitType = TextAutofitType.Shape;
            }
            for (var _i = 0; _i < _rlabels.Count(); ++_i)
            {
                for (var _j = 0; _j < _clabels.Count() - 1; ++_j)
                {
                    var _val = values[_i, _j];
                    // Doubles are rounded and right-aligned; any other value is centered as its
                    // ToString text, and null leaves the cell empty.
                    if (_val is double _dval)
                    {
                        // ToString uses the current culture, so the decimal separator follows the
                        // machine's settings.
                        _table[_j + 1, _i + 1].TextFrame.Text = Math.Round(_dval, precision).ToString();
                        _table[_j + 1, _i + 1].TextFrame.Paragraphs[0].Alignment = TextAlignmentType.Right;
                    }
                    else
                    {
                        _table[_j + 1, _i + 1].TextFrame.Text = _val?.ToString() ?? string.Empty;
                        _table[_j + 1, _i + 1].TextFrame.Paragraphs[0].Alignment = TextAlignmentType.Center;
                    }

                    _table[_j + 1, _i + 1].TextFrame.AnchoringType = TextAnchorType.Center;
                    _table[_j + 1, _i + 1].TextFrame.AutofitType = TextAutofitType.Shape;
                }
            }
        }
    }
}
