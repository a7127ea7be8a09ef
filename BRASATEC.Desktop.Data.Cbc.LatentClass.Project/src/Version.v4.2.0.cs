/*
 * Holds latent class project settings in an intermediate layout and converts them to the current
 * LClassProjectParams. Data file details sit in a compatibility class with its own file-type enum,
 * which ToCBCData maps onto the current DataFileInfo types. Scalar settings are wrapped in small
 * Value classes. ToProjectParams unwraps them into the new params. The nested constraint, filter,
 * weight and demographic objects are assigned as they are.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
	public class LClassProjectParams_v4_2_0
	{
		public class CompatibilityCBCData
		{
			public enum DataFileTypes
			{
				/// <summary>
				/// This enum has four members, and the first two both map to the single
				/// LegacyChoice type in ToCBCData.
				/// </summary>
				LegacyCho,
				LegacyChoice,
				SingleCSV,
				DualCSV
			}

			public DataFileTypes DataFileType { get; set; }

			public string DataFile { get; set; }

			public string RespondentFile { get; set; }

			public CbcChoiceTaskResponseType ResponseType { get; set; }

			public CbcChoiceTaskNoneOption NoneType { get; set; }

			/// <summary>
			/// This is an array, so the CBCData built by ToCBCData refers to the same task array
			/// rather than a new one.
			/// </summary>
			public CbcChoiceTaskListItem[] TaskInfoList { get; set; }

			public CBCData ToCBCData()
			{
				CBCData cBCData = new CBCData
				{
					DataFile = DataFile,
					RespondentFile = RespondentFile,
					ResponseType = ResponseType,
					NoneType = NoneType,
					TaskInfoList = TaskInfoList
				};
				// A DataFileType outside the four listed members leaves cBCData.DataFileType at
				// the value the CBCData initializer gave it.
				switch (DataFileType)
				{
				case DataFileTypes.LegacyCho:
				case DataFileTypes.LegacyChoice:
					cBCData.DataFileType = DataFileInfo.DataFileTypes.LegacyChoice;
					break;
				case DataFileTypes.SingleCSV:
					cBCData.DataFileType = DataFileInfo.DataFileTypes.SingleCSV;
					break;
				case DataFileTypes.DualCSV:
					cBCData.DataFileType = DataFileInfo.DataFileTypes.DualCSV;
					break;
				}
				return cBCData;
			}
		}

		/// <summary>
		/// These wrappers keep the setting shape of the current params, so each can be copied
		/// through its Value.
		/// </summary>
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

		public CompatibilityCBCData CBCData { get; set; }

		public DemographicData DemographicData { get; set; }

		public SerializableAttributeModel AttributeTable { get; set; }

		/// <summary>
		/// Every wrapper is created here, so a setting missing from stored data reads as 0, 0.0 or
		/// false instead of null.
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
		/// CBCData and AttributeTable must be non-null, because both are converted here. The other
		/// object properties are assigned without any check.
		/// </summary>
		public LClassProjectParams ToProjectParams()
		{
			LClassProjectParams lClassProjectParams = new LClassProjectParams
			{
				CBCData = CBCData.ToCBCData(),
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
			// These objects are handed over directly, not rebuilt. Any null stored here reaches
			// the new params as null.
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
