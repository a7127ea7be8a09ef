/*
 * Serializes counts report settings with a version number: the best-worst task type, banners,
 * levels of analysis, precision and three file-option lists. A stream without a version entry
 * reads as 1, and the file-option lists are read only when the version is above 1; otherwise they
 * keep their empty defaults. These reads are not wrapped, so a missing key surfaces as
 * SerializationInfo's own exception.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Shared.Serialization.Binary;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


// ReSharper disable CheckNamespace

namespace BRASATEC.LighthouseStudio.BinaryFormatter
// ReSharper restore CheckNamespace
{
	[Serializable]
	public class CbcCountsReportSettingsBinaryFormatter : ISerializable
	{
		#region Const and Fields
		/// <summary>
		/// Streams at version 2 or above carry the three file-option entries. A new field needs a
		/// higher number and a matching check in the constructor.
		/// </summary>
		private const int CurrentVersion = 2;

		#endregion

		#region Public Properties

		public CbcBestWorstBuildOptionsBinaryFormatter BestWorstTaskType { get; set; }
		public List<string> Banners { get; set; } = new List<string>();
		public List<int> LevelsOfAnalysis { get; set; } = new List<int>();
		public int Precision { get; set; }
		public List<ReportFileOptionsBinaryFormatter> SelectedReportFileOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();
		public List<UtilityFileOptionsBinaryFormatter> SelectedUtilityFileOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();
		public List<MiscFileOptionsBinaryFormatter> SelectedMiscFileOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

		#endregion Public Properties

		public CbcCountsReportSettingsBinaryFormatter()
		{
		}

		/// <summary>
		/// Chaining to this() keeps the three file-option lists non-null when a version-1 stream
		/// skips them.
		/// </summary>
		public CbcCountsReportSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
		{
			int iVersion;

			try { iVersion = info.GetInt32("version"); } catch { iVersion = 1; }  // Get serialized version

			BestWorstTaskType = (CbcBestWorstBuildOptionsBinaryFormatter)info.GetValue("BestWorstTaskType", typeof(CbcBestWorstBuildOptionsBinaryFormatter));
			Banners = (List<string>)info.GetValue("Banners", typeof(List<string>));
			LevelsOfAnalysis = (List<int>)info.GetValue("LevelsOfAnalysis", typeof(List<int>));
			Precision = info.GetInt32("Precision");

			// The key names must match those passed to SerializeFileOptions in GetObjectData.
			if (iVersion > 1)
			{
				(SelectedReportFileOptions,
				SelectedUtilityFileOptions,
				SelectedMiscFileOptions) = info.DeserializeFileOptions(
					"SelectedReportFileOptions",
					"SelectedUtilityFileOptions",
					"SelectedMiscFileOptions");
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("version", CurrentVersion);

			info.AddValue("BestWorstTaskType", BestWorstTaskType);
			info.AddValue("Banners", Banners);
			info.AddValue("LevelsOfAnalysis", LevelsOfAnalysis);
			info.AddValue("Precision", Precision);

			// Always written, and the version is always written as 2, so these entries are always
			// read back.
			info.SerializeFileOptions(
				SelectedReportFileOptions,
				SelectedUtilityFileOptions,
				SelectedMiscFileOptions,
				"SelectedReportFileOptions",
				"SelectedUtilityFileOptions",
				"SelectedMiscFileOptions");
		}
	}
}
