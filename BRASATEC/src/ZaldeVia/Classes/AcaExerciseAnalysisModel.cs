/*
 * Holds the settings for one HB or OLS analysis of an ACA exercise, keeps them in step with the
 * project file and a string-keyed settings dictionary, and builds the analyzer that runs them. The
 * constructor sets the defaults and ties the model to one Lighthouse project. Clone and
 * UpdateFromClone copy values between instances, and Equals with GetHashCode compare only the
 * analysis settings. Save writes a versioned line stream that Load reads back, and Load also reads
 * older versions. GetSettingsSummary and CreateAnalyzer look up the exercise by ExerciseId in the
 * project, so ExerciseId must name an existing ACA exercise before either is called.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>An analysis model for HB or OLS analysis of ACA exercises.</summary>
    public class AcaExerciseAnalysisModel : IConjointAnalysisModel, IAnalysisModel, IClonePersistable<IAnalysisModel>, ICloneable<IAnalysisModel>, ICloneable, IEquatable<IAnalysisModel>, ISerializeSettings, ISupportErrorQueries, IPersistProjectData {
        /// <summary>
        /// The project is used for exercise lookups, respondent loading and analyzer creation;
        /// clones and updated copies share this same reference.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Save writes this as the first line and Load compares against it; a stream with a lower
        /// version needs the reader's consent to convert before it is read.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>Initializes a new AcaExerciseAnalysisModel instance.</summary>
        /// <param name="lighthouseProject">A Lighthouse project</param>
        public AcaExerciseAnalysisModel(ILighthouseProject lighthouseProject) {
            // Empty filters, fresh HB settings, internal numbering, importances as constraints and
            // zero-centered diffs are the defaults; a settings dictionary that lacks the boolean
            // keys resets both true defaults to false.
            _lighthouseProject = lighthouseProject;
            ExerciseId = null;
            RespondentNumberingMethod = RespondentNumberingMethod.Internal;
            RespondentNumberingVariable = "sys_RespNum";
            RespondentFilters = new List<string>();
            HbSettings = new AcaHbSettings();
            CalibrateUtilities = false;
            UseImpsAsConstraints = true;
            UtilityScalingMethod = ConjointUtilityScalingMethod.ZeroCenteredDiffs;
            IncludeImportances = true;

            // setting defaults that should never change.
            AnalysisType = AnalysisType.AcaHb;
            // Each new model gets a fresh GUID string; Clone and LoadFromSettingsDictionary do not
            // draw a new one, and Clone copies the source's Id over it.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>Gets or sets the HB settings associated with this analysis model.</summary>
        public AcaHbSettings HbSettings { get; set; }

        /// <summary>Gets or sets whether to calibrate utilities to counts. This is for OLS or HB analysis.</summary>
        public bool CalibrateUtilities { get; set; }
        /// <summary>Gets or sets whether should use importances as constraints. This is for OLS or HB analysis.</summary>
        public bool UseImpsAsConstraints { get; set; }

        /// <summary>Creates a cloned version of the object.</summary>
        /// <returns>A new instance of the object</returns>
        public AcaExerciseAnalysisModel Clone() {
            // The clone shares the project reference but gets its own filter list and its own HB
            // settings via HbSettings.Clone, so editing the copy leaves the source's list and HB
            // settings unchanged.
            return new AcaExerciseAnalysisModel(_lighthouseProject) {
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
                HbSettings = HbSettings.Clone(),
                CalibrateUtilities = CalibrateUtilities,
                UseImpsAsConstraints = UseImpsAsConstraints
            };
        }

        /// <summary>
        /// Both explicit interface versions forward to the typed Clone, so every clone path yields
        /// the same deep-copied model.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone() {
            return Clone();
        }

        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>Updates the properties of this object to match the clone.</summary>
        /// <param name="clone">The cloned object this newly updated object should match</param>
        public void UpdateFromClone(IAnalysisModel clone, bool throwOnMismatch = true) {
            // When the argument is not an AcaExerciseAnalysisModel (or is null) nothing changes
            // and no exception is raised; Id is never copied, so this model keeps its own
            // identity.
            var otherModel = clone as AcaExerciseAnalysisModel;
            if (otherModel != null) {
                Name = otherModel.Name;
                AnalysisType = otherModel.AnalysisType;
                OrderIndex = otherModel.OrderIndex;
                LastRun = otherModel.LastRun;
                ExerciseId = otherModel.ExerciseId;
                // The filter list and HB settings are copied rather than shared, so later edits to
                // the clone do not reach back into this model.
                RespondentFilters = otherModel.RespondentFilters.Select(x => x).ToList();
                RespondentNumberingMethod = otherModel.RespondentNumberingMethod;
                RespondentNumberingVariable = otherModel.RespondentNumberingVariable;
                UtilityScalingMethod = otherModel.UtilityScalingMethod;
                IncludeImportances = otherModel.IncludeImportances;
                HbSettings = otherModel.HbSettings.Clone();
                CalibrateUtilities = otherModel.CalibrateUtilities;
                UseImpsAsConstraints = otherModel.UseImpsAsConstraints;
            }
        }

        /// <summary>
        /// The IEquatable path forwards to the object override, so both ways of comparing give one
        /// answer.
        /// </summary>
        bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel other) {
            return Equals(other);
        }

        public override bool Equals(object obj) {
            var other = obj as AcaExerciseAnalysisModel;
            // Equality covers the analysis settings only; two models with different Id, Name,
            // AnalysisType, OrderIndex or LastRun still compare equal when these fields match, and
            // filters must match in order as well as content.
            return other != null &&
                HbSettings.Equals(other.HbSettings) &&
                   CalibrateUtilities == other.CalibrateUtilities &&
                   ExerciseId == other.ExerciseId &&
                   RespondentFilters.SequenceEqual(other.RespondentFilters) &&
                   RespondentNumberingMethod == other.RespondentNumberingMethod &&
                   RespondentNumberingVariable == other.RespondentNumberingVariable &&
                   UseImpsAsConstraints == other.UseImpsAsConstraints &&
                   UtilityScalingMethod == other.UtilityScalingMethod &&
                   IncludeImportances == other.IncludeImportances;
        }

        public override int GetHashCode() {
            // The hash mixes the same fields that Equals compares, in a 17/31 chain, so equal
            // models hash alike; an empty filter list adds no steps and null strings add 0.
            var hash = 17;
            hash = hash * 31 + HbSettings.GetHashCode();
            hash = hash * 31 + CalibrateUtilities.GetHashCode();
            hash = hash * 31 + (ExerciseId?.GetHashCode() ?? 0);
            // Each filter feeds the hash in list order, which matches the order-sensitive
            // SequenceEqual in Equals.
            foreach (var item in RespondentFilters) hash = hash * 31 + (item != null ? item.GetHashCode() : 0);
            hash = hash * 31 + RespondentNumberingMethod.GetHashCode();
            hash = hash * 31 + (RespondentNumberingVariable?.GetHashCode() ?? 0);
            hash = hash * 31 + UseImpsAsConstraints.GetHashCode();
            hash = hash * 31 + UtilityScalingMethod.GetHashCode();
            hash = hash * 31 + IncludeImportances.GetHashCode();
            return hash;
        }

        #region ISerializeSettings Implementation

        /// <summary>
        /// Every key is built from the caller's prefix and a field name via CreateKey, so several
        /// models can share one dictionary under different prefixes.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies) {
            var settings = new Dictionary<string, string> {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = "1",
                [SerializationSettingHelpers.CreateKey(key, "ExerciseId")] = SerializationSettingHelpers.Serialize(ExerciseId),
                [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod")] = SerializationSettingHelpers.Serialize(RespondentNumberingMethod),
                [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable")] = SerializationSettingHelpers.Serialize(RespondentNumberingVariable),
                [SerializationSettingHelpers.CreateKey(key, "RespondentFilters")] = SerializationSettingHelpers.Serialize(RespondentFilters),
            };

            // merge with HB settings
            settings.AddRange(HbSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), dependencies));

            // add settngs that don't exist in HbSettings.
            settings[SerializationSettingHelpers.CreateKey(key, "CalibrateUtilities")] = SerializationSettingHelpers.Serialize(CalibrateUtilities);
            // These four entries are set by indexer after the HB entries are merged, so they win
            // if the HB dictionary ever holds an equal key.
            settings[SerializationSettingHelpers.CreateKey(key, "UseImpsAsConstraints")] = SerializationSettingHelpers.Serialize(UseImpsAsConstraints);
            settings[SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod")] = SerializationSettingHelpers.Serialize(UtilityScalingMethod);
            settings[SerializationSettingHelpers.CreateKey(key, "IncludeImportances")] = SerializationSettingHelpers.Serialize(IncludeImportances);

            return settings;
        }

        /// <summary>
        /// ExerciseId is read first; if it is empty, an ExerciseName entry is resolved through a
        /// project passed as the first dependency, and the exercise returned by name is used
        /// without a null check.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies) {
            ExerciseId = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseId"), "");
            if (string.IsNullOrEmpty(ExerciseId)) {
                var exerciseName = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseName"), "");
                if (!string.IsNullOrEmpty(exerciseName)) {
                    // Only the first dependency is tried, and only when it is an
                    // ILighthouseProject; otherwise ExerciseId stays as read, possibly empty.
                    var project = dependencies?.FirstOrDefault() as ILighthouseProject;
                    if (project != null) {
                        var exercise = project.GetExerciseByName(exerciseName);
                        ExerciseId = exercise.ExerciseId;
                    }
                }
            }
            // The enum values have no explicit default here; whatever Get returns for a missing
            // key is stored.
            RespondentNumberingMethod = SerializationSettingHelpers.Get<RespondentNumberingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod"));
            RespondentNumberingVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable"), "");
            RespondentFilters = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "RespondentFilters")).ToList();

            // HB settings load from the same nested prefix that ToSettingsDictionary wrote them
            // under.
            HbSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), settings, dependencies);

            // settings not defined in HbSettings.
            CalibrateUtilities = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "CalibrateUtilities"), false);
            // Missing keys give false here, not the constructor's true defaults for
            // UseImpsAsConstraints and IncludeImportances.
            UseImpsAsConstraints = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseImpsAsConstraints"), false);
            UtilityScalingMethod = SerializationSettingHelpers.Get<ConjointUtilityScalingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod"));
            IncludeImportances = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeImportances"), false);
        }

        #endregion

        #region ISupportErrorQueries Implementation

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> parameters = null) {
            return null;
        }

        #endregion

        #region IAnalysisModel Implementation
        public string Id { get; set; }

        public string Name { get; set; }

        public AnalysisType AnalysisType { get; set; }

        public int OrderIndex { get; set; }

        public DateTime? LastRun { get; set; }
        public IDictionary<string, string> GetSettingsSummary() {
            // The respondent count loads the full respondent list with the current numbering and
            // filters; any exception is traced and shown as a text marker instead of failing the
            // whole summary.
            string GetRespondentCountMatchingFilter() {
                string ret;
                try {
                    var respondents = new RespondentRecordList(_lighthouseProject);
                    respondents.Load(RespondentNumberingMethod, RespondentNumberingVariable, RespondentFilters, null, null);
                    ret = respondents.Count.ToString();
                } catch (Exception ex) {
                    Trace.WriteLine(ex.Message);
                    ret = "N/A (Filter errors)";
                }
                return ret;
            }
            // The all-attributes test runs first, so an exercise with one attribute and one
            // constraint reads "All attributes constrained." rather than "There is 1 constraint.";
            // with three attributes and two constraints the result is "There are 2 constraints."
            string GetConstraintsStatus() {
                var acaExercise = _lighthouseProject.AcaManager.ExerciseById(ExerciseId);
                var constraintCount = HbSettings.GetConstrainedAtts(acaExercise.AttManager).Count();
                if (constraintCount == acaExercise.AttManager.Count)
                    return "All attributes constrained.";
                if (constraintCount == 0)
                    return "There are no constraints.";
                if (constraintCount == 1)
                    return "There is 1 constraint.";
                return "There are " + constraintCount + " constraints.";
            }
            // The exercise name lookup runs while the dictionary is built, so an ExerciseId that
            // matches no exercise surfaces here.
            var settings = new Dictionary<string, string> {
                ["Exercise name"] = _lighthouseProject.AcaManager.ExerciseById(ExerciseId).Name,
                ["Filtered respondent count"] = GetRespondentCountMatchingFilter(),
                ["Respondent numbering"] = this.RespondentNumberingMethod.ToVariableName(RespondentNumberingVariable)
            };
            // The filter entry appears only when there are filters, joined with commas, for
            // example "A, B".
            if (RespondentFilters.Count > 0) settings["Respondent filter"] = string.Join(", ", RespondentFilters);
            // Constraint, HB and calibration rows appear only for HB analysis; an OLS model's
            // summary stops after the respondent rows.
            if (AnalysisType == AnalysisType.AcaHb) {
                settings["Constraints"] = GetConstraintsStatus();
                // HB summary rows are written by label, so a label equal to an earlier key
                // replaces that row.
                foreach (var x in HbSettings.GetAnalysisSettingsSummary()) settings[x.Label] = x.Value;
                settings["Use importances as constraints"] = UseImpsAsConstraints ? "Yes" : "No";
                if (CalibrateUtilities) settings["Calibrate utilities"] = CalibrateUtilities ? "Yes" : "No";
            }
            return settings;
        }

        public IAnalyzer CreateAnalyzer() {
            // The exercise is fetched by this model's ExerciseType and ExerciseId and cast to
            // AcaExercise; both analyzers receive the project, that exercise and this model as
            // their settings.
            var exercise = (AcaExercise)_lighthouseProject.GetExerciseById(ExerciseType, ExerciseId);
            IAnalyzer ret;
            switch (AnalysisType) {
                case AnalysisType.AcaHb:
                    ret = new AcaHbAnalyzer(_lighthouseProject, exercise, this);
                    break;
                case AnalysisType.AcaOls:
                    ret = new AcaOlsAnalyzer(_lighthouseProject, exercise, this);
                    break;
                // Only AcaHb and AcaOls have analyzers; any other AnalysisType throws.
                default:
                    throw new NotImplementedException();
            }
            return ret;
        }
        #endregion;

        #region IConjointAnalysisModel Implementation
        public string ExerciseId { get; set; }
        /// <summary>
        /// Fixed to ACA, and CreateAnalyzer relies on it for its exercise lookup.
        /// </summary>
        public ExerciseType ExerciseType => ExerciseType.Aca;
        public RespondentNumberingMethod RespondentNumberingMethod { get; set; }
        public string RespondentNumberingVariable { get; set; }
        public List<string> RespondentFilters { get; set; }

        /// <summary>
        /// The attribute model comes straight from the exercise, whatever value the flag has.
        /// </summary>
        public IAttributeModel GetAttributeModel(bool expandSummedPriceToPartWorth = false) {
            var exercise = _lighthouseProject.AcaManager.ExerciseById(ExerciseId);
            return exercise.GetAttributeModel();
        }

        public void UpdateAttributeTable(IAttributeTable attributeTable, bool updateLevelValues) { }

        /// <summary>
        /// ACA analyses here have no None parameter: reads give false and any write throws.
        /// </summary>
        public bool HasNoneParameter {
            get => false;
            set => throw new NotImplementedException("None option doesn't exist");
        }

        public ConjointUtilityScalingMethod UtilityScalingMethod { get; set; }
        public bool IncludeImportances { get; set; }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies) {
            // The version line decides which field layout follows; fields that an older layout
            // lacks keep their current values.
            var version = reader.ReadLineInt32();

            // For any version below 4, including zero or negative ones, the reader is asked first;
            // refusing cancels the load with ProjectConversionCanceledException.
            if (version < CurrentFileVersion) {
                if (!reader.ShouldConvert()) {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (version) {
                // Version 4 is the layout Save writes, so both must list fields in the same order.
                case 4: {
                    ExerciseId = reader.ReadLine();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    RespondentFilters = reader.ReadLineList();
                    HbSettings.Load(reader, projectConversion, dependencies);
                    CalibrateUtilities = reader.ReadLineBoolean();
                    UseImpsAsConstraints = reader.ReadLineBoolean();
                    UtilityScalingMethod = EnumerationExtensions.FromString<ConjointUtilityScalingMethod>(reader.ReadLine());
                    IncludeImportances = reader.ReadLineBoolean();
                }
                    break;
                // Version 3 stores the calibration and constraint flags before numbering and holds
                // a profile-number flag that is read and dropped; scaling and importances are
                // absent.
                case 3: {
                    ExerciseId = reader.ReadLine();
                    CalibrateUtilities = reader.ReadLineBoolean();
                    UseImpsAsConstraints = reader.ReadLineBoolean();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var discard_useProfileNumber = reader.ReadLineBoolean();
                    RespondentFilters = reader.ReadLineList();
                    HbSettings.Load(reader, projectConversion, dependencies);
                }
                    break;
                // Version 2 has no filter list but reads and drops an integer after the profile
                // flag, so RespondentFilters keeps its earlier value.
                case 2: {
                    ExerciseId = reader.ReadLine();
                    CalibrateUtilities = reader.ReadLineBoolean();
                    UseImpsAsConstraints = reader.ReadLineBoolean();
                    RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var discard_useProfileNumber = reader.ReadLineBoolean();
                    var discard_respondent = reader.ReadLineInt32();
                    HbSettings.Load(reader, projectConversion, dependencies);
                }
                    break;
                // Version 1 has no numbering method and sets it to Internal; a case index is read
                // and dropped before the numbering variable to keep the stream aligned.
                case 1: {
                    ExerciseId = reader.ReadLine();
                    CalibrateUtilities = reader.ReadLineBoolean();
                    UseImpsAsConstraints = reader.ReadLineBoolean();
                    RespondentNumberingMethod = RespondentNumberingMethod.Internal;
                    var discard_CaseIndex = reader.ReadLineInt32();
                    RespondentNumberingVariable = reader.ReadLine();
                    var discard_useProfileNumber = reader.ReadLineBoolean();
                    var discard_respondent = reader.ReadLineInt32();
                    HbSettings.Load(reader, projectConversion, dependencies);
                }
                    break;
                // Versions above 4 and unknown older ones stop here, reporting the reader's
                // current line.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
            // Fields are written in the version 4 order that Load expects, with the enum number
            // for numbering and the enum name for scaling.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExerciseId);
            writer.WriteLine((int)RespondentNumberingMethod);
            writer.WriteLine(RespondentNumberingVariable);
            writer.WriteLineList(RespondentFilters);
            HbSettings.Save(writer, dependencies);
            writer.WriteLine(CalibrateUtilities);
            writer.WriteLine(UseImpsAsConstraints);
            writer.WriteLine(UtilityScalingMethod.ToString());
            writer.WriteLine(IncludeImportances);
        }

        #endregion
    }
}
