/*
 * Turns one clustering solution into four OxyPlot models: a silhouette bar chart, horizontal
 * group-mean bars, a group-size pie and a dendrogram drawn as line segments. Each builder returns
 * a new model on every call. All four share ColorForCluster, so a zero-based cluster or group
 * index gets the same palette color in every chart, and the number shown to users is the index
 * plus one.
 */
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Hierarchical;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Cluster.Visualizer
{
    /// <summary>
    /// Builds the four OxyPlot models for one grouping solution.
    /// </summary>
    internal static class ClusterVisualizationBuilder
    {
        /// <summary>
        /// Ten fixed colors; ColorForCluster cycles through them, so clusters ten apart share a
        /// color.
        /// </summary>
        private static readonly OxyColor[] _palette = {
            OxyColor.FromRgb(78, 121, 167),
            OxyColor.FromRgb(242, 142, 43),
            OxyColor.FromRgb(89, 161, 79),
            OxyColor.FromRgb(225, 87, 89),
            OxyColor.FromRgb(118, 183, 178),
            OxyColor.FromRgb(237, 201, 72),
            OxyColor.FromRgb(176, 122, 161),
            OxyColor.FromRgb(255, 157, 167),
            OxyColor.FromRgb(156, 117, 95),
            OxyColor.FromRgb(186, 176, 172),
        };

        private static readonly OxyColor _unassignedColor = OxyColor.FromRgb(189, 189, 189);

        public static OxyColor ColorForCluster(int cluster)
        {
            // The double modulo keeps negative indexes in range: cluster 12 gives 2, and cluster
            // -1 gives ((-1 % 10) + 10) % 10 = 9, where a single % would give -1.
            return _palette[((cluster % _palette.Length) + _palette.Length) % _palette.Length];
        }

        public static PlotModel BuildSilhouettePlot(SilhouetteResult silhouette)
        {
            var model = new PlotModel
            {
                Title = "Silhouette",
                Subtitle = silhouette.HasPoints
                    ? "Average silhouette = " + silhouette.OverallAverage.ToString("F3", CultureInfo.InvariantCulture)
                    : "No clustered points to show"
            };

            var valueAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                Title = "Silhouette value",
                Minimum = -1.0,
                Maximum = 1.0,
                ExtraGridlines = new[] { 0.0 }
            };
            model.Axes.Add(valueAxis);

            // Each silhouette point gets its own blank, hidden category, so every point occupies
            // one row indexed by its position in Points; GapWidth 0 packs the rows tightly.
            var categoryAxis = new CategoryAxis
            {
                Position = AxisPosition.Left,
                IsAxisVisible = false,
                GapWidth = 0
            };
            for (int i = 0; i < silhouette.Points.Count; i++)
            {
                categoryAxis.Labels.Add(string.Empty);
            }
            model.Axes.Add(categoryAxis);

            // One bar series per cluster, created at the first point of that cluster, so the
            // legend has one entry per cluster however the points are ordered.
            var seriesByCluster = new Dictionary<int, BarSeries>();
            for (int i = 0; i < silhouette.Points.Count; i++)
            {
                var point = silhouette.Points[i];
                if (!seriesByCluster.TryGetValue(point.Cluster, out var series))
                {
                    double clusterAverage;
                    // A cluster missing from ClusterAverages is labelled with an average of 0.00
                    // rather than skipped.
                    double averageForLabel = silhouette.ClusterAverages.TryGetValue(point.Cluster, out clusterAverage)
                        ? clusterAverage
                        : 0.0;
                    series = new BarSeries
                    {
                        Title = string.Format("Cluster {0} (avg {1})",
                            point.Cluster + 1,
                            averageForLabel.ToString("F2", CultureInfo.InvariantCulture)),
                        FillColor = ColorForCluster(point.Cluster),
                        StrokeThickness = 0
                    };
                    seriesByCluster[point.Cluster] = series;
                }

                // CategoryIndex i ties the bar to the point's own row, not to its position inside
                // the series.
                series.Items.Add(new BarItem
                {
                    Value = point.Silhouette,
                    CategoryIndex = i
                });
            }

            // Series are added by ascending cluster key so the legend reads Cluster 1, 2, 3 even
            // if cluster 2 was met first.
            foreach (var series in seriesByCluster.OrderBy(kv => kv.Key).Select(kv => kv.Value))
            {
                model.Series.Add(series);
            }

            if (silhouette.HasPoints)
            {
                model.Annotations.Add(new LineAnnotation
                {
                    Type = LineAnnotationType.Vertical,
                    X = silhouette.OverallAverage,
                    LineStyle = LineStyle.Dash,
                    Color = OxyColors.Black,
                    Text = "average",
                    TextOrientation = AnnotationTextOrientation.Horizontal
                });
            }

            return model;
        }

        public static PlotModel BuildGroupMeansPlot(ClusterGroupSolution solution,
                                                    double yMin = double.NaN,
                                                    double yMax = double.NaN)
        {
            double[][] means = solution.GroupMeans ?? new double[0][];
            // Without labels, the variable count comes from the first group's row length, or zero
            // when there are no groups.
            int variableCount = solution.VariableLabels != null
                ? solution.VariableLabels.Count
                : (means.Length > 0 ? means[0].Length : 0);

            var model = new PlotModel { Title = "Group Means" };

            var categoryAxis = new CategoryAxis
            {
                Position = AxisPosition.Left,
                GapWidth = 0.5
            };
            for (int v = 0; v < variableCount; v++)
            {
                // Missing labels fall back to "Var n", numbered from one.
                string label = solution.VariableLabels != null && v < solution.VariableLabels.Count
                    ? solution.VariableLabels[v]
                    : string.Format("Var {0}", v + 1);
                categoryAxis.Labels.Add(label);
            }
            model.Axes.Add(categoryAxis);

            var valueAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                Title = "Mean (adjusted)",
                ExtraGridlines = new[] { 0.0 }
            };
            // The fixed range is applied only when both bounds are numbers and ordered; the
            // default NaN pair, or a range like 2 to 2, leaves the axis to auto-fit.
            if (!double.IsNaN(yMin) && !double.IsNaN(yMax) && yMax > yMin)
            {
                valueAxis.Minimum = yMin;
                valueAxis.Maximum = yMax;
            }
            model.Axes.Add(valueAxis);

            for (int g = 0; g < means.Length; g++)
            {
                double[] groupMeans = means[g];
                var series = new BarSeries
                {
                    Title = string.Format("Group {0}", g + 1),
                    FillColor = ColorForCluster(g),
                    StrokeThickness = 0
                };

                // Each mean goes into the row of its variable index, so group g's bar for variable
                // v shares a row with every other group's bar for v.
                for (int v = 0; v < groupMeans.Length; v++)
                {
                    series.Items.Add(new BarItem
                    {
                        Value = groupMeans[v],
                        CategoryIndex = v
                    });
                }

                model.Series.Add(series);
            }

            return model;
        }

        public static PlotModel BuildGroupSizesPlot(ClusterGroupSolution solution)
        {
            var model = new PlotModel { Title = "Group Sizes" };
            var series = new PieSeries
            {
                StrokeThickness = 1,
                Stroke = OxyColors.White,
                InsideLabelPosition = 0.7,
                AngleSpan = 360,
                StartAngle = 0,
                TrackerFormatString = "{1}: {2} ({3:0.0%})",
                OutsideLabelFormat = "{1}: {0}",
                InsideLabelFormat = "{2:0}%"
            };

            int[] sizes = solution.GroupSizes ?? new int[0];
            for (int g = 0; g < sizes.Length; g++)
            {
                // Empty groups are left out of the pie, but later groups keep their index-based
                // name and color, so Group 3 stays Group 3 when Group 2 is empty.
                if (sizes[g] <= 0)
                {
                    continue;
                }

                series.Slices.Add(new PieSlice(string.Format("Group {0}", g + 1), sizes[g])
                {
                    Fill = ColorForCluster(g)
                });
            }

            // Unassigned points get their own grey slice only when there are any.
            if (solution.UnassignedCount > 0)
            {
                series.Slices.Add(new PieSlice("Unassigned", solution.UnassignedCount)
                {
                    Fill = _unassignedColor
                });
            }

            model.Series.Add(series);
            return model;
        }

        public static PlotModel BuildDendrogramPlot(IReadOnlyList<DendrogramNode> roots,
                                                    IReadOnlyList<int> rootClusters = null)
        {
            var model = new PlotModel { Title = "Dendrogram" };

            var valueAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                Title = "Merge distance",
                Minimum = 0.0
            };
            model.Axes.Add(valueAxis);

            model.Axes.Add(new LinearAxis
            {
                Position = AxisPosition.Bottom,
                IsAxisVisible = false
            });

            // Shared across all roots through ref, so each tree's leaves continue where the
            // previous tree stopped and the trees sit side by side; maxDistance tracks the tallest
            // root.
            int nextLeafX = 0;
            double maxDistance = 0.0;
            if (roots != null)
            {
                for (int r = 0; r < roots.Count; r++)
                {
                    DendrogramNode root = roots[r];
                    // Null roots are skipped without taking a leaf slot; r still advances, so the
                    // next root keeps its own color mapping.
                    if (root == null)
                    {
                        continue;
                    }

                    // Without a mapping, the root's index in the list picks its color.
                    int cluster = rootClusters != null && r < rootClusters.Count ? rootClusters[r] : r;
                    var lineSeries = new LineSeries
                    {
                        Color = ColorForCluster(cluster),
                        StrokeThickness = 1.5
                    };
                    Layout(root, lineSeries, ref nextLeafX);
                    model.Series.Add(lineSeries);

                    if (root.MergeDistance > maxDistance)
                    {
                        maxDistance = root.MergeDistance;
                    }
                }
            }

            // Roots merging at 2.0 and 3.5 put the dashed cut line at 3.5 and the axis top at 3.5
            // × 1.15 = 4.025; with no positive distance the axis auto-fits and no line is drawn.
            if (maxDistance > 0)
            {
                valueAxis.Maximum = maxDistance * 1.15;
                model.Annotations.Add(new LineAnnotation
                {
                    Type = LineAnnotationType.Horizontal,
                    Y = maxDistance,
                    LineStyle = LineStyle.Dash,
                    Color = OxyColors.Gray,
                    Text = "cut",
                    TextOrientation = AnnotationTextOrientation.Horizontal
                });
            }

            return model;
        }

        /// <summary>
        /// Lays out a subtree in post-order and returns its node's x position: a leaf takes the
        /// next integer slot, an internal node the midpoint of its two children, which must both be
        /// set.
        /// </summary>
        private static double Layout(DendrogramNode node, LineSeries lines, ref int nextLeafX)
        {
            if (node.IsLeaf)
            {
                // Returns the current slot, then advances it for the next leaf.
                return nextLeafX++;
            }

            double leftX = Layout(node.Left, lines, ref nextLeafX);
            double rightX = Layout(node.Right, lines, ref nextLeafX);
            double mergeY = node.MergeDistance;

            // Vertical lines start at each child's own merge height, or at zero for a leaf, so
            // this bracket joins the child's bracket.
            double leftY = node.Left.IsLeaf ? 0.0 : node.Left.MergeDistance;
            double rightY = node.Right.IsLeaf ? 0.0 : node.Right.MergeDistance;

            // Draws up the left child, across at the merge height and down the right child: leaves
            // at 0 and 1 merged at 2.5 give (0,0), (0,2.5), (1,2.5), (1,0), and the node returns x
            // 0.5.
            lines.Points.Add(new DataPoint(leftX, leftY));
            lines.Points.Add(new DataPoint(leftX, mergeY));
            lines.Points.Add(new DataPoint(rightX, mergeY));
            lines.Points.Add(new DataPoint(rightX, rightY));
            // The undefined point breaks the line so the next bracket in this series is not joined
            // to this one.
            lines.Points.Add(DataPoint.Undefined);

            return (leftX + rightX) / 2.0;
        }
    }
}
