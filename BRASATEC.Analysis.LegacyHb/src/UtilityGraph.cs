/*
 * Keeps a lock-guarded list of (iteration, values) snapshots and renders them on demand into a new
 * bitmap. AddIteration stores a copy of each values array under the lock. CreateGraph copies the
 * list under the same lock and then draws from that copy without holding it, so iterations can
 * keep arriving while a picture is being drawn. The horizontal axis runs from 0 to the larger of
 * TotalIterations and the latest stored iteration. The vertical axis spans the smallest to the
 * largest stored value. Each variable index becomes one coloured line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// Draws the estimates of every variable against the iteration, one line per variable, with
    /// the convergence point marked. Iterations may be added from one thread while the picture is
    /// drawn on another.
    /// </summary>
    public class UtilityGraph
    {
        /// <summary>
        /// Picked by variable index modulo the array length, so variable 12 reuses blue.
        /// </summary>
        private static readonly Color[] LineColors =
        {
            Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal,
            Color.Brown, Color.Magenta, Color.Olive, Color.Navy, Color.Maroon, Color.DarkCyan,
        };

        /// <summary>
        /// Every read or write of _iterations takes this lock.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Each entry holds its own copy of the values, so a caller refilling one array between
        /// iterations does not change points already stored.
        /// </summary>
        private readonly List<(int Iteration, double[] Values)> _iterations = new List<(int, double[])>();

        public string Title { get; set; } = string.Empty;

        public string HorizontalAxis { get; set; } = string.Empty;

        public string VerticalAxis { get; set; } = string.Empty;

        /// <summary>
        /// The iteration at which the chain counts as converged; drawn as a dashed vertical line.
        /// </summary>
        public int ConvergencePoint { get; set; }

        /// <summary>
        /// The right edge of the horizontal axis; a later iteration widens it.
        /// </summary>
        public int TotalIterations { get; set; }

        /// <summary>
        /// Radius of the dot drawn at each point; 0 draws lines only.
        /// </summary>
        public int DefaultPointRadius { get; set; }

        public int IterationCount
        {
            get { lock (_sync) return _iterations.Count; }
        }

        public void AddIteration(int iteration, double[] values)
        {
            lock (_sync)
            {
                // The clone is what lets the caller reuse and overwrite its array for the next
                // iteration.
                _iterations.Add((iteration, (double[])values.Clone()));
            }
        }

        public void Clear()
        {
            lock (_sync)
            {
                _iterations.Clear();
            }
        }

        public Image CreateGraph(Size size)
        {
            List<(int Iteration, double[] Values)> points;
            lock (_sync)
            {
                // Only the list is copied here; drawing then runs on this snapshot, so
                // AddIteration is not blocked while rendering.
                points = _iterations.ToList();
            }

            // A bitmap needs positive dimensions; a zero or negative requested size still yields a
            // 1×1 image.
            var bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);

                const int margin = 40;
                // The plot starts 50 px from the left and 30 px from the top, and is W - 90 wide
                // and H - 80 high. For example, a 400×300 size gives a 310×220 plot.
                var plot = new Rectangle(margin + 10, margin / 2 + 10, bitmap.Width - 2 * margin - 10, bitmap.Height - 2 * margin);
                g.DrawString(Title, titleFont, Brushes.Black, plot.Left, 2);
                // An image 90 px wide or less, or 80 px high or less, gets only the title.
                if (plot.Width <= 0 || plot.Height <= 0)
                {
                    return bitmap;
                }

                using (var border = new Pen(Color.Gray))
                {
                    g.DrawRectangle(border, plot);
                }
                g.DrawString(HorizontalAxis, font, Brushes.Black, plot.Left + plot.Width / 2f - g.MeasureString(HorizontalAxis, font).Width / 2, plot.Bottom + 16);
                // Saving and restoring the graphics state confines the rotation to the vertical
                // axis label.
                var state = g.Save();
                // The origin is moved below the label's centre and then rotated by -90°, so the
                // text runs upward and is centred on the plot's middle.
                g.TranslateTransform(2, plot.Top + plot.Height / 2f + g.MeasureString(VerticalAxis, font).Width / 2);
                g.RotateTransform(-90);
                g.DrawString(VerticalAxis, font, Brushes.Black, 0, 0);
                g.Restore(state);

                // For example, TotalIterations 1000 with a latest iteration of 1200 gives maxX
                // 1200. With no points and TotalIterations 0, maxX is 1.
                int maxX = Math.Max(TotalIterations, points.Count > 0 ? points.Max(p => p.Iteration) : 1);
                // Keeps the divisor in ToPoint positive even when every iteration number is zero
                // or negative.
                maxX = Math.Max(maxX, 1);
                double minY = 0, maxY = 0;
                if (points.Count > 0)
                {
                    // DefaultIfEmpty(0) makes an empty values array count as 0 instead of making
                    // Min throw.
                    minY = points.Min(p => p.Values.DefaultIfEmpty(0).Min());
                    maxY = points.Max(p => p.Values.DefaultIfEmpty(0).Max());
                }
                // A flat range (all values equal, or no points) would divide by zero in ToPoint.
                // Widening it puts the flat line mid-height; for example, all values 0.5 give a
                // range of -0.5 to 1.5.
                if (maxY - minY < 1e-9)
                {
                    minY -= 1;
                    maxY += 1;
                }

                // Maps 0..maxX to the plot's left..right and minY..maxY to its bottom..top. For
                // example, with width 310 and maxX 1000, iteration 500 lands at Left + 155.
                PointF ToPoint(int x, double y) => new PointF(
                    plot.Left + (float)(plot.Width * (double)x / maxX),
                    plot.Bottom - (float)(plot.Height * (y - minY) / (maxY - minY)));

                g.DrawString(maxY.ToString("F2"), font, Brushes.Black, 0, plot.Top - 6);
                g.DrawString(minY.ToString("F2"), font, Brushes.Black, 0, plot.Bottom - 6);
                g.DrawString("0", font, Brushes.Black, plot.Left, plot.Bottom + 2);
                g.DrawString(maxX.ToString(), font, Brushes.Black, plot.Right - g.MeasureString(maxX.ToString(), font).Width, plot.Bottom + 2);

                // A ConvergencePoint of zero or less, or one beyond maxX, draws no marker.
                if (ConvergencePoint > 0 && ConvergencePoint <= maxX)
                {
                    using (var dashed = new Pen(Color.DarkGray) { DashStyle = DashStyle.Dash })
                    {
                        // Only the X coordinate is used; the line spans the full plot height.
                        var top = ToPoint(ConvergencePoint, maxY);
                        g.DrawLine(dashed, top.X, plot.Top, top.X, plot.Bottom);
                    }
                }

                // Iterations may carry arrays of different lengths. The longest array sets the
                // number of lines, and a shorter array simply contributes no point to the
                // variables it lacks.
                int variableCount = points.Count > 0 ? points.Max(p => p.Values.Length) : 0;
                for (int v = 0; v < variableCount; v++)
                {
                    // ToArray evaluates the query at once, so the lambda reads this pass's v and
                    // not a later one.
                    var line = points.Where(p => v < p.Values.Length).Select(p => ToPoint(p.Iteration, p.Values[v])).ToArray();
                    using (var pen = new Pen(LineColors[v % LineColors.Length]))
                    using (var brush = new SolidBrush(pen.Color))
                    {
                        // DrawLines needs at least two points. A variable with a single point
                        // appears only as a dot, and only when DefaultPointRadius > 0.
                        if (line.Length > 1)
                        {
                            g.DrawLines(pen, line);
                        }
                        if (DefaultPointRadius > 0)
                        {
                            foreach (var p in line)
                            {
                                g.FillEllipse(brush, p.X - DefaultPointRadius, p.Y - DefaultPointRadius, 2 * DefaultPointRadius, 2 * DefaultPointRadius);
                            }
                        }
                    }
                }
            }
            return bitmap;
        }

    }
}
