/*
 * Implements a modal window with three tabs. The first gathers respondent data into the project's
 * data manager from a server URL, local or external files, or paper-and-pencil files. The second
 * defines and runs export jobs. The third shows the data in a Spread grid whose data model is the
 * data manager itself, so edits reach the data store directly. Initialize must run before the form
 * loads, because the Load handler reads the project, symbol lists and data manager that it stores.
 * On load the data file is copied to a temporary file that acts as the restore point: Commit
 * overwrites the copy after saving, and RollbackAsync reverts the data manager to it. _changesMade
 * and DataNeedsSaving ask the user to save, discard or keep editing before the tab changes or the
 * form closes. Long operations run inside a modal progress form, after which the handlers commit
 * transactions, refresh the symbol cache and raise data-update events so the grid redraws.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Text.RegularExpressions;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Extensions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.Comparers;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Shared.OperationResult;

using BRASATEC.Shared.Progress.Abstractions;
using DataGridView = BRASATEC.Desktop.WinForms.Core.DataGridView;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  /// <summary>
  /// The form holds no respondent data of its own; it works through the project and data manager
  /// handed to Initialize and through one temporary copy of the data manager's file.
  /// </summary>
  [ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  public class DataManagementForm : Form
  {
    #region Enums
    /// <summary>
    /// Picks how FinalizeExportStatus colours a log row's status cell: Failure paints it red with
    /// white text, Warning paints it yellow, and Ok leaves the existing colours.
    /// </summary>
    private enum ExportStatusType { Failure, Warning, Ok }
    #endregion

    #region Constants
    /// <summary>
    /// Tab indices that ShowHelp and tabControl_SelectedIndexChanged compare against
    /// _tabs.SelectedIndex; they hold only while the pages are added to _tabs in this order in
    /// InitializeComponent: accumulate, export, view/edit.
    /// </summary>
    public const int AccumulateTab = 0;
    public const int ExportTab = 1;
    public const int ViewDataTab = 2;

    /// <summary>
    /// Accumulate-source codes returned by GetAccumulatMethod, saved under the LastAccumulate
    /// setting and accepted by Initialize, where -1 means restore the saved choice; the Load
    /// handler maps any value it does not recognise to the live-survey radio button.
    /// </summary>
    public const int WebServerAccumulate = 0;
    public const int DataFileAccumulate = 1;
    public const int ExternalAccumulate = 2;
    public const int PaperPencilAccumulate = 3;

    /// <summary>
    /// Column indices in the export log sheet, matching the six columns set up in
    /// InitializeComponent (Folder, File, Type, Progress, Open, Status); some export code writes
    /// columns 0, 1, 2 and 5 by literal number, so reordering the sheet means updating both.
    /// </summary>
    private const int JobColumn = 0;
    private const int ExportColumn = 1;
    private const int TypeColumn = 2;
    private const int ProgressColumn = 3;
    private const int OpenColumn = 4;
    private const int StatusColumn = 5;

    /// <summary>
    /// Last parts of the per-study setting keys built in LoadWinProperties and SaveWinProperties.
    /// </summary>
    private const string LastTab = "lasttab";
    private const string LastAccumulate = "lastaccumulate";
    #endregion

    #region Fields
    /// <summary>
    /// Starts true so that the first visit to the view/edit tab loads the grid; SetViewEditUI
    /// writes its argument here, and accumulating ORs in whether respondents were added, so new
    /// data forces a reload.
    /// </summary>
    private bool _viewEditHasNotLoaded = true;
    /// <summary>
    /// Set by grid edits, row and column deletes and variable changes; cleared by SaveDbChanges or
    /// by a discard, and DataNeedsSaving prompts only while it is true.
    /// </summary>
    private bool _changesMade;
    /// <summary>
    /// While this or _isLoading is true, the FormClosing handler cancels the close.
    /// </summary>
    private bool _isExporting;
    /// <summary>
    /// Set by SetViewEditUI(false) while the grid is being rebuilt and cleared when the background
    /// load finishes.
    /// </summary>
    private bool _isLoading;
    /// <summary>
    /// True only while the cancel branch of a tab change moves back to the view/edit tab, so the
    /// nested SelectedIndexChanged call skips the save prompt and the reload.
    /// </summary>
    private bool _programmicTabChange;
    /// <summary>
    /// -1 means no method was passed to Initialize; the Load handler then uses the saved value.
    /// </summary>
    private int _accumulateMethod = -1;
    /// <summary>
    /// Becomes true once a background grid load ends without an exception; it gates the edit
    /// buttons and decides whether cell changes count as unsaved edits.
    /// </summary>
    private bool _viewEditLoadSuccess;
    

    /// <summary>
    /// Reset to an empty list on each grid load; UpdateViewDataTab paints every listed column red
    /// with white text.
    /// </summary>
    private List<DataColumn> _invalidFields;
    /// <summary>
    /// Name of the tab page restored on load, read from settings with the accumulate tab page's
    /// Name as the default.
    /// </summary>
    private string _loadTab;
    /// <summary>
    /// Accumulate method read from settings, -1 when none has been stored.
    /// </summary>
    private int _loadAccumulate;
    /// <summary>
    /// Path returned by Path.GetTempFileName; it receives a copy of the data file on load, after
    /// accumulating and on every Commit, RollbackAsync reverts to it, and closing the form deletes
    /// it.
    /// </summary>
    private string _tempDatabase;

    private ILighthouseProject _lighthouseProject;
    private List<UploadSymbol> _uploadSymbols;
    /// <summary>
    /// Keyed by field name; an export field with no key here and no upload symbol of the same name
    /// counts as missing.
    /// </summary>
    private Dictionary<string, DataInfo> _dataInfos;
    private DataManager _dataManager;

    /// <summary>
    /// Field names offered by the Find Field dialog; rebuilt from the schema after load and after
    /// accumulating, and patched by the add, delete and rename paths so it stays in step with the
    /// grid columns.
    /// </summary>
    private List<string> _columnLabels;

    //Regex cell type to handle scenarios where decimal 
    //values cannot be parsed by NumberCellType and 
    //the firstChanceException handler starts to slow 
    //down with Spread being so chatty
    private readonly static DecimalRegexCellType _decimalRegexCellType = 
      new DecimalRegexCellType() { RegularExpression = @"^-?\d{0,9}(?>\.\d{0,15})?$", EnableSubEditor = false };

    //See DataManager.Datatype overrides on how the 
    //SQLite datatypes are being mapped to .NET datatypes
    private readonly static Dictionary<Type, BaseCellType> _cellTypes = 
      new Dictionary<Type, BaseCellType>
      {
        { typeof(double),  _decimalRegexCellType },
        { typeof(float),   _decimalRegexCellType },
        { typeof(decimal), _decimalRegexCellType },

        { typeof(bool),    new CheckBoxCellType()},

        { typeof(long),    new RegularExpressionCellType() 
                           {                           
                                RegularExpression = @"^-?\d+$",
                                EnableSubEditor = false
                           } },
        { typeof(ulong),   new RegularExpressionCellType() 
                           {                           
                                RegularExpression = @"^\d+$",
                                EnableSubEditor = false
                           } },

        { typeof(int),     new NumberCellType() 
                           {
                             DecimalPlaces = 0,
                             MinimumValue = int.MinValue,
                             MaximumValue = int.MaxValue,
                           } },
        { typeof(uint),   new NumberCellType() 
                          {
                            DecimalPlaces = 0,
                            MinimumValue = uint.MinValue,
                            MaximumValue = uint.MaxValue,
                          } },

        { typeof(short),   new NumberCellType() 
                           {
                             DecimalPlaces = 0,
                             MinimumValue = short.MinValue,
                             MaximumValue = short.MaxValue,
                           } },
        { typeof(ushort),  new NumberCellType() 
                           {
                             DecimalPlaces = 0,
                             MinimumValue = ushort.MinValue,
                             MaximumValue = ushort.MaxValue,
                           } },


        { typeof(byte),    new NumberCellType() 
                           {
                             DecimalPlaces = 0,
                             MinimumValue = byte.MinValue,
                             MaximumValue = byte.MaxValue,
                           } },
        { typeof(sbyte),   new NumberCellType() 
                           {
                             DecimalPlaces = 0,
                             MinimumValue = sbyte.MinValue,
                             MaximumValue = sbyte.MaxValue,
                           } },


        { typeof(string),  new TextCellType()
                           {
                             MaxLength = Int32.MaxValue
                           } }
      };

    #endregion

    #region Properties
    /// <summary>
    /// True when the project has at least one CvaManager entry; it controls whether the CVA option
    /// group is visible and whether the card-number answer type is honoured.
    /// </summary>
    private bool CVAPnPEnabled
    {
      get { return _lighthouseProject.CvaManager.Count > 0; }
    }

    /// <summary>
    /// True when the project has at least one MaxDiffManager entry; it gates the MaxDiff option
    /// group and example label.
    /// </summary>
    private bool MXDPnPEnabled
    {
      get { return _lighthouseProject.MaxDiffManager.Count > 0; }
    }

    /// <summary>
    /// Uses the non-short-circuit | so all three counts are read; true if any manager has entries,
    /// which enables the paper-and-pencil radio button.
    /// </summary>
    private bool PnPEnabled
    {
      get { return CVAPnPEnabled | MXDPnPEnabled | _lighthouseProject.CbcManager.Count > 0; }
    }
    #endregion

    #region Form Events
    /// <summary>
    /// Only builds the controls; Initialize has to be called before the form is shown.
    /// </summary>
    public DataManagementForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Stores references, not copies, so export-job and setting changes made by this form land on
    /// the caller's project objects.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, List<UploadSymbol> uploadSymbols, Dictionary<string, DataInfo> dataInfos, int accumulateMethod)
    {
      _lighthouseProject = lighthouseProject;
      _uploadSymbols = uploadSymbols;
      _dataInfos = dataInfos;
      _dataManager = _lighthouseProject.DataManager;
      _accumulateMethod = accumulateMethod;
    }

    /// <summary>
    /// Keys have the form "Studies.&lt;project label&gt;.&lt;form Name&gt;.lasttab"; the form's
    /// Name is set to "DataManagementForm" in InitializeComponent, so project "Study1" reads
    /// "Studies.Study1.DataManagementForm.lasttab".
    /// </summary>
    private void LoadWinProperties()
    {
      LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
      _loadTab = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("Studies." + _lighthouseProject.GetProjectLabel() + "." + this.Name + "." + LastTab, _accumulateTabPage.Name);
      _loadAccumulate = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("Studies." + _lighthouseProject.GetProjectLabel() + "." + this.Name + "." + LastAccumulate, -1);
    }

    /// <summary>
    /// Reloads the settings store, writes the selected tab page's Name and the current accumulate
    /// method under the same keys LoadWinProperties reads, and saves.
    /// </summary>
    private void SaveWinProperties()
    {
      LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
      LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Studies." + _lighthouseProject.GetProjectLabel() + "." + this.Name + "." + LastTab, _tabs.SelectedTab.Name);
      LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Studies." + _lighthouseProject.GetProjectLabel() + "." + this.Name + "." + LastAccumulate, GetAccumulatMethod());
      LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
    }

    /// <summary>
    /// Rebuilds the export manager's job list in grid row order from each row's Tag, and the
    /// selected-job list from rows whose Export checkbox (column 2) is ticked; it also stores the
    /// trimmed admin URL and the MaxDiff answer choice.
    /// </summary>
    private void Save()
    {
      _lighthouseProject.ExportManager.SelectedJobs.Clear();
      _lighthouseProject.ExportManager.ExportJobs.Clear();
      foreach (DataGridViewRow row in _exportJobsDataGridView.Rows)
      {
        _lighthouseProject.ExportManager.ExportJobs.Add((ExportJob)row.Tag);
        if ((bool)row.Cells[2].Value)
        {
          _lighthouseProject.ExportManager.SelectedJobs.Add((string)row.Cells[0].Value);
        }
      }

      _lighthouseProject.ServerSettings.AdminModuleURL = _adminModuleUrlTextBox.Text.Trim();
      _lighthouseProject.MaxDiffManager.AccumulateByItemNumbers = optMaxDiffAnsItemNumbers.Checked;
    }

    /// <summary>
    /// Sets up the form after Initialize: restores saved tab and method, fills the export-job grid,
    /// snapshots the data file and binds the grid to the data manager.
    /// </summary>
    private void DataManagementForm_Load(object sender, EventArgs e)
    {
      LoadWinProperties();

      // Falls back to the literal "studyname" when the project has no label.
      _localFilesRadioButton.Text = @"Data collected with a Lighthouse Studio survey (" + (_lighthouseProject.GetProjectLabel() ?? "studyname") + @"_data.csv)";
      // GetTempFileName creates an empty file, which the copy further down overwrites with the
      // data file.
      _tempDatabase = Path.GetTempFileName();
      // cmdAddSegment and cmdAddWeight share one Click handler, which reads this bool Tag: false
      // adds a segment variable, true a weight.
      cmdAddSegment.Tag = false;
      cmdAddWeight.Tag = true;

      // F2 starts editing and Enter moves down a row, both while the grid has focus and while a
      // child of it, such as a cell editor, has focus.
      InputMap im = fpsStudyData.GetInputMap(InputMapMode.WhenFocused);
      im.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
      im.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

      InputMap im2 = fpsStudyData.GetInputMap(InputMapMode.WhenAncestorOfFocused);
      im2.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
      im2.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

      // Each row shows the job name, its export names joined by commas and whether it is in
      // SelectedJobs; the row's Tag keeps the ExportJob itself, which Save and the export run read
      // back.
      _exportJobsDataGridView.Rows.Clear();
      foreach (ExportJob exportJob in _lighthouseProject.ExportManager.ExportJobs)
      {
        int index = _exportJobsDataGridView.Rows.Add(new object[]
        {
          exportJob.JobName,
          string.Join(",", exportJob.ExportTypes.Select(x => x.ExportName)),
          _lighthouseProject.ExportManager.SelectedJobs.Contains(exportJob.JobName)
        });
        _exportJobsDataGridView.Rows[index].Tag = exportJob;
      }

      // With no job selected for export, the first row is highlighted (row selection, not the
      // Export checkbox).
      if (_lighthouseProject.ExportManager.SelectedJobs.Count == 0 && _exportJobsDataGridView.Rows.Count > 0)
      {
        _exportJobsDataGridView.Rows[0].Selected = true;
      }

      _exportLogSpread_Sheet.RowCount = 0;

      _adminModuleUrlTextBox.Text = _lighthouseProject.ServerSettings.AdminModuleURL;
      // CheckedChanged fires only when the value changes, so the handler is also called directly
      // to apply the live-survey enable states.
      _liveSurveyRadioButton.Checked = true;

      optFromWebData_CheckedChanged(_liveSurveyRadioButton, EventArgs.Empty);
      _cvaPaperAndPencilOptionsGroupBox.Visible = CVAPnPEnabled;
      _mxdPaperAndPencilOptionsGroupBox.Visible = MXDPnPEnabled;
      optMaxDiffAnsAlternatives.Checked = !_lighthouseProject.MaxDiffManager.AccumulateByItemNumbers;
      optMaxDiffAnsItemNumbers.Checked = _lighthouseProject.MaxDiffManager.AccumulateByItemNumbers;
      _paperAndPencilRadioButton.Enabled = PnPEnabled;
      SetPnPControls(false);

      // Brings the MaxDiff example label into line with the restored answer choice.
      if (optMaxDiffAnsAlternatives.Checked)
      {
        optMaxDiffAnsAlternatives_CheckedChanged(optMaxDiffAnsAlternatives, EventArgs.Empty);
      }
      else
      {
        optMaxDiffAnsItemNumbers_CheckedChanged(optMaxDiffAnsItemNumbers, EventArgs.Empty);
      }

      // First snapshot of the data file; rollback returns to this state until Commit or an
      // accumulate replaces it.
      File.Copy(_dataManager.FileName, _tempDatabase, true);

      _dataManager.RefreshSegments();
      // The data manager itself is the sheet's data model, so cell edits, cuts and pastes go
      // straight to the data store.
      fpsStudyData_Sheet.Models.Data = _dataManager;

      // Errors raised while refreshing segments are shown once and cleared so later HasError
      // checks start clean.
      if (_dataManager.HasError == true)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(_dataManager.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
        _dataManager.ClearLastError();
      }

      _columnLabels = _dataManager.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();

      // Saved tab and method are used only when the caller passed -1; an explicit method keeps the
      // tab from the designer.
      if (_accumulateMethod == -1)
      {
        _tabs.SelectTab(_loadTab);
        _accumulateMethod = _loadAccumulate;
      }
      // Called directly because SelectTab raises SelectedIndexChanged only when the index changes;
      // this sets AcceptButton and starts a grid load if the view/edit tab is showing.
      tabControl_SelectedIndexChanged(null, EventArgs.Empty);

      // Setting Checked fires the radio's handler, which enables the matching input controls; the
      // paper-and-pencil value is honoured only when PnPEnabled, otherwise the live survey is
      // chosen.
      switch (_accumulateMethod)
      {
        case DataFileAccumulate:
          _localFilesRadioButton.Checked = true;
          break;
        case ExternalAccumulate:
          _externalFileRadioButton.Checked = true;
          break;
        case PaperPencilAccumulate when PnPEnabled:
          _paperAndPencilRadioButton.Checked = true;
          break;
        default:
          _liveSurveyRadioButton.Checked = true;
          break;
      }
    }

    /// <summary>
    /// Closing is refused while a grid load or an export is running; otherwise unsaved edits are
    /// saved, discarded or the close is cancelled before the temp file is deleted.
    /// </summary>
    private void DataManagementForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_isLoading || _isExporting)
      {
        e.Cancel = true;
        return;
      }

      Func<Task> rollbackTask = RollbackAsync;
      // Save disables the grid then copies the data file over the snapshot; discard reverts to the
      // snapshot; cancel sets e.Cancel, and DataNeedsSaving then returns false.
      bool dataNeedsSaving = DataNeedsSaving(() =>
      {
        SetViewEditUI(false);
        SaveDbChanges();
      }, rollbackTask, () =>
      {
        e.Cancel = true;
      });

      // False means the user chose to keep editing, so nothing below runs.
      if (dataNeedsSaving == false)
      {
        return;
      }

      // Deletes the snapshot, then writes export jobs and window settings back.
      File.Delete(_tempDatabase);
      Save();
      SaveWinProperties();
    }

    /// <summary>
    /// Marks the request handled so the help request does not go on to the parent.
    /// </summary>
    private void DataManagementForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Maps the selected tab index to a help topic key; an index outside the three tab constants
    /// throws NotImplementedException.
    /// </summary>
    private void ShowHelp()
    {
      string key;

      switch (_tabs.SelectedIndex)
      {
        case AccumulateTab:
          key = "get-data";
          break;
        case ExportTab:
          key = "export-data";
          break;
        case ViewDataTab:
          key = "viewing-editing-data";
          break;
        default:
          throw new NotImplementedException("Handle more tabs");
      }

      BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(key);
    }
    #endregion

    #region GUI Events
    /// <summary>
    /// None of the four radio handlers reads which button raised the event or whether it is
    /// checked; each enables its own input group and disables the other three.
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
    /// Enables the admin URL box and its example label.
    /// </summary>
    private void SetAdminModuleControls(bool bEnabled)
    {
      _adminModuleUrlTextBox.Enabled = bEnabled;
      _adminModuleExampleLabel.Enabled = bEnabled;
    }

    private void SetLocalControls(bool bEnabled)
    {
      _localFilesTextBox.Enabled = bEnabled;
      _browseLocalButton.Enabled = bEnabled;
    }

    private void SetExternalControls(bool bEnabled)
    {
      _externalFileTextBox.Enabled = bEnabled;
      _browseExternalFileButton.Enabled = bEnabled;
    }

    /// <summary>
    /// Turns the file box, browse button and both CVA and MaxDiff option groups on or off together.
    /// </summary>
    private void SetPnPControls(bool bEnabled)
    {
      _paperAndPencilTextBox.Enabled = bEnabled;
      _browsePaperAndPencilButton.Enabled = bEnabled;

      _cvaPaperAndPencilOptionsGroupBox.Enabled = bEnabled;
      optCvaAnsCardNumbers.Enabled = bEnabled;
      optCvaAnsRating.Enabled = bEnabled;

      _mxdPaperAndPencilOptionsGroupBox.Enabled = bEnabled;
      optMaxDiffAnsAlternatives.Enabled = bEnabled;
      optMaxDiffAnsItemNumbers.Enabled = bEnabled;
      lblMaxDiffAlternativesExample.Enabled = bEnabled;
    }

    /// <summary>
    /// The local and external buttons share one filter: a combined entry for .csv, .dat and .sqlite
    /// files plus one entry per type.
    /// </summary>
    private void cmdBrowseLocal_Click(object sender, EventArgs e)
    {
      OpenAccumulateDialog("Lighthouse Studio Data Files (*.csv,*.sqlite,*.dat)|*.csv;*.dat;*.sqlite" +
                           "|Comma Separated Value files (*.csv)|*.csv" +
                           "|CAPI Data files (*.sqlite)|*.sqlite" +
                           "|Dat.Dat for version 7 or earlier (*.dat)|*.dat", _localFilesTextBox);
    }

    private void cmdBrowseExternal_Click(object sender, EventArgs e)
    {
      OpenAccumulateDialog("Lighthouse Studio Data Files (*.csv,*.sqlite,*.dat)|*.csv;*.dat;*.sqlite" +
                           "|Comma Separated Value files (*.csv)|*.csv" +
                           "|CAPI Data files (*.sqlite)|*.sqlite" +
                           "|Dat.Dat for version 7 or earlier (*.dat)|*.dat", _externalFileTextBox);
    }

    /// <summary>
    /// Paper-and-pencil input accepts CSV files only.
    /// </summary>
    private void cmdBrowsePnP_Click(object sender, EventArgs e)
    {
      OpenAccumulateDialog("Comma Separated Value files (*.csv)|*.csv", _paperAndPencilTextBox);
    }

    /// <summary>
    /// Opens a multi-select file dialog in the project folder; only on an OK result is the target
    /// box replaced with the chosen paths joined by ";", the separator the accumulate code splits
    /// on.
    /// </summary>
    private void OpenAccumulateDialog(string strFilter, TextBox target)
    {
      using (OpenFileDialog openFileDialog = new OpenFileDialog()
      {
        Filter = strFilter,
        Multiselect = true,
        InitialDirectory = _lighthouseProject.GetProjectFolder(true)
      })
      {
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog, true) == true)
        {
          target.Text = String.Join(";", openFileDialog.FileNames);
        }
      }

      //To prevent a mouseclick from getting applied to 
      //the accumulate button after closing the file dialog
      _accumulateButton.Focus();
    }

    /// <summary>
    /// Builds an accumulate job for the selected source, runs it in a modal progress form, then
    /// resynchronises the snapshot, column labels, symbol cache and grid with the new data.
    /// </summary>
    private void AccumulateButton_Click(object sender, EventArgs e)
    {
      // The progress form is both the job's progress sink and the source of its cancellation
      // token; it runs in single-threaded apartment mode.
      var form = new TextProgressForm()
      {
        RunMode = ApartmentState.STA
      };

      // Local functions validate their text box and return null after warning and focusing it when
      // the box is empty; otherwise they return a configured AccumulateBase.
      AccumulateBase VerifyAccumulateAdminModule()
      {
        if (string.IsNullOrWhiteSpace(_adminModuleUrlTextBox.Text))
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please supply the Admin Module URL.", 
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

          _adminModuleUrlTextBox.Focus();
          return null;
        }


        // Server download goes through the CSV accumulator with DownloadFromServer set and the
        // trimmed URL; no file names are given.
        return new AccumulateBase(_lighthouseProject)
        {
          Progress = form,
          CancellationToken = form.CancellationToken,
          Accumulator = new AccumulateCsvFiles(_lighthouseProject)
          {
            DownloadFromServer = true,
            AdminModuleUrl = _adminModuleUrlTextBox.Text.Trim()
          }
        };
      }

      AccumulateBase VerifyAccumulateLocalFiles()
      {
        if (String.IsNullOrWhiteSpace( _localFilesTextBox.Text))
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select local files to accumulate.", 
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

          _localFilesTextBox.Focus();
          return null;
        }
        // Split on ";" as written by OpenAccumulateDialog: "a.csv;b.csv" gives two names.
        string[] fileNames = _localFilesTextBox.Text.Split(';');

        // The first file's extension picks the reader for all the listed files, in any case; any
        // extension other than ".dat" or ".sqlite" is read as CSV.
        var extension = Path.GetExtension(fileNames[0]).ToLowerInvariant();
        IAccumulate accumulator = null;
        switch (extension)
        {
          case ".dat":
            accumulator = new AccumulateDatFiles(_lighthouseProject);
            break;
          case ".sqlite":
            accumulator = new AccumulateSqliteFiles(_lighthouseProject);
            break;
          default:
            accumulator = new AccumulateCsvFiles(_lighthouseProject)
            {
              DownloadFromServer = false
            };
            break;
        }

        return new AccumulateBase(_lighthouseProject)
        {
          Progress = form,
          CancellationToken = form.CancellationToken,
          Accumulator = accumulator,
          FileNames = fileNames
        };
      }

      // Same reader choice and AccumulateBase setup as the local-files path, reading the external
      // box instead.
      AccumulateBase VerifyAccumulateExternal()
      {
        if (String.IsNullOrWhiteSpace(_externalFileTextBox.Text))
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select local files to accumulate.", 
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

          _externalFileTextBox.Focus();
          return null;
        }
        string[] fileNames = _externalFileTextBox.Text.Split(';');
        // Lowercased before the switch: "C:\data\run.SQLITE" gives ".sqlite" and picks the SQLite
        // reader.
        var extension = Path.GetExtension(fileNames[0]).ToLowerInvariant();
        IAccumulate accumulator = null;
        switch (extension)
        {
          case ".dat":
            accumulator = new AccumulateDatFiles(_lighthouseProject);
            break;
          case ".sqlite":
            accumulator = new AccumulateSqliteFiles(_lighthouseProject);
            break;
          default:
            accumulator = new AccumulateCsvFiles(_lighthouseProject)
            {
              DownloadFromServer = false
            };
            break;
        }

        return new AccumulateBase(_lighthouseProject)
        {
          Progress = form,
          CancellationToken = form.CancellationToken,
          Accumulator = accumulator,
          FileNames = fileNames
        };
      }

      // Paper-and-pencil accumulation always uses the paper-and-pencil accumulator; the two answer
      // types come from the option radios below.
      AccumulateBase VerifyAccumulatePaperAndPencil()
      {
        if (String.IsNullOrWhiteSpace(_paperAndPencilTextBox.Text))
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select Paper and Pencil files to accumulate.", 
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

          _paperAndPencilTextBox.Focus();
          return null;
        }

        // CVA answers are card numbers only when that radio is checked and CVA entries exist,
        // otherwise ratings; MaxDiff answers are alternative indices only when that radio is
        // checked and MaxDiff entries exist, otherwise item numbers.
        return new AccumulateBase(_lighthouseProject)
        {
          Progress = form,
          CancellationToken = form.CancellationToken,
          Accumulator = new AccumulatePaperAndPencilData(_lighthouseProject)
          {
            CvaAnswerType = optCvaAnsCardNumbers.Checked && CVAPnPEnabled ? CvaPaperAndPencilResponseType.CardNumbers 
                                                                          : CvaPaperAndPencilResponseType.Rating,
            MaxDiffAnswerType = optMaxDiffAnsAlternatives.Checked && MXDPnPEnabled 
                                  ? MaxDiffPaperAndPencilResponseType.AlternativeIndices 
                                  : MaxDiffPaperAndPencilResponseType.ItemNumbers
          },
          FileNames = _paperAndPencilTextBox.Text.Split(';')
        };
      }

      // Chooses the validator from the checked radio; a value outside the four constants throws.
      var processor = GetAccumulatMethod() switch
      {
        WebServerAccumulate => VerifyAccumulateAdminModule(),
        DataFileAccumulate => VerifyAccumulateLocalFiles(),
        ExternalAccumulate => VerifyAccumulateExternal(),
        PaperPencilAccumulate => VerifyAccumulatePaperAndPencil(),
        _ => throw new NotSupportedException($"Handle more accumulate methods"),
      };

      // Null means validation failed and the user was already warned, so nothing runs.
      if (processor != null)
      {
        // File name captured before the run so the snapshot is refreshed from the same file
        // afterwards.
        string dbFileName = _dataManager.FileName;
        processor.UploadSymbols = _uploadSymbols;

        //Docked windows only update the progress
        //bar if the form runs in its own thread
        //(Refer to progress abstractions comments)
        form.ProgressBarStyle = ProgressBarStyle.Continuous;
        form.Text = @"Accumulating respondent data";
        // Show blocks until AccumulateAsync finishes or is cancelled, so every step below sees the
        // finished state.
        form.Action = processor.AccumulateAsync;

        LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);

        // ORed so an already pending reload is kept even when no respondents were added.
        _viewEditHasNotLoaded |= processor.AccumulatedRespondents;
        // Refreshing the snapshot here means a later rollback does not undo the accumulated data.
        File.Copy(dbFileName, _tempDatabase, true);
        // Accumulation may add fields, so the Find Field list is rebuilt from the schema.
        _columnLabels = _dataManager.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        _dataManager.FireAllDataUpdate();

        //When there are no export jobs, create a default export job.
        //We should eventually get to the point where we do not allow
        //means to non-web accumulate which do not have associated export jobs.
        if (_lighthouseProject.ExportManager.ExportJobs.Count == 0)
        {
          // Default job "ExportAll" with one CSV export of every schema column except sys_RespNum,
          // which is used as the respondent numbering instead; it goes into the project lists and
          // the grid, ticked for export.
          var exportJob = new ExportJob
          {
            JobName = "ExportAll",
            ExportTypes = new List<ExportType>
            {
              new ExportStandard
              {
                ExportName = "CsvAllFields",
                ExportFields = _dataManager.Schema.Columns
                  .Cast<DataColumn>()
                  .Where(c => c.ColumnName != "sys_RespNum")
                  .Select(x => x.ColumnName)
                  .ToList(),
                ExportFileTypes = global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Csv
              }
            },
            RespondentNumbering = "sys_RespNum"
          };

          _lighthouseProject.ExportManager.ExportJobs.Add(exportJob);
          _lighthouseProject.ExportManager.SelectedJobs.Add(exportJob.JobName);
          int index = _exportJobsDataGridView.Rows.Add(new object[]
          {
                exportJob.JobName,
                String.Join(", ", exportJob.ExportTypes.Select(x => x.ExportName)),
                true
          });
          _exportJobsDataGridView.Rows[index].Tag = exportJob;
        }
      }
    }

    /// <summary>
    /// Shows the position-number example only when this option is checked and MaxDiff entries
    /// exist; otherwise clears the label.
    /// </summary>
    private void optMaxDiffAnsAlternatives_CheckedChanged(object sender, EventArgs e)
    {
      if (optMaxDiffAnsAlternatives.Checked && MXDPnPEnabled)
      {
        lblMaxDiffAlternativesExample.Text = @"Example: Code Item" + "\n" +
                                             @"           1   Item 2" + "\n" +
                                             @"           2   Item 7" + "\n" +
                                             @"           3   Item 5";
      }
      else
      {
        lblMaxDiffAlternativesExample.Text = "";
      }
    }

    /// <summary>
    /// Writes the item-number example under the same condition; when the condition fails the label
    /// is left as it is.
    /// </summary>
    private void optMaxDiffAnsItemNumbers_CheckedChanged(object sender, EventArgs e)
    {
      if (optMaxDiffAnsItemNumbers.Checked && MXDPnPEnabled)
      {
        lblMaxDiffAlternativesExample.Text = @"Example: Code Item" + "\n" +
                                             @"           2   Item 2" + "\n" +
                                             @"           7   Item 7" + "\n" +
                                             @"           5   Item 5";
      }
    }

    private void cmdHelp_Click(object sender, EventArgs e)
    {
      ShowHelp();
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// async void so it can await the delete; an empty selection only beeps.
    /// </summary>
    private async void cmdDeleteRow_Click(object sender, EventArgs e)
    {
      IEnumerable<int> selectedRows = fpsStudyData_Sheet.GetSelectedRows();
      // Reuses the sequence when it is already a List to avoid a second enumeration.
      List<int> seletedRowList = selectedRows as List<int> ?? selectedRows.ToList();

      if (seletedRowList.Any() == false)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      await DeleteRowsAsync(seletedRowList);
    }

    /// <summary>
    /// Asks for confirmation, then deletes the respondents whose numbers are in column 0 of the
    /// given rows and tells the grid which rows went away.
    /// </summary>
    private async Task DeleteRowsAsync(ICollection<int> selectedRows)
    {
      string msg = $@"Are you sure you want to delete {selectedRows.Count} respondent{(selectedRows.Count == 1 ? "" : "s")} from the accumulated data?";
      UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(msg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null);

      // Only No cancels; any other dialog result goes on to delete.
      switch (result)
      {
        case UserInteractionResult.No:
          return;
        default:
          _changesMade = true;

          try
          {
            Cursor.Current = Cursors.WaitCursor;
            SetViewEditUI(false);

            // Respondent numbers are read from column 0 before anything is deleted, because the
            // row indices stop naming the same respondents afterwards.
            long[] GetRespondentNumbers(IEnumerable<int> source) => source.Select(row => Convert.ToInt64(fpsStudyData_Sheet.Cells[row, 0].Value)).ToArray();

            long[] respondentNumbers = GetRespondentNumbers(selectedRows);
            // Begin and commit bracket the awaited delete so all respondents are removed in one
            // transaction.
            _dataManager.BeginTransaction();
            // The steps after this await resume on the UI thread.
            await _dataManager.DeleteRespondentsAsync(respondentNumbers);
            _dataManager.CommitTransaction();

            // Compacts the file after the delete, then clears the selection so it does not point
            // at removed rows.
            _dataManager.Vacuum();
            fpsStudyData_Sheet.ClearSelection();
            // Rows are reported in reverse of the given order; given ascending rows 3 and 7, row 7
            // is reported first so index 3 still names the same row when it is reported.
            foreach (int row in selectedRows.Reverse())
            {
              _dataManager.FireRowDeleted(row);
            }
          }
          finally
          {
            // Runs even if the delete throws, so the wait cursor and disabled grid do not remain.
            Cursor.Current = Cursors.Default;
            SetViewEditUI(true);
          }
          break;
      }
    }

    /// <summary>
    /// Turns all selected ranges into one sorted set of column indices before deleting.
    /// </summary>
    private async void cmdDeleteCol_Click(object sender, EventArgs e)
    {
      CellRange[] selections = fpsStudyData_Sheet.GetSelections();

      if (selections.Length < 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      SortedSet<int> selectedCols = GetSelectionColumns(selections);
      await DeleteColumnsAsync(selectedCols);
    }

    /// <summary>
    /// Deletes the given columns after confirmation; selecting a respondent-number column instead
    /// offers to delete all accumulated data.
    /// </summary>
    private async Task DeleteColumnsAsync(SortedSet<int> oSelectedCols)
    {
      if (oSelectedCols.Count == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      // IndexOf returns a position inside the sorted set, which ElementAt maps back to a column:
      // for {2, 5} with column 5 labelled sys_RespNum, the position is 1 and ElementAt(1) is 5.
      int index = oSelectedCols.IndexOf(i => fpsStudyData_Sheet.Columns[i].Label == "sys_SequentialRespNum" ||
                                             fpsStudyData_Sheet.Columns[i].Label == "sys_RespNum");

      if (index >= 0)
      {
        UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present($@"Deleting {fpsStudyData_Sheet.Columns[oSelectedCols.ElementAt(index)].Label} will delete all accumulated data.  Are you sure you want to proceed?",
                                       "Lighthouse Studio",
                                       UserInteractionOption.YesNo,
                                       UserInteractionIcon.Question, null);

        // Yes wipes all data in one transaction and returns without deleting individual columns.
        if (result == UserInteractionResult.Yes)
        {
          _changesMade = true;

          _dataManager.BeginTransaction();
          await _dataManager.DeleteAllData().ConfigureAwait(false);
          _dataManager.CommitTransaction();

          _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
          _dataManager.FireAllDataUpdate();
          return;
        }

        // No cancels; any other result falls through to the ordinary column-delete confirmation
        // path below it.
        if (result == UserInteractionResult.No)
        {
          return;
        }
      }
      else if (LighthouseApplicationSingleton.Instance.DialogService.Present($@"Are you sure you want to delete {oSelectedCols.Count} column{(oSelectedCols.Count == 1 ? "" : "s")} from the accumulated data?",
                                "Lighthouse Studio",
                                UserInteractionOption.YesNo,
                                UserInteractionIcon.Question, null) == UserInteractionResult.No)
      {
        return;
      }

      try
      {
        Cursor = Cursors.WaitCursor;
        SetViewEditUI(false);
        fpsStudyData_Sheet.ClearSelection();

        // Labels are captured in descending column order before the sheet changes, since deleting
        // shifts the columns to the right.
        string[] columnLabels =
          oSelectedCols.Reverse().Select(icol => fpsStudyData_Sheet.Columns[icol].Label).ToArray();

        // Filled inside the progress action from LastError and checked once the progress form has
        // closed.
        string error = "";
        using (var form = new TextProgressForm
        {
          Text = @"Removing columns",
          Label = "Please be patient, this may take some time.",
          ProgressBarStyle = ProgressBarStyle.Continuous
        })
        {
          // Runs inside the progress form: deletes the columns in one transaction with the form as
          // progress sink, compacts the file, and drops the labels from the Find Field list
          // through a hash set.
          form.Action = async () =>
          {
            _changesMade = true;

            _dataManager.BeginTransaction();
            await _dataManager.DeleteColumnsAsync(columnLabels, form).ConfigureAwait(false);
            error = _dataManager.LastError;
            _dataManager.CommitTransaction();
            _dataManager.Vacuum();

            var hash = new HashSet<string>(columnLabels);
            _columnLabels.RemoveAll(hash.Contains);
          };

          LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
        }

        // Column-deleted notifications go highest index first so each lower index still refers to
        // its original column.
        foreach (int icol in oSelectedCols.Reverse())
        {
          _dataManager.FireColumnDeleted(icol);
        }

        _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        _dataManager.FireAllDataUpdate();

        // A non-empty LastError from the delete is shown as a warning after the grid has been
        // refreshed.
        if (error.Length > 0)
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        }
      }
      finally
      {
        Cursor = Cursors.Default;
        SetViewEditUI(true);
      }
    }

    /// <summary>
    /// Adds a merged variable column; an empty sheet only gets a warning.
    /// </summary>
    private void cmdAddMerged_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.Rows.Count == 0 || fpsStudyData_Sheet.Columns.Count == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please accumulate some data before adding merged variables.",
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      TextProgressForm form = null;
      // The dialog receives the existing merged names compared without regard to case.
      using (var oForm = new AddVariableForm(_lighthouseProject)
      {
        MergedNames = new HashSet<string>(_dataManager.MergedVariableNames,StringComparer.OrdinalIgnoreCase)
      })
      {
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(oForm, true) != true)
        {
          return;
        }

        // The transaction begins here and is committed only after the progress form closes.
        _changesMade = true;
        _dataManager.BeginTransaction();

        form = new TextProgressForm()
        {
          Text = @"Adding column to respondents",
          Label = "Please be patient, this may take a while",
          ProgressBarStyle = ProgressBarStyle.Continuous
        };

        // The action adds the variable with the progress form as sink and appends its name to the
        // Find Field list.
        form.Action = async () =>
        {
          await _dataManager.AddMergedVariableAsync(oForm.Variable, form).ConfigureAwait(false);
          _columnLabels.Add(oForm.Variable.Name);
        };
      }

      LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
      form.Dispose();
      _dataManager.CommitTransaction();
      _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
      _dataManager.FireAllDataUpdate();

      // RefreshData starts the grid reload on a thread-pool thread and returns its IAsyncResult.
      IAsyncResult oAr = RefreshData();

      // A background task waits on the reload's handle so the UI thread is not blocked, then uses
      // Invoke to move to row 0 of the last column, where the new column appears, and scroll it
      // into view.
      Task.Factory.StartNew(() =>
      {
        oAr.AsyncWaitHandle.WaitOne();
        this.Invoke((Action)(() =>
        {
          fpsStudyData_Sheet.ActiveRowIndex = 0;
          fpsStudyData_Sheet.ActiveColumnIndex = fpsStudyData_Sheet.ColumnCount - 1;
          fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
        }));
      });
    }

    /// <summary>
    /// Shared by the Add Segment and Add Weight buttons; the sender's bool Tag, set on load,
    /// decides which and is also used in the warning text.
    /// </summary>
    private void cmdAddSegment_Click(object sender, EventArgs e)
    {
      bool isWeight = (bool)((Button)sender).Tag;

      if (fpsStudyData_Sheet.Rows.Count == 0 || fpsStudyData_Sheet.Columns.Count == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present("Please accumulate some data before adding " + (isWeight ? "weight" : "segment") + " variables.",
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      // The dialog edits a clone of the filter list, so the data manager's filters change only
      // after an OK.
      FilterList filterManagerClone = _dataManager.FilterManager.Clone();
      var oForm = new AddSegmentVariableForm();
      oForm.Initialize(_lighthouseProject, filterManagerClone);
      oForm.IsWeight = isWeight;

      if (LighthouseApplicationSingleton.Instance.DialogService.Show(oForm, true) != true)
      {
        return;
      }
      
      _changesMade = true;

      // Opens the connection if it is closed before any segment work begins.
      if (_dataManager.IsOpen == false)
      {
        _dataManager.OpenConnection();
      }

      _dataManager.FilterManager = oForm.FilterManager;
      string error = "";

      using (var form = new TextProgressForm
      {
        Text = @"Adding column to respondent data",
        Label = @"Please be patient, this may take some time.",
        ProgressBarStyle = ProgressBarStyle.Continuous
      })
      {
        // The transaction starts inside the action and is committed after the form closes;
        // LastError is captured there for the message below.
        form.Action = async () =>
        {
          _dataManager.BeginTransaction();
          await _dataManager.AddSegmentVariableAsync(oForm.Variable, form).ConfigureAwait(false);
          error = _dataManager.LastError;
          _columnLabels.Add(oForm.Variable.Name);
        };

        LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
      }

      _dataManager.CommitTransaction();
      // Segments are recomputed before the symbol cache and grid refresh so they see the new
      // column.
      _dataManager.RefreshSegments();
      _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
      _dataManager.FireAllDataUpdate();

      // Errors are shown as an error dialog and then cleared from the data manager.
      if (error.Length > 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(error, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
        _dataManager.ClearLastError();
      }

      // Same reload and jump to the new last column as after adding a merged variable.
      IAsyncResult oAr = RefreshData();
      
      Task.Factory.StartNew(() =>
      {
        oAr.AsyncWaitHandle.WaitOne();
        this.Invoke((Action)(() =>
        {
          fpsStudyData_Sheet.ActiveRowIndex = 0;
          fpsStudyData_Sheet.ActiveColumnIndex = fpsStudyData_Sheet.ColumnCount - 1;
          fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
        }));

      });
    }

    /// <summary>
    /// Cut changes the cells through the bound data manager, so the change runs inside a
    /// transaction and a bulk respondent update.
    /// </summary>
    private void cmdCut_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.GetSelections().Length < 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      Cursor.Current = Cursors.WaitCursor;

      try
      {
        _dataManager.BeginTransaction();
        _dataManager.BeginBulkUpdateRespondent();
        fpsStudyData_Sheet.ClipboardCut();
      }
      finally
      {
        // The finally block ends the bulk update, commits and compacts even if the cut throws.
        _dataManager.EndBulkUpdateRespondent();
        _dataManager.CommitTransaction();
        _dataManager.Vacuum();
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Copy only reads cells, so it needs no transaction.
    /// </summary>
    private void cmdCopy_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.GetSelections().Length < 1)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      Cursor.Current = Cursors.WaitCursor;
      fpsStudyData_Sheet.ClipboardCopy();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Paste needs at least one row and one column; it uses the same transaction and bulk-update
    /// wrapper as cut.
    /// </summary>
    private void cmdPaste_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.RowCount == 0 || fpsStudyData_Sheet.ColumnCount == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }
      
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        _dataManager.BeginTransaction();
        _dataManager.BeginBulkUpdateRespondent();
        fpsStudyData_Sheet.ClipboardPaste();
      }
      finally
      {
        _dataManager.EndBulkUpdateRespondent();
        _dataManager.CommitTransaction();
        _dataManager.Vacuum();
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Lists the known field names with a NaturalStringComparer; a chosen name that exists in the
    /// schema becomes the active column and is scrolled into view.
    /// </summary>
    private void cmdFindColumn_Click(object sender, EventArgs e)
    {
      var win = new FindObjectWindow();
      win.Initialize(_columnLabels, new NaturalStringComparer(), null, "Find Field");

      if (LighthouseApplicationSingleton.Instance.DialogService.Show(win, true) != true)
      {
        return;
      }

      if (String.IsNullOrWhiteSpace(win.SelectedObject))
      {
        return;
      }

      // The schema ordinal is used as the sheet column index, the same mapping UpdateViewDataTab
      // relies on.
      if (_dataManager.Schema.Columns.Contains(win.SelectedObject))
      {
        fpsStudyData_Sheet.ActiveColumnIndex = _dataManager.Schema.Columns[win.SelectedObject].Ordinal;
        fpsStudyData.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
      }
    }

    /// <summary>
    /// Filter changes are copied to the project and the study file is saved only when they differ;
    /// data edits are then committed to the snapshot.
    /// </summary>
    private void cmdSaveChanges_Click(object sender, EventArgs e)
    {
      if (_lighthouseProject.FilterManager.Equals(_dataManager.FilterManager) == false)
      {
        _lighthouseProject.FilterManager = _dataManager.FilterManager;
        StudyFile file = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        file.Save(_lighthouseProject.ProjectFilePath, _lighthouseProject);
      }

      SaveDbChanges();
    }

    /// <summary>
    /// Does nothing without pending changes; otherwise clears the flag and copies the data file
    /// over the snapshot.
    /// </summary>
    private void SaveDbChanges()
    {
      if (_changesMade)
      {
        _changesMade = false;
        Commit();
      }
    }

    /// <summary>
    /// Runs on each tab change and once from Load; pending edits trigger the save, discard or
    /// keep-editing prompt before the new tab is prepared.
    /// </summary>
    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      Action saveAction = SaveDbChanges;
      // Discard reverts to the snapshot, redraws, reapplies the column setup and clears the flag.
      Func<Task> discardAction = async () =>
      {
        await RollbackAsync().ConfigureAwait(false);
        _dataManager.FireAllDataUpdate();
        UpdateViewDataTab();
        _changesMade = false;
      };

      // Keep editing moves back to the view/edit tab; the flag makes the nested
      // SelectedIndexChanged skip the prompt and the reload.
      Action cancelAction = () =>
      {
        _programmicTabChange = true;
        _tabs.SelectTab(_viewEditDataTabPage);
        _programmicTabChange = false;
      };

      if (_programmicTabChange || DataNeedsSaving(saveAction, discardAction, cancelAction))
      {
        // Enter triggers the accumulate button only on the accumulate tab; the other tabs have no
        // accept button.
        AcceptButton = null;
        switch (_tabs.SelectedIndex)
        {
          case AccumulateTab:
            if (!_programmicTabChange)
            {
              AcceptButton = _accumulateButton;
            }

            break;

          case ViewDataTab:
            // The grid reloads on entering the tab only when it is flagged as not loaded.
            if (_programmicTabChange == false && _viewEditHasNotLoaded)
            {
              RefreshData();
            }
            break;
        }
      }
    }
    #endregion

    #region Data methods

    /// <summary>
    /// Runs on a thread-pool thread via RefreshData; UpdateViewDataTab is run through a synchronous
    /// Invoke on the grid's thread, so its exceptions come back to EndInvoke in
    /// LoadViewDataFinished.
    /// </summary>
    private void LoadViewDataTab()
    {
      _invalidFields = new List<DataColumn>();

      if (fpsStudyData.InvokeRequired)
      {
        fpsStudyData.Invoke((MethodInvoker)delegate { UpdateViewDataTab(); });
        return;
      }

      UpdateViewDataTab();
    }

    /// <summary>
    /// Applies per-column cell types, labels, widths and colours from the data manager's schema,
    /// freezes the first column, restores the remembered active cell and reports segment errors.
    /// </summary>
    private void UpdateViewDataTab()
    {
      Cursor.Current = Cursors.WaitCursor;
      for (int col = 0; col < fpsStudyData_Sheet.ColumnCount; col++)
      {
        Column c = fpsStudyData_Sheet.Columns[col];
        // A column type missing from _cellTypes makes the dictionary lookup throw, which ends the
        // load as a failure.
        c.CellType = _cellTypes[_dataManager.Schema.Columns[col].DataType];
        c.Label = _dataManager.Schema.Columns[col].ColumnName;
        c.ResetBackColor();
        // Width comes from the column name's text, not from the data.
        c.Width = (float)_dataManager.Schema.Columns[col].ColumnName.GetPreferredWidth();
        if (_dataManager.Schema.Columns[col].DataType == typeof(bool))
        {
          c.HorizontalAlignment = CellHorizontalAlignment.Center;
        }

        c.VerticalAlignment = CellVerticalAlignment.Bottom;
        // Read-only schema columns are shown with the ButtonFace background.
        if (_dataManager.Schema.Columns[col].ReadOnly)
        {
          c.BackColor = SystemColors.ButtonFace;
        }
      }

      // Keeps column 0 in view while scrolling sideways; the designer also locks that column.
      fpsStudyData_Sheet.FrozenColumnCount = 1;
      foreach (DataColumn column in _invalidFields)
      {
        int ordinal = _dataManager.Schema.Columns[column.ColumnName].Ordinal;
        fpsStudyData_Sheet.Columns[ordinal].BackColor = Color.Red;
        fpsStudyData_Sheet.Columns[ordinal].ForeColor = Color.White;
      }

      fpsStudyData.Select();

      // RefreshData stores the active cell in the sheet's Tag before reloading; it is restored
      // here once and the Tag cleared.
      FarPoint.Win.Spread.Cell activeCell = fpsStudyData_Sheet.Tag as FarPoint.Win.Spread.Cell;
      if (activeCell != null)
      {
        fpsStudyData_Sheet.ActiveColumnIndex = activeCell.Column.Index;
        fpsStudyData_Sheet.ActiveRowIndex = activeCell.Row.Index;
        fpsStudyData.ShowActiveCell(VerticalPosition.Top, HorizontalPosition.Right);
        fpsStudyData_Sheet.Tag = null;
      }

      Cursor.Current = Cursors.Default;

      if (_dataManager.HasError)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"The following errors occurred while accessing segment variables:" + "\r\n\r\n" + _dataManager.LastError + ".",
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

        _dataManager.ClearLastError();
      }
    }

    /// <summary>
    /// Completion callback of the background load, running on a pool thread; it takes the delegate
    /// from the Remoting AsyncResult to call EndInvoke, which rethrows any load exception.
    /// </summary>
    private void LoadViewDataFinished(IAsyncResult oAr)
    {
      MethodInvoker methodInvoker = ((AsyncResult)oAr).AsyncDelegate as MethodInvoker;

      // Cleared before EndInvoke so a failed load still allows the form to close.
      _isLoading = false;
      try
      {
        methodInvoker.EndInvoke(oAr);
        _viewEditLoadSuccess = true;
      }
      catch (Exception ex)
      {
        this.Invoke((Action)(() =>
        {
          LighthouseApplicationSingleton.Instance.DialogService.Present(@"Unable to load data due to the following error:" + "\n\n" + ex.Message,
                                "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);

          // On failure the grid is bound to an empty invariant-culture table.
          fpsStudyData_Sheet.DataSource = new DataTable() { Locale = CultureInfo.InvariantCulture };
        }));
      }

      // Re-enables the close button and shows the grid on the UI thread; the edit buttons follow
      // _viewEditLoadSuccess.
      this.Invoke((Action)(() =>
      {
        lblEditData.Visible = false;
        pbViewEditData.Visible = false;
        fpsStudyData.Visible = true;
        _closeButton.Enabled = true;
        cmdCopy.Enabled = _viewEditLoadSuccess;
        cmdCut.Enabled = _viewEditLoadSuccess;
        cmdPaste.Enabled = _viewEditLoadSuccess;
        cmdSaveChanges.Enabled = _viewEditLoadSuccess;
        cmdDeleteCol.Enabled = _viewEditLoadSuccess;
        cmdDeleteRow.Enabled = _viewEditLoadSuccess;
        cmdAddVariable.Enabled = _viewEditLoadSuccess;
        cmdAddSegment.Enabled = _viewEditLoadSuccess;
        cmdAddWeight.Enabled = _viewEditLoadSuccess;
        cmdFindColumn.Enabled = _viewEditLoadSuccess;
      }));
    }

    /// <summary>
    /// Returns true when there are no pending changes or the user chose save (0) or discard (1);
    /// choosing to keep editing (2) runs cancelAction and returns false, and any other result also
    /// returns true.
    /// </summary>
    private bool DataNeedsSaving(Action saveAction, Func<Task> discardAction, Action cancelAction)
    {
      if (_changesMade)
      {
        switch (LighthouseApplicationSingleton.Instance.DialogService.Present(@"There are some unsaved changes made to the table.",
                                      "Lighthouse Studio",
                                      new string[] { @"Save the changes", @"Discard the changes", @"Continue editing the data" }))
        {
          case 0:
            saveAction();
            break;
          case 1:
            discardAction();
            break;
          case 2:
            cancelAction();
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Hides the grid, remembers the active cell in the sheet's Tag, and starts LoadViewDataTab
    /// through delegate BeginInvoke with LoadViewDataFinished as callback.
    /// </summary>
    private IAsyncResult RefreshData()
    {
      SetViewEditUI(false);
      fpsStudyData_Sheet.Tag = fpsStudyData_Sheet.ActiveCell;

      return new MethodInvoker(LoadViewDataTab).BeginInvoke(LoadViewDataFinished, null);
    }

    /// <summary>
    /// One switch between the grid and the loading label with its marquee bar; false also sets
    /// _isLoading, which blocks closing, and disables every edit button and the close button.
    /// </summary>
    private void SetViewEditUI(bool enableTable)
    {
      _viewEditHasNotLoaded = enableTable;

      lblEditData.Visible = !enableTable;
      pbViewEditData.Visible = !enableTable;
      fpsStudyData.Visible = enableTable;
      _isLoading = !enableTable;
      _closeButton.Enabled = enableTable;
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
    #endregion

    #region Export methods
    /// <summary>
    /// Creates a new export job; without any data columns it only warns.
    /// </summary>
    private void cmdAddJob_Click(object sender, EventArgs e)
    {
      if (_dataManager.ColumnCount == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"There is no respondent data to export. Please accumulate respondent data.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      // Existing names compared without regard to case; "MyExport" gets the smallest free numeric
      // suffix from 1, so with MyExport and MyExport1 taken the default is MyExport2.
      var jobNames = new HashSet<string>(_exportJobsDataGridView.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value), StringComparer.OrdinalIgnoreCase);
      string jobName = "MyExport";
      if (jobNames.Contains(jobName))
      {
        int suffix = 1;
        while (jobNames.Contains(jobName + suffix.ToString()))
        {
          suffix++;
        }
        jobName += suffix.ToString();
      }

      var exportJob = new ExportJob { JobName = jobName, RespondentNumbering = "sys_RespNum" };
      using (var f = new ExportJobForm())
      {
        // The dialog works on a clone of the filter list and receives the taken names so it can
        // keep the job name unique.
        f.Initialize(_lighthouseProject, exportJob, _dataManager.FilterManager.Clone(), jobNames, _uploadSymbols);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(f, true) == true)
        {
          // On OK the filter list is replaced and the job added as a ticked, selected row scrolled
          // into view.
          _dataManager.FilterManager = f.FilterManager;
          int index = _exportJobsDataGridView.Rows.Add(new object[]
          {
              f.ExportJob.JobName,
              String.Join(", ", f.ExportJob.ExportTypes.Select(x => x.ExportName)),
              true
          });
          _exportJobsDataGridView.Rows[index].Tag = f.ExportJob;
          _exportJobsDataGridView.Rows[index].Selected = true;
          _exportJobsDataGridView.FirstDisplayedScrollingRowIndex = index;
        }
      }
    }

    /// <summary>
    /// Edits exactly one selected job; zero or several selected rows only warn.
    /// </summary>
    private void cmdEditJob_Click(object sender, EventArgs e)
    {
      if (_dataManager.ColumnCount == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"There is no respondent data to export. Please accumulate respondent data.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      if (_exportJobsDataGridView.SelectedRows.Count == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select an export to edit.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      if (_exportJobsDataGridView.SelectedRows.Count > 1)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select only one export to edit.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      // Names of all other rows, so the job may keep its own name.
      var jobNames = new HashSet<string>(_exportJobsDataGridView.Rows.Cast<DataGridViewRow>()
                                                                      .Where(r => !r.Selected)
                                                                      .Select(r => (string)r.Cells[0].Value), StringComparer.OrdinalIgnoreCase);

      using (var f = new ExportJobForm())
      {
        // The dialog gets a clone of the job, so cancelling leaves the row's job untouched; on OK
        // the Tag and both text cells are replaced and the Export tick is kept.
        f.Initialize(_lighthouseProject, ((ExportJob)_exportJobsDataGridView.SelectedRows[0].Tag).Clone(), _dataManager.FilterManager.Clone(), jobNames, _uploadSymbols);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(f, true) == true)
        {
          _dataManager.FilterManager = f.FilterManager;
          _exportJobsDataGridView.SelectedRows[0].Tag = f.ExportJob;
          _exportJobsDataGridView.SelectedRows[0].Cells[0].Value = f.ExportJob.JobName;
          _exportJobsDataGridView.SelectedRows[0].Cells[1].Value = String.Join(", ", f.ExportJob.ExportTypes.Select(x => x.ExportName));
        }
      }
    }

    /// <summary>
    /// Removes the selected job rows after confirmation; jobs in the project lists change only when
    /// Save runs on close.
    /// </summary>
    private void cmdDeleteJob_Click(object sender, EventArgs e)
    {
      if (_exportJobsDataGridView.SelectedRows.Count == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present("Please select exports to delete.", 
                              "Lighthouse Studio", 
                              UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      string sMessage = "Are you sure you would like to delete ";
      if (_exportJobsDataGridView.SelectedRows.Count == 1)
      {
        sMessage += "the selected export?";
      }
      else
      {
        sMessage += "all " + _exportJobsDataGridView.SelectedRows.Count + " selected exports?";
      }

      UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(sMessage,
                                                          "Lighthouse Studio",
                                                          UserInteractionOption.YesNo,
                                                          UserInteractionIcon.Question, null);

      if (result == UserInteractionResult.No)
      {
        return;
      }

      // Indices are removed highest first so earlier indices stay valid: rows 1 and 4 are removed
      // as 4 then 1.
      foreach (int index in _exportJobsDataGridView.GetSelectedRowIndices().OrderByDescending(x => x))
      {
        _exportJobsDataGridView.Rows.RemoveAt(index);
      }

      // Clears any selection left after the removals.
      foreach (DataGridViewRow row in _exportJobsDataGridView.SelectedRows.Cast<DataGridViewRow>())
      {
        row.Selected = false;
      }
    }

    /// <summary>
    /// Runs every ticked export job in grid order and writes one log row per export type; problems
    /// with one job or type are recorded in its row and the run goes on.
    /// </summary>
    private async void ExportDataButton_Click(object sender, EventArgs e)
    {
      if (_exportJobsDataGridView.Rows.Count == 0)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please create an export.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      bool hasSelectedJob = false;
      // Stops at the first ticked row.
      for (int i = 0; i < _exportJobsDataGridView.Rows.Count && !hasSelectedJob; i++)
      {
        hasSelectedJob |= (bool)_exportJobsDataGridView.Rows[i].Cells[2].Value;
      }

      if (!hasSelectedJob)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Please select exports to run.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }

      if (!_dataManager.HasData)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"There is no respondent data to export. Please accumulate respondent data.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        return;
      }
      
      // Current log row; the progress callback below reads it, so progress lands on whichever row
      // is being worked on.
      int row = 0;
      try
      {
        _isExporting = true;
        _exportLogSpread_Sheet.RowCount = 0;
        SetExportUI(false);
        // Overwrite is reset to None at the start of each run.
        _lighthouseProject.ExportManager.Overwrite = DialogResult.None;

        _exportLogSpread.Visible = true;
        // Progress<T> is built on the UI thread, so its callback is posted there; it traces each
        // update, then writes the status and value into the current row.
        IProgress<ProgressUpdate> progress = new Progress<ProgressUpdate>((progressUpdate) =>
        {
          Trace.WriteLine(progressUpdate);
          this.InvokeIfRequired(() =>
          {
            _exportLogSpread_Sheet.ActiveRowIndex = row;
            _exportLogSpread_Sheet.Cells[row, StatusColumn].Value = progressUpdate.Status;
            _exportLogSpread_Sheet.Cells[row, ProgressColumn].Value = progressUpdate.Value;
          });
        });

        var respondentRecordList = new RespondentRecordList(_lighthouseProject);

        // Only rows whose Export checkbox is ticked are run; each row's Tag holds its ExportJob.
        foreach (DataGridViewRow dataRow in _exportJobsDataGridView.Rows.Cast<DataGridViewRow>().Where(r => (bool)r.Cells[2].Value))
        {
          ExportJob exportJob = (ExportJob)dataRow.Tag;
          // Checks the job's respondent filter first; its warnings are kept and added to each
          // export's status later.
          var errorQueryResults = _dataManager.FilterManager.VerifyRespFilterLogic(_lighthouseProject, exportJob.RespFilter);

          // Filter errors produce one failed log row for the job and skip its exports.
          if (errorQueryResults.GetErrorCount() > 0)
          {
            row = _exportLogSpread_Sheet.RowCount;
            _exportLogSpread_Sheet.RowCount++;
            _exportLogSpread_Sheet.Cells[row, JobColumn].Value = exportJob.JobName;
            _exportLogSpread_Sheet.Cells[row, JobColumn].Locked = true;
            FinalizeExportStatus(@"Failed.  " + errorQueryResults.AggregateMessages(ErrorQueryResultType.Error), row, JobColumn, ExportStatusType.Failure);
            continue;
          }

          // sys_SequentialRespNum is accepted without being a schema column; any other numbering
          // field must exist.
          if (_dataManager.Schema.Columns.Contains(exportJob.RespondentNumbering) == false && exportJob.RespondentNumbering.Equals("sys_SequentialRespNum") == false)
          {
            row = _exportLogSpread_Sheet.RowCount;
            _exportLogSpread_Sheet.RowCount++;
            _exportLogSpread_Sheet.Cells[row, JobColumn].Value = exportJob.JobName;
            _exportLogSpread_Sheet.Cells[row, JobColumn].Locked = true;
            FinalizeExportStatus(@"Failed.  The respondent numbering field '" + exportJob.RespondentNumbering + @"' does not exist." + "\r\n\r\n" + @"Please update the settings for this export.", row, JobColumn, ExportStatusType.Failure);
            continue;
          }
          // New log row for this job; its first export type reuses it.
          row = _exportLogSpread_Sheet.RowCount;

          _exportLogSpread_Sheet.RowCount++;
          _exportLogSpread_Sheet.ActiveRowIndex = row;
          _exportLogSpread_Sheet.Cells[row, StatusColumn].Value = @"Retrieving respondent data from database.";
          // Respondents are loaded per job using its numbering field and filter, reporting to the
          // progress callback; DoEvents lets the log repaint before the checks below.
          respondentRecordList.Load(exportJob.RespondentNumbering.FromVariableName(), exportJob.RespondentNumbering, exportJob.RespFilter, null, progress);
          System.Windows.Forms.Application.DoEvents();
          if (_dataManager.HasError)
          {
            FinalizeExportStatus(@"Failed. " + _dataManager.LastError, row, JobColumn, ExportStatusType.Failure);
            continue;
          }
          else if (respondentRecordList.Count == 0)
          {
            _exportLogSpread_Sheet.Cells[row, JobColumn].Value = exportJob.JobName;
            _exportLogSpread_Sheet.Cells[row, JobColumn].Locked = true;
            FinalizeExportStatus(@"Export failed.  The respondent filter removed all respondents or there are no respondents to export.", row, JobColumn, ExportStatusType.Failure);
            continue;
          }

          // The first export type writes into the job's row and each further type adds one: a job
          // with three types uses rows r, r+1 and r+2; the Folder column's merge policy joins
          // equal job names.
          for (int i = 0; i < exportJob.ExportTypes.Count; i++)
          {
            ExportType exportType = exportJob.ExportTypes[i];
            if (i > 0)
            {
              row = _exportLogSpread_Sheet.RowCount;
              _exportLogSpread_Sheet.RowCount++;
            }

            _exportLogSpread_Sheet.Cells[row, 0].Value = exportJob.JobName;
            _exportLogSpread_Sheet.Cells[row, 0].Locked = true;
            _exportLogSpread_Sheet.Cells[row, 1].Value = exportType.ExportName;
            _exportLogSpread_Sheet.Cells[row, 1].Locked = true;
            _exportLogSpread_Sheet.Cells[row, 2].Value = exportType.Type.ToDetailsString(false);
            _exportLogSpread_Sheet.Cells[row, 2].Locked = true;

            // A type with no fields fails without exporting.
            if (exportType.ExportFields.Count == 0)
            {
              FinalizeExportStatus(@"Failed.  No fields were chosen." + "\r\n\r\n" + @"Please select fields to export.", row, ExportColumn, ExportStatusType.Failure);
              continue;
            }

            // Conjoint export types need unique respondent numbering.
            if (exportType.Type.IsConjoint() && respondentRecordList.HasUniqueNumbering == false)
            {
              FinalizeExportStatus(@"Failed.  " + respondentRecordList.UniqueNumberingError, row, ExportColumn, ExportStatusType.Failure);
              continue;
            }

            // A field counts as missing unless it is sys_SequentialRespNum, a key in _dataInfos or
            // an upload symbol name; with fields A, B, C and B missing, the export runs and B is
            // listed in a warning.
            List<string> missingFields = exportType.ExportFields.Where(v => v != "sys_SequentialRespNum" && _dataInfos.IndexOf(x => x.Key == v) == -1 && _uploadSymbols.IndexOf(x => x.Name == v) == -1).ToList();
            // When every chosen field is missing, the type fails.
            if (missingFields.Count == exportType.ExportFields.Count)
            {
              FinalizeExportStatus(@"Failed.  No data exists for any of the chosen fields." + "\r\n\r\n" + @"Please accumulate data for these fields to export.", row, ExportColumn, ExportStatusType.Failure);
              _exportLogSpread_Sheet.Cells[row, 5].Locked = true;
              continue;
            }

            var reportKeys = new Dictionary<string, object>();

            // Conjoint types must name an exercise that still exists in the matching manager; the
            // two MaxDiff types also pass the exercise's response type as a report key.
            if (exportType.Type.IsConjoint())
            {
              IExercise exercise = null;
              string exerciseName = null;

              switch (exportType.Type)
              {
                case ExportJobType.Aca:
                  exerciseName = ((AcaAcdExport)exportType).ExerciseName;
                  exercise = _lighthouseProject.AcaManager.ExerciseByName(exerciseName);
                  break;
                case ExportJobType.Acbc:
                  exerciseName = ((AcbcChoExport)exportType).ExerciseName;
                  exercise = _lighthouseProject.AcbcManager.ExerciseByName(exerciseName);
                  break;
                case ExportJobType.Cbc:
                  exerciseName = ((CbcExport)exportType).ExerciseName;
                  exercise = _lighthouseProject.CbcManager.ExerciseByName(exerciseName);
                  break;
                case ExportJobType.MaxDiffCho:
                  exerciseName = ((MaxDiffChoExport)exportType).ExerciseName;
                  exercise = _lighthouseProject.MaxDiffManager.ExerciseByName(exerciseName);
                  if (exercise != null)
                  {
                    reportKeys.Add("MaxDiffIncludedResponses", ((MaxDiffExercise)exercise).MaxDiffResponseType);
                  }
                  break;
                case ExportJobType.MaxDiffCsv:
                  exerciseName = ((MaxDiffCsvExport)exportType).ExerciseName;
                  exercise = _lighthouseProject.MaxDiffManager.ExerciseByName(exerciseName);
                  if (exercise != null)
                  {
                    reportKeys.Add("MaxDiffIncludedResponses", ((MaxDiffExercise)exercise).MaxDiffResponseType);
                  }
                  break;
                // A conjoint type not listed here throws, which the outer catch reports, ending
                // the whole run.
                default:
                  throw new NotImplementedException();
              }

              // A blank exercise name and a removed exercise give different failure messages.
              if (exercise == null)
              {
                if (String.IsNullOrWhiteSpace(exerciseName))
                {
                  FinalizeExportStatus(@"Failed.  Cannot find exercise name." + "\r\n\r\n" + @"Please change the export type.", row, ExportColumn, ExportStatusType.Failure);
                }
                else
                {
                  FinalizeExportStatus(@"Failed.  '" + exerciseName + @"' is no longer an existing exercise." + "\r\n\r\n" + @"Please check your export fields.", row, ExportColumn, ExportStatusType.Failure);
                }
                _exportLogSpread_Sheet.Cells[row, 5].Locked = true;
                continue;
              }
            }

            // -1 means no limit; a limit marks a successful result as a warning and adds a
            // message.
            int respondentLimit = -1;

            // if unlicensed, restrict records to 10
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && respondentRecordList.Count > 10)
            {
              respondentLimit = 10;
            }
            // if licensed as 30-day demo, restrict records to 250
            else if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo && respondentRecordList.Count > 250)
            {
              respondentLimit = 250;
            }

            // The export type receives the field info and upload symbols before the export runs.
            exportType.DataColumnInfo = _dataInfos;
            exportType.UploadSymbols = _uploadSymbols;
            // Awaited without ConfigureAwait, so the log updates after it resume on the UI thread.
            OperationResult result = await exportType.DoExportAsync(_lighthouseProject, exportJob, respondentRecordList, reportKeys, progress);

            System.Windows.Forms.Application.DoEvents();
            // Status text as progress left it; empty when none was written.
            string exportDescription = _exportLogSpread_Sheet.Cells[row, StatusColumn].Value as string ?? string.Empty;
            string prefix = "";
            var status = ExportStatusType.Failure;
            // Success becomes Warning with a "Warning.  " prefix if fields were missing, a limit
            // applied or the filter gave warnings, otherwise Ok; a Failure result replaces the
            // text with its message; any other status stays Failure.
            if (result.Status == OperationResultStatus.Success)
            {
              if (missingFields.Count > 0 || respondentLimit != -1 || errorQueryResults.GetWarningCount() > 0)
              {
                status = ExportStatusType.Warning;
                prefix = @"Warning.  ";
              }
              // This is because report keys were incorrect and create warnings, but exports were okay
              else if (exportDescription.StartsWith("Warning"))
              {
                status = ExportStatusType.Warning;
              }
              else
              {
                status = ExportStatusType.Ok;
              }
            }
            else if (result.Status == OperationResultStatus.Failure)
            {
              exportDescription = result.Message;
            }

            // Missing fields, the limit note and filter warnings are added to the text whatever
            // the result status.
            if (missingFields.Count != 0)
            {
              exportDescription += "\r\n\r\nThe following fields were not found in accumulated data and were not exported:\r\n\r\n" + String.Join(", ", missingFields) + "\r\n";
            }

            if (respondentLimit != -1 && respondentRecordList.Count > respondentLimit)
            {
              exportDescription += String.Format(@"The number of current respondent data records ({0}) plus the number to be accumulated is greater than or equal to the number a demo study permits ({1}).  Only {2} data records will be {3}.", respondentRecordList.Count, respondentLimit, respondentLimit, "exported") + "\r\n";
            }

            if (errorQueryResults.GetWarningCount() > 0)
            {
              exportDescription += errorQueryResults.AggregateMessages(ErrorQueryResultType.Warning) + "\r\n";
            }

            _exportLogSpread_Sheet.Cells[row, StatusColumn].Value = prefix + exportDescription;
            // The Open column gets a folder button; its row Tag holds the path relative to the
            // project folder, e.g. job "ExportAll" with type "CsvAllFields" gives
            // "ExportAll\CsvAllFields".
            _exportLogSpread_Sheet.Cells[row, OpenColumn].CellType = new ButtonCellType() { Picture = global::LighthouseStudio.Core.Properties.Resources.folder_open_32 };
            _exportLogSpread_Sheet.Cells[row, OpenColumn].VerticalAlignment = CellVerticalAlignment.Center;
            _exportLogSpread_Sheet.Cells[row, OpenColumn].HorizontalAlignment = CellHorizontalAlignment.Center;
            _exportLogSpread_Sheet.Rows[row].Tag = Path.Combine(exportJob.JobName, exportType.ExportName);
            // The export type column becomes the active cell.
            FinalizeExportStatus(prefix + exportDescription, row, ExportColumn, status);
          }
        }

        // Shown only when the loop finishes; an exception skips it.
        LighthouseApplicationSingleton.Instance.DialogService.Present("All selected exports complete. Please check the status boxes for additional information.",
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
      }
      catch (Exception exception)
      {
        // The message is shown and written into the row being processed when it was thrown.
        LighthouseApplicationSingleton.Instance.DialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
        FinalizeExportStatus(exception.Message, row, ExportColumn, ExportStatusType.Failure);
      }
      finally
      {
        // Runs on success or failure so the export buttons, job grid and close button come back.
        _isExporting = false;
        SetExportUI(true);
      }
    }

    /// <summary>
    /// Colours the status cell by outcome, writes and locks the message, and scrolls the row and
    /// chosen column to the centre.
    /// </summary>
    private void FinalizeExportStatus(string message, int row, int activeColumn, ExportStatusType statusType)
    {
      switch (statusType)
      {
        case ExportStatusType.Failure:
          _exportLogSpread_Sheet.Cells[row, StatusColumn].ForeColor = Color.White;
          _exportLogSpread_Sheet.Cells[row, StatusColumn].BackColor = Color.Red;
          break;
        case ExportStatusType.Warning:
          _exportLogSpread_Sheet.Cells[row, StatusColumn].BackColor = Color.Yellow;
          break;
      }

      _exportLogSpread_Sheet.Cells[row, StatusColumn].Value = message;
      _exportLogSpread_Sheet.Cells[row, StatusColumn].Locked = true;
      _exportLogSpread_Sheet.ActiveRowIndex = row;
      _exportLogSpread_Sheet.SetActiveCell(row, activeColumn);
      _exportLogSpread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
    }

    /// <summary>
    /// Combines the project folder with the path stored in the clicked row's Tag and opens it.
    /// </summary>
    private void fpsExportLog_ButtonClicked(object sender, EditorNotifyEventArgs e)
    {
      string folderLocation = Path.Combine(_lighthouseProject.GetProjectFolder(true), (string)_exportLogSpread_Sheet.Rows[e.Row].Tag);
      folderLocation.OpenFolder();
    }

    /// <summary>
    /// True enables and false disables all export buttons, the job grid and the close button.
    /// </summary>
    private void SetExportUI(bool bOff)
    {
      _runExportsButton.Enabled = bOff;
      _addExportJobButton.Enabled = bOff;
      _editExportJob.Enabled = bOff;
      _deleteExportJobsButton.Enabled = bOff;
      _cutExportsButton.Enabled = bOff;
      _copyExportsButton.Enabled = bOff;
      _pasteExportsButton.Enabled = bOff;
      _closeButton.Enabled = bOff;
      _exportJobsDataGridView.Enabled = bOff;
    }

    /// <summary>
    /// Rows are removed only after the copy succeeds; a failed copy beeps and leaves them in place.
    /// </summary>
    private void cmdCutJob_Click(object sender, EventArgs e)
    {
      if (_exportJobsDataGridView.SelectedRows.Count == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      if (!CopySelectedJobs())
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      foreach (int index in _exportJobsDataGridView.GetSelectedRowIndices().OrderByDescending(x => x))
      {
        _exportJobsDataGridView.Rows.RemoveAt(index);
      }

      foreach (DataGridViewRow row in _exportJobsDataGridView.SelectedRows.Cast<DataGridViewRow>())
      {
        row.Selected = false;
      }
    }

    /// <summary>
    /// Puts the selected jobs on the clipboard without changing the grid.
    /// </summary>
    private void cmdCopyJob_Click(object sender, EventArgs e)
    {
      if (_exportJobsDataGridView.SelectedRows.Count == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      CopySelectedJobs();
    }

    /// <summary>
    /// Inserts jobs from the clipboard after the row at the last position of SelectedRows, or at
    /// the end when none is selected; pasted rows are unticked and selected.
    /// </summary>
    private void cmdPasteJob_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      List<ExportJob> exportJobs = ClipboardExtensions.GetObjectsFromClipboard<ExportJob>();

      if (exportJobs.Count == 0)
      {
        System.Media.SystemSounds.Beep.Play();
        Cursor.Current = Cursors.Default;
        return;
      }

      int index = _exportJobsDataGridView.SelectedRows.Count == 0 ? _exportJobsDataGridView.Rows.Count : _exportJobsDataGridView.SelectedRows[_exportJobsDataGridView.SelectedRows.Count - 1].Index + 1;
      foreach (DataGridViewRow dataRow in _exportJobsDataGridView.SelectedRows.Cast<DataGridViewRow>())
      {
        dataRow.Selected = false;
      }

      // Taken names, read from the row Tags and compared without regard to case.
      HashSet<string> jobNames = new HashSet<string>(_exportJobsDataGridView.Rows.Cast<DataGridViewRow>().Select(x => ((ExportJob)x.Tag).JobName), StringComparer.OrdinalIgnoreCase);
      // Splits a name into its base and trailing digits, then counts upward until a name is free:
      // "MyExport3" taken gives MyExport4, then MyExport5; "Report" taken gives Report1, Report2.
      Regex r = new Regex(@"^(.*?)([0-9]*)$");
      foreach (ExportJob exportJob in exportJobs)
      {
        var m = r.Match(exportJob.JobName);
        string jobNameBase = m.Groups[1].Value;
        if (!int.TryParse(m.Groups[2].Value, out int current))
        {
          current = 0;
        }
        int newIndex = current + 1;
        while (jobNames.Contains(exportJob.JobName))
        {
          exportJob.JobName = jobNameBase + newIndex.ToString();
          newIndex++;
        }
        // Each new name is added at once so later pasted jobs do not reuse it.
        jobNames.Add(exportJob.JobName);

        _exportJobsDataGridView.Rows.Insert(index, new object[]
        {
          exportJob.JobName,
          String.Join(", ", exportJob.ExportTypes.Select(x => x.ExportName)),
          false,
        });
        _exportJobsDataGridView.Rows[index].Tag = exportJob;
        _exportJobsDataGridView.Rows[index].Selected = true;
        index++;
      }

      // Scrolls to the last pasted row.
      if (_exportJobsDataGridView.Rows.Count >= index)
      {
        _exportJobsDataGridView.FirstDisplayedScrollingRowIndex = index - 1;
      }
      else
      {
        _exportJobsDataGridView.FirstDisplayedScrollingRowIndex = index;
      }
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Ctrl+C, Ctrl+V and Ctrl+X run copy, paste and cut for jobs; Delete without Ctrl runs the
    /// delete with its confirmation.
    /// </summary>
    private void dgvExportJobs_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Control)
      {
        switch (e.KeyCode)
        {
          case Keys.C:
            this.cmdCopyJob_Click(this._copyExportsButton, EventArgs.Empty);
            break;
          case Keys.V:
            this.cmdPasteJob_Click(this._pasteExportsButton, EventArgs.Empty);
            break;
          case Keys.X:
            this.cmdCutJob_Click(this._cutExportsButton, EventArgs.Empty);
            break;
        }
      }
      else if (e.KeyCode == Keys.Delete)
      {
        this.cmdDeleteJob_Click(_deleteExportJobsButton, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Hands the selected jobs and their names to the clipboard helper and returns whether it
    /// succeeded.
    /// </summary>
    private bool CopySelectedJobs()
    {
      IEnumerable<ExportJob> exportJobs = _exportJobsDataGridView.SelectedRows.Cast<DataGridViewRow>().Select(x => (ExportJob)x.Tag);
      IEnumerable<string> jobNames = _exportJobsDataGridView.SelectedRows.Cast<DataGridViewRow>().Select(x => ((ExportJob)x.Tag).JobName);
      return ClipboardExtensions.CopyObjectsToClipboard(_lighthouseProject, exportJobs, jobNames);
    }
    #endregion

    #region Form events
    /// <summary>
    /// Edits count as unsaved changes only once a load has succeeded.
    /// </summary>
    private void fpsStudyData_Sheet_CellChanged(object sender, SheetViewEventArgs e)
    {
      _changesMade = _viewEditLoadSuccess;
    }

    /// <summary>
    /// Delete clears column 0 of rows whose selection starts in column 0; other editing keys on a
    /// segment-variable column open its editor instead of typing into the cell.
    /// </summary>
    private void fpsStudyData_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyData == Keys.Delete)
      {
        CellRange[] selections = fpsStudyData_Sheet.GetSelections();

        var selectedCols = new SortedSet<int>();
        // Despite its name, selectedCols collects row indices here.
        foreach (CellRange cr in selections)
        {
          if (cr.Column == 0)
          {
            // A row count of -1 is treated as every row, as GetSelectionColumns does for columns.
            if (cr.RowCount == -1)
            {
              for (int i = 0; i < fpsStudyData_Sheet.RowCount; i++)
              {
                selectedCols.Add(i);
              }
            }
            else
            {
              for (int i = 0; i < cr.RowCount; i++)
              {
                selectedCols.Add(i + cr.Row);
              }
            }
          }
        }

        foreach (int row in selectedCols)
        {
          fpsStudyData_Sheet.SetValue(row, 0, null);
          _changesMade = _viewEditLoadSuccess;
        }
      }
      else
      {
        // Non-editing keys, as KeysExtensions.IsNonEditingKey decides, pass through untouched.
        if (BRASATEC.Desktop.WinForms.Extensions.KeysExtensions.IsNonEditingKey(e) == true)
        {
          return;
        }

        SortedSet<int> selectedCols = GetSelectionColumns(fpsStudyData_Sheet.GetSelections());

        // The leftmost selected column decides; if the editor applied a change the key is marked
        // handled and never reaches the cell.
        if (_dataManager.SegmentVariableNames.Contains(fpsStudyData_Sheet.Columns[selectedCols.Min].Label))
        {
          e.Handled = ShowVariableEditor(selectedCols.Min);
        }
      }
    }

    /// <summary>
    /// Only a selection of exactly one segment-variable column opens the editor; a change cancels
    /// the grid's own edit.
    /// </summary>
    private void fpsStudyData_CellDoubleClick(object sender, CellClickEventArgs e)
    {
      SortedSet<int> selectedCols = GetSelectionColumns(fpsStudyData_Sheet.GetSelections());

      if (selectedCols.Count == 1 && _dataManager.SegmentVariableNames.Contains(fpsStudyData_Sheet.Columns[selectedCols.Min].Label))
      {
        e.Cancel = ShowVariableEditor(selectedCols.Min);
      }
    }

    /// <summary>
    /// Reads the column that a right-click stored in the Tag and clears it so the index is used
    /// once.
    /// </summary>
    private void mnuEditCol_Click(object sender, EventArgs e)
    {
      if (mnuEditCol.Tag != null)
      {
        int colVal = (int)mnuEditCol.Tag;
        mnuEditCol.Tag = null;
        ShowVariableEditor(colVal);
      }
    }

    private void mnuAddCol_Click(object sender, EventArgs e)
    {
      cmdAddMerged_Click(sender, e);
    }

    /// <summary>
    /// Only validation errors, such as text the column's regex cell type rejects, get a message.
    /// </summary>
    private void fpsStudyData_EditError(object sender, EditErrorEventArgs e)
    {
      if (e.EditError == EditError.ValidationError)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(@"Invalid value.", 
                              "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
      }
    }

    /// <summary>
    /// Right-click: Edit Column appears only for merged or segment columns; the column goes into
    /// its Tag and the click arguments into the menu's Tag for the delete items.
    /// </summary>
    private void fpsStudyData_CellClick(object sender, CellClickEventArgs e)
    {
      if (fpsStudyData_Sheet.Columns.Count == 0)
      {
        return;
      }

      if (e.Button == MouseButtons.Right)
      {
        mnuEditCol.Available = _dataManager.MergedVariableNames.Concat(_dataManager.SegmentVariableNames).Contains(fpsStudyData_Sheet.Columns[e.Column].Label);
        mnuEditCol.Tag = e.Column;
        mnuViewData.Tag = e;
        mnuViewData.Show(this, new Point(e.X, e.Y), ToolStripDropDownDirection.Right);
      }
    }

    /// <summary>
    /// Several selected rows or a whole-column selection use the full delete path; otherwise the
    /// right-clicked row is deleted alone, e.g. one range of rows 4 to 6 (row count 3) takes the
    /// full path.
    /// </summary>
    private async void mnuDelRow_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.Rows.Count == 0)
      {
        return;
      }

      CellRange[] cr = fpsStudyData_Sheet.GetSelections();
      if (cr.Length > 1 || (cr.Length != 0 && cr[0].RowCount > 1) || (cr.Length == 1 && cr[0].RowCount == -1))
      {
        cmdDeleteRow_Click(sender, e);
      }
      else if (mnuViewData.Tag != null)
      {
        CellClickEventArgs cellClickEventArgs = (CellClickEventArgs)mnuViewData.Tag;
        mnuViewData.Tag = null;
        fpsStudyData_Sheet.ActiveColumnIndex = cellClickEventArgs.Column;
        fpsStudyData_Sheet.ActiveRowIndex = cellClickEventArgs.Row;

        await DeleteRowsAsync(new List<int>() { cellClickEventArgs.Row });
      }
    }

    /// <summary>
    /// Several selected columns use the full delete path; otherwise the right-clicked column is
    /// deleted alone.
    /// </summary>
    private async void mnuDelCol_Click(object sender, EventArgs e)
    {
      if (fpsStudyData_Sheet.Columns.Count == 0)
      {
        return;
      }

      CellRange[] cr = fpsStudyData_Sheet.GetSelections();
      if (cr.Length > 1 || (cr.Length != 0 && cr[0].ColumnCount > 1))
      {
        cmdDeleteCol_Click(sender, e);
      }
      else if (mnuViewData.Tag != null)
      {
        CellClickEventArgs cellClickEventArgs = (CellClickEventArgs)mnuViewData.Tag;
        mnuViewData.Tag = null;
        fpsStudyData_Sheet.ActiveColumnIndex = cellClickEventArgs.Column;
        fpsStudyData_Sheet.ActiveRowIndex = cellClickEventArgs.Row;

        await DeleteColumnsAsync(new SortedSet<int>() { cellClickEventArgs.Column });
      }
    }

    private void dgvExportJobs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      cmdEditJob_Click(sender, e);
    }

    #endregion

    #region Helper methods
    /// <summary>
    /// Union of all ranges as sorted column indices; a column count of -1 means every column, and
    /// ranges at column 2 of width 2 and at column 7 of width 1 give {2, 3, 7}.
    /// </summary>
    private SortedSet<int> GetSelectionColumns(IEnumerable<CellRange> selections)
    {
      var selectedCols = new SortedSet<int>();
      foreach (CellRange cr in selections)
      {
        if (cr.ColumnCount == -1)
        {
          for (int i = 0; i < fpsStudyData_Sheet.ColumnCount; i++)
          {
            selectedCols.Add(i);
          }
        }
        else
        {
          for (int i = 0; i < cr.ColumnCount; i++)
          {
            selectedCols.Add(i + cr.Column);
          }
        }
      }

      return selectedCols;
    }

    /// <summary>
    /// Shows the segment editor on the given variable; on OK it replaces the data manager's filter
    /// list, refreshes the cache and returns the edited variable, otherwise it returns null.
    /// </summary>
    private SegmentVariable EditCustomVariable(SegmentVariable oSegmentVariable, FilterList filterManagerClone)
    {
      var oForm = new AddSegmentVariableForm();
      oForm.Initialize(_lighthouseProject, filterManagerClone);
      oForm.Variable = oSegmentVariable;
      oForm.Text = @"Edit Segment Variable Column";
      if (LighthouseApplicationSingleton.Instance.DialogService.Show(oForm, true) == true)
      {
        _dataManager.FilterManager = oForm.FilterManager;
        _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
        return oForm.Variable;
      }

      return null;
    }

    /// <summary>
    /// Merged-variable version; the dialog receives the merged names compared without regard to
    /// case, and it returns the edited variable on OK or null.
    /// </summary>
    private MergedVariable EditCustomVariable(MergedVariable oMergedVariable)
    {
      using (var oForm = new AddVariableForm(_lighthouseProject))
      {
        oForm.Variable = oMergedVariable;
        oForm.Text = @"Edit Merged Variable Column";
        oForm.MergedNames = new HashSet<string>(_dataManager.MergedVariableNames, StringComparer.OrdinalIgnoreCase);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(oForm, true) == true)
        {
          _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
          return oForm.Variable;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns at once when there is no new variable, or it equals the old one, and the filter list
    /// is unchanged.
    /// </summary>
    private void ChangeVariable(AnalysisVariable oldAnalysisVariable, AnalysisVariable newAnalysisVariable, FilterList filterManager)
    {
      if ((newAnalysisVariable == null || oldAnalysisVariable.Equals(newAnalysisVariable)) && filterManager.Equals(_dataManager.FilterManager))
      {
        return;
      }

      var form = new TextProgressForm()
      {
        Label = "Please be patient, this may take some time.",
        Text = "Updating respondent records",
        ProgressBarStyle = ProgressBarStyle.Continuous
      };

      // In a progress form: one transaction updates the segment or merged variable according to
      // the old variable's category, then segments, grid and symbol cache are refreshed.
      form.Action = async () =>
      {
        _dataManager.BeginTransaction();

        if (newAnalysisVariable != null && !oldAnalysisVariable.Equals(newAnalysisVariable))
        {
          if (oldAnalysisVariable.Category == DataCategory.SegmentVariable)
          {
            await _dataManager.UpdateSegmentVariableAsync((SegmentVariable)oldAnalysisVariable, (SegmentVariable)newAnalysisVariable, form).ConfigureAwait(false);
          }
          else
          {
            await _dataManager.UpdateMergedVariableAsync((MergedVariable)oldAnalysisVariable, (MergedVariable)newAnalysisVariable, form).ConfigureAwait(false);
          }
        }
        _dataManager.CommitTransaction();
        _dataManager.RefreshSegments();
        _dataManager.FireAllDataUpdate();
        _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
      };

      LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
      form.Dispose();

      if (_dataManager.HasError == true)
      {
        LighthouseApplicationSingleton.Instance.DialogService.Present(_dataManager.LastError, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
        _dataManager.ClearLastError();
      }

      // A rename replaces the old name in the Find Field list; a name missing from that list
      // throws.
      if (newAnalysisVariable != null && oldAnalysisVariable.Name.Equals(newAnalysisVariable.Name) == false)
      {
        int index = _columnLabels.IndexOf(oldAnalysisVariable.Name);
        if (index == -1)
        {
          throw new Exception("The question name could not be found.");
        }

        _columnLabels[index] = newAnalysisVariable.Name;
      }

      // Starts a background grid reload so column types and labels match the changed variable.
      RefreshData();
    }

    /// <summary>
    /// Finds the column's variable by label, ignoring case, first among segment variables then
    /// merged ones; returns true after applying a change to the variable or the filter list, which
    /// the callers use to mark the key or double-click handled.
    /// </summary>
    private bool ShowVariableEditor(int col)
    {
      List<SegmentVariable> segVariables = _dataManager.SegmentVariables.ToList();
      int index = segVariables.IndexOf(v => v.Name.Equals(fpsStudyData_Sheet.Columns[col].Label, StringComparison.OrdinalIgnoreCase));
      AnalysisVariable oldVariable = null, newVariable = null;
      FilterList filterManagerClone = _dataManager.FilterManager.Clone();

      if (index != -1)
      {
        oldVariable = segVariables[index];
        newVariable = EditCustomVariable(((SegmentVariable)segVariables[index].Clone()), filterManagerClone);
      }
      else
      {
        List<MergedVariable> mergedVariables = _dataManager.MergedVariables.ToList();
        index = mergedVariables.IndexOf(v => v.Name.Equals(fpsStudyData_Sheet.Columns[col].Label, StringComparison.OrdinalIgnoreCase));
        if (index != -1)
        {
          oldVariable = mergedVariables[index];
          newVariable = EditCustomVariable((MergedVariable)mergedVariables[index].Clone());
        }
      }
      if (((newVariable != null && !oldVariable.Equals(newVariable)) || !filterManagerClone.Equals(_dataManager.FilterManager)))
      {
        ChangeVariable(oldVariable, newVariable, filterManagerClone);
        _changesMade = true;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Makes the current data file the new restore point.
    /// </summary>
    private void Commit()
    {
      File.Copy(_dataManager.FileName, _tempDatabase, true);
    }

    /// <summary>
    /// Reverts the data manager from the snapshot, then refreshes the symbol cache so it matches
    /// the restored data.
    /// </summary>
    private async Task RollbackAsync()
    {
      await _dataManager.RevertAsync(_tempDatabase).ConfigureAwait(false);
      _lighthouseProject.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
    }

    /// <summary>
    /// The first checked radio wins in the order local, external, paper-and-pencil; none of them
    /// checked means web server.
    /// </summary>
    private int GetAccumulatMethod()
    {
      if (_localFilesRadioButton.Checked)
      {
        return DataFileAccumulate;
      }

      if (_externalFileRadioButton.Checked)
      {
        return ExternalAccumulate;
      }

      if (_paperAndPencilRadioButton.Checked)
      {
        return PaperPencilAccumulate;
      }

      return WebServerAccumulate;
    }
    #endregion

    #region Designer
    /// <summary>
    /// Controls created in InitializeComponent; the handlers above use them by these names.
    /// </summary>
    private IContainer components;
    private Button cmdDeleteRow;
    private Button cmdCopy;
    private Button _closeButton;
    private TabControl _tabs;
    private TabPage _viewEditDataTabPage;
    private TabPage _accumulateTabPage;
    private RadioButton _liveSurveyRadioButton;
    private RadioButton _localFilesRadioButton;
    private RadioButton _paperAndPencilRadioButton;
    private TextBox _adminModuleUrlTextBox;
    private Label _adminModuleExampleLabel;
    private Button _browseLocalButton;
    private TextBox _localFilesTextBox;
    private Button _browsePaperAndPencilButton;
    private TextBox _paperAndPencilTextBox;
    private Button _accumulateButton;
    private GroupBox _mxdPaperAndPencilOptionsGroupBox;
    private RadioButton optMaxDiffAnsAlternatives;
    private RadioButton optMaxDiffAnsItemNumbers;
    private Label lblMaxDiffAlternativesExample;
    private GroupBox _cvaPaperAndPencilOptionsGroupBox;
    private RadioButton optCvaAnsCardNumbers;
    private RadioButton optCvaAnsRating;
    private Button _helpButton;
    private FpSpread fpsStudyData;
    private SheetView fpsStudyData_Sheet;
    private Button cmdDeleteCol;
    private Button cmdCut;
    private Button cmdPaste;
    private ProgressBar pbViewEditData;
    private TabPage _exportTabPage;
    private ColumnHeader lstJobName;
    private Button _runExportsButton;
    private Button _deleteExportJobsButton;
    private Button cmdSaveChanges;
    private ToolTip _toolTip;
    private FpSpread _exportLogSpread;
    private SheetView _exportLogSpread_Sheet;
    private Button _editExportJob;
    private Button _addExportJobButton;
    private Label lblEditData;
    private ColumnHeader lstExportTypes;
    private Button _copyExportsButton;
    private Button _cutExportsButton;
    private Button _pasteExportsButton;
    private Label _accumulateLabel;
    private Button _browseExternalFileButton;
    private TextBox _externalFileTextBox;
    private RadioButton _externalFileRadioButton;
    private Button cmdAddVariable;
    private DataGridView _exportJobsDataGridView;
    private ContextMenuStrip mnuViewData;
    private ToolStripMenuItem mnuEditCol;
    private ToolStripMenuItem mnuAddCol;
    private ToolStripMenuItem mnuDelRow;
    private ToolStripMenuItem mnuDelCol;
    private Button cmdAddSegment;
    private Button cmdAddWeight;
    private Button cmdFindColumn;
    private DataGridViewTextBoxColumn JobName;
    private DataGridViewTextBoxColumn ExportOptions;
    private DataGridViewCheckBoxColumn ExportSelected;
    private TableLayoutPanel _accumulateTabTableLayoutPanel;
    private TableLayoutPanel _accumulateOptionsTableLayoutPanel;
    private TableLayoutPanel _mainTableLayoutPanel;
    private TableLayoutPanel _exportTableLayoutPanel;
    private FlowLayoutPanel _clipboardFlowLayoutPanel;
    private FlowLayoutPanel _exportActionsFlowLayoutPanel;

    /// <summary>
    /// components holds the tool tip and the context menu, which are built with it; child controls
    /// are disposed by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out every control and wires the handlers; the tab page Names set here
    /// ("tabAccumulate", "tabExportData", "tabViewEditData") are the values saved in settings and
    /// passed to SelectTab.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      DataGridViewCellStyle exportSelectedCellStyle = new DataGridViewCellStyle();
      TextCellType folderCellType = new TextCellType();
      TextCellType fileCellType = new TextCellType();
      TextCellType typeCellType = new TextCellType();
      ProgressCellType progressCellType = new ProgressCellType();
      ImageCellType openCellType = new ImageCellType();
      TextCellType statusCellType = new TextCellType();
      cmdDeleteRow = new Button();
      cmdCopy = new Button();
      _closeButton = new Button();
      _tabs = new TabControl();
      _accumulateTabPage = new TabPage();
      _accumulateTabTableLayoutPanel = new TableLayoutPanel();
      _accumulateButton = new Button();
      _accumulateOptionsTableLayoutPanel = new TableLayoutPanel();
      _mxdPaperAndPencilOptionsGroupBox = new GroupBox();
      optMaxDiffAnsAlternatives = new RadioButton();
      optMaxDiffAnsItemNumbers = new RadioButton();
      lblMaxDiffAlternativesExample = new Label();
      _browseExternalFileButton = new Button();
      _cvaPaperAndPencilOptionsGroupBox = new GroupBox();
      optCvaAnsCardNumbers = new RadioButton();
      optCvaAnsRating = new RadioButton();
      _accumulateLabel = new Label();
      _browsePaperAndPencilButton = new Button();
      _externalFileTextBox = new TextBox();
      _paperAndPencilTextBox = new TextBox();
      _liveSurveyRadioButton = new RadioButton();
      _paperAndPencilRadioButton = new RadioButton();
      _externalFileRadioButton = new RadioButton();
      _adminModuleUrlTextBox = new TextBox();
      _adminModuleExampleLabel = new Label();
      _localFilesRadioButton = new RadioButton();
      _localFilesTextBox = new TextBox();
      _browseLocalButton = new Button();
      _exportTabPage = new TabPage();
      _exportTableLayoutPanel = new TableLayoutPanel();
      _runExportsButton = new Button();
      _exportJobsDataGridView = new DataGridView();
      JobName = new DataGridViewTextBoxColumn();
      ExportOptions = new DataGridViewTextBoxColumn();
      ExportSelected = new DataGridViewCheckBoxColumn();
      _exportLogSpread = new FpSpread();
      _exportLogSpread_Sheet = new SheetView();
      _clipboardFlowLayoutPanel = new FlowLayoutPanel();
      _cutExportsButton = new Button();
      _copyExportsButton = new Button();
      _pasteExportsButton = new Button();
      _exportActionsFlowLayoutPanel = new FlowLayoutPanel();
      _addExportJobButton = new Button();
      _editExportJob = new Button();
      _deleteExportJobsButton = new Button();
      _viewEditDataTabPage = new TabPage();
      cmdFindColumn = new Button();
      cmdAddWeight = new Button();
      cmdAddSegment = new Button();
      cmdAddVariable = new Button();
      cmdSaveChanges = new Button();
      cmdCut = new Button();
      cmdPaste = new Button();
      cmdDeleteCol = new Button();
      fpsStudyData = new FpSpread();
      fpsStudyData_Sheet = new SheetView();
      pbViewEditData = new ProgressBar();
      lblEditData = new Label();
      lstJobName = new ColumnHeader();
      lstExportTypes = new ColumnHeader();
      _helpButton = new Button();
      _toolTip = new ToolTip(components);
      mnuViewData = new ContextMenuStrip(components);
      mnuEditCol = new ToolStripMenuItem();
      mnuAddCol = new ToolStripMenuItem();
      mnuDelRow = new ToolStripMenuItem();
      mnuDelCol = new ToolStripMenuItem();
      _mainTableLayoutPanel = new TableLayoutPanel();
      _tabs.SuspendLayout();
      _accumulateTabPage.SuspendLayout();
      _accumulateTabTableLayoutPanel.SuspendLayout();
      _accumulateOptionsTableLayoutPanel.SuspendLayout();
      _mxdPaperAndPencilOptionsGroupBox.SuspendLayout();
      _cvaPaperAndPencilOptionsGroupBox.SuspendLayout();
      _exportTabPage.SuspendLayout();
      _exportTableLayoutPanel.SuspendLayout();
      ((ISupportInitialize)_exportJobsDataGridView).BeginInit();
      ((ISupportInitialize)_exportLogSpread).BeginInit();
      ((ISupportInitialize)_exportLogSpread_Sheet).BeginInit();
      _clipboardFlowLayoutPanel.SuspendLayout();
      _exportActionsFlowLayoutPanel.SuspendLayout();
      _viewEditDataTabPage.SuspendLayout();
      ((ISupportInitialize)fpsStudyData).BeginInit();
      ((ISupportInitialize)fpsStudyData_Sheet).BeginInit();
      mnuViewData.SuspendLayout();
      _mainTableLayoutPanel.SuspendLayout();
      SuspendLayout();
      // 
      // cmdDeleteRow
      // 
      cmdDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
      cmdDeleteRow.Location = new Point(1539, 6);
      cmdDeleteRow.Name = "cmdDeleteRow";
      cmdDeleteRow.Size = new Size(33, 33);
      cmdDeleteRow.TabIndex = 1;
      _toolTip.SetToolTip(cmdDeleteRow, "Delete Row");
      cmdDeleteRow.UseVisualStyleBackColor = true;
      cmdDeleteRow.Click += new EventHandler(cmdDeleteRow_Click);
      // 
      // cmdCopy
      // 
      cmdCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
      cmdCopy.Location = new Point(1539, 240);
      cmdCopy.Name = "cmdCopy";
      cmdCopy.Size = new Size(33, 33);
      cmdCopy.TabIndex = 6;
      _toolTip.SetToolTip(cmdCopy, "Copy selected cells");
      cmdCopy.UseVisualStyleBackColor = true;
      cmdCopy.Click += new EventHandler(cmdCopy_Click);
      // 
      // _closeButton
      // 
      _closeButton.Location = new Point(675, 523);
      _closeButton.Margin = new Padding(3, 3, 10, 3);
      _closeButton.Name = "_closeButton";
      _closeButton.Size = new Size(89, 25);
      _closeButton.TabIndex = 2;
      _closeButton.Text = "Close";
      _closeButton.UseVisualStyleBackColor = true;
      _closeButton.Click += new EventHandler(cmdClose_Click);
      // 
      // _tabs
      // 
      _mainTableLayoutPanel.SetColumnSpan(_tabs, 3);
      _tabs.Controls.Add(_accumulateTabPage);
      _tabs.Controls.Add(_exportTabPage);
      _tabs.Controls.Add(_viewEditDataTabPage);
      _tabs.Dock = DockStyle.Fill;
      _tabs.Location = new Point(3, 3);
      _tabs.Name = "_tabs";
      _tabs.SelectedIndex = 0;
      _tabs.Size = new Size(768, 514);
      _tabs.TabIndex = 0;
      _tabs.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
      // 
      // _accumulateTabPage
      // 
      _accumulateTabPage.Controls.Add(_accumulateTabTableLayoutPanel);
      _accumulateTabPage.Location = new Point(4, 22);
      _accumulateTabPage.Name = "tabAccumulate";
      _accumulateTabPage.Size = new Size(760, 488);
      _accumulateTabPage.TabIndex = 3;
      _accumulateTabPage.Text = "Get Data";
      // 
      // _accumulateTabTableLayoutPanel
      // 
      _accumulateTabTableLayoutPanel.ColumnCount = 3;
      _accumulateTabTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      _accumulateTabTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _accumulateTabTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      _accumulateTabTableLayoutPanel.Controls.Add(_accumulateButton, 1, 1);
      _accumulateTabTableLayoutPanel.Controls.Add(_accumulateOptionsTableLayoutPanel, 0, 0);
      _accumulateTabTableLayoutPanel.Dock = DockStyle.Fill;
      _accumulateTabTableLayoutPanel.Location = new Point(0, 0);
      _accumulateTabTableLayoutPanel.Name = "_accumulateTabTableLayoutPanel";
      _accumulateTabTableLayoutPanel.RowCount = 3;
      _accumulateTabTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateTabTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateTabTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _accumulateTabTableLayoutPanel.Size = new Size(760, 488);
      _accumulateTabTableLayoutPanel.TabIndex = 0;
      // 
      // _accumulateButton
      // 
      _accumulateButton.AutoSize = true;
      _accumulateButton.Image = global::LighthouseStudio.Core.Properties.Resources.cloud_download_16;
      _accumulateButton.ImageAlign = ContentAlignment.MiddleLeft;
      _accumulateButton.Location = new Point(322, 444);
      _accumulateButton.Name = "_accumulateButton";
      _accumulateButton.Size = new Size(115, 25);
      _accumulateButton.TabIndex = 1;
      _accumulateButton.Text = "Get Data";
      _accumulateButton.UseVisualStyleBackColor = true;
      _accumulateButton.Click += new EventHandler(AccumulateButton_Click);
      // 
      // _accumulateOptionsTableLayoutPanel
      // 
      _accumulateOptionsTableLayoutPanel.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _accumulateOptionsTableLayoutPanel.ColumnCount = 4;
      _accumulateTabTableLayoutPanel.SetColumnSpan(_accumulateOptionsTableLayoutPanel, 3);
      _accumulateOptionsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 27F));
      _accumulateOptionsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _accumulateOptionsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _accumulateOptionsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
      _accumulateOptionsTableLayoutPanel.Controls.Add(_mxdPaperAndPencilOptionsGroupBox, 1, 11);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_browseExternalFileButton, 2, 7);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_cvaPaperAndPencilOptionsGroupBox, 1, 10);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_accumulateLabel, 0, 0);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_browsePaperAndPencilButton, 2, 9);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_externalFileTextBox, 1, 7);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_paperAndPencilTextBox, 1, 9);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_liveSurveyRadioButton, 0, 1);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_paperAndPencilRadioButton, 0, 8);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_externalFileRadioButton, 0, 6);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_adminModuleUrlTextBox, 1, 2);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_adminModuleExampleLabel, 1, 3);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_localFilesRadioButton, 0, 4);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_localFilesTextBox, 1, 5);
      _accumulateOptionsTableLayoutPanel.Controls.Add(_browseLocalButton, 2, 5);
      _accumulateOptionsTableLayoutPanel.Dock = DockStyle.Fill;
      _accumulateOptionsTableLayoutPanel.Location = new Point(3, 3);
      _accumulateOptionsTableLayoutPanel.Name = "_accumulateOptionsTableLayoutPanel";
      _accumulateOptionsTableLayoutPanel.RowCount = 12;
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle());
      _accumulateOptionsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _accumulateOptionsTableLayoutPanel.Size = new Size(754, 435);
      _accumulateOptionsTableLayoutPanel.TabIndex = 0;
      // 
      // _mxdPaperAndPencilOptionsGroupBox
      // 
      _mxdPaperAndPencilOptionsGroupBox.AutoSize = true;
      _mxdPaperAndPencilOptionsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_mxdPaperAndPencilOptionsGroupBox, 2);
      _mxdPaperAndPencilOptionsGroupBox.Controls.Add(optMaxDiffAnsAlternatives);
      _mxdPaperAndPencilOptionsGroupBox.Controls.Add(optMaxDiffAnsItemNumbers);
      _mxdPaperAndPencilOptionsGroupBox.Controls.Add(lblMaxDiffAlternativesExample);
      _mxdPaperAndPencilOptionsGroupBox.Dock = DockStyle.Fill;
      _mxdPaperAndPencilOptionsGroupBox.Location = new Point(30, 354);
      _mxdPaperAndPencilOptionsGroupBox.Name = "_mxdPaperAndPencilOptionsGroupBox";
      _mxdPaperAndPencilOptionsGroupBox.Padding = new Padding(10, 3, 3, 3);
      _mxdPaperAndPencilOptionsGroupBox.Size = new Size(711, 78);
      _mxdPaperAndPencilOptionsGroupBox.TabIndex = 14;
      _mxdPaperAndPencilOptionsGroupBox.TabStop = false;
      _mxdPaperAndPencilOptionsGroupBox.Text = "MaxDiff Exercises";
      // 
      // optMaxDiffAnsAlternatives
      // 
      optMaxDiffAnsAlternatives.AutoSize = true;
      optMaxDiffAnsAlternatives.Checked = true;
      optMaxDiffAnsAlternatives.Location = new Point(13, 19);
      optMaxDiffAnsAlternatives.Name = "optMaxDiffAnsAlternatives";
      optMaxDiffAnsAlternatives.Size = new Size(165, 17);
      optMaxDiffAnsAlternatives.TabIndex = 0;
      optMaxDiffAnsAlternatives.TabStop = true;
      optMaxDiffAnsAlternatives.Text = "Answers are position numbers";
      optMaxDiffAnsAlternatives.UseVisualStyleBackColor = true;
      optMaxDiffAnsAlternatives.CheckedChanged += new EventHandler(optMaxDiffAnsAlternatives_CheckedChanged);
      // 
      // optMaxDiffAnsItemNumbers
      // 
      optMaxDiffAnsItemNumbers.AutoSize = true;
      optMaxDiffAnsItemNumbers.Location = new Point(13, 42);
      optMaxDiffAnsItemNumbers.Name = "optMaxDiffAnsItemNumbers";
      optMaxDiffAnsItemNumbers.Size = new Size(148, 17);
      optMaxDiffAnsItemNumbers.TabIndex = 1;
      optMaxDiffAnsItemNumbers.TabStop = true;
      optMaxDiffAnsItemNumbers.Text = "Answers are item numbers";
      optMaxDiffAnsItemNumbers.UseVisualStyleBackColor = true;
      optMaxDiffAnsItemNumbers.CheckedChanged += new EventHandler(optMaxDiffAnsItemNumbers_CheckedChanged);
      // 
      // lblMaxDiffAlternativesExample
      // 
      lblMaxDiffAlternativesExample.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lblMaxDiffAlternativesExample.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      lblMaxDiffAlternativesExample.Location = new Point(203, 16);
      lblMaxDiffAlternativesExample.Name = "lblMaxDiffAlternativesExample";
      lblMaxDiffAlternativesExample.Size = new Size(508, 43);
      lblMaxDiffAlternativesExample.TabIndex = 2;
      lblMaxDiffAlternativesExample.Text = "Example";
      // 
      // _browseExternalFileButton
      // 
      _browseExternalFileButton.Location = new Point(651, 181);
      _browseExternalFileButton.Margin = new Padding(3, 0, 3, 3);
      _browseExternalFileButton.Name = "_browseExternalFileButton";
      _browseExternalFileButton.Size = new Size(90, 25);
      _browseExternalFileButton.TabIndex = 9;
      _browseExternalFileButton.Text = "Browse...";
      _browseExternalFileButton.UseVisualStyleBackColor = true;
      _browseExternalFileButton.Click += new EventHandler(cmdBrowseExternal_Click);
      // 
      // _cvaPaperAndPencilOptionsGroupBox
      // 
      _cvaPaperAndPencilOptionsGroupBox.AutoSize = true;
      _cvaPaperAndPencilOptionsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_cvaPaperAndPencilOptionsGroupBox, 2);
      _cvaPaperAndPencilOptionsGroupBox.Controls.Add(optCvaAnsCardNumbers);
      _cvaPaperAndPencilOptionsGroupBox.Controls.Add(optCvaAnsRating);
      _cvaPaperAndPencilOptionsGroupBox.Dock = DockStyle.Fill;
      _cvaPaperAndPencilOptionsGroupBox.Location = new Point(30, 270);
      _cvaPaperAndPencilOptionsGroupBox.Name = "_cvaPaperAndPencilOptionsGroupBox";
      _cvaPaperAndPencilOptionsGroupBox.Padding = new Padding(10, 3, 3, 3);
      _cvaPaperAndPencilOptionsGroupBox.Size = new Size(711, 78);
      _cvaPaperAndPencilOptionsGroupBox.TabIndex = 13;
      _cvaPaperAndPencilOptionsGroupBox.TabStop = false;
      _cvaPaperAndPencilOptionsGroupBox.Text = "CVA Exercises";
      // 
      // optCvaAnsCardNumbers
      // 
      optCvaAnsCardNumbers.AutoSize = true;
      optCvaAnsCardNumbers.Location = new Point(13, 42);
      optCvaAnsCardNumbers.Name = "optCvaAnsCardNumbers";
      optCvaAnsCardNumbers.Size = new Size(312, 17);
      optCvaAnsCardNumbers.TabIndex = 1;
      optCvaAnsCardNumbers.TabStop = true;
      optCvaAnsCardNumbers.Text = "Answers are card numbers; header row represents rank order";
      optCvaAnsCardNumbers.UseVisualStyleBackColor = true;
      // 
      // optCvaAnsRating
      // 
      optCvaAnsRating.AutoSize = true;
      optCvaAnsRating.Checked = true;
      optCvaAnsRating.Location = new Point(13, 19);
      optCvaAnsRating.Name = "optCvaAnsRating";
      optCvaAnsRating.Size = new Size(353, 17);
      optCvaAnsRating.TabIndex = 0;
      optCvaAnsRating.TabStop = true;
      optCvaAnsRating.Text = "Answers are ratings/rankings;  header row represents question names";
      optCvaAnsRating.UseVisualStyleBackColor = true;
      // 
      // _accumulateLabel
      // 
      _accumulateLabel.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_accumulateLabel, 3);
      _accumulateLabel.Dock = DockStyle.Fill;
      _accumulateLabel.Location = new Point(3, 0);
      _accumulateLabel.Name = "_accumulateLabel";
      _accumulateLabel.Size = new Size(738, 13);
      _accumulateLabel.TabIndex = 0;
      _accumulateLabel.Text = "Please select an option and press the \"Get Data\" button below";
      // 
      // _browsePaperAndPencilButton
      // 
      _browsePaperAndPencilButton.Location = new Point(651, 239);
      _browsePaperAndPencilButton.Margin = new Padding(3, 0, 3, 3);
      _browsePaperAndPencilButton.Name = "_browsePaperAndPencilButton";
      _browsePaperAndPencilButton.Size = new Size(90, 25);
      _browsePaperAndPencilButton.TabIndex = 12;
      _browsePaperAndPencilButton.Text = "Browse...";
      _browsePaperAndPencilButton.UseVisualStyleBackColor = true;
      _browsePaperAndPencilButton.Click += new EventHandler(cmdBrowsePnP_Click);
      // 
      // _externalFileTextBox
      // 
      _externalFileTextBox.Dock = DockStyle.Fill;
      _externalFileTextBox.Location = new Point(30, 184);
      _externalFileTextBox.Name = "_externalFileTextBox";
      _externalFileTextBox.Size = new Size(615, 20);
      _externalFileTextBox.TabIndex = 8;
      // 
      // _paperAndPencilTextBox
      // 
      _paperAndPencilTextBox.Dock = DockStyle.Fill;
      _paperAndPencilTextBox.Location = new Point(30, 242);
      _paperAndPencilTextBox.Name = "_paperAndPencilTextBox";
      _paperAndPencilTextBox.Size = new Size(615, 20);
      _paperAndPencilTextBox.TabIndex = 11;
      // 
      // _liveSurveyRadioButton
      // 
      _liveSurveyRadioButton.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_liveSurveyRadioButton, 3);
      _liveSurveyRadioButton.Dock = DockStyle.Fill;
      _liveSurveyRadioButton.Location = new Point(10, 23);
      _liveSurveyRadioButton.Margin = new Padding(10, 10, 3, 3);
      _liveSurveyRadioButton.Name = "_liveSurveyRadioButton";
      _liveSurveyRadioButton.Size = new Size(731, 17);
      _liveSurveyRadioButton.TabIndex = 1;
      _liveSurveyRadioButton.TabStop = true;
      _liveSurveyRadioButton.Text = "Live survey (admin module URL)";
      _liveSurveyRadioButton.UseVisualStyleBackColor = true;
      _liveSurveyRadioButton.CheckedChanged += new EventHandler(optFromWebData_CheckedChanged);
      // 
      // _paperAndPencilRadioButton
      // 
      _paperAndPencilRadioButton.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_paperAndPencilRadioButton, 3);
      _paperAndPencilRadioButton.Dock = DockStyle.Fill;
      _paperAndPencilRadioButton.Location = new Point(10, 219);
      _paperAndPencilRadioButton.Margin = new Padding(10, 10, 3, 3);
      _paperAndPencilRadioButton.Name = "_paperAndPencilRadioButton";
      _paperAndPencilRadioButton.Size = new Size(731, 17);
      _paperAndPencilRadioButton.TabIndex = 10;
      _paperAndPencilRadioButton.TabStop = true;
      _paperAndPencilRadioButton.Text = "Conjoint/MaxDiff data collected with another platform (e.g., paper-and-pencil)";
      _paperAndPencilRadioButton.UseVisualStyleBackColor = true;
      _paperAndPencilRadioButton.CheckedChanged += new EventHandler(optPnP_CheckedChanged);
      // 
      // _externalFileRadioButton
      // 
      _externalFileRadioButton.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_externalFileRadioButton, 3);
      _externalFileRadioButton.Dock = DockStyle.Fill;
      _externalFileRadioButton.Location = new Point(10, 161);
      _externalFileRadioButton.Margin = new Padding(10, 10, 3, 3);
      _externalFileRadioButton.Name = "_externalFileRadioButton";
      _externalFileRadioButton.Size = new Size(731, 17);
      _externalFileRadioButton.TabIndex = 7;
      _externalFileRadioButton.TabStop = true;
      _externalFileRadioButton.Text = "External, non-survey data (CSV file)";
      _externalFileRadioButton.UseVisualStyleBackColor = true;
      _externalFileRadioButton.CheckedChanged += new EventHandler(optExternal_CheckedChanged);
      // 
      // _adminModuleUrlTextBox
      // 
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_adminModuleUrlTextBox, 2);
      _adminModuleUrlTextBox.Dock = DockStyle.Fill;
      _adminModuleUrlTextBox.Location = new Point(30, 46);
      _adminModuleUrlTextBox.Name = "_adminModuleUrlTextBox";
      _adminModuleUrlTextBox.Size = new Size(711, 20);
      _adminModuleUrlTextBox.TabIndex = 2;
      // 
      // _adminModuleExampleLabel
      // 
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_adminModuleExampleLabel, 2);
      _adminModuleExampleLabel.Dock = DockStyle.Fill;
      _adminModuleExampleLabel.Location = new Point(30, 69);
      _adminModuleExampleLabel.Name = "_adminModuleExampleLabel";
      _adminModuleExampleLabel.Size = new Size(711, 24);
      _adminModuleExampleLabel.TabIndex = 3;
      _adminModuleExampleLabel.Text = "Example: http://www.yoursurvey.com/yourstudy/admin.html";
      _adminModuleExampleLabel.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // _localFilesRadioButton
      // 
      _localFilesRadioButton.AutoSize = true;
      _accumulateOptionsTableLayoutPanel.SetColumnSpan(_localFilesRadioButton, 3);
      _localFilesRadioButton.Dock = DockStyle.Fill;
      _localFilesRadioButton.Location = new Point(10, 103);
      _localFilesRadioButton.Margin = new Padding(10, 10, 3, 3);
      _localFilesRadioButton.Name = "_localFilesRadioButton";
      _localFilesRadioButton.Size = new Size(731, 17);
      _localFilesRadioButton.TabIndex = 4;
      _localFilesRadioButton.TabStop = true;
      _localFilesRadioButton.Text = "Placeholder text";
      _localFilesRadioButton.UseVisualStyleBackColor = true;
      _localFilesRadioButton.CheckedChanged += new EventHandler(optLocalFiles_CheckedChanged);
      // 
      // _localFilesTextBox
      // 
      _localFilesTextBox.Dock = DockStyle.Fill;
      _localFilesTextBox.Location = new Point(30, 126);
      _localFilesTextBox.Name = "_localFilesTextBox";
      _localFilesTextBox.Size = new Size(615, 20);
      _localFilesTextBox.TabIndex = 5;
      // 
      // _browseLocalButton
      // 
      _browseLocalButton.Location = new Point(651, 123);
      _browseLocalButton.Margin = new Padding(3, 0, 3, 3);
      _browseLocalButton.Name = "_browseLocalButton";
      _browseLocalButton.Size = new Size(90, 25);
      _browseLocalButton.TabIndex = 6;
      _browseLocalButton.Text = "Browse...";
      _browseLocalButton.UseVisualStyleBackColor = true;
      _browseLocalButton.Click += new EventHandler(cmdBrowseLocal_Click);
      // 
      // _exportTabPage
      // 
      _exportTabPage.Controls.Add(_exportTableLayoutPanel);
      _exportTabPage.Location = new Point(4, 22);
      _exportTabPage.Name = "tabExportData";
      _exportTabPage.Padding = new Padding(3);
      _exportTabPage.Size = new Size(1576, 504);
      _exportTabPage.TabIndex = 6;
      _exportTabPage.Text = "Export Data";
      // 
      // _exportTableLayoutPanel
      // 
      _exportTableLayoutPanel.ColumnCount = 2;
      _exportTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _exportTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _exportTableLayoutPanel.Controls.Add(_runExportsButton, 0, 3);
      _exportTableLayoutPanel.Controls.Add(_exportJobsDataGridView, 0, 0);
      _exportTableLayoutPanel.Controls.Add(_exportLogSpread, 0, 2);
      _exportTableLayoutPanel.Controls.Add(_clipboardFlowLayoutPanel, 1, 1);
      _exportTableLayoutPanel.Controls.Add(_exportActionsFlowLayoutPanel, 0, 1);
      _exportTableLayoutPanel.Dock = DockStyle.Fill;
      _exportTableLayoutPanel.Location = new Point(3, 3);
      _exportTableLayoutPanel.Name = "_exportTableLayoutPanel";
      _exportTableLayoutPanel.RowCount = 1;
      _exportTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 49.99999F));
      _exportTableLayoutPanel.RowStyles.Add(new RowStyle());
      _exportTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50.00001F));
      _exportTableLayoutPanel.RowStyles.Add(new RowStyle());
      _exportTableLayoutPanel.Size = new Size(1570, 498);
      _exportTableLayoutPanel.TabIndex = 0;
      // 
      // _runExportsButton
      // 
      _runExportsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _exportTableLayoutPanel.SetColumnSpan(_runExportsButton, 2);
      _runExportsButton.ImageAlign = ContentAlignment.MiddleLeft;
      _runExportsButton.Location = new Point(1401, 471);
      _runExportsButton.Name = "_runExportsButton";
      _runExportsButton.Size = new Size(166, 23);
      _runExportsButton.TabIndex = 4;
      _runExportsButton.Text = "Run Exports";
      _runExportsButton.UseVisualStyleBackColor = true;
      _runExportsButton.Click += new EventHandler(ExportDataButton_Click);
      // 
      // _exportJobsDataGridView
      // 
      _exportJobsDataGridView.AllowUserToAddRows = false;
      _exportJobsDataGridView.AllowUserToDeleteRows = false;
      _exportJobsDataGridView.BorderStyle = BorderStyle.None;
      _exportJobsDataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
      _exportJobsDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
      _exportJobsDataGridView.Columns.AddRange(new DataGridViewColumn[] { JobName, ExportOptions, ExportSelected });
      _exportTableLayoutPanel.SetColumnSpan(_exportJobsDataGridView, 2);
      _exportJobsDataGridView.Dock = DockStyle.Fill;
      _exportJobsDataGridView.Location = new Point(3, 3);
      _exportJobsDataGridView.Name = "_exportJobsDataGridView";
      _exportJobsDataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
      _exportJobsDataGridView.RowHeadersVisible = false;
      _exportJobsDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      _exportJobsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      _exportJobsDataGridView.ShowCellErrors = false;
      _exportJobsDataGridView.ShowCellToolTips = false;
      _exportJobsDataGridView.ShowEditingIcon = false;
      _exportJobsDataGridView.ShowRowErrors = false;
      _exportJobsDataGridView.Size = new Size(1564, 209);
      _exportJobsDataGridView.TabIndex = 0;
      _exportJobsDataGridView.CellDoubleClick += new DataGridViewCellEventHandler(dgvExportJobs_CellDoubleClick);
      _exportJobsDataGridView.KeyDown += new KeyEventHandler(dgvExportJobs_KeyDown);
      // 
      // JobName
      // 
      JobName.HeaderText = "Folder Name";
      JobName.Name = "JobName";
      JobName.ReadOnly = true;
      JobName.SortMode = DataGridViewColumnSortMode.NotSortable;
      JobName.Width = 250;
      // 
      // ExportOptions
      // 
      ExportOptions.HeaderText = "File Name";
      ExportOptions.Name = "ExportOptions";
      ExportOptions.ReadOnly = true;
      ExportOptions.SortMode = DataGridViewColumnSortMode.NotSortable;
      ExportOptions.Width = 400;
      // 
      // ExportSelected
      // 
      exportSelectedCellStyle.NullValue = false;
      ExportSelected.DefaultCellStyle = exportSelectedCellStyle;
      ExportSelected.HeaderText = "Export";
      ExportSelected.Name = "ExportSelected";
      // 
      // _exportLogSpread
      // 
      _exportLogSpread.AccessibleDescription = "fpsExportLog, Sheet";
      _exportTableLayoutPanel.SetColumnSpan(_exportLogSpread, 2);
      _exportLogSpread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
      _exportLogSpread.Dock = DockStyle.Fill;
      _exportLogSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
      _exportLogSpread.Location = new Point(3, 255);
      _exportLogSpread.Name = "_exportLogSpread";
      _exportLogSpread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
      _exportLogSpread.Sheets.AddRange(new SheetView[] { _exportLogSpread_Sheet });
      _exportLogSpread.Size = new Size(1564, 210);
      _exportLogSpread.TabIndex = 3;
      _exportLogSpread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
      _exportLogSpread.Visible = false;
      _exportLogSpread.ButtonClicked += new EditorNotifyEventHandler(fpsExportLog_ButtonClicked);
      // 
      // _exportLogSpread_Sheet
      // 
      _exportLogSpread_Sheet.Reset();
      _exportLogSpread_Sheet.SheetName = "Sheet";
      _exportLogSpread_Sheet.ReferenceStyle = ReferenceStyle.R1C1;
      _exportLogSpread_Sheet.ColumnCount = 6;
      _exportLogSpread_Sheet.RowCount = 0;
      _exportLogSpread_Sheet.ActiveColumnIndex = -1;
      _exportLogSpread_Sheet.ActiveRowIndex = -1;
      _exportLogSpread_Sheet.AllowNoteEdit = false;
      _exportLogSpread_Sheet.AutoCalculation = false;
      _exportLogSpread_Sheet.AutoGenerateColumns = false;
      _exportLogSpread_Sheet.AutoSortFrozenRows = false;
      _exportLogSpread_Sheet.AutoSortTrailingFrozenRows = false;
      _exportLogSpread_Sheet.AutoUpdateNotes = false;
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Folder";
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "File";
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Type";
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "Progress";
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 4).Value = "Open";
      _exportLogSpread_Sheet.ColumnHeader.Cells.Get(0, 5).Value = "Status";
      folderCellType.EnableSubEditor = false;
      _exportLogSpread_Sheet.Columns.Get(0).CellType = folderCellType;
      _exportLogSpread_Sheet.Columns.Get(0).Label = "Folder";
      _exportLogSpread_Sheet.Columns.Get(0).MergePolicy = MergePolicy.Always;
      _exportLogSpread_Sheet.Columns.Get(0).VerticalAlignment = CellVerticalAlignment.Top;
      _exportLogSpread_Sheet.Columns.Get(0).Width = 100F;
      fileCellType.EnableSubEditor = false;
      _exportLogSpread_Sheet.Columns.Get(1).CellType = fileCellType;
      _exportLogSpread_Sheet.Columns.Get(1).Label = "File";
      _exportLogSpread_Sheet.Columns.Get(1).VerticalAlignment = CellVerticalAlignment.Top;
      _exportLogSpread_Sheet.Columns.Get(1).Width = 80F;
      typeCellType.EnableSubEditor = false;
      _exportLogSpread_Sheet.Columns.Get(2).CellType = typeCellType;
      _exportLogSpread_Sheet.Columns.Get(2).Label = "Type";
      _exportLogSpread_Sheet.Columns.Get(2).VerticalAlignment = CellVerticalAlignment.Top;
      _exportLogSpread_Sheet.Columns.Get(2).Width = 77F;
      progressCellType.FillColor = Color.ForestGreen;
      progressCellType.FillColor2 = Color.ForestGreen;
      _exportLogSpread_Sheet.Columns.Get(3).CellType = progressCellType;
      _exportLogSpread_Sheet.Columns.Get(3).Label = "Progress";
      _exportLogSpread_Sheet.Columns.Get(3).VerticalAlignment = CellVerticalAlignment.Center;
      _exportLogSpread_Sheet.Columns.Get(3).Width = 100F;
      openCellType.Style = FarPoint.Win.RenderStyle.Normal;
      openCellType.TransparencyColor = Color.Empty;
      openCellType.TransparencyTolerance = 0;
      _exportLogSpread_Sheet.Columns.Get(4).CellType = openCellType;
      _exportLogSpread_Sheet.Columns.Get(4).Label = "Open";
      _exportLogSpread_Sheet.Columns.Get(4).Width = 78F;
      statusCellType.EnableSubEditor = false;
      statusCellType.MaxLength = 3000;
      statusCellType.Multiline = true;
      statusCellType.ScrollBars = ScrollBars.Both;
      statusCellType.StringTrim = StringTrimming.EllipsisCharacter;
      statusCellType.WordWrap = true;
      _exportLogSpread_Sheet.Columns.Get(5).CellType = statusCellType;
      _exportLogSpread_Sheet.Columns.Get(5).Label = "Status";
      _exportLogSpread_Sheet.Columns.Get(5).VerticalAlignment = CellVerticalAlignment.Top;
      _exportLogSpread_Sheet.Columns.Get(5).Width = 220F;
      _exportLogSpread_Sheet.DataAutoCellTypes = false;
      _exportLogSpread_Sheet.DataAutoHeadings = false;
      _exportLogSpread_Sheet.DataAutoSizeColumns = false;
      _exportLogSpread_Sheet.DefaultStyle.NoteIndicatorColor = Color.Red;
      _exportLogSpread_Sheet.DefaultStyle.Parent = "DataAreaDefault";
      _exportLogSpread_Sheet.DefaultStyle.VerticalAlignment = CellVerticalAlignment.Center;
      _exportLogSpread_Sheet.RowHeader.Columns.Default.Resizable = false;
      _exportLogSpread_Sheet.Rows.Default.Height = 100F;
      _exportLogSpread_Sheet.ReferenceStyle = ReferenceStyle.A1;
      // 
      // _clipboardFlowLayoutPanel
      // 
      _clipboardFlowLayoutPanel.AutoSize = true;
      _clipboardFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _clipboardFlowLayoutPanel.Controls.Add(_cutExportsButton);
      _clipboardFlowLayoutPanel.Controls.Add(_copyExportsButton);
      _clipboardFlowLayoutPanel.Controls.Add(_pasteExportsButton);
      _clipboardFlowLayoutPanel.Dock = DockStyle.Fill;
      _clipboardFlowLayoutPanel.Location = new Point(1477, 218);
      _clipboardFlowLayoutPanel.Name = "_clipboardFlowLayoutPanel";
      _clipboardFlowLayoutPanel.Size = new Size(90, 31);
      _clipboardFlowLayoutPanel.TabIndex = 2;
      _clipboardFlowLayoutPanel.WrapContents = false;
      // 
      // _cutExportsButton
      // 
      _cutExportsButton.FlatAppearance.BorderSize = 0;
      _cutExportsButton.FlatStyle = FlatStyle.Flat;
      _cutExportsButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
      _cutExportsButton.Location = new Point(3, 3);
      _cutExportsButton.Name = "_cutExportsButton";
      _cutExportsButton.Size = new Size(24, 24);
      _cutExportsButton.TabIndex = 0;
      _cutExportsButton.TextImageRelation = TextImageRelation.ImageAboveText;
      _toolTip.SetToolTip(_cutExportsButton, "Cut selected exports");
      _cutExportsButton.UseVisualStyleBackColor = true;
      _cutExportsButton.Click += new EventHandler(cmdCutJob_Click);
      // 
      // _copyExportsButton
      // 
      _copyExportsButton.FlatAppearance.BorderSize = 0;
      _copyExportsButton.FlatStyle = FlatStyle.Flat;
      _copyExportsButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
      _copyExportsButton.Location = new Point(33, 3);
      _copyExportsButton.Name = "_copyExportsButton";
      _copyExportsButton.Size = new Size(24, 24);
      _copyExportsButton.TabIndex = 1;
      _copyExportsButton.TextImageRelation = TextImageRelation.ImageAboveText;
      _toolTip.SetToolTip(_copyExportsButton, "Copy selected exports");
      _copyExportsButton.UseVisualStyleBackColor = true;
      _copyExportsButton.Click += new EventHandler(cmdCopyJob_Click);
      // 
      // _pasteExportsButton
      // 
      _pasteExportsButton.FlatAppearance.BorderSize = 0;
      _pasteExportsButton.FlatStyle = FlatStyle.Flat;
      _pasteExportsButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
      _pasteExportsButton.Location = new Point(63, 3);
      _pasteExportsButton.Name = "_pasteExportsButton";
      _pasteExportsButton.Size = new Size(24, 24);
      _pasteExportsButton.TabIndex = 2;
      _pasteExportsButton.TextImageRelation = TextImageRelation.ImageAboveText;
      _toolTip.SetToolTip(_pasteExportsButton, "Paste exports from clipboard");
      _pasteExportsButton.UseVisualStyleBackColor = true;
      _pasteExportsButton.Click += new EventHandler(cmdPasteJob_Click);
      // 
      // _exportActionsFlowLayoutPanel
      // 
      _exportActionsFlowLayoutPanel.AutoSize = true;
      _exportActionsFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _exportActionsFlowLayoutPanel.Controls.Add(_addExportJobButton);
      _exportActionsFlowLayoutPanel.Controls.Add(_editExportJob);
      _exportActionsFlowLayoutPanel.Controls.Add(_deleteExportJobsButton);
      _exportActionsFlowLayoutPanel.Dock = DockStyle.Fill;
      _exportActionsFlowLayoutPanel.Location = new Point(3, 218);
      _exportActionsFlowLayoutPanel.Name = "_exportActionsFlowLayoutPanel";
      _exportActionsFlowLayoutPanel.Size = new Size(1468, 31);
      _exportActionsFlowLayoutPanel.TabIndex = 1;
      _exportActionsFlowLayoutPanel.WrapContents = false;
      // 
      // _addExportJobButton
      // 
      _addExportJobButton.AutoSize = true;
      _addExportJobButton.Location = new Point(3, 3);
      _addExportJobButton.Name = "_addExportJobButton";
      _addExportJobButton.Size = new Size(89, 25);
      _addExportJobButton.TabIndex = 0;
      _addExportJobButton.Text = "Add Export...";
      _addExportJobButton.UseVisualStyleBackColor = true;
      _addExportJobButton.Click += new EventHandler(cmdAddJob_Click);
      // 
      // _editExportJob
      // 
      _editExportJob.AutoSize = true;
      _editExportJob.Location = new Point(98, 3);
      _editExportJob.Name = "_editExportJob";
      _editExportJob.Size = new Size(127, 25);
      _editExportJob.TabIndex = 1;
      _editExportJob.Text = "Edit Selected Export...";
      _editExportJob.UseVisualStyleBackColor = true;
      _editExportJob.Click += new EventHandler(cmdEditJob_Click);
      // 
      // _deleteExportJobsButton
      // 
      _deleteExportJobsButton.AutoSize = true;
      _deleteExportJobsButton.Location = new Point(231, 3);
      _deleteExportJobsButton.Name = "_deleteExportJobsButton";
      _deleteExportJobsButton.Size = new Size(139, 25);
      _deleteExportJobsButton.TabIndex = 2;
      _deleteExportJobsButton.Text = "Delete Selected Exports";
      _deleteExportJobsButton.UseVisualStyleBackColor = true;
      _deleteExportJobsButton.Click += new EventHandler(cmdDeleteJob_Click);
      // 
      // _viewEditDataTabPage
      // 
      _viewEditDataTabPage.Controls.Add(cmdFindColumn);
      _viewEditDataTabPage.Controls.Add(cmdAddWeight);
      _viewEditDataTabPage.Controls.Add(cmdAddSegment);
      _viewEditDataTabPage.Controls.Add(cmdAddVariable);
      _viewEditDataTabPage.Controls.Add(cmdSaveChanges);
      _viewEditDataTabPage.Controls.Add(cmdCut);
      _viewEditDataTabPage.Controls.Add(cmdPaste);
      _viewEditDataTabPage.Controls.Add(cmdDeleteCol);
      _viewEditDataTabPage.Controls.Add(fpsStudyData);
      _viewEditDataTabPage.Controls.Add(cmdDeleteRow);
      _viewEditDataTabPage.Controls.Add(cmdCopy);
      _viewEditDataTabPage.Controls.Add(pbViewEditData);
      _viewEditDataTabPage.Controls.Add(lblEditData);
      _viewEditDataTabPage.Location = new Point(4, 22);
      _viewEditDataTabPage.Name = "tabViewEditData";
      _viewEditDataTabPage.Padding = new Padding(3);
      _viewEditDataTabPage.Size = new Size(1576, 504);
      _viewEditDataTabPage.TabIndex = 0;
      _viewEditDataTabPage.Text = "View/Edit Data";
      // 
      // cmdFindColumn
      // 
      cmdFindColumn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdFindColumn.Image = global::LighthouseStudio.Core.Properties.Resources.search_24;
      cmdFindColumn.Location = new Point(1539, 318);
      cmdFindColumn.Name = "cmdFindColumn";
      cmdFindColumn.Size = new Size(33, 33);
      cmdFindColumn.TabIndex = 12;
      _toolTip.SetToolTip(cmdFindColumn, "Find Column");
      cmdFindColumn.UseVisualStyleBackColor = true;
      cmdFindColumn.Click += new EventHandler(cmdFindColumn_Click);
      // 
      // cmdAddWeight
      // 
      cmdAddWeight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdAddWeight.Image = global::LighthouseStudio.Core.Properties.Resources.weight_24;
      cmdAddWeight.Location = new Point(1539, 162);
      cmdAddWeight.Name = "cmdAddWeight";
      cmdAddWeight.Size = new Size(33, 33);
      cmdAddWeight.TabIndex = 11;
      _toolTip.SetToolTip(cmdAddWeight, "Add Weight");
      cmdAddWeight.UseVisualStyleBackColor = true;
      cmdAddWeight.Click += new EventHandler(cmdAddSegment_Click);
      // 
      // cmdAddSegment
      // 
      cmdAddSegment.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdAddSegment.Image = global::LighthouseStudio.Core.Properties.Resources.user_group_colored_24;
      cmdAddSegment.Location = new Point(1539, 123);
      cmdAddSegment.Name = "cmdAddSegment";
      cmdAddSegment.Size = new Size(33, 33);
      cmdAddSegment.TabIndex = 4;
      _toolTip.SetToolTip(cmdAddSegment, "Add Segment");
      cmdAddSegment.UseVisualStyleBackColor = true;
      cmdAddSegment.Click += new EventHandler(cmdAddSegment_Click);
      // 
      // cmdAddVariable
      // 
      cmdAddVariable.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdAddVariable.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
      cmdAddVariable.Location = new Point(1539, 84);
      cmdAddVariable.Name = "cmdAddVariable";
      cmdAddVariable.Size = new Size(33, 33);
      cmdAddVariable.TabIndex = 3;
      _toolTip.SetToolTip(cmdAddVariable, "Add Column");
      cmdAddVariable.UseVisualStyleBackColor = true;
      cmdAddVariable.Click += new EventHandler(cmdAddMerged_Click);
      // 
      // cmdSaveChanges
      // 
      cmdSaveChanges.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      cmdSaveChanges.AutoSize = true;
      cmdSaveChanges.Location = new Point(1487, 470);
      cmdSaveChanges.Name = "cmdSaveChanges";
      cmdSaveChanges.Size = new Size(87, 25);
      cmdSaveChanges.TabIndex = 8;
      cmdSaveChanges.Text = "Save Changes";
      _toolTip.SetToolTip(cmdSaveChanges, "Commit changes made to disk");
      cmdSaveChanges.UseVisualStyleBackColor = true;
      cmdSaveChanges.Click += new EventHandler(cmdSaveChanges_Click);
      // 
      // cmdCut
      // 
      cmdCut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
      cmdCut.Location = new Point(1539, 201);
      cmdCut.Name = "cmdCut";
      cmdCut.Size = new Size(33, 33);
      cmdCut.TabIndex = 5;
      _toolTip.SetToolTip(cmdCut, "Cut selected cells");
      cmdCut.UseVisualStyleBackColor = true;
      cmdCut.Click += new EventHandler(cmdCut_Click);
      // 
      // cmdPaste
      // 
      cmdPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
      cmdPaste.Location = new Point(1539, 279);
      cmdPaste.Name = "cmdPaste";
      cmdPaste.Size = new Size(33, 33);
      cmdPaste.TabIndex = 7;
      _toolTip.SetToolTip(cmdPaste, "Paste data from clipboard");
      cmdPaste.UseVisualStyleBackColor = true;
      cmdPaste.Click += new EventHandler(cmdPaste_Click);
      // 
      // cmdDeleteCol
      // 
      cmdDeleteCol.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      cmdDeleteCol.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_delete_24;
      cmdDeleteCol.Location = new Point(1539, 45);
      cmdDeleteCol.Name = "cmdDeleteCol";
      cmdDeleteCol.Size = new Size(33, 33);
      cmdDeleteCol.TabIndex = 2;
      _toolTip.SetToolTip(cmdDeleteCol, "Delete Column");
      cmdDeleteCol.UseVisualStyleBackColor = true;
      cmdDeleteCol.Click += new EventHandler(cmdDeleteCol_Click);
      // 
      // fpsStudyData
      // 
      fpsStudyData.AccessibleDescription = "fpsStudyData, Sheet1, Row 0, Column 0, ";
      fpsStudyData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      fpsStudyData.ClipboardOptions = ClipboardOptions.NoHeaders;
      fpsStudyData.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
      fpsStudyData.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
      fpsStudyData.Location = new Point(3, 3);
      fpsStudyData.Name = "fpsStudyData";
      fpsStudyData.RowSplitBoxPolicy = SplitBoxPolicy.Never;
      fpsStudyData.ScrollBarTrackPolicy = ScrollBarTrackPolicy.Both;
      fpsStudyData.Sheets.AddRange(new SheetView[] { fpsStudyData_Sheet });
      fpsStudyData.Size = new Size(1532, 461);
      fpsStudyData.TabIndex = 0;
      fpsStudyData.TabStripInsertTab = false;
      fpsStudyData.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
      fpsStudyData.CellClick += new CellClickEventHandler(fpsStudyData_CellClick);
      fpsStudyData.CellDoubleClick += new CellClickEventHandler(fpsStudyData_CellDoubleClick);
      fpsStudyData.EditError += new EditErrorEventHandler(fpsStudyData_EditError);
      fpsStudyData.KeyDown += new KeyEventHandler(fpsStudyData_KeyDown);
      // 
      // fpsStudyData_Sheet
      // 
      fpsStudyData_Sheet.Reset();
      fpsStudyData_Sheet.SheetName = "Sheet1";
      fpsStudyData_Sheet.ReferenceStyle = ReferenceStyle.R1C1;
      fpsStudyData_Sheet.Columns.Get(0).Locked = true;
      fpsStudyData_Sheet.SelectionPolicy = SelectionPolicy.MultiRange;
      fpsStudyData_Sheet.CellChanged += new SheetViewEventHandler(fpsStudyData_Sheet_CellChanged);
      fpsStudyData_Sheet.ReferenceStyle = ReferenceStyle.A1;
      // 
      // pbViewEditData
      // 
      pbViewEditData.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      pbViewEditData.Location = new Point(3, 252);
      pbViewEditData.Name = "pbViewEditData";
      pbViewEditData.Size = new Size(1532, 23);
      pbViewEditData.Style = ProgressBarStyle.Marquee;
      pbViewEditData.TabIndex = 10;
      pbViewEditData.Visible = false;
      // 
      // lblEditData
      // 
      lblEditData.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      lblEditData.Location = new Point(6, 234);
      lblEditData.Name = "lblEditData";
      lblEditData.Size = new Size(1529, 15);
      lblEditData.TabIndex = 9;
      lblEditData.Text = "Loading Data...";
      lblEditData.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // lstJobName
      // 
      lstJobName.Text = "Job Name";
      lstJobName.Width = 200;
      // 
      // lstExportTypes
      // 
      lstExportTypes.Text = "Export Actions";
      lstExportTypes.Width = 523;
      // 
      // _helpButton
      // 
      _helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
      _helpButton.Location = new Point(3, 523);
      _helpButton.Name = "_helpButton";
      _helpButton.Size = new Size(25, 25);
      _helpButton.TabIndex = 1;
      _helpButton.UseVisualStyleBackColor = true;
      _helpButton.Click += new EventHandler(cmdHelp_Click);
      // 
      // mnuViewData
      // 
      mnuViewData.Items.AddRange(new ToolStripItem[] { mnuEditCol, mnuAddCol, mnuDelRow, mnuDelCol });
      mnuViewData.Name = "mnuViewData";
      mnuViewData.Size = new Size(154, 92);
      // 
      // mnuEditCol
      // 
      mnuEditCol.Name = "mnuEditCol";
      mnuEditCol.Size = new Size(153, 22);
      mnuEditCol.Text = "Edit Column";
      mnuEditCol.Click += new EventHandler(mnuEditCol_Click);
      // 
      // mnuAddCol
      // 
      mnuAddCol.Name = "mnuAddCol";
      mnuAddCol.Size = new Size(153, 22);
      mnuAddCol.Text = "Add Column";
      mnuAddCol.Click += new EventHandler(mnuAddCol_Click);
      // 
      // mnuDelRow
      // 
      mnuDelRow.Name = "mnuDelRow";
      mnuDelRow.Size = new Size(153, 22);
      mnuDelRow.Text = "Delete Row";
      mnuDelRow.Click += new EventHandler(mnuDelRow_Click);
      // 
      // mnuDelCol
      // 
      mnuDelCol.Name = "mnuDelCol";
      mnuDelCol.Size = new Size(153, 22);
      mnuDelCol.Text = "Delete Column";
      mnuDelCol.Click += new EventHandler(mnuDelCol_Click);
      // 
      // _mainTableLayoutPanel
      // 
      _mainTableLayoutPanel.BackColor = Color.Transparent;
      _mainTableLayoutPanel.ColumnCount = 3;
      _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _mainTableLayoutPanel.Controls.Add(_closeButton, 2, 1);
      _mainTableLayoutPanel.Controls.Add(_helpButton, 0, 1);
      _mainTableLayoutPanel.Controls.Add(_tabs, 0, 0);
      _mainTableLayoutPanel.Dock = DockStyle.Fill;
      _mainTableLayoutPanel.Location = new Point(5, 5);
      _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
      _mainTableLayoutPanel.RowCount = 2;
      _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
      _mainTableLayoutPanel.Size = new Size(774, 551);
      _mainTableLayoutPanel.TabIndex = 0;
      // 
      // DataManagementForm
      // 
      AutoScaleMode = AutoScaleMode.Inherit;
      ClientSize = new Size(784, 561);
      ControlBox = false;
      Controls.Add(_mainTableLayoutPanel);
      MinimumSize = new Size(800, 600);
      Name = "DataManagementForm";
      Padding = new Padding(5);
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Show;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Data Management";
      FormClosing += new FormClosingEventHandler(DataManagementForm_FormClosing);
      Load += new EventHandler(DataManagementForm_Load);
      HelpRequested += new HelpEventHandler(DataManagementForm_HelpRequested);
      _tabs.ResumeLayout(false);
      _accumulateTabPage.ResumeLayout(false);
      _accumulateTabTableLayoutPanel.ResumeLayout(false);
      _accumulateTabTableLayoutPanel.PerformLayout();
      _accumulateOptionsTableLayoutPanel.ResumeLayout(false);
      _accumulateOptionsTableLayoutPanel.PerformLayout();
      _mxdPaperAndPencilOptionsGroupBox.ResumeLayout(false);
      _mxdPaperAndPencilOptionsGroupBox.PerformLayout();
      _cvaPaperAndPencilOptionsGroupBox.ResumeLayout(false);
      _cvaPaperAndPencilOptionsGroupBox.PerformLayout();
      _exportTabPage.ResumeLayout(false);
      _exportTableLayoutPanel.ResumeLayout(false);
      _exportTableLayoutPanel.PerformLayout();
      ((ISupportInitialize)_exportJobsDataGridView).EndInit();
      ((ISupportInitialize)_exportLogSpread).EndInit();
      ((ISupportInitialize)_exportLogSpread_Sheet).EndInit();
      _clipboardFlowLayoutPanel.ResumeLayout(false);
      _exportActionsFlowLayoutPanel.ResumeLayout(false);
      _exportActionsFlowLayoutPanel.PerformLayout();
      _viewEditDataTabPage.ResumeLayout(false);
      _viewEditDataTabPage.PerformLayout();
      ((ISupportInitialize)fpsStudyData).EndInit();
      ((ISupportInitialize)fpsStudyData_Sheet).EndInit();
      mnuViewData.ResumeLayout(false);
      _mainTableLayoutPanel.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion

    //Regex cell type to handle scenarios where decimal 
    //values cannot be parsed by NumberCellType and the 
    //firstChanceException handler starts to slow down with Spread
    //being so chatty
    private class DecimalRegexCellType : RegularExpressionCellType
    {
      /// <summary>
      /// Only double values get the ToFriendlyString text; float and decimal values, which share
      /// this cell type in _cellTypes, use the base formatting.
      /// </summary>
      public override string Format(object obj)
      {
         if (obj is double dValue)
         {
           return dValue.ToFriendlyString();
         }

         return base.Format(obj);
      }
    }
  }

}
