/*
 * Manages the state and helpers of a WinForms dialog for editing an export job made of several
 * exports. The constructor stores the injected services and the column list, and tags the CBC
 * file-format radio buttons with their file types. SetupCategoryTreeView walks the data columns
 * and files each one under a category path in a tree rooted at "All", using BuildTreePath and
 * SetupConjointNode. The tree uses MD5 digests as node keys. The Is* predicates classify a column
 * through the m_oDataInfo dictionary, so that field must already hold an entry for every column
 * passed in. HasOpenEnd and HasOtherSpecify scan the study's questions and lists, and like the
 * tree setup they stop early once m_bClosing is set.
 */
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
  public partial class ExportJobForm : Form
  {
    private const string m_strOpenEndKey = "-OPEN END-";
    /// <summary>
    /// Read inside SetupCategoryTreeView, HasOpenEnd and HasOtherSpecify to cut their loops short.
    /// A cut-short tree is still sorted and kept, and the scans return whatever they had found so
    /// far.
    /// </summary>
    private bool m_bClosing;
    private bool m_bIgnoreEvents;
    private bool m_bNoLoadFields;
    private Dictionary<string, List<int>> m_oAttNameListIdx;
    private Dictionary<string, List<string>> m_oAttNames;
    /// <summary>
    /// Root node "All" of the category tree. Each SetupCategoryTreeView call replaces it with a new
    /// root instead of clearing the old one.
    /// </summary>
    private TreeNode m_oCategoryTreeView;
    /// <summary>
    /// Keyed by column name. IsOpenEnd, IsACA, IsMXD, IsCBC and IsACBC use its indexer directly, so
    /// a column with no entry throws KeyNotFoundException there.
    /// </summary>
    private Dictionary<string, DataInfo> m_oDataInfo;
    private DataTable m_oLoopExerciseSettings;
    private Dictionary<string, BooleanArray> m_oMissingLevels;
    private Dictionary<string, int> m_oSummedPricingAttNameIdx;
    private readonly IDialogService _dialogService;
    private readonly ILicenseManager _licenseManager;
    private System.ComponentModel.IContainer components;
    private Label lblJobName;
    private TextBox txtJobName;
    private ListView lvExports;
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
    private BRASATEC.ZaldeVia.Components.MultiPanel multiPanel;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelStandard;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelOpenEnd;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelLoops;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelACA;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelMaxDiff;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelCBC;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelACBC;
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
    private GroupBox fraMXDExportFields;
    private Button cmdMXDExportFields;
    private Label lblMXDExportFieldsStatus;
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
    private Label lblFormattingOptionsStatus;

    public ExportJob ExportJob { get; set; }

    public FilterManager FilterManager { get; set; }

    public string HelpContextId { get; set; }

    public HashSet<string> UsedNames { get; set; }

    public IList<UploadSymbol> UploadSymbols { get; set; }

    public IList<DataColumn> Columns { get; set; }

    /// <summary>
    /// Dependencies and Columns are stored before InitializeComponent, so they are already set
    /// while the designer code runs.
    /// </summary>
    public ExportJobForm(IDialogService dialogService, ILicenseManager licenseManager, IList<DataColumn> columns)
    {
      this._dialogService = dialogService;
      this._licenseManager = licenseManager;
      this.Columns = columns;
      this.InitializeComponent();
      // This must come after InitializeComponent, because the radio buttons are null until it
      // creates them. Each CBC format radio then carries its CbcExport.FileType in Tag.
      this.optCBCChoChs.Tag = CbcExport.FileType.CHO_CHS;
      this.optCBCDualCSV.Tag = CbcExport.FileType.DUAL_CSV;
      this.optCBCSingleCSV.Tag = CbcExport.FileType.SINGLE_CSV;
    }

    /// <summary>
    /// Builds a DataColumn with the given nullability, default value and uniqueness. With the
    /// optional arguments left out, the column allows DBNull, has a null default and is not unique.
    /// </summary>
    private static DataColumn CreateColumn(string strColName, Type dataType, object oDefault = null, bool bAllowDbNull = true, bool bUnique = false)
    {
      return new DataColumn(strColName, dataType)
      {
        AllowDBNull = bAllowDbNull,
        DefaultValue = oDefault,
        Unique = bUnique
      };
    }

    /// <summary>
    /// Files each column under a category path below a new "All" root. It looks each column up in
    /// the oDataInfo parameter, not in m_oDataInfo, and columns with no entry there are skipped
    /// silently. Ownerless columns go under "Unknown". Owned columns are routed by Owner.Category,
    /// and categories without a case are left out of the tree. Sort runs once, after all nodes are
    /// added.
    /// </summary>
    private void SetupCategoryTreeView(System.Collections.Generic.IEnumerable<DataColumn> oFields, System.Collections.Generic.IDictionary<string, DataInfo> oDataInfo)
    {
      // The root's key is MD5("All"). Every child key is MD5 of its parent's key plus its own
      // text, so a key encodes the whole path. For example, "General Interviewing" gets
      // MD5(MD5("All") + "General Interviewing").
      this.m_oCategoryTreeView = new TreeNode("All")
      {
        Name = ExportJobForm.MD5HexDigest("All")
      };
      foreach (DataColumn col in oFields)
      {
        if (this.m_bClosing)
          break;
        DataInfo oInfo;
        if (oDataInfo.TryGetValue(col.ColumnName, out oInfo))
        {
          if (oInfo.Owner == null)
          {
            ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Unknown");
          }
          else
          {
            EDataCategory.Enum category = oInfo.Owner.Category;
            switch (category)
            {
              // Conjoint categories go to SetupConjointNode with the matching manager and a
              // sub-node label. For an exercise "Cars", an ACA_PAIR field ends up under "ACA
              // Exercises" > "Cars" > "Cars Pair".
              case EDataCategory.Enum.ACA_CALIBRATION:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "Calibration", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACA_IMPORTANCE:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "Importance", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACA_PAIR:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "Pair", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACA_RATING:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "Rating", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACA_SYSTEM:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "System", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACA_UNACCEPTABLE:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcaManager, "Unacceptable", "ACA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_BYO:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "BYO", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_CALIBRATION:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "Calibration", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_CHOICE_TASK:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "Choice Task", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_MUST_HAVE:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "Must Have", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_SCREENING:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "Screener", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_SYSTEM:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "System", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.ACBC_UNACCEPTABLE:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.AcbcManager, "Unacceptable", "ACBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.CBC_FIXED_TASK:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.CbcManager, "Fixed Task", "CBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.CBC_RANDOM_TASK:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.CbcManager, "Random Task", "CBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.CBC_SYSTEM:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.CbcManager, "System", "CBC", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.CONSTANT_SUM:
                // The question name is the text before the first '_'. For example, "Q5_3" is filed
                // as General Interviewing > Constant Sum > Q5, and "Q5_other" as General
                // Interviewing > Other Specify > Q5. Unlike the SELECT case, this case assumes a
                // '_' exists, since Substring(0, -1) throws ArgumentOutOfRangeException.
                string constantSumQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", oInfo.Name.EndsWith("_other") ? "Other Specify" : "Constant Sum", constantSumQuestionName);
                continue;
              case EDataCategory.Enum.RANKING:
                string rankingQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", oInfo.Name.EndsWith("_other") ? "Other Specify" : "Ranking", rankingQuestionName);
                continue;
              case EDataCategory.Enum.GRID:
                string gridQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", oInfo.Name.EndsWith("_other") ? "Other Specify" : "Grid", gridQuestionName);
                continue;
              // All free-format variants except check boxes share one Free Format branch, keyed by
              // the text before the first '_'. They get no Other Specify split.
              case EDataCategory.Enum.FREE_FORMAT:
              case EDataCategory.Enum.FREE_FORMAT_COMBO_BOX:
              case EDataCategory.Enum.FREE_FORMAT_HIDDEN:
              case EDataCategory.Enum.FREE_FORMAT_NUMERIC:
              case EDataCategory.Enum.FREE_FORMAT_RADIO:
              case EDataCategory.Enum.FREE_FORMAT_TEXT:
              case EDataCategory.Enum.FREE_FORMAT_TEXTAREA:
                string freeFormatQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Free Format", freeFormatQuestionName);
                continue;
              case EDataCategory.Enum.CONSTRUCTED_LIST:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Lists");
                continue;
              case EDataCategory.Enum.CVA:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.CvaManager, "Task", "CVA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.CVA_SYSTEM:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.CvaManager, "System", "CVA", this.m_oCategoryTreeView);
                continue;
              case EDataCategory.Enum.FREE_FORMAT_CHECK_BOX:
                // The variable name runs up to the second '_'. For "Q7_var_1", the first '_' is at
                // 2 and the next at 6, giving "Q7_var" under question "Q7". The path is General
                // Interviewing > Free Format > Q7 > Q7_var.
                string checkBoxVariableName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_', oInfo.Name.IndexOf('_') + 1));
                string checkBoxQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Free Format", checkBoxQuestionName, checkBoxVariableName);
                continue;
              case EDataCategory.Enum.NUMERIC:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Numeric");
                continue;
              case EDataCategory.Enum.OPEN_END:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Open-end");
                continue;
              case EDataCategory.Enum.QUOTA:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Quota");
                continue;
              case EDataCategory.Enum.MAXDIFF:
                // The extra "MaxDiff" argument sets the top node to "MaxDiff Exercises". "MXD" is
                // still used to match "sys_MXD" field names.
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.MaxDiffManager, "Task", "MXD", this.m_oCategoryTreeView, "MaxDiff");
                continue;
              case EDataCategory.Enum.MAXDIFF_SYSTEM:
                ExportJobForm.SetupConjointNode(oInfo, (IExerciseManager) GlobalVariablesSingleton.Study.MaxDiffManager, "System", "MXD", this.m_oCategoryTreeView, "MaxDiff");
                continue;
              case EDataCategory.Enum.MERGED_FIELD:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Merged Fields");
                continue;
              case EDataCategory.Enum.MERGED_VARIABLE:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Merged Variables");
                continue;
              case EDataCategory.Enum.SEGMENT_VARIABLE:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Segment Variables");
                continue;
              case EDataCategory.Enum.PASS_IN_FIELD:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Pass-in Fields");
                continue;
              case EDataCategory.Enum.PASSWORD_FIELD:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Password Fields");
                continue;
              case EDataCategory.Enum.SELECT:
                // Select fields with a '_' split by question, like Constant Sum. A name without
                // one, such as "Q2", goes straight under General Interviewing > Select.
                if (oInfo.Name.IndexOf('_') != -1)
                {
                  string selectQuestionName = oInfo.Name.Substring(0, oInfo.Name.IndexOf('_'));
                  ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", oInfo.Name.EndsWith("_other") ? "Other Specify" : "Select", selectQuestionName);
                  continue;
                }
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Select");
                continue;
              case EDataCategory.Enum.SEMANTIC_DIFFERENTIAL:
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "General Interviewing", "Semantic Differential");
                continue;
              case EDataCategory.Enum.SYSTEM:
                // The search starts at index 4, so a '_' in the first four characters is ignored.
                // The group is the text before the last '_': "sys_A_B_1" goes to System > sys_A_B,
                // while "sys_Resp" has no later '_' and goes directly under System. Names shorter
                // than four characters make IndexOf throw.
                if (oInfo.Name.IndexOf('_', 4) != -1)
                {
                  string systemGroupName = oInfo.Name.Substring(0, oInfo.Name.LastIndexOf('_'));
                  ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "System", systemGroupName);
                  continue;
                }
                ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "System");
                continue;
              case EDataCategory.Enum.ANALYSIS:
                // ANALYSIS is the only case that breaks out of the switch, which lets it reach the
                // shared "Analysis" call below. Every other case uses continue, and default skips
                // the column entirely.
                break;
              default:
                continue;
            }
            ExportJobForm.BuildTreePath(oInfo, this.m_oCategoryTreeView, "Analysis");
          }
        }
      }
      this.m_oCategoryTreeView.Sort();
    }

    /// <summary>
    /// Picks the first exercise whose name starts the field name, or, for a "sys_" +
    /// strConjointText field, the first whose name appears anywhere in it. Because &amp;&amp; binds
    /// tighter than ||, the Contains test applies only to those system-prefixed names. The first
    /// match wins, so an exercise "Car" listed before "Cars" also claims "Cars_..." fields.
    /// </summary>
    private static void SetupConjointNode(DataInfo oInfo, IExerciseManager oMgr, string strSubNodeName, string strConjointText, TreeNode rootNode, string strConjointName = null)
    {
      // If no exercise matches, this stays null. The last path segment then becomes "
      // Calibration", with a leading space, and the null segment is passed to BuildTreePath as is.
      string exerciseName = null;
      for (int exerciseIndex = 0; exerciseIndex < oMgr.Count; ++exerciseIndex)
      {
        if (oInfo.Name.StartsWith(oMgr.GetExercise(exerciseIndex).Name) || oInfo.Name.StartsWith("sys_" + strConjointText) && oInfo.Name.Contains(oMgr.GetExercise(exerciseIndex).Name))
        {
          exerciseName = oMgr.GetExercise(exerciseIndex).Name;
          break;
        }
      }
      string topNodeName = strConjointName ?? strConjointText;
      ExportJobForm.BuildTreePath(oInfo, rootNode, topNodeName + " Exercises", exerciseName, exerciseName + " " + strSubNodeName);
    }

    /// <summary>
    /// Recursive: each call takes the first path segment, reuses the child whose Text equals it
    /// (case-sensitive, ordinal), or else adds one keyed by MD5, then recurses on the remaining
    /// segments. With no segments left, it adds a TextTreeNode leaf named after the field and
    /// tagged with its DBInfo. A field passed twice gets two leaves.
    /// </summary>
    private static void BuildTreePath(DataInfo oInfo, TreeNode rootNode, params string[] oTreePath)
    {
      if (oTreePath.Count() == 0)
      {
        rootNode.Nodes.Add(new TextTreeNode()
        {
          Name = oInfo.Name,
          Text = oInfo.Name,
          Tag = oInfo.DBInfo
        });
      }
      else
      {
        // The match is by display text, not by key, so two siblings can never share a text.
        TreeNode rootWithPath = rootNode.Nodes.Cast<TreeNode>().FirstOrDefault(x => x.Text.Equals(oTreePath[0]));
        ExportJobForm.BuildTreePath(oInfo, rootWithPath ?? rootNode.Nodes.Add(ExportJobForm.MD5HexDigest(rootNode.Name + oTreePath[0]), oTreePath[0]), oTreePath.Skip(1).ToArray());
      }
    }

    /// <summary>
    /// Returns the 16-byte MD5 digest of the UTF-8 key as 32 lowercase hex characters. Here it
    /// serves only to build node keys.
    /// </summary>
    private static string MD5HexDigest(string strKey)
    {
      return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strKey)).Select(b => b.ToString("x2")).Aggregate((x, y) => x + y);
    }

    /// <summary>
    /// The checks run in order. An ownerless column is never open-end. A name ending in "_other" or
    /// "_others" is open-end whatever its category, and so is a name with a numeric suffix such as
    /// "Q4_other.1" or "Q4_Others.2-3" (case is ignored). OPEN_END, FREE_FORMAT_TEXT and
    /// FREE_FORMAT_TEXTAREA are open-end. GRID depends on the variable's type, and every other
    /// category returns false.
    /// </summary>
    private bool IsOpenEnd(DataColumn f)
    {
      if (this.m_oDataInfo[f.ColumnName].Owner == null)
        return false;
      if (Regex.IsMatch(f.ColumnName, "_others?(\\.-?\\d+[-\\.0-9]*)?$", RegexOptions.IgnoreCase | RegexOptions.Compiled))
        return true;
      EDataCategory.Enum category = this.m_oDataInfo[f.ColumnName].Owner.Category;
      if (category != EDataCategory.Enum.OPEN_END && category != EDataCategory.Enum.FREE_FORMAT_TEXT && category != EDataCategory.Enum.FREE_FORMAT_TEXTAREA)
      {
        if (category != EDataCategory.Enum.GRID)
          return false;
        // The GRID category is taken to mean the owner is a GridQuestion; any other owner type
        // would make this cast throw InvalidCastException.
        GridQuestion owner = (GridQuestion) this.m_oDataInfo[f.ColumnName].Owner;
        int variableNumber = 0;
        // For a rows-direction grid, the variable number comes from the "_rN" part of the column
        // name, and for columns it comes from "_cN". If neither direction applies, variableNumber stays 0 and
        // Variables[-1] throws. A name without the expected "_rN" or "_cN" part makes int.Parse
        // fail on an empty group.
        switch (owner.VariableDir)
        {
          case EGridDirection.Enum.ROWS:
            variableNumber = int.Parse(Regex.Match(f.ColumnName, "_r(\\d+)", RegexOptions.Compiled).Groups[1].Value);
            break;
          case EGridDirection.Enum.COLS:
            variableNumber = int.Parse(Regex.Match(f.ColumnName, "_c(\\d+)", RegexOptions.Compiled).Groups[1].Value);
            break;
        }
        // Variable numbers in column names are 1-based, so "_r2" reads Variables[1].
        return owner.Variables[variableNumber - 1].VariableType == EGridVariableType.Enum.OPEN_END;
      }
      return true;
    }

    /// <summary>
    /// Covers five ACA categories. ACA_SYSTEM is excluded, so system fields never count as ACA
    /// here.
    /// </summary>
    private bool IsACA(DataColumn f)
    {
      if (this.m_oDataInfo[f.ColumnName].Owner == null)
        return false;
      EDataCategory.Enum category = this.m_oDataInfo[f.ColumnName].Owner.Category;
      return category == EDataCategory.Enum.ACA_CALIBRATION || category == EDataCategory.Enum.ACA_IMPORTANCE || (category == EDataCategory.Enum.ACA_PAIR || category == EDataCategory.Enum.ACA_RATING) || category == EDataCategory.Enum.ACA_UNACCEPTABLE;
    }

    /// <summary>
    /// Only MAXDIFF counts; MAXDIFF_SYSTEM is excluded.
    /// </summary>
    private bool IsMXD(DataColumn f)
    {
      return this.m_oDataInfo[f.ColumnName].Owner != null && this.m_oDataInfo[f.ColumnName].Owner.Category == EDataCategory.Enum.MAXDIFF;
    }

    /// <summary>
    /// CBC_SYSTEM is excluded; only fixed and random tasks count.
    /// </summary>
    private bool IsCBC(DataColumn f)
    {
      if (this.m_oDataInfo[f.ColumnName].Owner == null)
        return false;
      EDataCategory.Enum category = this.m_oDataInfo[f.ColumnName].Owner.Category;
      return category == EDataCategory.Enum.CBC_FIXED_TASK || category == EDataCategory.Enum.CBC_RANDOM_TASK;
    }

    /// <summary>
    /// Six ACBC categories count; ACBC_SYSTEM is excluded.
    /// </summary>
    private bool IsACBC(DataColumn f)
    {
      if (this.m_oDataInfo[f.ColumnName].Owner == null)
        return false;
      EDataCategory.Enum category = this.m_oDataInfo[f.ColumnName].Owner.Category;
      return category == EDataCategory.Enum.ACBC_BYO || category == EDataCategory.Enum.ACBC_CALIBRATION || (category == EDataCategory.Enum.ACBC_CHOICE_TASK || category == EDataCategory.Enum.ACBC_MUST_HAVE) || category == EDataCategory.Enum.ACBC_SCREENING || category == EDataCategory.Enum.ACBC_UNACCEPTABLE;
    }

    /// <summary>
    /// True on the first open-ended item found. That can be an OPEN_END question, a free-format
    /// variable of type TEXT or TEXTAREA, or a grid variable of type OPEN_END. The break statements
    /// inside the switches leave only the switch; the loop conditions test hasOpenEnd and stop all
    /// three loops. Returns false if closing interrupts the scan first.
    /// </summary>
    private bool HasOpenEnd(QuestionManager oQuestMgr)
    {
      bool hasOpenEnd = false;
      for (int questionIndex = 0; questionIndex < oQuestMgr.Count && !hasOpenEnd && !this.m_bClosing; ++questionIndex)
      {
        switch (oQuestMgr[questionIndex].QuestionType)
        {
          case EQuestionType.Enum.OPEN_END:
            hasOpenEnd = true;
            break;
          case EQuestionType.Enum.FREE_FORMAT:
            FreeFormatQuestion freeFormatQuestion = (FreeFormatQuestion) oQuestMgr[questionIndex];
            int freeFormatVariableIndex = 0;
            while (freeFormatVariableIndex < freeFormatQuestion.VariableCount && !hasOpenEnd && !this.m_bClosing)
            {
              switch (freeFormatQuestion.GetVariable(freeFormatVariableIndex).VariableType)
              {
                case EFreeFormatVariableType.Enum.TEXT:
                case EFreeFormatVariableType.Enum.TEXTAREA:
                  hasOpenEnd = true;
                  break;
              }
              ++freeFormatVariableIndex;
            }
            break;
          case EQuestionType.Enum.GRID:
            GridQuestion gridQuestion = (GridQuestion) oQuestMgr[questionIndex];
            int gridVariableIndex = 0;
            while (gridVariableIndex < gridQuestion.Variables.Count && !hasOpenEnd && !this.m_bClosing)
            {
              switch (gridQuestion.Variables[gridVariableIndex].VariableType)
              {
                case EGridVariableType.Enum.OPEN_END:
                  hasOpenEnd = true;
                  break;
              }
              ++gridVariableIndex;
            }
            break;
        }
      }
      return hasOpenEnd;
    }

    private bool HasOtherSpecify()
    {
      // The list manager is fetched from the global event manager by its listener name,
      // "ListManager", and cast to ListManager.
      ListManager listManager = (ListManager) GlobalVariablesSingleton.EventManager.GetListener("ListManager");
      bool hasOtherSpecify = false;
      // Stops at the first list that has an other-specify entry. List types with no case are
      // ignored.
      for (int listIndex = 0; listIndex < listManager.Count && !hasOtherSpecify && !this.m_bClosing; ++listIndex)
      {
        switch (listManager[listIndex].ListType)
        {
          case EListType.Enum.NORMAL:
            hasOtherSpecify = ((PredefinedList) listManager[listIndex]).HasOtherSpecify;
            break;
          case EListType.Enum.CONSTRUCTED:
            // A constructed list takes its answer from its parent predefined list. With no parent,
            // the list adds nothing and the scan moves on.
            PredefinedList parentList = listManager.GetParentListByName(listManager[listIndex].Name);
            if (parentList != null)
            {
              hasOtherSpecify = parentList.HasOtherSpecify;
              break;
            }
            break;
        }
      }
      return hasOtherSpecify;
    }
  }
}
