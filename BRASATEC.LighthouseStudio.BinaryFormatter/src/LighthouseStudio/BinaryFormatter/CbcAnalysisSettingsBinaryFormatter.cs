/*
 * Stores the full set of CBC analysis settings for binary serialization, using three storage
 * styles: plain values and lists added directly, nested settings objects, and LogitSettings,
 * AttributeModel and Constraints written as XML strings through XmlSerializer<T>. A version number
 * is written first. The reader treats a missing version as 1 and reads the Logit and IST
 * file-option lists only when the version is above 1, so older streams load with those six lists
 * left at their empty defaults. The core fields are read inside one try block that turns any
 * failure into a general exception.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Shared.Serialization.Binary;
using BRASATEC.Data.XmlSerializers.Core;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[Serializable]
	public class CbcAnalysisSettingsBinaryFormatter : ISerializable
	{
		#region Const and Fields
		/// <summary>
		/// A stream at version 2 or above carries the Logit and IST file-option entries. Any new
		/// field written in GetObjectData needs a higher number here and a matching version check
		/// in the constructor, so that streams lacking it still load.
		/// </summary>
		private const int CurrentVersion = 2;

		#endregion

		#region Public Properties

		public int ExerciseId { get; set; }
		public AttributeModelBinaryFormatter AttributeModel { get; set; } = new AttributeModelBinaryFormatter();
		public double ConfidenceInterval { get; set; }
		public ConstraintInfoBinaryFormatter Constraints { get; set; } = new ConstraintInfoBinaryFormatter();
		public string HbuFile { get; set; }
		public string NumberingField { get; set; }
		public string WeightField { get; set; }
		public List<string> Filters { get; set; } = new List<string>();
		public List<ReportFileOptionsBinaryFormatter> ISTSelectedFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();
		public List<UtilityFileOptionsBinaryFormatter> ISTSelectedFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();
		public List<MiscFileOptionsBinaryFormatter> ISTSelectedFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();
		public List<string> TasksNotIncluded { get; set; } = new List<string>();
		public CbcCountsReportSettingsBinaryFormatter CountsReportSettings { get; set; } = new CbcCountsReportSettingsBinaryFormatter();
		public LogitProjectSettingsBinaryFormatter LogitSettings { get; set; } = new LogitProjectSettingsBinaryFormatter();
		public List<ReportFileOptionsBinaryFormatter> LogitSelectedFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();
		public List<UtilityFileOptionsBinaryFormatter> LogitSelectedFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();
		public List<MiscFileOptionsBinaryFormatter> LogitSelectedFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();
		public LatentClassSettingsBinaryFormatter LatentClassSettings { get; set; } = new LatentClassSettingsBinaryFormatter();
		public HbSettingsBinaryFormatter HBSettings { get; set; } = new HbSettingsBinaryFormatter(); 
		#endregion

		#region Constructor

		public CbcAnalysisSettingsBinaryFormatter()
		{
		}

		/// <summary>
		/// Chaining to this() gives every list a non-null default. This matters on the version-1
		/// path, where the file-option lists are never assigned.
		/// </summary>
		public CbcAnalysisSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
		{
			int iVersion;

			// GetInt32 throws when the key is absent, and the catch maps any failure to 1, so a
			// stream with no "version" entry is read as version 1.
			try { iVersion = info.GetInt32("version"); } catch { iVersion = 1; }  // Get serialized version

			try
			{
				// SerializationInfo looks values up by name, so the order of these reads need not
				// match the order of the writes in GetObjectData.
				TasksNotIncluded = (List<string>)info.GetValue("TasksNotIncluded", typeof(List<string>));
				ExerciseId = info.GetInt32("ExerciseId");
				NumberingField = info.GetString("NumberingField");
				WeightField = info.GetString("WeightField");
				Filters = (List<string>)info.GetValue("Filters", typeof(List<string>));
				CountsReportSettings = (CbcCountsReportSettingsBinaryFormatter)info.GetValue("CountsReportSettings", typeof(CbcCountsReportSettingsBinaryFormatter));
				LatentClassSettings = (LatentClassSettingsBinaryFormatter)info.GetValue("LatentClassSettings", typeof(LatentClassSettingsBinaryFormatter));
				HBSettings = (HbSettingsBinaryFormatter)info.GetValue("HBSettings", typeof(HbSettingsBinaryFormatter));
				// These three members are stored as XML text rather than as binary objects, so
				// their contents follow XmlSerializer rules. For example, Constraints depends on
				// the XmlInclude list on the constraint base class to restore its subclasses.
				LogitSettings = XmlSerializer<LogitProjectSettingsBinaryFormatter>
									.ReadFromString(info.GetString("LogitSettings"), "");
				AttributeModel = XmlSerializer<AttributeModelBinaryFormatter>.ReadFromString(info.GetString("AttributeModel"), "");
				Constraints = XmlSerializer<ConstraintInfoBinaryFormatter>.ReadFromString(info.GetString("Constraints"), "");

				ConfidenceInterval = info.GetDouble("ConfidenceInterval");
				HbuFile = info.GetString("HbuFile");
			}
			catch (Exception ex)
			{
				// Only the original message is carried over; the new exception has no inner
				// exception and is raised for a missing key or a bad XML string alike.
				throw new Exception("Could not read the CBC analysis settings. More Info:\n" + ex.Message);
			}

			// The file-option lists come back as two tuples from DeserializeFileOptions, keyed by
			// the same names that GetObjectData passes to SerializeFileOptions.
			if (iVersion > 1)
			{
                (LogitSelectedFileWriteReportOptions, 
                 LogitSelectedFileWriteUtilityOptions, 
                 LogitSelectedFileWriteMiscOptions) = info
                    .DeserializeFileOptions("LogitSelectedFileWriteReportOptions", 
                        "LogitSelectedFileWriteUtilityOptions", 
                        "LogitSelectedFileWriteMiscOptions");

                (ISTSelectedFileWriteReportOptions,
                 ISTSelectedFileWriteUtilityOptions,
                 ISTSelectedFileWriteMiscOptions) = info
                    .DeserializeFileOptions("ISTSelectedFileWriteReportOptions",
                        "ISTSelectedFileWriteUtilityOptions",
                        "ISTSelectedFileWriteMiscOptions");

            }
		}

		/// <summary>
		/// This method is called to serialize an object to binary
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The version written is always the current constant, so anything saved here is read
			// back through the version-2 branch.
			info.AddValue("version", CurrentVersion);

			info.AddValue("TasksNotIncluded", TasksNotIncluded);
			info.AddValue("ExerciseId", ExerciseId);
			info.AddValue("NumberingField", NumberingField);
			info.AddValue("WeightField", WeightField);
			info.AddValue("Filters", Filters);
			info.AddValue("CountsReportSettings", CountsReportSettings);
			info.AddValue("LatentClassSettings", LatentClassSettings);
			info.AddValue("HBSettings", HBSettings);
			// Each XML string must be readable by the matching ReadFromString call in the
			// constructor.
			info.AddValue("LogitSettings", XmlSerializer<LogitProjectSettingsBinaryFormatter>.WriteToString(LogitSettings, ""));
			info.AddValue("AttributeModel", XmlSerializer<AttributeModelBinaryFormatter>.WriteToString(AttributeModel, ""));
			info.AddValue("Constraints", XmlSerializer<ConstraintInfoBinaryFormatter>.WriteToString(Constraints, ""));

			info.AddValue("ConfidenceInterval", ConfidenceInterval);
			info.AddValue("HbuFile", HbuFile);

			// These key names must match the strings given to DeserializeFileOptions in the
			// constructor, or the lists cannot be found on read.
			info.SerializeFileOptions(LogitSelectedFileWriteReportOptions,
									  LogitSelectedFileWriteUtilityOptions,
									  LogitSelectedFileWriteMiscOptions,
									  "LogitSelectedFileWriteReportOptions",
									  "LogitSelectedFileWriteUtilityOptions",
									  "LogitSelectedFileWriteMiscOptions");

            info.SerializeFileOptions(ISTSelectedFileWriteReportOptions,
                                      ISTSelectedFileWriteUtilityOptions,
                                      ISTSelectedFileWriteMiscOptions,
                                      "ISTSelectedFileWriteReportOptions",
                                      "ISTSelectedFileWriteUtilityOptions",
                                      "ISTSelectedFileWriteMiscOptions");

        }

		#endregion
	}
}
