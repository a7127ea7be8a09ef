/*
 * Tests of the latent class project: importing a legacy .cho choice file with .att label and .val
 * value files beside it, estimating with a licence manager that holds no licence, reading
 * demographics, the prompt that offers a .val file, and how attribute edits mark the project
 * dirty. Each test instance has its own temporary folder, which every test creates itself before
 * writing and which Dispose deletes with its contents. The same event aggregator is passed to
 * every project the instance creates, so events published on it reach that project.
 * ImportAndEstimate carries the steps shared by the estimation tests: write data, create the
 * project, save it, then estimate.
 */
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Files.Writers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Conjoint.LegacyAtt;
using BRASATEC.Files.Writers.Conjoint.LegacyVal;
using BRASATEC.Shared.OperationResult;
using Prism.Events;
using Xunit;

namespace CbcEstimation.Tests
{
    public class LatentClassProjectTests : IDisposable
    {
        /// <summary>
        /// Settings stub: invariant culture, so numbers are read and written with '.'; GetSetting
        /// answers false for any name; load and save always succeed. GetFileOption answers true
        /// only for csv, prob and indv, and SetFileOption ignores changes.
        /// </summary>
        private class Settings : IApplicationSettings, IOptionalOutputFiles
        {
            public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
            public VersionCheckOptions UpdateCheckOption { get; set; }
            public bool Load(IUserInteraction userInteraction) => true;
            public bool Save(IUserInteraction userInteraction) => true;
            public object GetSetting(string strSettingName) => false;
            public IEnumerable<string> FileExtensions => new[] { "csv", "prob", "indv" };
            public bool GetFileOption(string fileExtension) => FileExtensions.Contains(fileExtension);
            public void SetFileOption(string fileExtension, bool include) { }
        }

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "lclass-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The project is given this aggregator when it is created, which is what lets the
        /// dirty-flag test reach it by publishing here.
        /// </summary>
        private readonly EventAggregator _events = new EventAggregator();

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Writes a .cho file of respondents from two segments, with .att labels and .val values
        /// beside it, imports them into a project (saved, so it may be estimated) and estimates it
        /// with an unlicensed (demo) licence manager.
        /// </summary>
        private ProjectEstimationResult ImportAndEstimate(int respondents, out ILClassProject project)
        {
            // The simulated utility depends on respondent index r and concept levels c. Even
            // respondents get +2 for level 1 of the first attribute and -2 for level 3; odd
            // respondents get the reverse. For example, respondent 0 scores a level-1 concept at 2
            // and respondent 1 scores it at -2. This yields two segments with opposite tastes.
            Directory.CreateDirectory(_folder);
            var data = Path.Combine(_folder, "study.cho");
            using (var writer = new LegacyChoiceFileWriter(data, CbcChoiceTaskNoneOption.NotPresent))
                foreach (var respondent in Simulation.Choices(new[] { 3, 3 }, respondents, 10, 3,
                    (r, c) => (r % 2 == 0 ? 2.0 : -2.0) * (c[0] == 1 ? 1 : c[0] == 3 ? -1 : 0)))
                    writer.AddRespondent(respondent);
            var labels = new AttributeModel(new[] { 3, 3 });
            labels[0].Label = "Brand";
            labels[1].Label = "Price";
            var att = Path.Combine(_folder, "study.att");
            var val = Path.Combine(_folder, "study.val");
            LegacyAttributeFileWriter.Create(att, labels, false);
            LegacyLevelValuesFileWriter.Create(val, labels);

            var settings = new Settings();
            // The att and val files are passed as the label sources, so the project takes the
            // labels set above.
            project = LClassProject.CreateFromLegacyCho(data, new[] { att, val }, false, null, null, settings, _events);
            // Fixing both the minimum and maximum number of groups at 2 matches the two simulated
            // segments, and two replications keep the run short.
            project.MinGroups = 2;
            project.MaxGroups = 2;
            project.NumReplications = 2;
            // The project must be saved before it can be estimated.
            project.Save();

            // The licence manager is refreshed but holds no licence, so estimation runs in demo
            // mode.
            var licensing = new BRASATEC.Desktop.Licensing.LicenseManager.Licensing();
            var licenseManager = new LicenseManager(licensing, licensing.Events);
            licenseManager.UpdateLicensesAsync().Wait();
            return ProjectEstimation.EstimateProjectAsync(licenseManager, project, null, settings, null, CancellationToken.None).Result;
        }

        [Fact]
        public void ADemographicsFileKeepsAFirstRespondentRowWithABlankCell()
        {
            Directory.CreateDirectory(_folder);
            var path = Path.Combine(_folder, "demographics.csv");
            // The first row has an empty middle cell; both respondent IDs must still be read.
            File.WriteAllText(path, "1,,2\r\n2,3,4\r\n");
            var file = new DemographicFile(path, CultureInfo.InvariantCulture, CancellationToken.None);
            // The IDs are sorted because the file object's order is not part of the assertion.
            Assert.Equal(new[] { "1", "2" }, file.RespondentIDs.OrderBy(id => id));
        }

