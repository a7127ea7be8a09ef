/*
 * Holds the settings of one conjoint exercise for the choice simulator, and can defer most of them
 * to another instance set as MasterExerciseInfo. While a master is set, each delegating getter
 * returns the master's value and falls back to this instance's own field only when the master's
 * value is null. Writes to the price and design-constraint properties are dropped while a master
 * is set. Writes to Scenarios and AdditionalSettings are passed on to the master instead. Because
 * the master is the same type, it may have its own master, and lookups and forwarded writes follow
 * that chain to its end.
 */
namespace BRASATEC.ZaldeVia.UtilityClasses;

using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Shared.SpecializedDictionaries;

public class ChoiceSimulatorExerciseInfo : IConjointExerciseInfo {
    private IConditionalPriceInfo _conditionalPriceInfo;
    private IConditionalPriceInfo _readonlyConditionalPriceInfo;
    private IPricingInfo _pricingInfo;
    private IList<IConjointScenario> _scenarios;
    /// <summary>
    /// Both constraint fields and _additionalSettings start with fresh instances, so their getters
    /// return a non-null object on an instance with no master even if nothing was ever assigned.
    /// </summary>
    private IDesignConstraintInfo _designConstraintInfo = new DesignConstraintInfo();
    private IDesignConstraintInfo _readOnlyDesignConstraintInfo = new DesignConstraintInfo();
    private IDictionary<string, string> _additionalSettings = new SerializableDictionary<string, string>();

    public ChoiceSimulatorExerciseInfo() { }

    /// <summary>
    /// Assigning a master does not clear this instance's own fields; they become visible again if
    /// the master is removed or returns null for a value.
    /// </summary>
    public ChoiceSimulatorExerciseInfo MasterExerciseInfo { get; set; }

    public string ExerciseLabel { get; set; }
    public IAttributeTable AttributeInfo { get; set; }
    public bool NoneParameter { get; set; }

    public IConditionalPriceInfo ReadOnlyConditionalPriceInfo {
        // Example: with a master whose value is null, this returns _readonlyConditionalPriceInfo,
        // so local values still show through a master that lacks them.
        get => MasterExerciseInfo?.ReadOnlyConditionalPriceInfo ?? _readonlyConditionalPriceInfo;
        set {
            // The same rule holds for every setter down to DesignConstraintInfo: with a master
            // present the assignment is dropped without any error.
            if(MasterExerciseInfo == null) {
                _readonlyConditionalPriceInfo = value;
            }
        }
    }

    public IConditionalPriceInfo ConditionalPriceInfo {
        get => MasterExerciseInfo?.ConditionalPriceInfo ?? _conditionalPriceInfo;
        set {
            if(MasterExerciseInfo == null) {
                _conditionalPriceInfo = value;
            }
        }
    }

    public IPricingInfo PricingInfo {
        get => MasterExerciseInfo?.PricingInfo ?? _pricingInfo;
        set {
            if(MasterExerciseInfo == null) {
                _pricingInfo = value;
            }
        }
    }

    public IDesignConstraintInfo ReadOnlyDesignConstraintInfo {
        get => MasterExerciseInfo?.ReadOnlyDesignConstraintInfo ?? _readOnlyDesignConstraintInfo;
        set {
            if(MasterExerciseInfo == null) {
                _readOnlyDesignConstraintInfo = value;
            }
        }
    }

    public IDesignConstraintInfo DesignConstraintInfo {
        get => MasterExerciseInfo?.DesignConstraintInfo ?? _designConstraintInfo;
        set {
            if(MasterExerciseInfo == null) {
                _designConstraintInfo = value;
            }
        }
    }

    public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; }
    public IHoldoutTaskInfo HoldoutTaskInfo { get; }
    public IUtilityRunManager UtilityManager { get; set; }

    public IList<IConjointScenario> Scenarios {
        get => MasterExerciseInfo?.Scenarios ?? _scenarios;
        set {
            // Unlike the price and constraint setters, this one writes to the master, so a
            // caller's assignment is not lost while a master is set.
            if(MasterExerciseInfo == null) {
                _scenarios = value;
            } else {
                MasterExerciseInfo.Scenarios = value;
            }
        }
    }

    public IDictionary<string, string> AdditionalSettings {
        get => MasterExerciseInfo?.AdditionalSettings ?? _additionalSettings;
        set {
            if(MasterExerciseInfo == null) {
                // The field gets a new SerializableDictionary built from value rather than the
                // passed object, so the stored dictionary is always of that type.
                _additionalSettings = new SerializableDictionary<string, string>(value);
            } else {
                MasterExerciseInfo.AdditionalSettings = value;
            }
        }
    }
}
