/*
 * Holds a project's data-export options and persists them in the study file, one value per line.
 * The options are file type, response filter, file name, label and multiple-response choices, and
 * the ordered list of items to export. Save always writes the version-3 layout. Load reads or
 * receives a version number, asks for conversion on older versions, then dispatches to Load_V1,
 * Load_V2 or Load_V3. Each loader rebuilds the item list and gives fixed defaults to the fields
 * its layout lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public class ExportSettings : ZaldeVia.Interfaces.IPersistProjectData
	{
		//
		// Constructor/Finalizer
		//

		// version history
		// 1: initial version
		// 2: added raw and updated text csv options.
		// 3: added landscape/fixed width and export labels file options
		private const int CurrentFileVersion = 3;

		/// <summary>
		/// These defaults match the ones Load_V1 and Load_V2 apply for missing fields. Load_V1
		/// never sets StripHtmlFromLabels or VariableLabelSource, so a freshly constructed instance
		/// keeps true and None for them.
		/// </summary>
		public ExportSettings()
		{
			ExportCSVLabelsFile = true;
			ExportFixedWidths = false;
			ExportOtherSpecifyText = true;
			StripHtmlFromLabels = true;
			this.ExportFileType = EExportFileTypes.Enum.CSV;
			this.ExportFilter = EExportFilter.Enum.COMPLETES_ONLY;
			this.MultipleResponseFormat = EExportMultipleResponseFormat.Enum.CHECKED_UNCHECKED;
			VariableLabelSource = ExportVariableLabelSources.None;
			ExportItems = new List<string>();
			this.ExportFilename = String.Empty;
		}

		public bool ExportCSVLabelsFile { get; set; }
		public bool ExportFixedWidths { get; set; }
		public bool ExportOtherSpecifyText { get; set; }
		public EExportMultipleResponseFormat.Enum MultipleResponseFormat { get; set; }
		public bool StripHtmlFromLabels { get; set; }
		public ExportVariableLabelSources VariableLabelSource { get; set; }
		public String ExportFilename { get; set; }
		public EExportFilter.Enum ExportFilter { get; set; }
		public EExportFileTypes.Enum ExportFileType { get; set; }
		public int ExportItemCount
		{
			get { return ExportItems.Count; }
		}
		/// <summary>
		/// The list keeps insertion order and allows duplicates. Only this class can replace it,
		/// but the getter hands out the list itself, so callers can change it.
		/// </summary>
		public List<String> ExportItems { get; private set; }
		/// <summary>
		/// Throws ArgumentOutOfRangeException when lIndex is negative or not below ExportItemCount.
		/// </summary>
		public String GetExportItem(int lIndex)
		{
			return (ExportItems[lIndex]);
		}
		public void AddExportItem(String strItem)
		{
			ExportItems.Add(strItem);
		}
		public void RemoveAllExportItems()
		{
			ExportItems.Clear();
		}

		public ExportSettings Clone()
		{
			// Copies every option and the item list. The item list is a new list, so the copy's list
			// can change without affecting the original.
			return new ExportSettings()
			{
				ExportCSVLabelsFile = this.ExportCSVLabelsFile,
				ExportFixedWidths = this.ExportFixedWidths,
				ExportOtherSpecifyText = this.ExportOtherSpecifyText,
				MultipleResponseFormat = this.MultipleResponseFormat,
				StripHtmlFromLabels = this.StripHtmlFromLabels,
				VariableLabelSource = this.VariableLabelSource,
				ExportFilename = this.ExportFilename,
				ExportFileType = this.ExportFileType,
				ExportFilter = this.ExportFilter,
				ExportItems = ExportItems.ToList()
			};
		}

		#region Save/Load

		public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version;
			// A caller that has already read the version line passes it as fileVersion; otherwise
			// the version is the first line read here. The stored value must be a boxed int, or
			// the cast throws.
			if (dependencies != null && dependencies.ContainsKey("fileVersion"))
			{
				version = (int)dependencies["fileVersion"];
			}
			else
			{
				version = studyFile.Stream.ReadLineInt32();
			}
			// Any layout older than 3 needs the conversion accepted. If ShouldConvert refuses,
			// loading stops with ProjectConversionCanceledException before any field is read.
			if (version < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
				throw new ProjectConversionCanceledException();
			switch (version)
			{
				case 3:
					Load_V3(studyFile, projectConversion, dependencies);
					break;
				case 2:
					Load_V2(studyFile, projectConversion, dependencies);
					break;
				case 1:
					Load_V1(studyFile, dependencies);
					break;
				// Versions such as 0 or 4 end here (0 only after conversion is accepted). The
				// exception carries the stream's current line.
				default:
					throw new InvalidFileVersionException(studyFile.Stream.Line);
			}
		}

		public void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
		{
			// The order of these lines must match Load_V3 exactly, because each value is read back
			// purely by position. Booleans and enums take one line each, and the items are
			// preceded by their count.
			studyFile.Stream.WriteLine(CurrentFileVersion);
			studyFile.Stream.WriteLine(this.ExportCSVLabelsFile);
			studyFile.Stream.WriteLine(this.ExportFixedWidths);
			studyFile.Stream.WriteLine(this.ExportItems.Count);
			for (Int32 lIndex = 0; lIndex < this.ExportItems.Count; lIndex++)
			{
				studyFile.Stream.WriteLine(this.ExportItems[lIndex]);
			}
			studyFile.Stream.WriteLine((int)this.ExportFileType);
			studyFile.Stream.WriteLine((int)this.ExportFilter);
			studyFile.Stream.WriteLine(this.ExportFilename);
			studyFile.Stream.WriteLine(this.ExportOtherSpecifyText);
			studyFile.Stream.WriteLine((int)this.MultipleResponseFormat);
			studyFile.Stream.WriteLine(this.StripHtmlFromLabels);
			studyFile.Stream.WriteLine((int)this.VariableLabelSource);
		}

		/// <summary>
		/// The version-1 layout starts at the item count. It has no CSV-labels, fixed-width,
		/// other-specify or multiple-response values, so those fields get defaults.
		/// </summary>
		private void Load_V1(StudyFile studyFile, IDictionary<string, object> dependencies)
		{
			ExportCSVLabelsFile = true;
			ExportFixedWidths = false;
			Int32 lItemCount = studyFile.Stream.ReadLineInt32();
			// A new list replaces the old one, so a reference a caller held to the previous list
			// does not see the loaded items.
			this.ExportItems = new List<string>();
			for (Int32 lIndex = 0; lIndex < lItemCount; lIndex++)
			{
				this.ExportItems.Add(studyFile.Stream.ReadLine());
			}
			this.ExportFileType = (EExportFileTypes.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilter = (EExportFilter.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilename = studyFile.Stream.ReadLine();
			this.ExportOtherSpecifyText = true;
			this.MultipleResponseFormat = EExportMultipleResponseFormat.Enum.CHECKED_UNCHECKED;
			// RAW read from this layout loads as CSV; Load_V2 and Load_V3 keep RAW as saved.
			if (this.ExportFileType == EExportFileTypes.Enum.RAW)
			{
				this.ExportFileType = EExportFileTypes.Enum.CSV;
			}
		}

		/// <summary>
		/// Same as version 3, except the two leading booleans are absent, so the CSV labels file is
		/// on and fixed widths are off.
		/// </summary>
		private void Load_V2(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			ExportCSVLabelsFile = true;
			ExportFixedWidths = false;
			Int32 lItemCount = studyFile.Stream.ReadLineInt32();
			this.ExportItems = new List<string>();
			for (Int32 lIndex = 0; lIndex < lItemCount; lIndex++)
			{
				this.ExportItems.Add(studyFile.Stream.ReadLine());
			}
			this.ExportFileType = (EExportFileTypes.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilter = (EExportFilter.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilename = studyFile.Stream.ReadLine();
			this.ExportOtherSpecifyText = studyFile.Stream.ReadLineBoolean();
			this.MultipleResponseFormat = (EExportMultipleResponseFormat.Enum)studyFile.Stream.ReadLineInt32();
			this.StripHtmlFromLabels = studyFile.Stream.ReadLineBoolean();
			this.VariableLabelSource = (ExportVariableLabelSources)studyFile.Stream.ReadLineInt32();
		}

		/// <summary>
		/// Reads the fields in exactly the order Save writes them after the version line.
		/// </summary>
		private void Load_V3(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			ExportCSVLabelsFile = studyFile.Stream.ReadLineBoolean();
			ExportFixedWidths = studyFile.Stream.ReadLineBoolean();
			Int32 lItemCount = studyFile.Stream.ReadLineInt32();
			this.ExportItems = new List<string>();
			for (Int32 lIndex = 0; lIndex < lItemCount; lIndex++)
			{
				this.ExportItems.Add(studyFile.Stream.ReadLine());
			}
			this.ExportFileType = (EExportFileTypes.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilter = (EExportFilter.Enum)studyFile.Stream.ReadLineInt32();
			this.ExportFilename = studyFile.Stream.ReadLine();
			this.ExportOtherSpecifyText = studyFile.Stream.ReadLineBoolean();
			this.MultipleResponseFormat = (EExportMultipleResponseFormat.Enum)studyFile.Stream.ReadLineInt32();
			this.StripHtmlFromLabels = studyFile.Stream.ReadLineBoolean();
			this.VariableLabelSource = (ExportVariableLabelSources)studyFile.Stream.ReadLineInt32();
		}

		#endregion
	}
}
