/*
 * Describes one MaxDiff simulation scenario through plain settable properties. The constructor
 * fills every property, so a new scenario needs no further setup: share of preference as the
 * method, no segmentation or weighting variable, empty item and segmentation collections, and
 * fresh TURF and Shapley settings objects. The label defaults to null.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Segmentation;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffSimulationScenario : IMaxDiffSimulationScenario
    {
        public MaxDiffSimulationScenario(string label = null)
        {
            // A new ID is generated on every construction, so a scenario rebuilt during loading
            // keeps its old ID only if the loader overwrites this value.
            this.ID = Guid.NewGuid().ToString();
            this.Label = label;
            this.IncludedItems = new List<int>();
            this.SimulationMethod = MaxDiffSimulationMethod.ShareOfPreference;
            this.SegmentationAnalysisMethod = SegmentationAnalysisMethod.None;
            this.SegmentationVariables = new Dictionary<string, IList<string>>();
            this.WeightingVariable = null;

            this.TurfSettings   = new MaxDiffTurfSettings();
            this.ShapleySettings = new MaxDiffShapleySettings();
        }

        #region IMaxDiffSimulationScenario Members

        public string ID { get; set; }

        public string Label { get; set; }

        public IList<int> IncludedItems { get; set; }

        public MaxDiffSimulationMethod SimulationMethod { get; set; }

        public SegmentationAnalysisMethod SegmentationAnalysisMethod { get; set; }

        public IDictionary<string, IList<string>> SegmentationVariables { get; set; }

        public string WeightingVariable { get; set; }

        public MaxDiffTurfSettings TurfSettings { get; set; }

        public MaxDiffShapleySettings ShapleySettings { get; set; }

        #endregion
    }
}
