/*
 * Presents a conjoint exercise for simulation by combining its own state with a wrapped exercise
 * adapter. The label, attribute table, none flag and utility manager are held on this object.
 * Pricing, design constraints, holdout tasks, scenarios and additional settings are forwarded to
 * the adapter passed to the constructor. The settings methods cover only the label, attribute
 * table and none flag, each stored under a key built from the caller's key and a fixed name, with
 * a version entry written first.
 */
using BRASATEC.ZaldeVia;
using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Data.Conjoint.Attributes.SettingsSerialization;

namespace BRASATEC.ZaldeVia.ChoiceSimulator
{
  public class ChoiceSimulatorUtilityRunAdapter : IConjointExerciseSimulationInfo
  {
    /// <summary>
    /// Exercise adapter behind every forwarding member; Scenarios both reads from it and writes to
    /// it, so setting scenarios here changes the adapter's list.
    /// </summary>
    private readonly ChoiceSimulatorExerciseAdapter _exerciseAdapter;

    public ChoiceSimulatorUtilityRunAdapter(ChoiceSimulatorExerciseAdapter exerciseAdapter)
    {
      _exerciseAdapter = exerciseAdapter;
    }

    #region IConjointExerciseInfo Members
    public string ExerciseLabel { get; set; }

    public IAttributeTable AttributeInfo { get; set; }

    public bool NoneParameter { get; set; }

    public ConditionalPriceInfo ReadOnlyConditionalPriceInfo => _exerciseAdapter.ReadOnlyConditionalPriceInfo;

    public ConditionalPriceInfo ConditionalPriceInfo => _exerciseAdapter.ConditionalPriceInfo;

    public IPricingInfo PricingInfo => _exerciseAdapter.PricingInfo;

    public IDesignConstraintInfo ReadOnlyDesignConstraintInfo => _exerciseAdapter.ReadOnlyDesignConstraintInfo;

    public IDesignConstraintInfo DesignConstraintInfo => _exerciseAdapter.DesignConstraintInfo;

    public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo => _exerciseAdapter.ReadOnlyHoldoutTaskInfo;

    public IHoldoutTaskInfo HoldoutTaskInfo => _exerciseAdapter.HoldoutTaskInfo;

    /// <summary>
    /// The settings methods neither save nor restore UtilityManager, so after
    /// LoadFromSettingsDictionary it keeps whatever value it had before and must be set separately.
    /// </summary>
    public IConjointUtilityRunManager UtilityManager { get; set; }
    #endregion

    #region IConjointExerciseSimulationInfo Members
    public IList<IConjointScenario> Scenarios 
    {
      get
      {
          return _exerciseAdapter.Scenarios;
      }
      set
      {
          _exerciseAdapter.Scenarios = value;
      }
    }

    public IDictionary<string, string> AdditionalSettings => _exerciseAdapter.AdditionalSettings;
    #endregion

    #region ISerializeSettings Members
    /// <summary>
    /// Each entry's key comes from CreateKey with the given key and a fixed name, so two runs
    /// sharing one dictionary need different keys; LoadFromSettingsDictionary must use the same key
    /// to find them.
    /// </summary>
    public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
    {
      const string version = "1";

      var settings = new Dictionary<string, string>();
      var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
      settings[versionKey] = version;

      var exerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "ExerciseLabel");
      settings[exerciseLabelKey] = SerializationSettingHelpers.Serialize(ExerciseLabel);
        
      // The attribute table is written by a dictionary extension under its own key; loading reads
      // it back with GetAttributeTable and passes the dependencies on to it.
      settings.Serialize(SerializationSettingHelpers.CreateKey(key, "AttributeInfo"), AttributeInfo);
      settings[SerializationSettingHelpers.CreateKey(key, "NoneParameter")] = SerializationSettingHelpers.Serialize( NoneParameter);

      return settings;
    }

    public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
    {
      var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
      var version = SerializationSettingHelpers.GetString(settings, versionKey, string.Empty);

      var exerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "ExerciseLabel");
      // A missing label entry loads as an empty string, and a missing NoneParameter entry loads as
      // false.
      ExerciseLabel = SerializationSettingHelpers.GetString(settings, exerciseLabelKey, string.Empty);

      AttributeInfo = settings.GetAttributeTable(SerializationSettingHelpers.CreateKey(key, "AttributeInfo"), dependencies);
      NoneParameter = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "NoneParameter"), false); 
    }
    #endregion
  }
}