        [Fact]
        public void AChoDemographicWithAFractionStaysNonCategorical()
        {
            Directory.CreateDirectory(_folder);
            var data = Path.Combine(_folder, "study.cho");
            var respondents = Simulation.Choices(new[] { 3, 3 }, 2, 2, 3, (r, c) => 0);
            // A fractional value (2.5) in the single demographic is enough to keep it
            // non-categorical, which the extractor reports as -1.
            respondents[0].Demographics = new[] { 2.5 };
            respondents[1].Demographics = new[] { 3.0 };
            using (var writer = new LegacyChoiceFileWriter(data, CbcChoiceTaskNoneOption.NotPresent))
                foreach (var respondent in respondents)
                    writer.AddRespondent(respondent);
            Assert.Equal(new[] { -1 }, ChoDemographicExtractor.RetrieveDemographicCategories(data, CancellationToken.None));
        }

        [Fact]
        public void ImportsEstimatesAndWritesTheOutputFiles()
        {
            var result = ImportAndEstimate(40, out var project);

            // The result message is passed so a failed estimation shows why.
            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            Assert.Equal("Price", project.AttributeInfo[1].Label);
            Assert.Equal(40, result.Model.RespondentCount);
            Assert.True(File.Exists(Path.Combine(_folder, "study_solutions.csv")));
            // The membership file holds one more non-empty line than the 40 respondents.
            Assert.Equal(41, File.ReadAllLines(Path.Combine(_folder, "study_segment_membership.csv")).Count(l => l.Length > 0));
        }

        [Fact]
        public void UnlicensedTheRespondentCapRefusesTheRest()
        {
            // With 60 respondents, the demo cap keeps 50 and estimation still succeeds.
            var result = ImportAndEstimate(60, out _);

            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            Assert.Equal(50, result.Model.RespondentCount);
        }

        /// <summary>
        /// Answers No to every yes/no prompt, OK to every other message or dialog, and picks choice
        /// 0 from any list.
        /// </summary>
        private class AnswerNo : IUserInteraction
        {
            public UserInteractionResult Present(string message, string caption, UserInteractionOption options = UserInteractionOption.OK, UserInteractionIcon icon = UserInteractionIcon.None, object ownerWindow = null) => options == UserInteractionOption.YesNo ? UserInteractionResult.No : UserInteractionResult.OK;
            public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options = UserInteractionOption.OK, UserInteractionIcon icon = UserInteractionIcon.None, object ownerWindow = null) => UserInteractionResult.OK;
            public int Present(string message, string caption, params string[] choiceOptions) => 0;
            public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions) => 0;
        }

        /// <summary>
        /// Progress stub that shows nothing and never reports a cancel.
        /// </summary>
        private class NoStatus : BRASATEC.Desktop.Legacy.Progress.IStatus
        {
            public void Begin() { }
            public void End() { }
            public void EnableVisualProgress(bool bEnable) { }
            public bool EnableCancel(bool bEnable) => false;
            public void SetParameters(int iMin, int iMax, int iIncrement) { }
            public void SetPosition(int iPosition, string strMsg) { }
            public void IncrementPosition(string strMsg) { }
            public bool CheckForCancel() => false;
            public void SetDefaultMessage(string strMsg) { }
            public void RestoreDefaultMessage() { }
            public string GetMessage() => "";
            public void SetMessage(string strMsg) { }
            public void SetMessage(string strFormat, params object[] oParams) { }
        }

        [Fact]
        public void AnsweringNoToTheValFilePromptWritesNoValFile()
        {
            Directory.CreateDirectory(_folder);
            var data = Path.Combine(_folder, "study.cho");
            using (var writer = new LegacyChoiceFileWriter(data, CbcChoiceTaskNoneOption.NotPresent))
                foreach (var respondent in Simulation.Choices(new[] { 3, 3 }, 2, 2, 3, (r, c) => 0))
                    writer.AddRespondent(respondent);
            // No label or value files are passed, so the project has no .val file to begin with.
            var project = LClassProject.CreateFromLegacyCho(data, new string[0], false, null, null, new Settings(), _events);

            ((LClassProject)project).CreateVALFile(new NoStatus(), new AnswerNo());

            Assert.False(File.Exists(Path.Combine(_folder, "study.val")));
        }

        [Fact]
        public void AnAttributeEditPublishedOnTheAggregatorMarksTheProjectDirty()
        {
            // Ten respondents keep the estimation short; the save that follows clears the dirty
            // flag before the event is sent.
            ImportAndEstimate(10, out var project);
            project.Save();
            Assert.False(((LClassProject)project).IsDirty);

            // The event carries no payload; the project hears it only through the aggregator it
            // was created with.
            _events.GetEvent<AttributeLabelChangedEvent>().Publish();

            Assert.True(((LClassProject)project).IsDirty);
        }
    }
}
