/*
 * Moves respondent data into and out of the shared respondents table through three tabs. The Get
 * Data tab rebuilds the table from one of four sources. The Export tab keeps a grid of export jobs
 * and runs the checked ones into a status log. The View/Edit tab shows the table in a spreadsheet
 * grid that is loaded on a thread-pool thread. Load makes the passed table the static active table
 * and copies its file to a temporary snapshot. Grid edits mark the form dirty, Commit refreshes
 * the snapshot, and Rollback copies it back. Closing is refused while a load or export runs;
 * otherwise the user settles unsaved edits, the table is closed and disposed, and the job grid is
 * written back to the study.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using LighthouseStudio.Core.Properties;
using ZalmeRex.Core;
using Shared.FormSettings;
using BRASATEC.LighthouseStudio.Classes.JintClasses;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Contains a DataManagementForm class
    /// </summary>
    public class DataManagementForm : BRASATECMemoryForm, IReportProgress, IJintControlProviderForm
    {
        /// <summary>
        /// Index of the accumulate tab
        /// </summary>
        public const int AccumulateTab = 0;
        /// <summary>
        /// Index of the export data tab
        /// </summary>
        public const int ExportTab = 1;
        /// <summary>
        /// Index of the view/edit data tab
        /// </summary>
        public const int ViewDataTab = 2;
        /// <summary>
        /// Index of web server accumulate radio button
        /// </summary>
        public const int WebServerAccumulate = 0;
        /// <summary>
        /// Index of data file accumulate radio button
        /// </summary>
        public const int DataFileAccumulate = 1;
        /// <summary>
        /// Index of external data file accumulate radio button
        /// </summary>
        public const int ExternalAccumulate = 2;
        /// <summary>
        /// Index of paper and pencil accumulate radio button
        /// </summary>
        public const int PaperPencilAccumulate = 3;

        /// <summary>
        /// Dirty flag for the view/edit data. Cell edits, row and column deletes, and added or
        /// changed variables set it. SaveDbChanges and the discard path clear it. DataNeedsSaving
        /// prompts only while it is true.
        /// </summary>
        private bool m_bChangesMade = false;
        /// <summary>
        /// True only while cmdExportData_Click runs its job loop. The finally block clears it.
        /// FormClosing reads it to refuse closing mid-export.
        /// </summary>
        private bool m_bExporting = false;
        /// <summary>
        /// Set by SetViewEditUI(false) while a background load runs. LoadViewDataFinished clears it
        /// before EndInvoke, and SetViewEditUI(true) clears it too.
        /// </summary>
        private bool m_bLoading = false;
        /// <summary>
        /// Raised only while the tab handler reselects the view/edit tab itself. The nested
        /// SelectedIndexChanged then neither prompts, nor starts a load, nor sets AcceptButton.
        /// </summary>
        private bool m_bProgrammicTabChange = false;
        /// <summary>
        /// Starts true, so the first visit to the view/edit tab starts a load. RefreshData clears
        /// it through SetViewEditUI(false). Any later SetViewEditUI(true), as at the end of a row
        /// or column delete, sets it again, and so does an accumulation that added respondents.
        /// Either way the next switch to that tab reloads.
        /// </summary>
        private bool m_bViewEditHasNotLoaded = true;
        /// <summary>
        /// Becomes true only when a background load finished without throwing, and nothing here
        /// sets it back to false. CellChanged and the Delete key copy it into the dirty flag, so
        /// edits count only once the grid holds real data.
        /// </summary>
        private bool m_bViewEditLoadSuccess = false;

        /// <summary>
        /// Columns listed here get red cells with white text in UpdateViewDataTab. LoadViewDataTab
        /// replaces it with an empty list on each load.
        /// </summary>
        private List<DataColumn> m_oInvalidFields;
        /// <summary>
        /// Row of the export log that SendMessage, SendProgress and FinalizeExportStatus write to.
        /// It is -1 until the first export job runs, and each job or export type moves it to the
        /// row it just appended.
        /// </summary>
        private int m_iCurrentEditRow = -1;

        /// <summary>
        /// Tab name read from settings in LoadWinProperties and passed to SelectTab in Load when
        /// the caller left AccumulateMethod at -1.
        /// </summary>
        private string m_strLoadTab;
        /// <summary>
        /// Saved source index, one of the four accumulate constants, or -1 when nothing was saved.
        /// Load copies it into AccumulateMethod.
        /// </summary>
        private int m_intLoadAccumulate;

        /// <summary>
        /// Path of the snapshot copy of the respondents database. It is created in Load and deleted
        /// in FormClosing.
        /// </summary>
        private string m_strTempDatabase;

        private readonly Study _study;
        /// <summary>
        /// Upload symbols handed to the accumulator and to each export type. Export also counts a
        /// field as having data when its name matches one of these symbols.
        /// </summary>
        private readonly List<UploadSymbol> _uploadSymbols;
        /// <summary>
        /// The table passed in by the caller. Load makes it the static active table, and GetColumns
        /// reads its schema once for the job editor.
        /// </summary>
        private readonly RespondentsDataTable _respondentsDataTable;
        /// <summary>
        /// Field information keyed by field name. Export uses the keys to decide which chosen
        /// fields have data, builds the analysis variable symbol table from it, and hands it to
        /// every export type.
        /// </summary>
        private readonly Dictionary<string, DataInfo> _dataInfos;
        private readonly BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools.IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly global::WPF.Core.IDialogService _dialogService;
        private readonly IFormsSettings _formsSettings;
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// Fixed positions of the six export log columns, matching the headers set in
        /// InitializeComponent: Job, Export, Type, Progress, Open and Status. FinalizeExportStatus
        /// writes to column 5 by number, which is the StatusColumn position.
        /// </summary>
        private const int JobColumn = 0;
        private const int ExportColumn = 1;
        private const int TypeColumn = 2;
        private const int ProgressColumn = 3;
        private const int OpenColumn = 4;
        private const int StatusColumn = 5;

        /// <summary>
        /// Settings keys for saved column widths. Each one is prefixed with the form Name and a
        /// dot. Only these four columns keep their width; Export and Open always start at their
        /// designer width.
        /// </summary>
        private const string JobColumnKey = "exporttable_jobcol";
        private const string TypeColumnKey = "exporttable_typecol";
        private const string ProgressColumnKey = "exporttable_progresscol";
        private const string StatusColumnKey = "exporttable_statuscol";

        /// <summary>
        /// Keys for the last tab and last source. They are stored under "Studies.", the study name
        /// and the form name, so each study keeps its own values.
        /// </summary>
        private const string LastTab = "lasttab";
        private const string LastAccumulate = "lastaccumulate";

        /// <summary>
        /// Find-column dialog kept for the form's whole life so its question list survives between
        /// uses. While LoadedPreviously is true, the code here treats Questions as sorted with
        /// NaturalStringComparer and uses BinarySearch and sorted inserts; while it is false it
        /// appends and searches linearly.
        /// </summary>
        private dlgFindQuestion m_findColumn;

        /// <summary>
        /// True when the study has at least one CVA exercise. It controls whether the CVA
        /// answer-type box is shown, whether the card-number answer type can be sent, and whether
        /// the CVA radio group is exposed to scripts.
        /// </summary>
        private bool CVAPnPEnabled
        {
            get { return _study.CvaManager.Count > 0; }
        }

        /// <summary>
        /// True when the study has at least one MaxDiff exercise. It gates the MaxDiff answer-type
        /// box, its example label and the position-numbers answer type.
        /// </summary>
        private bool MXDPnPEnabled
        {
            get { return _study.MaxDiffManager.Count > 0; }
        }

        /// <summary>
        /// Paper-and-pencil input needs at least one CBC, CVA or MaxDiff exercise. Load enables the
        /// radio button only then and falls back to the web server when a saved choice is no longer
        /// allowed.
        /// </summary>
        private bool PnPEnabled
        {
            get { return CVAPnPEnabled || MXDPnPEnabled || _study.CbcManager.Count > 0; }
        }

        /// <summary>
        /// Gets or sets accumulate method
        /// </summary>
        public int AccumulateMethod { get; set; } = -1;

        /// <summary>
        /// Creates a new DataManagementForm object
        /// </summary>
        public DataManagementForm(
            Study study,
            List<UploadSymbol> uploadSymbols,
            RespondentsDataTable respondentsDataTable,
            Dictionary<string, DataInfo> dataInfos,
            BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools.IPerlToolsApiProvider perlToolsApiProvider,
            global::WPF.Core.IDialogService dialogService,
            IFormsSettings formsSettings,
            ILicenseManager licenseManager)
        {
            // Only the dependencies are stored here. The table becomes active, the snapshot is
            // made and the grids are filled in Load, after the controls exist.
            _study = study;
            _uploadSymbols = uploadSymbols;
            _respondentsDataTable = respondentsDataTable;
            _dataInfos = dataInfos;
            _perlToolsApiProvider = perlToolsApiProvider;
            _dialogService = dialogService;
            _formsSettings = formsSettings;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        /// <summary>
        /// Loads the window properties
        /// </summary>
        protected override void LoadWinProperties()
        {
            // Column widths are stored per form. The last tab and last source are stored per study
            // as well, so each study reopens where it was left.
            base.LoadWinProperties();
            // Without a settings store, the log columns keep their designer widths and the saved
            // tab and source stay unset.
            if (_formsSettings != null)
            {
                // Each width falls back to 100 when the setting is missing. The status column
                // falls back to 303.
                fpsExportLog_Sheet.SetColumnWidth(JobColumn, _formsSettings.GetSetting(Name + "." + JobColumnKey, 100));
                fpsExportLog_Sheet.SetColumnWidth(TypeColumn, _formsSettings.GetSetting(Name + "." + TypeColumnKey, 100));
                fpsExportLog_Sheet.SetColumnWidth(ProgressColumn,
                    _formsSettings.GetSetting(Name + "." + ProgressColumnKey, 100));
                fpsExportLog_Sheet.SetColumnWidth(StatusColumn, _formsSettings.GetSetting(Name + "." + StatusColumnKey, 303));

                // For a study named S1 the key is "Studies.S1.DataManagementForm.lasttab". The
                // default is the Get Data tab's name.
                m_strLoadTab = _formsSettings.GetSetting("Studies." + _study.Name + "." + Name + "." + LastTab,
                    tabAccumulate.Name);
                // A default of -1 means no saved source, so Load's switch reaches its default and
                // checks the web server option.
                m_intLoadAccumulate = _formsSettings.GetSetting("Studies." + _study.Name + "." + Name + "." + LastAccumulate,
                    -1);
            }
        }

        /// <summary>
        /// Saves the window properties
        /// </summary>
        protected override void SaveWinProperties()
        {
            // The base class saves its own window properties before the column widths and
            // per-study values are added.
            base.SaveWinProperties();
            // Settings are reloaded before writing, so values other forms saved in the meantime
            // are kept by Save.
            _formsSettings.Load();
            _formsSettings.SetSetting(Name + "." + JobColumnKey, fpsExportLog_Sheet.GetColumnWidth(JobColumn));
            _formsSettings.SetSetting(Name + "." + TypeColumnKey, fpsExportLog_Sheet.GetColumnWidth(TypeColumn));
            _formsSettings.SetSetting(Name + "." + ProgressColumnKey, fpsExportLog_Sheet.GetColumnWidth(ProgressColumn));
            _formsSettings.SetSetting(Name + "." + StatusColumnKey, fpsExportLog_Sheet.GetColumnWidth(StatusColumn));
            // The tab is saved by its Name, the form SelectTab takes in Load.
            _formsSettings.SetSetting("Studies." + _study.Name + "." + Name + "." + LastTab, tabControl.SelectedTab.Name);
            // The radio buttons are read back as one of the four accumulate constants.
            _formsSettings.SetSetting("Studies." + _study.Name + "." + Name + "." + LastAccumulate, GetAccumulatMethod());
            // Save writes the reloaded settings plus the six values set above.
            _formsSettings.Save();
        }

        /// <summary>
        /// The URL box and its example label are switched together.
        /// </summary>
        private void SetAdminModuleControls(bool bEnabled)
        {
            txtAdminModuleURL.Enabled = bEnabled;
            lblExample.Enabled = bEnabled;
        }

        /// <summary>
        /// The local file box and its browse button are switched together.
        /// </summary>
        private void SetLocalControls(bool bEnabled)
        {
            txtLocalFiles.Enabled = bEnabled;
            cmdBrowseLocal.Enabled = bEnabled;
        }

        /// <summary>
        /// The external file box and its browse button are switched together.
        /// </summary>
        private void SetExternalControls(bool bEnabled)
        {
            txtExternal.Enabled = bEnabled;
            cmdBrowseExternal.Enabled = bEnabled;
        }

        /// <summary>
        /// Paper-and-pencil turns on its file box, browse button and both answer-type boxes with
        /// their options and example label. Load and every other source's handler call it with
        /// false.
        /// </summary>
        private void SetPnPControls(bool bEnabled)
        {
            txtPnP.Enabled = bEnabled;
            cmdBrowsePnP.Enabled = bEnabled;
            fraCva.Enabled = bEnabled;
            optCvaAnsCardNumbers.Enabled = bEnabled;
            optCvaAnsRating.Enabled = bEnabled;
            fraMaxDiff.Enabled = bEnabled;
            optMaxDiffAnsAlternatives.Enabled = bEnabled;
            optMaxDiffAnsItemNumbers.Enabled = bEnabled;
            lblMaxDiffAlternativesExample.Enabled = bEnabled;
        }

        /// <summary>
        /// Shared by the three browse buttons. A cancelled dialog leaves the text box unchanged.
        /// Focus moves to Get Data either way, so Enter can start the run next.
        /// </summary>
        private void OpenAccumulateDialog(string strFilter, TextBox target)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = strFilter;
                dialog.Multiselect = true;
                // The dialog starts in the application's current directory. The folder of the
                // chosen file is saved afterwards, so the next browse opens there.
                dialog.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;

                if (JintMethods.ShowDialog(dialog, this) == DialogResult.OK)
                {
                    // Several files are stored joined by semicolons. The verify methods split them
                    // on the same character.
                    target.Text = string.Join(";", dialog.FileNames);
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dialog.FileName));
                }
            }

            cmdAccumulate.Focus();
        }

        /// <summary>
        /// Returns false and leaves accumulateMethod unchanged when the chosen source has no input.
        /// The empty-input message has already been shown and the box focused.
        /// </summary>
        private bool VerifyAccumulate(ref AccumulateBase accumulateMethod, IReporter oCallback)
        {
            // Each verifier sets this to true only after it has built an AccumulateBase, so false
            // always means nothing was built.
            bool bResult = false;

            // The checked radio button picks the verifier. GetAccumulatMethod returns one of the
            // four constants, so exactly one case runs.
            switch (this.GetAccumulatMethod())
            {
                case WebServerAccumulate:
                    VerifyAccumulateAdminModule(ref accumulateMethod, oCallback, ref bResult);
                    break;

                case DataFileAccumulate:
                    VerifyAccumulateLocalFiles(ref accumulateMethod, oCallback, ref bResult);
                    break;

                case ExternalAccumulate:
                    VerifyAccumulateExternal(ref accumulateMethod, oCallback, ref bResult);
                    break;
                case PaperPencilAccumulate:
                    VerifyAccumulatePaperAndPencil(ref accumulateMethod, oCallback, ref bResult);
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// A URL of only spaces counts as empty. The trimmed text is what goes to the accumulator.
        /// </summary>
        private void VerifyAccumulateAdminModule(ref AccumulateBase accumulateMethod, IReporter callback, ref bool result)
        {
            if (txtAdminModuleURL.Text.Trim().Length == 0)
            {
                JintMethods.ShowMessageBox(this, "Please supply the Admin Module URL.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtAdminModuleURL.Focus();
            }
            else
            {
                // No FileNames are set for this source. With DownloadFromServer on, the CSV
                // accumulator gets the admin module URL instead of local paths.
                var remoteManager = new AccumulateCsvFiles(_perlToolsApiProvider, _licenseManager)
                {
                    DownloadFromServer = true,
                    AdminModuleUrl = txtAdminModuleURL.Text.Trim()
                };

                // The progress form passed in becomes the callback. cmdAccumulate_Click adds the
                // upload symbols after verification succeeds.
                accumulateMethod = new AccumulateBase(_dialogService, _licenseManager) { Callback = callback, Accumulator = remoteManager };

                result = true;

            }
        }

        /// <summary>
        /// For "a.sqlite;b.csv" the first extension is .sqlite, so both files go to the SQLite
        /// accumulator.
        /// </summary>
        private void VerifyAccumulateLocalFiles(ref AccumulateBase accumulateMethod, IReporter callback, ref bool result)
        {
            IAccumulate oAccumulateMethod;
            if (txtLocalFiles.Text.Trim().Length == 0)
            {
                JintMethods.ShowMessageBox(this, "Please select local files to accumulate.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtLocalFiles.Focus();
            }
            else
            {
                // Paths are separated by semicolons, as written by OpenAccumulateDialog. The
                // extension of the first file picks one accumulator for all files. Anything other
                // than .dat or .sqlite is read as CSV.
                string[] strFile = txtLocalFiles.Text.Split(';');

                // Lower-casing makes "Data.SQLITE" match the ".sqlite" case. A path with no
                // extension yields an empty string and falls to the CSV default.
                switch (Path.GetExtension(strFile[0]).ToLowerInvariant())
                {
                    case ".dat":
                        {
                            oAccumulateMethod = new AccumulateDatFiles();
                            break;
                        }
                    case ".sqlite":
                        {
                            oAccumulateMethod = new AccumulateSqliteFiles(_perlToolsApiProvider, _licenseManager);
                            break;
                        }
                    default:
                        {
                            oAccumulateMethod = new AccumulateCsvFiles(_perlToolsApiProvider, _licenseManager) {DownloadFromServer = false};
                            break;
                        }
                }

                // FileNames keeps every split piece in the typed order, including any empty piece
                // left by a trailing semicolon.
                accumulateMethod = new AccumulateBase(_dialogService, _licenseManager)
                {
                    Callback = callback, Accumulator = oAccumulateMethod, FileNames = strFile
                };

                result = true;
            }
        }

        /// <summary>
        /// Built the same way as the local-files source, with the same empty-input message. Only
        /// the text box it reads and focuses differs.
        /// </summary>
        private void VerifyAccumulateExternal(ref AccumulateBase accumulateMethod, IReporter callback, ref bool result)
        {
            IAccumulate oAccumulateMethod;

            if (txtExternal.Text.Trim().Length == 0)
            {
                JintMethods.ShowMessageBox(this, "Please select local files to accumulate.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtExternal.Focus();
            }
            else
            {
                // Uses the same extension rule as local files: only the first path decides the
                // accumulator.
                string[] oFiles = txtExternal.Text.Split(';');

                // The same lower-cased extension switch as for local files.
                switch (Path.GetExtension(oFiles[0]).ToLowerInvariant())
                {
                    case ".dat":
                        {
                            oAccumulateMethod = new AccumulateDatFiles();
                            break;
                        }
                    case ".sqlite":
                        {
                            oAccumulateMethod = new AccumulateSqliteFiles(_perlToolsApiProvider, _licenseManager);
                            break;
                        }
                    default:
                        {
                            oAccumulateMethod = new AccumulateCsvFiles(_perlToolsApiProvider, _licenseManager) {DownloadFromServer = false};
                            break;
                        }
                }

                // The external paths go to the accumulator in the order typed.
                accumulateMethod = new AccumulateBase(_dialogService, _licenseManager)
                {
                    Callback = callback, Accumulator = oAccumulateMethod, FileNames = oFiles
                };

                result = true;
            }
        }

        /// <summary>
        /// Paper-and-pencil files always use one accumulator, whatever their extensions.
        /// </summary>
        private void VerifyAccumulatePaperAndPencil(ref AccumulateBase accumulateMethod, IReporter callback, ref bool result)
        {
            if (txtPnP.Text.Trim().Length == 0)
            {
                JintMethods.ShowMessageBox(this, "Please select Paper and Pencil files to accumulate.",
                    JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtPnP.Focus();
            }
            else
            {
                // Each answer type is used only when its exercise kind exists in the study.
                // Otherwise the other answer type is sent regardless of the radio buttons.
                IAccumulate oAccumulateMethod = new AccumulatePaperAndPencilData(_perlToolsApiProvider, _licenseManager)
                {
                    CvaAnswerType = optCvaAnsCardNumbers.Checked && CVAPnPEnabled
                        ? Modules.ECvaPaperAndPencilAnswerType.Enum.CardNumbers
                        : Modules.ECvaPaperAndPencilAnswerType.Enum.Ratings,
                    MaxDiffAnswerType = optMaxDiffAnsAlternatives.Checked && MXDPnPEnabled
                        ? Modules.EMaxdiffPaperAndPencilAnswerType.Enum.PositionNumbers
                        : Modules.EMaxdiffPaperAndPencilAnswerType.Enum.Alternatives
                };
                // For a study with CVA exercises and card numbers checked, CvaAnswerType is
                // CardNumbers. For a study without CVA it is Ratings even if card numbers was
                // checked.
                accumulateMethod = new AccumulateBase(_dialogService, _licenseManager)
                {
                    Callback = callback,
                    Accumulator = oAccumulateMethod,
                    FileNames = txtPnP.Text.Split(';')
                };
                result = true;
            }
        }

        /// <summary>
        /// The study's job list and checked set are rebuilt from the grid in row order. Cell 2 is
        /// the Export checkbox, and cell 0 is the name recorded as selected.
        /// </summary>
        private void Save()
        {
            // Both lists are cleared first, so grid rows that were deleted drop out of the study.
            // For grid rows A checked and B unchecked, ExportJobs becomes [A, B] and SelectedJobs
            // becomes [A].
            _study.ExportManager.SelectedJobs.Clear();
            _study.ExportManager.ExportJobs.Clear();
            foreach (DataGridViewRow r in dgvExportJobs.Rows)
            {
                // The row Tag holds the ExportJob object itself. Edits and pastes replace the Tag,
                // so the study gets the current object.
                _study.ExportManager.ExportJobs.Add((ExportJob)r.Tag);
                if ((bool)r.Cells[2].Value)
                {
                    _study.ExportManager.SelectedJobs.Add((string)r.Cells[0].Value);
                }
            }

            // The URL box is saved trimmed even when another source was used.
            _study.DownloadData.AdminModuleURL = txtAdminModuleURL.Text.Trim();
            // The MaxDiff answer choice is kept in the study and restored into the two radio
            // buttons by Load.
            _study.MaxDiffManager.AccumulateByItemNumbers = optMaxDiffAnsItemNumbers.Checked;
        }

        /// <summary>
        /// The invalid-field list is reset on each load. The UI work is marshalled to the control's
        /// thread when called from the background load.
        /// </summary>
        private void LoadViewDataTab()
        {
            // The reset happens on the calling thread, before the UI work is marshalled.
            m_oInvalidFields = new List<DataColumn>();

            // InvokeRequired is true when RefreshData started this through delegate BeginInvoke.
            // Invoke blocks until UpdateViewDataTab finishes, so the completion callback runs only
            // after the grid is styled.
            if (fpsStudyData.InvokeRequired)
            {
                fpsStudyData.Invoke(new MethodInvoker(UpdateViewDataTab));
                return;
            }

            UpdateViewDataTab();
        }

        /// <summary>
        /// Column styles come from the schema by position, so sheet column i must be schema column
        /// i. Each column's cell type is looked up by its .NET data type in m_oCellTypes, so a type
        /// missing there makes the lookup throw.
        /// </summary>
        private void UpdateViewDataTab()
        {
            // The wait cursor stays until styling is done, before any error message is shown.
            Cursor.Current = Cursors.WaitCursor;

            Column oColumn;
            DataColumn oSchemaCol;

            // Styling reads the static active table, the one bound to the sheet in Load, not the
            // field passed to the constructor.
            RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;

            // The loop runs over the sheet's columns, which come from the bound table, so index i
            // lines up with schema column i.
            for (int i = 0; i < fpsStudyData_Sheet.ColumnCount; i++)
            {
                oSchemaCol = database.Schema.Columns[i];
                oColumn = fpsStudyData_Sheet.Columns[i];
                // Each schema type maps to a shared cell type. For example, an int column gets the
                // NumberCellType limited to int's range.
                oColumn.CellType = m_oCellTypes[oSchemaCol.DataType];
                oColumn.Label = oSchemaCol.ColumnName;
                oColumn.ResetBackColor();
                // Width comes from the column name's text, not from the data.
                oColumn.Width = oSchemaCol.ColumnName.GetPreferredWidth();

                // Boolean columns show checkboxes, centred.
                if (oSchemaCol.DataType == typeof(bool))
                    oColumn.HorizontalAlignment = CellHorizontalAlignment.Center;

                oColumn.VerticalAlignment = CellVerticalAlignment.Bottom;

                // Read-only schema columns are greyed. ResetBackColor above clears earlier colours
                // first, so a column that is no longer read-only or invalid loses its tint.
                if (oSchemaCol.ReadOnly)
                    oColumn.BackColor = SystemColors.ButtonFace;
            }

            // Column 0 stays frozen so the respondent number stays visible while scrolling
            // sideways.
            fpsStudyData_Sheet.FrozenColumnCount = 1;
            
            foreach (DataColumn oCol in m_oInvalidFields)
            {
                // The invalid column is found by name in the schema, so its position is taken from
                // the current schema order.
                int iCol = database.Schema.Columns[oCol.ColumnName].Ordinal;
                fpsStudyData_Sheet.Columns[iCol].BackColor = Color.Red;
                fpsStudyData_Sheet.Columns[iCol].ForeColor = Color.White;

            }

            // Restore view/edit grid view location upon refresh
            fpsStudyData.Select();
            // The Tag holds the cell saved by RefreshData. It is cleared after use, so the
            // position is restored only once.
            Cell oCell = fpsStudyData_Sheet.Tag as Cell;
            // No saved cell means the view opens at its default position.
            if (oCell != null)
            {
                fpsStudyData_Sheet.ActiveColumnIndex = oCell.Column.Index;
                fpsStudyData_Sheet.ActiveRowIndex = oCell.Row.Index;
                // The saved cell is shown at the top of the view with its column at the right
                // edge.
                fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                fpsStudyData_Sheet.Tag = null;
            }

            Cursor.Current = Cursors.Default;

            // Errors from computing segment variables are shown once and then cleared, so they do
            // not repeat on the next refresh.
            if (database.HasError)
            {
                // LastError is appended after a blank line and ends with a full stop.
                JintMethods.ShowMessageBox(this, "The following errors occurred while accessing segment variables:\r\n\r\n"
                                       + database.LastError + ".", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                database.ClearLastError();
            }
        }

        /// <summary>
        /// The four choice-based export types. Export looks up their exercise by name and requires
        /// a distinct respondent number for each row before running them.
        /// </summary>
        private static bool IsConjoint(ExportType oExportType)
        {
            switch (oExportType.Type)
            {
                case Modules.EExportJobType.Enum.CBC:
                case Modules.EExportJobType.Enum.ACA:
                case Modules.EExportJobType.Enum.ACBC:
                case Modules.EExportJobType.Enum.MXD:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// This runs on the thread-pool thread, so every control access goes through Invoke.
        /// EndInvoke rethrows any exception from the load. After a failure the grid is bound to an
        /// empty table and the edit buttons stay off.
        /// </summary>
        private void LoadViewDataFinished(IAsyncResult oAr)
        {
            // AsyncResult.AsyncDelegate returns the delegate BeginInvoke was called on. EndInvoke
            // must be called on that same delegate.
            MethodInvoker oLoadDataHelper = (MethodInvoker) ((AsyncResult) oAr).AsyncDelegate;

            // The loading flag is cleared before EndInvoke, so the form can close even if the load
            // threw.
            m_bLoading = false;
            try
            {
                // Success is recorded only when EndInvoke returns normally.
                oLoadDataHelper.EndInvoke(oAr);
                m_bViewEditLoadSuccess = true;
            }

            catch (Exception e)
            {
                // This callback runs on the thread-pool thread, so the message and the empty table
                // are marshalled to the UI thread.
                Invoke(new MethodInvoker(() =>
                {
                    JintMethods.ShowMessageBox(this, "Unable to load data due to the following error:\n\n" + e.Message, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    // The empty table with the invariant culture replaces the sheet's data source,
                    // so no part of a failed load is shown.
                    fpsStudyData_Sheet.DataSource = new DataTable {Locale = CultureInfo.InvariantCulture};
                }));
            }

            // This runs after both success and failure. It shows the grid and turns Close back on,
            // and then the edit buttons follow the success flag.
            Invoke(new MethodInvoker(() =>
                {
                    lblEditData.Visible = false;
                    pbViewEditData.Visible = false;
                    fpsStudyData.Visible = true;
                    cmdClose.Enabled = true;
                    cmdCopy.Enabled = m_bViewEditLoadSuccess;
                    cmdCut.Enabled = m_bViewEditLoadSuccess;
                    cmdPaste.Enabled = m_bViewEditLoadSuccess;
                    cmdSaveChanges.Enabled = m_bViewEditLoadSuccess;
                    cmdDeleteCol.Enabled = m_bViewEditLoadSuccess;
                    cmdDeleteRow.Enabled = m_bViewEditLoadSuccess;
					cmdAddVariable.Enabled = m_bViewEditLoadSuccess;
                    cmdAddSegment.Enabled = m_bViewEditLoadSuccess;
                    cmdAddWeight.Enabled = m_bViewEditLoadSuccess;
                    cmdFindColumn.Enabled = m_bViewEditLoadSuccess;
                })
            );
        }

        /// <summary>
        /// The flag is cleared before Commit. A failing Commit therefore leaves the edits counted
        /// as saved.
        /// </summary>
        private void SaveDbChanges()
        {
            // Save changes
            if (m_bChangesMade)
            {
                // Clearing the flag first means a second Save Changes click does nothing until
                // something is edited again.
                m_bChangesMade = false;
                // Commit only refreshes the snapshot file. The edits themselves are already in the
                // live table.
                Commit();
            }
        }

        /// <summary>
        /// The active cell is parked in the sheet Tag before the load starts. UpdateViewDataTab
        /// reads it back to restore the scroll position and then clears it.
        /// </summary>
        private IAsyncResult RefreshData()
        {
            // The loading UI goes up on the UI thread before the work is handed to the pool.
            this.SetViewEditUI(false);
            // ActiveCell is null when no cell is active, and then no position is restored.
            fpsStudyData_Sheet.Tag = fpsStudyData_Sheet.ActiveCell;
            MethodInvoker oLoadDataHelper = LoadViewDataTab;
            // The load runs on a thread-pool thread through delegate BeginInvoke.
            // LoadViewDataFinished is the completion callback, and callers can wait on the
            // returned handle.
            IAsyncResult oAr = oLoadDataHelper.BeginInvoke(LoadViewDataFinished, null);
            // cmdAddMerged_Click and cmdAddSegment_Click wait on this handle's AsyncWaitHandle
            // before scrolling to the new column.
            return oAr;
        }

        /// <summary>
        /// Passing false hides the grid, shows the loading label and bar, sets the loading flag
        /// that blocks closing, and turns off every edit button. Passing true reverses all of this
        /// and marks the grid as not needing a reload.
        /// </summary>
        private void SetViewEditUI(bool enableTable)
        {
            // The flag copies the argument, so false marks the grid as loaded and true marks it as
            // needing a reload on the next tab visit.
            m_bViewEditHasNotLoaded = enableTable;
            lblEditData.Visible = !enableTable;
            pbViewEditData.Visible = !enableTable;
            fpsStudyData.Visible = enableTable;
            // While false is passed, FormClosing refuses to close the form.
            m_bLoading = !enableTable;
            cmdClose.Enabled = enableTable;
            cmdCopy.Enabled = enableTable;
            cmdCut.Enabled = enableTable;
            cmdPaste.Enabled = enableTable;
            cmdSaveChanges.Enabled = enableTable;
            cmdDeleteCol.Enabled = enableTable;
            cmdDeleteRow.Enabled = enableTable;
			cmdAddVariable.Enabled = enableTable;
            cmdAddSegment.Enabled = enableTable;
            cmdAddWeight.Enabled = enableTable;
            cmdFindColumn.Enabled = enableTable;
        }

        /// <summary>
        /// Passing false disables every export-tab action, the Close button and the job grid, so
        /// jobs cannot be edited or a second run started during an export.
        /// </summary>
        private void SetExportUI(bool bOff)
        {
            cmdExportData.Enabled = bOff;
            cmdAddJob.Enabled = bOff;
            cmdEditJob.Enabled = bOff;
            cmdDeleteJob.Enabled = bOff;
            cmdCutProfile.Enabled = bOff;
            cmdCopyProfile.Enabled = bOff;
            cmdPasteProfile.Enabled = bOff;
            cmdClose.Enabled = bOff;
            dgvExportJobs.Enabled = bOff;
        }

        /// <summary>
        /// Returns the clipboard helper's result. Cut treats false as a failed copy and keeps the
        /// rows.
        /// </summary>
        private bool CopySelectedJobs()
        {
            // Both sequences enumerate SelectedRows in the same order, so each job is paired with
            // its own name.
            IEnumerable<ExportJob> oExportJobs = dgvExportJobs.SelectedRows.Cast<DataGridViewRow>().Select(x => (ExportJob)x.Tag);
            IEnumerable<string> oNames = dgvExportJobs.SelectedRows.Cast<DataGridViewRow>().Select(x => ((ExportJob)x.Tag).JobName);
            return ClipboardHelpers.CopyObjectsToClipboard(oExportJobs, oNames);
        }

        /// <summary>
        /// Returns false only when the user chooses to keep editing. The save and discard choices
        /// run their action and return true. With no pending changes it returns true and shows no
        /// prompt.
        /// </summary>
        private bool DataNeedsSaving(Action saveAction, Action discardAction, Action cancelAction)
        {
            // With no pending edits none of the three actions runs.
            if (m_bChangesMade)
            {
                // Button results are numbered from 1 in the order the labels are given: save,
                // discard, continue editing.
                switch (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, "There are some unsaved changes made to the table.", MessageBoxIcon.Question, "Save the changes", "Discard the changes", "Continue editing the data", 0, JintMethods.DlgDefaultTitle, null, 0))
                {
                    // Any result other than 1, 2 or 3 runs no action and still returns true.
                    case 1:
                        saveAction();
                        break;

                    case 2:
                        discardAction();
                        break;

                    case 3:
                        cancelAction();
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Column 5 is the status column. Type 2 leaves the cell colour unchanged. The status cell
        /// is locked after the last message so it cannot be edited in the log.
        /// </summary>
        private void FinalizeExportStatus(string strMsg, int iActiveCol, int iStatusType = 0)
        {
            // For example, a failed export uses type 0 and gets white text on red. A warning uses
            // type 1 and turns yellow.
            switch (iStatusType)
            {
                case 0:
                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, 5].ForeColor = Color.White;
                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, 5].BackColor = Color.Red;
                    break;
                case 1:
                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, 5].BackColor = Color.Yellow;
                    break;
            }

            // The given column becomes active, and the view centres on that cell of the current
            // row.
            fpsExportLog_Sheet.SetActiveCell(m_iCurrentEditRow, iActiveCol);
            fpsExportLog.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
            // The message replaces the status text and pumps messages, so the colour and text
            // appear at once.
            SendMessage(strMsg);
            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, 5].Locked = true;
        }

        /// <summary>
        /// A range with ColumnCount of -1 is a whole-row selection, so it counts as every column.
        /// The sorted set removes overlaps between ranges and keeps indices ascending. For example,
        /// ranges at columns 2–3 and 3–4 give {2,3,4}.
        /// </summary>
        private SortedSet<int> GetSelectionColumns(CellRange[] selections)
        {
            var columnList = new SortedSet<int>();
            foreach (CellRange oSel in selections)
            {
                if (oSel.ColumnCount == -1)
                {
                    for (int i = 0; i < fpsStudyData_Sheet.ColumnCount; ++i)
                    {
                        columnList.Add(i);
                    }
                }
                else
                {
                    // A range starting at column 4 with ColumnCount 3 adds 4, 5 and 6.
                    for (int i = 0; i < oSel.ColumnCount; ++i)
                    {
                        columnList.Add(i + oSel.Column);
                    }
                }
            }

            return columnList;
        }

        /// <summary>
        /// Filters are edited on a clone and copied back to the study only on OK. Returns null when
        /// the dialog is cancelled.
        /// </summary>
        private SegmentVariable EditCustomVariable(SegmentVariable oSegmentVariable)
        {
            // The dialog edits a clone of the study filters. The variable passed in is already a
            // clone made by ShowVariableEditor.
            using (var oForm = new AddSegmentVariableForm(_dialogService, _licenseManager)
            {
                FilterManager = _study.FilterManager.Clone(),
                Schema = RespondentsDataTable.ActiveRespondentsDataTable.Schema,
                Variable = oSegmentVariable,
                Text = "Edit Segment Variable Column"
            })
            {
                if (oForm.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK both the edited filters and the edited variable are taken from the
                    // dialog.
                    _study.FilterManager = oForm.FilterManager;
                    return oForm.Variable;
                }
            }

            return null;
        }

        private MergedVariable EditCustomVariable(MergedVariable oMergedVariable)
        {
            // The existing merged names go to the dialog as a case-insensitive set.
            using (var oForm = new AddVariableForm
            {
                Variable = oMergedVariable,
                Text = "Edit Merged Variable Column",
                MergedNames =
                    new HashSet<string>(RespondentsDataTable.ActiveRespondentsDataTable.MergedVariableNames,
                        StringComparer.OrdinalIgnoreCase)
            })
            {
                if (oForm.ShowDialog(this) == DialogResult.OK)
                {
                    return oForm.Variable;
                }
            }

            return null;
        }

        /// <summary>
        /// Equal variables mean no change, so nothing is rewritten and the dirty flag is not set.
        /// </summary>
        private void ChangeVariable(AnalysisVariable oOldVar, AnalysisVariable oNewVar)
        {
            // The variable type's Equals decides whether anything changed.
            if (oOldVar.Equals(oNewVar))
                return;

            // The flag is set before the progress dialog runs, so even a failed update counts as
            // an unsaved change.
            m_bChangesMade = true;
            RespondentsDataTable oDatabase = RespondentsDataTable.ActiveRespondentsDataTable;
            // The progress form runs the Action below. The table reports progress to it through
            // Reporter.
            var oForm = new TextProgressForm();
            oForm.Label = "Please be patient, this may take some time.";
            oForm.Text = "Updating respondent records";
            oForm.ProgressBarStyle = ProgressBarStyle.Continuous;
            // Segment and merged variables are rewritten differently. A merged change also
            // refreshes segments, because segment values may be computed from merged columns.
            if (oOldVar.Category == Modules.EDataCategory.Enum.SEGMENT_VARIABLE)
            {
                oForm.Action = new Action(() =>
                {
                    var oldSeg = (SegmentVariable)oOldVar;
                    var newSeg = (SegmentVariable)oNewVar;

                    // The variable rewrite is committed to the table before listeners are told
                    // that all data changed.
                    oDatabase.BeginTransaction();
                    oDatabase.UpdateSegmentVariable(oldSeg, newSeg);
                    oDatabase.Commit();
                    oDatabase.FireAllDataUpdate();
                });
            }
            else
            {
                oForm.Action = new Action(() =>
                {
                    var oldMerg = (MergedVariable)oOldVar;
                    var newMerg = (MergedVariable)oNewVar;

                    oDatabase.BeginTransaction();
                    oDatabase.UpdateMergedVariable(oldMerg, newMerg);
                    oDatabase.Commit();
                    oDatabase.RefreshSegments(); // has to refresh segments because of merged variable changes
                    oDatabase.FireAllDataUpdate();
                });
            }

            // The progress form gets table progress only while it is shown. The reporter is
            // detached afterwards.
            oDatabase.Reporter = oForm;
            // The code below runs only after the progress dialog has closed.
            JintMethods.ShowDialog(oForm, this);
            oForm.Dispose();
            oDatabase.Reporter = null;
            // Errors collected during the rewrite are shown once and then cleared.
            if (oDatabase.HasError)
            {
                JintMethods.ShowMessageBox(this, oDatabase.LastError, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                oDatabase.ClearLastError();
            }

            // Handle question list changes
            if (!oOldVar.Name.Equals(oNewVar.Name))
            {
                // Natural ordering compares embedded numbers by value, so "Q2" sorts before "Q10".
                var cmp = new NaturalStringComparer();
                int index;
                // A sorted list is searched by binary search. An unsorted one is scanned for an
                // equal name under the same comparer.
                if (m_findColumn.LoadedPreviously)
                {
                    index = m_findColumn.Questions.BinarySearch(oOldVar.Name, cmp);
                }
                else
                {
                    index = m_findColumn.Questions.FindIndex(q => cmp.Compare(oOldVar.Name, q) == 0);
                }
                // The old name is replaced in place. A sorted list is re-sorted afterwards,
                // because the new name may belong elsewhere.
                m_findColumn.Questions[index] = oNewVar.Name;
                if (m_findColumn.LoadedPreviously)
                {
                    m_findColumn.Questions.TimSort(cmp.Compare);
                }
            }

            // The grid reloads in the background so the renamed or recalculated column appears.
            RefreshData();
        }

        /// <summary>
        /// Looks up the column label among segment variables first and then merged variables,
        /// ignoring case, and edits a clone. Returns true only when the user confirmed an edit. A
        /// column matching neither kind returns false and opens nothing.
        /// </summary>
        private bool ShowVariableEditor(int column)
        {
            // Segment variables are checked first, so a segment column wins if a merged column has
            // the same label.
            List<SegmentVariable> segVars = RespondentsDataTable.ActiveRespondentsDataTable.SegmentVariables.ToList();
            var index = segVars.IndexOf(v => v.Name.Equals(fpsStudyData_Sheet.Columns[column].Label, StringComparison.OrdinalIgnoreCase));
            AnalysisVariable oldVar = null;
            AnalysisVariable newVar = null;
            // The old variable is kept untouched for comparison, and only the clone goes to the
            // editor.
            if (index != -1)
            {
                  oldVar = segVars[index];
                  newVar = EditCustomVariable((SegmentVariable) segVars[index].Clone());
            }
            else
            {
                List<MergedVariable> mergVars = RespondentsDataTable.ActiveRespondentsDataTable.MergedVariables.ToList();
                index = mergVars.IndexOf(v => v.Name.Equals(fpsStudyData_Sheet.Columns[column].Label, StringComparison.OrdinalIgnoreCase));
                if (index != -1)
                {
                    oldVar = mergVars[index];
                    newVar = EditCustomVariable((MergedVariable) mergVars[index].Clone());
                }
            }

            // A null result means the dialog was cancelled or the label matched neither kind, and
            // nothing is changed.
            if (newVar != null)
            {
                ChangeVariable(oldVar, newVar);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the snapshot file match the current database, so a later Rollback returns to this
        /// point. The delete comes first because File.Copy without an overwrite flag throws when
        /// the target already exists.
        /// </summary>
        private void Commit()
        {
            // The snapshot path always exists here, because Load created it. Delete then Copy
            // makes the snapshot a fresh byte copy of the live file.
            File.Delete(m_strTempDatabase);
            File.Copy(RespondentsDataTable.ActiveRespondentsDataTable.FileName, m_strTempDatabase);
        }

        /// <summary>
        /// Throws away every edit since the last Commit. It closes the table first so its file can
        /// be deleted, copies the snapshot back over it, then reopens the same path.
        /// </summary>
        private void Rollback()
        {
            // The path is read before Close, so the same file is reopened afterwards.
            string strFile = RespondentsDataTable.ActiveRespondentsDataTable.FileName;
            RespondentsDataTable.ActiveRespondentsDataTable.Close();
            File.Delete(strFile);
            File.Copy(m_strTempDatabase, strFile);
            RespondentsDataTable.ActiveRespondentsDataTable.OpenCreateIfNotExist(strFile, false, true);
        }

        /// <summary>
        /// The index is taken before the empty check. Beyond the beep, an empty set needs no other
        /// handling.
        /// </summary>
        private void DeleteColumns(SortedSet<int> oSelectedCols)
        {
            // Yields -1 when neither respondent number column is among the selected columns.
            int iRespColIndex = oSelectedCols.IndexOf(i => fpsStudyData_Sheet.Columns[i].Label == "sys_SequentialRespNum" || fpsStudyData_Sheet.Columns[i].Label == "sys_RespNum");
            if (oSelectedCols.Count == 0)
            {
                // With nothing selected the user only hears a beep, and no prompt appears.
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            DialogResult res;
            // Deleting either respondent number column deletes the whole database file and
            // recreates it empty. No per-column removal happens in that case.
            if (iRespColIndex >= 0)
            {
                res = JintMethods.ShowMessageBox(this,
                    "Deleting " + fpsStudyData_Sheet.Columns[iRespColIndex].Label
                    + " will delete all accumulated data.  Are you sure you want to proceed?", JintMethods.DlgDefaultTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                switch (res)
                {
                    case DialogResult.Yes:
                        // The whole file is deleted and an empty table is opened at the same path.
                        // The method returns before the per-column path, so the grid UI is not
                        // toggled here.
                        m_bChangesMade = true;
                        string strFile = RespondentsDataTable.ActiveRespondentsDataTable.FileName;
                        RespondentsDataTable.ActiveRespondentsDataTable.Close();
                        File.Delete(strFile);
                        RespondentsDataTable.ActiveRespondentsDataTable.OpenCreateIfNotExist(strFile, false, true);
                        RespondentsDataTable.ActiveRespondentsDataTable.FireAllDataUpdate();
                        return;

                    case DialogResult.No:
                        return;
                }
            }
            else
            {
                // The message counts columns. For example, one column gives "1 column" and three
                // give "3 columns".
                res = JintMethods.ShowMessageBox(this,
                    "Are you sure you want to delete " + oSelectedCols.Count
                    + " column" + ((oSelectedCols.Count == 1) ? "" : "s") + " from the accumulated data?",
                    JintMethods.DlgDefaultTitle, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (res == DialogResult.Yes)
                {}
                else if (res == DialogResult.No)
                {
                    return;
                }
            }

            try
            {
                // The wait cursor and hidden grid stay until finally restores them, even when
                // deletion throws.
                Cursor = Cursors.WaitCursor;
                this.SetViewEditUI(false);
                // The selection is cleared first, because it may point at columns that are about
                // to go.
                fpsStudyData_Sheet.ClearSelection();
                // Labels are read before the columns go away, in descending index order.
                string[] columnLabels = oSelectedCols.Reverse().Select(icol => fpsStudyData_Sheet.Columns[icol].Label).ToArray();

                // The closure fills this while the dialog runs, and it is read after the dialog
                // closes.
                string error = "";
                var oForm = new TextProgressForm();
                oForm.Text = "Removing columns";
                oForm.Label = "Please be patient, this may take some time.";
                oForm.ProgressBarStyle = ProgressBarStyle.Continuous;
                oForm.Action = new Action(() =>
                {
                    // The dirty flag is set inside the action as well as before it, so it is set
                    // even when the action runs later.
                    m_bChangesMade = true;
                    RespondentsDataTable.ActiveRespondentsDataTable.BeginTransaction();
                    RespondentsDataTable.ActiveRespondentsDataTable.DeleteColumns(columnLabels);
                    // LastError is read before Commit and shown after the dialog closes.
                    error = RespondentsDataTable.ActiveRespondentsDataTable.LastError;
                    RespondentsDataTable.ActiveRespondentsDataTable.Commit();
                    RespondentsDataTable.ActiveRespondentsDataTable.Vacuum();

                    // Handle question list changes
                    var set = new HashSet<string>(columnLabels);
                    // Deleted names are removed from the find list, so it keeps its order whether
                    // sorted or not.
                    m_findColumn.Questions.RemoveAll(set.Contains);
                });
                using (oForm)
                {
                    // The table sends progress to the dialog only while it is open. The reporter
                    // is cleared after the using block disposes the form.
                    RespondentsDataTable.ActiveRespondentsDataTable.Reporter = oForm;
                    JintMethods.ShowDialog(oForm, this);
                }

                RespondentsDataTable.ActiveRespondentsDataTable.Reporter = null;
                // Deletion events are raised from the highest index down, so each index still
                // points at the same column when its event runs. For example, deleting {2,5}
                // raises 5 and then 2.
                foreach (int iCol in oSelectedCols.Reverse())
                {
                    RespondentsDataTable.ActiveRespondentsDataTable.FireColumnDeleted(iCol);
                }
                // After each column event, one more update tells listeners that all data changed.
                RespondentsDataTable.ActiveRespondentsDataTable.FireAllDataUpdate();
                if (error.Length > 0)
                {
                    JintMethods.ShowMessageBox(this, error, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            finally
            {
                // SetViewEditUI(true) shows the grid again and marks it for a reload on the next
                // tab visit.
                Cursor = Cursors.Default;
                this.SetViewEditUI(true);
            }
        }

        /// <summary>
        /// Rows are mapped to respondent ids from column 0 before any deletion. Grid row numbers
        /// shift once respondents are removed.
        /// </summary>
        private void DeleteRows(ICollection<int> selectedRows)
        {
            // For example, two rows give "2 respondents" and one gives "1 respondent".
            DialogResult res = JintMethods.ShowMessageBox(this,
                "Are you sure you want to delete " + selectedRows.Count
                + " respondent" + ((selectedRows.Count == 1) ? "" : "s") + " from the accumulated data?", JintMethods.DlgDefaultTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (res == DialogResult.Yes)
            {}
            else if (res == DialogResult.No)
            {
                return;
            }

            // The flag is set before any work, so a failing delete still counts as an unsaved
            // change.
            m_bChangesMade = true;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.SetViewEditUI(false);
                // Column 0 holds the respondent id. For example, a selected row whose column 0
                // shows 1042 deletes respondent 1042.
                List<long> list = selectedRows.Select(row => Convert.ToInt64(fpsStudyData_Sheet.Cells[row, 0].Value)).ToList();
                RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;
                // The deletion is committed as one transaction and then the file is vacuumed.
                database.BeginTransaction();
                database.DeleteRespondents(list.ToArray());
                database.Commit();
                database.Vacuum();
                fpsStudyData_Sheet.ClearSelection();
                // Row events are raised from the bottom up for the same reason as columns:
                // removing row 7 before row 3 keeps 3 valid.
                foreach (int row in selectedRows.Reverse())
                {
                    database.FireRowDeleted(row);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.SetViewEditUI(true);
            }
        }

        /// <summary>
        /// With no other option checked, the web server source is returned, matching the default in
        /// Load.
        /// </summary>
        private int GetAccumulatMethod()
        {

            // The checks run in a fixed order. Only one radio button in the group can be checked,
            // so the order matters only when none is checked.
            if (optLocalFiles.Checked)
                return DataFileAccumulate;
            else if (optExternal.Checked)
                return ExternalAccumulate;
            else if (optPnP.Checked)
                return PaperPencilAccumulate;
            else // default
                return WebServerAccumulate;
        }

        /// <summary>
        /// The order matters. Export rows and radio states are set first, then the table becomes
        /// active and is snapshot before the grid is bound. The tab and source are restored last.
        /// </summary>
        private void DataManagementForm_Load(object sender, EventArgs e)
        {
            // The snapshot path is made once per form instance. Commit, Rollback, accumulation and
            // closing all reuse this one file.
            m_strTempDatabase = Path.GetTempFileName();

            // The Tags tell the shared Add Segment and Add Weight handler which button was
            // pressed.
            cmdAddSegment.Tag = false;
            cmdAddWeight.Tag = true;

            // Register key override for view/edit grid
            InputMap editInput = fpsStudyData.GetInputMap(InputMapMode.WhenFocused);
            editInput.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            editInput.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            InputMap populateInput = fpsStudyData.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            populateInput.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            populateInput.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            // Each row shows the job name, the export names joined with a bare comma, and a check
            // when the study lists the job as selected. Rows added later join names with a comma
            // and a space.
            dgvExportJobs.Rows.Clear();
            foreach (ExportJob oExportJob in _study.ExportManager.ExportJobs)
            {
                int i = dgvExportJobs.Rows.Add(oExportJob.JobName,
                    string.Join(",",
                        oExportJob.ExportTypes.Select(x => x.ExportName)),
                    _study.ExportManager.SelectedJobs.Contains(oExportJob.JobName));
                // Save, Edit, copy and export all read the job back from the row Tag.
                dgvExportJobs.Rows[i].Tag = oExportJob;
            }

            // With no jobs checked, the first row is only highlighted, not checked.
            if (_study.ExportManager.SelectedJobs.Count == 0 && dgvExportJobs.Rows.Count > 0)
            {
                dgvExportJobs.Rows[0].Selected = true;
            }

            // The export log starts empty and stays hidden until the first export.
            fpsExportLog_Sheet.RowCount = 0;
            txtAdminModuleURL.Text = _study.DownloadData.AdminModuleURL;
            // The handler is also called directly, so the admin-module inputs are enabled and the
            // others disabled even if no CheckedChanged event fires.
            optAdminModule.Checked = true;
            optFromWebData_CheckedChanged(optAdminModule, EventArgs.Empty);
            // The answer-type boxes are shown only for exercise kinds the study has.
            fraCva.Visible = CVAPnPEnabled;
            optCvaAnsCardNumbers.Visible = CVAPnPEnabled;
            optCvaAnsRating.Visible = CVAPnPEnabled;
            fraMaxDiff.Visible = MXDPnPEnabled;
            optMaxDiffAnsAlternatives.Visible = MXDPnPEnabled;
            optMaxDiffAnsItemNumbers.Visible = MXDPnPEnabled;
            lblMaxDiffAlternativesExample.Visible = MXDPnPEnabled;
            // The two MaxDiff options are set from the study's stored choice.
            optMaxDiffAnsAlternatives.Checked = !_study.MaxDiffManager.AccumulateByItemNumbers;
            optMaxDiffAnsItemNumbers.Checked = _study.MaxDiffManager.AccumulateByItemNumbers;
            // When no CVA exercises exist, the MaxDiff box moves into the CVA box's place so no
            // gap is left.
            fraMaxDiff.Location = CVAPnPEnabled ? fraMaxDiff.Location : fraCva.Location;

            // The panel shrinks to 250 with neither exercise kind and to 350 with only one. The
            // Get Data button moves to 8 pixels below the panel.
            if (!CVAPnPEnabled && !MXDPnPEnabled)
            {
                // Both sizes keep the panel's width and change only its height.
                panelAccumulate.Size = new Size(panelAccumulate.Size.Width, 250);
                cmdAccumulate.Location = new Point(cmdAccumulate.Location.X, panelAccumulate.Location.Y
                                                                             + panelAccumulate.Height + 8);
            }
            else if (!CVAPnPEnabled || !MXDPnPEnabled)
            {
                panelAccumulate.Size = new Size(panelAccumulate.Size.Width, 350);
                cmdAccumulate.Location = new Point(cmdAccumulate.Location.X, panelAccumulate.Location.Y
                                                                             + panelAccumulate.Height + 8);
            }
            // The paper-and-pencil option is disabled when the study has no CBC, CVA or MaxDiff
            // exercise. Its inputs start off until it is checked.
            optPnP.Enabled = PnPEnabled;
            SetPnPControls(false);

            // Calling the handler directly fills the example label for the initial choice. Setting
            // Checked to its current value raises no event.
            if (optMaxDiffAnsAlternatives.Checked)
            {
                optMaxDiffAnsAlternatives_CheckedChanged(optMaxDiffAnsAlternatives, EventArgs.Empty);
            }
            else
            {
                optMaxDiffAnsItemNumbers_CheckedChanged(optMaxDiffAnsItemNumbers, EventArgs.Empty);
            }

            // From here on every part of the form, and other code that reads the static property,
            // uses this table.
            RespondentsDataTable.ActiveRespondentsDataTable = _respondentsDataTable;
            // The first snapshot is taken before any edit, so discarding changes before any save
            // returns to the state the form opened with. The overwrite flag is needed because
            // GetTempFileName has already created an empty file here.
            File.Copy(RespondentsDataTable.ActiveRespondentsDataTable.FileName, m_strTempDatabase, true);

            // The sheet uses the table directly as its data model, so cell edits write straight to
            // the table.
            fpsStudyData_Sheet.Models.Data = RespondentsDataTable.ActiveRespondentsDataTable;

            // The find list starts in schema order and unsorted. cmdFindColumn_Click marks it as
            // loaded after the dialog is shown.
            m_findColumn = new dlgFindQuestion()
            {
                FindLabel  = "Find Field",
                Text       = "Find Field",
                Questions = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList()
            };

            // A caller that set AccumulateMethod opens on the form's current tab with that source.
            // Otherwise the saved tab and source are restored.
            if (AccumulateMethod == -1)
            {
                // SelectTab takes the saved tab name. The saved source then takes the place of the
                // -1.
                tabControl.SelectTab(m_strLoadTab);
                AccumulateMethod = m_intLoadAccumulate;
            }

            // Called once by hand to set the help topic and AcceptButton for the starting tab,
            // since selecting it may not raise the event.
            tabControl_SelectedIndexChanged(null, EventArgs.Empty);
            // Checking a radio button raises its CheckedChanged, which sets which inputs are
            // enabled.
            switch (AccumulateMethod)
            {
                case DataFileAccumulate:
                    optLocalFiles.Checked = true;
                    break;

                case ExternalAccumulate:
                    optExternal.Checked = true;
                    break;

                // A saved paper-and-pencil choice falls back to the web server when the study no
                // longer has CBC, CVA or MaxDiff exercises.
                case PaperPencilAccumulate:
                    if (PnPEnabled)
                    {
                        optPnP.Checked = true;
                    }
                    else
                    {
                        optAdminModule.Checked = true;
                    }
                    break;

                default:
                    optAdminModule.Checked = true;
                    break;
            }

            // Each button starts 10 pixels right of the previous one, after AutoSize has set its
            // width. For example, an Add button ending at 92 puts Edit at 102.
            cmdEditJob.Left = cmdAddJob.Right + 10;
            cmdDeleteJob.Left = cmdEditJob.Right + 10;
        }

        /// <summary>
        /// Closing is refused while a background load or an export runs, because both still use the
        /// table and the grid.
        /// </summary>
        private void DataManagementForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling here leaves everything open, with no prompt shown.
            if (m_bLoading || m_bExporting)
            {
                e.Cancel = true;
                return;
            }


            // Discarding on close copies the snapshot back over the live file before it is closed.
            Action discardAction = Rollback;
            // Choosing to keep editing sets e.Cancel and returns false, so nothing below runs and
            // the database stays open.
            bool canClose = DataNeedsSaving(
                () =>
                {
                    // Saving on close hides the grid and refreshes the snapshot. The snapshot is
                    // deleted a few steps later.
                    SetViewEditUI(false);
                    SaveDbChanges();
                }, discardAction, () => { e.Cancel = true; });

            if (!canClose)
                return;

            // The table is closed before the snapshot is deleted. Save then writes the export grid
            // back to the study.
            if (RespondentsDataTable.ActiveRespondentsDataTable != null)
                RespondentsDataTable.ActiveRespondentsDataTable.Close();

            // The snapshot is deleted after the table is closed, whatever the user chose.
            File.Delete(m_strTempDatabase);
            // The job grid and the URL and MaxDiff choices are written to the study last.
            Save();

            // The table is disposed and the static active reference is cleared, so no other form
            // sees a closed table.
            if (RespondentsDataTable.ActiveRespondentsDataTable != null)
            {
                RespondentsDataTable.ActiveRespondentsDataTable.Dispose();
                RespondentsDataTable.ActiveRespondentsDataTable = null;
            }

            // The find dialog is kept for the form's lifetime, so it is disposed here.
            if (m_findColumn != null)
                m_findColumn.Dispose();
        }

        /// <summary>
        /// Each source handler turns on only its own inputs. Every handler calls all four setters,
        /// so no earlier source's inputs stay enabled.
        /// </summary>
        private void optFromWebData_CheckedChanged(object sender, EventArgs e)
        {
            SetAdminModuleControls(true);
            SetLocalControls(false);
            SetExternalControls(false);
            SetPnPControls(false);
        }

        private void optLocalFiles_CheckedChanged(object sender, EventArgs e)
        {
            SetAdminModuleControls(false);

            SetLocalControls(true);
            SetExternalControls(false);
            SetPnPControls(false);
        }

        private void optExternal_CheckedChanged(object sender, EventArgs e)
        {
            SetAdminModuleControls(false);
            SetLocalControls(false);
            SetExternalControls(true);
            SetPnPControls(false);
        }

        private void optPnP_CheckedChanged(object sender, EventArgs e)
        {
            SetAdminModuleControls(false);
            SetLocalControls(false);
            SetExternalControls(false);

            SetPnPControls(true);
        }

        /// <summary>
        /// The first filter pair lists all three extensions, so a mix of types can be picked at
        /// once. The later pairs narrow to one type each.
        /// </summary>
        private void cmdBrowseLocal_Click(object sender, EventArgs e)
        {
            OpenAccumulateDialog(
                "Lighthouse Studio Data Files (*.csv,*.sqlite,*.dat)|*.csv;*.dat;*.sqlite|Comma Separated Value files (*.csv)|*.csv|CAPI Data files (*.sqlite)|*.sqlite|Dat.Dat for version 7 or earlier (*.dat)|*.dat",
                txtLocalFiles);
        }

        private void cmdBrowseExternal_Click(object sender, EventArgs e)
        {
            OpenAccumulateDialog(
                "Lighthouse Studio Data Files (*.csv,*.sqlite,*.dat)|*.csv;*.dat;*.sqlite|Comma Separated Value files (*.csv)|*.csv|CAPI Data files (*.sqlite)|*.sqlite|Dat.Dat for version 7 or earlier (*.dat)|*.dat",
                txtExternal);
        }

        private void cmdBrowsePnP_Click(object sender, EventArgs e)
        {
            // Paper-and-pencil data is offered only as CSV.
            OpenAccumulateDialog("Comma Separated Value files (*.csv)|*.csv", txtPnP);
        }

        private void cmdAccumulate_Click(object sender, EventArgs e)
        {
            // The progress form is made before verification because the verifiers store it as the
            // accumulator callback.
            var oaccumulateForm = new TextProgressForm();
            AccumulateBase oAccumulate = null;

            // A failed check returns without touching the snapshot or the table.
            if (VerifyAccumulate(ref oAccumulate, oaccumulateForm))
            {
                // The old snapshot goes before accumulating. A new one is copied from the rebuilt
                // database below, and that copy has no overwrite flag.
                File.Delete(m_strTempDatabase);

                // The same table object is closed here and reopened below, so every holder of the
                // active reference sees the rebuilt data.
                RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;

                string strFile = database.FileName;
                // Prepare to accumulate
                database.Close();

                // The accumulator gets the upload symbols only after it passes verification.
                oAccumulate.UploadSymbols = _uploadSymbols;

                oaccumulateForm.ProgressBarStyle = ProgressBarStyle.Continuous;
                oaccumulateForm.Text = "Accumulating respondent data";

                // The dialog runs Accumulate while it is open. The table stays closed until the
                // dialog returns.
                oaccumulateForm.Action = oAccumulate.Accumulate;

                JintMethods.ShowDialog(oaccumulateForm, this);
                oaccumulateForm.Dispose();

                // A run that added respondents marks the view/edit grid as stale, so the next
                // visit to that tab reloads it. A run that added none leaves the current flag as
                // it is.
                m_bViewEditHasNotLoaded |= oAccumulate.AccumulatedRespondents;
                // Accumulation may register a new NameManager listener, so the study takes
                // whatever instance is registered now.
                this._study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                // The rebuilt file is reopened at the same path before the new snapshot is copied
                // from it.
                database.OpenCreateIfNotExist(strFile, false, true);

                // commit
                File.Copy(strFile, m_strTempDatabase);

                // The column list was rebuilt unsorted, so it must no longer be treated as sorted
                // for binary search.
                m_findColumn.LoadedPreviously = false;
                // The find list is rebuilt from the new schema, in schema order.
                m_findColumn.Questions = database.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();

                // Listeners are told that all data changed once the table is open again.
                database.FireAllDataUpdate();

                // A study with no jobs gets a default job. It exports every schema column except
                // sys_RespNum to CSV, numbered by sys_RespNum, and is checked for export.
                if (_study.ExportManager.ExportJobs.Count == 0)
                {
                    var job = new ExportJob()
                    {
                        JobName = "ExportAll",
                        LicenseManager = _licenseManager,
                        ExportTypes = new List<ExportType>()
                        {
                            new ExportStandard()
                            {
                                ExportName = "CsvAllFields",
                                ExportFields =
                                    database.Schema.Columns.Cast<DataColumn>().
                                        Where(c => c.ColumnName != "sys_RespNum").Select(x => x.ColumnName).ToList(),
                                ExportFileTypes = Modules.EMaskedExportFileTypes.Enum.CSV
                            }
                        },
                        RespondentNumbering = "sys_RespNum"
                    };

                    // The default job is added to the study at once and to the grid, and it is
                    // checked for export.
                    _study.ExportManager.ExportJobs.Add(job);
                    _study.ExportManager.SelectedJobs.Add(job.JobName);
                    // The row shows the job name, the export names joined with a comma and a
                    // space, and a checked Export box.
                    int i = dgvExportJobs.Rows.Add(job.JobName, string.Join(", ", job.ExportTypes.Select(x => x.ExportName)), true);
                    dgvExportJobs.Rows[i].Tag = job;
                }
            }
        }

        /// <summary>
        /// The position-numbers example pairs codes 1, 2 and 3 with items 2, 7 and 5, so a code
        /// gives a position in the shown list.
        /// </summary>
        private void optMaxDiffAnsAlternatives_CheckedChanged(object sender, EventArgs e)
        {
            if (optMaxDiffAnsAlternatives.Checked && MXDPnPEnabled)
            {
                lblMaxDiffAlternativesExample.Text = "Example: Code Item" + Environment.NewLine +
                                                "           1   Item 2" + Environment.NewLine +
                                                "           2   Item 7" + Environment.NewLine +
                                                "           3   Item 5";
            }
            else
            {
                // The label is cleared only from this handler. The item-numbers handler never
                // clears it.
                lblMaxDiffAlternativesExample.Text = "";
            }
        }

        /// <summary>
        /// The item-numbers example uses each item's own number as its code: 2, 7 and 5.
        /// </summary>
        private void optMaxDiffAnsItemNumbers_CheckedChanged(object sender, EventArgs e)
        {
            if (optMaxDiffAnsItemNumbers.Checked && MXDPnPEnabled)
            {
                lblMaxDiffAlternativesExample.Text = "Example: Code Item" + Environment.NewLine +
                                                     "           2   Item 2" + Environment.NewLine +
                                                     "           7   Item 7" + Environment.NewLine +
                                                     "           5   Item 5";
            }
        }

        /// <summary>
        /// F1 opens the topic the current tab set, and the event is marked handled so no parent
        /// handles it again.
        /// </summary>
        private void DataManagementForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Set by tabControl_SelectedIndexChanged to the topic for the current tab.
        /// </summary>
        public string HelpContextId { get; set; }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region View/Edit Data Tab

        /// <summary>
        /// Deletes every fully selected row after confirmation, or beeps when none is selected.
        /// </summary>
        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            // The selection is turned into a list once, so Any and DeleteRows read the same rows.
            IEnumerable<int> selRows = fpsStudyData_Sheet.GetSelectedRows();
            var rows = selRows as List<int> ?? selRows.ToList();
            if (rows.Any() == false)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            DeleteRows(rows);
        }

        private void cmdDeleteCol_Click(object sender, EventArgs e)
        {
            // Any selected range counts, whatever its shape. GetSelectionColumns then turns the
            // ranges into column indices.
            CellRange[] oSelections = fpsStudyData_Sheet.GetSelections();
            if (oSelections.Length < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            SortedSet<int> columnList = GetSelectionColumns(oSelections);
            DeleteColumns(columnList);
        }

        private void cmdAddMerged_Click(object sender, EventArgs e)
        {
            // Adding a column needs at least one row and one column in the grid.
            if (fpsStudyData_Sheet.Rows.Count == 0 || fpsStudyData_Sheet.Columns.Count == 0)
            {
                JintMethods.ShowMessageBox(this, "Please accumulate some data before adding merged variables.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;
            // The dialog gets the existing merged names, ignoring case.
            using (var oForm = new AddVariableForm
            {
                MergedNames = new HashSet<string>(database.MergedVariableNames, StringComparer.OrdinalIgnoreCase)
            })
            {
                if (oForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The flag is set only after the user confirmed the dialog.
                m_bChangesMade = true;
                // This transaction is opened before the dialog runs the action and is committed
                // after the dialog closes.
                database.BeginTransaction();
                var oEditVariableForm = new TextProgressForm
                {
                    Text = "Adding column to respondents",
                    Label = "Please be patient, this may take a while",
                    ProgressBarStyle = ProgressBarStyle.Continuous,
                    Action = () =>
                    {
                        database.AddMergedVariable(oForm.Variable);

                        // Handle question list changes
                        if (m_findColumn.LoadedPreviously)
                        {
                            // When the name is missing, BinarySearch returns the complement of the
                            // insertion point. For example, with ["A", "C"] and "B" it returns -2,
                            // and ~(-2) is 1.
                            var index = m_findColumn.Questions.BinarySearch(oForm.Variable.Name, new NaturalStringComparer());
                            index = ~index;
                            // An insertion point equal to the count means the name sorts last, so
                            // it is appended.
                            if (m_findColumn.Questions.Count == index)
                                m_findColumn.Questions.Add(oForm.Variable.Name);
                            else
                                m_findColumn.Questions.Insert(index, oForm.Variable.Name);
                        }
                        else
                            m_findColumn.Questions.Add(oForm.Variable.Name);
                    }
                };
                database.Reporter = oEditVariableForm;
                JintMethods.ShowDialog(oEditVariableForm, this);
                oEditVariableForm.Dispose();
                database.Reporter = null;
                // The transaction opened before the dialog is committed only after the dialog
                // closes, then listeners are told that all data changed.
                database.Commit();
                database.FireAllDataUpdate();
                // The refresh runs asynchronously. A task waits for it and then scrolls to the new
                // column, which is always added last, so the scroll only happens after the grid
                // shows it.
                IAsyncResult refreshResult = this.RefreshData();
                // Waiting happens on a separate task, so the UI thread is free to run the load's
                // own Invoke calls.
                Task.Factory.StartNew(() =>
                                          {
                                              refreshResult.AsyncWaitHandle.WaitOne();
                                              // Scroll to added column
                                              this.Invoke(new Action(() =>
                                              {
                                                  fpsStudyData_Sheet.ActiveRowIndex = 0;
                                                  fpsStudyData_Sheet.ActiveColumnIndex = fpsStudyData_Sheet.ColumnCount - 1;
                                                  fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                                              }));
                                          });
            }
        }

        private void cmdAddSegment_Click(object sender, EventArgs e)
        {
            // The Tag set in DataManagementForm_Load tells the shared handler apart: false for Add
            // Segment, true for Add Weight.
            var isWeight = (bool)((Button)sender).Tag;
            if (fpsStudyData_Sheet.Rows.Count == 0 || fpsStudyData_Sheet.Columns.Count == 0)
            {
                JintMethods.ShowMessageBox(this, "Please accumulate some data before adding " + (isWeight ? "weight" : "segment") + " variables.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // The schema of the active table is shown to the dialog for building the segment or
            // weight expression.
            RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;
            // The dialog edits a clone of the filters, so a cancelled dialog leaves the study
            // filters untouched. They are replaced only on OK.
            FilterManager tempFilterManager = _study.FilterManager.Clone();
            using (var oForm = new AddSegmentVariableForm(_dialogService, _licenseManager)
            {
                FilterManager = tempFilterManager,
                IsWeight = isWeight,
                Schema = database.Schema
            })
            {
                if (oForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                m_bChangesMade = true;
                // The edited filter copy replaces the study's filters once OK is pressed.
                _study.FilterManager = oForm.FilterManager;

                string error = "";
                var oEditVariableForm = new TextProgressForm
                {
                    Text = "Adding column to respondent data",
                    Label = "Please be patient, this may take some time.",
                    ProgressBarStyle = ProgressBarStyle.Continuous,
                    Action = () =>
                    {
                        // Here the transaction opens inside the action, unlike the merged-variable
                        // add.
                        database.BeginTransaction();
                        database.AddSegmentVariable(oForm.Variable);
                        // The error is read before Commit so it is shown after the progress dialog
                        // closes, then cleared on the table.
                        error = database.LastError;
                        database.Commit();

                        // Handle question list changes
                        if (m_findColumn.LoadedPreviously)
                        {
                            var index = m_findColumn.Questions.BinarySearch(oForm.Variable.Name, new NaturalStringComparer());
                            index = ~index;
                            if (m_findColumn.Questions.Count == index)
                                m_findColumn.Questions.Add(oForm.Variable.Name);
                            else
                                m_findColumn.Questions.Insert(index, oForm.Variable.Name);
                        }
                        else
                            m_findColumn.Questions.Add(oForm.Variable.Name);
                    }
                };
                // Progress goes to this dialog only while it runs. The reporter is cleared after
                // it is disposed.
                database.Reporter = oEditVariableForm;
                JintMethods.ShowDialog(oEditVariableForm, this);
                oEditVariableForm.Dispose();
                database.Reporter = null;
                database.FireAllDataUpdate();
                if (error.Length > 0)
                {
                    MessageBox.Show(error, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    // The error is shown with a plain message box and then cleared on the table.
                    database.ClearLastError();
                }

                IAsyncResult refreshResult= this.RefreshData();
                Task.Factory.StartNew(() =>
                                          {
                                              refreshResult.AsyncWaitHandle.WaitOne();
                                              // Scroll to added column
                                              this.Invoke(new Action(() =>
                                              {
                                                  fpsStudyData_Sheet.ActiveRowIndex = 0;
                                                  fpsStudyData_Sheet.ActiveColumnIndex = fpsStudyData_Sheet.ColumnCount - 1;
                                                  fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
                                              }));
                                          });
            }
        }

        /// <summary>
        /// Cut edits the database through the grid. The bulk update and transaction are always
        /// closed in finally, even if the clipboard operation throws.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            // Cut needs a selection, or the user only hears a beep.
            if (fpsStudyData_Sheet.GetSelections().Length < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;
            try
            {
                // The clipboard cut writes empty values into the table through the sheet's data
                // model, inside a transaction and a bulk update.
                database.BeginTransaction();
                database.BeginBulkUpdateRespondent();
                fpsStudyData_Sheet.ClipboardCut();
            }
            finally
            {
                database.EndBulkUpdateRespondent();
                database.Commit();
                // The file is vacuumed after each cut, whatever the cut removed.
                database.Vacuum();
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (fpsStudyData_Sheet.GetSelections().Length < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Copy reads cells only, so it needs no transaction or commit.
            fpsStudyData_Sheet.ClipboardCopy();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Paste needs at least one row and column to paste into. Apart from that it is bracketed
        /// the same way as cut.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            // Paste needs a non-empty grid but no selection.
            if (fpsStudyData_Sheet.RowCount == 0 || fpsStudyData_Sheet.ColumnCount == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            RespondentsDataTable database = RespondentsDataTable.ActiveRespondentsDataTable;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                database.BeginTransaction();
                database.BeginBulkUpdateRespondent();
                fpsStudyData_Sheet.ClipboardPaste();
            }
            finally
            {
                database.EndBulkUpdateRespondent();
                database.Commit();
                database.Vacuum();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A cancelled dialog also marks the list as loaded, because showing it once is what sorts
        /// its question list.
        /// </summary>
        private void cmdFindColumn_Click(object sender, EventArgs e)
        {
            // The active table is read before the dialog, to check the chosen name against its
            // schema.
            var database = RespondentsDataTable.ActiveRespondentsDataTable;
            if (JintMethods.ShowDialog(m_findColumn, this) != DialogResult.OK)
            {
                m_findColumn.LoadedPreviously = true;
                return;
            }
            m_findColumn.LoadedPreviously = true;

            // A blank name after OK does nothing.
            if (string.IsNullOrWhiteSpace(m_findColumn.QuestionName))
            {
                return;
            }
            // A name that is not a column is ignored without any message.
            if (database.Schema.Columns.Contains(m_findColumn.QuestionName))
			{
                // The column's schema ordinal is also its sheet index, because the sheet is bound
                // to the table.
                fpsStudyData_Sheet.ActiveColumnIndex = database.Schema.Columns[m_findColumn.QuestionName].Ordinal;
                fpsStudyData.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
			}
        }

        /// <summary>
        /// Save Changes only refreshes the snapshot, so discarding afterwards returns to this
        /// point.
        /// </summary>
        private void cmdSaveChanges_Click(object sender, EventArgs e)
        {
            SaveDbChanges();
        }

        /// <summary>
        /// Any tab switch first asks about unsaved grid edits. If the user chooses to keep editing,
        /// the handler reselects the view/edit tab with the programmatic flag set. That nested
        /// SelectedIndexChanged then skips the prompt instead of asking again.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Discarding restores the snapshot, tells listeners all data changed and redraws
            // column styles before the dirty flag is cleared.
            Action discardAction = delegate
            {
                // Rollback reopens the table from the snapshot. The grid is restyled at once, with
                // no background reload.
                Rollback();
                RespondentsDataTable.ActiveRespondentsDataTable.FireAllDataUpdate();
                UpdateViewDataTab();
                m_bChangesMade = false;
            };
            // The prompt is skipped during a programmatic switch, so reselecting the tab after
            // keep editing never asks twice.
            bool canChange = m_bProgrammicTabChange || DataNeedsSaving(delegate
            {
                cmdSaveChanges_Click(cmdSaveChanges, EventArgs.Empty);

            }, discardAction, delegate
            {
                // Keep editing moves the user back to the view/edit tab, with the flag set around
                // that nested switch.
                m_bProgrammicTabChange = true;
                tabControl.SelectTab(tabViewEditData);
                m_bProgrammicTabChange = false;
            });
            if (canChange)
            {
                // AcceptButton is cleared on every switch, so Enter starts Get Data only while the
                // accumulate tab is shown.
                AcceptButton = null;
                switch (tabControl.SelectedIndex)
                {
                    case AccumulateTab:
                        // AcceptButton is set only for a switch made by the user, so Enter runs
                        // Get Data only there.
                        if (!m_bProgrammicTabChange)
                        {
                            AcceptButton = cmdAccumulate;
                        }
                        HelpContextId = "HID_WEB_Accumulate";
                        break;

                    case ViewDataTab:

                        // The grid loads at most once until something marks it stale. A
                        // programmatic switch never starts a load.
                        if (!m_bProgrammicTabChange && m_bViewEditHasNotLoaded)
                        {
                            // The load is started without waiting, and the loading label shows
                            // until it finishes.
                            RefreshData();
                        }
                        HelpContextId = "EditingData";
                        break;

                    case ExportTab:

                        HelpContextId = "ExportJobSettings";
                        break;
                }
            }
        }
        #endregion

        #region Export Tab

        /// <summary>
        /// Default names are "Job", then "Job1", "Job2" and so on, skipping names already in the
        /// grid, ignoring case.
        /// </summary>
        private void cmdAddJob_Click(object sender, EventArgs e)
        {
            // A table with no columns has nothing to export, so no job can be added.
            if (RespondentsDataTable.ActiveRespondentsDataTable.ColumnCount == 0)
            {
                JintMethods.ShowMessageBox(this, "There is no respondent data to export. Please accumulate respondent data.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            // The dialog works on a registered clone of the NameManager. On OK the registered
            // instance becomes the study's. On cancel the clone is unregistered and the original
            // is registered again.
            _study.NameManager.Unregister();
            // The clone is registered in place of the study's NameManager and goes into the
            // dialog's edits.
            _study.NameManager.Clone().Register();
            // The used names come from the grid's first cell, ignoring case.
            var usedNames = new HashSet<string>(dgvExportJobs.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value), StringComparer.OrdinalIgnoreCase);

            // For existing names {"job", "Job1"}, "Job" is taken regardless of case, so the loop
            // stops at 2 and the default becomes "Job2".
            string strJobName = "Job";

            if (usedNames.Contains(strJobName))
            {
                int newCount = 1;
                for (; usedNames.Contains(strJobName + newCount); ++newCount)
                {}
                strJobName += newCount;
            }
            // The editor gets the cached column list and a clone of the study filters, so
            // cancelling leaves both unchanged.
            using (var oForm = new ExportJobForm(_dialogService, _licenseManager, this.GetColumns())
            {
                FilterManager = this._study.FilterManager.Clone(),
                ExportJob =
                    new ExportJob()
                    {
                        JobName = strJobName,
                        RespondentNumbering = "sys_RespNum",
                        LicenseManager = _licenseManager
                    },
                UsedNames = usedNames,
                UploadSymbols = _uploadSymbols
            })
            {

                if (oForm.ShowDialog(this) == DialogResult.OK)
                {
                    // The registered clone becomes the study's NameManager, keeping any names the
                    // dialog added.
                    this._study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                    _study.FilterManager = oForm.FilterManager;
                    // A new job is added checked for export, then highlighted and scrolled into
                    // view.
                    int i = dgvExportJobs.Rows.Add(oForm.ExportJob.JobName, string.Join(", ", oForm.ExportJob.ExportTypes.Select(x => x.ExportName)), true);
                    dgvExportJobs.Rows[i].Tag = oForm.ExportJob;
                    dgvExportJobs.Rows[i].Selected = true;
                    dgvExportJobs.FirstDisplayedScrollingRowIndex = i;
                }
                else
                {
                    // On cancel the clone is dropped and the study's own NameManager is registered
                    // again.
                    GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
                    _study.NameManager.Register();
                }
            }
        }

        private void cmdEditJob_Click(object sender, EventArgs e)
        {
            if (RespondentsDataTable.ActiveRespondentsDataTable.ColumnCount == 0)
            {
                JintMethods.ShowMessageBox(this, "There is no respondent data to export. Please accumulate respondent data.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // Editing needs exactly one highlighted row. Zero and several rows each get their own
            // message.
            if (dgvExportJobs.SelectedRows.Count == 0)
            {
                JintMethods.ShowMessageBox(this, "Please select a job to edit.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            else if (dgvExportJobs.SelectedRows.Count > 1)
            {
                JintMethods.ShowMessageBox(this, "Please select only one job to edit.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            _study.NameManager.Unregister();
            _study.NameManager.Clone().Register();

            // The job being edited is left out of the used names, so keeping its own name is
            // allowed.
            var usedNames = new HashSet<string>(dgvExportJobs.Rows.Cast<DataGridViewRow>().Where(r => !r.Selected)
                .Select(r => (string)r.Cells[0].Value), StringComparer.OrdinalIgnoreCase);
            // The editor gets a clone of the job, so cancelling leaves the row's job unchanged.
            using (var oForm = new ExportJobForm(_dialogService, _licenseManager, GetColumns())
            {
                FilterManager = _study.FilterManager.Clone(),
                ExportJob = ((ExportJob)dgvExportJobs.SelectedRows[0].Tag).Clone(),
                UsedNames = usedNames,
                UploadSymbols = _uploadSymbols
            })
            {
                if (oForm.ShowDialog(this) == DialogResult.OK)
                {
                    this._study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                    _study.FilterManager = oForm.FilterManager;
                    // On OK the edited clone replaces the row's job, and the name and export cells
                    // are refreshed.
                    dgvExportJobs.SelectedRows[0].Tag = oForm.ExportJob;
                    dgvExportJobs.SelectedRows[0].Cells[0].Value = oForm.ExportJob.JobName;
                    dgvExportJobs.SelectedRows[0].Cells[1].Value = string.Join(", ", oForm.ExportJob.ExportTypes.Select(x => x.ExportName));
                }
                else
                {
                    GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
                    _study.NameManager.Register();
                }
            }
        }
        /// <summary>
        /// Null until the first GetColumns call. The export editors and export runs then share this
        /// one list.
        /// </summary>
        private List<DataColumn> _columnsCached = null;

        /// <summary>
        /// The list is built once per form and not rebuilt after accumulating or editing columns.
        /// It starts with a sequential number column that is not in the schema, then schema
        /// columns, then analysis columns.
        /// </summary>
        private IList<DataColumn> GetColumns()
        {
            if (_columnsCached == null)
            {
                _columnsCached = new List<DataColumn>();
                // The sequential number column is created here only for the list. It is not part
                // of the schema, and numbering checks treat its name as a special case.
                _columnsCached.Add(new DataColumn("sys_SequentialRespNum", typeof(long)));
                _columnsCached.AddRange(_respondentsDataTable.Schema.Columns.Cast<DataColumn>());
                // Analysis columns follow the schema columns, so the schema keeps its order at the
                // front after the sequential column.
                _columnsCached.AddRange(_respondentsDataTable.GenerateAnalysisColumnNames());
            }
            return _columnsCached;
        }

        private void cmdDeleteJob_Click(object sender, EventArgs e)
        {
            // Delete needs at least one highlighted row.
            if (dgvExportJobs.SelectedRows.Count == 0)
            {
                JintMethods.ShowMessageBox(this, "Please select jobs to delete.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            string strMsg = "Are you sure you would like to delete ";
            // For example, three rows give "all 3 selected jobs?".
            if (dgvExportJobs.SelectedRows.Count == 1)
            {
                strMsg += "the selected job?";
            }
            else
            {
                strMsg += "all " + dgvExportJobs.SelectedRows.Count + " selected jobs?";
            }

            // Only No cancels. A dialog closed any other way goes on to delete.
            if (JintMethods.ShowMessageBox(this, strMsg, JintMethods.DlgDefaultTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)
                == DialogResult.No)
            {                
                return;
            }

            // Rows are removed from the highest index down so the remaining indices stay valid.
            // For example, removing {1,4} takes 4 first.
            foreach (int index in dgvExportJobs.GetSelectedRowIndices().Reverse())
            {
                dgvExportJobs.Rows.RemoveAt(index);
            }
            // Any selection left after the removals is cleared.
            foreach (DataGridViewRow row in dgvExportJobs.SelectedRows.Cast<DataGridViewRow>())
            {
                row.Selected = false;
            }
        }

        /// <summary>
        /// Runs the checked jobs one after another on the UI thread. SendMessage and SendProgress
        /// pump messages so the log can repaint. The export flag blocks closing while this runs,
        /// and finally turns the buttons back on and clears the shared symbol table.
        /// </summary>
        private void cmdExportData_Click(object sender, EventArgs e)
        {
            // With no jobs at all the user is told to create one. With jobs but none checked, the
            // next check catches it.
            if (dgvExportJobs.Rows.Count == 0 )
            { 
                JintMethods.ShowMessageBox(this, "Please create jobs to export.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // One open-folder button type is shared by the Open cell of every successful export
            // row.
            var oButtonType = new ButtonCellType { Picture = Resources.folder_open_32};

            bool bSelected = false;
            // The loop stops at the first checked row. The check is read as the increment step, so
            // bSelected reflects row i before i moves on.
            for (int i = 0; i < dgvExportJobs.Rows.Count && !bSelected; bSelected = (bool) dgvExportJobs.Rows[i].Cells[2].Value, ++i)
            {}

            // The run goes ahead only when at least one job row is checked.
            if (!bSelected)
            {
                JintMethods.ShowMessageBox(this, "Please check jobs to export.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            RespondentsDataTable oDatabase = RespondentsDataTable.ActiveRespondentsDataTable;
            // A table without data stops the run before the log is cleared.
            if (!oDatabase.HasData)
            {
                JintMethods.ShowMessageBox(this, "There is no respondent data to export. Please accumulate respondent data.", JintMethods.DlgDefaultTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Each run starts with an empty log, so the rows describe only this run.
            fpsExportLog_Sheet.RowCount = 0;

            try
            {
                m_bExporting = true;
                this.SetExportUI(false);
                // Resetting Overwrite to None makes the first file clash in this run ask again
                // instead of reusing an earlier answer.
                _study.ExportManager.Overwrite = DialogResult.None;
                fpsExportLog.Visible = true;

                // The variable data type table starts empty and is passed to the shared symbol
                // table.
                Hashtable oVariableDataType = new Hashtable();

                SymbolTable oFunctionsSymbolTable = ScriptMethods.GetAnalysisFunctionSymbolTable();
                SymbolTable oVariablesSymbolTable = ScriptMethods.GetAnalysisVariableSymbolTable(_dataInfos);

                // Export types evaluate expressions against this process-wide symbol table, so it
                // must be in place before any DoExport. It is cleared in finally.
                SymbolTables.ActiveSymbolTable = new SymbolTables(oVariableDataType, oFunctionsSymbolTable,
                    oVariablesSymbolTable);

                // Export types report through this adapter, which forwards to this form's
                // SendMessage and SendProgress and to its empty title handler.
                DelegateReportProgress oProgressReporter = new DelegateReportProgress();
                oProgressReporter.SendMessageAction += SendMessage;
                oProgressReporter.SendProgressAction += SendProgress;
                oProgressReporter.SendTitleMessageAction += SendTitleMessage;
                // One view object is reused for every job. Each job resets its numbering and
                // filter before use.
                RespondentsDataView oPerlData = new RespondentsDataView(_licenseManager);
                oPerlData.Reporter = this;

                // Checked jobs run in grid order.
                foreach (DataGridViewRow oRow in dgvExportJobs.Rows.Cast<DataGridViewRow>().Where(r => (bool)r.Cells[2].Value))
                {
                    ExportJob oExportJob = (ExportJob) oRow.Tag;
                    
                    // Each job starts at the next free log row. A job always writes its first row
                    // here.
                    m_iCurrentEditRow = fpsExportLog_Sheet.RowCount;

                    // A job whose filter logic has errors gets one failed row and no export.
                    // Warnings from the check are added to each export's status later.
                    if (_study.FilterManager.VerifyRespFilterLogic(oExportJob.RespFilter, out VerifyResultCollection verifyResults))
                    {
                        // update resp num field name
                        if (!oDatabase.Schema.Columns.Contains(oExportJob.RespondentNumbering) && !oExportJob.RespondentNumbering.Equals("sys_SequentialRespNum"))
                        {
                            // The failure row is appended at the index saved above, so it holds
                            // the job name and the message.
                            fpsExportLog_Sheet.RowCount++;
                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Value = oExportJob.JobName;
                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Locked = true;
                            FinalizeExportStatus("Failed.  The respondent numbering field '" + oExportJob.RespondentNumbering
                                                 + "' does not exist.\r\n\r\nPlease update this settings for this job to export.", JobColumn);

                        }
                        else
                        {
                            // The row index is the same value already saved. The row is appended
                            // before any message is written to it.
                            m_iCurrentEditRow = fpsExportLog_Sheet.RowCount;
                            fpsExportLog_Sheet.RowCount++;
                            SendMessage("Retrieving respondent data from database.");

                            // The numbering field name is set on the view whatever the mode.
                            oPerlData.NumberingField = oExportJob.RespondentNumbering;
                            // The numbering mode is chosen from the field name: the internal
                            // number, the generated sequential number, or any other column.
                            switch (oExportJob.RespondentNumbering)
                            {
                                case "sys_RespNum":
                                    oPerlData.Numbering = ERespondentNumbering.Enum.INTERNAL;
                                    break;

                                case "sys_SequentialRespNum":
                                    oPerlData.Numbering = ERespondentNumbering.Enum.SEQUENTIAL;
                                    break;

                                default:
                                    oPerlData.Numbering = ERespondentNumbering.Enum.OTHER;
                                    break;
                            }

                            // SetView applies the job's respondent filter to the table. Errors
                            // show up through the table's error state, not as exceptions.
                            oPerlData.SetView(oExportJob.RespFilter, oDatabase, _dialogService);
                            // A failed view ends the job with the table's own error text.
                            if (oDatabase.HasError)
                            {
                                FinalizeExportStatus("Failed. " + oDatabase.LastError, JobColumn);
                            }
                            else if (oPerlData.Count == 0 )
                            {                         
                                // An empty view fails the job and names it in its row.
                                fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Value = oExportJob.JobName;
                                fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Locked = true;
                                FinalizeExportStatus("Export failed.  The respondent filter removed all respondents or there are no respondents to export.",
                                    JobColumn);
                            }
                            else
                            {
                                // Each export type of the job gets its own log row. The first one
                                // reuses the row made for the job.
                                for (int i = 0; i < oExportJob.ExportTypes.Count; ++i)
                                {
                                    ExportType oExportType = oExportJob.ExportTypes[i];
                                    // The first export type reuses the row created for the job.
                                    // Each further type appends its own row.
                                    if (i > 0)
                                    {
                                        m_iCurrentEditRow = fpsExportLog_Sheet.RowCount;
                                        fpsExportLog_Sheet.RowCount++;
                                    }

                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Value = oExportJob.JobName;
                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Locked = true;

                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, ExportColumn].Value = oExportType.ExportName;
                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, ExportColumn].Locked = true;

                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, TypeColumn].Value
                                        = Modules.EExportJobType.EnumToString(oExportType.Type, false);
                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, TypeColumn].Locked = true;

                                    // Every export type gets the same cached column list.
                                    IList<DataColumn> oDatabaseColumns = GetColumns();
                                    // Clean receives the cached column list, which also includes
                                    // the sequential number and analysis columns.
                                    oExportType.Clean(oDatabaseColumns);

                                    // A type left with no fields after Clean fails alone, and the
                                    // other types of the job still run.
                                    if (oExportType.ExportFields.Count == 0)
                                    {
                                        FinalizeExportStatus(
                                            "Failed.  No fields were chosen.\r\n\r\nPlease select fields to export.", 1);
                                    }
                                    else
                                    {
                                        // Conjoint exports need a distinct respondent number for
                                        // every row. Duplicates fail that export only.
                                        if (IsConjoint(oExportType) && !oPerlData.HasUniqueNumbering)
                                        {
                                            FinalizeExportStatus("Failed.  " + oPerlData.UniqueNumberingError, 1);
                                        }
                                        else
                                        {
                                            // Make sure the fields chosen still exist
                                            int iDemoRespondentLimit = -1;
                                            // A field counts as having data when it is the
                                            // sequential number or matches a field information key
                                            // or an upload symbol name. For fields [Q1, Q9,
                                            // sys_SequentialRespNum] with only Q1 known,
                                            // missingColumns is [Q9].
                                            List<string> missingColumns = oExportType.ExportFields.Where(
                                                v => v != "sys_SequentialRespNum" &&
                                                     _dataInfos.IndexOf(x => x.Key == v) == -1 &&
                                                     _uploadSymbols.IndexOf(x => x.Name == v) == -1).ToList();
                                            // The export fails only when none of its fields have
                                            // data. A partial match exports what exists and lists
                                            // the rest as a warning.
                                            if (missingColumns.Count == oExportType.ExportFields.Count)
                                            {
                                                FinalizeExportStatus("Failed.  No data exists for any of the chosen fields.\r\n\r\n"
                                                    + "Please accumulate data for these fields to export.", 1);
                                                // The status cell is locked again, after the
                                                // finalize call has locked it.
                                                fpsExportLog_Sheet.Cells[m_iCurrentEditRow, StatusColumn].Locked = true;
                                                // The next export type of this job runs.
                                                continue;
                                            }

                                            if (IsConjoint(oExportType))
                                            {
                                                // Both stay null for a type outside the four cases,
                                                // which IsConjoint rules out here.
                                                IExercise exercise = null;
                                                string exerciseName = null;

                                                switch (oExportType.Type)
                                                {
                                                    case Modules.EExportJobType.Enum.ACA:
                                                        exerciseName = ((AcaAcdExport)oExportType).ExerciseName;
                                                        // Each exercise kind is found through its manager,
                                                        // which is fetched from the event manager by name.
                                                        exercise = ((IExerciseManager)GlobalVariablesSingleton.EventManager.GetListener("AcaManager")).ExerciseByName(exerciseName);
                                                            break;
                                                    case Modules.EExportJobType.Enum.ACBC:
                                                        exerciseName = ((AcbcChoExport)oExportType).ExerciseName;
                                                        exercise = ((IExerciseManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager")).ExerciseByName(exerciseName);
                                                        break;
                                                    case Modules.EExportJobType.Enum.CBC:
                                                        exerciseName = ((CbcExport)oExportType).ExerciseName;
                                                        exercise = ((IExerciseManager)GlobalVariablesSingleton.EventManager.GetListener("CbcManager")).ExerciseByName(exerciseName);
                                                        break;
                                                    case Modules.EExportJobType.Enum.MXD:
                                                        exerciseName = ((MaxDiffChoExport)oExportType).ExerciseName;
                                                        exercise = ((IExerciseManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).ExerciseByName(exerciseName);
                                                        break;
                                                }

                                                // An exercise that was renamed or removed since the
                                                // job was set up fails this export. The other
                                                // exports of the job still run.
                                                if (exercise == null)
                                                {
                                                    if (string.IsNullOrWhiteSpace(exerciseName))
                                                    {
                                                        FinalizeExportStatus("Failed.  Cannot find exercise name.\r\n\r\n"
                                                                             +
                                                                             "Please change the export type.",
                                                            1);
                                                    }
                                                    else
                                                    {
                                                        FinalizeExportStatus("Failed.  '" + exerciseName
                                                                             + "' is no longer an existing exercise.\r\n\r\n"
                                                                             + "Please check your export fields.", 1);
                                                    }
                                                    fpsExportLog_Sheet.Cells[m_iCurrentEditRow, StatusColumn].Locked
                                                        = true;
                                                    continue;
                                                }
                                            }

                                            // Unlicensed studies are capped at 10 respondents and
                                            // academic licenses at 250. The cap applies only when
                                            // the filtered count is above it.
                                            if (!_study.IsLicensed() && oPerlData.Count > 10)
                                            {
                                                iDemoRespondentLimit = 10;
                                            }
                                            else if (_licenseManager.IsAcademic
                                                     && oPerlData.Count > 250)
                                            {
                                                iDemoRespondentLimit = 250;
                                            }

                                                // The field information and symbols are handed to
                                                // the export type just before it runs.
                                                oExportType.DataColumnInfo = _dataInfos;
                                                oExportType.UploadSymbols = _uploadSymbols;

                                            // DoExport runs on the UI thread. Its progress and
                                            // messages reach the current log row through the
                                            // reporter.
                                            oExportType.DoExport(oExportJob, oPerlData, oProgressReporter);
                                            // DoExport reports through SendMessage into this row's
                                            // status cell, so the text read back here is that
                                            // export's own final message.
                                            StringBuilder strReturnedMsg = new StringBuilder((string) fpsExportLog_Sheet.Cells[m_iCurrentEditRow, StatusColumn].Value);
                                            string strOrigMsg ="";
                                            int iExportLogCellType = 0;
                                            // Status types: 0 paints red (failure), 1 paints
                                            // yellow (warning), 2 leaves the default colour. A
                                            // message starting with "Failed." keeps 0. Any local
                                            // warning source forces type 1 and adds a "Warning."
                                            // prefix.
                                            if (!strReturnedMsg.ToString().StartsWith("Failed."))
                                            {
                                                // For a returned "Done." with missing [Q9], the type
                                                // becomes 1 and the text starts with "Warning.
                                                // Done.", followed by the missing-field list.
                                                if (missingColumns.Count > 0 || iDemoRespondentLimit != -1 || verifyResults.WarningCount > 0)
                                                {
                                                    iExportLogCellType = 1;
                                                    strOrigMsg = "Warning.  ";
                                                }
                                                else if (strReturnedMsg.ToString().StartsWith("Warning."))
                                                {
                                                    iExportLogCellType = 1; 
                                                }
                                                else
                                                {
                                                    iExportLogCellType = 2; 
                                                }
                                            }

                                            // Missing fields are listed after a blank line,
                                            // separated by commas.
                                            if (missingColumns.Count != 0)
                                            {
                                               
                                                strReturnedMsg.Append("\r\n\r\nThe following fields were not found in accumulated data and were not exported:\r\n\r\n" + string.Join(", ", missingColumns) + "\r\n");
                                            }

                                            // The limit note is added only when the view has more
                                            // respondents than the cap.
                                            if (iDemoRespondentLimit != -1 && oPerlData.Count > iDemoRespondentLimit)
                                            {
                                                strReturnedMsg.Append(string.Format("The number of current respondent data records ({0}) plus the number to be accumulated is greater than or equal to the number a demo study permits ({1}).  Only {2} data records will be {3}.",
                                                    oPerlData.Count, 10, iDemoRespondentLimit, "exported") + "\r\n");
                                           
                                            }

                                            if (verifyResults.WarningCount > 0)
                                            {
                                                // Filter warnings found earlier are appended after
                                                // the other notes.
                                                strReturnedMsg.Append(verifyResults.WarningMessagesToString() + "\r\n");
                                            }
                                            // The combined text goes into the status cell first,
                                            // so the finalize call below rewrites the same text.
                                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, StatusColumn].Value = (strOrigMsg + strReturnedMsg);
                                            // The Open button is shown centred in the row's Open
                                            // cell.
                                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, OpenColumn].CellType = oButtonType;
                                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, OpenColumn].VerticalAlignment = CellVerticalAlignment.Center;
                                            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, OpenColumn].HorizontalAlignment = CellHorizontalAlignment.Center;
                                            // The row Tag holds the output folder relative to the
                                            // study path: job name joined with export name. The
                                            // Open button uses it.
                                            fpsExportLog_Sheet.Rows[m_iCurrentEditRow].Tag = Path.Combine(oExportJob.JobName, oExportType.ExportName);

                                            // The Export column becomes active, and the colour
                                            // follows the type chosen above.
                                            FinalizeExportStatus(strOrigMsg + strReturnedMsg, 1, iExportLogCellType);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A filter that fails its check gets a failure row naming the job.
                        fpsExportLog_Sheet.RowCount++;
                        fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Value = oExportJob.JobName;
                        fpsExportLog_Sheet.Cells[m_iCurrentEditRow, JobColumn].Locked = true;
                        FinalizeExportStatus("Failed.  " + verifyResults.ErrorMessagesToString(), JobColumn);
                    }
                }

                // The summary appears after all checked jobs, whatever their outcome.
                string strMsg = "All selected export jobs complete.";
                strMsg += "\n\nPlease check the job status boxes for additional information.";

                JintMethods.ShowMessageBox(this, strMsg, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
            catch (Exception oEx)
            {
                // An exception ends the whole run at the job that threw. Its message is shown, and
                // the rows written so far stay in the log.
                JintMethods.ShowMessageBox(this, oEx.Message, JintMethods.DlgDefaultTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                m_bExporting = false;
                this.SetExportUI(true);
                // The shared symbol table is removed even when a job threw, so no stale table is
                // left for later use.
                SymbolTables.ActiveSymbolTable = null;
            }
        }

        /// <summary>
        /// Opens Explorer on the study path joined with the folder saved in that row's Tag.
        /// </summary>
        private void fpsExportLog_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            // Only export rows that set a path have a button, so the Tag read here is always a
            // path.
            string jobPath = (string)fpsExportLog_Sheet.Rows[e.Row].Tag;
            // The folder opens in Explorer at the study path joined with the job and export names.
            SystemHelpers.ShellExecute("explore", Path.Combine(_study.Path, jobPath), System.Diagnostics.ProcessWindowStyle.Normal, "", "");
        }
        #endregion

        #region Cut/Copy/Paste job actions
        private void cmdCutJob_Click(object sender, EventArgs e)
        {
            // With no rows highlighted the user only hears a beep.
            if (dgvExportJobs.SelectedRows.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // A failed clipboard copy beeps and leaves the rows in place.
            if (!this.CopySelectedJobs())
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // The cut happens only after the copy to the clipboard succeeded. Otherwise the jobs
            // would be lost.
            foreach (int index in dgvExportJobs.GetSelectedRowIndices().Reverse())
            {
                dgvExportJobs.Rows.RemoveAt(index);
            }
            // Any highlight left after the removals is cleared.
            foreach (DataGridViewRow row in dgvExportJobs.SelectedRows.Cast<DataGridViewRow>())
            {
                row.Selected = false;
            }
        }

        private void cmdCopyJob_Click(object sender, EventArgs e)
        {
            if (dgvExportJobs.SelectedRows.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Copy needs no follow-up, so the clipboard result is ignored here.
            this.CopySelectedJobs();
        }

        /// <summary>
        /// Pasted jobs go right after the last selected row, or at the end when nothing is
        /// selected. Each one becomes selected.
        /// </summary>
        private void cmdPasteJob_Click(object sender, EventArgs e)
        {
            // The wait cursor covers reading the clipboard and inserting rows. Each exit path
            // resets it.
            Cursor.Current = Cursors.WaitCursor;
            // Try to retrieve jobs from clipboard
            List<ExportJob> oJobs = ClipboardHelpers.GetObjectsFromClipboard<ExportJob>(null);

            if (oJobs.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                Cursor.Current = Cursors.Default;
                return;
            }

            // The insert point is after the Index of the last entry in SelectedRows, or the end of
            // the grid when nothing is highlighted.
            int iRow = dgvExportJobs.SelectedRows.Count == 0 
                ? dgvExportJobs.Rows.Count 
                : dgvExportJobs.SelectedRows[dgvExportJobs.SelectedRows.Count - 1].Index + 1;
            foreach (DataGridViewRow row in dgvExportJobs.SelectedRows.Cast<DataGridViewRow>())
            {
                row.Selected = false;
            }
            // Names in use are read from the row Tags, ignoring case.
            var usedNames = new HashSet<string>(dgvExportJobs.Rows.Cast<DataGridViewRow>().Select(x => ((ExportJob)x.Tag).JobName), StringComparer.OrdinalIgnoreCase);
            // Splits a name into a base and any trailing digits. For example, "Job12" gives "Job"
            // and 12; "Export" gives "Export" and no digits, read as 0.
            var backSeeker = new Regex(@"^(.*?)([0-9]*)$", RegexOptions.Compiled);
            // Insert at the last selected item position
            foreach (ExportJob oJob in oJobs)
            {
                var match = backSeeker.Match(oJob.JobName);
                var baseName = match.Groups[1].Value;
                int numericSuffix;
                // Digits too long for an int fail the parse and count as 0. For example,
                // "Job99999999999" gets base "Job" and tries "Job1" first.
                if (!int.TryParse(match.Groups[2].Value, out numericSuffix))
                    numericSuffix = 0;
                var i = numericSuffix + 1;
                // Clashing names count up from the old suffix plus one, ignoring case, until free.
                // With "Job2" and "Job3" taken, pasting "Job2" gives "Job4". A new name is added
                // to the set so later pasted jobs in the same batch avoid it.
                while (usedNames.Contains(oJob.JobName))
                {
                    oJob.JobName = baseName + i;
                    ++i;
                }
                usedNames.Add(oJob.JobName);
                // Pasted jobs are inserted unchecked, each with the export names joined by a comma
                // and a space.
                dgvExportJobs.Rows.Insert(iRow, oJob.JobName, string.Join(", ", oJob.ExportTypes.Select(x => x.ExportName)), false);
                dgvExportJobs.Rows[iRow].Tag = oJob;
                // Each pasted row is highlighted, and the next one goes below it.
                dgvExportJobs.Rows[iRow].Selected = true;
                ++iRow;
            }

            // Scrolls so the last pasted row is the first one shown.
            if (dgvExportJobs.Rows.Count >= iRow)
            {
                dgvExportJobs.FirstDisplayedScrollingRowIndex = iRow - 1;
            }
            else
            {
                dgvExportJobs.FirstDisplayedScrollingRowIndex = iRow;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and Ctrl+X map to the job clipboard actions, and Delete maps to job
        /// deletion with its prompt.
        /// </summary>
        private void dgvExportJobs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                        cmdCopyJob_Click(cmdCopyProfile, EventArgs.Empty);
                        break;

                    case Keys.V:
                        cmdPasteJob_Click(cmdPasteProfile, EventArgs.Empty);
                        break;

                    case Keys.X:
                        cmdCutJob_Click(cmdCutProfile, EventArgs.Empty);
                        break;
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                cmdDeleteJob_Click(cmdDeleteJob, EventArgs.Empty);
            }
        }

        #endregion
        #region Event Managers
        /// <summary>
        /// Cell edits count as unsaved changes only after a successful load, so filling the grid
        /// does not set the flag.
        /// </summary>
        private void fpsStudyData_Sheet_CellChanged(object sender, SheetViewEventArgs e)
        {
            // While no load has succeeded, any change leaves the flag false.
            m_bChangesMade = m_bViewEditLoadSuccess;
        }

        /// <summary>
        /// Delete clears column 0 only for selections that start in column 0; other selections are
        /// left to the grid. A RowCount of -1 means whole columns, so every row is cleared. The set
        /// is named columnList but holds row indices.
        /// </summary>
        private void fpsStudyData_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the plain Delete key is handled here. Delete with a modifier goes to the other
            // branch.
            Keys dataKey = e.KeyData;
            if (dataKey == Keys.Delete)  // Check if the key is Delete key
            {
                var selections = fpsStudyData_Sheet.GetSelections();
                var columnList = new SortedSet<int>();

                foreach (CellRange oSel in selections)
                {
                    if (oSel.Column == 0)
                    {
                        if (oSel.RowCount == -1)
                        {
                            for (int i = 0; i < fpsStudyData_Sheet.RowCount; ++i)
                            {
                                columnList.Add(i);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < oSel.RowCount; ++i)
                            {
                                columnList.Add(i + oSel.Row);
                            }
                        }
                    }
                }

                // Each collected row gets a null in column 0, which the designer locks against
                // direct editing.
                foreach (var row in columnList)
                {
                    fpsStudyData_Sheet.SetValue(row, 0, null);
                    this.m_bChangesMade = m_bViewEditLoadSuccess;
                }
            }
            else
            {
                // Navigation and other non-editing keys pass through unchanged.
                if (IntellisenseHelpers.NonEditingKey(e))
                {
                    return;
                }

                // Check if user is typing into a variable column
                SortedSet<int> columnList = this.GetSelectionColumns(fpsStudyData_Sheet.GetSelections());
                // Typing into a segment column opens its editor instead of editing cells. The key
                // is marked handled only when an edit was confirmed.
                if (RespondentsDataTable.ActiveRespondentsDataTable.SegmentVariableNames.Contains(
                    fpsStudyData_Sheet.Columns[columnList.Min].Label))
                {
                    // The leftmost selected column decides. The grid handles the key only when no
                    // edit was confirmed.
                    e.Handled = this.ShowVariableEditor(columnList.Min);
                }
            }
        }


        /// <summary>
        /// The editor result cancels the grid's own double-click action only when an edit was
        /// confirmed.
        /// </summary>
        private void fpsStudyData_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            SortedSet<int> columnList = this.GetSelectionColumns(fpsStudyData_Sheet.GetSelections());
            // A double-click opens the editor only when exactly one column is selected and it is a
            // segment column.
            if (columnList.Count == 1 && RespondentsDataTable.ActiveRespondentsDataTable.SegmentVariableNames.Contains(
                fpsStudyData_Sheet.Columns[columnList.Min].Label))
            {
                e.Cancel = this.ShowVariableEditor(columnList.Min);
            }
        }

        private void mnuEditCol_Click(object sender, EventArgs e)
        {
            // The Tag is null unless a right-click stored a column. It is cleared before the
            // editor opens, so a later click without a new right-click does nothing.
            if (mnuEditCol.Tag != null)
            {
                int column = (int)mnuEditCol.Tag;
                mnuEditCol.Tag = null;

                ShowVariableEditor(column);
            }
        }

        private void mnuAddCol_Click(object sender, EventArgs e)
        {
            // The menu item reuses the Add Column button's handler and its empty-grid check.
            cmdAddMerged_Click(sender, e);
        }

        /// <summary>
        /// Only conversion errors get a message. Other edit errors are ignored here.
        /// </summary>
        private void fpsStudyData_EditError(object sender, EditErrorEventArgs e)
        {
            switch (e.EditError)
            {
                case EditError.Conversion:
                    JintMethods.ShowMessageBox(this, "Invalid value.", JintMethods.DlgDefaultTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    break;
            }
        }

        /// <summary>
        /// Right-clicks on an empty grid open no menu.
        /// </summary>
        private void fpsStudyData_CellClick(object sender, CellClickEventArgs e)
        {
            if (fpsStudyData_Sheet.Columns.Count == 0)
            {
                return;
            }

            // Edit Column appears only for merged or segment columns. The clicked column and the
            // event are kept in Tags for the menu handlers, which clear them after use.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The menu lists Edit Column only when the label matches a merged or segment
                // variable name.
                mnuEditCol.Available = RespondentsDataTable.ActiveRespondentsDataTable.MergedVariableNames.Concat(
                                           RespondentsDataTable.ActiveRespondentsDataTable.SegmentVariableNames).Contains(
                                               fpsStudyData_Sheet.Columns[e.Column].Label);
                mnuEditCol.Tag = e.Column;
                mnuViewData.Tag = e;
                // The menu opens at the click point, relative to this form.
                mnuViewData.Show(this, new Point(e.X, e.Y), ToolStripDropDownDirection.Right);
            }
        }

        /// <summary>
        /// Delete Row on an empty grid does nothing.
        /// </summary>
        private void mnuDelRow_Click(object sender, EventArgs e)
        {
            if (fpsStudyData_Sheet.Rows.Count == 0)
            {
                return;
            }

            // A single selected row, or no selection, falls to the clicked row stored by the
            // right-click.
            CellRange[] arSelectedRows = fpsStudyData_Sheet.GetSelections();
            // More than one range, a range over several rows, or a whole-column selection goes to
            // the multi-row delete. Otherwise only the right-clicked row is deleted.
            if (arSelectedRows.Length > 1 || (arSelectedRows.Length != 0 && arSelectedRows[0].RowCount > 1) || (arSelectedRows.Length == 1 && arSelectedRows[0].RowCount == -1))
            {
                // Multple rows selected, call delete row handler
                cmdDeleteRow_Click(sender, e);
            }
            else if (mnuViewData.Tag != null)
            {
                // The clicked cell becomes active before its row is deleted.
                CellClickEventArgs args = (CellClickEventArgs)mnuViewData.Tag;
                mnuViewData.Tag = null;
                fpsStudyData_Sheet.ActiveColumnIndex = args.Column;
                fpsStudyData_Sheet.ActiveRowIndex = args.Row;
                this.DeleteRows(new List<int> { args.Row });
            }
        }

        private void mnuDelCol_Click(object sender, EventArgs e)
        {
            if (fpsStudyData_Sheet.Columns.Count == 0)
            {
                return;
            }

            // A single selected column, or no selection, falls to the clicked column.
            CellRange[] arSelections = fpsStudyData_Sheet.GetSelections();
            // More than one range or a range over several columns goes to the multi-column delete.
            // Otherwise only the right-clicked column is deleted.
            if (arSelections.Length > 1 || (arSelections.Length != 0 && arSelections[0].ColumnCount > 1))
            {
                // Multiple columns selected, call delete col handler
                cmdDeleteCol_Click(sender, e);
            }
            else if (mnuViewData.Tag != null)
            {
                // The clicked cell becomes active before its column goes through the same delete
                // path as the button.
                CellClickEventArgs args = (CellClickEventArgs)mnuViewData.Tag;
                mnuViewData.Tag = null;
                fpsStudyData_Sheet.ActiveColumnIndex = args.Column;
                fpsStudyData_Sheet.ActiveRowIndex = args.Row;
                this.DeleteColumns(new SortedSet<int> { args.Column });
            }
        }

        /// <summary>
        /// Double-clicking a job runs Edit, with its one-row check.
        /// </summary>
        private void dgvExportJobs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            cmdEditJob_Click(sender, e);
        }

        #endregion

        /// <summary>
        /// Writes to the status cell of the current log row. DoEvents lets the grid repaint during
        /// the synchronous export.
        /// </summary>
        public void SendMessage(string strMsg)
        {
            // The current row becomes active before the status is written.
            fpsExportLog_Sheet.ActiveRowIndex = m_iCurrentEditRow;
            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, StatusColumn].Value = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// The progress cell of the current row takes the value as given.
        /// </summary>
        public void SendProgress(int iProgress)
        {
            fpsExportLog_Sheet.ActiveRowIndex = m_iCurrentEditRow;
            fpsExportLog_Sheet.Cells[m_iCurrentEditRow, ProgressColumn].Value = iProgress;
            System.Windows.Forms.Application.DoEvents();
        }

        public bool Failed { get; set; }

        public void SendTitleMessage(string strTitle)
        {
            
        }

        /// <summary>
        /// The first four controls are exposed on every tab. The rest depend on the selected tab,
        /// so the result changes when the tab changes.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            //these are all controls shared amongst all tabs on this page
                yield return new JintWinFormsForm(this, "FormDataManagement");
                // The form, the tab control, and the Help and Close buttons are returned first,
                // whichever tab is shown.
                yield return new JintWinFormsTabControl(tabControl, "TabsDataManagement");
                yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdHelp, "ButtonHelp");
                yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdClose, "ButtonClose");
            

            //setup controls for each tab
            switch (tabControl.SelectedIndex)
            {
                // The accumulate tab exposes the source group, the four inputs, the three browse
                // buttons and Get Data, plus each answer-type group the study has.
                case AccumulateTab:
                    yield return
                        new AldeTix.Wcf.Classes.JintRadioGroup("RadioGroupGetData",
                            new AldeTix.Wcf.Classes.JintWinFormsRadioButton[]
                            {
                                new JintWinFormsRadioButton(optAdminModule, "RadioButtonWebServer"),
                                new JintWinFormsRadioButton(optLocalFiles, "RadioButtonImportStudyFiles"),
                                new JintWinFormsRadioButton(optExternal, "RadioButtonMergeExternal"),
                                new JintWinFormsRadioButton(optPnP, "RadioButtonPaperAndPencil")
                            });
                    yield return new JintWinFormsTextBox(txtAdminModuleURL, "TextBoxAdminModuleURL");
                    yield return new JintWinFormsTextBox(txtLocalFiles, "TextBoxLocalFiles");
                    yield return new JintWinFormsTextBox(txtExternal, "TextBoxMergeExternal");
                    yield return new JintWinFormsTextBox(txtPnP, "TextBoxPaperAndPencil");
                    yield return new JintWinFormsButton(cmdBrowseLocal, "ButtonBrowseLocalFiles");
                    yield return new JintWinFormsButton(cmdBrowseExternal, "ButtonBrowseMergeExternal");
                    yield return new JintWinFormsButton(cmdBrowsePnP, "ButtonBrowsePaperAndPencil");
                    if (CVAPnPEnabled)
                    {
                        yield return
                            new AldeTix.Wcf.Classes.JintRadioGroup("RadioGroupCVAPaperAndPencil",
                                new AldeTix.Wcf.Classes.JintWinFormsRadioButton[]
                                {
                                    new JintWinFormsRadioButton(optCvaAnsRating, "RadioButtonCVAAnswersAreRatings"),
                                    new JintWinFormsRadioButton(optCvaAnsCardNumbers,
                                        "RadioButtonCVAAnswersAreCardNumbers")
                                });
                    }
                    if (MXDPnPEnabled)
                    {
                        yield return
                            new AldeTix.Wcf.Classes.JintRadioGroup("RadioGroupMaxDiffPaperAndPencil",
                                new AldeTix.Wcf.Classes.JintWinFormsRadioButton[]
                                {
                                    new JintWinFormsRadioButton(optMaxDiffAnsAlternatives,
                                        "RadioButtonMaxDiffAnswersAreAlternatives"),
                                    new JintWinFormsRadioButton(optMaxDiffAnsItemNumbers,
                                        "RadioButtonMaxDiffAnswersAreItemNumbers")
                                });
                    }
                    yield return new JintWinFormsButton(cmdAccumulate, "ButtonGetData");
                break;
                // The export tab exposes the job grid, the job buttons, Export Jobs and the log
                // grid.
                case ExportTab:
                    yield return new JintWinFormsDataGridView(dgvExportJobs, "GridExportJobs");
                    yield return new JintWinFormsButton(cmdAddJob, "ButtonAddExportJob");
                    yield return new JintWinFormsButton(cmdEditJob, "ButtonEditExportJob");
                    yield return new JintWinFormsButton(cmdDeleteJob, "ButtonDeleteExportJob");
                    yield return new JintWinFormsButton(cmdCutProfile, "ButtonCutExportJob");
                    yield return new JintWinFormsButton(cmdCopyProfile, "ButtonCopyExportJob");
                    yield return new JintWinFormsButton(cmdPasteProfile, "ButtonPasteExportJob");
                    yield return new JintWinFormsButton(cmdExportData, "ButtonExportJobs");
                    yield return new JintWinFormsFarPointGrid(fpsExportLog, "GridExportLog");
                break;
                // The view/edit tab exposes the data grid and its ten editing buttons.
                case ViewDataTab:
                    yield return new JintWinFormsFarPointGrid(fpsStudyData, "GridStudyData");
                    yield return new JintWinFormsButton(cmdDeleteRow, "ButtonDeleteStudyRow");
                    yield return new JintWinFormsButton(cmdDeleteCol, "ButtonDeleteStudyColumn");
                    yield return new JintWinFormsButton(cmdAddVariable, "ButtonAddVariable");
                    yield return new JintWinFormsButton(cmdAddSegment, "ButtonAddSegment");
                    yield return new JintWinFormsButton(cmdAddWeight, "ButtonAddWeight");
                    yield return new JintWinFormsButton(cmdCut, "ButtonCut");
                    yield return new JintWinFormsButton(cmdCopy, "ButtonCopy");
                    yield return new JintWinFormsButton(cmdPaste, "ButtonPaste");
                    yield return new JintWinFormsButton(cmdFindColumn, "ButtonFindColumn");
                    yield return new JintWinFormsButton(cmdSaveChanges, "ButtonSaveChanges");
                break;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container's components are disposed here. The snapshot and table are
            // handled in FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the tooltip and context menu so Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button cmdDeleteRow;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabViewEditData;
        private System.Windows.Forms.TabPage tabAccumulate;
        private System.Windows.Forms.Panel panelAccumulate;
        private System.Windows.Forms.RadioButton optAdminModule;
        private System.Windows.Forms.RadioButton optLocalFiles;
        private System.Windows.Forms.RadioButton optPnP;
        private System.Windows.Forms.TextBox txtAdminModuleURL;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.Button cmdBrowseLocal;
        private System.Windows.Forms.TextBox txtLocalFiles;
        private System.Windows.Forms.Button cmdBrowsePnP;
        private System.Windows.Forms.TextBox txtPnP;
        private System.Windows.Forms.Button cmdAccumulate;
        private System.Windows.Forms.GroupBox fraMaxDiff;
        private System.Windows.Forms.RadioButton optMaxDiffAnsAlternatives;
        private System.Windows.Forms.RadioButton optMaxDiffAnsItemNumbers;
        private System.Windows.Forms.Label lblMaxDiffAlternativesExample;
        private System.Windows.Forms.GroupBox fraCva;
        private System.Windows.Forms.RadioButton optCvaAnsCardNumbers;
        private System.Windows.Forms.RadioButton optCvaAnsRating;
        private System.Windows.Forms.Button cmdHelp;
        /// <summary>
        /// The view/edit grid. Its sheet is bound straight to the active table.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpsStudyData;
        private FarPoint.Win.Spread.SheetView fpsStudyData_Sheet;
        private System.Windows.Forms.Button cmdDeleteCol;
        private System.Windows.Forms.Button cmdCut;
        private System.Windows.Forms.Button cmdPaste;
        private System.Windows.Forms.ProgressBar pbViewEditData;
        private System.Windows.Forms.TabPage tabExportData;
        private System.Windows.Forms.ColumnHeader lstJobName;
        private System.Windows.Forms.Button cmdExportData;
        private System.Windows.Forms.Button cmdDeleteJob;
        private System.Windows.Forms.Button cmdSaveChanges;
        private System.Windows.Forms.ToolTip ToolTipMain;
        /// <summary>
        /// The export log grid. It is hidden until the first export run.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpsExportLog;
        private FarPoint.Win.Spread.SheetView fpsExportLog_Sheet;
        private System.Windows.Forms.Button cmdEditJob;
        private System.Windows.Forms.Button cmdAddJob;
        private System.Windows.Forms.Label lblEditData;
        private System.Windows.Forms.ColumnHeader lstExportTypes;
        private System.Windows.Forms.Button cmdCopyProfile;
        private System.Windows.Forms.Button cmdCutProfile;
        private System.Windows.Forms.Button cmdPasteProfile;
        private System.Windows.Forms.Label lblAccumulate;
        private System.Windows.Forms.Button cmdBrowseExternal;
        private System.Windows.Forms.TextBox txtExternal;
        private System.Windows.Forms.RadioButton optExternal;
        private System.Windows.Forms.Button cmdAddVariable;
        /// <summary>
        /// The job grid. Code reads its cells by position: 0 is the name, 1 the export names and 2
        /// the Export checkbox.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvExportJobs;
        private System.Windows.Forms.DataGridViewTextBoxColumn JobName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExportOptions;
        /// <summary>
        /// The Export checkbox column. Its style shows unchecked for null, and Save and export read
        /// its value as a bool.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn ExportSelected;
        private System.Windows.Forms.ContextMenuStrip mnuViewData;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCol;
        private System.Windows.Forms.ToolStripMenuItem mnuAddCol;
        private System.Windows.Forms.ToolStripMenuItem mnuDelRow;
        private System.Windows.Forms.ToolStripMenuItem mnuDelCol;
        private System.Windows.Forms.Button cmdAddSegment;
        private System.Windows.Forms.Button cmdAddWeight;
        private System.Windows.Forms.Button cmdFindColumn;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType2 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType3 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.ProgressCellType progressCellType1 = new FarPoint.Win.Spread.CellType.ProgressCellType();
            FarPoint.Win.Spread.CellType.ImageCellType imageCellType1 = new FarPoint.Win.Spread.CellType.ImageCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType4 = new FarPoint.Win.Spread.CellType.TextCellType();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabAccumulate = new System.Windows.Forms.TabPage();
            this.cmdAccumulate = new System.Windows.Forms.Button();
            this.panelAccumulate = new System.Windows.Forms.Panel();
            this.cmdBrowseExternal = new System.Windows.Forms.Button();
            this.txtExternal = new System.Windows.Forms.TextBox();
            this.optExternal = new System.Windows.Forms.RadioButton();
            this.lblAccumulate = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.fraMaxDiff = new System.Windows.Forms.GroupBox();
            this.optMaxDiffAnsAlternatives = new System.Windows.Forms.RadioButton();
            this.optMaxDiffAnsItemNumbers = new System.Windows.Forms.RadioButton();
            this.lblMaxDiffAlternativesExample = new System.Windows.Forms.Label();
            this.txtAdminModuleURL = new System.Windows.Forms.TextBox();
            this.fraCva = new System.Windows.Forms.GroupBox();
            this.optCvaAnsCardNumbers = new System.Windows.Forms.RadioButton();
            this.optCvaAnsRating = new System.Windows.Forms.RadioButton();
            this.cmdBrowsePnP = new System.Windows.Forms.Button();
            this.txtPnP = new System.Windows.Forms.TextBox();
            this.cmdBrowseLocal = new System.Windows.Forms.Button();
            this.txtLocalFiles = new System.Windows.Forms.TextBox();
            this.optPnP = new System.Windows.Forms.RadioButton();
            this.optLocalFiles = new System.Windows.Forms.RadioButton();
            this.optAdminModule = new System.Windows.Forms.RadioButton();
            this.tabExportData = new System.Windows.Forms.TabPage();
            this.dgvExportJobs = new System.Windows.Forms.DataGridView();
            this.JobName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExportOptions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExportSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cmdCopyProfile = new System.Windows.Forms.Button();
            this.cmdCutProfile = new System.Windows.Forms.Button();
            this.cmdPasteProfile = new System.Windows.Forms.Button();
            this.cmdAddJob = new System.Windows.Forms.Button();
            this.cmdEditJob = new System.Windows.Forms.Button();
            this.fpsExportLog = new FarPoint.Win.Spread.FpSpread();
            this.fpsExportLog_Sheet = new FarPoint.Win.Spread.SheetView();
            this.cmdExportData = new System.Windows.Forms.Button();
            this.cmdDeleteJob = new System.Windows.Forms.Button();
            this.tabViewEditData = new System.Windows.Forms.TabPage();
            this.cmdFindColumn = new System.Windows.Forms.Button();
            this.cmdAddWeight = new System.Windows.Forms.Button();
            this.cmdAddSegment = new System.Windows.Forms.Button();
            this.cmdAddVariable = new System.Windows.Forms.Button();
            this.cmdSaveChanges = new System.Windows.Forms.Button();
            this.cmdCut = new System.Windows.Forms.Button();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdDeleteCol = new System.Windows.Forms.Button();
            this.fpsStudyData = new FarPoint.Win.Spread.FpSpread();
            this.fpsStudyData_Sheet = new FarPoint.Win.Spread.SheetView();
            this.pbViewEditData = new System.Windows.Forms.ProgressBar();
            this.lblEditData = new System.Windows.Forms.Label();
            this.lstJobName = new System.Windows.Forms.ColumnHeader();
            this.lstExportTypes = new System.Windows.Forms.ColumnHeader();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.mnuViewData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEditCol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddCol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelCol = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.tabAccumulate.SuspendLayout();
            this.panelAccumulate.SuspendLayout();
            this.fraMaxDiff.SuspendLayout();
            this.fraCva.SuspendLayout();
            this.tabExportData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvExportJobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsExportLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsExportLog_Sheet)).BeginInit();
            this.tabViewEditData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpsStudyData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsStudyData_Sheet)).BeginInit();
            this.mnuViewData.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(722, 6);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 1;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdDeleteRow, "Delete Row");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(722, 240);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 6;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy selected cells");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(675, 544);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(89, 25);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabAccumulate);
            this.tabControl.Controls.Add(this.tabExportData);
            this.tabControl.Controls.Add(this.tabViewEditData);
            this.tabControl.Location = new System.Drawing.Point(4, 6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(767, 532);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabAccumulate
            // 
            this.tabAccumulate.BackColor = System.Drawing.SystemColors.Control;
            this.tabAccumulate.Controls.Add(this.cmdAccumulate);
            this.tabAccumulate.Controls.Add(this.panelAccumulate);
            this.tabAccumulate.Location = new System.Drawing.Point(4, 22);
            this.tabAccumulate.Name = "tabAccumulate";
            this.tabAccumulate.Size = new System.Drawing.Size(759, 506);
            this.tabAccumulate.TabIndex = 3;
            this.tabAccumulate.Text = "Get Data";
            // 
            // cmdAccumulate
            // 
            this.cmdAccumulate.AutoSize = true;
            this.cmdAccumulate.Image = global::LighthouseStudio.Core.Properties.Resources.cloud_download_16;
            this.cmdAccumulate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdAccumulate.Location = new System.Drawing.Point(306, 463);
            this.cmdAccumulate.Name = "cmdAccumulate";
            this.cmdAccumulate.Size = new System.Drawing.Size(115, 25);
            this.cmdAccumulate.TabIndex = 1;
            this.cmdAccumulate.Text = "Get Data";
            this.cmdAccumulate.UseVisualStyleBackColor = true;
            this.cmdAccumulate.Click += new System.EventHandler(this.cmdAccumulate_Click);
            // 
            // panelAccumulate
            // 
            this.panelAccumulate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAccumulate.Controls.Add(this.cmdBrowseExternal);
            this.panelAccumulate.Controls.Add(this.txtExternal);
            this.panelAccumulate.Controls.Add(this.optExternal);
            this.panelAccumulate.Controls.Add(this.lblAccumulate);
            this.panelAccumulate.Controls.Add(this.lblExample);
            this.panelAccumulate.Controls.Add(this.fraMaxDiff);
            this.panelAccumulate.Controls.Add(this.txtAdminModuleURL);
            this.panelAccumulate.Controls.Add(this.fraCva);
            this.panelAccumulate.Controls.Add(this.cmdBrowsePnP);
            this.panelAccumulate.Controls.Add(this.txtPnP);
            this.panelAccumulate.Controls.Add(this.cmdBrowseLocal);
            this.panelAccumulate.Controls.Add(this.txtLocalFiles);
            this.panelAccumulate.Controls.Add(this.optPnP);
            this.panelAccumulate.Controls.Add(this.optLocalFiles);
            this.panelAccumulate.Controls.Add(this.optAdminModule);
            this.panelAccumulate.Location = new System.Drawing.Point(5, 5);
            this.panelAccumulate.Name = "panelAccumulate";
            this.panelAccumulate.Size = new System.Drawing.Size(751, 450);
            this.panelAccumulate.TabIndex = 0;
            // 
            // cmdBrowseExternal
            // 
            this.cmdBrowseExternal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseExternal.Location = new System.Drawing.Point(705, 166);
            this.cmdBrowseExternal.Name = "cmdBrowseExternal";
            this.cmdBrowseExternal.Size = new System.Drawing.Size(30, 25);
            this.cmdBrowseExternal.TabIndex = 14;
            this.cmdBrowseExternal.Text = "...";
            this.cmdBrowseExternal.UseVisualStyleBackColor = true;
            this.cmdBrowseExternal.Click += new System.EventHandler(this.cmdBrowseExternal_Click);
            // 
            // txtExternal
            // 
            this.txtExternal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExternal.Location = new System.Drawing.Point(42, 169);
            this.txtExternal.Name = "txtExternal";
            this.txtExternal.Size = new System.Drawing.Size(657, 20);
            this.txtExternal.TabIndex = 13;
            // 
            // optExternal
            // 
            this.optExternal.AutoSize = true;
            this.optExternal.Location = new System.Drawing.Point(13, 147);
            this.optExternal.Name = "optExternal";
            this.optExternal.Size = new System.Drawing.Size(325, 17);
            this.optExternal.TabIndex = 12;
            this.optExternal.TabStop = true;
            this.optExternal.Text = "External, non-survey data (CSV file)";
            this.optExternal.UseVisualStyleBackColor = true;
            this.optExternal.CheckedChanged += new System.EventHandler(this.optExternal_CheckedChanged);
            // 
            // lblAccumulate
            // 
            this.lblAccumulate.AutoSize = true;
            this.lblAccumulate.Location = new System.Drawing.Point(10, 6);
            this.lblAccumulate.Name = "lblAccumulate";
            this.lblAccumulate.Size = new System.Drawing.Size(325, 13);
            this.lblAccumulate.TabIndex = 11;
            this.lblAccumulate.Text = "Please select an option and press the \"Get Data\" button below";
            // 
            // lblExample
            // 
            this.lblExample.BackColor = System.Drawing.SystemColors.Control;
            this.lblExample.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblExample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExample.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblExample.Location = new System.Drawing.Point(39, 72);
            this.lblExample.Name = "lblExample";
            this.lblExample.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblExample.Size = new System.Drawing.Size(660, 24);
            this.lblExample.TabIndex = 9;
            this.lblExample.Text = "Example: http://www.yoursurvey.com/yourstudy/admin.html";
            this.lblExample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fraMaxDiff
            // 
            this.fraMaxDiff.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraMaxDiff.Controls.Add(this.optMaxDiffAnsAlternatives);
            this.fraMaxDiff.Controls.Add(this.optMaxDiffAnsItemNumbers);
            this.fraMaxDiff.Controls.Add(this.lblMaxDiffAlternativesExample);
            this.fraMaxDiff.Location = new System.Drawing.Point(42, 345);
            this.fraMaxDiff.Name = "fraMaxDiff";
            this.fraMaxDiff.Size = new System.Drawing.Size(657, 93);
            this.fraMaxDiff.TabIndex = 10;
            this.fraMaxDiff.TabStop = false;
            this.fraMaxDiff.Text = "MaxDiff Exercises";
            // 
            // optMaxDiffAnsAlternatives
            // 
            this.optMaxDiffAnsAlternatives.AutoSize = true;
            this.optMaxDiffAnsAlternatives.BackColor = System.Drawing.SystemColors.Control;
            this.optMaxDiffAnsAlternatives.Checked = true;
            this.optMaxDiffAnsAlternatives.Cursor = System.Windows.Forms.Cursors.Default;
            this.optMaxDiffAnsAlternatives.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optMaxDiffAnsAlternatives.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optMaxDiffAnsAlternatives.Location = new System.Drawing.Point(16, 24);
            this.optMaxDiffAnsAlternatives.Name = "optMaxDiffAnsAlternatives";
            this.optMaxDiffAnsAlternatives.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optMaxDiffAnsAlternatives.Size = new System.Drawing.Size(140, 17);
            this.optMaxDiffAnsAlternatives.TabIndex = 0;
            this.optMaxDiffAnsAlternatives.TabStop = true;
            this.optMaxDiffAnsAlternatives.Text = "Answers are position numbers";
            this.optMaxDiffAnsAlternatives.UseVisualStyleBackColor = true;
            this.optMaxDiffAnsAlternatives.CheckedChanged += new System.EventHandler(this.optMaxDiffAnsAlternatives_CheckedChanged);
            // 
            // optMaxDiffAnsItemNumbers
            // 
            this.optMaxDiffAnsItemNumbers.AutoSize = true;
            this.optMaxDiffAnsItemNumbers.BackColor = System.Drawing.SystemColors.Control;
            this.optMaxDiffAnsItemNumbers.Cursor = System.Windows.Forms.Cursors.Default;
            this.optMaxDiffAnsItemNumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optMaxDiffAnsItemNumbers.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optMaxDiffAnsItemNumbers.Location = new System.Drawing.Point(16, 53);
            this.optMaxDiffAnsItemNumbers.Name = "optMaxDiffAnsItemNumbers";
            this.optMaxDiffAnsItemNumbers.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optMaxDiffAnsItemNumbers.Size = new System.Drawing.Size(148, 17);
            this.optMaxDiffAnsItemNumbers.TabIndex = 1;
            this.optMaxDiffAnsItemNumbers.TabStop = true;
            this.optMaxDiffAnsItemNumbers.Text = "Answers are item numbers";
            this.optMaxDiffAnsItemNumbers.UseVisualStyleBackColor = true;
            this.optMaxDiffAnsItemNumbers.CheckedChanged += new System.EventHandler(this.optMaxDiffAnsItemNumbers_CheckedChanged);
            // 
            // lblMaxDiffAlternativesExample
            // 
            this.lblMaxDiffAlternativesExample.BackColor = System.Drawing.SystemColors.Control;
            this.lblMaxDiffAlternativesExample.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMaxDiffAlternativesExample.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxDiffAlternativesExample.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaxDiffAlternativesExample.Location = new System.Drawing.Point(256, 13);
            this.lblMaxDiffAlternativesExample.Name = "lblMaxDiffAlternativesExample";
            this.lblMaxDiffAlternativesExample.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMaxDiffAlternativesExample.Size = new System.Drawing.Size(399, 74);
            this.lblMaxDiffAlternativesExample.TabIndex = 2;
            this.lblMaxDiffAlternativesExample.Text = "Example";
            // 
            // txtAdminModuleURL
            // 
            this.txtAdminModuleURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdminModuleURL.Location = new System.Drawing.Point(42, 49);
            this.txtAdminModuleURL.Name = "txtAdminModuleURL";
            this.txtAdminModuleURL.Size = new System.Drawing.Size(657, 20);
            this.txtAdminModuleURL.TabIndex = 1;
            // 
            // fraCva
            // 
            this.fraCva.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraCva.Controls.Add(this.optCvaAnsCardNumbers);
            this.fraCva.Controls.Add(this.optCvaAnsRating);
            this.fraCva.Location = new System.Drawing.Point(42, 246);
            this.fraCva.Name = "fraCva";
            this.fraCva.Size = new System.Drawing.Size(657, 93);
            this.fraCva.TabIndex = 9;
            this.fraCva.TabStop = false;
            this.fraCva.Text = "CVA Exercises";
            // 
            // optCvaAnsCardNumbers
            // 
            this.optCvaAnsCardNumbers.AutoSize = true;
            this.optCvaAnsCardNumbers.BackColor = System.Drawing.SystemColors.Control;
            this.optCvaAnsCardNumbers.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCvaAnsCardNumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCvaAnsCardNumbers.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCvaAnsCardNumbers.Location = new System.Drawing.Point(16, 53);
            this.optCvaAnsCardNumbers.Name = "optCvaAnsCardNumbers";
            this.optCvaAnsCardNumbers.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCvaAnsCardNumbers.Size = new System.Drawing.Size(312, 17);
            this.optCvaAnsCardNumbers.TabIndex = 1;
            this.optCvaAnsCardNumbers.TabStop = true;
            this.optCvaAnsCardNumbers.Text = "Answers are card numbers; header row represents rank order";
            this.optCvaAnsCardNumbers.UseVisualStyleBackColor = true;
            // 
            // optCvaAnsRating
            // 
            this.optCvaAnsRating.AutoSize = true;
            this.optCvaAnsRating.BackColor = System.Drawing.SystemColors.Control;
            this.optCvaAnsRating.Checked = true;
            this.optCvaAnsRating.Cursor = System.Windows.Forms.Cursors.Default;
            this.optCvaAnsRating.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optCvaAnsRating.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optCvaAnsRating.Location = new System.Drawing.Point(16, 24);
            this.optCvaAnsRating.Name = "optCvaAnsRating";
            this.optCvaAnsRating.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optCvaAnsRating.Size = new System.Drawing.Size(353, 17);
            this.optCvaAnsRating.TabIndex = 0;
            this.optCvaAnsRating.TabStop = true;
            this.optCvaAnsRating.Text = "Answers are ratings/rankings;  header row represents question names";
            this.optCvaAnsRating.UseVisualStyleBackColor = true;
            // 
            // cmdBrowsePnP
            // 
            this.cmdBrowsePnP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowsePnP.Location = new System.Drawing.Point(705, 214);
            this.cmdBrowsePnP.Name = "cmdBrowsePnP";
            this.cmdBrowsePnP.Size = new System.Drawing.Size(30, 25);
            this.cmdBrowsePnP.TabIndex = 7;
            this.cmdBrowsePnP.Text = "...";
            this.cmdBrowsePnP.UseVisualStyleBackColor = true;
            this.cmdBrowsePnP.Click += new System.EventHandler(this.cmdBrowsePnP_Click);
            // 
            // txtPnP
            // 
            this.txtPnP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPnP.Location = new System.Drawing.Point(42, 217);
            this.txtPnP.Name = "txtPnP";
            this.txtPnP.Size = new System.Drawing.Size(657, 20);
            this.txtPnP.TabIndex = 6;
            // 
            // cmdBrowseLocal
            // 
            this.cmdBrowseLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseLocal.Location = new System.Drawing.Point(705, 118);
            this.cmdBrowseLocal.Name = "cmdBrowseLocal";
            this.cmdBrowseLocal.Size = new System.Drawing.Size(30, 25);
            this.cmdBrowseLocal.TabIndex = 4;
            this.cmdBrowseLocal.Text = "...";
            this.cmdBrowseLocal.UseVisualStyleBackColor = true;
            this.cmdBrowseLocal.Click += new System.EventHandler(this.cmdBrowseLocal_Click);
            // 
            // txtLocalFiles
            // 
            this.txtLocalFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalFiles.Location = new System.Drawing.Point(42, 121);
            this.txtLocalFiles.Name = "txtLocalFiles";
            this.txtLocalFiles.Size = new System.Drawing.Size(657, 20);
            this.txtLocalFiles.TabIndex = 3;
            // 
            // optPnP
            // 
            this.optPnP.AutoSize = true;
            this.optPnP.Location = new System.Drawing.Point(13, 195);
            this.optPnP.Name = "optPnP";
            this.optPnP.Size = new System.Drawing.Size(377, 17);
            this.optPnP.TabIndex = 5;
            this.optPnP.TabStop = true;
            this.optPnP.Text = "CBC/MaxDiff data collected with another platform (e.g., paper-and-pencil)";
            this.optPnP.UseVisualStyleBackColor = true;
            this.optPnP.CheckedChanged += new System.EventHandler(this.optPnP_CheckedChanged);
            // 
            // optLocalFiles
            // 
            this.optLocalFiles.AutoSize = true;
            this.optLocalFiles.Location = new System.Drawing.Point(13, 99);
            this.optLocalFiles.Name = "optLocalFiles";
            this.optLocalFiles.Size = new System.Drawing.Size(477, 17);
            this.optLocalFiles.TabIndex = 2;
            this.optLocalFiles.TabStop = true;
            this.optLocalFiles.Text = "Data collected with a Lighthouse Studio survey (" + (GlobalVariablesSingleton.Study?.Name ?? "studyname") + "_data.csv)";
            this.optLocalFiles.UseVisualStyleBackColor = true;
            this.optLocalFiles.CheckedChanged += new System.EventHandler(this.optLocalFiles_CheckedChanged);
            // 
            // optAdminModule
            // 
            this.optAdminModule.AutoSize = true;
            this.optAdminModule.Location = new System.Drawing.Point(13, 27);
            this.optAdminModule.Name = "optAdminModule";
            this.optAdminModule.Size = new System.Drawing.Size(227, 17);
            this.optAdminModule.TabIndex = 0;
            this.optAdminModule.TabStop = true;
            this.optAdminModule.Text = "Live survey (admin module URL)";
            this.optAdminModule.UseVisualStyleBackColor = true;
            this.optAdminModule.CheckedChanged += new System.EventHandler(this.optFromWebData_CheckedChanged);
            // 
            // tabExportData
            // 
            this.tabExportData.BackColor = System.Drawing.SystemColors.Control;
            this.tabExportData.Controls.Add(this.dgvExportJobs);
            this.tabExportData.Controls.Add(this.cmdCopyProfile);
            this.tabExportData.Controls.Add(this.cmdCutProfile);
            this.tabExportData.Controls.Add(this.cmdPasteProfile);
            this.tabExportData.Controls.Add(this.cmdAddJob);
            this.tabExportData.Controls.Add(this.cmdEditJob);
            this.tabExportData.Controls.Add(this.fpsExportLog);
            this.tabExportData.Controls.Add(this.cmdExportData);
            this.tabExportData.Controls.Add(this.cmdDeleteJob);
            this.tabExportData.Location = new System.Drawing.Point(4, 22);
            this.tabExportData.Name = "tabExportData";
            this.tabExportData.Padding = new System.Windows.Forms.Padding(3);
            this.tabExportData.Size = new System.Drawing.Size(759, 506);
            this.tabExportData.TabIndex = 6;
            this.tabExportData.Text = "Export Data";
            // 
            // dgvExportJobs
            // 
            this.dgvExportJobs.AllowUserToAddRows = false;
            this.dgvExportJobs.AllowUserToDeleteRows = false;
            this.dgvExportJobs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvExportJobs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvExportJobs.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvExportJobs.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvExportJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.JobName,
            this.ExportOptions,
            this.ExportSelected});
            this.dgvExportJobs.Location = new System.Drawing.Point(3, 6);
            this.dgvExportJobs.Name = "dgvExportJobs";
            this.dgvExportJobs.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvExportJobs.RowHeadersVisible = false;
            this.dgvExportJobs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvExportJobs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvExportJobs.ShowCellErrors = false;
            this.dgvExportJobs.ShowCellToolTips = false;
            this.dgvExportJobs.ShowEditingIcon = false;
            this.dgvExportJobs.ShowRowErrors = false;
            this.dgvExportJobs.Size = new System.Drawing.Size(753, 178);
            this.dgvExportJobs.TabIndex = 10;
            this.dgvExportJobs.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvExportJobs_CellDoubleClick);
            this.dgvExportJobs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvExportJobs_KeyDown);
            // 
            // JobName
            // 
            this.JobName.HeaderText = "Job Name";
            this.JobName.Name = "JobName";
            this.JobName.ReadOnly = true;
            this.JobName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.JobName.Width = 250;
            // 
            // ExportOptions
            // 
            this.ExportOptions.HeaderText = "Export Options";
            this.ExportOptions.Name = "ExportOptions";
            this.ExportOptions.ReadOnly = true;
            this.ExportOptions.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ExportOptions.Width = 400;
            // 
            // ExportSelected
            // 
            dataGridViewCellStyle1.NullValue = false;
            this.ExportSelected.DefaultCellStyle = dataGridViewCellStyle1;
            this.ExportSelected.HeaderText = "Export";
            this.ExportSelected.Name = "ExportSelected";
            // 
            // cmdCopyProfile
            // 
            this.cmdCopyProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopyProfile.FlatAppearance.BorderSize = 0;
            this.cmdCopyProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCopyProfile.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.cmdCopyProfile.Location = new System.Drawing.Point(703, 190);
            this.cmdCopyProfile.Name = "cmdCopyProfile";
            this.cmdCopyProfile.Size = new System.Drawing.Size(24, 24);
            this.cmdCopyProfile.TabIndex = 6;
            this.cmdCopyProfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCopyProfile, "Copy selected jobs");
            this.cmdCopyProfile.UseVisualStyleBackColor = true;
            this.cmdCopyProfile.Click += new System.EventHandler(this.cmdCopyJob_Click);
            // 
            // cmdCutProfile
            // 
            this.cmdCutProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCutProfile.FlatAppearance.BorderSize = 0;
            this.cmdCutProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCutProfile.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this.cmdCutProfile.Location = new System.Drawing.Point(673, 190);
            this.cmdCutProfile.Name = "cmdCutProfile";
            this.cmdCutProfile.Size = new System.Drawing.Size(24, 24);
            this.cmdCutProfile.TabIndex = 5;
            this.cmdCutProfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCutProfile, "Cut selected jobs");
            this.cmdCutProfile.UseVisualStyleBackColor = true;
            this.cmdCutProfile.Click += new System.EventHandler(this.cmdCutJob_Click);
            // 
            // cmdPasteProfile
            // 
            this.cmdPasteProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPasteProfile.FlatAppearance.BorderSize = 0;
            this.cmdPasteProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdPasteProfile.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this.cmdPasteProfile.Location = new System.Drawing.Point(733, 190);
            this.cmdPasteProfile.Name = "cmdPasteProfile";
            this.cmdPasteProfile.Size = new System.Drawing.Size(24, 24);
            this.cmdPasteProfile.TabIndex = 7;
            this.cmdPasteProfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdPasteProfile, "Paste jobs from clipboard");
            this.cmdPasteProfile.UseVisualStyleBackColor = true;
            this.cmdPasteProfile.Click += new System.EventHandler(this.cmdPasteJob_Click);
            // 
            // cmdAddJob
            // 
            this.cmdAddJob.AutoSize = true;
            this.cmdAddJob.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddJob.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddJob.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddJob.Location = new System.Drawing.Point(3, 190);
            this.cmdAddJob.Name = "cmdAddJob";
            this.cmdAddJob.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddJob.Size = new System.Drawing.Size(89, 25);
            this.cmdAddJob.TabIndex = 1;
            this.cmdAddJob.Text = "Add Job...";
            this.cmdAddJob.UseVisualStyleBackColor = true;
            this.cmdAddJob.Click += new System.EventHandler(this.cmdAddJob_Click);
            // 
            // cmdEditJob
            // 
            this.cmdEditJob.AutoSize = true;
            this.cmdEditJob.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditJob.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditJob.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditJob.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditJob.Location = new System.Drawing.Point(98, 190);
            this.cmdEditJob.Name = "cmdEditJob";
            this.cmdEditJob.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditJob.Size = new System.Drawing.Size(127, 25);
            this.cmdEditJob.TabIndex = 2;
            this.cmdEditJob.Text = "Edit Selected Job...";
            this.cmdEditJob.UseVisualStyleBackColor = true;
            this.cmdEditJob.Click += new System.EventHandler(this.cmdEditJob_Click);
            // 
            // fpsExportLog
            // 
            this.fpsExportLog.AccessibleDescription = "fpsExportLog, Sheet";
            this.fpsExportLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpsExportLog.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpsExportLog.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpsExportLog.Location = new System.Drawing.Point(3, 221);
            this.fpsExportLog.Name = "fpsExportLog";
            this.fpsExportLog.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpsExportLog.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpsExportLog_Sheet});
            this.fpsExportLog.Size = new System.Drawing.Size(757, 248);
            this.fpsExportLog.TabIndex = 8;
            this.fpsExportLog.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpsExportLog.Visible = false;
            this.fpsExportLog.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpsExportLog_ButtonClicked);
            // 
            // fpsExportLog_Sheet
            // 
            this.fpsExportLog_Sheet.Reset();
            this.fpsExportLog_Sheet.SheetName = "Sheet";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpsExportLog_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpsExportLog_Sheet.ColumnCount = 6;
            this.fpsExportLog_Sheet.RowCount = 0;
            this.fpsExportLog_Sheet.ActiveColumnIndex = -1;
            this.fpsExportLog_Sheet.ActiveRowIndex = -1;
            this.fpsExportLog_Sheet.AllowNoteEdit = false;
            this.fpsExportLog_Sheet.AutoCalculation = false;
            this.fpsExportLog_Sheet.AutoGenerateColumns = false;
            this.fpsExportLog_Sheet.AutoSortFrozenRows = false;
            this.fpsExportLog_Sheet.AutoSortTrailingFrozenRows = false;
            this.fpsExportLog_Sheet.AutoUpdateNotes = false;
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Job";
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Export";
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Type";
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "Progress";
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 4).Value = "Open";
            this.fpsExportLog_Sheet.ColumnHeader.Cells.Get(0, 5).Value = "Status";
            textCellType1.EnableSubEditor = false;
            this.fpsExportLog_Sheet.Columns.Get(0).CellType = textCellType1;
            this.fpsExportLog_Sheet.Columns.Get(0).Label = "Job";
            this.fpsExportLog_Sheet.Columns.Get(0).MergePolicy = FarPoint.Win.Spread.Model.MergePolicy.Always;
            this.fpsExportLog_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
            this.fpsExportLog_Sheet.Columns.Get(0).Width = 100F;
            textCellType2.EnableSubEditor = false;
            this.fpsExportLog_Sheet.Columns.Get(1).CellType = textCellType2;
            this.fpsExportLog_Sheet.Columns.Get(1).Label = "Export";
            this.fpsExportLog_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
            this.fpsExportLog_Sheet.Columns.Get(1).Width = 80F;
            textCellType3.EnableSubEditor = false;
            this.fpsExportLog_Sheet.Columns.Get(2).CellType = textCellType3;
            this.fpsExportLog_Sheet.Columns.Get(2).Label = "Type";
            this.fpsExportLog_Sheet.Columns.Get(2).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
            this.fpsExportLog_Sheet.Columns.Get(2).Width = 77F;
            progressCellType1.FillColor = System.Drawing.Color.ForestGreen;
            progressCellType1.FillColor2 = System.Drawing.Color.ForestGreen;
            this.fpsExportLog_Sheet.Columns.Get(3).CellType = progressCellType1;
            this.fpsExportLog_Sheet.Columns.Get(3).Label = "Progress";
            this.fpsExportLog_Sheet.Columns.Get(3).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpsExportLog_Sheet.Columns.Get(3).Width = 100F;
            imageCellType1.Style = FarPoint.Win.RenderStyle.Normal;
            imageCellType1.TransparencyColor = System.Drawing.Color.Empty;
            imageCellType1.TransparencyTolerance = 0;
            this.fpsExportLog_Sheet.Columns.Get(4).CellType = imageCellType1;
            this.fpsExportLog_Sheet.Columns.Get(4).Label = "Open";
            this.fpsExportLog_Sheet.Columns.Get(4).Width = 78F;
            textCellType4.EnableSubEditor = false;
            textCellType4.MaxLength = 3000;
            textCellType4.Multiline = true;
            textCellType4.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            textCellType4.StringTrim = System.Drawing.StringTrimming.EllipsisCharacter;
            textCellType4.WordWrap = true;
            this.fpsExportLog_Sheet.Columns.Get(5).CellType = textCellType4;
            this.fpsExportLog_Sheet.Columns.Get(5).Label = "Status";
            this.fpsExportLog_Sheet.Columns.Get(5).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Top;
            this.fpsExportLog_Sheet.Columns.Get(5).Width = 220F;
            this.fpsExportLog_Sheet.DataAutoCellTypes = false;
            this.fpsExportLog_Sheet.DataAutoHeadings = false;
            this.fpsExportLog_Sheet.DataAutoSizeColumns = false;
            this.fpsExportLog_Sheet.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.fpsExportLog_Sheet.DefaultStyle.Parent = "DataAreaDefault";
            this.fpsExportLog_Sheet.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpsExportLog_Sheet.RowHeader.Columns.Default.Resizable = false;
            this.fpsExportLog_Sheet.Rows.Default.Height = 100F;
            this.fpsExportLog_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdExportData
            // 
            this.cmdExportData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExportData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdExportData.Location = new System.Drawing.Point(587, 475);
            this.cmdExportData.Name = "cmdExportData";
            this.cmdExportData.Size = new System.Drawing.Size(166, 25);
            this.cmdExportData.TabIndex = 4;
            this.cmdExportData.Text = "Export Jobs";
            this.cmdExportData.UseVisualStyleBackColor = true;
            this.cmdExportData.Click += new System.EventHandler(this.cmdExportData_Click);
            // 
            // cmdDeleteJob
            // 
            this.cmdDeleteJob.AutoSize = true;
            this.cmdDeleteJob.Location = new System.Drawing.Point(231, 190);
            this.cmdDeleteJob.Name = "cmdDeleteJob";
            this.cmdDeleteJob.Size = new System.Drawing.Size(139, 25);
            this.cmdDeleteJob.TabIndex = 3;
            this.cmdDeleteJob.Text = "Delete Selected Jobs";
            this.cmdDeleteJob.UseVisualStyleBackColor = true;
            this.cmdDeleteJob.Click += new System.EventHandler(this.cmdDeleteJob_Click);
            // 
            // tabViewEditData
            // 
            this.tabViewEditData.BackColor = System.Drawing.SystemColors.Control;
            this.tabViewEditData.Controls.Add(this.cmdFindColumn);
            this.tabViewEditData.Controls.Add(this.cmdAddWeight);
            this.tabViewEditData.Controls.Add(this.cmdAddSegment);
            this.tabViewEditData.Controls.Add(this.cmdAddVariable);
            this.tabViewEditData.Controls.Add(this.cmdSaveChanges);
            this.tabViewEditData.Controls.Add(this.cmdCut);
            this.tabViewEditData.Controls.Add(this.cmdPaste);
            this.tabViewEditData.Controls.Add(this.cmdDeleteCol);
            this.tabViewEditData.Controls.Add(this.fpsStudyData);
            this.tabViewEditData.Controls.Add(this.cmdDeleteRow);
            this.tabViewEditData.Controls.Add(this.cmdCopy);
            this.tabViewEditData.Controls.Add(this.pbViewEditData);
            this.tabViewEditData.Controls.Add(this.lblEditData);
            this.tabViewEditData.Location = new System.Drawing.Point(4, 22);
            this.tabViewEditData.Name = "tabViewEditData";
            this.tabViewEditData.Padding = new System.Windows.Forms.Padding(3);
            this.tabViewEditData.Size = new System.Drawing.Size(759, 506);
            this.tabViewEditData.TabIndex = 0;
            this.tabViewEditData.Text = "View/Edit Data";
            // 
            // cmdFindColumn
            // 
            this.cmdFindColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFindColumn.BackColor = System.Drawing.SystemColors.Control;
            this.cmdFindColumn.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdFindColumn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdFindColumn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdFindColumn.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
            this.cmdFindColumn.Location = new System.Drawing.Point(722, 318);
            this.cmdFindColumn.Name = "cmdFindColumn";
            this.cmdFindColumn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdFindColumn.Size = new System.Drawing.Size(33, 33);
            this.cmdFindColumn.TabIndex = 12;
            this.cmdFindColumn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdFindColumn, "Find Column");
            this.cmdFindColumn.UseVisualStyleBackColor = true;
            this.cmdFindColumn.Click += new System.EventHandler(this.cmdFindColumn_Click);
            // 
            // cmdAddWeight
            // 
            this.cmdAddWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddWeight.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddWeight.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddWeight.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddWeight.Image = global::LighthouseStudio.Core.Properties.Resources.weight_24;
            this.cmdAddWeight.Location = new System.Drawing.Point(722, 162);
            this.cmdAddWeight.Name = "cmdAddWeight";
            this.cmdAddWeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddWeight.Size = new System.Drawing.Size(33, 33);
            this.cmdAddWeight.TabIndex = 11;
            this.cmdAddWeight.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdAddWeight, "Add Weight");
            this.cmdAddWeight.UseVisualStyleBackColor = true;
            this.cmdAddWeight.Click += new System.EventHandler(this.cmdAddSegment_Click);
            // 
            // cmdAddSegment
            // 
            this.cmdAddSegment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddSegment.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddSegment.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddSegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddSegment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddSegment.Image = global::LighthouseStudio.Core.Properties.Resources.user_group_colored_24;
            this.cmdAddSegment.Location = new System.Drawing.Point(722, 123);
            this.cmdAddSegment.Name = "cmdAddSegment";
            this.cmdAddSegment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddSegment.Size = new System.Drawing.Size(33, 33);
            this.cmdAddSegment.TabIndex = 4;
            this.cmdAddSegment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdAddSegment, "Add Segment");
            this.cmdAddSegment.UseVisualStyleBackColor = true;
            this.cmdAddSegment.Click += new System.EventHandler(this.cmdAddSegment_Click);
            // 
            // cmdAddVariable
            // 
            this.cmdAddVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddVariable.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddVariable.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddVariable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddVariable.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
            this.cmdAddVariable.Location = new System.Drawing.Point(722, 84);
            this.cmdAddVariable.Name = "cmdAddVariable";
            this.cmdAddVariable.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddVariable.Size = new System.Drawing.Size(33, 33);
            this.cmdAddVariable.TabIndex = 3;
            this.cmdAddVariable.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdAddVariable, "Add Column");
            this.cmdAddVariable.UseVisualStyleBackColor = true;
            this.cmdAddVariable.Click += new System.EventHandler(this.cmdAddMerged_Click);
            // 
            // cmdSaveChanges
            // 
            this.cmdSaveChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSaveChanges.AutoSize = true;
            this.cmdSaveChanges.Location = new System.Drawing.Point(670, 472);
            this.cmdSaveChanges.Name = "cmdSaveChanges";
            this.cmdSaveChanges.Size = new System.Drawing.Size(87, 25);
            this.cmdSaveChanges.TabIndex = 8;
            this.cmdSaveChanges.Text = "Save Changes";
            this.ToolTipMain.SetToolTip(this.cmdSaveChanges, "Commit changes made to disk");
            this.cmdSaveChanges.UseVisualStyleBackColor = true;
            this.cmdSaveChanges.Click += new System.EventHandler(this.cmdSaveChanges_Click);
            // 
            // cmdCut
            // 
            this.cmdCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(722, 201);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 5;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCut, "Cut selected cells");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(722, 279);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 7;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste data from clipboard");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdDeleteCol
            // 
            this.cmdDeleteCol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteCol.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteCol.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteCol.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteCol.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_delete_24;
            this.cmdDeleteCol.Location = new System.Drawing.Point(722, 45);
            this.cmdDeleteCol.Name = "cmdDeleteCol";
            this.cmdDeleteCol.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteCol.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteCol.TabIndex = 2;
            this.cmdDeleteCol.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdDeleteCol, "Delete Column");
            this.cmdDeleteCol.UseVisualStyleBackColor = true;
            this.cmdDeleteCol.Click += new System.EventHandler(this.cmdDeleteCol_Click);
            // 
            // fpsStudyData
            // 
            this.fpsStudyData.AccessibleDescription = "fpsStudyData, Sheet1, Row 0, Column 0, ";
            this.fpsStudyData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpsStudyData.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpsStudyData.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpsStudyData.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpsStudyData.Location = new System.Drawing.Point(3, 3);
            this.fpsStudyData.Name = "fpsStudyData";
            this.fpsStudyData.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpsStudyData.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.fpsStudyData.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpsStudyData_Sheet});
            this.fpsStudyData.Size = new System.Drawing.Size(715, 463);
            this.fpsStudyData.TabIndex = 0;
            this.fpsStudyData.TabStripInsertTab = false;
            this.fpsStudyData.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpsStudyData.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.fpsStudyData_CellClick);
            this.fpsStudyData.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.fpsStudyData_CellDoubleClick);
            this.fpsStudyData.EditError += new FarPoint.Win.Spread.EditErrorEventHandler(this.fpsStudyData_EditError);
            this.fpsStudyData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpsStudyData_KeyDown);
            // 
            // fpsStudyData_Sheet
            // 
            this.fpsStudyData_Sheet.Reset();
            this.fpsStudyData_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpsStudyData_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpsStudyData_Sheet.Columns.Get(0).Locked = true;
            this.fpsStudyData_Sheet.SelectionPolicy = FarPoint.Win.Spread.Model.SelectionPolicy.MultiRange;
            this.fpsStudyData_Sheet.CellChanged += new FarPoint.Win.Spread.SheetViewEventHandler(this.fpsStudyData_Sheet_CellChanged);
            this.fpsStudyData_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // pbViewEditData
            // 
            this.pbViewEditData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pbViewEditData.Location = new System.Drawing.Point(3, 253);
            this.pbViewEditData.Name = "pbViewEditData";
            this.pbViewEditData.Size = new System.Drawing.Size(715, 23);
            this.pbViewEditData.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbViewEditData.TabIndex = 10;
            this.pbViewEditData.Visible = false;
            // 
            // lblEditData
            // 
            this.lblEditData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEditData.Location = new System.Drawing.Point(6, 235);
            this.lblEditData.Name = "lblEditData";
            this.lblEditData.Size = new System.Drawing.Size(712, 15);
            this.lblEditData.TabIndex = 9;
            this.lblEditData.Text = "Loading Data...";
            this.lblEditData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lstJobName
            // 
            this.lstJobName.Text = "Job Name";
            this.lstJobName.Width = 200;
            // 
            // lstExportTypes
            // 
            this.lstExportTypes.Text = "Export Actions";
            this.lstExportTypes.Width = 523;
            // 
            // cmdHelp
            // 
            this.cmdHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new System.Drawing.Point(4, 544);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 25);
            this.cmdHelp.TabIndex = 1;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // mnuViewData
            // 
            this.mnuViewData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditCol,
            this.mnuAddCol,
            this.mnuDelRow,
            this.mnuDelCol});
            this.mnuViewData.Name = "mnuViewData";
            this.mnuViewData.Size = new System.Drawing.Size(154, 92);
            // 
            // mnuEditCol
            // 
            this.mnuEditCol.Name = "mnuEditCol";
            this.mnuEditCol.Size = new System.Drawing.Size(153, 22);
            this.mnuEditCol.Text = "Edit Column";
            this.mnuEditCol.Click += new System.EventHandler(this.mnuEditCol_Click);
            // 
            // mnuAddCol
            // 
            this.mnuAddCol.Name = "mnuAddCol";
            this.mnuAddCol.Size = new System.Drawing.Size(153, 22);
            this.mnuAddCol.Text = "Add Column";
            this.mnuAddCol.Click += new System.EventHandler(this.mnuAddCol_Click);
            // 
            // mnuDelRow
            // 
            this.mnuDelRow.Name = "mnuDelRow";
            this.mnuDelRow.Size = new System.Drawing.Size(153, 22);
            this.mnuDelRow.Text = "Delete Row";
            this.mnuDelRow.Click += new System.EventHandler(this.mnuDelRow_Click);
            // 
            // mnuDelCol
            // 
            this.mnuDelCol.Name = "mnuDelCol";
            this.mnuDelCol.Size = new System.Drawing.Size(153, 22);
            this.mnuDelCol.Text = "Delete Column";
            this.mnuDelCol.Click += new System.EventHandler(this.mnuDelCol_Click);
            // 
            // DataManagementForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(773, 577);
            this.ControlBox = false;
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.cmdClose);
            this.MinimumSize = new System.Drawing.Size(781, 561);
            this.Name = "DataManagementForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Management";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataManagementForm_FormClosing);
            this.Load += new System.EventHandler(this.DataManagementForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DataManagementForm_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabAccumulate.ResumeLayout(false);
            this.tabAccumulate.PerformLayout();
            this.panelAccumulate.ResumeLayout(false);
            this.panelAccumulate.PerformLayout();
            this.fraMaxDiff.ResumeLayout(false);
            this.fraMaxDiff.PerformLayout();
            this.fraCva.ResumeLayout(false);
            this.fraCva.PerformLayout();
            this.tabExportData.ResumeLayout(false);
            this.tabExportData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvExportJobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsExportLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsExportLog_Sheet)).EndInit();
            this.tabViewEditData.ResumeLayout(false);
            this.tabViewEditData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpsStudyData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpsStudyData_Sheet)).EndInit();
            this.mnuViewData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// One regex-checked cell type is shared by the double, float and decimal columns.
        /// </summary>
        private class DecimalRegexCellType : RegularExpressionCellType
        {
            /// <summary>
            /// Doubles are formatted with ToFloatingPointString. Other values use the base
            /// formatting.
            /// </summary>
            public override string Format(object obj)
            {
                // Only double values take the custom text. Float and decimal values use the base
                // formatting.
                if (obj is double)
                {
                    return ((double)obj).ToFloatingPointString();
                }
                return base.Format(obj);
            }
        }

        /// <summary>
        /// Allows an optional minus sign, up to 9 integer digits and up to 15 decimal digits. For
        /// example, "-123.45" and ".5" pass, but "1234567890" fails.
        /// </summary>
        private static readonly DecimalRegexCellType m_rxcelltype = new DecimalRegexCellType
        {
            RegularExpression = @"^-?\d{0,9}(?>\.\d{0,15})?$",
            EnableSubEditor = false
        };

        /// <summary>
        /// UpdateViewDataTab looks up each column's cell type here by its .NET data type. long and
        /// ulong use regex checks instead of number cells, and each integer type below is
        /// range-checked to its own min and max.
        /// </summary>
        private static readonly Dictionary<Type, BaseCellType> m_oCellTypes = new Dictionary<Type, BaseCellType>
        {
            { typeof(double), m_rxcelltype },
            { typeof(float), m_rxcelltype },
            { typeof(decimal), m_rxcelltype },

            { typeof(long), new RegularExpressionCellType { RegularExpression = @"^-?\d+$", EnableSubEditor = false}}, // Allow negative
            { typeof(ulong), new RegularExpressionCellType { RegularExpression = @"^\d+$", EnableSubEditor = false} }, // Unsigned

            { typeof(int), new NumberCellType { DecimalPlaces = 0, MinimumValue = int.MinValue, MaximumValue = int.MaxValue} },
            { typeof(uint), new NumberCellType {DecimalPlaces = 0, MinimumValue = uint.MinValue, MaximumValue = uint.MaxValue} },
            { typeof(short), new NumberCellType { DecimalPlaces = 0, MinimumValue = short.MinValue, MaximumValue = short.MaxValue} },
            { typeof(ushort), new NumberCellType { DecimalPlaces = 0, MinimumValue = ushort.MinValue, MaximumValue = ushort.MaxValue} },
            { typeof(byte), new NumberCellType { DecimalPlaces = 0, MinimumValue = byte.MinValue, MaximumValue = byte.MaxValue} },
            { typeof(sbyte), new NumberCellType { DecimalPlaces = 0, MinimumValue = sbyte.MinValue, MaximumValue = sbyte.MaxValue} },
            { typeof(string), new TextCellType { MaxLength = int.MaxValue } },
            { typeof(bool), new CheckBoxCellType()}
        };

    }
}
