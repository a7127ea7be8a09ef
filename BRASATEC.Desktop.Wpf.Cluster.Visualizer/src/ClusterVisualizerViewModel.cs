/*
 * Holds every clustering solution of one run, keyed by group count, and exposes the four plot
 * models for whichever count is selected. The constructor fixes a shared value range for the
 * group-means chart across all solutions, picks the count with the highest average silhouette and
 * builds the first plots. After that, each change of SelectedGroupCount rebuilds all plots through
 * ClusterVisualizationBuilder, and the setters raise change notifications through BindableBase.
 */
using OxyPlot;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Cluster.Visualizer
{
    public class ClusterVisualizerViewModel : BindableBase
    {
        private readonly IReadOnlyDictionary<int, ClusterGroupSolution> _solutionsByGroupCount;
        private readonly double _meansAxisMin;
        private readonly double _meansAxisMax;
        private int _selectedGroupCount;
        private PlotModel _silhouettePlotModel;
        private PlotModel _groupMeansPlotModel;
        private PlotModel _groupSizesPlotModel;
        private PlotModel _dendrogramPlotModel;
        private bool _hasDendrogram;

        public ClusterVisualizerViewModel(string runLabel, IReadOnlyList<ClusterGroupSolution> solutions)
        {
            RunLabel = runLabel;
            // Each GroupCount must be unique, since ToDictionary throws on duplicate keys.
            _solutionsByGroupCount = solutions.ToDictionary(solution => solution.GroupCount);
            GroupCounts = new ObservableCollection<int>(
                solutions.Select(solution => solution.GroupCount).OrderBy(groupCount => groupCount));
            // One range over every solution keeps the means axis fixed when the user switches
            // group counts, so bar lengths stay comparable.
            ComputeMeansAxisRange(solutions, out _meansAxisMin, out _meansAxisMax);
            // The list must be non-empty or First throws; OrderByDescending is stable, so among
            // tied averages the earliest solution in the list wins.
            _selectedGroupCount = solutions.OrderByDescending(solution => solution.Silhouette.OverallAverage).First().GroupCount;
            UpdatePlots();
        }

        public string RunLabel { get; }

        public ObservableCollection<int> GroupCounts { get; }

        public bool HasGroupCountSelector => GroupCounts.Count > 1;

        private static void ComputeMeansAxisRange(IReadOnlyList<ClusterGroupSolution> solutions,
                                                  out double axisMin, out double axisMax)
        {
            // Starting at the infinities lets the first value replace both; NaN values fail both
            // comparisons and are ignored.
            double min = double.PositiveInfinity;
            double max = double.NegativeInfinity;
            foreach (var solution in solutions)
            {
                if (solution.GroupMeans == null)
                {
                    continue;
                }

                foreach (double[] group in solution.GroupMeans)
                {
                    foreach (double value in group)
                    {
                        if (value < min)
                        {
                            min = value;
                        }

                        if (value > max)
                        {
                            max = value;
                        }
                    }
                }
            }

            // BuildGroupMeansPlot treats the NaN pair as no fixed range.
            if (double.IsInfinity(min) || double.IsInfinity(max))
            {
                // Nothing to compare against — leave the axis to auto-fit
                // rather than pinning it to a bogus range.
                axisMin = double.NaN;
                axisMax = double.NaN;
                return;
            }

            // A little breathing room so the tallest bar never sits flush against the edge.
            double padding = (max - min) * 0.05;
            // Padding is 5% of the span: means from -1.2 to 2.8 give 0.2 and an axis of -1.4 to
            // 3.0. When every mean is equal the span is zero, so a fixed 0.5 is used, turning a
            // single value 3 into 2.5 to 3.5.
            if (padding <= 0)
            {
                padding = 0.5;
            }

            axisMin = min - padding;
            axisMax = max + padding;
        }

        public int SelectedGroupCount
        {
            get => _selectedGroupCount;
            set
            {
                // SetProperty returns true only when the value changed, so reselecting the same
                // count does not rebuild the plots.
                if (SetProperty(ref _selectedGroupCount, value))
                {
                    UpdatePlots();
                }
            }
        }

        public PlotModel SilhouettePlotModel
        {
            get => _silhouettePlotModel;
            private set => SetProperty(ref _silhouettePlotModel, value);
        }

        public PlotModel GroupMeansPlotModel
        {
            get => _groupMeansPlotModel;
            private set => SetProperty(ref _groupMeansPlotModel, value);
        }

        public PlotModel GroupSizesPlotModel
        {
            get => _groupSizesPlotModel;
            private set => SetProperty(ref _groupSizesPlotModel, value);
        }

        public PlotModel DendrogramPlotModel
        {
            get => _dendrogramPlotModel;
            private set => SetProperty(ref _dendrogramPlotModel, value);
        }

        public bool HasDendrogram
        {
            get => _hasDendrogram;
            private set => SetProperty(ref _hasDendrogram, value);
        }

        private void UpdatePlots()
        {
            // A count with no solution leaves the current plots in place.
            if (!_solutionsByGroupCount.TryGetValue(_selectedGroupCount, out var solution))
            {
                return;
            }

            SilhouettePlotModel = ClusterVisualizationBuilder.BuildSilhouettePlot(solution.Silhouette);
            GroupMeansPlotModel = ClusterVisualizationBuilder.BuildGroupMeansPlot(
                solution, _meansAxisMin, _meansAxisMax);
            GroupSizesPlotModel = ClusterVisualizationBuilder.BuildGroupSizesPlot(solution);

            // A solution without roots clears the dendrogram model and flags it absent so the view
            // can hide that plot.
            if (solution.DendrogramRoots != null && solution.DendrogramRoots.Count > 0)
            {
                DendrogramPlotModel = ClusterVisualizationBuilder.BuildDendrogramPlot(
                    solution.DendrogramRoots, solution.DendrogramRootClusters);
                HasDendrogram = true;
            }
            else
            {
                DendrogramPlotModel = null;
                HasDendrogram = false;
            }
        }
    }
}
