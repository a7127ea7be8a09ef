/*
 * Holds the settings of a conjoint exercise and stores simulator results through a DataManager.
 * PersistResultInfo forwards each call unchanged, keyed by scenario key and item key.
 * ConjointExerciseInfo can point to a master exercise. When it does, most settings are read from
 * the master, and the local field is used only when the master's value is null. Local writes to
 * those settings are dropped, while writes to Scenarios and AdditionalSettings are passed on to
 * the master. A master may have its own master, so reads follow the chain to its end.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.ZaldeVia.Data;
using System.Collections;
using BRASATEC.Shared.SpecializedDictionaries;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
    /// <summary>
    /// Exposes the DataManager's simulator result storage through IPersistResultInfo and adds no
    /// caching or checks of its own.
    /// </summary>
    public class PersistResultInfo : IPersistResultInfo
    {
        private readonly DataManager _dataManager;

        public PersistResultInfo(DataManager dataManager)
        {
            _dataManager = dataManager;
        }

        #region IPersistResult Members

        public bool DoResultsExist(string scenarioKey, string itemKey)
        {
            return _dataManager.HasSimulatorResults(scenarioKey, itemKey);
        }

        public void SaveResults(string scenarioKey, string itemKey, byte[] results)
        {
            _dataManager.SaveSimulatorResults(scenarioKey, itemKey, results);
        }

        public byte[] LoadResults(string scenarioKey, string itemKey)
        {
            return _dataManager.LoadSimulatorResults(scenarioKey, itemKey);
        }

        public void RemoveResults(string scenarioKey, string itemKey)
        {
            _dataManager.RemoveSimulatorResults(scenarioKey, itemKey);
        }

        #endregion
    }

    /// <summary>
    /// Information about a conjoint exercise.
    /// </summary>
    public class ConjointExerciseInfo : IConjointExerciseInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConjointExerciseInfo"/> class.
        /// </summary>
        public ConjointExerciseInfo()
        {
        }

        /// <summary>
        /// Gets or sets the master exercise.
        /// </summary>
        public ConjointExerciseInfo MasterExerciseInfo { get; set; }

        /// <summary>
        /// Gets or sets the label of the exercise.
        /// </summary>
        public string ExerciseLabel { get; set; }

        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        public IAttributeTable AttributeInfo { get; set; }

        /// <summary>
        /// Gets or sets the none parameter.
        /// </summary>
        public bool NoneParameter { get; set; }

        #region Properties - Retrieved from Master Exercise if it exists

        private IConditionalPriceInfo _conditionalPriceInfo;
        /// <summary>
        /// Gets or sets the conditional price values.
        /// </summary>
        public IConditionalPriceInfo ConditionalPriceInfo
        {
            get
            {
                // Example: if the master's ConditionalPriceInfo is null, this returns the local
                // field. With no master it also returns the local field. Only a non-null master
                // value hides the local one.
                return MasterExerciseInfo?.ConditionalPriceInfo ?? _conditionalPriceInfo;
            }
            set
            {
                // Writes are ignored while a master is set, so a value assigned to a child is
                // stored nowhere. The same rule holds for the other price and design constraint
                // properties.
                if (MasterExerciseInfo == null)
                {
                    _conditionalPriceInfo = value;
                }
            }
        }

        private IConditionalPriceInfo _readonlyConditionalPriceInfo;
        /// <summary>
        /// Gets or sets the conditional price values.
        /// </summary>
        public IConditionalPriceInfo ReadOnlyConditionalPriceInfo
        {
            get
            {
                return MasterExerciseInfo?.ReadOnlyConditionalPriceInfo ?? _readonlyConditionalPriceInfo;
            }
            set
            {
                if (MasterExerciseInfo == null)
                {
                    _readonlyConditionalPriceInfo = value;
                }
            }
        }

        private IPricingInfo _pricingInfo;
        /// <summary>
        /// Gets or sets the pricing info
        /// </summary>
        public IPricingInfo PricingInfo
        {
            get
            {
                return MasterExerciseInfo?.PricingInfo ?? _pricingInfo;
            }
            set
            {
                if (MasterExerciseInfo == null)
                {
                    _pricingInfo = value;
                }
            }
        }

        /// <summary>
        /// Starts as a default DesignConstraintInfo instance, so with no master this property is
        /// non-null until a caller assigns null.
        /// </summary>
        private IDesignConstraintInfo _designConstraintInfo = new BRASATEC.Analysis.Simulation.Conjoint.Core.DesignConstraintInfo();
        /// <summary>
        /// Gets or sets the design constraints.
        /// </summary>
        public IDesignConstraintInfo DesignConstraintInfo
        {
            get
            {
                return MasterExerciseInfo?.DesignConstraintInfo ?? _designConstraintInfo;
            }

            set
            {
                if (MasterExerciseInfo == null)
                {
                    _designConstraintInfo = value;
                }
            }
        }

        private IDesignConstraintInfo _readOnlyDesignConstraintInfo = new BRASATEC.Analysis.Simulation.Conjoint.Core.DesignConstraintInfo();
        /// <summary>
        /// Gets or sets the design constraints.
        /// </summary>
        public IDesignConstraintInfo ReadOnlyDesignConstraintInfo
        {
            get
            {
                return MasterExerciseInfo?.ReadOnlyDesignConstraintInfo ?? _readOnlyDesignConstraintInfo;
            }

            set
            {
                if (MasterExerciseInfo == null)
                {
                    _readOnlyDesignConstraintInfo = value;
                }
            }
        }

        public IHoldoutTaskInfo HoldoutTaskInfo { get; }

        public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; }

        public IUtilityRunManager UtilityManager { get; set; }

        private IList<IConjointScenario> _scenarios;

        /// <summary>
        /// Gets or sets the scenarios.
        /// </summary>
        public IList<IConjointScenario> Scenarios
        {
            get
            {
                return MasterExerciseInfo?.Scenarios ?? _scenarios;
            }

            set
            {
                // Unlike the settings above, a write made while a master is present goes to the
                // master. With no master, a null value is ignored and the previous list is kept.
                if (MasterExerciseInfo == null)
                {
                    if (value != null)
                    {
                        _scenarios = value;
                        return;
                    }
                }
                else
                {
                    MasterExerciseInfo.Scenarios = value;
                }
            }
        }

        private SerializableDictionary<string, string> _additionalSettings = new SerializableDictionary<string, string>();

        /// <summary>
        /// Gets or sets the additional settings.
        /// </summary>
        public IDictionary<string, string> AdditionalSettings
        {
            // Reads return the master's dictionary whenever a master exists and its dictionary is
            // non-null. Adding keys through a child's getter therefore changes the master's
            // settings.
            get { return MasterExerciseInfo?.AdditionalSettings ?? _additionalSettings; }
            set
            {
                if (MasterExerciseInfo == null)
                {
                    // The incoming dictionary is passed to a new SerializableDictionary
                    // constructor rather than stored as it is. With a master, the value goes to
                    // the master's setter instead, so this wrapping happens at the end of the
                    // chain.
                    _additionalSettings = new SerializableDictionary<string, string>(value);
                    return;
                }
                MasterExerciseInfo.AdditionalSettings = value;
            }
        }

        #endregion
    }
}
