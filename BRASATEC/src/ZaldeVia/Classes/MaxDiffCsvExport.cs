/*
 * Exports one MaxDiff exercise's respondent choices to files in the export job's folder, and
 * stores its own settings in project files and on the clipboard. DoExportAsync checks that the
 * folder can be created, that the exercise's design and version columns (plus the list column for
 * a constructed list) are in the data schema, and that the exercise list and its parent list
 * exist. It keeps the exercise, the lists and the folder in fields. It then writes the positions
 * file and afterwards the choice CSV; both read those fields, so they depend on that setup having
 * run first. Any exception becomes an Error result with the message wrapped in a fixed
 * explanation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Files.Writers.MaxDiff.Csv;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffCsvExport : ExportType
    {
        /// <summary>
        /// Init comes from the base type; ExerciseName starts empty and is later filled from a
        /// project file, the clipboard or a caller before DoExportAsync looks the exercise up by
        /// name.
        /// </summary>
        public MaxDiffCsvExport()
        {
            Init();
            ExerciseName = String.Empty;
        }

        /// <summary>
        /// These four fields are set by DoExportAsync and then read by WritePositionFile,
        /// WriteCsvFileAsync and GetAnchorMethod, so those methods only work after its setup; the
        /// values stay from the last run.
        /// </summary>
        private PredefinedList _parentList;
        private IQList _exerciseList;
        private string _exportFolder;
        private MaxDiffExercise _exercise;

        public string ExerciseName { get; set; }

        public override ExportJobType Type
        {
            get
            {
                return ExportJobType.MaxDiffCsv;
            }
        }

        public override int ExportFileCount
        {
            get { return 1; }
        }

        public override async Task<OperationResult> DoExportAsync(
            ILighthouseProject lighthouseProject,
            ExportJob exportJob,
            RespondentRecordList respondentRecordList,
            IDictionary<string, object> dependencies,
            IProgress<ProgressUpdate> progress)
        {
            // The project folder is the starting point; CreateExportPathFolders can change it
            // through ref, and whatever it ends up as becomes _exportFolder.
            string folderPath = lighthouseProject.GetProjectFolder(true);

            // Both best and worst answers are included unless the caller passes a
            // MaxDiffIncludedResponses value under this dependency key.
            MaxDiffIncludedResponses includedResp = MaxDiffIncludedResponses.BestAndWorst;
            if (dependencies.ContainsKey("MaxDiffIncludedResponses"))
            {
                includedResp = (MaxDiffIncludedResponses)dependencies["MaxDiffIncludedResponses"];
            }

            try
            {
                // A non-null return is an error message and ends the export with an Error result
                // before any file is written.
                string createPathError = CreateExportPathFolders(exportJob.JobName, ref folderPath);
                if (createPathError != null)
                {
                    return new OperationResult(OperationResultStatus.Error, createPathError);
                }

                _exercise = lighthouseProject.MaxDiffManager.ExerciseByName(ExerciseName);

                // The exercise's list is matched by exact name; a null result here is only
                // reported after the schema checks below.
                _exerciseList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _exercise.ListName);

                _exportFolder = folderPath;

                Cursor.Current = Cursors.WaitCursor;

                //If this exercise indicates we need specific data fields, make sure they're in the respondent export
                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_MXDDesignID_" + _exercise.Name))
                {
                    // Each column name joins a fixed prefix with the exercise name, e.g. exercise
                    // Brands needs sys_MXDDesignID_Brands; the thrown message reaches the user
                    // through the catch below.
                    throw new Exception(string.Format("'{0}' is not a selected data field.  It must be included in order to export MaxDiff data files.", "sys_MXDDesignID_" + _exercise.Name));
                }
                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_MXDVersion_" + _exercise.Name))
                {
                    throw new Exception(string.Format("'{0}' is not a selected data field.  It must be included in order to export MaxDiff data files.", "sys_MXDVersion_" + _exercise.Name));
                }

                if (_exerciseList == null)
                {
                    throw new Exception("The list that was associated with this exercise does not exist.");
                }

                // The parent list supplies the full item count that the choice-file writer is
                // given as _parentList.Count.
                _parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.ListName);
                if (_parentList == null)
                {
                    throw new Exception("The parent list that was associated with this exercise does not exist.");
                }

                // If this exercise has a constructed list, make sure that list is in the respondent export
                if (_exerciseList.ListType == QListType.Constructed)
                {
                    if (!lighthouseProject.DataManager.Schema.Columns.Contains(_exercise.ListName))
                    {
                        throw new Exception(string.Format("'{0}' is not a selected data field.  It must be included in order to export MaxDiff data files.", _exercise.ListName));
                    }
                }

                // The positions file is written before the CSV, so progress climbs from 0 toward
                // 50 and then from 50 to 100; an exception from either stops the run.
                WritePositionFile(lighthouseProject, respondentRecordList, progress, includedResp);

                await WriteCsvFileAsync(lighthouseProject, respondentRecordList, progress, includedResp)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The wrapped text also carries overwrite refusals and respondent Error results,
                // because both are raised as plain exceptions further down.
                StringBuilder sb = new StringBuilder("The following error occurred while preparing the MaxDiff data files:");
                sb.Append("\n\n");
                sb.Append(ex.Message);
                sb.Append("\n\n");
                sb.Append("The export has been terminated.  Please fix this error and export again.");

                return new OperationResult(OperationResultStatus.Error, sb.ToString());
            }

            // A default OperationResult signals success; the detailed success text goes out
            // through progress from WriteCsvFileAsync instead.
            return new OperationResult();
        }

        private async Task WriteCsvFileAsync(ILighthouseProject lighthouseProject, RespondentRecordList respondentRecordList,
            IProgress<ProgressUpdate> progress, MaxDiffIncludedResponses includedResp)
        {
            // Both output names come from ExportName with the extension swapped, e.g. Study.txt
            // gives Study.csv and Study.att in _exportFolder; if overwriting is refused, the
            // manager's message is thrown.
            string csvFilename = Path.Combine(_exportFolder, Path.ChangeExtension(ExportName, ".csv"));
            if (lighthouseProject.ExportManager.ShouldOverwriteFile(csvFilename, out var message) == false)
            {
                throw new Exception(message);
            }

            string attFilename = Path.Combine(_exportFolder, Path.ChangeExtension(ExportName, ".att"));
            if (lighthouseProject.ExportManager.ShouldOverwriteFile(attFilename, out message) == false)
            {
                throw new Exception(message);
            }

            // This respondent source is built separately from the one WritePositionFile used, and
            // its MissingItemInfo is handed to the choice-file writer.
            var respondentSource = new MaxDiffChoExportRespondentSource(lighthouseProject, _exercise);
            var anchorMethod = GetAnchorMethod();

            var respondents = respondentSource.GetRespondents(respondentRecordList);
            var respondentsAdded = 0;
            var respondentWarnings = new List<string>();

            // The writer sizes rows by the parent list's item count and formats numbers with the
            // invariant culture, so output does not depend on the user's regional settings.
            using var choiceFileExport = new MaxDiffCsvChoiceFileExport(
                csvFilename,
                _parentList.Count,
                anchorMethod,
                includedResp,
                respondentSource.MissingItemInfo,
                CultureInfo.InvariantCulture);

            foreach (var respondent in respondents)
            {
                // The +50 offset puts this pass in the upper half of the bar after the positions
                // pass; the counter only counts successful respondents, so it lags behind when
                // warnings occur.
                progress?.Report(new ProgressUpdate(
                    NumericHelpers.ToPercentage(respondentsAdded, respondentRecordList.Count, 50) + 50,
                    $"Processing Respondent {respondentsAdded} of {respondentRecordList.Count}"));

                var operationResult = await choiceFileExport.AddRespondentAsync(respondent).ConfigureAwait(false);

                // Success counts the respondent; Warning keeps the message and moves on without
                // counting; Error aborts the whole export through the caller's catch.
                switch (operationResult.Status)
                {
                    case OperationResultStatus.Success:
                        ++respondentsAdded;
                        break;
                    case OperationResultStatus.Warning:
                        respondentWarnings.Add(operationResult.Message);
                        break;
                    case OperationResultStatus.Error:
                        throw new Exception(operationResult.Message);
                }
            }

            // Close runs explicitly before the summary is reported, while the using declaration
            // still disposes the writer at method exit.
            choiceFileExport.Close();

            // The summary gives the success count and the CSV path, then any warnings one per
            // line, and is delivered as the 100% progress message.
            var response = $"Successfully exported the file (and any related files) using {respondentsAdded} respondent(s).\n\nFile name:\n{csvFilename}";

            if (respondentWarnings.Any())
            {
                response += "\n\nWarnings:";

                foreach (var warning in respondentWarnings)
                {
                    response += $"\n{warning}";
                }
            }

            progress?.Report(new ProgressUpdate(100, response));
        }

        /// <summary>
        /// Maps the two anchor flags to a method: both set gives Both, direct only gives
        /// DirectBinary, indirect only gives DualResponse, and neither gives None.
        /// </summary>
        private MaxDiffAnchorMethod GetAnchorMethod()
        {
            if (_exercise.ExportSettings.AnchorSettings.UseDirectLogic && _exercise.ExportSettings.AnchorSettings.UseIndirect)
            {
                return MaxDiffAnchorMethod.Both;
            }

            if (_exercise.ExportSettings.AnchorSettings.UseDirectLogic)
            {
                return MaxDiffAnchorMethod.DirectBinary;
            }
            else if (_exercise.ExportSettings.AnchorSettings.UseIndirect)
            {
                return MaxDiffAnchorMethod.DualResponse;
            }

            return MaxDiffAnchorMethod.None;
        }

        private void WritePositionFile(ILighthouseProject lighthouseProject, RespondentRecordList respondentRecordList,
            IProgress<ProgressUpdate> progress, MaxDiffIncludedResponses includedResp)
        {
            // The positions file sits beside the other outputs under ExportName plus a suffix,
            // e.g. Study gives Study_positions.csv.
            var filename = Path.Combine(_exportFolder, ExportName + "_positions.csv");
            if (lighthouseProject.ExportManager.ShouldOverwriteFile(filename, out var message) == false)
            {
                throw new Exception(message);
            }

            using var writer = new CsvFileWriter(filename);

            var exportFieldList = new List<string>();
            exportFieldList.Add("Respondent");

            int statusBarProgress;

            // The header takes only the export fields ending in _b or _w, after Respondent, while
            // each data row is built from the respondent's tasks.
            foreach (var field in ExportFields)
            {
                if (field.EndsWith("_b") || field.EndsWith("_w"))
                {
                    exportFieldList.Add(field);
                }
            }
            writer.WriteRecord(exportFieldList);

            var respondentCount = respondentRecordList.Count;
            statusBarProgress = 0;

            var respondentSource = new MaxDiffChoExportRespondentSource(lighthouseProject, _exercise);

            foreach (var respondent in respondentSource.GetRespondents(respondentRecordList))
            {
                // Progress covers the lower half, from 0 toward 50, measured against the count of
                // respondent records.
                if (progress != null)
                {
                    progress.Report(new ProgressUpdate(
                        NumericHelpers.ToPercentage(statusBarProgress, respondentCount, 50),
                        $"POSITION: Processing Respondent {statusBarProgress} of {respondentCount}"));
                }

                var record = new List<string>();
                record.Add(respondent.ID);

                foreach (var task in respondent.Tasks)
                {
                    // Record best position
                    if (task.Best != -1 && includedResp != MaxDiffIncludedResponses.WorstOnly)
                    {
                        // The position is the 1-based index of the chosen item among the task's
                        // shown items, e.g. Items 4,7,2,9 with Best 2 writes 3; a Best of -1 means
                        // no answer.
                        record.Add($"{task.Items.IndexOf(b => b == task.Best) + 1}");
                    }
                    else if (includedResp != MaxDiffIncludedResponses.WorstOnly)
                    {
                        // A blank keeps the columns aligned when best answers are included but
                        // this task has none; WorstOnly leaves out the best cell entirely.
                        record.Add("");
                    }

                    // Record worst position
                    if (task.Worst != -1 && includedResp != MaxDiffIncludedResponses.BestOnly)
                    {
                        // Worst follows the same rule and BestOnly drops it, so each task adds one
                        // or two cells depending on includedResp.
                        record.Add($"{task.Items.IndexOf(w => w == task.Worst) + 1}");
                    }
                    else if (includedResp != MaxDiffIncludedResponses.BestOnly)
                    {
                        record.Add("");
                    }
                }

                writer.WriteRecord(record);
                statusBarProgress++;
            }
        }

        /// <summary>
        /// The clone gets its own ExportFields list, so editing one export's field selection does
        /// not change the other's.
        /// </summary>
        public override ExportType Clone()
        {
            return new MaxDiffCsvExport
            {
                ExerciseName = this.ExerciseName,
                ExportName = this.ExportName,
                ExportFields = new List<string>(ExportFields),
            };
        }

        public override string ElementName => ClipboardXmlElementName;

        #region ClipboardXml

        public const string ClipboardXmlElementName = "cmaxdiffcsvexport";
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// Writes version 1 with the export name, exercise name and fields under the element names
        /// that SetElement reads back.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("exportname", this.ExportName),
                new XElement("exercisename", this.ExerciseName),
                new XElement("exportfields",
                    from field in this.ExportFields
                    select new XElement("exportfield", field)));
        }

        public override void SetElement(XElement xml)
        {
            // An element with another name or version is ignored and leaves the current settings
            // as they are; a missing version attribute throws.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                this.ExportName = xml.Element("exportname").ToPCNewLine();
                this.ExerciseName = xml.Element("exercisename").ToPCNewLine();
                this.ExportFields = new List<string>();
                foreach (var fieldElement in xml.Element("exportfields").Elements("exportfield"))
                {
                    this.ExportFields.Add(fieldElement.ToPCNewLine());
                }
            }
        }

        #endregion

        #region Project Save & Load

        private const int CurrentFileVersion = 1;

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            // A version below 1 first asks whether to convert and cancels if that is declined;
            // only version 1 has a reader, so any other value throws InvalidFileVersionException.
            int fileVersion = reader.ReadLineInt32();

            if (fileVersion < 1)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            Action readAction;
            if (fileVersion == 1)
            {
                readAction = () =>
                    {
                        // Fields are read in the order Save writes them: export name, field list,
                        // exercise name.
                        this.ExportName = reader.ReadLine();
                        this.ExportFields = reader.ReadLineList();
                        this.ExerciseName = reader.ReadLine();
                    };
            }
            else
            { throw new InvalidFileVersionException(reader.Line); }

            readAction();
        }

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // This order must match Load's version 1 reader line for line.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.ExportName);
            writer.WriteLineList(this.ExportFields);
            writer.WriteLine(this.ExerciseName);
        }

        #endregion
    }
}
