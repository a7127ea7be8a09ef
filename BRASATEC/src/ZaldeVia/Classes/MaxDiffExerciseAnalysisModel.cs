/*
 * Holds the settings of one MaxDiff analysis and turns them into an analyzer, a readable settings
 * summary and a stored form. Settings come from the constructor defaults, from
 * Clone/UpdateFromClone, from the flat key-value dictionary
 * (ToSettingsDictionary/LoadFromSettingsDictionary) or from the line-based project stream
 * (Save/Load). CreateAnalyzer passes the model itself to one of four analyzers, chosen by
 * AnalysisType. The project given to the constructor is shared state: ResponsesToInclude,
 * GetSettingsSummary, CreateAnalyzer and GetAttributeModel each use it to look up the exercise
 * named by ExerciseId. Save writes format 8 and Load reads formats 1 to 8 field by field in a
 * fixed order, so the two must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using IAnalyzer = BRASATEC.ZaldeVia.Interfaces.IAnalyzer;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Analysis model for a MaxDiff exercise. It fills the conjoint model contract, but the
    /// conjoint-only members either throw or do nothing here.
    /// </summary>
    public class MaxDiffExerciseAnalysisModel : IConjointAnalysisModel
    {
        /// <summary>
        /// Project used to resolve ExerciseId into an exercise and its item list. Only the
        /// ResponsesToInclude getter tolerates a null project; the summary, analyzer and
        /// attribute-model methods dereference it directly.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Format number that Save writes first. Load asks the reader for permission to convert any
        /// smaller number before reading it.
        /// </summary>
        private const int CurrentFileVersion = 8;

        /// <summary>
        /// Sets every setting to its default, so a fresh model is usable before any Load call. The
        /// loaders then overwrite fields in place or replace them.
        /// </summary>
        public MaxDiffExerciseAnalysisModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            ExerciseId = null;
            RespondentNumberingMethod = RespondentNumberingMethod.Internal;
            RespondentNumberingVariable = "sys_RespNum";
            RespondentFilters = new List<string>();
            RespondentWeightVariable = string.Empty;
            // Sets the backing field directly. Once ExerciseId names an exercise whose response
            // type is BestOnly, the getter can report a value other than this one.
            _responsesToInclude = MaxDiffIncludedResponses.BestAndWorst;
            ExcludedTasks = new List<int>();

            UseIndirectInAnalysis = false;
            UseDirectLogicInAnalysis = false;
            DirectLogic = new List<string>();
            MissingItemSettings = new MaxDiffMissingItemSettings();
            Constraints = new IntegerTupleList();

            HbSettings = new MaxDiffHbSettings();
            LatentClassSettings = new MaxDiffLatentClassSettings();
            // Logit settings reuse the latent class settings type, with the minimum and maximum
            // group counts both pinned to 1.
            LogitSettings = new MaxDiffLatentClassSettings();
            ((Setting<int>)LogitSettings.MinGroups).Value = 1;
            ((Setting<int>)LogitSettings.MaxGroups).Value = 1;

            ShowCovarianceMatrix = false;
            RecreateOnTheFly = false;

            ExportMissingsAsBlanks = false;
            ScalingMethod = MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw;
            AnchoredScalingMethod = MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw;
            AnalysisType = AnalysisType.MaxDiffCounts;

            // Each new instance gets a fresh GUID. Clone copies the source Id over it, and
            // UpdateFromClone leaves it unchanged.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Compares analysis settings only. Id, Name, AnalysisType, OrderIndex and LastRun are
        /// ignored, so two entries with different names but the same settings are equal.
        /// DirectLogic is compared only when this instance uses direct logic; because the flags
        /// must already match, unused logic lists never make models differ. ResponsesToInclude is
        /// read through its getter, so the result can depend on each model's project exercise.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MaxDiffExerciseAnalysisModel m
                   && HbSettings.Equals(m.HbSettings)
                   && LogitSettings.Equals(m.LogitSettings)
                   && LatentClassSettings.Equals(m.LatentClassSettings)
                   && UseDirectLogicInAnalysis == m.UseDirectLogicInAnalysis
                   && UseIndirectInAnalysis == m.UseIndirectInAnalysis
                   && RespondentWeightVariable == m.RespondentWeightVariable
                   && ShowCovarianceMatrix == m.ShowCovarianceMatrix
                   && RecreateOnTheFly == m.RecreateOnTheFly
                   && ExerciseId == m.ExerciseId
                   && RespondentFilters.SequenceEqual(m.RespondentFilters)
                   && RespondentNumberingMethod == m.RespondentNumberingMethod
                   && RespondentNumberingVariable == m.RespondentNumberingVariable
                   && (UseDirectLogicInAnalysis ? DirectLogic.SequenceEqual(m.DirectLogic) : true)
                   && ResponsesToInclude == m.ResponsesToInclude
                   && ExcludedTasks.SequenceEqual(m.ExcludedTasks)
                   && MissingItemSettings.Equals(m.MissingItemSettings)
                   && ExportMissingsAsBlanks == m.ExportMissingsAsBlanks
                   && ScalingMethod == m.ScalingMethod
                   && AnchoredScalingMethod == m.AnchoredScalingMethod
                   && Constraints.Equals(m.Constraints);
        }

        /// <summary>
        /// Uses the usual 17/31 multiply-add mix, which wraps on overflow in the default unchecked
        /// context. It hashes the same members Equals compares, and leaves out DirectLogic, so
        /// models that are equal while direct logic is off still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var result = 17;
            result = result * 31 + HbSettings.GetHashCode();
            result = result * 31 + LogitSettings.GetHashCode();
            result = result * 31 + LatentClassSettings.GetHashCode();

            result = result * 31 + UseDirectLogicInAnalysis.GetHashCode();
            result = result * 31 + UseIndirectInAnalysis.GetHashCode();

            result = result * 31 + (RespondentWeightVariable?.GetHashCode() ?? 0);
            result = result * 31 + ShowCovarianceMatrix.GetHashCode();
            result = result * 31 + RecreateOnTheFly.GetHashCode();
            result = result * 31 + (ExerciseId?.GetHashCode() ?? 0);

            // Filters are folded in one at a time, so their order changes the hash, as it does in
            // SequenceEqual. A null filter adds 0.
            foreach (var respondentFilter in RespondentFilters)
            {
                result = result * 31 + (respondentFilter?.GetHashCode() ?? 0);
            }

            result = result * 31 + RespondentNumberingMethod.GetHashCode();
            result = result * 31 + (RespondentNumberingVariable?.GetHashCode() ?? 0);
            result = result * 31 + ResponsesToInclude.GetHashCode();
            // Excluded task indexes are hashed in stored order, so {1,3} and {3,1} hash
            // differently, just as SequenceEqual treats them as unequal.
            foreach (var task in ExcludedTasks)
            {
                result = result * 31 + task.GetHashCode();
            }

            result = result * 31 + MissingItemSettings.GetHashCode();
            result = result * 31 + ExportMissingsAsBlanks.GetHashCode();
            result = result * 31 + ScalingMethod.GetHashCode();
            result = result * 31 + AnchoredScalingMethod.GetHashCode();
            result = result * 31 + Constraints.GetHashCode();

            return result;
        }

        public string RespondentWeightVariable { get; set; }
        /// <summary>
        /// Zero-based task (set) indexes left out of the analysis. The summary shows them
        /// one-based.
        /// </summary>
        public List<int> ExcludedTasks { get; set; }

        //legacy variable in .l3p files
        MaxDiffIncludedResponses _responsesToInclude;

        /// <summary>
        /// Resolves the effective response mode against the exercise. If the exercise's response
        /// type is BestAndWorst, the stored choice is returned. If it is BestOnly, BestOnly is
        /// returned whatever was stored. Any other type throws. Example: stored BestAndWorst,
        /// exercise BestOnly, result BestOnly.
        /// </summary>
        public MaxDiffIncludedResponses ResponsesToInclude
        {
            get
            {
                // A null project, null manager or unknown ExerciseId all yield null here, which
                // falls through to the stored value.
                var exercise = _lighthouseProject?.MaxDiffManager?.ExerciseById(ExerciseId);
                if (exercise != null)
                {
                    // If User Settings allow user to set responses to include, use the value that was set by the user, optionally included or excluded
                    return exercise.MaxDiffResponseType switch
                    {
                        // If User Settings force responses to be included as either optionally included or excluded, use the ExerciseAnalysis settings unchanged
                        MaxDiffIncludedResponses.BestAndWorst => _responsesToInclude,

                        // If User Settings force respones to be included as optionally included only, force that and no other selection on the ExerciseAnalysis
                        MaxDiffIncludedResponses.BestOnly => MaxDiffIncludedResponses.BestOnly,
                        _ => throw new NotImplementedException()
                    };
                }
                // If the exercise doesn't exist, use _responsesToInclude from the ExerciseAnalysis
                return _responsesToInclude;
            }
            // The setter only stores the value. After setting BestAndWorst on a model whose
            // exercise is BestOnly, reading the property still gives BestOnly.
            set => _responsesToInclude = value;
        }
        public bool UseIndirectInAnalysis { get; set; }
        public bool UseDirectLogicInAnalysis { get; set; }
        public List<string> DirectLogic { get; set; }
        public MaxDiffMissingItemSettings MissingItemSettings { get; set; }
        public bool ExportMissingsAsBlanks { get; set; }
        public MaxDiffUnanchoredUtilityScalingMethod ScalingMethod { get; set; }
        public MaxDiffAnchoredUtilityScalingMethod AnchoredScalingMethod { get; set; }
        public IntegerTupleList Constraints { get; set; }
        public MaxDiffHbSettings HbSettings { get; set; }
        public MaxDiffLatentClassSettings LatentClassSettings { get; set; }
        public MaxDiffLatentClassSettings LogitSettings { get; set; }
        public bool ShowCovarianceMatrix { get; set; }
        public bool RecreateOnTheFly { get; set; }

        /// <summary>
        /// Returns the complement of ExcludedTasks within 0..taskCount-1, in ascending order.
        /// Example: taskCount 5 with exclusions {1,3} gives [0,2,4]. Excluded indexes outside the
        /// range have no effect.
        /// </summary>
        public List<int> GetIncludedTasks(int taskCount)
        {
            return Enumerable.Range(0, taskCount).Except(ExcludedTasks).ToList();
        }

        /// <summary>
        /// Stores the complement of the given tasks as the new exclusion list. Example: taskCount 4
        /// with included {0,2} gives ExcludedTasks [1,3]. Included indexes outside 0..taskCount-1
        /// are ignored, and an empty input excludes every task.
        /// </summary>
        public void SetIncludedTasks(int taskCount, IEnumerable<int> includedTasks)
        {
            ExcludedTasks = Enumerable.Range(0, taskCount).Except(includedTasks).ToList();
        }

        /// <summary>
        /// Builds a new model on the same project, carrying over Id and the entry data, and copies
        /// every setting. Filters and direct logic get new lists, and the nested settings objects
        /// are cloned. ResponsesToInclude is copied through the getter, so a forced BestOnly
        /// becomes the clone's stored value.
        /// </summary>
        public MaxDiffExerciseAnalysisModel Clone()
        {
            return new MaxDiffExerciseAnalysisModel(_lighthouseProject)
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
                RespondentWeightVariable = RespondentWeightVariable,
                ExcludedTasks = ExcludedTasks,
                ResponsesToInclude = ResponsesToInclude,

                UseDirectLogicInAnalysis = UseDirectLogicInAnalysis,
                DirectLogic = DirectLogic.Select(x => x).ToList(),
                UseIndirectInAnalysis = UseIndirectInAnalysis,
                Constraints = Constraints.Clone(),

                HbSettings = HbSettings.Clone(),
                LogitSettings = LogitSettings.Clone(),
                LatentClassSettings = LatentClassSettings.Clone(),

                ShowCovarianceMatrix = ShowCovarianceMatrix,
                RecreateOnTheFly = RecreateOnTheFly,
                MissingItemSettings = MissingItemSettings.Clone(),
                ExportMissingsAsBlanks = ExportMissingsAsBlanks,
                ScalingMethod = ScalingMethod,
                AnchoredScalingMethod = AnchoredScalingMethod,
            };
        }

        /// <summary>
        /// Interface form of Clone that returns the typed copy.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Non-generic ICloneable form, which also returns the typed copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies every setting and entry field from another MaxDiff model into this one while
        /// keeping this model's Id. Any other kind of model is ignored silently. As in Clone, the
        /// effective ResponsesToInclude of the source becomes this model's stored value.
        /// </summary>
        public void UpdateFromClone(IAnalysisModel clone, bool abssCommand = true)
        {
            if (clone is MaxDiffExerciseAnalysisModel m)
            {
                Name = m.Name;
                AnalysisType = m.AnalysisType;
                OrderIndex = m.OrderIndex;
                LastRun = m.LastRun;

                ExerciseId = m.ExerciseId;
                RespondentFilters = m.RespondentFilters.Select(x => x).ToList();
                RespondentNumberingMethod = m.RespondentNumberingMethod;
                RespondentNumberingVariable = m.RespondentNumberingVariable;
                RespondentWeightVariable = m.RespondentWeightVariable;
                ExcludedTasks = m.ExcludedTasks;
                ResponsesToInclude = m.ResponsesToInclude;

                UseDirectLogicInAnalysis = m.UseDirectLogicInAnalysis;
                DirectLogic = m.DirectLogic.Select(x => x).ToList();
                UseIndirectInAnalysis = m.UseIndirectInAnalysis;
                Constraints = m.Constraints.Clone();

                HbSettings = m.HbSettings.Clone();
                LogitSettings = m.LogitSettings.Clone();
                LatentClassSettings = m.LatentClassSettings.Clone();

                ShowCovarianceMatrix = m.ShowCovarianceMatrix;
                RecreateOnTheFly = m.RecreateOnTheFly;
                MissingItemSettings = m.MissingItemSettings.Clone();
                ExportMissingsAsBlanks = m.ExportMissingsAsBlanks;
                ScalingMethod = m.ScalingMethod;
                AnchoredScalingMethod = m.AnchoredScalingMethod;
            }
        }

        /// <summary>
        /// Routes to Equals(object), so any model that is not a MaxDiff analysis compares unequal.
        /// </summary>
        bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel other)
        {
            return Equals((object)other);
        }

        /// <summary>
        /// Flattens the settings into string pairs. Each key is built from the given prefix and a
        /// field name, and the nested settings objects add their own entries under sub-prefixes.
        /// The stored response choice is written from the backing field, not the getter, so a value
        /// forced by the exercise is not persisted.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Dictionary format 2 stores scaling methods as enum values.
            // LoadFromSettingsDictionary still accepts format 1, which stored string codes.
            var result = new Dictionary<string, string>
                         {
                             [SerializationSettingHelpers.CreateKey(key, "Version")] = "2",
                             [SerializationSettingHelpers.CreateKey(key, "ExerciseId")] = SerializationSettingHelpers.Serialize(ExerciseId),
                             [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod")] = SerializationSettingHelpers.Serialize(RespondentNumberingMethod),
                             [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable")] = SerializationSettingHelpers.Serialize(RespondentNumberingVariable),
                             [SerializationSettingHelpers.CreateKey(key, "RespondentFilters")] = SerializationSettingHelpers.Serialize(RespondentFilters),
                             [SerializationSettingHelpers.CreateKey(key, "RespondentWeightVariable")] = SerializationSettingHelpers.Serialize(RespondentWeightVariable),
                             [SerializationSettingHelpers.CreateKey(key, "ExcludedTasks")] = SerializationSettingHelpers.Serialize(ExcludedTasks),
                             [SerializationSettingHelpers.CreateKey(key, "ResponsesToInclude")] = SerializationSettingHelpers.Serialize(_responsesToInclude),
                             [SerializationSettingHelpers.CreateKey(key, "UseIndirectInAnalysis")] = SerializationSettingHelpers.Serialize(UseIndirectInAnalysis),
                             [SerializationSettingHelpers.CreateKey(key, "UseDirectLogicInAnalysis")] = SerializationSettingHelpers.Serialize(UseDirectLogicInAnalysis),
                             [SerializationSettingHelpers.CreateKey(key, "DirectLogic")] = SerializationSettingHelpers.Serialize(DirectLogic)
                         };
            // Nested entries are merged under the MissingItemSettings sub-prefix, so the nested
            // object's keys cannot collide with this model's own keys.
            result.AddRange(MissingItemSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "MissingItemSettings"), dependencies));
            result[SerializationSettingHelpers.CreateKey(key, "ExportMissingsAsBlanks")] = SerializationSettingHelpers.Serialize(ExportMissingsAsBlanks);
            result[SerializationSettingHelpers.CreateKey(key, "ScalingMethod")] = SerializationSettingHelpers.Serialize(ScalingMethod);
            result[SerializationSettingHelpers.CreateKey(key, "AnchoredScalingMethod")] = SerializationSettingHelpers.Serialize(AnchoredScalingMethod);
            result.AddRange(Constraints.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "Constraints"), dependencies));
            result.AddRange(HbSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), dependencies));
            result.AddRange(LatentClassSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LatentClassSettings"), dependencies));
            result.AddRange(LogitSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LogitSettings"), dependencies));
            result[SerializationSettingHelpers.CreateKey(key, "ShowCovarianceMatrix")] = SerializationSettingHelpers.Serialize(ShowCovarianceMatrix);
            result[SerializationSettingHelpers.CreateKey(key, "RecreateOnTheFly")] = SerializationSettingHelpers.Serialize(RecreateOnTheFly);
            return result;
        }

        /// <summary>
        /// Reads the dictionary back into this instance. Scalar fields are replaced, while nested
        /// settings objects load in place. The Version entry decides how the two scaling methods
        /// are decoded.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            var version = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "Version"));
            ExerciseId = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseId"), "");
            // An empty or missing ExerciseId falls back to looking the exercise up by name. This
            // works only when the first dependency is a project; otherwise ExerciseId stays empty.
            if (string.IsNullOrEmpty(ExerciseId))
            {
                var exerciseName = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseName"), "");
                if (!string.IsNullOrEmpty(exerciseName))
                {
                    if (dependencies?.FirstOrDefault() is ILighthouseProject lighthouseProject)
                    {
                        var exercise = lighthouseProject.GetExerciseByName(exerciseName);
                        ExerciseId = exercise.ExerciseId;
                    }
                }
            }

            RespondentNumberingMethod = SerializationSettingHelpers.Get<RespondentNumberingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod"));
            RespondentNumberingVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable"), "");
            RespondentFilters = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "RespondentFilters")).ToList();
            RespondentWeightVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "RespondentWeightVariable"), "");
            ExcludedTasks = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "ExcludedTasks")).ToList();
            // Goes through the setter, which only writes the backing field, so the exercise's
            // forcing is applied later at read time.
            ResponsesToInclude = SerializationSettingHelpers.Get<MaxDiffIncludedResponses>(settings, SerializationSettingHelpers.CreateKey(key, "ResponsesToInclude"));
            UseIndirectInAnalysis = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseIndirectInAnalysis"), false);
            UseDirectLogicInAnalysis = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseDirectLogicInAnalysis"), false);
            DirectLogic = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "DirectLogic")).ToList();
            // Loads into the existing nested object instead of replacing it, so anything holding a
            // reference to MissingItemSettings sees the loaded values.
            MissingItemSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "MissingItemSettings"), settings, dependencies);
            ExportMissingsAsBlanks = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "ExportMissingsAsBlanks"), false);
            // Format 1 stored scaling methods as upper-case codes. Each known code maps to one
            // enum value, and any other string, including a missing entry read as empty, throws.
            if (version == 1)
            {
                var scalingString = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ScalingMethod"), "");
                ScalingMethod = scalingString switch
                                    {
                                        "ZERO_CENTERED" => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw,
                                        "ZERO_CENTERED_INTERVAL" => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval,
                                        "PROBABILITY_SCALED" => MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled,
                                        _ => throw new Exception("Unknown scaling method")
                                    };
                scalingString = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "AnchoredScalingMethod"), "");
                AnchoredScalingMethod = scalingString switch
                                            {
                                                "RAW" => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw,
                                                "INTERVAL" => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval,
                                                "PROBABILITY_SCALED" => MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled,
                                                _ => throw new Exception("Unknown scaling method")
                                            };
            }
            else
            {
                // Later formats store the enum directly and read it back through the generic
                // getter.
                ScalingMethod = SerializationSettingHelpers.Get<MaxDiffUnanchoredUtilityScalingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "ScalingMethod"));
                AnchoredScalingMethod = SerializationSettingHelpers.Get<MaxDiffAnchoredUtilityScalingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "AnchoredScalingMethod"));
            }

            // Constraints and the three estimation-settings objects fill themselves from their own
            // sub-prefixed keys.
            Constraints.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "Constraints"), settings, dependencies);
            HbSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), settings, dependencies);
            LatentClassSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LatentClassSettings"), settings, dependencies);
            LogitSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LogitSettings"), settings, dependencies);
            ShowCovarianceMatrix = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "ShowCovarianceMatrix"), false);
            RecreateOnTheFly = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "RecreateOnTheFly"), false);
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check for null before
        /// enumerating.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> context = null)
        {
            return null;
        }

        /// <summary>
        /// Identity and list-entry data (Id through LastRun) are carried by Clone, but Equals and
        /// GetHashCode ignore them.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public AnalysisType AnalysisType { get; set; }
        public int OrderIndex { get; set; }
        public DateTime? LastRun { get; set; }

        /// <summary>
        /// Builds an ordered label-to-text summary. It starts with the exercise name, the filtered
        /// respondent count and the numbering, and then adds optional lines. The type-specific
        /// switch cases each add their own lines and jump to the counts case, which adds the shared
        /// lines and returns. The exercise lookup is dereferenced without a check, so an unknown
        /// ExerciseId fails here.
        /// </summary>
        public IDictionary<string, string> GetSettingsSummary()
        {
            var summary = new Dictionary<string, string>
                          {
                              ["Exercise name"] = _lighthouseProject.MaxDiffManager.ExerciseById(ExerciseId).Name,
                              ["Filtered respondent count"] = GetRespondentCountMatchingFilter(),
                              ["Respondent numbering"] = RespondentNumberingMethod.ToVariableName(RespondentNumberingVariable),
                          };

            // Filters are listed only when at least one exists; otherwise the label is left out
            // entirely.
            if (RespondentFilters.Count > 0)
            {
                summary["Respondent filter"] = string.Join(", ", RespondentFilters);
            }

            // Shows exclusions sorted and one-based. Example: stored {3,0} becomes "1, 4".
            if (ExcludedTasks.Count > 0)
            {
                summary["Sets excluded"] = string.Join(", ", ExcludedTasks.OrderBy(x => x).Select(v => v + 1));
            }

            // Loads the respondent records with the current numbering and filters only to count
            // them. Any failure, such as an invalid filter, is traced and reported as text instead
            // of breaking the summary.
            string GetRespondentCountMatchingFilter()
            {
                try
                {
                    var recordList = new RespondentRecordList(_lighthouseProject);
                    recordList.Load(RespondentNumberingMethod, RespondentNumberingVariable, RespondentFilters);
                    return recordList.Count.ToString();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    return "N/A (Filter errors)";
                }
            }

            // True only when the project list named by the exercise's ListName is constructed. If
            // no list has that name, the null from FirstOrDefault makes the comparison false.
            bool IsConstructedList()
            {
                var exercise = _lighthouseProject.MaxDiffManager.ExerciseById(ExerciseId);
                return _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == exercise.ListName)?.ListType == QListType.Constructed;
            }

            // Adds a line only for a flag that is on, so each line that does appear reads "Yes",
            // and a disabled flag adds nothing.
            IDictionary<string, string> GetAnchoredScalingSettingsSummary()
            {
                var result = new Dictionary<string, string>();
                if (UseIndirectInAnalysis)
                    result["Use Dual Response Indirect answers in analysis"] = UseIndirectInAnalysis ? "Yes" : "No";
                if (UseDirectLogicInAnalysis)
                    result["Use direct scaling in analysis"] = UseDirectLogicInAnalysis ? "Yes" : "No";
                return result;
            }

            // Weighting is reported for every type except HB, and only when a weight variable is
            // set.
            if (AnalysisType != AnalysisType.MaxDiffHb)
            {
                if (!string.IsNullOrEmpty(RespondentWeightVariable))
                {
                    // not available for hb type
                    summary["Respondent weighting"] = RespondentWeightVariable;
                }
            }

            // HB, logit and latent class each add their own lines and then jump to the counts
            // case, so all four share its missing-item and constraint lines and its return.
            switch (AnalysisType)
            {
                case AnalysisType.MaxDiffHb:
                {
                    foreach (var kvp in HbSettings.GetAnalysisSettingsSummary())
                        summary[kvp.Key] = kvp.Value;

                    foreach (var kvp in GetAnchoredScalingSettingsSummary())
                        summary[kvp.Key] = kvp.Value;
                    // Continues into the shared counts lines.
                    goto case AnalysisType.MaxDiffCounts;
                }

                case AnalysisType.MaxDiffLogit:
                {
                    foreach (var kvp in LogitSettings.GetAnalysisSettingsSummary())
                        summary[kvp.Key] = kvp.Value;

                    foreach (var kvp in GetAnchoredScalingSettingsSummary())
                        summary[kvp.Key] = kvp.Value;
                    // The logit summary reports the logit settings' own included-responses value,
                    // not the model's ResponsesToInclude property.
                    summary["Responses to include"] = LogitSettings.IncludedResponses.ToDescription();
                    if (RecreateOnTheFly)
                        summary["Recreate on-the-fly scores"] = "Yes";
                    // Continues into the shared counts lines.
                    goto case AnalysisType.MaxDiffCounts;
                }

                case AnalysisType.MaxDiffLatentClass:
                {
                    foreach (var kvp in LatentClassSettings.GetAnalysisSettingsSummary())
                        summary[kvp.Key] = kvp.Value;

                    foreach (var kvp in GetAnchoredScalingSettingsSummary())
                        summary[kvp.Key] = kvp.Value;
                    // The latent class summary likewise reports the response choice from its own
                    // settings object.
                    summary["Responses to include"] = LatentClassSettings.IncludedResponses.ToDescription();
                    goto case AnalysisType.MaxDiffCounts;
                }

                case AnalysisType.MaxDiffCounts:
                {
                    // Missing-item treatment applies only to constructed lists, so it is shown
                    // only for them.
                    if (IsConstructedList())
                    {
                        summary["Missing Item Treatment"] = MissingItemSettings.GlobalMissingReason.ToDescription();
                    }

                    // The constraint count is shown only when constraints exist.
                    if (Constraints.Count > 0)
                    {
                        summary["Number of Constraints"] = Constraints.Count.ToString();
                    }

                    return summary;
                }

                default:
                    // Any analysis type outside the four MaxDiff types throws.
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }
        }

        /// <summary>
        /// Fetches the exercise by type and ID, casts it to the MaxDiff exercise type, and builds
        /// the analyzer that matches AnalysisType. The analyzer receives this model itself, not a
        /// copy, so later changes to the model are visible to it.
        /// </summary>
        public IAnalyzer CreateAnalyzer()
        {
            var exercise = (MaxDiffExercise)_lighthouseProject.GetExerciseById(ExerciseType, ExerciseId);
            switch (AnalysisType)
            {
                case AnalysisType.MaxDiffCounts:
                    return new MaxDiffCountsAnalyzer(_lighthouseProject, exercise, this);
                case AnalysisType.MaxDiffHb:
                    return new MaxDiffHbAnalyzer(_lighthouseProject, exercise, this);
                case AnalysisType.MaxDiffLatentClass:
                    return new MaxDiffLatentClassAnalyzer(_lighthouseProject, exercise, this);
                case AnalysisType.MaxDiffLogit:
                    return new MaxDiffLogitAnalyzer(_lighthouseProject, exercise, this);
                default:
                    throw new NotImplementedException();
            }
        }

        public string ExerciseId { get; set; }
        /// <summary>
        /// Fixed to MaxDiff; CreateAnalyzer uses it for the exercise lookup.
        /// </summary>
        public global::LighthouseStudio.Core.Abstractions.ExerciseType ExerciseType => global::LighthouseStudio.Core.Abstractions.ExerciseType.MaxDiff;

        public RespondentNumberingMethod RespondentNumberingMethod { get; set; }
        public string RespondentNumberingVariable { get; set; }
        public List<string> RespondentFilters { get; set; }

        /// <summary>
        /// Describes the exercise as a single categorical, part-worth attribute named after the
        /// exercise, with one level per item of its parent list. Levels are numbered from 1.
        /// Example: a three-item list gives levels 1, 2 and 3, labelled with each item's internal
        /// label or display text after blank text is replaced.
        /// </summary>
        public IAttributeModel GetAttributeModel(bool expandSummedPriceToPartWorth = false)
        {
            var exercise = _lighthouseProject.MaxDiffManager.ExerciseById(ExerciseId);
            var parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.ListName);

            var result = new AttributeModel { new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(exercise.Name, AttributeRankOrder.None, false, BRASATEC.Data.Abstractions.VariableType.Categorical) };
            // Index 0 is the only attribute created above.
            result.AttributeCodingMethods[0] = AttributeCodingMethod.PartWorth;
            for (var k = 0; k < parentList.Count; k++)
                result[0].Add(new AttributeLevel(parentList[k].GetInternalLabelOrDisplayText().ReplaceBlankLevelText(), k + 1));

            return result;
        }

        /// <summary>
        /// Leaves the table untouched for MaxDiff models.
        /// </summary>
        public void UpdateAttributeTable(IAttributeTable attributeTable, bool updateLevelValues)
        {
            // Not Implemented
        }

        /// <summary>
        /// A MaxDiff model never has a None parameter: reading always returns false, and writing
        /// throws.
        /// </summary>
        public bool HasNoneParameter { get => false; set => throw new NotImplementedException("None option doesn't exist"); }

        /// <summary>
        /// Conjoint scaling does not apply here; MaxDiff scaling lives in ScalingMethod and
        /// AnchoredScalingMethod. Both accessors throw.
        /// </summary>
        public ConjointUtilityScalingMethod UtilityScalingMethod
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Both accessors throw, so callers must not read or write this for MaxDiff models.
        /// </summary>
        public bool IncludeImportances
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the stored format number and, for older formats, asks the reader whether
        /// conversion may proceed; refusal cancels the load. Each format then reads its fields in
        /// exactly the order that format wrote them, because the stream has no keys, and one read
        /// out of order shifts every later field.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            if (version < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                // Current layout, the exact mirror of Save.
                case 8:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    RespondentFilters = reader.ReadLineList().ToList();
                    RespondentWeightVariable = reader.ReadLine();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    // The response choice is stored as an integer index and converted back to the
                    // enum here.
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    UseIndirectInAnalysis = reader.ReadLineBoolean();
                    UseDirectLogicInAnalysis = reader.ReadLineBoolean();
                    DirectLogic = reader.ReadLineList().ToList();
                    MissingItemSettings.Load(reader, projectConversion, dependencies);
                    ExportMissingsAsBlanks = reader.ReadLineBoolean();
                    // Format 8 stores the scaling method enum names written by Save and parses
                    // them back.
                    ScalingMethod = reader.ReadLine().FromString<MaxDiffUnanchoredUtilityScalingMethod>();
                    AnchoredScalingMethod = reader.ReadLine().FromString<MaxDiffAnchoredUtilityScalingMethod>();
                    Constraints.Load(reader, projectConversion, dependencies);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    LatentClassSettings.Load(reader, projectConversion, dependencies);
                    LogitSettings.Load(reader, projectConversion, dependencies);
                    ShowCovarianceMatrix = reader.ReadLineBoolean();
                    RecreateOnTheFly = reader.ReadLineBoolean();
                    break;
                }

                // Same layout as format 8, except that the scaling methods are upper-case codes.
                case 7:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    RespondentFilters = reader.ReadLineList().ToList();
                    RespondentWeightVariable = reader.ReadLine();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    UseIndirectInAnalysis = reader.ReadLineBoolean();
                    UseDirectLogicInAnalysis = reader.ReadLineBoolean();
                    DirectLogic = reader.ReadLineList().ToList();
                    MissingItemSettings.Load(reader, projectConversion, dependencies);
                    ExportMissingsAsBlanks = reader.ReadLineBoolean();

                    // Each known code maps to one enum value; any other string throws and stops
                    // the load.
                    var scalingString = reader.ReadLine();
                    ScalingMethod = scalingString switch
                                        {
                                            "ZERO_CENTERED" => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw,
                                            "ZERO_CENTERED_INTERVAL" => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval,
                                            "PROBABILITY_SCALED" => MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled,
                                            _ => throw new Exception("Unknown scaling method"),
                                        };
                    scalingString = reader.ReadLine();
                    AnchoredScalingMethod = scalingString switch
                                                {
                                                    "RAW" => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw,
                                                    "INTERVAL" => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval,
                                                    "PROBABILITY_SCALED" => MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled,
                                                    _ => throw new Exception("Unknown scaling method"),
                                                };
                    Constraints.Load(reader, projectConversion, dependencies);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    LatentClassSettings.Load(reader, projectConversion, dependencies);
                    LogitSettings.Load(reader, projectConversion, dependencies);
                    ShowCovarianceMatrix = reader.ReadLineBoolean();
                    RecreateOnTheFly = reader.ReadLineBoolean();
                    break;
                }

                // Format 6 places the weight variable near the end, stores HB values in a separate
                // legacy block, and lacks missing-item, scaling, constraint-export and on-the-fly
                // fields. Fields it does not read keep their current values, which are the
                // constructor defaults on a freshly built model.
                case 6:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    // A flag that must be consumed to keep the stream position; its value is not
                    // used.
                    var respondentNumbering = reader.ReadLineBoolean();
                    RespondentFilters = reader.ReadLineList().ToList();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    // Skips the stored logit block as a whole. The note records that the logit
                    // settings stay at their defaults.
                    reader.ReadTextBlock();
                    projectConversion.AddConversionNote("MaxDiff/Logit settings from previous versions are not brought in and have been reset.");

                    LatentClassSettings.Load(reader, projectConversion, dependencies);
                    UseIndirectInAnalysis = reader.ReadLineBoolean();
                    UseDirectLogicInAnalysis = reader.ReadLineBoolean();
                    DirectLogic = reader.ReadLineList().ToList();
                    ShowCovarianceMatrix = reader.ReadLineBoolean();
                    RespondentWeightVariable = reader.ReadLine();

                    // Applied after HbSettings.Load, so the legacy burn-in, draws, seed, prior
                    // values and constraints override whatever that load set.
                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                // Same as format 6, plus six trailing lists after the weight variable.
                case 5:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var respondentNumbering = reader.ReadLineBoolean();
                    RespondentFilters = reader.ReadLineList().ToList();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    reader.ReadTextBlock();
                    projectConversion.AddConversionNote("MaxDiff/Logit settings from previous versions are not brought in and have been reset.");

                    LatentClassSettings.Load(reader, projectConversion, dependencies);
                    UseIndirectInAnalysis = reader.ReadLineBoolean();
                    UseDirectLogicInAnalysis = reader.ReadLineBoolean();
                    DirectLogic = reader.ReadLineList().ToList();
                    ShowCovarianceMatrix = reader.ReadLineBoolean();
                    RespondentWeightVariable = reader.ReadLine();
                    // These six lists are read only to advance past the end of the record; their
                    // values are dropped.
                    var wlmd3respid = reader.ReadLineList();
                    var wlmd3filter = reader.ReadLineList();
                    var wlmd3selid = reader.ReadLineList();
                    var wlmd3anchor = reader.ReadLineList();
                    var wlmd3itemset = reader.ReadLineList();
                    var wlmd3anchordata = reader.ReadLineList();

                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                // Same field layout as format 6.
                case 4:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var respondentNumbering = reader.ReadLineBoolean();
                    RespondentFilters = reader.ReadLineList().ToList();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);
                    HbSettings.Load(reader, projectConversion, dependencies);
                    reader.ReadTextBlock();
                    projectConversion.AddConversionNote("MaxDiff/Logit settings from previous versions are not brought in and have been reset.");

                    LatentClassSettings.Load(reader, projectConversion, dependencies);
                    UseIndirectInAnalysis = reader.ReadLineBoolean();
                    UseDirectLogicInAnalysis = reader.ReadLineBoolean();
                    DirectLogic = reader.ReadLineList().ToList();
                    ShowCovarianceMatrix = reader.ReadLineBoolean();
                    RespondentWeightVariable = reader.ReadLine();

                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                // Format 3 ends after the legacy scores block, so HB beyond the legacy values,
                // latent class, filters of the direct and indirect kind, and weighting keep their
                // current values.
                case 3:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var respondentNumbering = reader.ReadLineBoolean();
                    RespondentFilters = reader.ReadLineList().ToList();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);

                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                // Format 2 has an integer in the slot where later formats keep filters, so
                // RespondentFilters is not read and keeps its current value.
                case 2:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var respondentNumbering = reader.ReadLineBoolean();
                    var upperBound = reader.ReadLineInt32();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);

                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                // Format 1 has no numbering-method value: the method is forced to Internal, and
                // the integer in that slot is skipped.
                case 1:
                {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Internal;
                    var reserved = reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var respondentNumbering = reader.ReadLineBoolean();
                    var upperBound = reader.ReadLineInt32();
                    ExcludedTasks = reader.ReadLineInt32Array().ToList();
                    _responsesToInclude = MaxDiffIncludedResponsesExtensions.FromLegacyIndex(reader.ReadLineInt32());

                    var legacyScoresSettings = MaxDiffLegacyScoresSettings.Read(reader, projectConversion, dependencies);

                    LoadLegacyScoresSettings(legacyScoresSettings);
                    break;
                }

                default:
                    // Any other number, including one newer than CurrentFileVersion, is rejected,
                    // and the current line is reported.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Copies the five legacy HB values into the HB settings by casting each exposed setting to
        /// its concrete Setting type, and replaces Constraints with the legacy object. That makes
        /// the model share the legacy constraints instance instead of holding a copy.
        /// </summary>
        private void LoadLegacyScoresSettings(MaxDiffLegacyScoresSettings legacyScoresSettings)
        {
            ((Setting<int>)HbSettings.BurnInIterations).Value = legacyScoresSettings.BurnInIterations;
            ((Setting<int>)HbSettings.SavedDraws).Value = legacyScoresSettings.SavedDraws;
            ((Setting<int>)HbSettings.RandomSeed).Value = legacyScoresSettings.RandomSeed;
            ((Setting<int>)HbSettings.PopulationModelSettings.PriorDegreesOfFreedom).Value = legacyScoresSettings.PriorDegreesOfFreedom;
            ((Setting<double>)HbSettings.PopulationModelSettings.PriorVariance).Value = legacyScoresSettings.PriorVariance;
            Constraints = legacyScoresSettings.Constraints;
        }

        /// <summary>
        /// Writes format 8. Every line must stay in the same order as the version 8 branch of Load,
        /// or saved projects will read back shifted.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            // ExerciseId, numbering, filters, weight and exclusions come first, matching the order
            // of the version 8 read.
            writer.WriteLine(ExerciseId);
            writer.WriteLine((int)RespondentNumberingMethod);
            writer.WriteLine(RespondentNumberingVariable);
            writer.WriteLineList(RespondentFilters);
            writer.WriteLine(RespondentWeightVariable);
            writer.WriteLineInt32Array(ExcludedTasks.ToArray());
            // Written from the backing field, not the getter, so a response choice forced by the
            // exercise is not saved.
            writer.WriteLine(_responsesToInclude.ToLegacyIndex());

            writer.WriteLine(UseIndirectInAnalysis);
            writer.WriteLine(UseDirectLogicInAnalysis);
            writer.WriteLineList(DirectLogic);
            // Nested settings write their own lines inline at this point in the stream.
            MissingItemSettings.Save(writer, dependencies);
            writer.WriteLine(ExportMissingsAsBlanks);
            // Enum names are written here and read back with FromString in the version 8 branch of
            // Load.
            writer.WriteLine(ScalingMethod.ToString());
            writer.WriteLine(AnchoredScalingMethod.ToString());
            // Constraints and the three estimation-settings objects follow in the order the
            // version 8 branch of Load expects.
            Constraints.Save(writer, dependencies);
            HbSettings.Save(writer, dependencies);
            LatentClassSettings.Save(writer, dependencies);
            LogitSettings.Save(writer, dependencies);
            writer.WriteLine(ShowCovarianceMatrix);
            writer.WriteLine(RecreateOnTheFly);
        }
    }
}
