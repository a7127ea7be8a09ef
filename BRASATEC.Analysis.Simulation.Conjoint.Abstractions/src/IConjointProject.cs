using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// A project as the conjoint simulator sees it: its exercises by label, respondent
    /// demographics and where simulation results are kept.
    /// </summary>
    public interface IConjointProject : IConjointSimulationProject
    {
        IDemographicProvider DemographicProvider { get; }
        IList<string> ExerciseLabels { get; }
        IPersistResultInfo ResultsProvider { get; }
        Task<IConjointExerciseInfo> GetExerciseAsync(string exerciseLabel, CancellationToken cancellationToken);
    }

    public interface IConjointExerciseInfo
    {
        string ExerciseLabel { get; set; }
        IAttributeTable AttributeInfo { get; set; }
        bool NoneParameter { get; set; }
        IConditionalPriceInfo ReadOnlyConditionalPriceInfo { get; set; }
        IConditionalPriceInfo ConditionalPriceInfo { get; set; }
        IPricingInfo PricingInfo { get; set; }
        IDesignConstraintInfo ReadOnlyDesignConstraintInfo { get; set; }
        IDesignConstraintInfo DesignConstraintInfo { get; set; }
        IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; }
        IHoldoutTaskInfo HoldoutTaskInfo { get; }
        IUtilityRunManager UtilityManager { get; set; }
        IList<IConjointScenario> Scenarios { get; set; }
        IDictionary<string, string> AdditionalSettings { get; set; }
    }

    /// <summary>
    /// The utility runs of an exercise (the older name of <see cref="IConjointUtilityRunManager"/>).
    /// </summary>
    public interface IUtilityRunManager : IConjointUtilityRunManager
    {
    }

    /// <summary>
    /// Stores simulation results (as bytes) by scenario and item.
    /// </summary>
    public interface IPersistResultInfo
    {
        bool DoResultsExist(string scenarioKey, string itemKey);
        void SaveResults(string scenarioKey, string itemKey, byte[] results);
        byte[] LoadResults(string scenarioKey, string itemKey);
        void RemoveResults(string scenarioKey, string itemKey);
    }
}
