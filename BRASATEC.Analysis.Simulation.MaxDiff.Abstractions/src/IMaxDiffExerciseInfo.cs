using System.Collections.Generic;

using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Describes MaxDiff exercise information.
    /// </summary>
    public interface IMaxDiffExerciseInfo
    {
        /// <summary>
        /// The label for the exercise in the project.
        /// </summary>
        string ExerciseLabel { get; }

        /// <summary>
        /// The number of distinct MaxDiff items
        /// </summary>
        int ItemCount { get; }

        /// <summary>
        /// The number of items per task shown for this exercise.
        /// </summary>
        int ItemsPerTask { get; }

        /// <summary>
        /// The item labels, in order
        /// </summary>
        IList<string> ItemLabels { get; }

        /// <summary>
        /// Prohibitions on the design
        /// </summary>
        IList<MaxDiffDesignProhibition> DesignProhibitions { get; }
    }

    /// <summary>
    /// Describes the MaxDiff simulation exercise information.
    /// </summary>
    public interface IMaxDiffSimulationExerciseInfo : IMaxDiffExerciseInfo
    {
        /// <summary>
        /// The scenario labels for the scenarios included in the exercise.
        /// </summary>
        IList<IMaxDiffSimulationScenario> Scenarios { get; }
        
        /// <summary>
        /// The <see cref="BRASATEC.Analysis.Utilities.Abstractions.IMaxDiffUtilityRunManager"/> for the exercise
        /// </summary>
        BRASATEC.Analysis.Utilities.Abstractions.IMaxDiffUtilityRunManager UtilityManager { get; }

        /// <summary>
        /// Gets a set of additional settings to be used when altering the exercise information.
        /// </summary>
        IDictionary<string, string> AdditionalSettings { get; }

        /// <summary>
        /// Creates and adds a new <see cref="IMaxDiffSimulationScenario"/> to the <see cref="IMaxDiffSimulationExerciseInfo"/>
        /// </summary>
        /// <param name="label">The scenario label</param>
        IMaxDiffSimulationScenario CreateScenario(string label);
    }
}
