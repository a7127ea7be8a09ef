/*
 * Holds the MaxDiff simulation state for one project as a dictionary from exercise label to
 * exercise info, and moves that state between the live project and flat settings dictionaries.
 * PopulateData reads the project's demographics, MaxDiff exercises and estimated utility runs. For
 * each exercise with matching runs, it creates or refreshes an entry and attaches a utility
 * provider for each run label. DemographicProvider and ResultsProvider are set only in
 * PopulateData. The serialization methods write and read the exercises, the selected exercise
 * label and extra settings under numbered keys, and a read-only interface view exposes the same
 * entries as IMaxDiffSimulationExerciseInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LighthouseStudio.Core.Classes;
#region Data
using LighthouseStudio.Core.Extensions;
#endregion
#region Analysis
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Binary;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using LighthouseUtilityRecord = BRASATEC.ZaldeVia.Classes.LighthouseUtilityRecord;
using MaxDiffUtilityProvider = BRASATEC.ZaldeVia.Classes.MaxDiffUtilityProvider;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Inherits Dictionary, so lookups, counts and enumeration come from the base class. The base
    /// dictionary's enumeration order is the order in which exercises are numbered when serialized.
    /// </summary>
    public class MaxDiffSimulationProject : Dictionary<string, MaxDiffSimulationExerciseInfo>, IMaxDiffSimulationProject, IMaxDiffSimulatorConfiguration
    {
        #region Constructors

        /// <summary>
        /// Only AdditionalSettings is initialized here; both provider properties stay null until
        /// PopulateData runs.
        /// </summary>
        public MaxDiffSimulationProject()
        {
            this.AdditionalSettings = new Dictionary<string, string>();
        }

        #endregion

        #region Change event methods

        /// <summary>
        /// Entries already present, such as ones restored by LoadFromSettingsDictionary, keep their
        /// scenarios and any utility providers they already hold. Only item labels, item count,
        /// items per task and prohibitions are refreshed from the project.
        /// </summary>
        public void PopulateData(ILighthouseProject project, IEnumerable<IConjointAnalysisModel> utilityRuns)
        {
            ProjectLabel = project.GetProjectLabel();

            // Builds the demographic table with internal respondent numbering on the sys_RespNum
            // column and all three list arguments empty.
            DemographicProvider = AnalysisHelpers.GetDataTable(
                null,
                RespondentNumberingMethod.Internal,
                "sys_RespNum",
                new List<string>(),
                new List<string>(),
                new List<string>(),
                project,
                null,
                false);

            foreach (var exercise in project.MaxDiffManager)
            {
                // Picks the runs whose ExerciseId matches this exercise. Cast throws
                // InvalidCastException during enumeration, first reached at Any(), if a matching
                // run is not a MaxDiffExerciseAnalysisModel. Exercises with no matching run get no
                // entry.
                var utilityArray = utilityRuns.Where(x => x.ExerciseId == exercise.ExerciseId).Cast<MaxDiffExerciseAnalysisModel>();

                if (utilityArray != null && utilityArray.Any())
                {
                    string[] itemLabels = exercise.GetItemList(project.ListManager).AsArray();

                    // Entries are keyed by label, so two exercises with the same label share one
                    // entry, and the later exercise's item data overwrites the earlier one's.
                    if (!this.ContainsKey(exercise.ExerciseLabel))
                    {
                        this[exercise.ExerciseLabel] = new MaxDiffSimulationExerciseInfo
                                                           {
                                                               ExerciseLabel = exercise.ExerciseLabel,
                                                               ItemCount = itemLabels.Length,
                                                               ItemsPerTask = exercise.DesignParams.NumItemsPerSet,
                                                               ItemLabels = itemLabels,
                                                           };
                    }
                    else
                    {
                        this[exercise.ExerciseLabel].ItemLabels = itemLabels;
                        this[exercise.ExerciseLabel].ItemCount = itemLabels.Length;
                        this[exercise.ExerciseLabel].ItemsPerTask = exercise.DesignParams.NumItemsPerSet;
                    }

                    // Prohibitions are replaced from the project for new and existing entries
                    // alike.
                    this[exercise.ExerciseLabel].DesignProhibitions = exercise.DesignParams.Prohibitions;

                    foreach (var utilityDefinition in utilityArray)
                    {
                        // Expand the runs with the appropriate latent class sizes
                        var latClassSizes = utilityDefinition.ExpandExerciseLabelsForLatentClass(exercise.ExerciseLabel);
                        // Each key of latClassSizes names a provider inside the exercise entry.
                        // Its value is the latent class solution size passed to GetRespondents,
                        // which accepts null.
                        foreach (var latClassSize in latClassSizes.Keys)
                        {
                            var key = latClassSize;
                            var latClassSizeValue =
                                latClassSizes[latClassSize];

                            // Only add new exercises to project, because saved run results would overwrite this provider
                            if (!this[exercise.ExerciseLabel].ContainsKey(key))
                            {
                                bool isDemo;
                                bool exceedAbsoluteLimit;
                                // The licensing check runs once per newly added provider. Only
                                // isDemo is used afterwards, to choose which saved respondent
                                // records are read.
                                BRASATEC.ZaldeVia.Extensions.LicensingExtensions.CheckDataAndLimitsByExerciseType(
                                    LighthouseApplicationSingleton.Instance.LicenseManager,
                                    project,
                                    exercise.ExerciseType,
                                    out isDemo,
                                    out exceedAbsoluteLimit);

                                // For a latent class size, the records come from a LINQ Where,
                                // which is evaluated lazily, so the size filter runs only when the
                                // provider enumerates them.
                                var respondents = GetRespondents(exercise, utilityDefinition, isDemo, latClassSizeValue);

                                this[exercise.ExerciseLabel][key] = new MaxDiffUtilityProvider(utilityDefinition, respondents);
                            }
                        }
                    }

                    // Local function that captures project in order to read a run's saved
                    // respondent records. For a latent class run given a size such as 3, only
                    // records whose LatentClassSolutionSize equals 3 are returned. For any run
                    // type other than MaxDiffLatentClass, every saved record is returned
                    // unfiltered.
                    IEnumerable<LighthouseUtilityRecord> GetRespondents(MaxDiffExercise o, MaxDiffExerciseAnalysisModel maxDiffExerciseAnalysisModel, bool isDemo, int? latentClassSolutionSize)
                    {
                        var savedUtilityRecords =
                            project.DataManager.ReadAnalysisRunRespondents(maxDiffExerciseAnalysisModel, isDemo);

                        if (maxDiffExerciseAnalysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                        {
                            if (latentClassSolutionSize != null)
                            {
                                return savedUtilityRecords.Where(x => x.LatentClassSolutionSize == latentClassSolutionSize);
                            }
                            else
                            {
                                var latentClassClusterSizes = project.DataManager.GetLatentClassSolutionSizes(maxDiffExerciseAnalysisModel);

                                foreach (var solutionSize in latentClassClusterSizes.ToArray())
                                {
                                    o.ExerciseLabel.GetExerciseInfoLabel(
                                        maxDiffExerciseAnalysisModel.Name,
                                        solutionSize);

                                    return savedUtilityRecords.Where(
                                        x => x.LatentClassSolutionSize == solutionSize);
                                }
                            }
                        }
                        return savedUtilityRecords;
                    }
                }
            }

            // Keeps the project's data manager as the source for saved run results.
            ResultsProvider = project.DataManager;
        }

        #endregion

        #region IMaxDiffSimulationProject Members

        public string ProjectLabel { get; set; }

        public IDemographicProvider DemographicProvider { get; private set; }

        public string SelectedExerciseLabel { get; set; }

        public IDictionary<string, string> AdditionalSettings { get; private set; }

        #endregion

        #region Analysis

        #region IMaxDiffSimulationProject Members

        /// <summary>
        /// These explicit members present the concrete dictionary as an IReadOnlyDictionary of the
        /// interface type. Dictionary&lt;TKey,TValue&gt; is invariant in its value type, so it
        /// cannot satisfy that interface on its own.
        /// </summary>
        IEnumerable<string> IReadOnlyDictionary<string, IMaxDiffSimulationExerciseInfo>.Keys => this.Keys;

        IEnumerable<IMaxDiffSimulationExerciseInfo> IReadOnlyDictionary<string, IMaxDiffSimulationExerciseInfo>.Values => this.Values.Cast<IMaxDiffSimulationExerciseInfo>();

        IMaxDiffSimulationExerciseInfo IReadOnlyDictionary<string, IMaxDiffSimulationExerciseInfo>.this[string exerciseLabel] => this[exerciseLabel];

        /// <summary>
        /// Goes through a local of the concrete type because an out argument must match the
        /// parameter type exactly. When the label is absent, found is false and value is null.
        /// </summary>
        bool IReadOnlyDictionary<string, IMaxDiffSimulationExerciseInfo>.TryGetValue(
            string key,
            out IMaxDiffSimulationExerciseInfo value)
        {
            MaxDiffSimulationExerciseInfo exercise;
            var found = this.TryGetValue(key, out exercise);
            value = exercise;
            return found;
        }

        /// <summary>
        /// Wraps each pair as it is enumerated, keeping the key and the same exercise instance.
        /// </summary>
        IEnumerator<KeyValuePair<string, IMaxDiffSimulationExerciseInfo>> IEnumerable<KeyValuePair<string, IMaxDiffSimulationExerciseInfo>>.GetEnumerator()
        {
            foreach (var kvp in this)
            {
                yield return new KeyValuePair<string, IMaxDiffSimulationExerciseInfo>(kvp.Key, kvp.Value);
            }
        }

        #endregion

        /// <summary>
        /// A fixed value handed to the simulator; it is neither stored nor serialized.
        /// </summary>
        int IMaxDiffSimulatorConfiguration.MaxDegreeOfParallelism
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// The simulator always gets the invariant culture, whatever the current thread's culture
        /// is.
        /// </summary>
        CultureInfo IMaxDiffSimulatorConfiguration.Culture
        {
            get
            {
                return CultureInfo.InvariantCulture;
            }
        }

        #endregion

        #region ISerializeSettingsDictionary Members

        #region Serialization/Deserialization

        /// <summary>
        /// Writes ExerciseCount and then, for each exercise in enumeration order, an Exercise{n}
        /// block with 1-based n. For example, two exercises under key "P" produce Exercise1 and
        /// Exercise2, each with its label plus everything the exercise info writes under the same
        /// prefix. DemographicProvider and ResultsProvider are not written, so after loading they
        /// must come from PopulateData.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var settings = new Dictionary<string, string>();

            //  VERSION
            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            settings[settingsVersionKey] = "1";

            var exerciseCountKey = SerializationSettingHelpers.CreateKey(key, "ExerciseCount");
            settings[exerciseCountKey] = SerializationSettingHelpers.Serialize(this.Count);

            if (this.Count > 0)
            {
                var i = 0;
                foreach (var kvp in this)
                {
                    var exerciseKey = SerializationSettingHelpers.CreateKey(key, String.Format("Exercise{0}", (i + 1)));

                    var exerciseLabelKey = SerializationSettingHelpers.CreateKey(exerciseKey, "ExerciseLabel");
                    settings[exerciseLabelKey] = kvp.Key;

                    settings.AddRange(
                        kvp.Value.ToSettingsDictionary(exerciseKey, dependencies));

                    i++;
                }
            }

            var selectedExerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "SelectedExerciseLabel");
            settings[selectedExerciseLabelKey] = SerializationSettingHelpers.Serialize(this.SelectedExerciseLabel);

            // As in the exercise info, AdditionalSettings is written only when it has entries.
            if (this.AdditionalSettings?.Any() == true)
            {
                settings.Serialize(
                    SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"),
                    this.AdditionalSettings);
            }

            return settings;
        }

        /// <summary>
        /// Adds or replaces entries by the label read from each Exercise{n} block but does not
        /// clear the dictionary first, so exercises that are present but absent from the settings
        /// remain. A count of zero or less reads no exercises.
        /// </summary>
        public void LoadFromSettingsDictionary(
            string key,
            IDictionary<string, string> settings,
            params object[] dependencies)
        {
            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            var settingsVersion = settings.GetString(settingsVersionKey);

            var exerciseCountKey = SerializationSettingHelpers.CreateKey(key, "ExerciseCount");
            var exerciseCount = settings.GetInt32(exerciseCountKey);

            if (exerciseCount > 0)
            {
                for (int i = 0; i < exerciseCount; i++)
                {
                    var exerciseKey = SerializationSettingHelpers.CreateKey(key, String.Format("Exercise{0}", (i + 1)));
                    var exercise = new MaxDiffSimulationExerciseInfo();

                    var exerciseLabelKey = SerializationSettingHelpers.CreateKey(exerciseKey, "ExerciseLabel");
                    string exerciseLabel = settings.GetString(exerciseLabelKey);

                    exercise.LoadFromSettingsDictionary(exerciseKey, settings, dependencies);

                    // If two blocks hold the same label, the later block replaces the earlier one.
                    this[exerciseLabel] = exercise;
                }
            }

            var selectedExerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "SelectedExerciseLabel");
            this.SelectedExerciseLabel = settings.GetString(selectedExerciseLabelKey);

            this.AdditionalSettings = settings.GetDictionary(
                SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"));
        }

        #endregion

        #endregion

        #region IMaxDiffSimulationProject Members

        /// <summary>
        /// Only PopulateData sets this property; it stays null on a project that has only been
        /// loaded from settings.
        /// </summary>
        public ISerializeBinaryInfo ResultsProvider { get; private set; }

        #endregion
    }
}
