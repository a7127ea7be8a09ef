using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// What the simulator needs of a conjoint exercise. The read-only parts come from the study
    /// design; the others are edited in the simulator.
    /// </summary>
    public interface IConjointExerciseSimulationInfo
    {
        string ExerciseLabel { get; set; }
        IAttributeTable AttributeInfo { get; set; }
        bool NoneParameter { get; set; }
        ConditionalPriceInfo ReadOnlyConditionalPriceInfo { get; }
        ConditionalPriceInfo ConditionalPriceInfo { get; }
        IPricingInfo PricingInfo { get; }
        IDesignConstraintInfo ReadOnlyDesignConstraintInfo { get; }
        IDesignConstraintInfo DesignConstraintInfo { get; }
        IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; }
        IHoldoutTaskInfo HoldoutTaskInfo { get; }
        IConjointUtilityRunManager UtilityManager { get; set; }
        IList<IConjointScenario> Scenarios { get; set; }
        IDictionary<string, string> AdditionalSettings { get; }
    }

    public interface IHoldoutTaskInfo
    {
    }

    public interface ISimulatorConfiguration
    {
        int MaxDegreeOfParallelism { get; }
    }
}
