/*
 * Drives automated survey respondents through a Lighthouse project to generate test data, one at a
 * time or in parallel. Run first prepares shared state: rules for respondent identifiers, a table
 * of remaining password slots built from the project's _pwds.csv minus the responses already
 * collected by the admin module, and rules for link variables. It then builds a respondent and
 * responder pair for each respondent and hands it to ProcessRespondent, which pages through the
 * survey until it finishes or hits an error. Errors and notes collect in a shared text log, and
 * ContainsErrors records whether any of them were serious. The seeded Random, the identifier table
 * and the log are locked because the parallel path reaches them from several threads.
 */
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// All configuration is captured at construction; Run or RunAcbcTestDesign then fills EventLog
    /// and ContainsErrors, which callers read once the run returns.
    /// </summary>
    public class DataGeneratorEngine
    {
        /// <summary>
        /// Header that ends the identifier columns in the _pwds.csv file, and also the name of the
        /// long column in _hardCodedRespondentIds that counts the remaining uses of each identifier
        /// combination.
        /// </summary>
        private const string MaxResps = "Max Respondents";
        private readonly ILighthouseProject _lighthouseProject;
        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly DataGeneratorSettings _settings;
        /// <summary>
        /// User logic keyed by variable name. Run adds random rules to its Logic for identifiers
        /// and link variables that have none, and each responder receives its own Clone of it.
        /// </summary>
        private readonly DataGeneratorFieldLogic _definedValues;
        /// <summary>
        /// Folder handed to every REST respondent's Initialize; when the constructor gets null, the
        /// project's local test folder is used instead.
        /// </summary>
        private readonly string _htDocsFolder;
        /// <summary>
        /// Switches on the remote-only steps: the study name check, hid_loadtest_mode=1, the
        /// pre-fetch of a first page, and downloading the admin data over HTTP rather than through
        /// the local handler.
        /// </summary>
        private readonly bool _isRemoteServer;
        /// <summary>
        /// Only read when the settings ask for a browser run; its Respondent is then reused for
        /// every respondent.
        /// </summary>
        private readonly DataGeneratorBrowserForm _browserForm;
        /// <summary>
        /// Seeded with 1, so a sequential run draws the same sequence each time. Every draw locks
        /// on this object because System.Random is not built for concurrent use, and the parallel
        /// path shares one instance.
        /// </summary>
        private readonly Random _random;
        private readonly StringBuilder _eventLog = null;
        /// <summary>
        /// Guards appends to _eventLog coming from parallel iterations.
        /// </summary>
        private readonly object _eventLogLock = new object();
        /// <summary>
        /// Held while one respondent searches _hardCodedRespondentIds and decrements the row it
        /// takes, so two parallel respondents cannot both claim the last use of a row.
        /// </summary>
        private readonly object _hardCodedRespondentIdsLock = new object();

        /// <summary>
        /// One row per _pwds.csv record: the identifier values plus Max Respondents, which holds
        /// how many more respondents may still log in with that combination.
        /// </summary>
        private DataTable _hardCodedRespondentIds;
        private Dictionary<string, string> _externalRespondentIds;
        private bool _allowExternalRespondentIds;
        private RespondentIdentifierList _respondentIdentifiers;
        private LinkVariableList _linkVariables;

        /// <summary>
        /// The constructor does no I/O beyond resolving the htDocs folder. It creates its own
        /// PerlTools provider, which is shared by every respondent's logic computation.
        /// </summary>
        public DataGeneratorEngine(ILighthouseProject lighthouseProject, DataGeneratorSettings settings, DataGeneratorFieldLogic definedValues, string htDocsFolder = null, bool isRemoteServer = false, DataGeneratorBrowserForm browserForm = null)
        {
            _lighthouseProject = lighthouseProject;
            _perlToolsApiProvider = new PerlToolsApiProvider(new RestHandler());
            _settings = settings;
            _definedValues = definedValues;
            _htDocsFolder = htDocsFolder ?? lighthouseProject.GetLocalTestFolder(UploadType.LocalTest);
            _isRemoteServer = isRemoteServer;
            _browserForm = browserForm;
            _random = new Random(1);
            _eventLog = new StringBuilder();
        }

        public bool ContainsErrors { get; private set; }
        /// <summary>
        /// Text of every note and error appended during the run; it is empty until Run or
        /// RunAcbcTestDesign has written to it.
        /// </summary>
        public string EventLog => _eventLog?.ToString() ?? string.Empty;

        /// <summary>
        /// Every exception is caught here and turned into log lines, so Run itself does not throw.
        /// The local functions below share progress, cancellationToken, projectNameChecked and
        /// completed with it. completed is only ever raised through Interlocked.Increment.
        /// </summary>
        public void Run(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressUpdate(double.NaN, "Starting data generation...", "Generating Data"));
            bool projectNameChecked = false;
            var completed = 0;
            try
            {
                // Both setups must run before any respondent. They fill _definedValues.Logic and
                // the identifier table that SetupIdentifierValues and SetupLinkValues read, and
                // either may throw, which ends the run before any respondent starts.
                SetupRespondentIdentifiers();
                cancellationToken.ThrowIfCancellationRequested();
                SetupLinkVariables();
                cancellationToken.ThrowIfCancellationRequested();
                // True when the URL already points at ciwweb.pl or ciwweb.exe. It is passed on as
                // bBypassLink: the remote first-page fetch in SetupRestRespondent is then skipped,
                // and in browser mode extra query fields are appended.
                var tryCgiBinBefore = Regex.IsMatch(_settings.Url, @"ciwweb\.(?>exe|pl)", RegexOptions.IgnoreCase);
                // Compares the URL's hid_studyname, if it has one, with the project label before
                // any respondent starts.
                CheckStudyName(_settings.Url);
                var oQuestNames = _lighthouseProject
                    .QuestionManager
                    .Where(q => q.QuestionType.IsDataGeneratorQuestion(false))
                    .Select(q => q.Name)
                    .ToArray();

                // oDrop takes a 1-based respondent number and returns true when that respondent
                // should drop out instead of completing.
                Func<int, bool> oDrop;
                if (_settings.CompletionRate == 0)
                {
                    oDrop = i => true;
                }
                else if (_settings.CompletionRate < 50)
                {
                    // Below 50%, every n-th respondent completes. For example, 25 gives 100 / 25 =
                    // 4, so respondents 4, 8 and 12 complete and the rest drop. Integer division
                    // truncates, so 30 gives 3 and one in three completes.
                    var iIncludeRate = 100 / _settings.CompletionRate;
                    oDrop = i => (i % iIncludeRate) != 0;
                }
                else if (_settings.CompletionRate < 100)
                {
                    // From 50% to 99%, every n-th respondent drops. For example, 75 gives 100 / 25
                    // = 4, so respondents 4, 8 and 12 drop. 60 gives 100 / 40 = 2 after
                    // truncation, so every second respondent drops.
                    var iDropRate = 100 / (100 - _settings.CompletionRate);
                    oDrop = i => (i % iDropRate) == 0;
                }
                else
                {
                    // 100 or more means no respondent drops.
                    oDrop = i => false;
                }

                // The parallel path needs more than one simultaneous respondent, more than one
                // respondent in total, and no browser. SimultaneousRespondents only chooses the
                // path; the actual width is set inside RunEnginePartialAsync.
                if (_settings.SimultaneousRespondents > 1 && _settings.TotalRespondents > 1 && !_settings.UseBrowser)
                {
                    RunEnginePartialAsync(oQuestNames, oDrop, tryCgiBinBefore);
                }
                else
                {
                    RunEngine(oQuestNames, oDrop, tryCgiBinBefore);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is logged but does not set ContainsErrors.
                _eventLog.Append("Canceled\r\n");
            }
            catch (AggregateException ex)
            {
                // Parallel.For wraps the exceptions of its iterations. Messages already seen are
                // skipped through the HashSet, so the same failure raised by many respondents is
                // logged once.
                var exMessages = new HashSet<string>();
                var recoverable = true;
                if (ex.InnerExceptions.Count > 0)
                {
                    foreach (var inner in ex.InnerExceptions.Where(inner => exMessages.Add(inner.Message)))
                    {
                        switch (inner)
                        {
                            // A cancelled iteration logs Canceled and leaves recoverable
                            // untouched.
                            case OperationCanceledException _:
                                _eventLog.Append("Canceled\r\n");
                                break;
                            default:
                                _eventLog.AppendFormat("ERROR: {0}\r\n", inner.Message);
                                recoverable = false;
                                break;
                        }
                    }
                }
                else
                {
                    // An AggregateException with no inner exceptions is logged, but recoverable
                    // stays true, so ContainsErrors is not set.
                    _eventLog.AppendFormat("ERROR: {0}\r\n", ex.Message);
                }

                if (!recoverable)
                {
                    ContainsErrors = true;
                }
            }
            catch (WebException ex)
            {
                _eventLog.AppendFormat("ERROR: {0}\r\n", ex.Message);
                ContainsErrors = true;
            }
            catch (DataGeneratorLogicException ex)
            {
                _eventLog.AppendFormat("ERROR: {0}\r\n", ex.Message);
                ContainsErrors = true;
            }
            catch (DataGeneratorHaltException ex)
            {
                // A halt, such as running out of identifier slots, is logged as a NOTE yet still
                // flags ContainsErrors.
                _eventLog.AppendFormat("NOTE: {0}\r\n", ex.Message);
                ContainsErrors = true;
            }
            catch (Exception ex)
            {
                _eventLog.AppendFormat("ERROR: {0}\r\n", ex.Message);
                ContainsErrors = true;
            }

            // Counts the rows of the downloaded response table whose identifier columns equal
            // data. DataTable.Select narrows the candidates, but its string comparison follows the
            // table's CaseSensitive setting. Each hit is therefore compared again with
            // string.Compare, using each identifier's IsCaseSensitive flag, looked up by position,
            // so identifiers must follow the order of _respondentIdentifiers.
            int CountMatchingRows(DataTable oCurrentTable, string[] identifiers, object[] data)
            {
                // Builds a filter with one format slot per identifier and fills the slots with
                // escaped values. With identifiers id and pwd and data A1 and B2, it selects rows
                // where id is A1 and pwd is B2.
                var strFilter = string.Format(
                    string.Join(" AND ",
                        identifiers.Select((c, i) => "[" + c + "] = '{" + i + "}'")),
                    data.Select(EscapeValue).ToArray());
                var lCount = 0;
                try
                {
                    foreach (var oRow in oCurrentTable.Select(strFilter))
                    {
                        var match = true;
                        for (var x = 0; x < identifiers.Length && match; x++)
                            match &= string.Compare(oRow.Field<string>(identifiers[x]), (string)data[x], !_respondentIdentifiers[x].IsCaseSensitive) == 0;
                        if (match)
                            lCount++;
                    }
                }
                catch (Exception ex)
                {
                    _eventLog.AppendLine(ex.Message);
                    ContainsErrors = true;
                }

                return lCount;
            }

            // Resets the identifier state on each call. A project with no identifiers leaves the
            // table empty and the external-ID map empty.
            void SetupRespondentIdentifiers()
            {
                _respondentIdentifiers = _lighthouseProject.SurveyAccessManager.RespondentIdentifiers;
                _allowExternalRespondentIds = _lighthouseProject.SurveyAccessManager.AllowExternalRespondentIds;
                _hardCodedRespondentIds = new DataTable();
                _externalRespondentIds = new Dictionary<string, string>();

                if (_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count == 0)
                    return;

                // When external IDs are allowed, no password file is needed. Any identifier that
                // has no user logic gets a random rule and a NOTE in the log.
                if (_allowExternalRespondentIds)
                {
                    foreach (var oItem in _lighthouseProject.SurveyAccessManager.RespondentIdentifiers)
                    {
                        if (_definedValues.Logic.ContainsKey(oItem.Name))
                            continue;

                        _eventLog.AppendFormat("NOTE: '{0}' is not defined in logic by user and will be defined randomly.\r\n", oItem.Name);
                        _definedValues.Logic[oItem.Name] = new List<string> { GetRandomRegex(oItem.DataType) };
                    }
                }
                else
                {
                    // Otherwise identifiers come from <project label>_pwds.csv in the project
                    // folder. A missing file throws FileNotFoundException, which Run logs as an
                    // error.
                    var idFilePath = Path.Combine(_lighthouseProject.GetProjectFolder(), _lighthouseProject.GetProjectLabel() + "_pwds.csv");
                    if (!File.Exists(idFilePath))
                        throw new FileNotFoundException("Cannot find\n\n'" + idFilePath + "'\n\nin the study directory.  Please make sure it is accessible or exists.");

                    TextReader oFileReader;
                    string localAdminFile = null;
                    DataTable oTable;

                    // The remote case works out the admin module URL from the survey URL and
                    // downloads the responses collected so far, so that identifier combinations
                    // already used can be subtracted from their maximums.
                    if (_isRemoteServer)
                    {
                        _eventLog.Append("Downloading remote data to check current identifier count.\r\n");
                        var adminPath = _settings.Url;
                        var cgiBinRegex = new Regex(@"ciwweb\.(pl|exe)", RegexOptions.IgnoreCase);
                        var loginPageRegex = new Regex(@"(login|index)\.htm(?:l)?", RegexOptions.IgnoreCase);
                        var cgibin = cgiBinRegex.Match(adminPath);

                        if (new Uri(adminPath).AbsolutePath == "/" || !cgibin.Success)
                        {
                            var oRedirectRegex = new Regex(@"http-equiv=""refresh"" content=""0;url=([^?]+).*?hid_studyname=([^&""]+).*?""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                            var oCgiBinRegex = new Regex(@"(.*)/.*$");
                            var oResponse = (HttpWebResponse)WebRequest.Create(adminPath).GetResponse();
                            string strHtml;
                            using (var oReader = new StreamReader(oResponse.GetResponseStream()))
                                strHtml = oReader.ReadToEnd();
                            oResponse.GetResponseStream().Close();
                            oResponse.Close();

                            var oMatch = oRedirectRegex.Match(strHtml);
                            if (oMatch.Success)
                                adminPath = oCgiBinRegex.Match(adminPath).Groups[1].Value + "/" + oMatch.Groups[1].Value + "?" +
                                            "hid_studyname=" + Uri.EscapeDataString(oMatch.Groups[2].Value);
                        }

                        // Matched again because adminPath may have changed. ciwweb.pl or
                        // ciwweb.exe becomes admin.pl or admin.exe, keeping the extension through
                        // $1, while login.htm, login.html, index.htm or index.html becomes plain
                        // admin.
                        cgibin = cgiBinRegex.Match(adminPath);
                        var login = loginPageRegex.Match(adminPath);
                        if (cgibin.Success)
                        {
                            adminPath = adminPath.Substring(0, cgibin.Index) + cgibin.Result("admin.$1") + adminPath.Substring(cgibin.Index + cgibin.Length);
                        }
                        else if (login.Success)
                        {
                            adminPath = adminPath.Substring(0, login.Index) + login.Result("admin") + adminPath.Substring(login.Index + login.Length);
                        }

                        // After a rewrite the query is replaced by hid_studyname set to the
                        // escaped project label, so the admin request always names the current
                        // project rather than the study in the original URL.
                        if (cgibin.Success || login.Success)
                        {
                            var adminUri = new Uri(adminPath);
                            adminPath = adminUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped) +
                                        adminUri.AbsolutePath + "?" +
                                        "hid_studyname=" + Uri.EscapeDataString(_lighthouseProject.GetProjectLabel());
                        }

                        var code = "";
                        var strPath = "";
                        // The admin path is first probed with a GET. Only when that fails, and
                        // downloading from the stored AdminModuleURL also fails, is the user asked
                        // for a URL.
                        if (!_lighthouseProject.GetWebPage(adminPath, "GET", null, out code, out strPath, out _, progress, cancellationToken) && !DownloadData(_lighthouseProject.ServerSettings.AdminModuleURL, ref strPath))
                        {
                            string message = "Lighthouse Studio is unable to locate your admin module url. Lighthouse checks the admin module to see which identifiers have been used. " +
                                             "If the admin module cannot be reached, then some respondents may be blocked due to invalid credentials. " +
                                             "Would you like to manually enter the admin module url now?";
                            var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                            // No carries on with adminPath unchanged. Cancel aborts the run as a
                            // cancellation. Yes opens the link window; if the user confirms it,
                            // the entered URL is saved into the server settings and used for the
                            // download below.
                            switch (result)
                            {
                                case UserInteractionResult.No:
                                    break;

                                case UserInteractionResult.Cancel:
                                    throw new OperationCanceledException();

                                default:
                                    if (result == UserInteractionResult.Yes)
                                    {
                                        var viewModel = new BRASATEC.LighthouseStudio.Core.ViewModels.AdminModuleLinkViewModel(_lighthouseProject.ServerSettings.AdminModuleURL, null);
                                        var window = new BRASATEC.LighthouseStudio.Core.WPF.Views.AdminModuleLinkWindow
                                        {
                                            DataContext = viewModel
                                        };

                                        if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
                                        {
                                            _lighthouseProject.ServerSettings.AdminModuleURL = viewModel.AdminModuleLink;
                                            adminPath = viewModel.AdminModuleLink;
                                        }
                                    }

                                    break;
                            }
                        }

                        // On success strPath holds the downloaded file's name. The file is read
                        // relative to the project folder, with encoding detection and shared
                        // read/write access.
                        if (DownloadData(adminPath, ref strPath))
                        {
                            localAdminFile = Path.Combine(_lighthouseProject.GetProjectFolder(), strPath);
                            oFileReader = new StreamReader(File.Open(localAdminFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true);
                        }
                        else
                        {
                            // Without a download the response table gets no columns.
                            // CountMatchingRows then logs its failed filter and counts zero for
                            // every record.
                            oFileReader = null;
                        }
                    }
                    else
                    {
                        _eventLog.Append("Downloading local data to check current identifier count.\r\n");
                        // Local data is fetched through the in-process handler and never written
                        // to disk.
                        oFileReader = new StringReader(GetLocalAdminData());
                    }

                    // Read passwords/response data
                    _eventLog.Append("Reading identifier data.\r\n");
                    oTable = new DataTable();
                    if (oFileReader != null)
                    {
                        using (var oReader = new CsvStreamReader(oFileReader, true))
                        {
                            // Every column is typed string, matching the string comparisons in
                            // CountMatchingRows. BeginLoadData and EndLoadData suspend index and
                            // constraint work while rows are added.
                            oTable.Columns.AddRange(oReader.ColumnLabels.Select(h => new DataColumn(h, typeof(string))).ToArray());
                            oTable.BeginLoadData();
                            for (var strLine = oReader.ReadRecord(); strLine != null; strLine = oReader.ReadRecord())
                                oTable.Rows.Add(strLine);
                            oTable.EndLoadData();
                        }

                        // The downloaded copy is deleted once it has been read into the table.
                        if (localAdminFile != null)
                            File.Delete(localAdminFile);
                    }

                    _eventLog.Append("Calculating used identifiers.\r\n");
                    // The table has one string column per defined identifier name plus a long Max
                    // Respondents column, the column that SetupIdentifierValues filters and
                    // decrements.
                    _hardCodedRespondentIds.Columns.AddRange(_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Select(def => new DataColumn(def.Name, typeof(string))).ToArray());
                    _hardCodedRespondentIds.Columns.Add(new DataColumn(MaxResps, typeof(long)));
                    using (var oReader = new CsvFileReader(idFilePath, true))
                    {
                        // Identifier columns are the header labels before Max Respondents, capped
                        // at the number of defined identifiers. For example, headers id, pwd, Max
                        // Respondents with two identifiers give id and pwd.
                        var identifiers = oReader
                            .ColumnLabels.TakeWhile(h => h != MaxResps)
                            .ToArray()
                            .Take(_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count)
                            .ToArray();
                        
                        for (var oDataRecord = oReader.ReadRecord(); oDataRecord != null; oDataRecord = oReader.ReadRecord())
                        {
                            // The first N values of a record are its identifiers and its last
                            // value is its maximum. A record with max 3 and one matching response
                            // row gets 2 remaining uses. A non-numeric last value makes
                            // Convert.ToInt64 throw, which ends Run with an error.
                            var data = oDataRecord.Take(_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count)
                                .ToArray();

                            var count = CountMatchingRows(oTable, identifiers, data);
                            var max = Convert.ToInt64(oDataRecord.Last());
                            _hardCodedRespondentIds.Rows.Add(data).SetField(MaxResps, max - count);
                        }
                    }
                }
            }

            // A null list leaves link variables untouched. Otherwise, each variable without user
            // logic gets a random rule and a NOTE, just as identifiers do.
            void SetupLinkVariables()
            {
                _linkVariables = _lighthouseProject.SurveyAccessManager.LinkVariables;
                if (_linkVariables == null)
                    return;

                foreach (var oItem in _linkVariables)
                {
                    if (_definedValues.Logic.ContainsKey(oItem.Name))
                        continue;

                    _eventLog.AppendFormat("NOTE: '{0}' is not defined in logic by user and will be defined randomly.\r\n", oItem.Name);
                    _definedValues.Logic[oItem.Name] = new List<string> { GetRandomRegex(oItem.DataType) };
                }
            }

            // Builds a rule string in the REGEX or MASK syntax used by _definedValues. With the
            // default length 9, Numeric and Integer give REGEX('[1-9]\d{8,8}'), a nine-digit
            // number with no leading zero; Text gives a MASK of nine '?', and any other type nine
            // '*'.
            static string GetRandomRegex(LegacyDataType dataType, int length = 9)
            {
                switch (dataType)
                {
                    case LegacyDataType.Numeric:
                        return "REGEX('[1-9]\\d{" + (length - 1) + "," + (length - 1) + "}')";
                    case LegacyDataType.Integer:
                        return "REGEX('[1-9]\\d{" + (length - 1) + "," + (length - 1) + "}')";
                    case LegacyDataType.Text:
                        return "MASK('" + new string('?', length) + "')";
                    default:
                        return "MASK('" + new string('*', length) + "')";
                }
            }

            // Only strings are escaped, via LanguageStringHelpers.EscapeLikeValue, before they go
            // into a DataTable filter; other values pass through unchanged.
            static object EscapeValue(object obj)
            {
                if (obj is string str)
                    return LanguageStringHelpers.EscapeLikeValue(str);

                return obj;
            }

            // Runs only for remote servers and stops checking once a match succeeds. A URL without
            // hid_studyname leaves the flag unset, so a later URL is checked. The raw query value
            // must equal the project label exactly, or DataGeneratorLogicException ends the run.
            void CheckStudyName(string strUrl)
            {
                if (projectNameChecked || !_isRemoteServer)
                    return;
                var match = Regex.Match(strUrl, @"hid_studyname=([^&]+)", RegexOptions.IgnoreCase);
                if (!match.Success)
                    return;

                if (_lighthouseProject.GetProjectLabel() != match.Groups[1].Value)
                {
                    throw new DataGeneratorLogicException($"Remote study name '{match.Groups[1].Value}' does not match the current study name '{_lighthouseProject.GetProjectLabel()}'");
                }

                projectNameChecked = true;
            }

            // Returns Perl test-mode settings only when some test option is on: a start question,
            // removed randomization or skip logic, or name display in browser mode. Otherwise it
            // returns null and callers send no test-mode fields. respondentNumber is the
            // zero-based loop index.
            string GetStartTestModeSettingsIfNeeded(int respondentNumber)
            {
                return _settings.UseStartQuestion
                       || _settings.RemoveRandomization
                       || _settings.RemoveSkipLogic
                       || (_settings.UseBrowser && (_settings.ShowQuestionNames || _settings.ShowVariableNames))
                    ? new RunSurveyOptions
                    {
                        InternalRespondentNumber = respondentNumber.ToString(),
                        RemoveRandomization = _settings.RemoveRandomization,
                        RemoveSkipLogic = _settings.RemoveSkipLogic,
                        RemoveTerminate = false,
                        SkipToQuestion = _settings.StartQuestion,
                        ShowQuestionName = _settings.ShowQuestionNames,
                        ShowVariableName = _settings.ShowVariableNames,
                        UseSkipToQuestion = _settings.UseStartQuestion
                    }.ToPerlTestModeSettings()
                    : null;
            }

            // Prepares a REST respondent before its first page. hid_test_mode_settings and
            // hid_test_mode are added together only when test settings exist, and remote runs also
            // send hid_loadtest_mode=1.
            void SetupRestRespondent(DataGeneratorRestRespondent oRespondent, string strHidTestMode, bool bBypassLink)
            {
                oRespondent.Initialize(_lighthouseProject, _isRemoteServer, _settings.Url, _htDocsFolder);

                if (strHidTestMode != null)
                {
                    oRespondent.DataAnswers.Add("hid_test_mode_settings", strHidTestMode);
                    oRespondent.DataAnswers.Add("hid_test_mode", _lighthouseProject.ProjectId);
                }

                if (_isRemoteServer)
                {
                    oRespondent.DataAnswers.Add("hid_loadtest_mode", "1");
                }

                // For remote servers whose URL is not a direct ciwweb URL, one page is fetched
                // here first. NextUrl is then checked for the study name.
                if (!bBypassLink)
                {
                    if(_isRemoteServer)
                        oRespondent.GetNextPage();
                }

                CheckStudyName(oRespondent.NextUrl);
            }

            // Gives each identifier field on the current page a value, and returns false when
            // logic says the respondent should terminate. Values come from user logic or, when
            // external IDs are allowed, from ComputeLogic. Fields still without a value are filled
            // from a random free row of _hardCodedRespondentIds, but only when external IDs are
            // not allowed.
            bool SetupIdentifierValues(DataGeneratorRespondent oRespondent, DataGeneratorResponder oResponder)
            {
                var oRespondentIds = new List<string>();
                var oInvalidIds = new List<string>();
                foreach (var oField in oRespondent.IdentifierFields)
                {
                    var oName = oField.Attribute("name");
                    var oId = oField.Attribute("id");
                    // The name attribute is preferred and the id attribute used only when name is
                    // absent; a field with neither throws here.
                    var strId = oName == null ? oId.Value : oName.Value;

                    // The test-mode respondent number field is skipped; it gets no value here.
                    if (strId == "hid_test_mode_respnum")
                        continue;

                    oRespondentIds.Add(strId);

                    string strReturn;
                    if (_definedValues.Logic.ContainsKey(strId))
                    {
                        bool bComputed, bOmit, bTerminate;
                        // Compute draws from the shared Random, so it runs under its lock. It
                        // reports whether the logic produced a result, and returns the value and
                        // whether to omit it or terminate.
                        lock (_random)
                            bComputed = _definedValues.Compute(_perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, oField, _random, strId, 0, 1, out strReturn, out bOmit, out bTerminate);
                        if (bComputed)
                        {
                            // Terminating returns false, and ProcessRespondent then ends this
                            // respondent quietly without logging.
                            if (bTerminate)
                                return false;

                            if (!bOmit)
                            {
                                if (strReturn != null)
                                {
                                    oResponder.HandleVariableEvents();
                                    oRespondent.AddIdentifier(strId, strReturn);
                                }
                                else if (_allowExternalRespondentIds)
                                {
                                    // A computed but null value falls back to ComputeLogic, given
                                    // the identifier's entry in _externalRespondentIds and a fresh
                                    // random number. A false result with a message is raised as a
                                    // logic error.
                                    if (_definedValues.ComputeLogic(_perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, oField, strId, 0, 1, _externalRespondentIds[strId], NextRandom(), out strReturn))
                                    {
                                        oResponder.HandleVariableEvents();
                                        oRespondent.AddIdentifier(strId, strReturn);
                                    }
                                    else if (strReturn != null)
                                    {
                                        throw new DataGeneratorLogicException(strReturn);
                                    }
                                }
                                else
                                {
                                    // A null value with external IDs not allowed is marked for
                                    // filling from the password table after the loop.
                                    oInvalidIds.Add(strId);
                                }
                            }
                        }
                        else
                        {
                            // When Compute fails, a non-null strReturn is an error message and is
                            // thrown; a null one marks the field for filling from the table.
                            if (strReturn != null)
                            {
                                throw new DataGeneratorLogicException(strReturn);
                            }
                            oInvalidIds.Add(strId);
                        }
                    }
                    else
                    {
                        if (_allowExternalRespondentIds)
                        {
                            if (_definedValues.ComputeLogic(_perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, oField, strId, 0, 1, _externalRespondentIds[strId], NextRandom(), out strReturn))
                            {
                                oResponder.HandleVariableEvents();
                                oRespondent.AddIdentifier(strId, strReturn);
                            }
                            else
                            {
                                if (strReturn != null)
                                {
                                    throw new DataGeneratorLogicException(strReturn);
                                }
                                oInvalidIds.Add(strId);
                            }
                        }
                        else
                        {
                            oInvalidIds.Add(strId);
                        }
                    }
                }

                // The table lookup only happens when external IDs are not allowed and at least one
                // field still lacks a value.
                if (!_allowExternalRespondentIds && oInvalidIds.Count > 0)
                {
                    lock (_hardCodedRespondentIdsLock)
                    {
                        // Filters on the identifiers that did get values, leaving out link
                        // variable names. With none left the filter is empty, and DataTable.Select
                        // then returns every row.
                        oRespondentIds = oRespondentIds.Except(oInvalidIds).Except(_linkVariables.Select(d => d.Name)).ToList();
                        var strFilter = string.Join(" AND ",
                            oRespondentIds.Select(c => "[" + c + "] = '" + oRespondent.DataAnswers[c]?.Replace("'", "''") + "'"));

                        var oMatchingRows = _hardCodedRespondentIds.Select(strFilter).ToList();
                        var caseSensitive = _respondentIdentifiers.ToDictionary(
                            def => def.Name, def => def.IsCaseSensitive);
                        // Drops exhausted rows (Max Respondents 0) and rows that matched only
                        // case-insensitively. x advances only when a row is kept, because RemoveAt
                        // shifts the next row into position x.
                        for (var x = 0; x < oMatchingRows.Count;)
                        {
                            if (oMatchingRows[x].Field<long>(MaxResps) == 0)
                            {
                                oMatchingRows.RemoveAt(x);
                                continue;
                            }

                            var match = true;
                            for (var y = 0; y < oRespondentIds.Count && match; y++)
                            {
                                var strIdentifier = oRespondentIds[y];
                                match &= string.Compare(oMatchingRows[x].Field<string>(strIdentifier), oRespondent.DataAnswers[strIdentifier], !caseSensitive[strIdentifier]) == 0;
                            }

                            if (match)
                                x++;
                            else
                                oMatchingRows.RemoveAt(x);
                        }

                        // No free row halts the whole run. ProcessRespondent rethrows this
                        // exception and Run logs it as a NOTE.
                        if (oMatchingRows.Count == 0)
                        {
                            throw new DataGeneratorHaltException("No available identifiers to use. No more respondents are able to log in to take the survey.");
                        }

                        DataRow oRow;
                        // A single candidate is taken without a draw, so the shared random
                        // sequence advances only when there is a real choice.
                        lock (_random)
                            oRow = oMatchingRows.Count == 1 ? oMatchingRows[0] : oMatchingRows[_random.Next(oMatchingRows.Count)];
                        foreach (var strIdentifier in oInvalidIds)
                        {
                            oResponder.HandleVariableEvents();
                            // Only the missing fields are copied from the chosen row; values
                            // already computed stay as they are.
                            oRespondent.AddIdentifier(strIdentifier, oRow.Field<string>(strIdentifier));
                        }

                        // Consumes one use of the row. A row starting at 2 becomes 1 here and is
                        // excluded after one more respondent takes it.
                        oRow.SetField(MaxResps, oRow.Field<long>(MaxResps) - 1);
                    }
                }

                return true;
            }

            // Computes a value for each link variable in order, stopping at the first one that
            // terminates or fails without a message; a failure with a message throws. A new empty
            // XElement named Passin is passed as the field. An omitted value is simply not added.
            bool SetupLinkValues(DataGeneratorRespondent oRespondent, DataGeneratorResponder oResponder)
            {
                var bReturn = true;
                for (var i = 0; i < _linkVariables.Count && bReturn; i++)
                {
                    var oLinkVariable = _linkVariables[i];
                    bool bComputed, bOmit, bTerminate;
                    string strReturn;
                    lock (_random)
                        bComputed = _definedValues.Compute(_perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber, new XElement("Passin"), _random, oLinkVariable.Name, 0, 1, out strReturn, out bOmit, out bTerminate);
                    if (bComputed)
                    {
                        if (bTerminate)
                            bReturn = false;
                        else if (!bOmit)
                            oRespondent.AddLinkVariable(oLinkVariable.Name, strReturn);
                    }
                    else
                    {
                        if (strReturn != null)
                        {
                            throw new DataGeneratorLogicException(strReturn);
                        }
                        bReturn = false;
                    }
                }

                return bReturn;
            }

            // Runs one respondent from its loaded first page to the end: identifier values, link
            // values, the first page, then a page loop. Stop, logic and closed-survey problems are
            // logged here and the run goes on. Cancellation and halts are rethrown, and any other
            // exception is rethrown wrapped with the respondent number and page.
            void ProcessRespondent(int index, DataGeneratorRespondent oRespondent, DataGeneratorResponder oResponder)
            {
                try
                {
                    var realIndex = index + 1;
                    // The doubled braces survive interpolation as {0}, which ErrorExists fills
                    // through AppendFormat; realIndex 1 reads as 1st.
                    var strMessage = $"The {(realIndex).ToOrdinalString()} started respondent encountered an error: {{0}}\r\n";
                    if (ErrorExists(oRespondent, realIndex, strMessage))
                    {
                        return;
                    }

                    // A false result from either setup ends this respondent silently; the run
                    // continues with the next one.
                    if (!SetupIdentifierValues(oRespondent, oResponder))
                    {
                        return;
                    }

                    if (!SetupLinkValues(oRespondent, oResponder))
                    {
                        return;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    // The first page is answered and submitted before the progress handler is
                    // attached, so progress messages start from the second page.
                    oResponder.AnswerPageQuestions();
                    oRespondent.GetNextPage();
                    if (ErrorExists(oRespondent, realIndex, strMessage))
                    {
                        return;
                    }

                    oResponder.ResponderAction += ReportResponderAction;
                    var bReRun = true;
                    // Uses & rather than && so that ErrorExists always runs and logs a page error,
                    // even when ShouldContinue is already false.
                    for (bReRun &= ShouldContinue(oRespondent) & !ErrorExists(oRespondent, realIndex, $"Respondent {oRespondent.RespondentNumber} encountered an error: {{0}}\r\n"); bReRun;)
                    {
                        try
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            oResponder.AnswerPageQuestions();
                            if (oRespondent.GetNextPage())
                            {
                                var bShouldContinue = ShouldContinue(oRespondent);
                                bReRun = bShouldContinue & !ErrorExists(oRespondent, realIndex, $"Respondent {oRespondent.RespondentNumber} encountered an error: {{0}}\r\n");
                            }
                            else
                            {
                                // A failed GetNextPage appends the raw page text to the log, when
                                // there is one, as error output, and the loop ends.
                                if (oRespondent.CurrentRawPage != null)
                                {
                                    lock (_eventLogLock) _eventLog.Append(oRespondent.CurrentRawPage);
                                    ContainsErrors = true;
                                }

                                bReRun = false;
                            }
                        }
                        catch (DataGeneratorRespondentReloadPageException)
                        {
                            // A reload request invalidates the page and leaves bReRun true, so the
                            // same page is answered again on the next pass.
                            oRespondent.InvalidatePage();
                        }
                    }
                }

                catch (OperationCanceledException)
                {
                    // Cancellation passes through to RunEngine or Parallel.For so the whole run
                    // stops.
                    throw;
                }
                catch (DataGeneratorResponderStopException ex)
                {
                    // A responder stop is logged as a plain note without setting ContainsErrors.
                    lock (_eventLogLock) 
                        _eventLog.AppendFormat("Respondent {0} stopped on {1}.\r\n", oRespondent.RespondentNumber, ex.Message);
                }
                catch (DataGeneratorResponderErrorException ex)
                {
                    lock (_eventLogLock) 
                        _eventLog.AppendFormat("ERROR: Respondent {0} encountered a logic error - {1}\r\n", oRespondent.RespondentNumber, ex.Message);
                    ContainsErrors = true;
                }
                catch (DataGeneratorSurveyClosedException)
                {
                    lock (_eventLogLock) 
                        _eventLog.Append("ERROR: Respondent could not be ran because survey was closed.\r\n");
                    ContainsErrors = true;
                }
                catch (FormatException ex)
                {
                    // Only a FormatException whose message matches this exact text is rewrapped
                    // with the name, field and message from ReportingInfo; other FormatExceptions
                    // propagate unchanged.
                    if (ex.Message == "Input string was not in a correct format.")
                    {
                        throw new Exception(string.Format(
                            "ERROR: Question {0} returned incomplete information for {1} for Respondent {2} on page {3} - {4}",
                            oRespondent.ReportingInfo["name"], oRespondent.ReportingInfo["field"],
                            oRespondent.RespondentNumber, oRespondent.PageNumber, oRespondent.ReportingInfo["message"]));
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (DataGeneratorHaltException)
                {
                    // A halt must reach Run unwrapped so it is logged as a NOTE; the generic catch
                    // below would otherwise wrap it.
                    throw;
                }
                catch (Exception ex)
                {
                    // The wrapped exception ends the sequential loop. In the parallel loop it
                    // becomes one of the AggregateException's inner exceptions that Run logs.
                    throw new Exception(string.Format("ERROR: Respondent {0} encountered an error on page {1} - {2}", oRespondent.RespondentNumber, oRespondent.PageNumber, ex.Message));
                }
            }

            void ReportResponderAction(DataGeneratorResponderEventArgs args)
            {
                // Reads completed at the moment of the event, so progress shows how many
                // respondents had finished when the message was produced.
                QuestionnaireAction(args, progress, completed);
            }

            // Runs all respondents through Parallel.For and returns only when every iteration has
            // finished or the loop has stopped. MaxDegreeOfParallelism -1 leaves the width to the
            // scheduler; with a debugger attached it is capped at 4. Each iteration builds its own
            // respondent, responder and Clone of the defined values, so only the locked fields are
            // shared.
            void RunEnginePartialAsync(IList<string> oQuestNames, Func<int, bool> oDrop, bool bBypassLink)
            {
                var options = new ParallelOptions() { CancellationToken = cancellationToken, MaxDegreeOfParallelism = -1 };
                if(System.Diagnostics.Debugger.IsAttached)
                    options.MaxDegreeOfParallelism = 4;

                Parallel.For(0, _settings.TotalRespondents, options, (resp, loopState) =>
                {
                    // Checking both before and after the network setup lets a cancelled or faulted
                    // loop skip the rest of an iteration that has already started.
                    if (loopState.IsStopped || loopState.ShouldExitCurrentIteration || options.CancellationToken.IsCancellationRequested)
                        return;

                    var oRespondent = new DataGeneratorRestRespondent();
                    var oResponder = new DataGeneratorRestResponder(_lighthouseProject, _perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber)
                    {
                        AnswerRate = _settings.AnswerRate,
                        Respondent = oRespondent,
                        QuestionNames = oQuestNames,
                        Drop = oDrop(resp + 1),
                        DefinedValues = _definedValues.Clone()
                    };

                    // resp is zero-based here, while oDrop above gets resp + 1, so the drop
                    // pattern counts respondents from 1.
                    SetupRestRespondent(oRespondent, GetStartTestModeSettingsIfNeeded(resp), bBypassLink);
                    if (loopState.IsStopped || loopState.ShouldExitCurrentIteration || options.CancellationToken.IsCancellationRequested)
                        return;

                    // Loads the first page that ProcessRespondent checks for errors before doing
                    // anything else.
                    oRespondent.GetNextPage();
                    ProcessRespondent(resp, oRespondent, oResponder);

                    // Interlocked because iterations finish on several threads and completed is a
                    // captured local shared by all of them.
                    Interlocked.Increment(ref completed);
                });
            }

            // The sequential path. One respondent and one responder serve every iteration: the
            // browser form's respondent or a single REST respondent. Begin is called at the start
            // of each iteration, before the per-respondent settings are applied.
            void RunEngine(IList<string> oQuestNames, Func<int, bool> oDrop, bool bBypassLink)
            {
                DataGeneratorRespondent oRespondent;
                DataGeneratorResponder oResponder;

                if (_settings.UseBrowser)
                {
                    oRespondent = _browserForm.Respondent;
                    oResponder = new DataGeneratorBrowserResponder(_lighthouseProject, _perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);
                }
                else
                {
                    oRespondent = new DataGeneratorRestRespondent();
                    oResponder = new DataGeneratorRestResponder(_lighthouseProject, _perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);
                }

                oResponder.AnswerRate = _settings.AnswerRate;
                oResponder.Respondent = oRespondent;
                oResponder.QuestionNames = oQuestNames;
                for (var resp = 0; resp < _settings.TotalRespondents; resp++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    
                    oResponder.Begin();
                    oResponder.Drop = oDrop(resp + 1);
                    // Each respondent gets a fresh Clone of the defined values.
                    oResponder.DefinedValues = _definedValues.Clone();
                    var strHidTestMode = GetStartTestModeSettingsIfNeeded(resp);
                    
                    if (_settings.UseBrowser)
                    {
                        // Browser mode carries these fields in the URL rather than in DataAnswers.
                        // hid_loadtest_mode=2 and the optional test-mode fields are appended with
                        // a leading &, and only when the URL already targets ciwweb.
                        var bypassLink = "&hid_loadtest_mode=2";
                        if (strHidTestMode != null)
                        {
                            bypassLink += "&" + "hid_test_mode_settings" + "=" + strHidTestMode + "&" + "hid_test_mode" + "=" + _lighthouseProject.ProjectId;
                        }

                        var strUrl = _settings.Url;
                        if (bBypassLink)
                        {
                            strUrl += bypassLink;
                        }
                        oRespondent.NextUrl = strUrl;
                        CheckStudyName(oRespondent.NextUrl);
                    }
                    else
                    {
                        // The cast holds because this branch only runs without the browser, where
                        // oRespondent was created as a DataGeneratorRestRespondent.
                        SetupRestRespondent((DataGeneratorRestRespondent)oRespondent, strHidTestMode, bBypassLink);
                        cancellationToken.ThrowIfCancellationRequested();
                        oRespondent.GetNextPage();
                    }

                    ProcessRespondent(resp, oRespondent, oResponder);

                    Interlocked.Increment(ref completed);
                }
            }

            // Downloads all response data from an admin module URL. It GETs the URL, works out the
            // POST target and form fields, POSTs hid_api=new_errors_exist to learn whether errors
            // are logged, then POSTs hid_api=download_all. It returns true with strDownloadedFile
            // set by the last GetWebPage call. On failure it shows a dialog and returns false;
            // cancellation returns false without a dialog.
            bool DownloadData(string strUrl, ref string strDownloadedFile)
            {
                progress?.Report(double.NaN, "Initializing...");
                string document = null;
                string statusMessage = null;
                var postData = new Dictionary<string, string>();
                var regRedirect = new Regex(@"http-equiv=""refresh"" content=""0;url=([^?]+).*?hid_studyname=([^&""]+).*?""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                var regCgiBin = new Regex(@"(.*)/.*$");
               
                try
                {
                    if (!_lighthouseProject.GetWebPage(strUrl, "GET", null, out document, out strDownloadedFile, out statusMessage, progress, cancellationToken))
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return false;

                        throw new Exception(statusMessage);
                    }

                    progress?.Report(double.NaN, "Downloading data...");
                    
                    string strDownloadUrl;
                    // For an admin.pl or admin.exe URL, the POST goes to the URL without its
                    // query, and each query pair, split at '=', becomes a form field;
                    // hid_studyname is renamed to studyname. Values are kept as they appear in the
                    // query.
                    if (Regex.IsMatch(strUrl, @"admin\.(?>pl|exe)"))
                    {
                        // user selected correct admin url
                        var strAdminUrl = new Uri(strUrl);
                        strDownloadUrl = new Uri(strUrl).GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped) +
                                    strAdminUrl.AbsolutePath;
                        if (strAdminUrl.Query.Length > 0)
                        {
                            foreach (var strSplitQuery in strAdminUrl.Query.Substring(1).Split('&'))
                            {
                                var strSplitParam = strSplitQuery.Split('=');
                                postData.Add(strSplitParam[0], strSplitParam[1]);
                            }

                            if (postData.ContainsKey("hid_studyname"))
                            {
                                postData["studyname"] = postData["hid_studyname"];
                                postData.Remove("hid_studyname");
                            }
                        }
                        else
                        {
                            // With no query, the study name is the escaped project label.
                            postData.Add("studyname", Uri.EscapeDataString(_lighthouseProject.GetProjectLabel()));
                        }
                    }
                    else
                    {
                        // Otherwise the GET page must contain a meta refresh tag, or an exception
                        // reports a missing cgi-bin path through the dialog below.
                        var match = regRedirect.Match(document);
                        if (!match.Success)
                            throw new Exception("Unable to find cgi-bin path for admin module");

                        strDownloadUrl = regCgiBin.Match(strUrl).Groups[1].Value + "/" + match.Groups[1].Value;
                        postData.Add("studyname", Uri.EscapeDataString(match.Groups[2].Value));
                    }

                    var oCredentials = _lighthouseProject.ServerSettings.AdminUser;
                    postData.Add("username", Uri.EscapeDataString(oCredentials.UserName));
                    postData.Add("password", Uri.EscapeDataString(oCredentials.Password));

                    postData.Add("hid_api", Uri.EscapeDataString("new_errors_exist"));
                    
                    if (cancellationToken.IsCancellationRequested)
                        return false;
                    
                    if (!_lighthouseProject.GetWebPage(strDownloadUrl, "POST", postData.MakePostData(), out document, out strDownloadedFile, out statusMessage, progress, cancellationToken))
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return false;

                        throw new Exception(statusMessage);
                    }

                    // The first reply must be JSON with a boolean result. When result is false the
                    // server's error is shown and nothing is downloaded; exists records whether
                    // the survey has errors or warnings.
                    var apiResult = JObject.Parse(document);
                    if (!(bool)apiResult["result"])
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present($"An error occurred while downloading data:\n\n{apiResult["error"]}", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        return false;
                    }

                    var exists = (bool)apiResult["exists"];

                    // The same form is reused, with only hid_api changed.
                    postData["hid_api"] = Uri.EscapeDataString("download_all");

                    if (cancellationToken.IsCancellationRequested)
                        return false;

                    var strOriginalResult = document;
                    if (!_lighthouseProject.GetWebPage(strDownloadUrl, "POST", postData.MakePostData(), out document, out strDownloadedFile, out statusMessage, progress, cancellationToken))
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return false;

                        throw new Exception(statusMessage);
                    }

                    // The second reply is parsed as JSON only when its text differs from the
                    // first, and a JSON reply with result false throws.
                    if (strOriginalResult != document)
                    {
                        apiResult = JObject.Parse(document);
                        if (!(bool)apiResult["result"])
                            throw new Exception((string)apiResult["error"]);
                    }
                    if (exists)
                    {
                        // Dispatcher.Invoke shows the notice on the WPF application's UI thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => LighthouseApplicationSingleton.Instance.DialogService.Present("An error or warning has been generated for this survey. Go to -Field | Admin Module- to download and view it.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.AttentionMark));
                    }

                    progress?.Report(double.NaN, "Download finished");
                    
                    return true;
                }
                catch (UriFormatException ex)
                {
                    // The exception's message is shown with URI replaced by URL.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message.Replace("URI", "URL"), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
                catch (Exception ex)
                {
                    // A loopback URL failing with this exact message points the user at the local
                    // test server instead of showing the raw error.
                    if (new Uri(strUrl).IsLoopback && ex.Message == "Unable to connect to the remote server")
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Unable to connect to the local server. Please start the local test server or make sure it is running.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    }
                    else
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    }
                }
                return false;
            }

            // Returns the text after the first occurrence of value, or str unchanged when value is
            // absent. For example, "H: 1\r\n\r\nbody" with "\r\n\r\n" gives "body", and a match at
            // the very end gives an empty string. value must not be empty, since value[0] is read.
            static string RemoveTillMatch(string str, string value)
            {
                if (str.IndexOf(value) == -1)
                    return str;

                var sb = new StringBuilder();
                var i = 0;
                while (i < str.Length)
                {
                    if (str[i] == value[0])
                    {
                        var j = i + 1;
                        var k = 1;
                        // Compares character by character from a candidate start; on a full match,
                        // i moves past the match and scanning stops.
                        while (j < str.Length && k < value.Length && str[j] == value[k])
                        {
                            j++;
                            k++;
                        }

                        if (k == value.Length)
                        {
                            i += k;
                            break;
                        }
                    }

                    // After a partial match the scan resumes at the next character, so a match
                    // starting inside the partial one is still found.
                    i++;
                }

                while (i < str.Length)
                {
                    sb.Append(str[i]);
                    i++;
                }

                if (sb.Length != 0)
                {
                    return sb.ToString();
                }

                return string.Empty;
            }
            
            // Fetches all response data from the local test server's admin.pl through an in-memory
            // handler and blocks until the request completes. A non-OK status or a blank page
            // throws. The reply is cut after the first blank line, which ends the HTTP header
            // block. A body that looks like a JSON object with a result field is thrown as the
            // admin module's error; anything else is returned as CSV text.
            string GetLocalAdminData()
            {
                progress?.Report(double.NaN, "Downloading data...");

                using (var oHandler = new MemoryHttpHandler(_lighthouseProject, null))
                {
                    var strUrl = $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/cgi-bin/admin.pl";
                    var oCredentials = _lighthouseProject.ServerSettings.AdminUser;
                    var oRequest = new Dictionary<string, string>
                    {
                        { "studyname", Uri.EscapeDataString(_lighthouseProject.GetProjectLabel()) },
                        { "username", Uri.EscapeDataString(oCredentials.UserName) },
                        { "password", Uri.EscapeDataString(oCredentials.Password) },
                        { "hid_api", "download_all" }
                    };

                    oHandler.Invoke(strUrl, oRequest).Wait();
                    if (oHandler.StatusCode != HttpStatusCode.OK)
                        throw new Exception($"Status Code: {oHandler.StatusCode} - {oHandler.StatusCode}");

                    if (string.IsNullOrWhiteSpace(oHandler.WebPage))
                        throw new Exception("Unable to download data.  No data exists.");

                    var strHandlerWebPage = RemoveTillMatch(oHandler.WebPage, "\r\n\r\n").Trim();
                    if (strHandlerWebPage.StartsWith("{") && strHandlerWebPage.EndsWith("}") && strHandlerWebPage.Contains("\"result\":"))
                    {
                        var result = JObject.Parse(strHandlerWebPage);
                        throw new Exception((string)result["error"]);
                    }

                    progress?.Report(double.NaN, "Download finished");
                    return strHandlerWebPage;
                }
            }
        }

        /// <summary>
        /// A simpler run against the local ACBC Test Design survey. Respondents run one at a time,
        /// each with a fresh REST respondent, and there are no identifiers, link variables,
        /// test-mode settings or drops. Exceptions are caught and logged as in Run, so this method
        /// does not throw either.
        /// </summary>
        public void RunAcbcTestDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressUpdate(0, "Starting data generation...", "Generating Data"));
            var completed = 0;
            try
            {
                var names = _lighthouseProject
                    .QuestionManager
                    .Where(q => q.QuestionType.IsDataGeneratorQuestion(false))
                    .Select(q => q.Name)
                    .ToArray();

                for (var i = 0; i < _settings.TotalRespondents; i++)
                {
                    var respondent = new DataGeneratorRestRespondent();
                    var responder = new DataGeneratorRestResponder(_lighthouseProject, _perlToolsApiProvider, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber)
                    {
                        AnswerRate = _settings.AnswerRate,
                        Respondent = respondent,
                        QuestionNames = names,
                        Drop = false,
                        DefinedValues = _definedValues.Clone()
                    };

                    // The URL always targets the local test server, and the respondent is
                    // initialized as non-remote.
                    respondent.Initialize(_lighthouseProject, false, $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/{"ACBC Test Design"}/cgi-bin/ciwweb.pl", _htDocsFolder);
                    respondent.GetNextPage();

                    ProcessRespondent(i, respondent, responder);
                    Interlocked.Increment(ref completed);

                    // Cancellation is checked after each respondent; inside a respondent,
                    // ProcessRespondent checks it before each page.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
                _eventLog.AppendLine("Canceled");
            }
            catch (Exception ex)
            {
                _eventLog.AppendLine("ERROR: " + ex.Message);
                ContainsErrors = true;
            }

            // The same page loop as Run's ProcessRespondent, but without identifier and link
            // setup. Fewer exception kinds are handled, so closed surveys and halts fall into the
            // generic wrapper, which the outer catch logs as an error, ending the whole run.
            void ProcessRespondent(int index, DataGeneratorRespondent respondent, DataGeneratorResponder responder)
            {
                try
                {
                    var realIndex = index + 1;
                    var strMessage = $"The {realIndex.ToOrdinalString()} started respondent encountered an error: {{0}}\r\n";
                    if (ErrorExists(respondent, realIndex, strMessage))
                    {
                        return;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    responder.AnswerPageQuestions();
                    respondent.GetNextPage();
                    if (ErrorExists(respondent, realIndex, strMessage))
                    {
                        return;
                    }

                    responder.ResponderAction += ReportResponderAction;
                    // The non-short-circuit & makes ErrorExists run and log even when the survey
                    // has already finished.
                    var bReRun = ShouldContinue(respondent) & !ErrorExists(respondent, realIndex, $"Respondent {respondent.RespondentNumber} encountered an error: {{0}}\r\n");
                    while (bReRun)
                    {
                        try
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            responder.AnswerPageQuestions();
                            if (respondent.GetNextPage())
                            {
                                var bShouldContinue = ShouldContinue(respondent);
                                var bError = ErrorExists(respondent, realIndex, $"Respondent {respondent.RespondentNumber} encountered an error: {{0}}\r\n");
                                // Both values are already computed above, so the short-circuit &&
                                // no longer skips ErrorExists here.
                                bReRun = bShouldContinue && !bError;
                            }
                            else
                            {
                                if (respondent.CurrentRawPage != null)
                                {
                                    lock (_eventLogLock) _eventLog.Append(respondent.CurrentRawPage);
                                    ContainsErrors = true;
                                }

                                bReRun = false;
                            }
                        }
                        catch (DataGeneratorRespondentReloadPageException)
                        {
                            respondent.InvalidatePage();
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (DataGeneratorResponderStopException ex)
                {
                    lock (_eventLogLock)
                        _eventLog.AppendLine($"Respondent {respondent.RespondentNumber} stopped on {ex.Message}.");
                }
                catch (DataGeneratorResponderErrorException ex)
                {
                    lock (_eventLogLock)
                        _eventLog.AppendLine($"ERROR: Respondent {respondent.RespondentNumber} encountered a logic error ({ex.Message}).");
                    ContainsErrors = true;
                }
                catch (Exception ex)
                {
                    throw new Exception($"ERROR: Respondent {respondent.RespondentNumber} encountered an error on page {respondent.PageNumber} ({ex.Message}).");
                }
            }

            void ReportResponderAction(DataGeneratorResponderEventArgs args)
            {
                // Passes the captured completed count, as read when the event fires, into the
                // progress message.
                QuestionnaireAction(args, progress, completed);
            }
        }

        /// <summary>
        /// Returns true when the respondent must stop. HandleErrors decides first: a false result
        /// stops the respondent even without a message, and a message is logged and flagged.
        /// Otherwise a SawtoothError is written into strMessage's {0}; strMessage must hold no
        /// other unescaped braces, or AppendFormat throws.
        /// </summary>
        private bool ErrorExists(DataGeneratorRespondent oRespondent, int realIndex, string strMessage)
        {
            if (!oRespondent.HandleErrors(realIndex, out var errorMessage))
            {
                if (errorMessage != null)
                {
                    ContainsErrors = true;
                    lock (_eventLogLock) _eventLog.Append(errorMessage);
                }

                return true;
            }

            if (oRespondent.SawtoothError != null)
            {
                lock (_eventLogLock) _eventLog.AppendFormat(strMessage, oRespondent.SawtoothError);
                ContainsErrors = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A respondent keeps going only while it is not finished and another page can still be
        /// requested.
        /// </summary>
        private static bool ShouldContinue(DataGeneratorRespondent oRespondent) => !oRespondent.Finished && oRespondent.CanGetNextPage;

        /// <summary>
        /// Draws a non-negative int under the same lock that Compute calls use, so parallel
        /// respondents never touch the shared Random at the same time.
        /// </summary>
        private int NextRandom()
        {
            lock (_random)
                return _random.Next();
        }

        /// <summary>
        /// Turns responder events into progress messages. Each report passes the completed count, 0
        /// and TotalRespondents, with text naming the respondent, the page or question, and the
        /// loop suffix. Respondent number 0 gets a generic page message, and orders not listed
        /// below report nothing.
        /// </summary>
        private void QuestionnaireAction(DataGeneratorResponderEventArgs args, IProgress<ProgressUpdate> progress, double completed)
        {
            switch (args.Respondent.RespondentNumber)
            {
                case 0:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent starting page {args.Respondent.PageNumber}{args.LoopSuffix}...");
                    return;
            }

            // The question name comes from the question XML's name element when present, otherwise
            // from args.Name.
            var questionNameElement = args.Question?.Element("name");
            var strQuestionName = questionNameElement?.Value ?? args.Name;
            switch (args.Order)
            {
                case DataGeneratorResponderOrder.BeforeAll:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} beginning page {args.Respondent.PageNumber}{args.LoopSuffix}...");
                    break;

                case DataGeneratorResponderOrder.BeforeQuestion:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} answering {strQuestionName}{args.LoopSuffix}...");
                    break;

                case DataGeneratorResponderOrder.BeforeVariable:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} submitting answers to {strQuestionName}{args.LoopSuffix}...");
                    break;

                case DataGeneratorResponderOrder.AfterVariable:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} submitted answers to {strQuestionName}{args.LoopSuffix}...");
                    break;

                case DataGeneratorResponderOrder.AfterQuestion:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} finished answering {strQuestionName}{args.LoopSuffix}");
                    break;

                case DataGeneratorResponderOrder.AfterAll:
                    progress?.Report(completed, 0, _settings.TotalRespondents, $"Respondent #{args.Respondent.RespondentNumber} completed page {args.Respondent.PageNumber}{args.LoopSuffix}");
                    break;
            }
        }
    }
}
