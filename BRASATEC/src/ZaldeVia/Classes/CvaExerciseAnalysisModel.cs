/*
 * Holds the settings for one conjoint value analysis run: the exercise, how respondents are
 * numbered and filtered, which tasks are used, the rating scale, response coding, constraints and
 * HB options. The same settings go through three paths: a line-based text format (Save writes
 * version 5, Load reads versions 1 to 5), a flat key/value dictionary (ToSettingsDictionary and
 * LoadFromSettingsDictionary), and clone/update-from-clone for editing a copy. The project passed
 * to the constructor is kept and used later. GetSettingsSummary uses it for display text, and
 * CreateAnalyzer uses it to build the analyzer that matches AnalysisType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Analysis settings model for CVA exercises; Constraints and HbSettings are nested objects
    /// that serialize themselves and are loaded in place, not replaced.
    /// </summary>
    public class CvaExerciseAnalysisModel : BRASATEC.ZaldeVia.Interfaces.IConjointAnalysisModel
    {
        /// <summary>
        /// Project used to resolve ExerciseId to an exercise, to count filtered respondents and to
        /// build analyzers; Clone passes the same reference on to the copy.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Written first by Save; Load treats any smaller number as an older layout that needs the
        /// reader's consent to convert.
        /// </summary>
        private const int CurrentFileVersion = 5;

        /// <summary>
        /// Sets defaults for every setting. Older file versions that lack a field (versions 1 to 3
        /// have no UtilityScalingMethod or IncludeImportances) leave these values in place after
        /// Load.
        /// </summary>
        public CvaExerciseAnalysisModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            ExerciseId = null;
            RespondentNumberingMethod = RespondentNumberingMethod.Internal;
            RespondentNumberingVariable = "sys_RespNum";
            RespondentFilters = new List<string>();
            Constraints = new IntegerTupleList();
            ConstraintsFromStudy = true;
            TasksNotIncluded = new List<int>();
            ScaleDirection = CvaScaleDirection.Standard;
            ScaleMin = 0;
            ScaleMax = 0;
            ResponseCoding = CvaResponseCoding.ZeroCentered;
            HbSettings = new CvaHbSettings();
            UseConstraintsInHb = false;
            UtilityScalingMethod = ConjointUtilityScalingMethod.UtilityElasticity;
            IncludeImportances = true;
            AnalysisType = AnalysisType.CvaHb;
            // A fresh Id is generated for every new instance; Clone then overwrites it with the
            // source's Id in its initializer.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Value equality over the analysis settings only: Id, Name, AnalysisType, OrderIndex and
        /// LastRun are not compared. The lists are compared element by element in order, so [1,3]
        /// and [3,1] are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CvaExerciseAnalysisModel other &&
                   Constraints.Equals(other.Constraints) &&
                   HbSettings.Equals(other.HbSettings) &&
                   ConstraintsFromStudy == other.ConstraintsFromStudy &&
                   ScaleMin == other.ScaleMin &&
                   ScaleMax == other.ScaleMax &&
                   TasksNotIncluded.SequenceEqual(other.TasksNotIncluded) &&
                   ResponseCoding == other.ResponseCoding &&
                   ScaleDirection == other.ScaleDirection &&
                   ExerciseId == other.ExerciseId &&
                   RespondentFilters.SequenceEqual(other.RespondentFilters) &&
                   RespondentNumberingMethod == other.RespondentNumberingMethod &&
                   RespondentNumberingVariable == other.RespondentNumberingVariable &&
                   UseConstraintsInHb == other.UseConstraintsInHb &&
                   UtilityScalingMethod == other.UtilityScalingMethod &&
                   IncludeImportances == other.IncludeImportances;
        }
        /// <summary>
        /// Combines the same fields that Equals compares, so equal models give equal hashes. It
        /// uses the usual 17/31 multiply-and-add pattern, and int overflow just wraps because the
        /// code is unchecked by default.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 17;
            hash = (hash * 31) + Constraints.GetHashCode();
            hash = (hash * 31) + HbSettings.GetHashCode();
            hash = (hash * 31) + (ExerciseId?.GetHashCode() ?? 0);
            // Each filter is folded in order, matching the ordered SequenceEqual in Equals; null
            // filters count as 0.
            foreach (var filter in RespondentFilters)
            {
                hash = (hash * 31) + (filter?.GetHashCode() ?? 0);
            }
            hash = (hash * 31) + RespondentNumberingMethod.GetHashCode();
            hash = (hash * 31) + (RespondentNumberingVariable?.GetHashCode() ?? 0);
            hash = (hash * 31) + ScaleMin.GetHashCode();
            hash = (hash * 31) + ScaleMax.GetHashCode();
            foreach (var taskNumber in TasksNotIncluded)
            {
                hash = (hash * 31) + taskNumber.GetHashCode();
            }
            hash = (hash * 31) + ResponseCoding.GetHashCode();
            hash = (hash * 31) + ScaleDirection.GetHashCode();
            hash = (hash * 31) + UseConstraintsInHb.GetHashCode();
            hash = (hash * 31) + ConstraintsFromStudy.GetHashCode();
            hash = (hash * 31) + UtilityScalingMethod.GetHashCode();
            hash = (hash * 31) + IncludeImportances.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Custom constraints; GetSettingsSummary only reports their count when
        /// ConstraintsFromStudy is false.
        /// </summary>
        public IntegerTupleList Constraints { get; set; }
        public bool ConstraintsFromStudy { get; set; }
        /// <summary>
        /// Zero-based task indices left out of the analysis; the summary shows them one-based.
        /// GetTasksIncluded expects them sorted ascending without duplicates.
        /// </summary>
        public List<int> TasksNotIncluded { get; set; }
        public CvaScaleDirection ScaleDirection { get; set; }
        /// <summary>
        /// Loaded as NaN when the dictionary has no value, but set to 0 by the constructor and by
        /// text files that store it.
        /// </summary>
        public double ScaleMin { get; set; }
        public double ScaleMax { get; set; }
        public CvaResponseCoding ResponseCoding { get; set; }
        public CvaHbSettings HbSettings { get; set; }

        /// <summary>
        /// Only shown in the summary for HB analyses, where it also adds the constraints source
        /// line.
        /// </summary>
        public bool UseConstraintsInHb { get; set; }

        /// <summary>
        /// Returns the complement of TasksNotIncluded within 0..lNumTasksInExercise-1 by walking
        /// both ranges together. Example: 5 tasks with [1,3] excluded gives [0,2,4].
        /// </summary>
        public List<int> GetTasksIncluded(int lNumTasksInExercise)
        {
            List<int> oTasksIncluded = new List<int>();
            // No exclusions means every task index is included.
            if (TasksNotIncluded.Count == 0)
            {
                for (int i = 0; i < lNumTasksInExercise; i++)
                {
                    oTasksIncluded.Add(i);
                }
            }
            else
            {
                // j points at the next excluded index to skip. It stops at the last entry, so that
                // entry is never read past the end of the list and never matches again for later
                // i.
                int j = 0;
                for (int i = 0; i < lNumTasksInExercise; i++)
                {
                    // The match test only works if the excluded list is ascending: an unsorted
                    // entry further on would never be reached.
                    if (TasksNotIncluded[j] == i)
                    {
                        if (j < (TasksNotIncluded.Count - 1))
                        {
                            j = j + 1;
                        }
                    }
                    else
                    {
                        oTasksIncluded.Add(i);
                    }
                }
            }
            return oTasksIncluded;
        }

        /// <summary>
        /// Inverse of GetTasksIncluded: rebuilds TasksNotIncluded as every index below
        /// lNumTasksInExercise that is missing from the sorted oTasksIncluded. Example: 4 tasks
        /// with [0,2] included gives [1,3].
        /// </summary>
        public void SetTasksIncluded(int lNumTasksInExercise, List<int> oTasksIncluded)
        {
            TasksNotIncluded = new List<int>();
            // An empty included list marks every task as excluded, rather than leaving all of them
            // in.
            if (oTasksIncluded.Count == 0)
            {
                for (int i = 0; i < lNumTasksInExercise; i++)
                {
                    TasksNotIncluded.Add(i);
                }
            }
            else
            {
                int j = 0;
                for (int i = 0; i < lNumTasksInExercise; i++)
                {
                    // Same walk as in GetTasksIncluded, with the roles swapped: j moves through
                    // the included list, and it only advances while entries remain.
                    if (oTasksIncluded[j] == i)
                    {
                        if (j < (oTasksIncluded.Count - 1))
                        {
                            j = j + 1;
                        }
                    }
                    else
                    {
                        TasksNotIncluded.Add(i);
                    }
                }
            }
        }

        #region ICloneable

        /// <summary>
        /// Builds a new model on the same project and copies every setting, including Id, so the
        /// copy can be edited and later written back with UpdateFromClone.
        /// </summary>
        public CvaExerciseAnalysisModel Clone()
        {
            return new CvaExerciseAnalysisModel(_lighthouseProject)
            {
                Id = Id,
                Name = Name,
                AnalysisType = AnalysisType,
                OrderIndex = OrderIndex,
                LastRun = LastRun,

                ExerciseId = ExerciseId,
                RespondentFilters = RespondentFilters.Select(x => x).ToList(),
                RespondentNumberingMethod = RespondentNumberingMethod,
                RespondentNumberingVariable = RespondentNumberingVariable,
                UtilityScalingMethod = UtilityScalingMethod,
                IncludeImportances = IncludeImportances,
                TasksNotIncluded = new List<int>(TasksNotIncluded),
                ResponseCoding = ResponseCoding,
                ScaleDirection = ScaleDirection,
                ScaleMin = ScaleMin,
                ScaleMax = ScaleMax,
                HbSettings = HbSettings.Clone(),
                UseConstraintsInHb = UseConstraintsInHb,
                ConstraintsFromStudy = ConstraintsFromStudy,
                Constraints = Constraints.Clone(),
            };
        }

        /// <summary>
        /// Explicit interface versions forward to the typed Clone so every clone path returns the
        /// same kind of copy.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region IClonePersistable
        /// <summary>
        /// Copies all settings from an edited clone back into this instance, keeping this
        /// instance's Id. Any other model type is ignored and leaves this instance unchanged.
        /// </summary>
        public void UpdateFromClone(IAnalysisModel clone, bool modifyIdProperty = true)
        {
            CvaExerciseAnalysisModel model = clone as CvaExerciseAnalysisModel;

            if (model != null)
            {
                Name = model.Name;
                AnalysisType = model.AnalysisType;
                OrderIndex = model.OrderIndex;
                LastRun = model.LastRun;

                ExerciseId = model.ExerciseId;
                // New list instances are assigned here as well, so this model and the clone don't
                // share filter or task lists afterwards.
                RespondentFilters = model.RespondentFilters.Select(x => x).ToList();
                RespondentNumberingMethod = model.RespondentNumberingMethod;
                RespondentNumberingVariable = model.RespondentNumberingVariable;
                UtilityScalingMethod = model.UtilityScalingMethod;
                IncludeImportances = model.IncludeImportances;
                TasksNotIncluded = new List<int>(model.TasksNotIncluded);
                ResponseCoding = model.ResponseCoding;
                ScaleDirection = model.ScaleDirection;
                ScaleMin = model.ScaleMin;
                ScaleMax = model.ScaleMax;
                HbSettings = model.HbSettings.Clone();
                UseConstraintsInHb = model.UseConstraintsInHb;
                ConstraintsFromStudy = model.ConstraintsFromStudy;
                Constraints = model.Constraints.Clone();
            }
        }

        /// <summary>
        /// Routes interface equality to the overridden Equals, so non-CVA models are never equal.
        /// </summary>
        bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel other)
        {
            return Equals(other);
        }

        #endregion

        #region ISerializeSettings

        /// <summary>
        /// Flattens the settings into string pairs, each key built from the given prefix and a
        /// property name. Constraints and HbSettings add their own entries under nested prefixes,
        /// merged in with AddRange.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            
            // Marks the dictionary layout; it is separate from CurrentFileVersion, which covers
            // the text format.
            var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            settings[versionKey] = "1";

            var exerciseIdKey = SerializationSettingHelpers.CreateKey(key, "ExerciseId");
            settings[exerciseIdKey] = SerializationSettingHelpers.Serialize(ExerciseId);

            var respondentNumberingMethodKey = SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod");
            settings[respondentNumberingMethodKey] = SerializationSettingHelpers.Serialize(RespondentNumberingMethod);

            var respondentNumberingVariableKey = SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable");
            settings[respondentNumberingVariableKey] = SerializationSettingHelpers.Serialize(RespondentNumberingVariable);

            var respondentFiltersKey = SerializationSettingHelpers.CreateKey(key, "RespondentFilters");
            settings[respondentFiltersKey] = SerializationSettingHelpers.Serialize(RespondentFilters);

            // Nested settings write under a prefix made from key and "Constraints", so the same
            // prefix must be used when loading.
            settings.AddRange(Constraints.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "Constraints"), dependencies));

            var constraintsFromStudyKey = SerializationSettingHelpers.CreateKey(key, "ConstraintsFromStudy");
            settings[constraintsFromStudyKey] = SerializationSettingHelpers.Serialize(ConstraintsFromStudy);

            var tasksNotIncludedKey = SerializationSettingHelpers.CreateKey(key, "TasksNotIncluded");
            // Task exclusions are stored zero-based, as held in memory.
            settings[tasksNotIncludedKey] = SerializationSettingHelpers.Serialize(TasksNotIncluded);

            var scaleDirectionKey = SerializationSettingHelpers.CreateKey(key, "ScaleDirection");
            settings[scaleDirectionKey] = SerializationSettingHelpers.Serialize(ScaleDirection);

            var scaleMinKey = SerializationSettingHelpers.CreateKey(key, "ScaleMin");
            settings[scaleMinKey] = SerializationSettingHelpers.Serialize(ScaleMin);

            var scaleMaxKey = SerializationSettingHelpers.CreateKey(key, "ScaleMax");
            settings[scaleMaxKey] = SerializationSettingHelpers.Serialize(ScaleMax);

            var responseCodingKey = SerializationSettingHelpers.CreateKey(key, "ResponseCoding");
            settings[responseCodingKey] = SerializationSettingHelpers.Serialize(ResponseCoding);

            // HbSettings writes its own keys under a prefix made from key and "HbSettings".
            settings.AddRange(HbSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), dependencies));

            var useConstraintsInHbKey = SerializationSettingHelpers.CreateKey(key, "UseConstraintsInHb");
            settings[useConstraintsInHbKey] = SerializationSettingHelpers.Serialize(UseConstraintsInHb);

            var utilityScalingMethodKey = SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod");
            settings[utilityScalingMethodKey] = SerializationSettingHelpers.Serialize(UtilityScalingMethod);

            var importancesUIndicator = SerializationSettingHelpers.CreateKey(key, "IncludeImportances");
            settings[importancesUIndicator] = SerializationSettingHelpers.Serialize(IncludeImportances);

            return settings;
        }

        /// <summary>
        /// Reads back what ToSettingsDictionary writes, using the same key prefixes. Missing
        /// booleans become false, and missing scale bounds become NaN. Constraints and HbSettings
        /// load into the objects already held.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            var exerciseIdKey = SerializationSettingHelpers.CreateKey(key, "ExerciseId");
            ExerciseId = SerializationSettingHelpers.GetString(settings, exerciseIdKey, "");
            // When no exercise id is stored, the exercise is looked up by a stored name instead,
            // which needs an ILighthouseProject as the first dependency; without one, ExerciseId
            // stays empty.
            if (string.IsNullOrEmpty(ExerciseId))
            {
                //Backup is to use exercise name (sometimes that is used instead)
                var exerciseNameKey = SerializationSettingHelpers.CreateKey(key, "ExerciseName");
                var exerciseName = SerializationSettingHelpers.GetString(settings, exerciseNameKey, "");
                if (!string.IsNullOrEmpty(exerciseName))
                {
                    var plmProj = dependencies?.FirstOrDefault() as ILighthouseProject;
                    if (plmProj != null)
                    {
                        var exercise = plmProj.GetExerciseByName(exerciseName);
                        ExerciseId = exercise.ExerciseId;
                    }
                }
            }

            var respondentNumberingMethodKey = SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod");
            RespondentNumberingMethod = SerializationSettingHelpers.Get<RespondentNumberingMethod>(settings, respondentNumberingMethodKey);

            var respondentNumberingVariableKey = SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable");
            RespondentNumberingVariable = SerializationSettingHelpers.GetString(settings, respondentNumberingVariableKey, "");

            var respondentFiltersKey = SerializationSettingHelpers.CreateKey(key, "RespondentFilters");
            // The string collection is copied to a List because RespondentFilters is a mutable
            // List that Clone and GetSettingsSummary use.
            RespondentFilters = SerializationSettingHelpers.GetStringCollection(settings, respondentFiltersKey).ToList();

            var constraintsKey = SerializationSettingHelpers.CreateKey(key, "Constraints");
            // The existing Constraints object is filled in place, so Clone or the constructor must
            // have created it before this is called.
            Constraints.LoadFromSettingsDictionary(constraintsKey, settings, dependencies);

            var constraintsFromStudyKey = SerializationSettingHelpers.CreateKey(key, "ConstraintsFromStudy");
            ConstraintsFromStudy = SerializationSettingHelpers.GetBoolean(settings, constraintsFromStudyKey, false);

            var tasksNotIncludedKey = SerializationSettingHelpers.CreateKey(key, "TasksNotIncluded");
            TasksNotIncluded = SerializationSettingHelpers.GetInt32Collection(settings, tasksNotIncludedKey).ToList();

            var scaleDirectionKey = SerializationSettingHelpers.CreateKey(key, "ScaleDirection");
            ScaleDirection = SerializationSettingHelpers.Get<CvaScaleDirection>(settings, scaleDirectionKey);

            var scaleMinKey = SerializationSettingHelpers.CreateKey(key, "ScaleMin");
            // NaN as default tells a missing bound apart from a stored 0, which is the
            // constructor's default.
            ScaleMin = SerializationSettingHelpers.GetDouble(settings, scaleMinKey, double.NaN);

            var scaleMaxKey = SerializationSettingHelpers.CreateKey(key, "ScaleMax");
            ScaleMax = SerializationSettingHelpers.GetDouble(settings, scaleMaxKey, double.NaN);

            var responseCodingKey = SerializationSettingHelpers.CreateKey(key, "ResponseCoding");
            ResponseCoding = SerializationSettingHelpers.Get<CvaResponseCoding>(settings, responseCodingKey);

            var hbSettingsKey = SerializationSettingHelpers.CreateKey(key, "HbSettings");
            // Like Constraints, HbSettings is loaded into the existing instance rather than
            // replaced.
            HbSettings.LoadFromSettingsDictionary(hbSettingsKey, settings, dependencies);

            var useConstraintsInHbKey = SerializationSettingHelpers.CreateKey(key, "UseConstraintsInHb");
            UseConstraintsInHb = SerializationSettingHelpers.GetBoolean(settings, useConstraintsInHbKey, false);

            var utilityScalingMethodKey = SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod");
            UtilityScalingMethod = SerializationSettingHelpers.Get<ConjointUtilityScalingMethod>(settings, utilityScalingMethodKey);

            var includeImportancesKey = SerializationSettingHelpers.CreateKey(key, "IncludeImportances");
            IncludeImportances = SerializationSettingHelpers.GetBoolean(settings, includeImportancesKey, false);
        }
        #endregion

        #region ISupportErrorQueries

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> context = null)
        {
            return null;
        }
        #endregion

        #region IAnalysisModel

        public string Id { get; set; }
        public string Name { get; set; }
        public AnalysisType AnalysisType { get; set; }
        public int OrderIndex { get; set; }
        public DateTime? LastRun { get; set; }

        /// <summary>
        /// Builds label/value pairs describing the analysis for display. Exercise name, filtered
        /// respondent count and numbering are always present; other lines appear only for
        /// non-default or relevant settings.
        /// </summary>
        public IDictionary<string, string> GetSettingsSummary()
        {
            var lightProj = _lighthouseProject;
            //include some common options
            var settings = new Dictionary<string, string> {
                    { "Exercise name", lightProj.CvaManager.ExerciseById(ExerciseId).Name },
                {"Filtered respondent count", getRespondentCountMatchingFilter()},
                    { "Respondent numbering", RespondentNumberingMethod.ToVariableName(RespondentNumberingVariable) }
                };
            if (RespondentFilters.Count > 0)
            {
                settings["Respondent filter"] = string.Join(", ", RespondentFilters);
            }
            if (TasksNotIncluded.Count > 0)
            {
                // Stored indices are zero-based; adding 1 shows them one-based, so [0,4] is shown
                // as "1, 5".
                settings["Excluded tasks"] = string.Join(", ", TasksNotIncluded.Select(v => v + 1).ToArray());
            }

            // Loads the respondent records with the current numbering and filters, then returns
            // their count as text. Any exception from loading gives a fixed "N/A (Filter errors)"
            // text instead of stopping the summary.
            string getRespondentCountMatchingFilter()
            {
                string respCountStr;
                try
                {
                    var respRecordList = new RespondentRecordList(lightProj);
                    respRecordList.Load(this.RespondentNumberingMethod, this.RespondentNumberingVariable, this.RespondentFilters, null, null);
                    respCountStr = respRecordList.Count.ToString();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    respCountStr = "N/A (Filter errors)";
                }
                return respCountStr;
            }
            // Constraints taken from the study are not counted here; custom constraints are listed
            // only when at least one exists.
            if (!ConstraintsFromStudy)
            {
                if (Constraints.Count > 0)
                {
                    settings["Number of constraints"] = Constraints.Count.ToString();
                }
            }

            settings["Scale minimum"] = ScaleMin.ToString();
            settings["Scale maximum"] = ScaleMax.ToString();

            if (ScaleDirection == CvaScaleDirection.Reversed)
                settings["Scale direction"] = "Reversed";

            // Zero-centered is the constructor default and is not listed; every other value is
            // shown as either None or Logit.
            if (ResponseCoding != CvaResponseCoding.ZeroCentered)
                settings["Response coding"] = ResponseCoding == CvaResponseCoding.None ? "None" : "Logit";

            // HB option lines are added through the indexer, so an HB key equal to one already
            // present replaces it.
            if (AnalysisType == AnalysisType.CvaHb)
            {
                foreach (var hbOption in HbSettings.GetAnalysisSettingsSummary())
                {
                    settings[hbOption.Key] = hbOption.Value;
                }

                // For HB the constraints source is only shown when constraints are used in HB; for
                // other analysis types it is always shown.
                if (UseConstraintsInHb)
                {
                    settings["Use constraints for HB"] = "Yes";
                    settings["Constraints source"] = ConstraintsFromStudy ? "Study" : "Custom";
                }
            }
            else
            {
                settings["Constraints source"] = ConstraintsFromStudy ? "Study" : "Custom";
            }

            return settings;
        }
        /// <summary>
        /// Looks up the exercise by ExerciseType and ExerciseId and casts it to CvaExercise, then
        /// picks the analyzer class that matches AnalysisType. Every analyzer gets the project, the
        /// exercise and this model.
        /// </summary>
        public IAnalyzer CreateAnalyzer()
        {

            var exercise = (CvaExercise)_lighthouseProject.GetExerciseById(this.ExerciseType, ExerciseId);

            IAnalyzer analyzer;
            switch (AnalysisType)
            {
                case AnalysisType.CvaHb:
                    analyzer = new CvaHbAnalyzer(_lighthouseProject, exercise, this);
                    break;
                case AnalysisType.CvaMonotoneRegression:
                    analyzer = new CvaMonoRegAnalyzer(_lighthouseProject, exercise, this);
                    break;
                case AnalysisType.CvaOls:
                    analyzer = new CvaOlsAnalyzer(_lighthouseProject, exercise, this);
                    break;
                // Any AnalysisType other than the three CVA methods throws
                // NotImplementedException.
                default:
                    throw new NotImplementedException();
            }

            return analyzer;
        }

        public string ExerciseId { get; set; }
        /// <summary>
        /// Always Cva; CreateAnalyzer uses it to look up the exercise.
        /// </summary>
        public ExerciseType ExerciseType
        {
            get { return ExerciseType.Cva; }
        }
        public RespondentNumberingMethod RespondentNumberingMethod { get; set; }
        public string RespondentNumberingVariable { get; set; }

        public List<string> RespondentFilters { get; set; }

        /// <summary>
        /// Resolves the exercise through the project's CvaManager by ExerciseId and returns that
        /// exercise's attribute model.
        /// </summary>
        public IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            return _lighthouseProject.CvaManager.ExerciseById(ExerciseId).GetAttributeModel();
        }

        public void UpdateAttributeTable(IAttributeTable model, bool updateLevelValues)
        {
        }

        /// <summary>
        /// CVA has no None option: the getter is always false and the setter always throws.
        /// </summary>
        public bool HasNoneParameter
        {
            get { return false; }
            set { throw new NotImplementedException("None option doesn't exist"); }
        }


        public ConjointUtilityScalingMethod UtilityScalingMethod { get; set; }
        public bool IncludeImportances { get; set; }
        #endregion

        #region FileVersions Classes

        /// <summary>
        /// Reads the text format written by Save. The first line is the file version, and each
        /// supported version then reads its fields in its own fixed order. The read order must
        /// match the write order line for line, or every later field is misread.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {

            var fileVersion = reader.ReadLineInt32();
            // Older layouts load only if reader.ShouldConvert() returns true; otherwise loading is
            // cancelled with ProjectConversionCanceledException.
            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // Version 5 is the layout Save writes, and its read order must be kept in step with
            // Save.
            switch (fileVersion)
            {
                case 5:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    RespondentFilters = reader.ReadLineList();
                    Constraints.Load(reader, projectConversion, dependencies);
                    ConstraintsFromStudy = reader.ReadLineBoolean();
                    TasksNotIncluded = reader.ReadLineInt32Array().ToList();
                    ScaleDirection = (CvaScaleDirection)reader.ReadLineInt32();
                    ScaleMin = reader.ReadLineDouble();
                    ScaleMax = reader.ReadLineDouble();
                    ResponseCoding = ReadResponseCoding(reader);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    UseConstraintsInHb = reader.ReadLineBoolean();
                    UtilityScalingMethod = reader.ReadLine().FromString<ConjointUtilityScalingMethod>();
                    IncludeImportances = reader.ReadLineBoolean();
                    break;
                }
                // Same order as version 5, except for one extra stored boolean that is read and
                // discarded after ResponseCoding.
                case 4:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    RespondentFilters = reader.ReadLineList();
                    Constraints.Load(reader, projectConversion, dependencies);
                    ConstraintsFromStudy = reader.ReadLineBoolean();
                    TasksNotIncluded = reader.ReadLineInt32Array().ToList();
                    ScaleDirection = (CvaScaleDirection)reader.ReadLineInt32();
                    ScaleMin = reader.ReadLineDouble();
                    ScaleMax = reader.ReadLineDouble();
                    ResponseCoding = ReadResponseCoding(reader);
                    // The value is read only to move the reader past its line.
                    reader.ReadLineBoolean(); //legacy: to center data
                    HbSettings.Load(reader, projectConversion, dependencies);
                    UseConstraintsInHb = reader.ReadLineBoolean();
                    UtilityScalingMethod = reader.ReadLine().FromString<ConjointUtilityScalingMethod>();
                    IncludeImportances = reader.ReadLineBoolean();
                    break;
                }
                // Versions 1 to 3 store the fields in a different order and have no
                // UtilityScalingMethod or IncludeImportances lines, so those two keep their
                // current values.
                case 3:
                {
                    ExerciseId = reader.ReadLine();
                    UseConstraintsInHb = reader.ReadLineBoolean();
                    ConstraintsFromStudy = reader.ReadLineBoolean();
                    Constraints.Load(reader, projectConversion, dependencies);
                    // Read and discarded so the following lines line up.
                    reader.ReadLineBoolean(); //Constants.ConstraintsUtilityModel
                    ScaleMin = reader.ReadLineDouble();
                    ScaleMax = reader.ReadLineDouble();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    ResponseCoding = ReadResponseCoding(reader);
                    ScaleDirection = (CvaScaleDirection)reader.ReadLineInt32();
                    reader.ReadLineBoolean(); //to center data
                    RespondentFilters = reader.ReadLineList();
                    TasksNotIncluded = reader.ReadLineInt32Array().ToList();
                    HbSettings.Load(reader, projectConversion, dependencies);

                    break;
                }
                case 2:
                {
                    ExerciseId = reader.ReadLine();
                    UseConstraintsInHb = reader.ReadLineBoolean();
                    ConstraintsFromStudy = reader.ReadLineBoolean();
                    Constraints.Load(reader, projectConversion, dependencies);
                    reader.ReadLineBoolean(); //Constants.ConstraintsUtilityModel
                    ScaleMin = reader.ReadLineDouble();
                    ScaleMax = reader.ReadLineDouble();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();

                    ResponseCoding = ReadResponseCoding(reader);
                    ScaleDirection = (CvaScaleDirection)reader.ReadLineInt32();
                    reader.ReadLineBoolean(); //to center data
                    RespondentFilters = reader.ReadLineList();
                    // Version 2 has one extra integer after the filters that is skipped.
                    reader.ReadLineInt32(); //not used anymore

                    TasksNotIncluded = reader.ReadLineInt32Array().ToList();
                    HbSettings.Load(reader, projectConversion, dependencies);
                    break;
                }
                // Version 1 has no respondent filter line, so RespondentFilters keeps its current
                // value, and two extra integers are skipped.
                case 1:
                {
                    ExerciseId = reader.ReadLine();
                    UseConstraintsInHb = reader.ReadLineBoolean();
                    ConstraintsFromStudy = reader.ReadLineBoolean();
                    Constraints.Load(reader, projectConversion, dependencies);
                    reader.ReadLineBoolean(); //Constants.ConstraintsUtilityModel
                    ScaleMin = reader.ReadLineDouble();
                    ScaleMax = reader.ReadLineDouble();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    ResponseCoding = ReadResponseCoding(reader);
                    ScaleDirection = (CvaScaleDirection)reader.ReadLineInt32();
                    reader.ReadLineBoolean(); //to center data
                    reader.ReadLineInt32(); // Constants.RespondentOrderDesign
                    reader.ReadLineInt32(); // not used anymore, (Constants.CalibrationConstant)
                    TasksNotIncluded = reader.ReadLineInt32Array().ToList();
                    HbSettings.Load(reader, projectConversion, dependencies);
                    break;
                }
                // Any version number outside 1..5 throws, with the reader's current line passed to
                // the exception.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Converts the stored integer code to a response coding. Codes 0 and 1 both give None,
            // 2 gives Logit and 3 gives ZeroCentered; Save writes 1, 2 and 3, so they round-trip.
            CvaResponseCoding ReadResponseCoding(TextStreamReader rdr)
            {
                switch (rdr.ReadLineInt32())
                {
                    case 0:
                        return CvaResponseCoding.None;
                    case 1:
                        return CvaResponseCoding.None;
                    case 2:
                        return CvaResponseCoding.Logit;
                    case 3:
                        return CvaResponseCoding.ZeroCentered;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        #endregion

        #region IPersistProjectData

        /// <summary>
        /// Writes the version 5 layout: the version first, then each field in the order Load's
        /// version 5 case reads it. Constraints and HbSettings write their own lines between the
        /// simple fields.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(ExerciseId);
            writer.WriteLine((int) RespondentNumberingMethod);
            writer.WriteLine(RespondentNumberingVariable);
            writer.WriteLineList(RespondentFilters);
            Constraints.Save(writer, dependencies);
            writer.WriteLine(ConstraintsFromStudy);
            writer.WriteLineInt32Array(TasksNotIncluded.ToArray());
            writer.WriteLine((int) ScaleDirection);
            writer.WriteLine(ScaleMin);
            writer.WriteLine(ScaleMax);
            // Writes the integer code that ReadResponseCoding maps back, e.g. Logit is written as
            // 2.
            switch (ResponseCoding)
            {
                case CvaResponseCoding.None:
                    writer.WriteLine(1);
                    break;
                case CvaResponseCoding.Logit:
                    writer.WriteLine(2);
                    break;
                case CvaResponseCoding.ZeroCentered:
                    writer.WriteLine(3);
                    break;
                default:
                    break;
            }
            // HbSettings must come after ResponseCoding and before UseConstraintsInHb to match the
            // read order in Load.
            HbSettings.Save(writer, dependencies);
            writer.WriteLine(UseConstraintsInHb);
            writer.WriteLine(UtilityScalingMethod.ToString());
            writer.WriteLine(IncludeImportances);
        }
        #endregion
    }



}
