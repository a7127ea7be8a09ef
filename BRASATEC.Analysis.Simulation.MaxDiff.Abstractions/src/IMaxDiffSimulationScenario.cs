using System.Collections.Generic;
using BRASATEC.Analysis.Segmentation;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Interface for describing <see cref="IMaxDiffSimulationScenario"/> information.
    /// </summary>
    public interface IMaxDiffSimulationScenario
    {
        /// <summary>
        /// The ID of the scenario
        /// </summary>
        string ID { get; set; }

        /// <summary>
        /// The label of the scenario
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// The list of item indexes (0-based)
        /// </summary>
        IList<int> IncludedItems { get; set; }

        /// <summary>
        /// The simulation method
        /// </summary>
        MaxDiffSimulationMethod SimulationMethod { get; set; }

        /// <summary>
        /// The type of segmentation analysis
        /// </summary>
        SegmentationAnalysisMethod SegmentationAnalysisMethod { get; set; }

        /// <summary>
        /// The segmentation variables (mapping of variable label to variable value labels).
        /// </summary>
        IDictionary<string, IList<string>> SegmentationVariables { get; set; }

        /// <summary>
        /// The label of the weighting variable.
        /// </summary>
        string WeightingVariable { get; set; }

        /// <summary>
        /// The <see cref="MaxDiffTurfSettings"/>
        /// </summary>
        MaxDiffTurfSettings TurfSettings { get; set; }

        /// <summary>
        /// The <see cref="MaxDiffShapleySettings"/>
        /// </summary>
        MaxDiffShapleySettings ShapleySettings { get; set; }
    }
}
