/*
 * Exports one named ACBC exercise's choice data by running an ACBC build into an export folder for
 * the job, and carries its settings through clipboard XML and the project's line-based text
 * format. DoExportAsync resolves the folder, finds the exercise and builds with the exercise's
 * export settings. A build with warnings or errors yields a Warning result carrying the build
 * report, and exceptions from the build step become an Error result. GetElement pairs with
 * SetElement and Save pairs with Load: what one writes the other reads, each guarded by a version
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Exports an ACBC exercise's choice data as a .cho file (with the BYO data in a .acho file
    /// beside it), built with the exercise's export settings.
    /// </summary>
    public class AcbcChoExport : ExportType
    {
        /// <summary>
        /// SetElement ignores an element whose version attribute differs from this value, so
        /// changing it makes clipboard XML with the old value be skipped.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "cacbcchoexport";

        /// <summary>
        /// Save writes this first; Load cancels on an older version unless the reader should
        /// convert, and throws on any version that differs.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public AcbcChoExport()
        {
            Init();
            // The name starts empty rather than null until a caller sets it.
            ExerciseName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the ACBC exercise to export.
        /// </summary>
        public string ExerciseName { get; set; }

        public override ExportJobType Type => ExportJobType.Acbc;

        public override int ExportFileCount => 1;

        public override Task<OperationResult> DoExportAsync(ILighthouseProject lighthouseProject, ExportJob exportJob, RespondentRecordList respondentRecordList, IDictionary<string, object> dependencies, IProgress<ProgressUpdate> progress)
        {
            string exportFolder = ProjectExtensions.GetProjectFolder(lighthouseProject, true);
            // exportFolder starts as the project folder and is updated through ref using the job
            // name; a non-null return is an error message that stops the export before anything is
            // built.
            var errorMessage = CreateExportPathFolders(exportJob.JobName, ref exportFolder);
            if (errorMessage != null)
            {
                return Task.FromResult(new OperationResult(OperationResultStatus.Error, errorMessage));
            }

            try
            {
                var exercise = lighthouseProject.AcbcManager.ExerciseByName(ExerciseName);
                // A missing exercise is thrown so that the catch below wraps its message in the
                // standard error text.
                if (exercise == null)
                    throw new Exception("The ACBC exercise '" + ExerciseName + "' does not exist.");

                // The build's base path is the exercise name inside the export folder, e.g.
                // folder\Exercise1.
                var build = new AcbcBuild(lighthouseProject, Path.Combine(exportFolder, exercise.Name));
                // Builds with the exercise's own export settings rather than an analysis model,
                // and with no way to cancel.
                build.Build(AnalysisType.AcbcChoiceFile, exercise, exercise.ExportSettingsAna, respondentRecordList, progress, CancellationToken.None);

                // Build warnings or errors do not fail the job: it returns Warning with the whole
                // build report as the message.
                if (build.HasWarningsOrErrors)
                {
                    return Task.FromResult(new OperationResult(OperationResultStatus.Warning, build.BuildReport));
                }
            }
            catch (Exception ex)
            {
                return Task.FromResult(new OperationResult(OperationResultStatus.Error,
                        "The following error occurred while preparing the ACBC data files:"
                        + "\n\n" + ex.Message
                        + "\n\nThe export has been terminated.  Please fix this error and export again."));
            }

            // Reached only when the build finished without warnings or errors.
            return Task.FromResult(new OperationResult());
        }

        /// <summary>
        /// Only the exercise name, export name and a new copy of the field list are carried over,
        /// so editing the clone's list leaves this one unchanged.
        /// </summary>
        public override ExportType Clone()
        {
            return new AcbcChoExport
            {
                ExerciseName = this.ExerciseName,
                ExportName = this.ExportName,
                ExportFields = new List<string>(this.ExportFields),
            };
        }

        public override string ElementName => ClipboardXmlElementName;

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
            // An element with another name or version is ignored, and the current values stay as
            // they are.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                ExportName = xml.Element("exportname").ToPCNewLine();
                ExerciseName = xml.Element("exercisename").ToPCNewLine();
                ExportFields = xml.Element("exportfields").Elements("exportfield").Select(x => x.ToPCNewLine()).ToList();
            }
        }

        public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // An older version ends the load with a cancellation unless the reader should convert;
            // then any version other than the current one throws, naming the reader's current
            // line.
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
            if (fileVersion != CurrentFileVersion)
            {
                throw new InvalidFileVersionException(reader.Line);
            }

            // Field order must match Save: name, field list, exercise name.
            ExportName = reader.ReadLine();
            ExportFields = reader.ReadLineList();
            ExerciseName = reader.ReadLine();
        }

        public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the version first, then the fields in the order Load reads them.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ExportName);
            writer.WriteLineList(ExportFields);
            writer.WriteLine(ExerciseName);
        }
    }
}
