/*
 * Writes MaxDiff exercise data for a project as a CHO choice file, an attribute label file and a
 * per-respondent position CSV, and stores its own settings. DoExportAsync resolves the exercise,
 * its list and its parent list, and checks that the needed schema columns exist. It keeps these in
 * private fields that the two writer methods read, so it must run before them. The position CSV is
 * written first and fills the lower half of the progress range; the CHO pass fills the upper half
 * and reports the final summary. Settings round-trip through clipboard XML (GetElement/SetElement)
 * and a versioned text stream (Save/Load).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Files.Writers.MaxDiff.Cho;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffChoExport : ExportType
    {
        /// <summary>
        /// Set by DoExportAsync from the exercise's list name; its item count and labels size the
        /// CHO file and fill the attribute file.
        /// </summary>
        private PredefinedList _parentList;
        /// <summary>
        /// The list named by the exercise; it is only checked for existence and for being a
        /// Constructed list.
        /// </summary>
        private IQList _exerciseList;
        /// <summary>
        /// Resolved output folder and exercise, both set by DoExportAsync before either writer
        /// runs.
        /// </summary>
        private string _exportFolder;
        private MaxDiffExercise _exercise;

        /// <summary>
        /// Version tag for the clipboard XML form; SetElement ignores XML carrying any other value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "cmaxdiffchoexport";

        /// <summary>
        /// Version written first by Save; Load reads fields only when the stored value equals this
        /// one.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public MaxDiffChoExport()
        {
            Init();
            ExerciseName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the value of the MaxDiff exercise to use for this document.
        /// </summary>
        public string ExerciseName { get; set; }

        public override ExportJobType Type => ExportJobType.MaxDiffCho;

        public override int ExportFileCount => 1;

        /// <summary>
        /// Failures inside the try come back as an error result rather than an exception. The
        /// included-responses setting defaults to BestAndWorst unless the dependencies map supplies
        /// one under that key, and it is passed to both writers.
        /// </summary>
        public override async Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies, IProgress<ProgressUpdate> progress)
        {
            string exportFolder = ProjectExtensions.GetProjectFolder(lighthouseProject, true);
            MaxDiffIncludedResponses includeResp = MaxDiffIncludedResponses.BestAndWorst;
            if (dependencies?.ContainsKey("MaxDiffIncludedResponses") == true)
            {
                includeResp = (MaxDiffIncludedResponses)dependencies["MaxDiffIncludedResponses"];
            }

            try
            {
                // exportFolder is passed by ref, so the call can replace the project folder with
                // the job's folder; a non-null return is an error message and ends the export
                // before anything is written.
                var errorMessage = CreateExportPathFolders(exportJob.JobName, ref exportFolder);
                if (errorMessage != null)
                {
                    return new OperationResult(OperationResultStatus.Error, errorMessage);
                }

                // Get the associated exercise, as well as the exported list it was based on.
                _exercise = lighthouseProject.MaxDiffManager.ExerciseByName(ExerciseName);
                _exerciseList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == _exercise.ListName);

                _exportFolder = exportFolder;

                Cursor.Current = Cursors.WaitCursor;
                // The design ID and version columns are named per exercise, e.g. exercise "Brands"
                // needs sys_MXDDesignID_Brands and sys_MXDVersion_Brands in the schema.
                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_MXDDesignID_" + _exercise.Name))
                    throw new Exception("'sys_MXDDesignID_" + _exercise.Name + "' is not a selected data field.  It must be included in order to export MaxDiff data files.");

                if (!lighthouseProject.DataManager.Schema.Columns.Contains("sys_MXDVersion_" + _exercise.Name))
                    throw new Exception("'sys_MXDVersion_" + _exercise.Name + "' is not a selected data field.  It must be included in order to export MaxDiff data files.");

                if (_exerciseList == null)
                    throw new Exception("The list that was associated with this exercise does not exist.");

                _parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.ListName);
                if (_parentList == null)
                {
                    throw new Exception("The parent list that was associated with this exercise does not exist.");
                }

                // Only Constructed lists also need their own column in the schema; other list
                // types pass without it.
                if (_exerciseList.ListType == QListType.Constructed && !lighthouseProject.DataManager.Schema.Columns.Contains(_exercise.ListName))
                {
                    throw new Exception("'" + _exercise.ListName + "' is not a selected data field.  It must be included in order to export MaxDiff data files.");
                }

                // The position CSV is written first, then the CHO and attribute files, so an error
                // in the CHO step comes after the position file has already been written.
                WritePositionFile(lighthouseProject, respondentRecordList, progress, includeResp);
                await WriteChoFileAsync(lighthouseProject, respondentRecordList, progress, includeResp).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every exception in the try, including the validation ones above and respondent
                // errors from the CHO writer, becomes one error result with its message embedded.
                return new OperationResult(OperationResultStatus.Error,
                        "The following error occurred while preparing the MaxDiff data files:"
                        + "\n\n" + ex.Message
                        + "\n\nThe export has been terminated.  Please fix this error and export again.");
            }

            return new OperationResult();
        }

        /// <summary>
        /// Creates a new MaxDiffChoExport and returns it.
        /// </summary>
        public override ExportType Clone()
        {
            // ExportFields is copied into a new list so the clone and the original can change
            // their fields independently. The exercise-derived private fields are not copied,
            // since DoExportAsync sets them on each run.
            return new MaxDiffChoExport
            {
                ExerciseName = this.ExerciseName,
                ExportName = this.ExportName,
                ExportFields = new List<string>(this.ExportFields),
            };
        }


        public override string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("exportname", ExportName),
                new XElement("exercisename", ExerciseName),
                new XElement("exportfields", this.ExportFields.Select(x => new XElement("exportfield", x)))
                );
        }

        public override void SetElement(XElement xml)
        {
            // XML with another element name or version is ignored and leaves the current settings
            // unchanged.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                ExportName = xml.Element("exportname").ToPCNewLine();
                ExerciseName = xml.Element("exercisename").ToPCNewLine();
                // The field list is replaced rather than appended to, so it matches the XML
                // exactly.
                ExportFields = new List<string>();
                foreach (XElement xmlItem in xml.Element("exportfields").Elements("exportfield"))
                {
                    ExportFields.Add(xmlItem.ToPCNewLine());
                }
            }
        }

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();
            // For an older version the reader is asked whether to convert, and a refusal throws a
            // cancellation exception.
            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            Action load;
            // Only the current version has a loader; any other value, including an older one after
            // conversion was accepted, ends in InvalidFileVersionException.
            if (fileVersion == CurrentFileVersion)
            {
                load = () =>
                {
                    // The read order must mirror Save: name, field list, exercise name.
                    ExportName = reader.ReadLine();
                    ExportFields = reader.ReadLineList();
                    ExerciseName = reader.ReadLine();
                };
            }
            else
            {
                throw new InvalidFileVersionException(reader.Line);
            }

            load();
        }

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version line comes first so Load can check it before reading the fields.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExportName);
            writer.WriteLineList(ExportFields);
            writer.WriteLine(ExerciseName);
        }

        private async Task WriteChoFileAsync(ILighthouseProject lighthouseProject, RespondentRecordList respondentRecordList, IProgress<ProgressUpdate> progress, MaxDiffIncludedResponses includeResp)
        {
            // ChangeExtension replaces any extension on ExportName, e.g. "study.txt" gives
            // study.cho and study.att.
            var choFilename = Path.Combine(_exportFolder, Path.ChangeExtension(ExportName, ".cho"));
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(choFilename, out var message))
            {
                throw new Exception(message);
            }

            var attributeFilename = Path.Combine(_exportFolder, Path.ChangeExtension(ExportName, ".att"));
            // Both overwrite checks run before any writing, so a refusal for either file stops the
            // CHO step with the returned message.
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(attributeFilename, out message))
            {
                throw new Exception(message);
            }

            // The item count comes from the parent list, not the exercise list.
            var numberOfItems = _parentList.Count;
            var totalRespondentCount = respondentRecordList.Count;

            var respSource = new MaxDiffChoExportRespondentSource(lighthouseProject, _exercise);
            MaxDiffAnchorMethod anchorMethod = GetAnchorMethod();
            // This respondent source is built separately from the one the position file used.
            var respondents = respSource.GetRespondents(respondentRecordList);

            var respondentsAdded = 0;
            var respondentWarnings = new List<string>();

            using (var choiceFileExport = new MaxDiffChoiceFileExport(choFilename, numberOfItems, anchorMethod, includeResp, respSource.MissingItemInfo))
            {
                foreach (var respondent in respondents)
                {
                    // Adding 50 places this pass in the upper half of the progress range, after
                    // the position pass. The count shown grows only on success, so warned
                    // respondents don't advance it.
                    progress?.Report(new ProgressUpdate(NumericHelpers.ToPercentage(respondentsAdded,
                            totalRespondentCount, 50) + 50,
                        $"CHO: Processing Respondent {respondentsAdded} of {totalRespondentCount}"));

                    OperationResult result = await choiceFileExport.AddRespondentAsync(respondent).ConfigureAwait(false);
                    switch (result.Status)
                    {
                        case OperationResultStatus.Success:
                            respondentsAdded++;
                            break;
                        // A warned respondent is not counted, but the loop goes on; its message is
                        // listed in the final summary.
                        case OperationResultStatus.Warning:
                            respondentWarnings.Add(result.Message);
                            break;
                        case OperationResultStatus.Error:
                            // An error stops the whole export, and its message reaches the user
                            // through the catch in DoExportAsync.
                            throw new Exception(result.Message);
                    }
                }

                // Close comes before the attribute file is written; that file gets one label per
                // parent-list item, in list order.
                choiceFileExport.Close();
                choiceFileExport.WriteAttributeFile(_parentList.Select(i => i.GetInternalLabelOrDisplayText()).ToArray());

            }

            // The summary is delivered as the final 100% progress update rather than through the
            // returned result.
            var resultText = $"Successfully exported the file (and any related files) using {respondentsAdded} respondent(s).\n\nFile name:\n{choFilename}";
            if (respondentWarnings.Any())
            {
                resultText += "\n\nWarnings:";
                foreach (var warning in respondentWarnings)
                {
                    resultText += $"\n{warning}";
                }
            }
            progress?.Report(new ProgressUpdate(100, resultText));
        }

        /// <summary>
        /// Maps the two anchor flags: direct logic alone gives DirectBinary and indirect alone
        /// gives DualResponse.
        /// </summary>
        private MaxDiffAnchorMethod GetAnchorMethod()
        {
            // Both flags set gives Both; neither gives None.
            if (_exercise.ExportSettings.AnchorSettings.UseDirectLogic && _exercise.ExportSettings.AnchorSettings.UseIndirect)
            {
                return MaxDiffAnchorMethod.Both;
            }

            if (_exercise.ExportSettings.AnchorSettings.UseDirectLogic)
            {
                return MaxDiffAnchorMethod.DirectBinary;
            }

            if (_exercise.ExportSettings.AnchorSettings.UseIndirect)
            {
                return MaxDiffAnchorMethod.DualResponse;
            }

            return MaxDiffAnchorMethod.None;
        }

        // Exports respondents and the chosen options which can be read into Excel as an easy
        // look at how the respondents choose Most/Least
        private void WritePositionFile(ILighthouseProject lighthouseProject, RespondentRecordList respondentRecordList, IProgress<ProgressUpdate> progress, MaxDiffIncludedResponses includeResp = MaxDiffIncludedResponses.BestAndWorst)
        {
            // Unlike the CHO name, the suffix is appended to ExportName as it stands, so
            // "study.txt" gives study.txt_positions.csv.
            var positionFile = Path.Combine(_exportFolder, ExportName + "_positions.csv");
            if (!lighthouseProject.ExportManager.ShouldOverwriteFile(positionFile, out var message))
            {
                throw new Exception(message);
            }

            using (var stream = new CsvFileWriter(positionFile))
            {
                var header = new List<string>();
                header.Add("Respondent");
                foreach (var field in ExportFields)
                {
                    // Only export fields ending in _b or _w get header columns; the rows below are
                    // built from the tasks, not from these fields.
                    if (field.EndsWith("_b") || field.EndsWith("_w"))
                    {
                        header.Add(field);
                    }
                }

                stream.WriteRecord(header);
                var totalRespondentCount = respondentRecordList.Count;
                var respondentsAdded = 0;


                var respSource = new MaxDiffChoExportRespondentSource(lighthouseProject, _exercise);
                var respondents = respSource.GetRespondents(respondentRecordList);

                foreach (MaxDiffRespondent respondent in respondents)
                {
                    if (progress != null)
                    {
                        // No offset is added here, so this pass covers the lower half of the
                        // progress range.
                        progress.Report(new ProgressUpdate(NumericHelpers.ToPercentage(respondentsAdded,
                            totalRespondentCount, 50), $"POSITION: Processing Respondent {respondentsAdded} of {totalRespondentCount}", null));
                    }
                    var respondentData = new List<string>();
                    respondentData.Add(respondent.ID);

                    foreach (MaxDiffTask task in respondent.Tasks)
                    {
                        // -1 marks an unanswered best choice. Otherwise the cell holds the chosen
                        // item's position within the task, e.g. Items [4, 7, 2] with Best 2 writes
                        // 3.
                        if (task.Best != -1)
                        {
                            //+ 1 because we are filling Excel cells, they should be 1-based instead of 0-based
                            respondentData.Add($"{task.Items.IndexOf(b => b == task.Best) + 1}");
                        }
                        else
                        {
                            // With WorstOnly an empty best cell is left out rather
                            // than written blank, so later cells in that row shift left of their
                            // header.
                            if (includeResp != MaxDiffIncludedResponses.WorstOnly)
                            {
                                respondentData.Add("");
                            }
                        }

                        // -1 marks an unanswered worst choice; otherwise the position is found the
                        // same way as for best.
                        if (task.Worst != -1)
                        {
                            //+ 1 because we are filling Excel cells, they should be 1-based instead of 0-based
                            respondentData.Add($"{task.Items.IndexOf(w => w == task.Worst) + 1}");
                        }
                        else
                        {
                            // With BestOnly an empty worst cell is likewise omitted, shifting
                            // the remaining cells of the row.
                            if (includeResp != MaxDiffIncludedResponses.BestOnly)
                            {
                                respondentData.Add("");
                            }
                        }
                    }

                    // Each row holds the respondent ID, then a best cell and a worst cell for each
                    // task, in task order.
                    stream.WriteRecord(respondentData);
                    respondentsAdded++;
                }
            }
        }
    }
}
