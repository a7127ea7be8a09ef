/*
 * Represents a simulation project as exercise adapters keyed by label, each of which holds utility
 * runs keyed by run label. GetExercise and ExerciseLabels work on the inner run level, searching
 * every exercise for a matching run label. Serialization writes ExerciseCount, then each exercise
 * under Exercise1..n together with its dictionary key, then SelectedExerciseLabel and
 * AdditionalSettings; loading reads back the same key scheme.
 */
namespace BRASATEC.ZaldeVia.ChoiceSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
    using BRASATEC.Data.Demographics.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.Serialization.Binary;
    using BRASATEC.Shared.Serialization.Dictionary;
    using BRASATEC.Shared.SpecializedCollections;

    public class ChoiceSimulatorProjectAdapter :
        Dictionary<string, ChoiceSimulatorExerciseAdapter>,
        IConjointSimulationProject,
        ISerializeSettings
    {
        // --- ctors --------------------------------------------------------------

        public ChoiceSimulatorProjectAdapter()
        {
            this.AdditionalSettings = new SerializableDictionary<string, string>();
        }

        // --- properties ---------------------------------------------------------

        public string ProjectLabel { get; set; }

        public IDemographicProvider DemographicProvider { get; set; }

        /// <summary>
        /// Flattens the run labels of every exercise into a new array; the outer exercise keys are
        /// not included, and later changes do not update the copy.
        /// </summary>
        public IList<string> ExerciseLabels => this.Values.SelectMany(x => x.Keys).ToArray();

        // --- methods ------------------------------------------------------------

        public Task<IConjointExerciseSimulationInfo> GetExercise(string exerciseLabel, CancellationToken cancellationToken)
        {
            // Returns the first match in enumeration order, so if two exercises share a run label
            // the later one is unreachable here.
            foreach (var group in this.Values)
            {
                if (group.TryGetValue(exerciseLabel, out var exercise))
                {
                    return Task.FromResult<IConjointExerciseSimulationInfo>(exercise);
                }
            }

            // The method is not async, so a missing label throws at the call rather than returning
            // a faulted task.
            throw new Exception("The run label could not be found.");
        }

        public string SelectedExerciseLabel { get; set; }

        public IDictionary<string, string> AdditionalSettings { get; set; }

        public ISerializeBinaryInfo ResultsProvider { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // get all values to save
            var settings = new Dictionary<string, string> { { SerializationSettingHelpers.CreateKey([key, "Version"]), "1" } };

            settings[SerializationSettingHelpers.CreateKey([key, "ExerciseCount"])] = this.Count.Serialize();

            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; ++i)
                {
                    var exerciseKey = SerializationSettingHelpers.CreateKey([key, $"Exercise{i + 1}"]);
                    var item = this.Values.ElementAt(i);

                    // The dictionary key is stored beside the exercise because the exercise
                    // adapter does not serialize a label of its own.
                    settings[SerializationSettingHelpers.CreateKey([exerciseKey, "ExerciseLabel"])] = this.Keys.ElementAt(i);
                    settings.AddRange(item.ToSettingsDictionary(exerciseKey, dependencies));
                }
            }

            settings[SerializationSettingHelpers.CreateKey([key, nameof(this.SelectedExerciseLabel)])] =
                this.SelectedExerciseLabel.Serialize();

            if (this.AdditionalSettings != null)
            {
                settings.Serialize(SerializationSettingHelpers.CreateKey([key, nameof(this.AdditionalSettings)]), this.AdditionalSettings);
            }

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // get the version, not currently used
            settings.GetString(SerializationSettingHelpers.CreateKey([key, "Version"]), string.Empty);

            // The int.MinValue default makes a missing ExerciseCount skip the loop and leave
            // existing entries untouched.
            var count = settings.GetInt32(SerializationSettingHelpers.CreateKey([key, "ExerciseCount"]), int.MinValue);

            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    var exerciseKey = SerializationSettingHelpers.CreateKey([key, $"Exercise{i + 1}"]);
                    // A missing label falls back to an empty string, so several such exercises
                    // would overwrite one another under the key "".
                    var exerciseLabel = settings.GetString(SerializationSettingHelpers.CreateKey([exerciseKey, "ExerciseLabel"]), string.Empty);
                    var exercise = new ChoiceSimulatorExerciseAdapter();
                    exercise.LoadFromSettingsDictionary(exerciseKey, settings, dependencies);
                    this[exerciseLabel] = exercise;
                }
            }

            this.SelectedExerciseLabel = settings.GetString(SerializationSettingHelpers.CreateKey([key, nameof(this.SelectedExerciseLabel)]), string.Empty);
            // Unlike in the exercise adapter, this read is not guarded by a prefix check and
            // always replaces the current dictionary.
            this.AdditionalSettings = settings.GetDictionary(SerializationSettingHelpers.CreateKey([key, nameof(this.AdditionalSettings)]));
        }
    }
}
