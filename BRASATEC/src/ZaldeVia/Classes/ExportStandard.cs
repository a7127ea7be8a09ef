/*
 * Runs a raw-data export of respondent records to any mix of CSV, Excel, tab-delimited and SPSS
 * files, and stores its settings both as clipboard XML and as a versioned line-based project file.
 * DoExportAsync opens each chosen file at one shared base path. An ExportSymbolManager then builds
 * the symbol table from the filtered field list and may measure widths, and each respondent's
 * symbols are written to all files in parallel before the files are closed and disposed. Save
 * writes the version 3 layout in the same order that Load's version 3 branch reads it. GetElement
 * and SetElement form a matching pair checked by element name and version "1".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Data;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
	public class ExportStandard : ExportType, ICreateExportSymbols
	{
		/// <summary>
		/// SetElement ignores any XML whose version attribute differs from this value and leaves
		/// the object unchanged.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "cexportstandard";
		/// <summary>
		/// Save writes this value first. Load accepts versions 1 to 3, and each older version reads
		/// a shorter prefix of the version 3 fields.
		/// </summary>
		private const int CurrentFileVersion = 3;

		#region Properties

		/// <summary>
		/// DoExportAsync does not read this property; it combines each fixed-width flag only when
		/// that flag's file type is selected.
		/// </summary>
		public bool FixedWidths => SPSSFixedWidths || TabFixedWidths;

		// Whether delimited export files contain labels
		public bool CSVExportLabels { get; set; }

		// export fixed width
		public bool SPSSFixedWidths { get; set; }

		/// <summary>
		/// Saved and loaded as its integer value; the constructor sets it to CHECKED_UNCHECKED.
		/// </summary>
		public ExportMultipleResponseFormat MultipleResponseFormat { get; set; }

		// How to handle variable labels in SPSS exports
		public ExportVariableLabelSources SPSSVariableLabelSource { get; set; }

		/// <summary>
		/// Read back only from version 3 files, so loading an older file leaves it at its current
		/// value.
		/// </summary>
		public bool StripHtmlFromLabels { get; set; }

		/// <summary>
		/// When set and tab output is chosen, DoExportAsync skips measuring symbol widths from the
		/// data.
		/// </summary>
		public bool TabFixedWidths { get; set; }

		/// <summary>
		/// The download file type(s) for this export
		/// </summary>
		public ExportFileTypes ExportFileTypes { get; set; }

		/// <summary>
		/// Recode map identifier
		/// </summary>
		public string RecodeMap { get; set; }

		#endregion //Properties

		#region Construction and InitializeFile

		public ExportStandard()
		{
			// The three assignments below run after Init, so they take effect over anything Init
			// sets for the same properties.
			Init();
			MultipleResponseFormat = ExportMultipleResponseFormat.CHECKED_UNCHECKED;
			RecodeMap = "";
			CSVExportLabels = true;
		}

		#endregion //Construction and InitializeFile

		#region ExportType Overrides

		public override ExportJobType Type => ExportJobType.RawData;

		/// <summary>
		/// Gets the number of files the export is supposed to generate (based on ExportFileTypes)
		/// </summary>
		public override int ExportFileCount => ExportFileTypes.ToCount();

		/// <summary>
		/// Runs synchronously and returns an already completed task. A failure inside the main body
		/// comes back as an Error result rather than being thrown.
		/// </summary>
		public override Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies, IProgress<ProgressUpdate> progress)
		{
			var sExportFolder = lighthouseProject.GetProjectFolder(true);
			// The folder path is passed by ref and may be changed. A non-null message stops the
			// export before any file is created.
			var errorMessage = CreateExportPathFolders(exportJob.JobName, ref sExportFolder);
			if (errorMessage != null)
			{
				return Task.FromResult(new OperationResult(OperationResultStatus.Error, errorMessage));
			}

			// create the list of files we will be writing too
			var exportFiles = new List<IExportFile>();

			RecodeMap recodeMap = lighthouseProject.RecodeManager.RecodeByName(RecodeMap);

			// These flags merge the needs of the chosen file types. For example, with Tab
			// (TabFixedWidths false) and SPSS (SPSSFixedWidths true) both chosen, fixedWidths
			// becomes true, so no widths are calculated from the data.
			bool fixedWidths = false;
			bool createSymbolWidths = false;
			bool numberAsText = false;
			// Every export file receives this same base path in OpenFile.
			string filePath = Path.Combine(sExportFolder, ExportName);

			// Files are added in CSV, Excel, tab, SPSS order. For example, Csv|Spss yields two
			// files, and numberAsText ends up true either way.
			if (ExportFileTypes.HasFlag(ExportFileTypes.Csv))
			{
				exportFiles.Add(new CsvExportFile(lighthouseProject, CSVExportLabels));
				numberAsText |= CSVExportLabels;
			}

			if (ExportFileTypes.HasFlag(ExportFileTypes.Excel2007))
			{
				exportFiles.Add(new ExcelExportFile(lighthouseProject)
				{
					NumRespondents = respondentRecordList.Count,
					RespondentNumbering = exportJob.RespondentNumbering
				});
			}

			if (ExportFileTypes.HasFlag(ExportFileTypes.Tab))
			{
				exportFiles.Add(new TabExportFile(lighthouseProject));
				
				fixedWidths |= TabFixedWidths;
				createSymbolWidths = true;
			}

			if (ExportFileTypes.HasFlag(ExportFileTypes.Spss))
			{
				exportFiles.Add(new SpssExportFile(lighthouseProject));
				numberAsText = true;
				fixedWidths |= SPSSFixedWidths;
				createSymbolWidths = true;
			}

			try
			{
				progress?.Report(new ProgressUpdate(0, "Loading Export Symbols"));

				ExportSymbolManager exportSymbolManager = new ExportSymbolManager(lighthouseProject);

                // Requested fields are kept only if they match a demographic label, an analysis
                // column or sys_SequentialRespNum. The respondent numbering field is always placed
                // first.
                var demographicsAndAnalysisColumns = new HashSet<string>( respondentRecordList.DemographicVariables
                    .Select(dv => dv.Label));

				var dataColumnNames = lighthouseProject.DataManager.GenerateAnalysisColumnNames(false).Select(c => c.ColumnName);
				demographicsAndAnalysisColumns.UnionWith(dataColumnNames);

				demographicsAndAnalysisColumns.Add("sys_SequentialRespNum");
				var exportFields = new List<string>{exportJob.RespondentNumbering};
				// ExportFields order is kept. Distinct below removes a repeat, so a numbering
				// field also listed in ExportFields appears once, at the front.
				exportFields.AddRange(ExportFields.Where( f => demographicsAndAnalysisColumns.Contains(f)));


				foreach (IExportFile exportFile in exportFiles)
				{
					// Files are opened before symbols load; if anything below throws, the finally
					// block still disposes every file.
					exportFile.OpenFile(filePath);
				}

				exportSymbolManager.LoadExportSymbols(progress, this,
											recodeMap,
											numberAsText,
											exportFields.Distinct().ToList(), UploadSymbols, DataColumnInfo);

				// This makes one extra pass over all respondents before any record is written.
				if (!fixedWidths && createSymbolWidths)
				{
					exportSymbolManager.CalculateSymbolWidths(respondentRecordList);
				}

                foreach (var exportFile in exportFiles)
                {
                    // Every file gets the finished symbol table before the first record is
                    // written.
                    exportFile.PrepForExport(exportSymbolManager.SymbolTable, progress);
                }

                int i = 0;
				foreach (RespondentRecord respondentRecord in respondentRecordList)
				{
                    if (progress != null)
                        progress.Report(new ProgressUpdate((i + 1).ToPercentage(respondentRecordList.Count, 100), string.Format("Processing Respondent {0} of {1}", (i + 1), respondentRecordList.Count)));
                    // The same list is handed to every file at once in the parallel write below.
                    IList<ExportSymbol> symbolTable = exportSymbolManager.GetRespondentData(respondentRecord);

					// Loop through all exports and write the data
					Parallel.ForEach(exportFiles, oExportFile =>
					{
						oExportFile.WriteRecord(symbolTable);
					});

					// Counts respondents written; the success message reports this count.
					i++;
				}

                if (progress != null)
                    progress.Report(new ProgressUpdate(100, "Saving files, please wait..."));

				// A close error whose message contains "Cannot access a closed file" is logged and
				// skipped. Any other close error is rethrown and becomes an Error result.
				foreach (IExportFile exportFile in exportFiles)
				{
					try
					{
						exportFile.CloseFile();
					}
					catch (Exception e)
					{
						// this operation may fail if the file stream was already released (by another export)
						// if aggregating them into one file we ignore it.
						System.Diagnostics.Trace.WriteLine(
							string.Format("ExportStandard.DoExportAsync error on CloseFile - {0}", e.Message));
						if (!e.Message.Contains("Cannot access a closed file"))
							throw;
					}
				}

				// For example, i = 1 gives "1 record" and i = 0 gives "0 records".
				var msg = "Successfully exported " + i + " record" + (i == 1 ? "" : "s") + " to folder\r\n\r\n" + sExportFolder;

				// The truncation note is added if any single file reports truncated open-ends.
				if (exportFiles.Any(x => x.OpenEndsWereTruncated))
				{
					msg += "\r\n\r\nSome of the Open-end answers were truncated in order to fit within the type of file that you chose to export.  If you would like to see the full-length open-end responses, check Open-ends Only...";
				}

				// The success text reaches the caller only through progress; the returned result
				// carries no message.
				progress?.Report(new ProgressUpdate(100, msg));
			}
			catch (AggregateException agex)
			{
				// The case-insensitive set collapses repeats, so the same message raised by two
				// files appears on only one line.
				var collectedErrors = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (Exception ex in agex.InnerExceptions)
				{
					collectedErrors.Add(ex.Message);
				}
				return Task.FromResult(new OperationResult(OperationResultStatus.Error, string.Join("\r\n", collectedErrors)));
			}
			catch (Exception e)
			{
				return Task.FromResult(new OperationResult(OperationResultStatus.Error, e.Message));
			}
			finally
			{
				// Runs after success or failure. A dispose error other than the closed-file case
				// propagates out of the method.
				foreach (IExportFile exportFile in exportFiles)
				{
					// this operation may fail if the file stream was already released (by another export)
					// if aggregating them into one file we ignore it.
					try { exportFile?.Dispose(); }
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine(string.Format("ExportStandard.DoExportAsync error on Dispose - {0}", e.Message));
						if (!e.Message.Contains("Cannot access a closed file"))
							throw;
					}
				}
			}

			return Task.FromResult(new OperationResult());
		}

		#endregion //ExportType Overrides

		public override ExportType Clone()
		{
			// ExportFields is copied for the clone, so a change to one list does not show in the
			// other.
			return new ExportStandard
			{
				ExportName = ExportName,
				ExportFields = ExportFields?.ToList(),
				CSVExportLabels = CSVExportLabels,
				MultipleResponseFormat = MultipleResponseFormat,
				SPSSFixedWidths = SPSSFixedWidths,
				SPSSVariableLabelSource = SPSSVariableLabelSource,
				StripHtmlFromLabels = StripHtmlFromLabels,
				TabFixedWidths = TabFixedWidths,
				ExportFileTypes = ExportFileTypes,
				RecodeMap = RecodeMap
			};
		}

		#region Clipboard Xml

		public override string ElementName => ClipboardXmlElementName;

		public override XElement GetElement()
		{
			// Enums are stored as integers. ExportFields is enumerated without a null check, so it
			// must be set before this call.
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("exportname", ExportName),
				new XElement("csvexportlabels", CSVExportLabels),
				new XElement("spssfixedwidths", SPSSFixedWidths),
				new XElement("multipleresponseformat", (int) MultipleResponseFormat),
				new XElement("spssvariablelabelsource", (int) SPSSVariableLabelSource),
				new XElement("striphtmlfromlabels", StripHtmlFromLabels),
				new XElement("tabfixedwidths", TabFixedWidths),
				new XElement("exportfiletypes", (int) ExportFileTypes),
				new XElement("recodemap", RecodeMap),
				new XElement("exportfields", ExportFields.Select(x => new XElement("exportfield", x))));
		}

		public override void SetElement(XElement xml)
		{
			// Both the name and the version attribute must match. The version attribute must be
			// present.
			if ((xml.Name == ClipboardXmlElementName) && (xml.Attribute("version").Value == ClipboardXmlCurrentVersion))
			{
				ExportName = xml.Element("exportname").ToPCNewLine();
				CSVExportLabels = (bool) xml.Element("csvexportlabels");
				SPSSFixedWidths = (bool) xml.Element("spssfixedwidths");
				MultipleResponseFormat = (ExportMultipleResponseFormat) (int) xml.Element("multipleresponseformat");
				SPSSVariableLabelSource = (ExportVariableLabelSources) (int) xml.Element("spssvariablelabelsource");
				StripHtmlFromLabels = (bool) xml.Element("striphtmlfromlabels");
				TabFixedWidths = (bool) xml.Element("tabfixedwidths");
				ExportFileTypes = (ExportFileTypes) (int) xml.Element("exportfiletypes");
				RecodeMap = xml.Element("recodemap").ToPCNewLine();

				// A fresh list replaces the old one, so earlier fields do not carry over.
				ExportFields = new List<string>();
				foreach (XElement x in xml.Element("exportfields").Elements("exportfield"))
					ExportFields.Add(x.ToPCNewLine());
			}
		}

		#endregion //Clipboard Xml

		#region Save/Load

		public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			// The version line decides how many of the following lines are read.
			int fileVersion = reader.ReadLineInt32();

			// run projectconversion

			if (fileVersion < 3)
			{
				// For versions below 3, a declined conversion throws before any field is read. A
				// version of 0 or below also asks first and then fails in the default branch.
				if (!reader.ShouldConvert())
					throw new ProjectConversionCanceledException();
			}

			// Each branch must read lines in exactly the order Save writes them; otherwise every
			// later field is misread.
			switch (fileVersion)
			{
				case 3:
					ExportName = reader.ReadLine();
					ExportFields = reader.ReadLineList();
					CSVExportLabels = reader.ReadLineBoolean();
					SPSSFixedWidths = reader.ReadLineBoolean();
					TabFixedWidths = reader.ReadLineBoolean();
					ExportFileTypes = (ExportFileTypes)reader.ReadLineInt32();
					MultipleResponseFormat = (ExportMultipleResponseFormat)reader.ReadLineInt32();
					RecodeMap = reader.ReadLine();
					SPSSVariableLabelSource = (ExportVariableLabelSources)reader.ReadLineInt32();
					StripHtmlFromLabels = reader.ReadLineBoolean();
					break;
				// Version 2 has no StripHtmlFromLabels line, so that property keeps its current
				// value.
				case 2:
					ExportName = reader.ReadLine();
					ExportFields = reader.ReadLineList();
					CSVExportLabels = reader.ReadLineBoolean();
					SPSSFixedWidths = reader.ReadLineBoolean();
					TabFixedWidths = reader.ReadLineBoolean();
					ExportFileTypes = (ExportFileTypes)reader.ReadLineInt32();
					MultipleResponseFormat = (ExportMultipleResponseFormat)reader.ReadLineInt32();
					RecodeMap = reader.ReadLine();
					SPSSVariableLabelSource = (ExportVariableLabelSources)reader.ReadLineInt32();
					break;

				// Version 1 also lacks SPSSVariableLabelSource, so that property and
				// StripHtmlFromLabels keep their current values.
				case 1:
					ExportName = reader.ReadLine();
					ExportFields = reader.ReadLineList();
					CSVExportLabels = reader.ReadLineBoolean();
					SPSSFixedWidths = reader.ReadLineBoolean();
					TabFixedWidths = reader.ReadLineBoolean();
					ExportFileTypes = (ExportFileTypes)reader.ReadLineInt32();
					MultipleResponseFormat = (ExportMultipleResponseFormat)reader.ReadLineInt32();
					RecodeMap = reader.ReadLine();
					break;

				default:
					// For example, a file of version 4 lands here and reports the reader's current
					// line.
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Always writes the version 3 layout, which Load's first branch reads back field for
			// field.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(ExportName);
			writer.WriteLineList(ExportFields);
			writer.WriteLine(CSVExportLabels);
			writer.WriteLine(SPSSFixedWidths);
			writer.WriteLine(TabFixedWidths);
			writer.WriteLine((Int32) ExportFileTypes);
			writer.WriteLine((Int32) MultipleResponseFormat);
			writer.WriteLine(RecodeMap);
			writer.WriteLine((Int32) SPSSVariableLabelSource);
			writer.WriteLine(StripHtmlFromLabels);
		}

		#endregion //Save/Load
	}
}
