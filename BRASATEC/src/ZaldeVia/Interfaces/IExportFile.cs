using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Interfaces
{
	/// <summary>
	/// This interface declares the behavior of export file classes such as MR Spreadsheet and SPSS.
	/// </summary>
	public interface IExportFile : IDisposable
	{
		/// <summary>
		/// Export writer; the lifecycle order is OpenFile, PrepForExport, WriteRecord for each
		/// respondent, then CloseFile.
		/// </summary>
		bool OpenEndsWereTruncated { get; }
		bool UsesValueLabels { get; }
		bool WantsWidth { get; }
		string Filename { get; }
		void OpenFile(string filename);
		/// <summary>
		/// Sees the full symbol list once before any record, so widths and labels can be fixed up
		/// front.
		/// </summary>
		void PrepForExport(IList<ExportSymbol> exportSymbols, IProgress<ProgressUpdate> progress);
		void WriteRecord(IList<ExportSymbol> exportSymbols);
		void CloseFile();
	}
}
