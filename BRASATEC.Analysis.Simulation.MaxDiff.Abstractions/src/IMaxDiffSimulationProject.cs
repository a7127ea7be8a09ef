using System.Collections.Generic;

using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Shared.Serialization.Binary;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Describes the <see cref="IMaxDiffSimulationProject"/>
    /// </summary>
    public interface IMaxDiffSimulationProject: IReadOnlyDictionary<string, IMaxDiffSimulationExerciseInfo>
    {
        /// <summary>
        /// Gets the project label.
        /// </summary>
        string ProjectLabel { get; }

        /// <summary>
        /// Gets the demographic provider for the project.
        /// </summary>
        IDemographicProvider DemographicProvider { get; }
        
        /// <summary>
        /// Gets or sets the currently selected exercise label (for legacy type scenarios)
        /// </summary>
        string SelectedExerciseLabel { get; set; }

        /// <summary>
        /// Gets a dictionary of additional settings, that can be used to configure the project contents.
        /// </summary>
        IDictionary<string, string> AdditionalSettings { get; }
        
        /// <summary>
        /// Gets the simulation results provider (<see cref="MaxDiffSimulationResult"/>)
        /// </summary>
        ISerializeBinaryInfo ResultsProvider { get; }
    }
}
