/*
 * Exports respondent data for one loop into up to three file layouts chosen by flags, and keeps
 * its own settings through cloning, clipboard XML and the project text stream. DoExportAsync
 * resolves the export folder and recode map, and loads the symbol table for the
 * respondent-numbering field plus the chosen fields. It then opens one exporter per set flag,
 * writes headers, streams every respondent record to all exporters and closes them. XML and the
 * stream hold the same settings in different orders, so each reader must match its own writer. The
 * ICreateExportSymbols settings it reports are fixed values.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using global::LighthouseStudio.Core.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ExportLoop : ExportType, ICreateExportSymbols
    {
        // Clipboard XML versioning
        const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Hides the base constant; ExportJob.SetElement matches loop export elements on this name.
        /// </summary>
        public new const string ClipboardXmlElementName = "cexportloop";
        /// <summary>
        /// Only stream version 1 can be read; any other version throws in Load.
        /// </summary>
        private const int CurrentFileVersion = 1;
        /// <summary>
        /// Recode name looked up through the project's RecodeManager at export time.
        /// </summary>
        public string RecodeMap { get; set; }

        /// <summary>
        /// Flag set; each set flag adds one exporter and one output file.
        /// </summary>
        public LoopExportFileTypes LoopExportFileFormat { get; set; }

        public List<LoopColumnSet> LoopColumnSets { get; set; }
        /// <summary>
        /// Loop name passed to the per-instance and column-set exporters.
        /// </summary>
        public string Loop { get; set; }

        public ExportLoop()
        {
            Init();
            Loop = string.Empty;
            RecodeMap = string.Empty;
            LoopColumnSets = new List<LoopColumnSet>();
        }

        #region ExportType Members
        public override ExportJobType Type => ExportJobType.Loop;

        /// <summary>
        /// Counts the set flags, so ALL_ONE_LINE | ONE_LINE_PER_LOOP gives 1 + 1 + 0 = 2.
        /// </summary>
        public override int ExportFileCount =>
            (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ALL_ONE_LINE) ? 1 : 0) +
            (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP) ? 1 : 0) +
            (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET) ? 1 : 0);

        /// <summary>
        /// Runs synchronously and returns a completed task. Folder errors and any exception inside
        /// the main try come back as a Failure OperationResult carrying the message rather than as
        /// a thrown exception.
        /// </summary>
        public override Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList,
            IDictionary<string, object> dependencies, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress)
        {
            var exportDirectory = lighthouseProject.GetProjectFolder(true);
            // A non-null error means the job-named folder could not be prepared. exportDirectory
            // is passed by ref so the call can replace it with the folder used below.
            string error = CreateExportPathFolders(exportJob.JobName, ref exportDirectory);
            if (error is not null)
            {
                return Task.FromResult(new OperationResult(OperationResultStatus.Failure, error));
            }

            // Every exporter opens from this same base path built from ExportName.
            var exportFilePath = Path.Combine(exportDirectory, ExportName);

            var map = lighthouseProject.RecodeManager.RecodeByName(RecodeMap);
            var symbolManager = new ExportSymbolManager(lighthouseProject);

            var oExportFiles = new List<LoopExporter>();

            // Exporters are built in a fixed order that follows the flags; with no flag set the
            // list is empty and only the symbol load and progress reports run.
            if (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ALL_ONE_LINE))
            {
                oExportFiles.Add(new LoopExportAllOneLine());
            }

            if (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP))
            {
                oExportFiles.Add(new LoopExportOneLineInstance(lighthouseProject) {Loop = Loop});
            }

            if (LoopExportFileFormat.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET))
            {
                oExportFiles.Add(new LoopExportOneLineColumnSets()
                {
                    Loop = Loop,
                    LoopColumnSets = LoopColumnSets
                });
            }

            // Tracks whether exporters may need closing. It is set before opening and cleared
            // after the normal close, so the catch block won't close them a second time if a later
            // step throws.
            var initialized = false;
            var recordsWritten = 0;
            try
            {
                // Respondent numbering goes first, and Distinct drops the repeat if it is also
                // among ExportFields: "id" plus ["id","q1"] loads "id","q1".
                var columnFilter = new List<string> {exportJob.RespondentNumbering};
                columnFilter.AddRange(ExportFields);
                symbolManager.LoadExportSymbols(progress, this, map, false,
                    columnFilter.Distinct().ToList(), UploadSymbols, DataColumnInfo);

                initialized = true;
                // export headers;
                foreach (var export in oExportFiles)
                {
                    export.Open(exportFilePath, lighthouseProject);
                    export.WriteHeader(symbolManager.SymbolTable, progress);
                }

                foreach (var oRecord in respondentRecordList)
                {
                    // Reported before the record is written, so the third of 200 records shows "3
                    // of 200".
                    progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(
                        NumericHelpers.ToPercentage(recordsWritten + 1, respondentRecordList.Count),
                        $"Processing Respondent {recordsWritten + 1} of {respondentRecordList.Count}"));

                    // Respondent data is built once per record and shared by every exporter.
                    var respondentData = symbolManager.GetRespondentData(oRecord);
                    // Each exporter writes its own file in parallel. Parallel.ForEach returns only
                    // when all have finished, so records stay in order within each file.
                    System.Threading.Tasks.Parallel.ForEach(oExportFiles, oExportFile =>
                                                            {
                                                                oExportFile.WriteRecord(respondentData);
                                                            }
                        );
                    recordsWritten++;
                }

                progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(100, "Finalizing file contents"));

                System.Threading.Tasks.Parallel.ForEach(oExportFiles,
                        oExportFile =>
                        {
                            oExportFile.Close();
                        }
                    );
                initialized = false;

                // Singular only for exactly one record; zero gives "0 records".
                var message = $"Successfully exported {recordsWritten} record{(recordsWritten == 1 ? "" : "s")} to folder\r\n\r\n{exportDirectory}";
                progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(100, message));
            }
            catch (Exception ex)
            {
                // Closes exporters only if symbol loading finished; an exception before that point
                // leaves no exporter opened.
                if (initialized)
                {
                    System.Threading.Tasks.Parallel.ForEach(oExportFiles,
                        oExportFile =>
                        {
                            oExportFile.Close();
                        }
                    );
                }
                return Task.FromResult(new OperationResult(OperationResultStatus.Failure, ex.Message));
            }
            return Task.FromResult(new OperationResult());
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Copies the field list and clones every column set so the copy can be edited on its own;
        /// the strings and the enum need no copying.
        /// </summary>
        public override ExportType Clone()
        {
            return new ExportLoop
            {
                ExportName = ExportName,
                ExportFields = new List<string>(ExportFields),
                RecodeMap = RecodeMap,
                LoopExportFileFormat = LoopExportFileFormat,
                LoopColumnSets = LoopColumnSets.Select(x => x.Clone()).ToList(),
                Loop = Loop
            };
        }
        #endregion // ICloneable Members

        #region IClipboardXML Members

        public override string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Format flags are stored as their integer value, which SetElement reads back with
        /// int.Parse.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                    new XAttribute("version", ClipboardXmlCurrentVersion),
                    new XElement("recodemap", RecodeMap),
                    new XElement("loopexportfileformat", (int) LoopExportFileFormat),
                    new XElement("loop", Loop),
                    new XElement("exportname", ExportName),
                    new XElement("exportfields", ExportFields.Select(x => new XElement("exportfield", x))),
                    new XElement("loopcolumnsets", LoopColumnSets.Select(x => x.GetElement()))
            );
        }
        /// <summary>
        /// Ignores elements with another name or version. Export fields and column sets are rebuilt
        /// from their child elements in document order.
        /// </summary>
        public override void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                RecodeMap = xml.Element("recodemap").ToPCNewLine();

                LoopExportFileFormat = (LoopExportFileTypes)int.Parse(xml.Element("loopexportfileformat").ToPCNewLine());
                Loop = xml.Element("loop").ToPCNewLine();

                ExportName = xml.Element("exportname").ToPCNewLine();
                ExportFields = new List<string>();
                foreach (var exportfield in xml.Element("exportfields").Elements("exportfield"))
                {
                    ExportFields.Add(exportfield.ToPCNewLine());
                }
                LoopColumnSets = new List<LoopColumnSet>();
                foreach (var loopcolumnset in xml.Element("loopcolumnsets").Elements("loopcolumnset"))
                {
                    var lcs = new LoopColumnSet();
                    lcs.SetElement(loopcolumnset);
                    LoopColumnSets.Add(lcs);
                }
            }
        }
        #endregion // IClipboxXML Members

        #region IPersistProjectData Members

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // Starts as a reader that throws InvalidFileVersionException and is replaced only for
            // version 1. Any other version that passes the conversion check fails when it is
            // invoked below.
            Action FileReader = () => throw new InvalidFileVersionException(reader.Line);
            {
                if (fileVersion == CurrentFileVersion)
                {
                    // Field order must match Save: name, fields, recode map, format, column-set
                    // count and sets, then Loop last.
                    FileReader = () =>
                    {
                        ExportName = reader.ReadLine();
                        ExportFields = reader.ReadLineList();
                        RecodeMap = reader.ReadLine();
                        LoopExportFileFormat = (LoopExportFileTypes)reader.ReadLineInt32();
                        var loopColumnSetCount = reader.ReadLineInt32();
                        // The count is read first so exactly that many column sets are loaded
                        // before the loop name line.
                        LoopColumnSets = new List<LoopColumnSet>(loopColumnSetCount);
                        for (int i = 0; i < loopColumnSetCount; i++)
                        {
                            var lcs = new LoopColumnSet();
                            lcs.Load(reader, projectConversion, dependencies);
                            LoopColumnSets.Add(lcs);
                        }
                        Loop = reader.ReadLine();
                    };
                }
            }
            FileReader();
        }

        /// <summary>
        /// Writes the version 1 layout that Load reads back line for line.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExportName);
            writer.WriteLineList(ExportFields);
            writer.WriteLine(RecodeMap);
            writer.WriteLine((int)LoopExportFileFormat);
            writer.WriteLine(LoopColumnSets.Count);
            foreach (var lcs in LoopColumnSets)
            {
                lcs.Save(writer, dependencies);
            }
            writer.WriteLine(Loop);
        }
        #endregion // IPersistProjectData Members
        #region ICreateExportSymbols Members
        /// <summary>
        /// Loop exports report fixed symbol settings: checked/unchecked multiple responses, no SPSS
        /// variable label source, HTML kept in labels and no fixed widths.
        /// </summary>
        public ExportMultipleResponseFormat MultipleResponseFormat
        {
            get
            {
                return ExportMultipleResponseFormat.CHECKED_UNCHECKED;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public ExportVariableLabelSources SPSSVariableLabelSource
        {
            get
            {
                return ExportVariableLabelSources.None;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool StripHtmlFromLabels
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool FixedWidths
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
