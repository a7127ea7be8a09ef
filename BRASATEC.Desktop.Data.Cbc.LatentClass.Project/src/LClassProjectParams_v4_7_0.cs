/*
 * Reads Latent Class settings stored in an older layout and upgrades them to LClassProjectParams.
 * In this layout each numeric or boolean option is an object with a single Value, and the CBC data
 * section uses its own nested enums and task items. ToProjectParams copies each Value into the
 * live settings and upgrades CBC data through CompatibilityCBCData.ToCurrentVersion.
 * ToCurrentVersion maps every legacy enum member by name to its Cbc counterpart and converts each
 * task item. Any enum value outside the listed members throws NotImplementedException, so the
 * whole upgrade fails rather than guessing a mapping.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// Parameters for Latent Class analysis
    /// </summary>
    public class LClassProjectParams_v4_7_0
    {
        /// <summary>
        /// Has no initializer, and ToProjectParams calls the instance method ToCurrentVersion on
        /// it, so a null here ends the upgrade with a NullReferenceException.
        /// </summary>
        public CompatibilityCBCData CBCData { get; set; }
        public DemographicData DemographicData { get; set; }
        public SerializableAttributeModel AttributeTable { get; set; }

        /// <summary>
        /// Wrappers are created up front, so one that is never assigned still yields a Value of 0,
        /// and ToProjectParams passes that 0 into the matching live setting.
        /// </summary>
        public CompatibilityIntegerSetting MinGroups { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting MaxGroups { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting NumReplications { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting MaxIterations { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityDoubleSetting ConvergenceLimit { get; set; } = new CompatibilityDoubleSetting();
        public CompatibilityDoubleSetting TaskWeight { get; set; } = new CompatibilityDoubleSetting();
        /// <summary>
        /// A boolean wrapper that is never assigned reads as false, although the live default for
        /// EstimateNoneIfPresent is true.
        /// </summary>
        public CompatibilityBooleanSetting EstimateNoneIfPresent { get; set; } = new CompatibilityBooleanSetting();

        /// <summary>
        /// BestWorst settings
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

        public ConstraintInfo ConstraintList { get; set; }

        /// <summary>
        /// Scale constraints
        /// </summary>
        public CompatibilityBooleanSetting UseScaleConstraints { get; set; } = new CompatibilityBooleanSetting();

        /// <summary>
        /// Respondent filter settings.
        /// </summary>
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList { get; set; }

        public RespondentWeightInfo.RespondentWeightInfo RespondentWeightInfo { get; set; }

        public CompatibilityBooleanSetting ReportStandardErrors { get; set; } = new CompatibilityBooleanSetting();
        public CompatibilityBooleanSetting TabulateSolutions { get; set; } = new CompatibilityBooleanSetting();
        public CompatibilityBooleanSetting DisplayRescaledUtils { get; set; } = new CompatibilityBooleanSetting();
        public CompatibilityIntegerSetting RandomSeed { get; set; } = new CompatibilityIntegerSetting();

        public string Notes { get; set; }

        /// <summary>
        /// Builds the live settings the same way as the newer serializable form: the nested
        /// initializers set Value on the setting objects that LClassProjectParams creates. The
        /// differences are that each source value is read through its wrapper's Value and that CBC
        /// data is upgraded rather than assigned.
        /// </summary>
        public LClassProjectParams ToProjectParams()
        {
            var projectParams = new LClassProjectParams
            {
                CBCData = CBCData.ToCurrentVersion(),
                DemographicData = DemographicData,
                AttributeModel = AttributeTable.ToAttributeModel(),
                MinGroups =
                {
                    Value = MinGroups.Value
                },
                MaxGroups =
                {
                    Value = MaxGroups.Value
                },
                NumReplications =
                {
                    Value = NumReplications.Value
                },
                MaxIterations =
                {
                    Value = MaxIterations.Value
                },
                ConvergenceLimit =
                {
                    Value = ConvergenceLimit.Value
                },
                TaskWeight =
                {
                    Value = TaskWeight.Value
                },
                EstimateNoneIfPresent =
                {
                    Value = EstimateNoneIfPresent.Value
                },
                BestWorstTaskType = BestWorstTaskType,
                ConstraintList = ConstraintList,
                UseScaleConstraints =
                {
                    Value = UseScaleConstraints.Value
                },
                RespondentFilterList = RespondentFilterList,
                RespondentWeightInfo = RespondentWeightInfo,
                ReportStandardErrors =
                {
                    Value = ReportStandardErrors.Value
                },
                TabulateSolutions =
                {
                    Value = TabulateSolutions.Value
                },
                DisplayRescaledUtils =
                {
                    Value = DisplayRescaledUtils.Value
                },
                RandomSeed =
                {
                    Value = RandomSeed.Value
                },
                Notes = Notes
            };

            return projectParams;
        }

        public class CompatibilityDoubleSetting
        {
            public double Value { get; set; }
        }

        public class CompatibilityIntegerSetting
        {
            public int Value { get; set; }
        }

        public class CompatibilityBooleanSetting
        {
            public bool Value { get; set; }
        }

        /// <summary>
        /// XmlType gives this class the type name ChoiceTaskListItem, so that name is what
        /// XmlSerializer uses for it instead of the class name.
        /// </summary>
        [XmlType(TypeName = "ChoiceTaskListItem")]
        public class CompatibilityChoiceTaskListItem
        {
            public string TaskLabel { get; set; }
            public CompatibilityChoiceTaskType TaskType { get; set; }
            public bool IncludeTask { get; set; }

            /// <summary>
            /// Called for each element by CompatibilityCBCData.ToCurrentVersion. It copies the
            /// label and include flag and maps TaskType by member name. Random becomes
            /// CbcChoiceTaskType.Random; any value outside Random and Fixed, such as an enum cast
            /// from 2, throws NotImplementedException.
            /// </summary>
            internal CbcChoiceTaskListItem ToChoiceTaskListItem()
            {
                return new CbcChoiceTaskListItem
                {
                    TaskLabel = TaskLabel,
                    TaskType = TaskType switch
                    {
                        CompatibilityChoiceTaskType.Random => CbcChoiceTaskType.Random,
                        CompatibilityChoiceTaskType.Fixed => CbcChoiceTaskType.Fixed,
                        _ => throw new NotImplementedException()
                    },
                    IncludeTask = IncludeTask
                };
            }
        }

        /// <summary>
        /// Older shape of the CBC data section, whose enums and task items are converted one by one
        /// in ToCurrentVersion.
        /// </summary>
        public class CompatibilityCBCData
        {
            public DataFileTypes DataFileType { get; set; }
            public string DataFile { get; set; }
            public string RespondentFile { get; set; }

            public CompatibilityChoiceTaskResponseType ResponseType { get; set; }
            public CompatibilityChoiceTaskNoneOption NoneType { get; set; }
            /// <summary>
            /// ToCurrentVersion calls Select on this array, so a null array makes the upgrade throw
            /// ArgumentNullException.
            /// </summary>
            public CompatibilityChoiceTaskListItem[] TaskInfoList { get; set; }

            /// <summary>
            /// Copies the file type and both file paths unchanged and maps the response and
            /// none-option enums by member name. PerConcept becomes
            /// CbcChoiceTaskResponseType.PerConcept, and DualResponse becomes
            /// CbcChoiceTaskNoneOption.DualResponse. It converts each task item into a new array in
            /// the same order. CBCData members not set here keep the values the CBCData constructor
            /// gives them.
            /// </summary>
            public CBCData ToCurrentVersion()
            {
                return new CBCData
                {
                    DataFileType = DataFileType,
                    DataFile = DataFile,
                    RespondentFile = RespondentFile,
                    ResponseType = ResponseType switch
                    {
                        CompatibilityChoiceTaskResponseType.PerTask => CbcChoiceTaskResponseType.PerTask,
                        CompatibilityChoiceTaskResponseType.PerConcept => CbcChoiceTaskResponseType.PerConcept,
                        CompatibilityChoiceTaskResponseType.PerContext => CbcChoiceTaskResponseType.PerContext,
                        CompatibilityChoiceTaskResponseType.BestWorst => CbcChoiceTaskResponseType.BestWorst,
                        _ => throw new NotImplementedException()
                    },
                    NoneType = NoneType switch
                    {
                        CompatibilityChoiceTaskNoneOption.NotPresent => CbcChoiceTaskNoneOption.NotPresent,
                        CompatibilityChoiceTaskNoneOption.Present => CbcChoiceTaskNoneOption.Present,
                        CompatibilityChoiceTaskNoneOption.DualResponse => CbcChoiceTaskNoneOption.DualResponse,
                        _ => throw new NotImplementedException()
                    },
                    TaskInfoList = TaskInfoList.Select(x => x.ToChoiceTaskListItem()).ToArray()
                };
            }
        }

        /// <summary>
        /// Each member needs a matching arm in ToCurrentVersion; a member added without one makes
        /// the upgrade throw NotImplementedException.
        /// </summary>
        public enum CompatibilityChoiceTaskResponseType
        {
            PerTask,
            PerConcept,
            PerContext,
            BestWorst,
        }

        /// <summary>
        /// Matched by name to CbcChoiceTaskNoneOption in ToCurrentVersion; any other value throws.
        /// </summary>
        public enum CompatibilityChoiceTaskNoneOption
        {
            NotPresent,

            Present,

            /// <summary>
            /// Include none as second choice
            /// </summary>
            DualResponse,
        }

        /// <summary>
        /// Matched by name to CbcChoiceTaskType in ToChoiceTaskListItem; any other value throws.
        /// </summary>
        public enum CompatibilityChoiceTaskType
        {
            /// <summary>
            /// Random
            /// </summary>
            Random,

            /// <summary>
            /// Fixed
            /// </summary>
            Fixed,
        }

    }
}
