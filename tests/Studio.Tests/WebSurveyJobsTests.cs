using System;
using System.IO;
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.AdminModule;
using Xunit;

namespace Studio.Tests
{
    // The jobs that write a study's web-survey files or ask the survey runtime find beside the tests what the start's
    // build places beside the program: the questionnaire writer's key dictionary, Server/cgi-bin's stand-in scripts
    // and Perl/bin/perl.exe, which the local test server (started as the App starts it, on the folders an opened
    // study gives it) runs them with.
    public class WebSurveyJobsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));
        private readonly LocalTestServer _server;

        public WebSurveyJobsTests()
        {
            Directory.CreateDirectory(_folder);
            LighthouseApplicationSingleton.Instance.Version = new Version(9, 14, 2, 0);
            _server = new LocalTestServer(LighthouseApplicationSingleton.Instance);
            _server.UseProjectFolders(Path.Combine(_folder, "local"), _folder);
            LighthouseApplicationSingleton.Instance.LocalTestServer = _server;
        }

        public void Dispose()
        {
            _server.Stop();
            LighthouseApplicationSingleton.Instance.LocalTestServer = null;
            Directory.Delete(_folder, true);
        }

        // A local test's folder is written by UploadStudy, which cannot run under Mono: its files go through AlphaFS's
        // Win32 calls, its design-file steps call Dispatcher.Invoke(Action), and a study's format settings hold a WPF
        // colour. Its questionnaire writer (unobfuscated for a local test) takes its keys from the dictionary beside
        // the program and writes the study's pages with them.
        [Fact]
        public void ALocalTestsQuestionnaireWriterWritesTheStudysPagesWithTheKeysBesideTheProgram()
        {
            var study = new Study { QuestionManager = new QuestionManager(), NameManager = new NameManager() };
            ((QuestionManager)study.QuestionManager).Add(new PageBreak { Name = "PageBreak1" });

            Assert.Equal("[bless({'questions'=>[]},'Page')]", study.QuestionManager.GetQstObject(study.CalvaVelManager).GetText(QstWriter.ReadUnobfuscatedKeys()));
        }

        // HTML print asks perltools.pl for the study's pages (PrintGraphical's PrintHTML, after PrepareFiles).
        [Fact]
        public async Task HtmlPrintsStudyToHtmlReachesTheLocalServersPerltools()
        {
            var refused = await Assert.ThrowsAsync<RestHandlerException>(() => new PerlToolsApiProvider(new RestHandler()).StudyToHtml(
                _server.PortNumber, "Study1", _folder + "\\", true, true, true, ".\\graphics\\", "1"));

            Assert.EndsWith("The survey runtime is not part of this tree: perltools.pl cannot answer the call 'study_to_html'.", refused.Message);
        }

        // The ACBC test design asks the local test's admin.pl whether new errors exist (AcbcSettings) through BRASATEC's
        // RestHandler, whose User-Agent carries the version the start sets in ZaldeViaConstants. The start (App, WPF) cannot
        // run under Mono: its four lines are repeated here.
        [Fact]
        public async Task TheAcbcTestDesignsAdminCallReachesTheLocalTestServerWithTheStartsVersion()
        {
            var assemblyVersion = new Version(9, 14, 2, 0);
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.Version = assemblyVersion;
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.FullVersionPeriods = assemblyVersion.FormatAsString();
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.FullVersionUnderscores = assemblyVersion.FormatAsString('_');
            BRASATEC.ZaldeVia.Modules.ZaldeViaConstants.MajorMinorVersionUnderscores = assemblyVersion.FormatAsString('_', false);
            var cgiBin = Path.Combine(_folder, "local", "ACBC Test Design", "cgi-bin");
            Directory.CreateDirectory(cgiBin);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server", "cgi-bin", "admin.pl"), Path.Combine(cgiBin, "admin.pl"));
            var url = $"http://localhost:{_server.PortNumber}/ACBC Test Design/cgi-bin";

            var refused = await Assert.ThrowsAsync<BRASATEC.ZaldeVia.Classes.RequestHandling.RestHandlerException>(() => new AdminModuleApiProvider(
                new BRASATEC.ZaldeVia.Classes.RequestHandling.RestHandler(), "Study1", url, "admin", "secret").NewErrorsExist());

            Assert.Equal("The server returned the following error message: The survey runtime is not part of this tree: admin.pl cannot answer the request 'new_errors_exist'.", refused.Message);
        }

        // The survey log request's filter and include-all settings go out in the form under the keys admin.pl reads.
        [Fact]
        public void ASurveyLogRequestSendsItsFilterUnderTheServersKeys()
        {
            var form = new BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule.SurveyLogsRequestModel { LogFilter = 3, IncludeAll = 1 }.ToString();

            Assert.Contains("survey_log_filter=3", form);
            Assert.Contains("survey_log_all=1", form);
        }

        // A data-generator run (Run itself holds WPF windows Mono cannot load) starts each respondent on the local
        // test's ciwweb.pl, run with the program's Perl in the folder UploadStudy writes (here only its cgi-bin,
        // copied from the program's Server/cgi-bin as UploadStudy does), and reports the page's errors as the run's.
        [Fact]
        public void ADataGeneratorRespondentReportsTheSurveyScriptsErrors()
        {
            var study = new Study();
            typeof(Study).GetProperty(nameof(Study.ProjectFilePath)).SetValue(study, Path.Combine(_folder, "Study1.brasatec"));
            var testSurvey = Path.Combine(_folder, "local", "Test Survey");
            Directory.CreateDirectory(Path.Combine(testSurvey, "cgi-bin"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server", "cgi-bin", "ciwweb.pl"), Path.Combine(testSurvey, "cgi-bin", "ciwweb.pl"));
            var respondent = new DataGeneratorRestRespondent();

            respondent.Initialize(study, false, $"http://localhost:{_server.PortNumber}/Test Survey/cgi-bin/ciwweb.pl?hid_studyname=Study1", testSurvey);
            respondent.GetNextPage();

            Assert.False(respondent.HandleErrors(1, out var errors));
            Assert.Contains("The survey runtime is not part of this tree: ciwweb.pl cannot answer the request 'POST ciwweb.pl with the fields hid_javascript, hid_loadtest_mode, hid_studyname'.", errors);
        }
    }
}
