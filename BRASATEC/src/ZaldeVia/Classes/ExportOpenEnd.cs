/*
 * Writes the chosen open-end fields of every respondent record into one text file in the job's
 * export folder, named after ExportName with a .txt extension. Before writing, it creates the
 * export folders and asks the project's ExportManager whether an existing file may be replaced, so
 * a batch reuses one overwrite answer. The file has one of two layouts: grouped by respondent, or
 * grouped by field with a padded respondent column on each line. The work runs synchronously, and
 * every failure, exceptions included, comes back as a Cancelled OperationResult instead of being
 * thrown. The settings round-trip through clipboard XML and through version-1 project data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Threading.Tasks;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ExportOpenEnd : ExportType
    {
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "cexportopenend";
        private const int CurrentFileVersion = 1;
        /// <summary>
        /// Reset at the start of each export and set true when a layout begins writing.
        /// </summary>
        bool _exported;

        public ExportOpenEnd()
        {
            Init();
            RecodeMap = string.Empty;
        }

        public string RecodeMap { get; set; }

        public bool WriteByRespondent { get; set; }

        public override ExportJobType Type
        {
            get { return ExportJobType.OpenEnd; }
        }

        /// <summary>
        /// Each job of this type produces a single file.
        /// </summary>
        public override int ExportFileCount { get { return 1; } }

        public override Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies = null, System.IProgress<ProgressUpdate> progress = null)
        {
            var exportFolder = lighthouseProject.GetProjectFolder(true);
            // CreateExportPathFolders may change exportFolder through ref. A non-null error stops
            // the export before any file is touched, and the returned task is already completed.
            var error = this.CreateExportPathFolders(exportJob.JobName, ref exportFolder);

            if (error != null)
            {
                return Task.FromResult(new OperationResult(Shared.OperationResult.OperationResultStatus.Cancelled, error));
            }

            _exported = false;

            // ChangeExtension replaces any extension in ExportName, so 'OpenEnds.csv' becomes
            // 'OpenEnds.txt'.
            string filepath = Path.Combine(exportFolder, Path.ChangeExtension(ExportName, "txt"));

            // Goes through the project's shared ExportManager so that its cached overwrite answer
            // applies across a batch.
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(filepath, out error))
            {
                return Task.FromResult(new OperationResult(Shared.OperationResult.OperationResultStatus.Cancelled, error));
            }

            try
            {
                using (StreamWriter writer = new StreamWriter(filepath))
                {
                    int padSize;
                    int recordsCount;
                    // By-respondent layout: for each respondent, a block holding its numbering
                    // value, then one line per field with the padded field name and the value,
                    // then a blank line.
                    if (WriteByRespondent)
                    {
                        //do new pad size calculation
                        padSize = 29;
                        // System numbering makes the name column 30 wide after the +1 below.
                        // Custom numbering widens it to the longest numbering value, at least 28,
                        // plus 1, so a longest value of 35 characters gives 36. On an empty record
                        // list Max throws, and the catch turns that into a Cancelled result.
                        if (exportJob.RespondentNumbering != "sys_RespNum" && exportJob.RespondentNumbering != "sys_SequentialRespNum")
                        {
                            padSize = Math.Max(respondentRecordList.Max(r => r.RespondentNumberingValueString.Length), 28);
                        }
                        padSize += 1;

                        var i = 1;
                        _exported = true;
                        foreach (var record in respondentRecordList)
                        {
                            progress?.Report(new ProgressUpdate(NumericHelpers.ToPercentage(i, respondentRecordList.Count),"Writing respondent open-end text"));
                            i++;
                            writer.WriteLine(record.RespondentNumberingValueString);
                            foreach (var line in ExportFields)
                            {
                                // The numbering field is not repeated, since it already heads the
                                // block.
                                if (line != exportJob.RespondentNumbering)
                                {
                                    writer.WriteLine(line.PadRight(padSize) +
                                                     record.GetString(line));
                                }
                            }
                            writer.WriteLine();
                        }
                        recordsCount = respondentRecordList.Count;
                    }
                    else
                    {
                        //do legacy pad size calculation
                        padSize = 14;
                        // Legacy layout: for each field, its name, then one line per respondent
                        // with the padded numbering value and the field value, then a blank line.
                        // System numbering keeps the column at 14. Custom numbering starts at 13,
                        // grows to the longest numbering value and then gains 1, so 5-character
                        // values give 14 and 15-character values give 16.
                        var isCustomRespNumbering = exportJob.RespondentNumbering != "sys_RespNum" && exportJob.RespondentNumbering != "sys_SequentialRespNum";

                        // offset is the numbering field's position in ExportFields, or Count+1
                        // when it is absent, so that no field index matches it.
                        var offset = ExportFields.FindIndex(e => e == exportJob.RespondentNumbering);
                        if (offset == -1) offset = ExportFields.Count + 1;

                        // Column 0 holds the numbering value. Fields before offset shift right by
                        // one, and fields after it keep their index, filling the slot the
                        // numbering field leaves free. Fields [A, ID, B] with ID as numbering give
                        // offset 1, putting A in column 1 and B in column 2 of a 3-column row.
                        // Fields [A, B] with no match give offset 3, with A in column 1 and B in
                        // column 2.
                        var dataToWrite = new string[respondentRecordList.Count, Math.Max(ExportFields.Count, offset)];
                        int respIndex = 0;
                        if (isCustomRespNumbering) { padSize--; }

                        foreach (var record in respondentRecordList)
                        {
                            progress?.Report(new ProgressUpdate(NumericHelpers.ToPercentage(respIndex+1, respondentRecordList.Count),"Processing respondent open-end text"));

                            if (isCustomRespNumbering) { padSize = Math.Max(padSize, record.RespondentNumberingValueString.Length); }

                            dataToWrite[respIndex, 0] = record.RespondentNumberingValueString;
                            // Each iteration writes a different cell. Parallel.For returns only
                            // after all iterations finish, so respIndex does not change while they
                            // run.
                            Parallel.For(0, ExportFields.Count, (fieldIndex) =>
                            {
                                if (fieldIndex == offset) return;
                                if (fieldIndex > offset)
                                {
                                    dataToWrite[respIndex, fieldIndex] = record.GetNonNullString(ExportFields[fieldIndex]);
                                }
                                else
                                {
                                    dataToWrite[respIndex, fieldIndex + 1] = record.GetNonNullString(ExportFields[fieldIndex]);
                                }
                            });
                            respIndex++;
                        }

                        if (isCustomRespNumbering) { padSize++; }
                        _exported = true;

                        // Writes the buffer field by field, using the same column mapping as the
                        // fill loop above.
                        for (int fieldIndex = 0; fieldIndex < ExportFields.Count; fieldIndex++)
                        {
                            if (fieldIndex == offset) continue;
                            writer.WriteLine(ExportFields[fieldIndex]);
                            progress?.Report(new ProgressUpdate(NumericHelpers.ToPercentage(fieldIndex+1, ExportFields.Count),"Processing symbol " + ExportFields[fieldIndex]));
                            var fieldIndexToUse = fieldIndex + 1;
                            if (fieldIndex > offset)
                            {
                                fieldIndexToUse = fieldIndex;
                            }
                            for (int rowIndex = 0; rowIndex < respondentRecordList.Count; rowIndex++)
                            {

                                writer.WriteLine(dataToWrite[rowIndex, 0].PadRight(padSize) +
                                                 dataToWrite[rowIndex, fieldIndexToUse]);
                            }
                            writer.WriteLine();
                        }

                        recordsCount = respondentRecordList.Count;
                    }

                    // The count reads '1 record' or '3 records'.
                    if (_exported)
                    {
                        progress?.Report(new ProgressUpdate(100, "Successfully exported " + recordsCount + " record" + (recordsCount == 1 ? "" : "s") + " to\r\n\r\n" + filepath + "." ));                        
                    }
                    else
                    {
                        throw new Exception("This study does not have any Open-end type questions to export.");
                    }                    
                }
            }
            catch (Exception exc)
            {
                // Any exception while writing, such as an IO error, becomes a Cancelled result
                // carrying its message. The using block has already disposed the writer by then,
                // so a partly written file may remain.
                return Task.FromResult(new OperationResult(Shared.OperationResult.OperationResultStatus.Cancelled, exc.Message));
            }

            return Task.FromResult(new OperationResult());
        }

        /// <summary>
        /// Copies the settings and a new ExportFields list, so the clone's fields can change on
        /// their own; _exported is not carried over.
        /// </summary>
        public override ExportType Clone()
        {
            return new ExportOpenEnd { RecodeMap = RecodeMap, WriteByRespondent = WriteByRespondent, ExportName = ExportName, ExportFields = new List<string>(ExportFields) };
        }

        #region IClipboardXml Members

        public override string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// WriteByRespondent is stored as 'true' or 'false', which bool.Parse in SetElement reads
        /// back.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                                new XAttribute("version", ClipboardXmlCurrentVersion),
                                new XElement("exportname", ExportName),
                                new XElement("recodemap", RecodeMap),
                                new XElement("writebyrespondent", WriteByRespondent),
                                new XElement("exportfields",
                                            ExportFields.Select(x => new XElement("exportfield", x)))
                );
        }

        /// <summary>
        /// XML whose name or version doesn't match is ignored and the current settings stay
        /// unchanged. Otherwise ExportFields is replaced entirely.
        /// </summary>
        public override void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                ExportName = xml.Element("exportname").ToPCNewLine();
                RecodeMap = xml.Element("recodemap").ToPCNewLine();
                WriteByRespondent = bool.Parse(xml.Element("writebyrespondent").Value);
                ExportFields = new List<string>();
                foreach (var node in xml.Element("exportfields").Elements("exportfield"))
                {
                    ExportFields.Add(node.ToPCNewLine());
                }
            }
        }
        #endregion IClipboardXml Members

        #region IPersistProjectData members

        /// <summary>
        /// Version 1 is the only layout: name, field list, recode map, then the by-respondent flag,
        /// in the order Save writes them.
        /// </summary>
        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();

            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                case 1:
                        ExportName = reader.ReadLine();
                        ExportFields = reader.ReadLineList();
                        RecodeMap = reader.ReadLine();
                        WriteByRespondent = reader.ReadLineBoolean();
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Must write in the same order that Load reads.
        /// </summary>
        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExportName);
            writer.WriteLineList(ExportFields);
            writer.WriteLine(RecodeMap);
            writer.WriteLine(WriteByRespondent);
        }

        #endregion IPersistProjectData members

    }
}
