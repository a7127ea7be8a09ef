/*
 * Converts Latent Class analysis settings between a plain-property form meant for saving and the
 * live form, whose numeric and boolean options are setting objects created by field initializers.
 * ToProjectParams builds the live form by writing each plain value into the Value of the setting
 * object that the new LClassProjectParams already holds. ToSerializableParams reads each Value
 * back out into a plain property. The attribute model goes through SerializableAttributeModel in
 * both directions. Constraint, best-worst, filter and weight objects are assigned by reference
 * each way, so both forms share those instances after a conversion.
 */
using System;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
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
    public class LClassProjectParams_v4_8_0
    {
        public CBCData CBCData { get; set; }
        public DemographicData DemographicData { get; set; }
        /// <summary>
        /// Only ToProjectParams reads this, through ToAttributeModel; unlike CBCData in the reverse
        /// conversion, no fallback is applied when it is null.
        /// </summary>
        public SerializableAttributeModel AttributeTable { get; set; }

        /// <summary>
        /// Plain copies of the bounded settings in LClassProjectParams; this class checks no range,
        /// so each value is handed unchanged to the matching setting's Value.
        /// </summary>
        public int MinGroups { get; set; }
        public int MaxGroups { get; set; }
        public int NumReplications { get; set; }
        public int MaxIterations { get; set; }
        public double ConvergenceLimit { get; set; }
        public double TaskWeight { get; set; }
        public bool EstimateNoneIfPresent { get; set; }

        /// <summary>
        /// BestWorst settings
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

        /// <summary>
        /// Assigned as-is by ToProjectParams, so a null here replaces the live form's default
        /// ConstraintInfo with null.
        /// </summary>
        public ConstraintInfo ConstraintList { get; set; }

        /// <summary>
        /// Scale constraints
        /// </summary>
        public bool UseScaleConstraints { get; set; }

        /// <summary>
        /// Respondent filter settings.
        /// </summary>
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList { get; set; }

        public RespondentWeightInfo.RespondentWeightInfo RespondentWeightInfo { get; set; }

        public bool ReportStandardErrors { get; set; }
        public bool TabulateSolutions { get; set; }
        public bool DisplayRescaledUtils { get; set; }
        public int RandomSeed { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// The nested initializers such as MinGroups = { Value = MinGroups } create no new setting
        /// objects. They set Value on the instances from LClassProjectParams' field initializers,
        /// so those setting objects stay in place and only their Value changes.
        /// </summary>
        public LClassProjectParams ToProjectParams()
        {
            // The reference-typed members below are assigned directly. A null in any of them, for
            // example RespondentFilterList, overwrites the non-null default that
            // LClassProjectParams creates for that field.
            var projectParams = new LClassProjectParams
            {
                CBCData = CBCData,
                DemographicData = DemographicData,
                AttributeModel = AttributeTable.ToAttributeModel(),
                MinGroups =
                {
                    Value = MinGroups
                },
                MaxGroups =
                {
                    Value = MaxGroups
                },
                NumReplications =
                {
                    Value = NumReplications
                },
                MaxIterations =
                {
                    Value = MaxIterations
                },
                ConvergenceLimit =
                {
                    Value = ConvergenceLimit
                },
                TaskWeight =
                {
                    Value = TaskWeight
                },
                EstimateNoneIfPresent =
                {
                    Value = EstimateNoneIfPresent
                },
                BestWorstTaskType = BestWorstTaskType,
                ConstraintList = ConstraintList,
                UseScaleConstraints =
                {
                    Value = UseScaleConstraints
                },
                RespondentFilterList = RespondentFilterList,
                RespondentWeightInfo = RespondentWeightInfo,
                ReportStandardErrors =
                {
                    Value = ReportStandardErrors
                },
                TabulateSolutions =
                {
                    Value = TabulateSolutions
                },
                DisplayRescaledUtils =
                {
                    Value = DisplayRescaledUtils
                },
                RandomSeed =
                {
                    Value = RandomSeed
                },
                Notes = Notes
            };

            return projectParams;
        }
    }

    /// <summary>
    /// Parameters for Latent Class analysis
    /// </summary>
    public class LClassProjectParams
    {
        /// <summary>
        /// Live settings; every reference field except BestWorstTaskType starts non-null, so a
        /// freshly built instance can be serialized without null checks on those fields.
        /// </summary>
        public CBCData CBCData = new CBCData();

        public DemographicData DemographicData = new DemographicData();
        public AttributeModel AttributeModel = new AttributeModel();

        /// <summary>
        /// Each bounded setting takes three constructor arguments, for example 1, 1, 100 for
        /// MinGroups; ToProjectParams changes only their Value.
        /// </summary>
        public IntegerSetting MinGroups = new IntegerSetting(1, 1, 100);
        public IntegerSetting MaxGroups = new IntegerSetting(5, 1, 100);
        public IntegerSetting NumReplications = new IntegerSetting(10, 1, 1000);
        public IntegerSetting MaxIterations = new IntegerSetting(100, 1, 10000);
        public DoubleSetting ConvergenceLimit = new DoubleSetting(.001, 0.00001, 1.0);
        public DoubleSetting TaskWeight = new DoubleSetting(1.0, 1.0, 10.0);
        public BooleanSetting EstimateNoneIfPresent = new BooleanSetting(true);

        /// <summary>
        /// BestWorst settings
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType;

        /// <summary>
        /// This object and the filter and weight objects below are passed by reference into the
        /// serializable form by ToSerializableParams, not through Clone.
        /// </summary>
        public ConstraintInfo ConstraintList = new ConstraintInfo();

        /// <summary>
        /// Scale constraints
        /// </summary>
        public BooleanSetting UseScaleConstraints = new BooleanSetting(false);

        /// <summary>
        /// Respondent filter settings.
        /// </summary>
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList = new RespondentFilterInfo.RespondentFilterInfo();

        public RespondentWeightInfo.RespondentWeightInfo RespondentWeightInfo = new RespondentWeightInfo.RespondentWeightInfo();

        public BooleanSetting ReportStandardErrors = new BooleanSetting(false);
        public BooleanSetting TabulateSolutions = new BooleanSetting(false);
        public BooleanSetting DisplayRescaledUtils = new BooleanSetting(true);
        public IntegerSetting RandomSeed = new IntegerSetting(1, 0, 10000);

        /// <summary>
        /// Starts empty, but ToProjectParams replaces it with whatever Notes the serialized form
        /// held, including null.
        /// </summary>
        public string Notes = String.Empty;

        /// <summary>
        /// Unwraps every setting object to its Value. CBCData and DemographicData go through Clone,
        /// and a null one becomes a new default instance. The attribute model is wrapped in a new
        /// SerializableAttributeModel. Constraint, best-worst, filter and weight objects are handed
        /// over as the same references.
        /// </summary>
        public LClassProjectParams_v4_8_0 ToSerializableParams()
        {
            return new LClassProjectParams_v4_8_0()
            {
                CBCData = CBCData?.Clone() ?? new CBCData(),
                DemographicData = DemographicData?.Clone() ?? new DemographicData(),
                AttributeTable = new SerializableAttributeModel(AttributeModel),
                MinGroups = MinGroups.Value,
                MaxGroups = MaxGroups.Value,
                NumReplications = NumReplications.Value,
                MaxIterations = MaxIterations.Value,
                ConvergenceLimit = ConvergenceLimit.Value,
                TaskWeight = TaskWeight.Value,
                EstimateNoneIfPresent = EstimateNoneIfPresent.Value,
                BestWorstTaskType = BestWorstTaskType,
                ConstraintList = ConstraintList,
                UseScaleConstraints = UseScaleConstraints.Value,
                RespondentFilterList = RespondentFilterList,
                RespondentWeightInfo = RespondentWeightInfo,
                ReportStandardErrors = ReportStandardErrors.Value,
                TabulateSolutions = TabulateSolutions.Value,
                DisplayRescaledUtils = DisplayRescaledUtils.Value,
                RandomSeed = RandomSeed.Value,
                Notes = Notes
            };
        }
    }
}
