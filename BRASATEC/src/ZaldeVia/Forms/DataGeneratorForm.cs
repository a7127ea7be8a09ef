/*
 * Collects the settings for generating test respondent data for a project, checks them, and runs a
 * generator engine either under a progress dialog or inside a browser form. Load copies the cloned
 * Settings into the controls and queues LoadForm, which fills the start-question list and a grid
 * with one row per generatable field and its defined value. Grid edits, imports and the editor add
 * row indexes to m_oUnverifiedValues, and Verify checks only those rows. The URL, respondent and
 * row verdicts, and the compiled field logic, are memoized in one MemoryCache. Generate verifies,
 * saves the controls into Settings, caps the count under restricted license modes, runs the engine
 * and shows a finish dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.Caching;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using FarPoint.Win.Spread;
using Shared.FileHelpers;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using LumenWorks.Framework.IO.Csv;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using AldeTix.Wcf.Interfaces;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using LicensingMode = BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class DataGeneratorForm : BRASATECMemoryForm
    {
        #region Private Fields
        /// <summary>
        /// Set while LoadForm fills the grid, so fpValues_Change does not mark rows during loading;
        /// LoadForm marks every row pending itself.
        /// </summary>
        private bool m_bInitializing;
        /// <summary>
        /// Set once the local test study folder has been prepared, so later runs from the same form
        /// skip that step. A canceled preparation leaves it false, so the next run prepares again.
        /// </summary>
        private bool m_bMadeWebUploadFolder;
        /// <summary>
        /// Whether the last run that returned an engine was canceled. Every path that hands back an
        /// engine sets it first, and cmdGenerate_Click reads it to pick the finish message.
        /// </summary>
        private bool m_bCanceled;
        /// <summary>
        /// Memoized results keyed by "txtURL:", "txtTotalResps:" and "fpValues_Sheet:" prefixes,
        /// plus the compiled field logic under "FieldLogic". It is disposed when the form closes.
        /// </summary>
        private readonly MemoryCache m_oMemoizedVerifiers;
        /// <summary>
        /// Grid row indexes whose values changed since they last passed verification. It is sorted,
        /// so VerifyDefinedValues checks rows top to bottom and reports the first failing one.
        /// </summary>
        private readonly SortedSet<int> m_oUnverifiedValues;

        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Taken from the application singleton by Initialize unless the longer overload supplied
        /// one first.
        /// </summary>
        private ILicenseManager _licenseManager;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the DataGeneratorForm class.
        /// </summary>
        public DataGeneratorForm()
        {
            // Must run before the cache is built, because it sets Name, and the cache name is
            // derived from it ("DataGeneratorFormCache").
            InitializeComponent();

            // The cache is capped at 256 megabytes and polled every ten seconds. Entries added
            // with a default CacheItemPolicy have no expiry, so they stay until trimmed under that
            // limit or removed.
            m_oMemoizedVerifiers = new MemoryCache(Name + "Cache", new NameValueCollection
            {
                {"CacheMemoryLimitMegabytes", "256"},
                {"PollingInterval", "00:00:10"}
            });

            m_oUnverifiedValues = new SortedSet<int>();
        }
        #endregion Public Constructors

        /// <summary>
        /// Sets the project whose data-generator settings the form edits, and whether the data is
        /// generated on a remote server (true) or in the local test survey (false).
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, bool remote)
        {
            _lighthouseProject = lighthouseProject;
            // ??= keeps a license manager that the longer overload has already assigned.
            _licenseManager ??= LighthouseApplicationSingleton.Instance.LicenseManager;
            // The form edits a clone, so changes made here do not touch the project's own settings
            // object.
            Settings = lighthouseProject.DataGeneratorSettings.Clone();
            Remote = remote;
        }

        public void Initialize(ILighthouseProject lighthouseProject, BRASATEC.Desktop.ApiProvider.Perltools.IPerlToolsApiProvider perlToolsApiProvider,
            BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, ILicenseManager licenseManager,
            global::LighthouseStudio.Core.Classes.Parsing.ICalvaVelManager calvaVelManager, DataManager dataManager, IEventManager eventManager,
            BRASATEC.Desktop.LocalServer.Perl.RestHandler.IRestHandler restHandler, bool remote)
        {
            // Assigned before delegating, so the ??= in the other overload keeps this instance
            // instead of the singleton's.
            _licenseManager = licenseManager;
            Initialize(lighthouseProject, remote);
        }

        /// <summary>
        /// Restores only the saved window position, not its size. GetWindowSettings reports
        /// int.MinValue for a coordinate that was not stored, and that coordinate is left as it is.
        /// </summary>
        protected override void LoadWinProperties()
        {
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                int nWindowTop, nWindowLeft, nWindowHeight, nWindowWidth;
                GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(MemoryFormName(), out nWindowTop,
                    out nWindowLeft, out nWindowHeight, out nWindowWidth, false);

                if (nWindowTop != int.MinValue)
                    Top = nWindowTop;
                if (nWindowLeft != int.MinValue)
                    Left = nWindowLeft;
            }
        }

        #region Public Properties
        public DataGeneratorSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets whether the test is remote.
        /// </summary>
        public bool Remote { get; set; }

        /// <summary>
        /// Gets or sets the HelpContextId.
        /// </summary>
        public string HelpContextId { get; set; }
        #endregion Public Properties

        #region Private Methods

        #region Form Control and Initialization
        /// <summary>
        /// Sets up the FarPoint Spread control.
        /// </summary>
        private void SetupFarPointSpread()
        {
            // The WhenFocused map applies while the grid itself has focus. F2 starts editing and
            // Enter moves down one row.
            InputMap oNormalInputMap = fpValues.GetInputMap(InputMapMode.WhenFocused);
            oNormalInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            oNormalInputMap.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            // The WhenAncestorOfFocused map applies while a child of the grid, such as a cell
            // editor, has focus. This makes F2 and Enter behave the same during editing as outside
            // it.
            InputMap oEditInputMap = fpValues.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            oEditInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            oEditInputMap.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);
        }

        /// <summary>
        /// Updates the UI of the form.
        /// </summary>
        private void UpdateUI()
        {
            // Places each box 5 pixels right of its label. The labels are AutoSize, so their right
            // edges depend on text and font.
            cboStartQuestion.Left = chkStartQuestion.Right + 5;
            txtTotalResps.Left = lblRespondents.Right + 5;

            // The width changes by the same amount as the left edge moved.
            int left = txtURL.Left;
            txtURL.Left = lblRespondents.Right + 5;
            txtURL.Width += txtURL.Left - left;

            // Shifts the URL label by the difference between the two labels' right edges, so both
            // labels end at the same x position.
            lblURL.Left = lblURL.Left + (lblRespondents.Right - lblURL.Right);

            // Local runs need no study URL. The URL row is hidden, the respondent row moves up
            // into its place, and the options group moves up to where the respondent box was.
            if (!Remote)
            {
                // This must come before txtTotalResps.Top changes, because it reads the box's old
                // top.
                groupOptions.Top = txtTotalResps.Top;

                lblRespondents.Top = lblURL.Top;
                txtTotalResps.Top = txtURL.Top;

                lblURL.Visible = false;
                txtURL.Visible = false;
            }
        }
        #endregion Form Control and Initialization

        #region Form Verification
        /// <summary>
        /// Checks the study URL only for remote runs; local runs always pass. A result is cached
        /// per trimmed text, so each distinct URL triggers at most one web request while its entry
        /// lives. A cached failure is shown again without a new request.
        /// </summary>
        private bool VerifyUrl()
        {
            if (Remote == false)
                return true;

            var cacheKey = "txtURL:" + txtURL.Text.Trim();
            var oResult = (Tuple<bool, string>)m_oMemoizedVerifiers.Get(cacheKey);
            if (oResult == null)
            {
                try
                {
                    // Every failure is raised as an exception, so the single catch turns each one
                    // into a (false, message) result that is cached like a success.
                    if (txtURL.Text.Trim().Length == 0)
                        throw new Exception(lblURL.Text + " cannot be empty.");

                    string url = txtURL.Text.Trim();

                    // The text is escaped first, so characters such as spaces do not make an
                    // otherwise valid absolute URL fail parsing.
                    if (Uri.TryCreate(Uri.EscapeUriString(url), UriKind.Absolute, out var uri) == false)
                        throw new Exception("Invalid URL format.");

                    if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                        throw new Exception("Invalid URL prefix. Must begin with http or https");

                    // Fetches the page with GET. When the request fails, the message shown is the
                    // error text that GetWebPage returns.
                    if (_lighthouseProject.GetWebPage(uri.ToString(), "GET", null, out var strResponse, out _, out var strError, null, CancellationToken.None) == false)
                        throw new Exception(strError);

                    // The response must mention ciwweb.exe or ciwweb.pl; any other page fails with
                    // the "not a known study page" message.
                    if (Regex.IsMatch(strResponse, @"ciwweb\.(?>exe|pl)") == false)
                        throw new Exception("The Study URL is not a known study page or link.");

                    oResult = new Tuple<bool, string>(true, null);
                }
                catch (Exception ex)
                {
                    oResult = new Tuple<bool, string>(false, ex.Message);
                }

                m_oMemoizedVerifiers.Add(cacheKey, oResult, new CacheItemPolicy());
            }

            // On failure the Settings tab is brought forward and the URL box focused before the
            // message appears, so the user lands on the field to fix.
            if (oResult.Item1 == false)
            {
                tabControl.SelectTab(tabSettings);
                txtURL.Focus();
                MessageBox.Show(this, oResult.Item2, "Lighthouse Studio", MessageBoxButtons.OK);
            }

            return oResult.Item1;
        }

        /// <summary>
        /// Keyed on the parsed number rather than the raw text, so text that parses to the same
        /// value shares one cached verdict.
        /// </summary>
        private bool VerifyRespondentLimit()
        {
            var cacheKey = "txtTotalResps:" + txtTotalResps.TextAsLong;
            var oResult = (Tuple<bool, string>)m_oMemoizedVerifiers.Get(cacheKey);
            if (oResult == null)
            {
                try
                {
                    string message;
                    // VerifyIsNumeric builds its message from the label text when the box does not
                    // hold a number.
                    if (!txtTotalResps.VerifyIsNumeric(lblRespondents.Text, out message))
                        throw new Exception(message);

                    // The upper bound is the largest nine-digit value, matching MaxLength 9.
                    // Example: "0" passes this check but fails the next with "Total Respondents
                    // must be greater than 0."
                    if (txtTotalResps.TextAsLong > 999999999)
                        throw new Exception("The maximum number of respondents that can be generated is " + 999999999 + ".");

                    if (txtTotalResps.TextAsLong < 1)
                        throw new Exception(lblRespondents.Text + " must be greater than 0.");

                    oResult = new Tuple<bool, string>(true, null);
                }
                catch (Exception ex)
                {
                    oResult = new Tuple<bool, string>(false, ex.Message);
                }
                m_oMemoizedVerifiers.Add(cacheKey, oResult, new CacheItemPolicy());
            }

            if (oResult.Item1 == false)
            {
                tabControl.SelectTab(tabSettings);
                txtTotalResps.Focus();
                MessageBox.Show(oResult.Item2, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return oResult.Item1;
        }

        /// <summary>
        /// Checks only pending rows, and only when defined values are turned on. A row leaves the
        /// pending set after it passes. The method stops at the first failing row and leaves that
        /// row and any later pending rows in the set for the next call.
        /// </summary>
        private bool VerifyDefinedValues()
        {
            if (!chkValues.Checked)
                return true;

            // The set is copied first, because passing rows are removed from it inside the loop.
            var unverified = m_oUnverifiedValues.ToArray();
            // A changed value can change the compiled logic, so the cached "FieldLogic" is
            // dropped. The generators then rebuild it from Settings.DefinedValues.
            if (unverified.Length != 0)
                m_oMemoizedVerifiers.Remove("FieldLogic");
            foreach (int rowIndex in unverified)
            {
                // ReSharper disable once PossibleNullReferenceException
                var value = fpValues_Sheet.GetCellValue(rowIndex, 1, true).SingleToMultiLine();
                // ReSharper disable once PossibleNullReferenceException
                // ReSharper disable once AssignNullToNotNullAttribute
                var cacheKey = "fpValues_Sheet:" + fpValues_Sheet.GetCellValue(rowIndex, 0, true) + ":" + FileMethods.SHA256Hash(Encoding.UTF8.GetBytes(value));
                // The key joins the field name with a SHA-256 hash of the multiline value.
                // Identical text on the same field reuses the earlier verdict, and long values
                // still give short keys.
                var oResult = (Tuple<bool, string, int>)m_oMemoizedVerifiers.Get(cacheKey);
                if (oResult == null)
                {
                    try
                    {
                        string strErrorMessage;
                        // ReSharper disable once PossibleNullReferenceException
                        if (!DataGeneratorFieldLogic.VerifyValueLogic(_lighthouseProject.CalvaVelManager.DataGeneratorSymbolTable,
                            _lighthouseProject.CalvaVelManager.DataGeneratorConfiguration, value, out strErrorMessage))
                        {
                            // Unquoted text is read as a symbol name, so the "does not exist"
                            // error is rewritten into a quoting hint. Example: a value of Yes
                            // yields "Yes must be wrapped in double quotes."
                            var match = Regex.Match(strErrorMessage, @"The symbol '([^']*)' does not exist\.");
                            if (match.Success)
                                throw new Exception(match.Groups[1].Value + " must be wrapped in double quotes.");

                            throw new Exception(strErrorMessage);
                        }
                        oResult = new Tuple<bool, string, int>(true, null, -1);
                    }
                    catch (Exception ex)
                    {
                        // Item3 keeps the failing row, so a cached failure can still move the grid
                        // to that row.
                        oResult = new Tuple<bool, string, int>(false, ex.Message, rowIndex);
                    }
                    m_oMemoizedVerifiers.Add(cacheKey, oResult, new CacheItemPolicy());
                }

                // The Defined Values tab is brought forward and the failing row is scrolled into
                // view before the message appears.
                if (oResult.Item1 == false)
                {
                    tabControl.SelectTab(tabDefinedValues);
                    fpValues_Sheet.ActiveRowIndex = oResult.Item3;
                    fpValues.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                    MessageBox.Show(oResult.Item2, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                m_oUnverifiedValues.Remove(rowIndex);
            }

            return true;
        }

        /// <summary>
        /// Verifies that all input is valid.
        /// </summary>
        /// <returns>True if the input is valid, false otherwise.</returns>
        private bool Verify()
        {
            // Runs the URL, respondent and defined-value checks in that order and stops at the
            // first failure, which has already shown its own message. The finally block restores
            // the cursor on every exit.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (VerifyUrl() == false)
                    return false;

                if (VerifyRespondentLimit() == false)
                    return false;

                if (VerifyDefinedValues() == false)
                    return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }
        #endregion Form Verification

        #region Settings
        /// <summary>
        /// Copies the controls into Settings. It runs after Verify before generation, and without
        /// any verification when the form is closed.
        /// </summary>
        private void Save()
        {
            // In local mode the URL box is hidden, so the loaded URL is kept unchanged.
            if (Remote)
                Settings.Url = txtURL.Text.Trim();
            Settings.TotalRespondents = txtTotalResps.TextAsLong;
            Settings.UseStartQuestion = chkStartQuestion.Checked;
            // SelectedIndex -1 falls back to item 0, the blank entry that LoadForm adds first.
            Settings.StartQuestion =
                (string)cboStartQuestion.Items[cboStartQuestion.SelectedIndex == -1
                    ? 0
                    : cboStartQuestion.SelectedIndex];
            Settings.RemoveSkipLogic = chkRemoveSkip.Checked;
            Settings.RemoveRandomization = chkRemoveRandomization.Checked;
            Settings.UseBrowser = chkUseBrowser.Checked;
            Settings.ShowQuestionNames = chkShowQuestions.Checked;
            Settings.ShowVariableNames = chkShowVariables.Checked;
            Settings.UseDefinedValues = chkValues.Checked;

            // The map is rebuilt from every grid row, blank values included, with each cell
            // converted back to multiline form.
            Settings.DefinedValues.Clear();
            for (int i = 0; i < fpValues_Sheet.RowCount; i++)
                Settings.DefinedValues.Add(fpValues_Sheet.GetCellValue(i, 0, true),
                    fpValues_Sheet.GetCellValue(i, 1, true).SingleToMultiLine());
        }
        #endregion Settings

        #region Fields
        /// <summary>
        /// Load queues this through BeginInvoke, so it runs after the Load handler returns. Besides
        /// filling the start-question list and the grid, it marks every row pending.
        /// </summary>
        private void LoadForm()
        {
            m_bInitializing = true;

            // Load defined values fields according to defined values settings
            var oQuestionManager = _lighthouseProject.QuestionManager;
            // Rows come from respondent identifiers, link variables and questions, in that order.
            // Symbols that are not generatable are dropped.
            var lstSymbols = new List<UploadSymbol>();
            IReportProgress progress = new CoReportProgress();
            lstSymbols.AddRange(_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.LoadUploadSymbols(_lighthouseProject, SymbolUsageContext.DataGenerator, progress, CancellationToken.None));
            lstSymbols.AddRange(_lighthouseProject.SurveyAccessManager.LinkVariables.LoadUploadSymbols(_lighthouseProject, SymbolUsageContext.DataGenerator, progress, CancellationToken.None));
            lstSymbols.AddRange(oQuestionManager.LoadUploadSymbols(_lighthouseProject, SymbolUsageContext.DataGenerator, progress, CancellationToken.None));
            lstSymbols.RemoveAll(u => !u.IsGeneratable);

            // The blank first entry stands for no start question. Save and
            // cboStartQuestion_SelectedIndexChanged both rely on it being at index 0.
            cboStartQuestion.Items.Add("");
            cboStartQuestion.Items.AddRange(oQuestionManager.GetQuestionNamesWithLoopSuffixes(_lighthouseProject).Except(new List<string> { "Start" }).ToArray());
            // Setting SelectedIndex raises cboStartQuestion_SelectedIndexChanged, which checks the
            // box for any non-blank entry. The next line then overwrites that with the stored
            // flag, so the stored flag wins. Example: a stored question no longer in the list
            // selects index 0.
            int i = cboStartQuestion.Items.IndexOf(Settings.StartQuestion);
            cboStartQuestion.SelectedIndex = i == -1 ? 0 : i;
            chkStartQuestion.Checked = Settings.UseStartQuestion;

            // There is one grid row per symbol, in list order.
            fpValues_Sheet.RowCount = lstSymbols.Count;

            // The editor range runs from row 0 to the last row, so it is built only when there is
            // at least one row.
            if (lstSymbols.Count > 0)
            {
                fpValues_Sheet.Cells[0, 1, lstSymbols.Count - 1, 1].Editor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SyntaxCellEditor
                {
                    Language = GlobalVariablesSingleton.DGScriptLanguage
                };
                for (var j = 0; j < lstSymbols.Count; j++)
                {
                    fpValues_Sheet.SetValue(j, 0, lstSymbols[j].Name);
                    // Stored values are shown in single-line form, and fields without a stored
                    // value start blank.
                    fpValues_Sheet.SetValue(j, 1, Settings.DefinedValues.TryGetValue(lstSymbols[j].Name, out var definedValue) ? definedValue.MultiToSingleLine() : "");
                    // Every loaded row starts pending, so the first verification checks all
                    // values.
                    m_oUnverifiedValues.Add(j);
                    // The tag holds the row's symbol, which UpdateHelperString reads to show that
                    // field's hint text.
                    fpValues_Sheet.Rows[j].Tag = lstSymbols[j];
                }

                // Need to invoke the enter cell to get the first helper string.
                fpValues_EnterCell(fpValues, new EnterCellEventArgs(null, 0, 1));
            }

            m_bInitializing = false;
        }

        /// <summary>
        /// Shows the valid-value hint from the symbol tagged on the given row when exactly one row
        /// is in focus, and clears the hint otherwise. Callers must pass a row that exists whenever
        /// bIsOneRow is true.
        /// </summary>
        private void UpdateHelperString(bool bIsOneRow, int row)
        {
            if (bIsOneRow)
            {
                var upload = (UploadSymbol)fpValues_Sheet.Rows[row].Tag;
                lblValuesHelp.Text = upload.Verifier.DefinedValidString;
            }
            else
            {
                lblValuesHelp.Text = "";
            }
        }
        #endregion Fields

        #region Generate
        /// <summary>
        /// Generates regular data.
        /// </summary>
        private DataGeneratorEngine GenerateRestData(TextProgressForm oForm)
        {
            // Save data before generation.
            if (m_bMadeWebUploadFolder == false && Remote == false)
            {
                // Runs as the progress dialog's Action. Local runs prepare the test study folder,
                // and the flag is set only if that preparation was not canceled.
                _lighthouseProject.PrepareTestStudyFolderForDataGenerator(oForm, CancellationToken.None);
                m_bMadeWebUploadFolder = !oForm.CheckForCancel();
            }
            if (oForm.CheckForCancel())
                return null;

            // Update progress form.
            oForm.SendMessage("Generate Data");
            oForm.SendMessage("Preparing to generate data");

            Dictionary<string, List<string>> oFieldLogic;

            // Reuses the cached "FieldLogic" if it is still present. Otherwise it builds the logic
            // from the saved defined values through Invoke on the thread that owns this form, then
            // stores it.
            if (Settings.UseDefinedValues)
            {
                oFieldLogic = (Dictionary<string, List<string>>)m_oMemoizedVerifiers.Get("FieldLogic");
                if (oFieldLogic == null)
                    Invoke(new MethodInvoker(() => oFieldLogic =
                        DataGeneratorFieldLogic.ValuesToLogic(Settings.DefinedValues, _lighthouseProject.CalvaVelManager.DataGeneratorSymbolTable, _lighthouseProject.CalvaVelManager.DataGeneratorConfiguration)));
                m_oMemoizedVerifiers.Set("FieldLogic", oFieldLogic, new CacheItemPolicy());
            }
            else
            {
                // With defined values turned off, an empty map is passed and no field gets defined
                // logic.
                oFieldLogic = new Dictionary<string, List<string>>();
            }

            if (oForm.CheckForCancel())
                return null;

            // Setup defined values.
            var oDefinedValues = new DataGeneratorFieldLogic(oFieldLogic);
            // The engine receives the saved Settings, the defined-value logic and the remote flag.
            var oEngine = new DataGeneratorEngine(_lighthouseProject, Settings, oDefinedValues, null, Remote);

            oForm.ProgressBarStyle = ProgressBarStyle.Blocks;

            // A cancel at this point still returns the engine, with m_bCanceled set, so the caller
            // shows the canceled finish message.
            if (oForm.CheckForCancel())
            {
                m_bCanceled = true;
                return oEngine;
            }

            // Generate data. The progress form's Cancel button cancels the run.
            var cancellation = new CancellationTokenSource();
            // Links the progress dialog's Cancel button to the token passed to Run. After Run
            // returns, m_bCanceled records whether Cancel was pressed.
            oForm.CancelClicked += (sender, e) => cancellation.Cancel();
            oEngine.Run(oForm, cancellation.Token);
            m_bCanceled = cancellation.IsCancellationRequested;

            return oEngine;
        }

        /// <summary>
        /// Generates browser data.
        /// </summary>
        private DataGeneratorEngine GenerateBrowserData()
        {
            // Local browser runs stop at once if the local web server has recorded an exception,
            // and the method shows that message.
            if (Remote == false && GlobalVariablesSingleton.LastLocalWebServerException != null)
            {
                MessageBox.Show(GlobalVariablesSingleton.LastLocalWebServerException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            // Filled by the progress dialog's action and used after the dialog closes to build the
            // engine.
            Dictionary<string, List<string>> oFieldLogic = null;

            bool bContinue = true;
            using (var oForm = new TextProgressForm { CancelEnable = true })
            {
                oForm.Action = () =>
                    {
                        // Here the flag is set before preparing and cleared again when a cancel is
                        // detected, so a canceled preparation is repeated on the next run.
                        if (m_bMadeWebUploadFolder == false && Remote == false)
                        {
                            m_bMadeWebUploadFolder = true;
                            _lighthouseProject.PrepareTestStudyFolderForDataGenerator(oForm, CancellationToken.None);
                        }
                        if (oForm.CheckForCancel())
                        {
                            m_bMadeWebUploadFolder = false;
                            bContinue = false;
                            return;
                        }

                        // Update progress form.
                        oForm.SendMessage("Generate Data");
                        oForm.SendMessage("Preparing to generate data");

                        if (Settings.UseDefinedValues)
                        {
                            oFieldLogic = (Dictionary<string, List<string>>)m_oMemoizedVerifiers.Get("FieldLogic");
                            if (oFieldLogic == null)
                                Invoke(new MethodInvoker(() => oFieldLogic =
                                    DataGeneratorFieldLogic.ValuesToLogic(Settings.DefinedValues, _lighthouseProject.CalvaVelManager.DataGeneratorSymbolTable, _lighthouseProject.CalvaVelManager.DataGeneratorConfiguration)));
                            m_oMemoizedVerifiers.Set("FieldLogic", oFieldLogic, new CacheItemPolicy());
                        }
                        else
                        {
                            oFieldLogic = new Dictionary<string, List<string>>();
                        }

                        if (oForm.CheckForCancel())
                        {
                            m_bMadeWebUploadFolder = false;
                            bContinue = false;
                        }
                    };

                // Returns null when the dialog did not end with OK or the action stopped on a
                // cancel. In both cases no browser form opens.
                if (oForm.ShowDialog(this) != DialogResult.OK || !bContinue)
                    return null;
            }

            var oBrowserForm = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.DataGeneratorBrowserForm();
            using (oBrowserForm)
            {
                // Setup defined values.
                var oDefinedValues = new DataGeneratorFieldLogic(oFieldLogic);
                // The engine and the browser form reference each other: the engine is built with
                // the form, and the form is initialized with that engine.
                var oEngine = new DataGeneratorEngine(_lighthouseProject, Settings, oDefinedValues, null, Remote, oBrowserForm);
                oBrowserForm.Initialize(_lighthouseProject, oEngine, Remote);

                // Local runs point Settings.Url at the local test server, built from its port and
                // the project label. The original value is restored after the browser form closes,
                // so the saved setting keeps the user's URL.
                string strOldUrl = Settings.Url;

                if (Remote == false)
                    Settings.Url = "http://localhost:" + LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber + "/Test Survey/cgi-bin/ciwweb.pl?hid_studyname=" + _lighthouseProject.GetProjectLabel();

                oBrowserForm.ShowDialog(this);
                // The engine logs a "Canceled" line when the browser form was closed during the run.
                m_bCanceled = oEngine.EventLog.Contains("Canceled\r\n");

                Settings.Url = strOldUrl;
                return oEngine;
            }
        }

        /// <summary>
        /// Reads a CSV whose headers are field names and whose records each hold one set of values,
        /// and loads one chosen record into the grid. Headers that match no grid row are reported
        /// afterwards.
        /// </summary>
        private void ReadOtherCsvDefinedValues(CsvReader reader)
        {
            var oErrorFields = new StringBuilder();
            // Maps each field name to its grid row. If a name appears twice, the later row wins.
            var variables = new Dictionary<string, int>();
            for (var i = 0; i < fpValues_Sheet.RowCount; i++)
            {
                // ReSharper disable once PossibleNullReferenceException
                variables[fpValues_Sheet.GetCellValue(i, 0, true)] = i;
            }

            var dataTable = new DataTable();
            foreach (string fieldHeader in reader.GetFieldHeaders())
            {
                // Each column is text and read-only, so the import form can only display and
                // select records.
                dataTable.Columns.Add(fieldHeader, typeof(string)).ReadOnly = true;
            }

            foreach (var fieldObject in reader)
            {
                // Records whose fields are all blank or whitespace are skipped and cannot be
                // chosen.
                if (fieldObject.All(s => s.Trim().Length == 0))
                    continue;

                dataTable.Rows.Add(fieldObject);
            }

            // A single record is used directly. With several, the user picks one, and Cancel
            // returns before the grid changes. With none, Rows[0] throws "There is no row at
            // position 0.", which mnuImport_Click reports as bad headers.
            var chosenRow = 0;
            if (dataTable.Rows.Count > 1)
            {
                using (var importForm = new DataGeneratorImportForm { SelectedRowIndex = 0, ImportedData = dataTable })
                {
                    if (importForm.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    chosenRow = importForm.SelectedRowIndex;
                }
            }

            var fieldValues = dataTable.Rows[chosenRow];
            for (var i = 0; i < dataTable.Columns.Count; i++)
            {
                var fieldName = dataTable.Columns[i].ColumnName;
                if (variables.ContainsKey(fieldName))
                {
                    var fieldValue = fieldValues.Field<string>(i);
                    var rowIndex = variables[fieldName];
                    // Numbers and already-quoted text are stored as they are, and other non-empty
                    // text is wrapped in double quotes. Example: 12 stays 12, Yes becomes "Yes",
                    // and "Yes" is left unchanged.
                    if (long.TryParse(fieldValue, out _) ||
                        NumericHelpers.IsDouble(fieldValue, false) ||
                        fieldValue.StartsWith("\"") && fieldValue.EndsWith("\""))
                    {
                        fpValues_Sheet.SetValue(rowIndex, 1, fieldValue);
                    }
                    else if (fieldValue.Length > 0)
                    {
                        fpValues_Sheet.SetValue(rowIndex, 1, "\"" + fieldValue + "\"");
                    }
                    else
                    {
                        fpValues_Sheet.SetValue(rowIndex, 1, "");
                    }
                    // Each imported row is marked pending, so the next Verify checks it.
                    m_oUnverifiedValues.Add(rowIndex);
                }
                else
                {
                    // Headers with no matching grid row are collected and listed in the report
                    // after the import.
                    oErrorFields.AppendLine(dataTable.Columns[i].ColumnName);
                }
            }

            if (oErrorFields.Length > 0)
            {
                SystemSounds.Exclamation.Play();
                using (var form = new ReportForm { Text = "Import Values", HideSaveButton = true, HideHelpButton = true, Report = "The following fields were ignored because they were not found in the current study:\r\n\r\n" + oErrorFields })
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Reads name/value pairs in the layout that Export writes. Each value is stored exactly as
        /// written, with no added quotes, and its row is marked pending. When a name repeats, the
        /// later record wins. Names not in the grid are listed in a report.
        /// </summary>
        private void ReadTwoColumnDefinedValues(IEnumerable<string[]> reader)
        {
            var oErrorFields = new StringBuilder();
            var variables = new Dictionary<string, int>();
            for (var i = 0; i < fpValues_Sheet.RowCount; i++)
            {
                // ReSharper disable once PossibleNullReferenceException
                variables[fpValues_Sheet.GetCellValue(i, 0, true)] = i;
            }

            foreach (var fieldObject in reader)
            {
                if (variables.ContainsKey(fieldObject[0]))
                {
                    var row = variables[fieldObject[0]];
                    var value = fieldObject[1];
                    fpValues_Sheet.SetValue(row, 1, value);
                    m_oUnverifiedValues.Add(row);
                }
                else
                {
                    oErrorFields.AppendLine(fieldObject[0]);
                }
            }

            if (oErrorFields.Length > 0)
            {
                SystemSounds.Exclamation.Play();
                using (var form = new ReportForm { Text = "Import Values", HideSaveButton = true, HideHelpButton = true, Report = "The following fields were ignored because they were not found in the current study:\r\n\r\n" + oErrorFields })
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Settings are overwritten only after every check passes, so a failed check leaves the
        /// previous saved values in place.
        /// </summary>
        private bool VerifyAndSaveForGeneration()
        {
            if (!Verify())
                return false;

            Save();

            return true;
        }

        /// <summary>
        /// Runs GenerateRestData as the Action of a marquee progress dialog whose Cancel button is
        /// enabled.
        /// </summary>
        private DataGeneratorEngine RunRegularGenerator()
        {
            DataGeneratorEngine engine;
            DialogResult result;
            using (var oForm = new TextProgressForm { ProgressBarStyle = ProgressBarStyle.Marquee, CancelEnable = true })
            {
                engine = null;
                oForm.Action = () =>
                {
                    engine = GenerateRestData(oForm);
                };
                result = oForm.ShowDialog(this);
            }

            // A canceled dialog still returns the engine, so the finish dialog reports the
            // cancellation. Any other result returns null.
            return result == DialogResult.OK || result == DialogResult.Cancel ? engine : null;
        }

        #endregion Generate
        #endregion Private Methods

        #region Events

        /// <summary>
        /// DataGeneratorForm HelpRequest event handler.
        /// </summary>
        private void DataGeneratorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// DataGeneratorForm Load event handler.
        /// </summary>
        private void DataGeneratorForm_Load(object sender, EventArgs e)
        {
            // Sets the topic shown by both the Help button and the help key.
            HelpContextId = "Data_Generator";

            txtTotalResps.MaxLength = 9;
            SetupFarPointSpread();
            UpdateUI();

            // The URL box is filled only for remote runs, because UpdateUI has hidden it
            // otherwise.
            if (Remote)
                txtURL.Text = Settings.Url;
            txtTotalResps.TextAsLong = Settings.TotalRespondents;
            chkRemoveSkip.Checked = Settings.RemoveSkipLogic;
            chkRemoveRandomization.Checked = Settings.RemoveRandomization;
            chkUseBrowser.Checked = Settings.UseBrowser;
            chkShowQuestions.Checked = Settings.ShowQuestionNames;
            chkShowVariables.Checked = Settings.ShowVariableNames;
            chkValues.Checked = Settings.UseDefinedValues;

            // Assigning Checked raises CheckedChanged only when the value changes, so both
            // handlers are called directly to apply the enabled states and colours for the loaded
            // values.
            chkUseBrowser_CheckedChanged(chkUseBrowser, EventArgs.Empty);
            chkValues_CheckedChanged(chkValues, EventArgs.Empty);

            // Deferred so the form can finish loading first; LoadForm then fills the
            // start-question list and the grid.
            BeginInvoke(new MethodInvoker(LoadForm));
        }

        /// <summary>
        /// chkValues CheckedChanged event handler.
        /// </summary>
        private void chkValues_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the panel disables the grid and toolbar. The colour changes below make the
            // grid look disabled too, and enabling restores the default colours.
            groupValues.Enabled = chkValues.Checked;

            if (chkValues.Checked)
            {
                fpValues.ResetBackColor();
                fpValues_Sheet.Columns[0].ResetForeColor();
                fpValues_Sheet.Columns[1].ResetForeColor();
                fpValues_Sheet.Columns[1].ResetBackColor();
            }
            else
            {
                fpValues.BackColor = SystemColors.ButtonFace;
                fpValues_Sheet.Columns[0].ForeColor = Color.Gainsboro;
                fpValues_Sheet.Columns[1].ForeColor = Color.Gainsboro;
                fpValues_Sheet.Columns[1].BackColor = SystemColors.ButtonFace;
            }
        }

        /// <summary>
        /// The question-name and variable-name options are enabled only while Use Browser is
        /// checked.
        /// </summary>
        private void chkUseBrowser_CheckedChanged(object sender, EventArgs e)
        {
            chkShowQuestions.Enabled = chkUseBrowser.Checked;
            chkShowVariables.Enabled = chkUseBrowser.Checked;
        }

        /// <summary>
        /// mnuEdit Click event handler.
        /// </summary>
        private void mnuEdit_Click(object sender, EventArgs e)
        {
            // With no active row there is nothing to edit, so the method beeps and returns.
            if (fpValues_Sheet.ActiveRowIndex == -1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var form = new SyntaxEditorForm
            {
                HtmlToolBar = false,
                EditText = fpValues_Sheet.GetCellValue(fpValues_Sheet.ActiveRowIndex, 1, true).SingleToMultiLine(),
                Language = GlobalVariablesSingleton.DGScriptLanguage
            })
            {
                // The cell text is converted to multiline form for the editor and back to
                // single-line form on OK. The row is then marked pending.
                if (JintMethods.ShowDialog(form, this) == DialogResult.OK)
                {
                    fpValues_Sheet.SetValue(fpValues_Sheet.ActiveRowIndex, 1, form.EditText.MultiToSingleLine());
                    m_oUnverifiedValues.Add(fpValues_Sheet.ActiveRowIndex);
                }
            }
        }

        /// <summary>
        /// mnuCut Click event handler.
        /// </summary>
        private void mnuCut_Click(object sender, EventArgs e)
        {
            fpValues_Sheet.ClipboardCut();
        }

        /// <summary>
        /// mnuCopy Click event handler.
        /// </summary>
        private void mnuCopy_Click(object sender, EventArgs e)
        {
            fpValues_Sheet.ClipboardCopy();
        }

        /// <summary>
        /// mnuPaste Click event handler.
        /// </summary>
        private void mnuPaste_Click(object sender, EventArgs e)
        {
            fpValues_Sheet.ClipboardPaste();
        }

        /// <summary>
        /// mnuImport Click event handler.
        /// </summary>
        private void mnuImport_Click(object sender, EventArgs e)
        {
            // Asks for a CSV file and picks the reader from its header line. Known CSV errors are
            // turned into clearer messages, and any other exception is shown as it is.
            using (var fileDialog = new OpenFileDialog
            {
                DefaultExt = ".csv",
                Filter = "CSV (Comma Delimited) (*.csv)|*.csv|All Files (*.*)|*.*",
                InitialDirectory = GlobalVariablesSingleton.CurrentDirectory
            })
            {
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    var fileInfo = new FileInfo(fileDialog.FileName);
                    try
                    {
                        if (fileInfo.Exists == false)
                            throw new Exception(fileDialog.FileName + "\r\n\r\n does not exist or is unreachable.");

                        // Must use shared read to allow use over network.
                        using (var reader = new CsvReader(new StreamReader(File.Open(fileDialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)), true))
                        {
                            // Header and field parsing can throw MalformedCsvException; the
                            // handler below maps record 0 to a header message.
                            var headers = reader.GetFieldHeaders();

                            // The pending set is kept. The import adds the rows it touches, and
                            // rows edited earlier stay pending.
                            // Only an exact "Field,Values" header, which is the layout Export
                            // writes, is read as name/value pairs. Any other header is treated as
                            // one column per field.
                            if (headers.Length == 2 && headers[0] == "Field" && headers[1] == "Values")
                            {
                                ReadTwoColumnDefinedValues(reader);
                            }
                            else
                            {
                                ReadOtherCsvDefinedValues(reader);
                            }
                        }
                    }
                    catch (IndexOutOfRangeException ex)
                    {
                        // This message is raised by ReadOtherCsvDefinedValues when the file has a
                        // header line but no data record.
                        if (ex.Message == "There is no row at position 0.")
                            MessageBox.Show("The file contains invalid headers.  The first line is assumed to contain the field headers.  Please make sure the file contains valid csv headers.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        else
                            MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (MalformedCsvException ex)
                    {
                        // Pulls the record and field numbers out of the CSV reader's message.
                        // Record 0 is the header line, so it gets the invalid-headers message.
                        var oMatch = Regex.Match(ex.Message, @"The CSV appears to be corrupt near record '(\d+)' field '(\d+)'? at position '\d+'. Current raw data : ", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (oMatch.Success)
                        {
                            if (oMatch.Groups[1].Value == "0")
                            {
                                MessageBox.Show("The file contains invalid headers.  The first line is assumed to contain the field headers.  Please make sure the file contains valid csv headers.", "Lighthouse Studio",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(
                                    "The csv appears to be corrupt near record '" + oMatch.Groups[1].Value + "' field '" +
                                    oMatch.Groups[2].Value +
                                    "'. The value is either an invalid csv field, the field is not separated by commas, is not a blank value for missing data, or does not contain data for all columns.",
                                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// mnuExport Click event handler.
        /// </summary>
        private void mnuExport_Click(object sender, EventArgs e)
        {
            // Writes every grid row as a name/value CSV in the layout that mnuImport_Click reads
            // back through ReadTwoColumnDefinedValues.
            using (var fileDialog = new SaveFileDialog
            {
                AddExtension = true,
                DefaultExt = ".csv",
                Filter = "CSV (Comma Delimited) (*.csv)|*.csv|All Files (*.*)|*.*",
                InitialDirectory = GlobalVariablesSingleton.CurrentDirectory,
                FileName = "dgvalues.csv",
                OverwritePrompt = true
            })
            {
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    var fileInfo = new FileInfo(fileDialog.FileName);
                    try
                    {
                        // An existing file is deleted before writing, once the save dialog has
                        // already asked to overwrite it.
                        if (fileInfo.Exists)
                            fileInfo.Delete();

                        using (var writer = new StreamWriter(fileDialog.FileName))
                        {
                            // This header must match the exact "Field,Values" check in
                            // mnuImport_Click, or a re-import is read as one column per field.
                            writer.WriteLine("Field,Values");
                            for (var i = 0; i < fpValues_Sheet.RowCount; i++)
                            {
                                // ReSharper disable once PossibleNullReferenceException
                                writer.WriteLine("{0},{1}", fpValues_Sheet.GetCellValue(i, 0, true),
                                    FormatCsvValueHelpers.FormatForCSV(fpValues_Sheet.GetCellValue(i, 1, true)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        #region Buttons
        /// <summary>
        /// cmdHelp Click event handler.
        /// </summary>
        private void cmdHelp_Click(object sender, EventArgs e)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// cmdGenerate Click event handler.
        /// </summary>
        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            // Verification and saving come first, so the license cap below and the generators work
            // from the saved Settings.
            if (!VerifyAndSaveForGeneration())
                return;

            int numberOfExistingRespondents = _lighthouseProject.DataManager.RowCount;

            int? maximumDataRecords = null;
            string message = string.Empty;
            // Demo mode caps the data file at 10 records and academic licenses at 250. Other modes
            // leave maximumDataRecords null and have no cap.
            switch (_licenseManager.CurrentLicensingMode)
            {
                case LicensingMode.Demo:
                    maximumDataRecords = 10;
                    message = string.Format("The total number of data records allowed in demo mode is {0}.", 10);
                    break;
                case LicensingMode.AcademicLab:
                    maximumDataRecords = 250;
                    message = string.Format("The total number of data records allowed with an academic license is {0}.", 250);
                    break;
            }

            // Example: in demo mode with 7 existing records and 5 requested, 12 exceeds 10, so the
            // count becomes 3 and "Only 3 new data records can be generated." is shown. With 10
            // existing records the count becomes 0 and generation stops. The reduced count stays
            // in Settings.
            if (maximumDataRecords != null && (numberOfExistingRespondents + Settings.TotalRespondents) > maximumDataRecords.Value)
            {
                Settings.TotalRespondents = maximumDataRecords.Value - numberOfExistingRespondents;
                if (Settings.TotalRespondents > 0)
                {
                    MessageBox.Show(string.Format("{0}  Only {1} new data record{2} can be generated.", message, Settings.TotalRespondents, Settings.TotalRespondents > 1
                            ? "s"
                            : ""), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(string.Format("{0}  No new data records can be generated.", message), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The Use Browser setting, as saved from its checkbox, picks the path. Both paths
            // return null when nothing ran, and then no finish dialog is shown.
            DataGeneratorEngine oEngine = Settings.UseBrowser
                ? GenerateBrowserData()
                : RunRegularGenerator();

            if (oEngine != null)
            {
                string message2;
                // A cancel takes precedence over errors in the message. The event log is passed to
                // the finish form only when the engine reports errors.
                if (m_bCanceled)
                    message2 = "Canceled data generation.";
                else if (oEngine.ContainsErrors)
                    message2 = "Data generation completed with some errors.";
                else
                    message2 = "Generated data successfully.";

                using (var form = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.DataGeneratorFinishForm())
                {
                    form.Initialize(_lighthouseProject, Remote, Settings.Url, message2, oEngine.ContainsErrors ? oEngine.EventLog : null);
                    SystemSounds.Asterisk.Play();
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// cmdClose Click event handler.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Saves without verification, so unchecked values can be stored in Settings when the
            // form closes.
            Save();
            Close();
        }

        /// <summary>
        /// cmdAdvanced Click event handler.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            // The advanced form is given this form's Settings, so it works on the same object the
            // generators use.
            using (var form = new DataGeneratorAdvancedForm { Settings = Settings })
            {
                form.ShowDialog(this);
            }
        }
        #endregion Buttons

        /// <summary>
        /// fpValues EnterCell event handler.
        /// </summary>
        private void fpValues_EnterCell(object sender, EnterCellEventArgs e)
        {
            // A hint appears only when the sheet has rows and the entered row is real. LoadForm
            // calls this handler directly with row 0.
            UpdateHelperString(
                fpValues_Sheet.RowCount > 0 && e.Row != -1,
                e.Row);
        }

        /// <summary>
        /// fpValues KeyDown event handler.
        /// </summary>
        private void fpValues_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that NonEditingKey reports are marked handled and go no further into the grid.
            if (IntellisenseHelpers.NonEditingKey(e))
            {
                e.Handled = true;
                return;
            }

            // Delete clears only the Values column, never field names.
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                foreach (FarPoint.Win.Spread.Model.CellRange selection in fpValues_Sheet.GetSelections()) // Handle when multiple cell selections
                {
                    // Selections that include column 1, or that span more than one column, are
                    // cleared. A selection of only the Field column is ignored.
                    if (selection.Column == 1 || selection.ColumnCount != 1) // Only consider values
                    {
                        // A RowCount of -1 is handled as the whole column, clearing every row.
                        if (selection.RowCount == -1)
                        {
                            for (var i = 0; i < fpValues_Sheet.RowCount; i++)
                                fpValues_Sheet.SetValue(i, 1, null);
                        }
                        else
                        {
                            for (var i = 0; i < selection.RowCount; i++)
                                fpValues_Sheet.SetValue(selection.Row + i, 1, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// fpValues SelectionChanging event handler.
        /// </summary>
        private void fpValues_SelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            // The hint shows only while the new selection covers exactly one row, and it is
            // cleared for multi-row selections.
            UpdateHelperString(
                e.Range.RowCount == 1,
                e.CurrentRow);
        }

        /// <summary>
        /// cboStartQuestion SelectedIndexChanged event handler.
        /// </summary>
        private void cboStartQuestion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the blank entry at index 0 unchecks Start at Question, and choosing any
            // question checks it.
            chkStartQuestion.Checked = cboStartQuestion.SelectedIndex != 0;
        }

        /// <summary>
        /// fpValues Change event handler.  Cell value changed.
        /// </summary>
        private void fpValues_Change(object sender, ChangeEventArgs e)
        {
            // Changes made while LoadForm fills the grid are ignored, because LoadForm marks every
            // row itself.
            if (m_bInitializing)
                return;
            m_oUnverifiedValues.Add(e.Row);
        }

        private void DataGeneratorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The cache is released when the form closes.
            m_oMemoizedVerifiers.Dispose();
        }

        #endregion Events
    }
}
