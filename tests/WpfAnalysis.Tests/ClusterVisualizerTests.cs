/*
 * Builds two hand-made ClusterGroupSolutions over the same five 2-D points and hands both to
 * ClusterVisualizerViewModel. Each solution's silhouette comes from SilhouetteCalculator on one of
 * two labelings. The view model is expected to start on the solution with the better silhouette.
 * Its pie of group sizes is expected to be rebuilt whenever SelectedGroupCount changes.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Desktop.Wpf.Cluster.Visualizer;
using OxyPlot.Series;
using Xunit;

namespace WpfAnalysis.Tests
{
    public class ClusterVisualizerTests
    {
        [Fact]
        public void ViewModelShowsTheSolutionWithTheBestSilhouetteAndItsGroupSizes()
        {
            // Two points sit near the origin and three near (5,5), forming two clear clumps.
            var data = new List<double[]> { new[] { 0.0, 0.0 }, new[] { 0.1, 0.0 }, new[] { 5.0, 5.0 }, new[] { 5.1, 5.0 }, new[] { 5.0, 5.2 } };
            // This labeling follows the clumps, so its silhouette should be high; the poor one
            // mixes points from both clumps, so its silhouette should be low.
            var good = new[] { 0, 0, 1, 1, 1 };
            var poor = new[] { 0, 1, 0, 1, 0 };
            var solutions = new[]
            {
                new ClusterGroupSolution(2, SilhouetteCalculator.Compute(data, good), new[] { "x", "y" },
                    new[] { new[] { 0.05, 0.0 }, new[] { 5.03, 5.07 } }, new[] { 2, 3 }, 0),
                new ClusterGroupSolution(3, SilhouetteCalculator.Compute(data, poor), new[] { "x", "y" },
                    new[] { new[] { 3.3, 3.4 }, new[] { 2.6, 2.5 }, new[] { 0.0, 0.0 } }, new[] { 3, 2, 0 }, 0),
            };

            var viewModel = new ClusterVisualizerViewModel("Run 1", solutions);

            // The 2-group solution wins on silhouette even though it is listed before the 3-group
            // one.
            Assert.Equal(2, viewModel.SelectedGroupCount);
            var pie = viewModel.GroupSizesPlotModel.Series.OfType<PieSeries>().Single();
            Assert.Equal(new[] { 2.0, 3.0 }, pie.Slices.Select(s => s.Value).ToArray());

            // Changing the selection replaces the plot's series, so the pie is fetched again
            // instead of reusing the earlier reference.
            viewModel.SelectedGroupCount = 3;
            pie = viewModel.GroupSizesPlotModel.Series.OfType<PieSeries>().Single();
            // The empty third group gets no slice.
            Assert.Equal(new[] { "Group 1", "Group 2" }, pie.Slices.Select(s => s.Label).ToArray());
        }
    }
}
