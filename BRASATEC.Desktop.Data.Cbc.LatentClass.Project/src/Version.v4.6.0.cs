/*
 * Holds latent class project settings in a later layout and converts them to the current
 * LClassProjectParams. The data file settings already use the current CBCData type, so they pass
 * through without conversion. The attribute table is serialized separately and is converted with
 * ToAttributeModel. The scalar settings sit in small Value wrappers, and ToProjectParams copies
 * each Value into the matching setting on the new params.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
	public class LClassProjectParams_v4_6_0
	{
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
		/// This is the current CBCData type, so ToProjectParams assigns it directly with no
		/// file-type mapping.
		/// </summary>
		public CBCData CBCData { get; set; }

		public DemographicData DemographicData { get; set; }

		public SerializableAttributeModel AttributeTable { get; set; }

		/// <summary>
		/// Created up front, so absent settings read as 0, 0.0 or false, and the unwrapping in
		/// ToProjectParams does not meet a null wrapper.
		/// </summary>
		public CompatibilityIntegerSetting MinGroups { get; set; } = new CompatibilityIntegerSetting();


		public CompatibilityIntegerSetting MaxGroups { get; set; } = new CompatibilityIntegerSetting();


		public CompatibilityIntegerSetting NumReplications { get; set; } = new CompatibilityIntegerSetting();


		public CompatibilityIntegerSetting MaxIterations { get; set; } = new CompatibilityIntegerSetting();


		public CompatibilityDoubleSetting ConvergenceLimit { get; set; } = new CompatibilityDoubleSetting();


		public CompatibilityDoubleSetting TaskWeight { get; set; } = new CompatibilityDoubleSetting();


		public CompatibilityBooleanSetting EstimateNoneIfPresent { get; set; } = new CompatibilityBooleanSetting();


		public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

		public ConstraintInfo ConstraintList { get; set; }

		public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList { get; set; }

		public RespondentWeightInfo.RespondentWeightInfo RespondentWeightInfo { get; set; }

		public CompatibilityBooleanSetting ReportStandardErrors { get; set; } = new CompatibilityBooleanSetting();


		public CompatibilityBooleanSetting TabulateSolutions { get; set; } = new CompatibilityBooleanSetting();


		public CompatibilityBooleanSetting DisplayRescaledUtils { get; set; } = new CompatibilityBooleanSetting();


		public CompatibilityIntegerSetting RandomSeed { get; set; } = new CompatibilityIntegerSetting();


		public string Notes { get; set; }

		/// <summary>
		/// AttributeTable must be non-null because ToAttributeModel is called on it. CBCData,
		/// DemographicData and the list and weight objects are assigned as they are.
		/// </summary>
		public LClassProjectParams ToProjectParams()
		{
			LClassProjectParams lClassProjectParams = new LClassProjectParams
			{
				CBCData = CBCData,
				DemographicData = DemographicData,
				AttributeModel = AttributeTable.ToAttributeModel()
			};
			lClassProjectParams.MinGroups.Value = MinGroups.Value;
			lClassProjectParams.MaxGroups.Value = MaxGroups.Value;
			lClassProjectParams.NumReplications.Value = NumReplications.Value;
			lClassProjectParams.MaxIterations.Value = MaxIterations.Value;
			lClassProjectParams.ConvergenceLimit.Value = ConvergenceLimit.Value;
			lClassProjectParams.TaskWeight.Value = TaskWeight.Value;
			lClassProjectParams.EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Value;
			lClassProjectParams.BestWorstTaskType = BestWorstTaskType;
			// A null here stays null in the new params, because no default is put in its place.
			lClassProjectParams.ConstraintList = ConstraintList;
			lClassProjectParams.RespondentFilterList = RespondentFilterList;
			lClassProjectParams.RespondentWeightInfo = RespondentWeightInfo;
			lClassProjectParams.ReportStandardErrors.Value = ReportStandardErrors.Value;
			lClassProjectParams.TabulateSolutions.Value = TabulateSolutions.Value;
			lClassProjectParams.DisplayRescaledUtils.Value = DisplayRescaledUtils.Value;
			lClassProjectParams.RandomSeed.Value = RandomSeed.Value;
			lClassProjectParams.Notes = Notes;
			return lClassProjectParams;
		}
	}
}
