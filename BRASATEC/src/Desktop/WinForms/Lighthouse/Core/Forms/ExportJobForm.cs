/*
 * Holds the state and helper logic of a form that edits an ExportJob against a Lighthouse project.
 * Initialize stores the project, job, filter list, used names and upload symbols, and the helpers
 * later read the project's exercise, question and list managers, so Initialize must run first.
 * SetupCategoryTreeView groups data columns into a tree rooted at "All" by the category of each
 * field's owner. It builds paths through BuildTreePath, and through SetupConjointNode for conjoint
 * and MaxDiff data, with node keys from MD5HexDigest. The Is... predicates classify one column
 * through _dataInfo, while HasOpenEnd and HasOtherSpecify scan the whole project; every loop stops
 * early once _isClosing is set.
 */
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Windows.Forms;
  using BRASATEC.Desktop.WinForms.Core;
  using BRASATEC.ZaldeVia;
  using BRASATEC.ZaldeVia.Classes;
  using BRASATEC.ZaldeVia.Extensions;
  using BRASATEC.ZaldeVia.Interfaces;
  using BRASATEC.ZaldeVia.Modules;
  using MessageBox = System.Windows.Forms.MessageBox;
  using TreeView = System.Windows.Forms.TreeView;
  using global::LighthouseStudio.Core.Abstractions;
  using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
  using GroupBox = System.Windows.Forms.GroupBox;

  public partial class ExportJobForm : Form
  {
    #region Constants

    private const string OpenEndKey = "-OPEN END-";

    #endregion

    #region Fields

    /// <summary>
    /// Set only by Initialize; SetupCategoryTreeView, HasOpenEnd and HasOtherSpecify dereference
    /// it, so calling them before Initialize fails.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    private IList<DataColumn> _columns;
    /// <summary>
    /// Tested inside the loops of SetupCategoryTreeView, HasOpenEnd and HasOtherSpecify; once true
    /// they stop, so the tree is partial and the Has... checks can return false without having
    /// looked at every item.
    /// </summary>
    private bool _isClosing;
    private bool _ignoreEvents;
    private bool _noLoadFields;
    private Dictionary<string, List<int>> _attNameListIdx;
    private Dictionary<string, List<string>> _attNames;
    /// <summary>
    /// Replaced by a fresh root on each SetupCategoryTreeView call rather than cleared, so nodes
    /// from an earlier call are not carried over.
    /// </summary>
    private TreeNode _categoryTreeView;
    /// <summary>
    /// Keyed by column name. The Is... predicates index it directly, so each column passed to them
    /// needs an entry or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, DataInfo> _dataInfo;
    private DataTable _loopExerciseSettings;
    private Dictionary<string, bool[]> _missingLevels;
    private Dictionary<string, int> _summedPricingAttNameIdx;

    private Label lblJobName;
    private TextBox txtJobName;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private Button cmdAddExport;
    private Button cmdDeleteExport;
    private GroupBox fraRespsToInclude;
    private Button cmdRespondentFilter;
    private Label lblRespondentFilterStatus;
    private GroupBox fraRespondentNumbering;
    private Button cmdRespondentNumbering;
    private Label lblRespondentNumberingStatus;
    private GroupBox fraExportSettings;
    private TextBox txtExportName;
    private Label lblExportName;
    private MultiPanel multiPanel;
    private MultiPanelPage panelStandard;
    private MultiPanelPage panelOpenEnd;
    private MultiPanelPage panelLoops;
    private MultiPanelPage panelACA;
    private MultiPanelPage panelMaxDiff;
    private MultiPanelPage panelCBC;
    private MultiPanelPage panelACBC;
    private GroupBox fraStdExportFields;
    private Button cmdStdExportFields;
    private Label lblStdExportFieldsStatus;
    private GroupBox fraStdExportSettings;
    private Button cmdStdExportSettings;
    private Label lblStdExportSettingsStatus;
    private GroupBox fraStdRecode;
    private Button cmdStdExportRecode;
    private Label lblStdExportRecodeStatus;
    private GroupBox fraOEExportSettings;
    private GroupBox fraOEExportFields;
    private Button cmdOEExportFields;
    private Label lblOEExportFieldsStatus;
    private RadioButton optOEByRespondent;
    private RadioButton optOEByQuestion;
    private GroupBox fraLoopExportRecode;
    private Button cmdLoopExportRecode;
    private Label lblLoopExportRecodeStatus;
    private GroupBox fraLoopExportSettings;
    private Button cmdLoopExportSettings;
    private Label lblLoopExportSettingsStatus;
    private GroupBox fraLoopExportFields;
    private Button cmdLoopExportFields;
    private Label lblLoopExportFieldsStatus;
    private GroupBox fraACAExportFields;
    private Button cmdACAExportFields;
    private Label lblACAExportFieldsStatus;
    private GroupBox fraCBCExportFields;
    private Button cmdCBCExportFields;
    private Label lblCBCExportFieldsStatus;
    private GroupBox fraACBCExportFields;
    private Button cmdACBCExportFields;
    private Label lblACBCExportFieldsStatus;
    private Button cmdCancel;
    private Button cmdOK;
    private MultiPanelPage panelNoExportType;
    private Button cmdCopy;
    private Button cmdCut;
    private Button cmdPaste;
    private GroupBox fraOEExportRecode;
    private Button cmdOEExportRecode;
    private Label lblOEExportRecodeStatus;
    private ComboBox cboLoopSelect;
    private Label lblLoopSelect;
    private ComboBox cboACAExercise;
    private Label lblACAExercise;
    private ComboBox cboCBCExercise;
    private Label lblCBCExercise;
    private ComboBox cboMXDExercise;
    private Label lblMXDExercise;
    private ComboBox cboACBCExercise;
    private Label lblACBCExercise;
    private GroupBox fraACBCExportSettings;
    private Button cmdACBCExportSettings;
    private Label lblACBCExportSettingsStatus;
    private ToolTip ToolTipMain;
    private ContextMenuStrip mnuExportType;
    private GroupBox fraCBCFileFormats;
    private RadioButton optCBCChoChs;
    private RadioButton optCBCDualCSV;
    private RadioButton optCBCSingleCSV;
    private GroupBox fraFormattingOptions;
    private Button cmdFormattingOptions;
    private GroupBox fraMXDExportSettings;
    private Button cmdMXDExportSettings;
    private Label lblMXDExportSettingsStatus;

    #endregion

    #region Constructors

    public ExportJobForm()
    {
      this.InitializeComponent();

      // Done after InitializeComponent because the radio buttons only exist from then on; each CBC
      // file-format option carries its CbcExportFileType in Tag.
      this.optCBCChoChs.Tag    = CbcExportFileType.LegacyChoiceFile;
      this.optCBCDualCSV.Tag   = CbcExportFileType.DualCsvFiles;
      this.optCBCSingleCSV.Tag = CbcExportFileType.SingleCsvFile;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Only stores the references it is given; nothing is validated or cloned, so later changes
    /// made through these objects are shared with the caller.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, ExportJob exportJob, FilterList filterManager, HashSet<string> usedNames, IList<UploadSymbol> uploadSymbols)
    {
      this._lighthouseProject = lighthouseProject;
      this.ExportJob          = exportJob;
      this.FilterManager      = filterManager;
      this.UsedNames          = usedNames;
      this.UploadSymbols      = uploadSymbols;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setters are private, so Initialize is the only way these values change.
    /// </summary>
    public ExportJob  ExportJob     { get; private set; }
    public FilterList FilterManager { get; private set; }
    public HashSet<string> UsedNames { get; private set; }
    public IList<UploadSymbol> UploadSymbols { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// With only a name and type this gives a column that allows DBNull, is not unique and has a
    /// null default.
    /// </summary>
    private static DataColumn CreateColumn(String strColName, Type dataType, Object oDefault = null, Boolean bAllowDbNull = true, Boolean bUnique = false)
    {
      return new DataColumn(strColName, dataType) { AllowDBNull = bAllowDbNull, DefaultValue = oDefault, Unique = bUnique };
    }

    /// <summary>
    /// Walks the fields in their given order. Fields with no DataInfo entry are skipped, and those
    /// whose owner is null go under "Unknown". All others are routed by owner category, and a
    /// category with no case below adds no node for that field.
    /// </summary>
    private void SetupCategoryTreeView(IEnumerable<DataColumn> oFields, IDictionary<string, DataInfo> oDataInfo)
    {
      // Child keys are hashed from the parent's Name plus the segment text, so this root name
      // feeds into every folder key below it.
      this._categoryTreeView = new TreeNode("All") { Name = MD5HexDigest("All") };

      foreach (var field in oFields)
      {
        // Breaking here still falls through to the sort, leaving a tree that holds only the fields
        // seen so far.
        if (this._isClosing) break;

        DataInfo info;
        if (!oDataInfo.TryGetValue(field.ColumnName, out info)) continue;

        if (info.Owner == null)
        {
          BuildTreePath(info, this._categoryTreeView, "Unknown");
          continue;
        }

        switch (oDataInfo[field.ColumnName].Owner.Category)
        {
          case DataCategory.AcaCalibration:
            // The manager decides which exercises the field name is matched against. The sub-node
            // text labels the exercise's branch, and the conjoint text doubles as the top-level
            // label, e.g. "ACA Exercises".
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "Calibration", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcaImportance:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "Importance", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcaPair:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "Pair", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcaRating:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "Rating", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcaSystem:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "System", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcaUnacceptable:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcaManager, "Unacceptable", "ACA", this._categoryTreeView);
            break;
          case DataCategory.AcbcByo:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "BYO", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcCalibration:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "Calibration", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcChoiceTask:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "Choice Task", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcMustHave:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "Must Have", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcScreening:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "Screener", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcSystem:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "System", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.AcbcUnacceptable:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.AcbcManager, "Unacceptable", "ACBC", this._categoryTreeView);
            break;
          case DataCategory.CbcFixedTask:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.CbcManager, "Fixed Task", "CBC", this._categoryTreeView);
            break;
          case DataCategory.CbcRandomTask:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.CbcManager, "Random Task", "CBC", this._categoryTreeView);
            break;
          case DataCategory.CbcSystem:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.CbcManager, "System", "CBC", this._categoryTreeView);
            break;
          case DataCategory.ConstantSum:
            {
              // The question name is the text before the first underscore, so "Q5_3" files under
              // General Interviewing > Constant Sum > Q5, while "Q5_other" goes under Other
              // Specify > Q5. A name with no underscore makes IndexOf return -1, and Substring
              // then throws.
              var qName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", oDataInfo[field.ColumnName].Name.EndsWith("_other") ? "Other Specify" : "Constant Sum", qName);
              break;
            }
          case DataCategory.Ranking:
            {
              // Same split as constant sum: "R1_2" lands under Ranking > R1 and "R1_other" under
              // Other Specify > R1.
              var qName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", oDataInfo[field.ColumnName].Name.EndsWith("_other") ? "Other Specify" : "Ranking", qName);
              break;
            }
          case DataCategory.Grid:
            {
              var qName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", oDataInfo[field.ColumnName].Name.EndsWith("_other") ? "Other Specify" : "Grid", qName);
              break;
            }
          case DataCategory.FreeFormat:
          case DataCategory.FreeFormatComboBox:
          case DataCategory.FreeFormatHidden:
          case DataCategory.FreeFormatNumeric:
          case DataCategory.FreeFormatRadio:
          case DataCategory.FreeFormatText:
          case DataCategory.FreeFormatTextArea:
            {
              // All seven free-format subtypes share the "Free Format" folder, and unlike the
              // cases above there is no "_other" test.
              var qName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Free Format", qName);
              break;
            }
          case DataCategory.ConstructedList:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Lists");
            break;
          case DataCategory.Cva:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.CvaManager, "Task", "CVA", this._categoryTreeView);
            break;
          case DataCategory.CvaSystem:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.CvaManager, "System", "CVA", this._categoryTreeView);
            break;
          case DataCategory.FreeFormatCheckBox:
            {
              // Two levels are cut from the name. For "FF_Q2_1", sName is "FF" (up to the first
              // underscore) and qName is "FF_Q2" (up to the second), giving Free Format > FF >
              // FF_Q2. With only one underscore the inner IndexOf returns -1 and Substring throws.
              var qName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_', oDataInfo[field.ColumnName].Name.IndexOf('_') + 1));
              var sName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Free Format", sName, qName);
              break;
            }
          case DataCategory.Numeric:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Numeric");
            break;
          case DataCategory.OpenEnd:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Open-end");
            break;
          case DataCategory.Quota:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Quota");
            break;
          case DataCategory.MaxDiff:
            // "MXD" is what the field name is matched against in SetupConjointNode, while
            // "MaxDiff" gives the top node text "MaxDiff Exercises".
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.MaxDiffManager, "Task", "MXD", this._categoryTreeView, "MaxDiff");
            break;
          case DataCategory.MaxDiffSystem:
            SetupConjointNode((oDataInfo[field.ColumnName]), this._lighthouseProject.MaxDiffManager, "System", "MXD", this._categoryTreeView, "MaxDiff");
            break;
          case DataCategory.MergedField:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Merged Fields");
            break;
          case DataCategory.MergedVariable:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Merged Variables");
            break;
          case DataCategory.SegmentVariable:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Segment Variables");
            break;
          case DataCategory.LinkVariable:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Link Variables");
            break;
          case DataCategory.RespondentIdentifier:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Respondent Identifiers");
            break;
          case DataCategory.Select:
            // Names with an underscore are grouped by their prefix, so "Q1_3" goes to Select > Q1,
            // while a bare "Q1" is placed directly in the Select folder.
            if (oDataInfo[field.ColumnName].Name.IndexOf('_') != -1)
            {
              var sName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.IndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", oDataInfo[field.ColumnName].Name.EndsWith("_other") ? "Other Specify" : "Select", sName);
            }
            else
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Select");
            break;
          case DataCategory.SemanticDifferential:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "General Interviewing", "Semantic Differential");
            break;
          case DataCategory.System:
            // The search starts at index 4, so an underscore in the first four characters, such as
            // the one in "sys_", does not count. "sys_pagetime_3" is grouped as System >
            // sys_pagetime (cut at the last underscore), while "sys_RespNum" goes straight under
            // System. A name shorter than four characters makes IndexOf throw.
            if (oDataInfo[field.ColumnName].Name.IndexOf('_', 4) != -1)
            {
              var sName = oDataInfo[field.ColumnName].Name.Substring(0, oDataInfo[field.ColumnName].Name.LastIndexOf('_'));
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "System", sName);
            }
            else
              BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "System");
            break;
          case DataCategory.Analysis:
            BuildTreePath(oDataInfo[field.ColumnName], this._categoryTreeView, "Analysis");
            break;
        }
      }

      this._categoryTreeView.Sort(null);
    }

    /// <summary>
    /// Adds one field under "&lt;label&gt; Exercises" &gt; exercise name &gt; "exercise name +
    /// sub-node" by finding its exercise in manager order. The first exercise that matches wins;
    /// because the sys_ test uses Contains, an exercise whose name occurs inside a longer name can
    /// match that longer exercise's fields.
    /// </summary>
    private static void SetupConjointNode<TExercise>(DataInfo dataInfo, ExerciseManager<TExercise> exerciseManager, string subNodeName, string conjointText, TreeNode rootNode, string conjointName = null) where TExercise : IExercise
    {
      // look for exercise name as prefix to find existing exercise and assign to this node
      // e.g. "ACA_Ratings" looks for "ACA" then adding it as a node if found
      string exName  = null;
      for (var i = 0; i < exerciseManager.Count; i++)
      {
        var testName = exerciseManager[i].Name;
        if (dataInfo.Name.StartsWith(testName + "_") || (dataInfo.Name.StartsWith("sys_" + conjointText) && dataInfo.Name.Contains(testName) || dataInfo.Name.StartsWith("sys_MaxDiff_" + testName + "_design")))
        {
          exName = testName;
          break;
        }
      }

      // When no exercise matched, exName stays null and still goes into the path, so the last
      // segment becomes the sub-node name with a leading space. With a match, e.g. exercise "ACA1"
      // and sub-node "Pair", the path is ACA Exercises > ACA1 > ACA1 Pair.
      var usedName = (conjointName ?? conjointText);
      BuildTreePath(dataInfo, rootNode, usedName + " Exercises", exName, exName + " " + subNodeName);
    }

    /// <summary>
    /// Recursive: each call consumes one path segment, reusing the first child whose Text equals it
    /// or adding one. When no segments remain, it adds a TextTreeNode leaf named and titled by the
    /// field name with DBInfo in Tag. Folders are shared between fields, but each call adds its own
    /// leaf, so a repeated field yields repeated leaves.
    /// </summary>
    private static void BuildTreePath(DataInfo oInfo, TreeNode rootNode, params string[] oTreePath)
    {
      if (oTreePath.Length == 0)
      {
        rootNode.Nodes.Add(new TextTreeNode { Name = oInfo.Name, Text = oInfo.Name, Tag = oInfo.DBInfo });
        return;
      }

      var oNodes = rootNode.Nodes.Cast<TreeNode>();
      // The Text comparison is ordinal and case-sensitive, so "Select" and "select" become
      // separate folders. A new folder's key is the hash of the parent's Name followed by the
      // segment text.
      var subNode = oNodes.FirstOrDefault(x => x.Text.Equals(oTreePath[0])) ?? rootNode.Nodes.Add(MD5HexDigest(rootNode.Name + oTreePath[0]), oTreePath[0]);
      BuildTreePath(oInfo, subNode, oTreePath.Skip(1).ToArray());
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of the key and joins each of the 16 digest bytes as two lowercase hex
    /// digits, giving a 32-character string; here it only produces TreeNode keys.
    /// </summary>
    private static String MD5HexDigest(String strKey)
    {
      var compDigest = MD5.Create();
      return compDigest.ComputeHash(Encoding.UTF8.GetBytes(strKey)).Select(b => b.ToString("x2")).Aggregate((x, y) => x + y);
    }

    /// <summary>
    /// The null-owner test comes first, so an "_other" column with no owner is not treated as
    /// open-ended. The pattern then accepts names ending in "_other" or "_others",
    /// case-insensitively, with an optional suffix such as ".2" or ".-1". "Q1_others.2" matches,
    /// but "Q1_other2" does not.
    /// </summary>
    private Boolean IsOpenEnd(DataColumn f)
    {
      if (this._dataInfo[f.ColumnName].Owner == null) return false;

      if (Regex.IsMatch(f.ColumnName, "_others?(\\.-?\\d+[-\\.0-9]*)?$", RegexOptions.IgnoreCase)) return true;

      switch (this._dataInfo[f.ColumnName].Owner.Category)
      {
        case DataCategory.OpenEnd:
        case DataCategory.FreeFormatText:
        case DataCategory.FreeFormatTextArea:
          return true;

        case DataCategory.Grid:
          GridQuestion gridQuestion = (GridQuestion)this._dataInfo[f.ColumnName].Owner;
          Int32        variableNumber = 0;

          // The first "_r" or "_c" followed by digits gives the number, e.g. "G1_r3_c2" yields 3
          // for row grids and 2 for column grids. If the pattern is absent, Groups[1].Value is
          // empty and Int32.Parse throws FormatException.
          switch (gridQuestion.VariableDir)
          {
            case GridQuestionVariableDirection.Rows:
              variableNumber = Int32.Parse(Regex.Match(f.ColumnName, "_r(\\d+)").Groups[1].Value);
              break;

            case GridQuestionVariableDirection.Columns:
              variableNumber = Int32.Parse(Regex.Match(f.ColumnName, "_c(\\d+)").Groups[1].Value);
              break;
          }

          // The row or column number is 1-based and indexes Variables from zero, so "_r3" reads
          // Variables[2]. When VariableDir is neither Rows nor Columns, variableNumber stays 0 and this index
          // is out of range.
          return gridQuestion.Variables[variableNumber - 1].VariableType == GridVariableInputType.OPEN_END;
      }

      return false;
    }

    /// <summary>
    /// Covers five ACA categories; AcaSystem fields, though shown under ACA in the category tree,
    /// return false here.
    /// </summary>
    private Boolean IsACA(DataColumn f)
    {
      if (this._dataInfo[f.ColumnName].Owner == null) return false;

      switch (this._dataInfo[f.ColumnName].Owner.Category)
      {
        case DataCategory.AcaCalibration:
        case DataCategory.AcaImportance:
        case DataCategory.AcaPair:
        case DataCategory.AcaRating:
        case DataCategory.AcaUnacceptable:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Only task data counts; MaxDiffSystem fields return false.
    /// </summary>
    private Boolean IsMXD(DataColumn f)
    {
      if (this._dataInfo[f.ColumnName].Owner == null) return false;

      switch (this._dataInfo[f.ColumnName].Owner.Category)
      {
        case DataCategory.MaxDiff:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Fixed and random tasks count, while CbcSystem fields return false.
    /// </summary>
    private Boolean IsCBC(DataColumn f)
    {
      if (this._dataInfo[f.ColumnName].Owner == null) return false;

      switch (this._dataInfo[f.ColumnName].Owner.Category)
      {
        case DataCategory.CbcFixedTask:
        case DataCategory.CbcRandomTask:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Six ACBC categories count; AcbcSystem fields return false.
    /// </summary>
    private Boolean IsACBC(DataColumn f)
    {
      if (this._dataInfo[f.ColumnName].Owner == null) return false;

      switch (this._dataInfo[f.ColumnName].Owner.Category)
      {
        case DataCategory.AcbcByo:
        case DataCategory.AcbcCalibration:
        case DataCategory.AcbcChoiceTask:
        case DataCategory.AcbcMustHave:
        case DataCategory.AcbcScreening:
        case DataCategory.AcbcUnacceptable:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Scans the project's questions rather than the columns, and stops at the first open-ended
    /// variable found. OpenEnd questions count outright, while free-format and grid questions count
    /// only if one of their variables has an open-ended input type.
    /// </summary>
    private bool HasOpenEnd()
    {
      bool hasOpenEnd = false;
      for (int i = 0; i < this._lighthouseProject.QuestionManager.Count && !hasOpenEnd && !this._isClosing; i++)
      {
        switch (this._lighthouseProject.QuestionManager[i].QuestionType)
        {
          case QuestionType.OpenEnd:
            // This break leaves only the switch; the outer loop ends because its condition tests
            // hasOpenEnd.
            hasOpenEnd = true;
            break;
          case QuestionType.FreeFormat:
            FreeFormatQuestion freeFormatQuestion = (FreeFormatQuestion)this._lighthouseProject.QuestionManager[i];
            for (int j = 0; j < freeFormatQuestion.VariableCount && !hasOpenEnd && !this._isClosing; j++)
            {
              var type = freeFormatQuestion.GetVariable(j).VariableType;
              // Only text-box and text-area free-format variables count as open-ended here.
              // IsOpenEnd likewise treats text boxes and text areas as open-ended.
              if (type == FreeFormatVariableInputType.TEXT || type == FreeFormatVariableInputType.TEXT_AREA)
                hasOpenEnd = true;
            }
            break;
          case QuestionType.Grid:
            GridQuestion gridQuestion = (GridQuestion)this._lighthouseProject.QuestionManager[i];
            for (int j = 0; j < gridQuestion.Variables.Count && !hasOpenEnd && !this._isClosing; j++)
            {
              if (gridQuestion.Variables[j].VariableType == GridVariableInputType.OPEN_END)
                hasOpenEnd = true;
            }
            break;
        }
      }

      return hasOpenEnd;
    }

    /// <summary>
    /// Predefined lists report their own flag, and constructed lists take the flag of their parent
    /// list. Other list types are ignored, and an empty list manager yields false.
    /// </summary>
    private bool HasOtherSpecify()
    {
      bool hasOtherSpecify = false;

      for (int i = 0; i < this._lighthouseProject.ListManager.Count && !hasOtherSpecify && !this._isClosing; i++)
      {
        switch (this._lighthouseProject.ListManager[i].ListType)
        {
          case QListType.Predefined:
            // The flag is overwritten on each list, but the loop ends as soon as it turns true, so
            // a later false never replaces an earlier true.
            hasOtherSpecify = ((PredefinedList)this._lighthouseProject.ListManager[i]).HasOtherSpecify;
            break;
          case QListType.Constructed:
            // When no parent list is found, the flag is left as it was and the scan moves on.
            var parentList = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(this._lighthouseProject.ListManager[i].Name);
            if (parentList != null) hasOtherSpecify = parentList.HasOtherSpecify;
            break;
        }
      }

      return hasOtherSpecify;
    }

    #endregion
  }
}
