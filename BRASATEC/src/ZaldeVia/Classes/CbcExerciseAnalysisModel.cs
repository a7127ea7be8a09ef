/*
 * Holds the settings for one analysis of a CBC exercise and turns them into the analyzer that runs
 * it. The constructor sets defaults. Initialize pulls the attribute table and fixed-task question
 * names from an exercise, and HandleInsertAtt and HandleInsertLev patch the attribute model when
 * the exercise changes bit by bit. The model is stored in two forms: a flat key/value dictionary
 * (ToSettingsDictionary and LoadFromSettingsDictionary) and a versioned line stream (Save and
 * Load), where Load also migrates seven older stream layouts. Clone and UpdateFromClone copy
 * settings through fresh lists and cloned settings objects. GetSettingsSummary builds a
 * label/value table for display, and CreateAnalyzer picks the analyzer from AnalysisType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Linq;
using System.Text;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Conjoint.Attributes.SettingsSerialization;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Constraints.SettingsSerialization;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.ConversionClasses;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IAttribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// One model serves every CBC analysis type. AnalysisType decides which settings group the
    /// summary shows and which analyzer is built. The unused groups are still kept, compared,
    /// cloned and saved.
    /// </summary>
    public class CbcExerciseAnalysisModel : IConjointAnalysisModel, ISupportErrorQueries
    {
        /// <summary>
        /// Project used to look up exercises, questions and respondent records. It is handed
        /// unchanged to clones and to every analyzer this model creates.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// ExerciseId stays null until Initialize, UpdateFromClone or a load sets it, and
        /// AnalysisType starts as counts.
        /// </summary>
        public CbcExerciseAnalysisModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            ExerciseId = null;

            RespondentNumberingMethod = RespondentNumberingMethod.Internal;
            RespondentNumberingVariable = "sys_RespNum";
            RespondentFilters = new List<string>();
            RespondentWeightVariable = string.Empty;
            AttributeModel = new AttributeModel();
            Constraints = new ConstraintInfo();
            TasksNotIncluded = new List<string>();
            CountsSettings = new CbcCountsSettings();
            HbSettings = new CbcHbSettings();
            LatentClassSettings = new CbcLatentClassSettings();
            LogitSettings = new CbcLatentClassSettings();
            // Logit reuses the latent class settings type with its group range pinned so that both
            // the minimum and the maximum are one group.
            LogitSettings.MinGroups.Value = 1;
            LogitSettings.MaxGroups.Value = 1;
            // 0.05 is one of the three values ConfidenceIntervalAsPercentage turns into text; it
            // shows as 95% in the summary.
            InteractionSearchConfidenceInterval = 0.05;
            InteractionSearchHbuFile = string.Empty;
            UtilityScalingMethod = ConjointUtilityScalingMethod.Zero;
            IncludeImportances = true;

            AnalysisType = AnalysisType.CbcCounts;
            // Each new instance gets a fresh GUID. Clone overwrites it with the source's Id, so a
            // copy keeps the identity of the analysis it came from.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Compares settings only. Id, Name, AnalysisType, OrderIndex, LastRun, ExerciseId and
        /// HasNoneParameter are not part of the test, so two analyses of different types with
        /// identical settings are equal. Constraints are compared as their serialized XML strings.
        /// The lists compare element by element in order, so a filter list of a then b differs from
        /// b then a.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CbcExerciseAnalysisModel other &&
                   CountsSettings.Equals(other.CountsSettings) &&
                   LatentClassSettings.Equals(other.LatentClassSettings) &&
                   LogitSettings.Equals(other.LogitSettings) &&
                   HbSettings.Equals(other.HbSettings) &&
                   AttributeModel.Equals(other.AttributeModel) &&
                   XmlSerializer<ConstraintInfo>.WriteToString(Constraints) == XmlSerializer<ConstraintInfo>.WriteToString(other.Constraints) &&
                   RespondentFilters.SequenceEqual(other.RespondentFilters) &&
                   RespondentNumberingMethod == other.RespondentNumberingMethod &&
                   RespondentNumberingVariable == other.RespondentNumberingVariable &&
                   RespondentWeightVariable == other.RespondentWeightVariable &&
                   InteractionSearchConfidenceInterval == other.InteractionSearchConfidenceInterval &&
                   InteractionSearchHbuFile == other.InteractionSearchHbuFile &&
                   TasksNotIncluded.SequenceEqual(other.TasksNotIncluded) &&
                   UtilityScalingMethod == other.UtilityScalingMethod &&
                   IncludeImportances == other.IncludeImportances;
        }

        /// <summary>
        /// Combines the members Equals compares, except Constraints, with the 17/31
        /// multiply-and-add scheme. Leaving a compared member out still keeps equal objects hashing
        /// equal. In the default unchecked context the arithmetic wraps on overflow instead of
        /// throwing. List entries are folded in order and null entries add 0, but the lists
        /// themselves must not be null or the foreach throws.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 31 + CountsSettings.GetHashCode();
            hash = hash * 31 + LogitSettings.GetHashCode();
            hash = hash * 31 + LatentClassSettings.GetHashCode();
            hash = hash * 31 + HbSettings.GetHashCode();
            hash = hash * 31 + AttributeModel.GetHashCode();
            foreach (var filter in RespondentFilters)
            {
                hash = hash * 31 + (filter?.GetHashCode() ?? 0);
            }
            hash = hash * 31 + RespondentNumberingMethod.GetHashCode();
            hash = hash * 31 + (RespondentNumberingVariable?.GetHashCode() ?? 0);
            hash = hash * 31 + (RespondentWeightVariable?.GetHashCode() ?? 0);
            hash = hash * 31 + InteractionSearchConfidenceInterval.GetHashCode();
            hash = hash * 31 + (InteractionSearchHbuFile?.GetHashCode() ?? 0);
            foreach (var task in TasksNotIncluded)
            {
                hash = hash * 31 + (task?.GetHashCode() ?? 0);
            }
            hash = hash * 31 + UtilityScalingMethod.GetHashCode();
            hash = hash * 31 + IncludeImportances.GetHashCode();
            return hash;
        }

        #region IConjointAnalysisModel

        public string RespondentWeightVariable { get; set; }

        /// <summary>
        /// Attribute and level labels plus interactions for this analysis. Initialize, Clone,
        /// UpdateFromClone and the loads replace it with a new object, while HandleInsertAtt,
        /// HandleInsertLev and UpdateAttributeTable change the current one.
        /// </summary>
        public AttributeModel AttributeModel { get; set; }

        /// <summary>
        /// Shown in the summary only for logit, latent class and HB, and only when enabled with at
        /// least one constraint.
        /// </summary>
        public ConstraintInfo Constraints { get; set; }

        /// <summary>
        /// Question names left out of the analysis. Initialize fills it with the exercise's
        /// fixed-task question names, and the summary lists them as excluded tasks.
        /// </summary>
        public List<string> TasksNotIncluded { get; set; }

        /// <summary>
        /// Its summary entries are merged into GetSettingsSummary only when AnalysisType is
        /// CbcCounts; the HB, latent class and logit groups below are used the same way for their
        /// own types.
        /// </summary>
        public CbcCountsSettings CountsSettings { get; set; }

        public CbcHbSettings HbSettings { get; set; }

        public CbcLatentClassSettings LatentClassSettings { get; set; }

        /// <summary>
        /// This varable and its properties/methods are for to Logit only. LatentClassSettings encapsulates all the Latent Class settings.
        /// The AnalysisDialog gui in the Latent Class Exe requires that there be only a single "series" for tabs to be shown in the
        /// KitTabsWindow. The tabs are the output tabs, not the Latent Class tabs. This class variable will allow us to
        /// to keep track of a respondent group count in the akward instance where groups are to be considered by the user.
        /// </summary>
        public CbcLatentClassSettings LogitSettings { get; set; }

        /// <summary>
        /// Gets or set a value indicating the significance level (as a decimal) to be used when performing the interaction search.
        /// Valid values are 0.10, 0.05, or 0.01.
        /// </summary>
        public double InteractionSearchConfidenceInterval { get; set; }

        /// <summary>
        /// Indicates the file from which to pull individual-level utilities for CBC HB to perform an interaction search.
        /// </summary>
        public string InteractionSearchHbuFile { get; set; }

        /// <summary>
        /// Binds the model to an exercise. It records the exercise id, rebuilds the attribute model
        /// from the exercise's attribute manager, and replaces TasksNotIncluded. The new list holds
        /// the name of every CBC question whose name begins with the exercise's fixed-task prefix,
        /// so those questions are excluded by default.
        /// </summary>
        public void Initialize(CbcExercise oEx)
        {
            ExerciseId = oEx.ExerciseId;
            InitializeAttributeInfo(oEx);            

            var strFixedPrefix = QuestionType.CbcFixed.GetQuestionPrefix(oEx.Name);

            // Without a question manager the excluded list becomes empty rather than keeping its
            // old contents. String.StartsWith(string) is case-sensitive and uses the current
            // culture.
            TasksNotIncluded = _lighthouseProject.QuestionManager == null
                ? new List<string>()
                : _lighthouseProject.QuestionManager.Where(q => q.QuestionType.IsCbc() && q.Name.StartsWith(strFixedPrefix)).Select(q => q.Name).ToList();
        }

        /// <summary>
        /// Swaps in a new model built from the exercise's attribute table rather than updating the
        /// current one in place. Load versions 1 and 2 call it only when labels are not yet
        /// initialized.
        /// </summary>
        public void InitializeAttributeInfo(CbcExercise oEx)
        {
            AttributeModel = new AttributeModel(oEx.AttManager.ToAttributeTable());
        }

        /// <summary>
        /// Some attribute update operations that cause changes to the attribute model are handled via incremental
        /// updates (insert, delete, etc.), rather than by overwriting the entire attribute model (such as when the values
        /// on the attribute table are updated). To accommodate, to allow this information to come along, as is appropriate
        /// for the HB model being run and allowed by that model, it is necessary for this conjoint exercise analysis model
        /// object to be explicitly informed when it needs to insert attribute information of this type from the valletec
        /// script model given to it.
        /// </summary>
        public void HandleInsertAtt(LhsConjointAttribute oAttribute, int lAttIdx, AttributeRankOrder enumAttRanking)
        {
            var att = new IAttribute
            {
                Label = oAttribute.GetInternalLabelOrDisplayText(),
                RankOrder = enumAttRanking,
            };

            // Levels are numbered from 1 in their current order; for example, a three-level
            // attribute gets values 1, 2 and 3.
            for (var i = 0; i < oAttribute.Count; i++)
            {
                att.Add(new AttributeLevel(oAttribute[i].GetInternalLabelOrDisplayText(), i + 1));
            }

            AttributeModel.Insert(lAttIdx, att);
        }

        public void HandleInsertLev(int iAttIdx, LhsConjointLevel cLevel, int iInsertIdx)
        {
            // The new level gets value 0, unlike the 1-based numbers HandleInsertAtt assigns, and
            // no other level of the attribute is renumbered here.
            var lev = new AttributeLevel(cLevel.GetInternalLabelOrDisplayText(), 0);
            AttributeModel[iAttIdx].Insert(iInsertIdx, lev);
        }

        /// <summary>
        /// Builds a copy that shares the same project. Lists are rebuilt, AttributeModel goes
        /// through its copy constructor, and Constraints and each of the four settings objects go
        /// through their own Clone, so edits to the copy do not reach these objects in the source.
        /// Strings, enums, numbers, Id and LastRun are copied as values.
        /// </summary>
        public CbcExerciseAnalysisModel Clone()
        {
            // The constructor's defaults, including its fresh Id, are built first and then
            // overwritten by the initializer.
            return new CbcExerciseAnalysisModel(_lighthouseProject)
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
                    HasNoneParameter = HasNoneParameter,
                    UtilityScalingMethod = UtilityScalingMethod,
                    IncludeImportances = IncludeImportances,
                    RespondentWeightVariable = RespondentWeightVariable,
                    AttributeModel = new AttributeModel(AttributeModel),
                    Constraints = Constraints.Clone(),
                    TasksNotIncluded = TasksNotIncluded.Select(x => x).ToList(),
                    CountsSettings = CountsSettings.Clone(),
                    HbSettings = HbSettings.Clone(),
                    LogitSettings = LogitSettings.Clone(),
                    LatentClassSettings = LatentClassSettings.Clone(),
                    InteractionSearchConfidenceInterval = InteractionSearchConfidenceInterval,
                    InteractionSearchHbuFile = InteractionSearchHbuFile,
                };
        }

        /// <summary>
        /// Both explicit interface forms return the typed Clone, so callers through either
        /// interface get the same copy behaviour.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Copies another CBC model's settings into this instance under the same fresh-copy rules
        /// as Clone. This lets an edited clone be written back while this object keeps its own Id,
        /// the one member not taken over. Any other IAnalysisModel type leaves this object
        /// unchanged.
        /// </summary>
        public void UpdateFromClone(IAnalysisModel clone, bool a = true)
        {
            if (clone is CbcExerciseAnalysisModel other)
            {
                Name = other.Name;
                AnalysisType = other.AnalysisType;
                OrderIndex = other.OrderIndex;
                LastRun = other.LastRun;
                ExerciseId = other.ExerciseId;
                RespondentFilters = other.RespondentFilters.Select(x => x).ToList();
                RespondentNumberingMethod = other.RespondentNumberingMethod;
                RespondentNumberingVariable = other.RespondentNumberingVariable;
                HasNoneParameter = other.HasNoneParameter;
                UtilityScalingMethod = other.UtilityScalingMethod;
                IncludeImportances = other.IncludeImportances;
                RespondentWeightVariable = other.RespondentWeightVariable;
                AttributeModel = new AttributeModel(other.AttributeModel);
                Constraints = other.Constraints.Clone();
                TasksNotIncluded = other.TasksNotIncluded.Select(x => x).ToList();
                CountsSettings = other.CountsSettings.Clone();
                HbSettings = other.HbSettings.Clone();
                LogitSettings = other.LogitSettings.Clone();
                LatentClassSettings = other.LatentClassSettings.Clone();
                InteractionSearchConfidenceInterval = other.InteractionSearchConfidenceInterval;
                InteractionSearchHbuFile = other.InteractionSearchHbuFile;
            }
        }

        /// <summary>
        /// Routes the interface comparison to Equals(object), which returns false for any type
        /// other than this class.
        /// </summary>
        bool IEquatable<IAnalysisModel>.Equals(IAnalysisModel other)
        {
            return Equals(other);
        }

        /// <summary>
        /// Flattens the model into string pairs. Each key is built from the caller's key plus a
        /// member name, and the four settings objects add their own entries under sub-keys such as
        /// the CountsSettings one. AttributeModel and Constraints are written through dictionary
        /// Serialize extensions that receive the dependencies.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // The Version entry of "1" belongs to this dictionary format and is separate from the
            // stream's CurrentFileVersion. LoadFromSettingsDictionary does not read it.
            var dictionary = new Dictionary<string, string> { [SerializationSettingHelpers.CreateKey(key, "Version")] = "1", [SerializationSettingHelpers.CreateKey(key, "ExerciseId")] = SerializationSettingHelpers.Serialize(ExerciseId), [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod")] = SerializationSettingHelpers.Serialize(RespondentNumberingMethod), [SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable")] = SerializationSettingHelpers.Serialize(RespondentNumberingVariable), [SerializationSettingHelpers.CreateKey(key, "RespondentFilters")] = SerializationSettingHelpers.Serialize(RespondentFilters) };
            dictionary[SerializationSettingHelpers.CreateKey(key, "RespondentWeightVariable")] = SerializationSettingHelpers.Serialize(RespondentWeightVariable);
            dictionary.Serialize(SerializationSettingHelpers.CreateKey(key, "AttributeModel"), AttributeModel, dependencies);
            dictionary.Serialize(SerializationSettingHelpers.CreateKey(key, "Constraints"), Constraints, dependencies);
            dictionary[SerializationSettingHelpers.CreateKey(key, "TasksNotIncluded")] = SerializationSettingHelpers.Serialize(TasksNotIncluded);
            dictionary.AddRange(CountsSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "CountsSettings"), dependencies));
            dictionary.AddRange(HbSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), dependencies));
            dictionary.AddRange(LatentClassSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LatentClassSettings"), dependencies));
            dictionary.AddRange(LogitSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LogitSettings"), dependencies));
            dictionary[SerializationSettingHelpers.CreateKey(key, "InteractionSearchConfidenceInterval")] = SerializationSettingHelpers.Serialize(InteractionSearchConfidenceInterval);
            dictionary[SerializationSettingHelpers.CreateKey(key, "InteractionSearchHbuFile")] = SerializationSettingHelpers.Serialize(InteractionSearchHbuFile);
            dictionary[SerializationSettingHelpers.CreateKey(key, "HasNoneParameter")] = SerializationSettingHelpers.Serialize(HasNoneParameter);
            dictionary[SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod")] = SerializationSettingHelpers.Serialize(UtilityScalingMethod);
            dictionary[SerializationSettingHelpers.CreateKey(key, "IncludeImportances")] = SerializationSettingHelpers.Serialize(IncludeImportances);
            return dictionary;
        }

        /// <summary>
        /// Reads back the entries ToSettingsDictionary writes. The four settings objects are loaded
        /// in place, while lists, the attribute model and the constraints are replaced with new
        /// objects.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            ExerciseId = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseId"), "");
            // When no ExerciseId is stored, an ExerciseName entry is tried instead. It is resolved
            // through the first dependency when that is an ILighthouseProject; otherwise
            // ExerciseId stays empty.
            if (string.IsNullOrEmpty(ExerciseId))
            {
                var exerciseName = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ExerciseName"), "");
                if (!string.IsNullOrEmpty(exerciseName))
                {
                    var oProject = (dependencies != null ? dependencies.FirstOrDefault() : null) as ILighthouseProject;
                    if (oProject != null)
                    {
                        var exercise = oProject.GetExerciseByName(exerciseName);
                        var exerciseId = exercise.ExerciseId;
                        ExerciseId = exerciseId;
                    }
                }
            }

            RespondentNumberingMethod = SerializationSettingHelpers.Get<RespondentNumberingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingMethod"));
            RespondentNumberingVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "RespondentNumberingVariable"), "");
            RespondentFilters = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "RespondentFilters")).ToList();
            RespondentWeightVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "RespondentWeightVariable"), "");
            AttributeModel = new AttributeModel(settings.GetAttributeModel(SerializationSettingHelpers.CreateKey(key, "AttributeModel"), dependencies));
            Constraints = settings.GetConstraintInfo(SerializationSettingHelpers.CreateKey(key, "Constraints"), dependencies);
            TasksNotIncluded = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "TasksNotIncluded")).ToList();
            CountsSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "CountsSettings"), settings, dependencies);
            HbSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "HbSettings"), settings, dependencies);
            LatentClassSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LatentClassSettings"), settings, dependencies);
            LogitSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "LogitSettings"), settings, dependencies);
            // A missing confidence interval becomes NaN, which matches none of the three values
            // the summary knows and so shows there as an empty string.
            InteractionSearchConfidenceInterval = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "InteractionSearchConfidenceInterval"), double.NaN);
            InteractionSearchHbuFile = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "InteractionSearchHbuFile"), "");
            // Unlike the other reads, this one indexes the dictionary directly. A missing
            // HasNoneParameter key throws KeyNotFoundException, and Convert.ToBoolean throws
            // FormatException on text other than True or False in any letter case.
            HasNoneParameter = Convert.ToBoolean(settings[SerializationSettingHelpers.CreateKey(key, "HasNoneParameter")]);
            UtilityScalingMethod = SerializationSettingHelpers.Get<ConjointUtilityScalingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "UtilityScalingMethod"));
            // A missing entry loads as false, unlike the constructor's default of true.
            IncludeImportances = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeImportances"), false);
        }

        /// <summary>
        /// Reports no errors by returning null rather than an empty sequence, so enumerating the
        /// result directly would throw.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> a = null)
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
        /// Builds the label/value pairs shown for this analysis: first the common entries, then
        /// optional ones guarded by AnalysisType and content, then the entries of the settings
        /// group that matches AnalysisType. An analysis type outside the five CBC types throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IDictionary<string, string> GetSettingsSummary()
        {
            // Loads the filtered respondent list just to count it. Any exception is traced and
            // replaced by the N/A text, so the rest of the summary still builds.
            string GetRespondentCountMatchingFilter()
            {
                try
                {
                    var validRecords = new RespondentRecordList(_lighthouseProject);
                    validRecords.Load(RespondentNumberingMethod, RespondentNumberingVariable, RespondentFilters);
                    return validRecords.Count.ToString();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    return "N/A (Filter errors)";
                }
            }

            // Uses exact double equality, which holds when the stored value came from the same
            // literal. For example, 0.05 gives 95%, while NaN or another value such as 0.2 gives
            // an empty string.
            string ConfidenceIntervalAsPercentage()
            {
                var interactionSearchConfidenceInterval = string.Empty;
                if (InteractionSearchConfidenceInterval == 0.1)
                {
                    interactionSearchConfidenceInterval = "90%";
                }
                else if (InteractionSearchConfidenceInterval == 0.05)
                {
                    interactionSearchConfidenceInterval = "95%";
                }
                else if (InteractionSearchConfidenceInterval == 0.01)
                {
                    interactionSearchConfidenceInterval = "99%";
                }

                return interactionSearchConfidenceInterval;
            }

            // These three entries appear for every analysis type. The exercise name comes from the
            // CBC manager by this model's ExerciseId.
            var retval = new Dictionary<string, string>
            {
                ["Exercise name"] = _lighthouseProject.CbcManager.ExerciseById(ExerciseId).Name,
                ["Filtered respondent count"] = GetRespondentCountMatchingFilter(),
                ["Respondent numbering"] = RespondentNumberingMethod.ToVariableName(RespondentNumberingVariable)
            };

            // The separator starts empty and becomes a comma after the first item, so three
            // attributes produce three summaries joined with no leading comma.
            var attributeSummary = new StringBuilder();
            var separator = "";
            for (var i = 0; i < AttributeModel.Count; i++)
            {
                attributeSummary.Append(separator);
                attributeSummary.Append(AttributeModel.GetAttributeSummary(i));
                separator = ", ";
            }

            // Interaction lines are joined with newlines. Each line names its two attributes by
            // looking up their indexes in the model, so an interaction of attributes 0 and 2
            // labelled Brand and Price reads "Brand x Price".
            var interactionsSummary = new StringBuilder();
            separator = "";
            for (var i = 0; i < AttributeModel.Interactions.Count; i++)
            {
                interactionsSummary.Append(separator);
                var interaction = AttributeModel.Interactions[i];
                interactionsSummary.Append(AttributeModel[interaction.Attribute1].Label + " x " + AttributeModel[interaction.Attribute2].Label);
                separator = "\n";
            }

            // Weighting is not applicable to HB or interaction detection
            if (AnalysisType != AnalysisType.CbcHb && AnalysisType != AnalysisType.CbcInteractionSearch && !string.IsNullOrEmpty(RespondentWeightVariable))
            {
                retval["Weighting variable"] = RespondentWeightVariable;
            }

            if (TasksNotIncluded != null && TasksNotIncluded.Count > 0)
            {
                retval["Excluded tasks"] = string.Join(", ", TasksNotIncluded);
            }

            if (RespondentFilters.Count > 0)
            {
                retval["Respondent filter"] = string.Join(", ", RespondentFilters);
            }

            // Constraints are not applicable to counts or interaction detection
            if (AnalysisType != AnalysisType.CbcCounts && AnalysisType != AnalysisType.CbcInteractionSearch && Constraints.Enabled && Constraints.ConstraintCount > 0)
            {
                retval["Number of constraints"] = Constraints.ConstraintCount.ToString();
            }

            // Attribute summary and interaction summary are not applicable to Counts
            if (AnalysisType != AnalysisType.CbcCounts)
            {
                retval["Attribute information"] = attributeSummary.ToString();
                if (AttributeModel.Interactions.Count > 0)
                {
                    retval["Interactions summary"] = interactionsSummary.ToString();
                }
            }

            // Group summaries are merged with the indexer, so a label already present is
            // overwritten instead of throwing.
            switch (AnalysisType)
            {
                case AnalysisType.CbcCounts:
                    foreach (var kvp in CountsSettings.GetAnalysisSettingsSummary())
                    {
                        retval[kvp.Key] = kvp.Value;
                    }
                    break;
                case AnalysisType.CbcLogit:
                    foreach (var kvp in LogitSettings.GetAnalysisSettingsSummary())
                    {
                        retval[kvp.Key] = kvp.Value;
                    }
                    break;
                case AnalysisType.CbcLatentClass:
                    foreach (var kvp in LatentClassSettings.GetAnalysisSettingsSummary())
                    {
                        retval[kvp.Key] = kvp.Value;
                    }
                    break;
                case AnalysisType.CbcHb:
                    foreach (var kvp in HbSettings.GetAnalysisSettingsSummary())
                    {
                        retval[kvp.Key] = kvp.Value;
                    }
                    break;
                // Interaction search has no settings object of its own. It shows the confidence
                // level as a percentage, and the utility file only when one is set.
                case AnalysisType.CbcInteractionSearch:
                    retval["Confidence interval"] = ConfidenceIntervalAsPercentage();
                    if (!string.IsNullOrEmpty(InteractionSearchHbuFile))
                    {
                        retval["Individual-level utility file"] = InteractionSearchHbuFile;                        
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retval;
        }

        /// <summary>
        /// Resolves the exercise by this model's type and id and casts it to CbcExercise. The
        /// project, the exercise and this model itself, not a copy, go to the analyzer chosen by
        /// AnalysisType. Any other analysis type throws NotImplementedException.
        /// </summary>
        public IAnalyzer CreateAnalyzer()
        {
            var oExercise = (CbcExercise) _lighthouseProject.GetExerciseById(ExerciseType, ExerciseId);
            switch (AnalysisType)
            {
                case AnalysisType.CbcCounts:
                    return new CbcCountsAnalyzer(_lighthouseProject, oExercise, this);
                case AnalysisType.CbcHb:
                    return new CbcHbAnalyzer(_lighthouseProject, oExercise, this);
                case AnalysisType.CbcInteractionSearch:
                    return new CbcInteractionSearchAnalyzer(_lighthouseProject, oExercise, this);
                case AnalysisType.CbcLatentClass:
                    return new CbcLatentClassAnalyzer(_lighthouseProject, oExercise, this);
                case AnalysisType.CbcLogit:
                    return new CbcLogitAnalyzer(_lighthouseProject, oExercise, this);
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion

        #region IExerciseAnalysisModel

        public string ExerciseId { get; set; }

        /// <summary>
        /// Always Cbc; CreateAnalyzer passes it to the exercise lookup.
        /// </summary>
        public ExerciseType ExerciseType => ExerciseType.Cbc;

        public RespondentNumberingMethod RespondentNumberingMethod { get; set; }

        public string RespondentNumberingVariable { get; set; }

        public List<string> RespondentFilters { get; set; }

        #endregion

        #region IConjointAnalysisModel

        /// <summary>
        /// Returns the live model instance, not a copy, so a caller's changes apply to this
        /// analysis. The flag does not change the result here.
        /// </summary>
        public IAttributeModel GetAttributeModel(bool expandSummedPriceToPartWorth = false)
        {
            return AttributeModel;
        }

        /// <summary>
        /// Delegates to the current attribute model rather than replacing it, so the object
        /// GetAttributeModel handed out stays current.
        /// </summary>
        public void UpdateAttributeTable(IAttributeTable updatedAttributeTable, bool updateLevelValues)
        {
            AttributeModel.UpdateAttributeTable(updatedAttributeTable, true, updateLevelValues);
        }

        public bool HasNoneParameter { get; set; }

        public ConjointUtilityScalingMethod UtilityScalingMethod { get; set; }
        public bool IncludeImportances { get; set; }

        #endregion

        /// <summary>
        /// Layout version Save writes. Load accepts 1 through this value and treats anything lower
        /// as a conversion that needs approval.
        /// </summary>
        private const int CurrentFileVersion = 8;

        /// <summary>
        /// Reads the leading version number, then the fields in that version's order. The stream
        /// carries no field names, so each case must consume exactly what that version wrote or
        /// every later read shifts. Versions below 8 need reader.ShouldConvert() to agree,
        /// otherwise ProjectConversionCanceledException stops the load, and a version with no case
        /// throws InvalidFileVersionException. Fields an old layout lacks keep the values they
        /// already had, which after the constructor are its defaults.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            switch (version)
            {
                // Current layout, in exactly the order Save writes. A change to Save has to be
                // mirrored here together with a new version number.
                case 8:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingMethod = (RespondentNumberingMethod)reader.ReadLineInt32();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            RespondentWeightVariable = reader.ReadLine();
                            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(reader.ReadTextBlock());
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            LogitSettings.Load(reader, projectConversion, dependencies);
                            InteractionSearchHbuFile = reader.ReadLine();
                            InteractionSearchConfidenceInterval = reader.ReadLineDouble();
                            UtilityScalingMethod = reader.ReadLine().FromString<ConjointUtilityScalingMethod>();
                            IncludeImportances = reader.ReadLineBoolean();
                        };
                        fn.Invoke();
                        break;
                    }
                // Versions 7 down to 3 skip the old logit block and add a conversion note, leaving
                // LogitSettings at its one-group default. They read the weight variable before the
                // filters and latent class before HB, the reverse of version 8, and carry no
                // numbering method, scaling method or importances flag.
                case 7:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            reader.ReadTextBlock();
                            projectConversion.AddConversionNote("CBC/Logit settings from previous versions are not brought in and have been reset.");
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(reader.ReadTextBlock());
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                            InteractionSearchHbuFile = reader.ReadLine();
                            InteractionSearchConfidenceInterval = reader.ReadLineDouble();
                        };
                        fn.Invoke();
                        break;
                    }
                // Same as versions 5 and 7, but six trailing lists follow that are read only to
                // move past them.
                case 6:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            reader.ReadTextBlock(); // old logit info
                            projectConversion.AddConversionNote("CBC/Logit settings from previous versions are not brought in and have been reset.");
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(reader.ReadTextBlock());
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                            InteractionSearchHbuFile = reader.ReadLine();
                            InteractionSearchConfidenceInterval = reader.ReadLineDouble();
                            reader.ReadLineList(); // AttributeOrder1
                            reader.ReadLineList(); // AttributeOrder2
                            reader.ReadLineList(); // AttributeOrder3
                            reader.ReadLineList(); // AttributeOrder4
                            reader.ReadLineList(); // AttributeOrder5
                            reader.ReadLineList(); // AttributeOrder6
                        };
                        fn.Invoke();
                        break;
                    }
                case 5:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            reader.ReadTextBlock(); // old Logit info
                            projectConversion.AddConversionNote("CBC/Logit settings from previous versions are not brought in and have been reset.");
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(reader.ReadTextBlock());
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                            InteractionSearchHbuFile = reader.ReadLine();
                            InteractionSearchConfidenceInterval = reader.ReadLineDouble();
                        };
                        fn.Invoke();
                        break;
                    }
                // The attribute table here is in the older AttributeTable XML shape and goes
                // through ReadAttributeTableNew instead of being deserialized directly.
                case 4:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            reader.ReadTextBlock(); // old Logit info
                            projectConversion.AddConversionNote("CBC/Logit settings from previous versions are not brought in and have been reset.");
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            var attTableString = reader.ReadTextBlock();
                            AttributeModel = ReadAttributeTableNew(attTableString);
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                            InteractionSearchHbuFile = reader.ReadLine();
                            InteractionSearchConfidenceInterval = reader.ReadLineDouble();
                        };
                        fn.Invoke();
                        break;
                    }
                // Version 3 ends after the constraints, so the interaction search file and
                // confidence interval keep their current values.
                case 3:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);
                            reader.ReadTextBlock(); // old Logit info
                            projectConversion.AddConversionNote("CBC/Logit settings from previous versions are not brought in and have been reset.");
                            LatentClassSettings.Load(reader, projectConversion, dependencies);
                            HbSettings.Load(reader, projectConversion, dependencies);
                            var attTableString = reader.ReadTextBlock();
                            AttributeModel = ReadAttributeTableNew(attTableString);
                            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(reader.ReadTextBlock());
                        };
                        fn.Invoke();
                        break;
                    }
                // Version 2 carries no attribute model. An integer after the id is read and
                // discarded, and the attribute model is rebuilt from the CbcExercise the
                // conversion cached under "CbcExercise_" plus the id.
                case 2:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            reader.ReadLineInt32();
                            RespondentNumberingVariable = reader.ReadLine();
                            RespondentWeightVariable = reader.ReadLine();
                            RespondentFilters = reader.ReadLineList();
                            TasksNotIncluded = reader.ReadLineList();
                            CountsSettings.Load(reader, projectConversion, dependencies);

                            // When the cache yields no exercise, oEx is null and the attribute
                            // model is left as it was.
                            projectConversion.TryGetConversionCacheItem("CbcExercise_" + ExerciseId, out CbcExercise oEx);

                            // We have to avoid these old nested object type contents from blowing away the updated attribute model.
                            if (!AttributeModel.AreAttributeLabelsInitialized() && oEx != null)
                            {
                                InitializeAttributeInfo(oEx);
                            }
                        };
                        fn.Invoke();
                        break;
                    }
                // The smallest layout: besides the id and numbering variable it only skips three
                // integers, and the attribute model comes from the cached exercise as in version
                // 2.
                case 1:
                    {
                        Action fn = () =>
                        {
                            ExerciseId = reader.ReadLine();
                            reader.ReadLineInt32(); // Exercise Type
                            RespondentNumberingVariable = reader.ReadLine();
                            reader.ReadLineInt32(); // Number Count To  
                            reader.ReadLineInt32(); // Number Count By
                            projectConversion.TryGetConversionCacheItem("CbcExercise_" + ExerciseId, out CbcExercise oEx);

                            // We have to avoid these old nested object type contents from blowing away the updated attribute model.
                            if (!AttributeModel.AreAttributeLabelsInitialized() && oEx != null)
                            {
                                InitializeAttributeInfo(oEx);
                            }
                        };
                        fn.Invoke();
                        break;
                    }
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Migrates old attribute table XML by renaming its element tags to the 2206 names, so
        /// XmlSerializer maps them onto AttributeTable2206, which then converts itself to an
        /// AttributeModel. The first Replace has no closing bracket, so an opening tag with XML
        /// attributes is still renamed, while only bare Attribute tags with no XML attributes are
        /// renamed.
        /// </summary>
        internal static AttributeModel ReadAttributeTableNew(string attTableString)
        {
            // Yep, this is ugly, but this is only old information that is internally
            // converted and migrated.
            attTableString = attTableString.Replace("<AttributeTable", "<AttributeTable2206");
            attTableString = attTableString.Replace("</AttributeTable>", "</AttributeTable2206>");
            attTableString = attTableString.Replace("<Attribute>", "<Attribute2206>");
            attTableString = attTableString.Replace("</Attribute>", "</Attribute2206>");
            var att = XmlSerializer<AttributeTable2206>.ReadFromString(attTableString);
            return att.ToAttributeModel();
        }

        /// <summary>
        /// Writes the version 8 layout field by field in the exact order case 8 of Load reads it
        /// back. HasNoneParameter, Id, Name, AnalysisType, OrderIndex and LastRun are not part of
        /// this stream.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExerciseId);
            writer.WriteLine((int)RespondentNumberingMethod);
            writer.WriteLine(RespondentNumberingVariable);
            writer.WriteLineList(RespondentFilters);
            writer.WriteLine(RespondentWeightVariable);
            writer.WriteTextBlock(XmlSerializer<AttributeModel>.WriteToString(AttributeModel));
            writer.WriteTextBlock(XmlSerializer<ConstraintInfo>.WriteToString(Constraints));
            writer.WriteLineList(TasksNotIncluded);
            // Each settings object writes its own block in the order counts, HB, latent class,
            // logit, matching the reads in case 8 of Load.
            CountsSettings.Save(writer, dependencies);
            HbSettings.Save(writer, dependencies);
            LatentClassSettings.Save(writer, dependencies);
            LogitSettings.Save(writer, dependencies);
            writer.WriteLine(InteractionSearchHbuFile);
            // Written after the file name, the order every layout from version 4 onward reads
            // them.
            writer.WriteLine(InteractionSearchConfidenceInterval);
            // Stored as the enum member's name and read back with FromString, so renaming an enum
            // member stops saved files from loading that value.
            writer.WriteLine(UtilityScalingMethod.ToString());
            writer.WriteLine(IncludeImportances);
        }
    }
}
