/*
 * Provides a modal WinForms dialog for editing the analysis settings of one utility run. The
 * constructor only stores its inputs; Load queues LoadForm, which picks a manager by the settings
 * kind and lets it fill the navigation tree and page host through this form. Choosing a tree node
 * first asks the current page to verify, and then shows the new node's panel. OK saves the pages
 * and asks the manager whether anything is dirty. It may then reconcile level values across runs
 * in a WPF chooser or ask whether to delete or duplicate results, and it records the outcome in
 * SaveAction.
 */
#region Using Directives

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Windows.Application;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Interop;
using WPF.Core;
using BRASATEC.ZaldeVia.Classes;
using System.Linq;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.Data.Conjoint;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
  public class AnalysisSettingsForm : BRASATECMemoryForm, IAnalysisSettingsUI
  {
    /// <summary>
    /// Stays null until LoadForm runs, so cmdOk_Click relies on LoadForm having succeeded.
    /// </summary>
    private IAnaFormMgr m_oFrmMgr;
    private readonly IDialogService _dialogService;
    private readonly ZalmeRex.Core.ILicenseManager _licenseManager;

    /// <summary>
    /// The settings kind picks the manager class, the Excel flag decides whether the
    /// delete-or-duplicate prompt can appear, and the run name identifies the current run among the
    /// other runs in cmdOk_Click.
    /// </summary>
    private readonly AnalysisSettingsEnum m_enumSettings;
    private readonly bool m_bHasExcelReport;
    private readonly string m_strRunName;
    private IContainer components = null;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOk;
    private BRASATEC.ZaldeVia.Components.MultiPanel multiPanel;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.SplitContainer splitContainer;
    private BRASATEC.ZaldeVia.Components.NavigationTreeView nvSettings;
    private BRASATEC.ZaldeVia.Components.MultiPanelPage panelEmpty;
    private System.Windows.Forms.Button cmdReset;
    private Label lblDeleteUtilities;

    /// <summary>
    /// These give access to the tree, the page host and the reset button to code that holds this
    /// form, such as the manager that receives this form in Init.
    /// </summary>
    public NavigationTreeView Tree => nvSettings;
    public MultiPanel Panel => multiPanel;
    public System.Windows.Forms.Button Reset => cmdReset;
    public FilterManager FilterManager { get; set; }
    public AnalysisSettingsSaveAction SaveAction { get; set; }
    /// <summary>
    /// This is invoked without a null check for every other run updated in cmdOk_Click, so it must
    /// be set before that path can run.
    /// </summary>
    public Action<string, UtilityRunViewModel> RefreshAnalysisRun { set; get; }

    /// <summary>
    /// Builds only the controls here; the manager is not created until the Load event.
    /// </summary>
    public AnalysisSettingsForm(IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager, AnalysisSettingsEnum enumSettings, bool bHasExcelReport, string runName)
    {
      _dialogService = dialogService;
      _licenseManager = licenseManager;
      m_enumSettings = enumSettings;
      m_bHasExcelReport = bHasExcelReport;
      m_strRunName = runName;

      InitializeComponent();
    }
    /// <summary>
    /// If choosing or initialising the manager throws, including for an unsupported settings kind,
    /// the message is shown as a warning and the form closes.
    /// </summary>
    private void LoadForm()
    {
      try
      {
        m_oFrmMgr = GetManager();
        m_oFrmMgr.Init(this, m_enumSettings);
      }
      catch (Exception exp)
      {
        MessageBox.Show(exp.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        Close();
      }
    }
    /// <summary>
    /// Groups each settings kind under the manager for its exercise family; any kind not listed
    /// throws, and LoadForm catches that.
    /// </summary>
    private IAnaFormMgr GetManager()
    {
      switch (m_enumSettings)
      {
        case AnalysisSettingsEnum.MAXDIFF_HB:
        case AnalysisSettingsEnum.MAXDIFF_COUNTS:
        case AnalysisSettingsEnum.MAXDIFF_LOGIT:
        case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
          return new MaxDiffAnaFormMgr(_dialogService, _licenseManager);
        case AnalysisSettingsEnum.ACA_HB:
        case AnalysisSettingsEnum.ACA_OLS:
          return new AcaAnaFormMgr(_dialogService, _licenseManager);
        case AnalysisSettingsEnum.ACBC_CHO:
        case AnalysisSettingsEnum.ACBC_HB:
        case AnalysisSettingsEnum.ACBC_MONOREG:
        case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
        case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
        case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
          return new AcbcAnaFormMgr(_dialogService, _licenseManager);
        case AnalysisSettingsEnum.CVA_HB:
        case AnalysisSettingsEnum.CVA_OLS:
        case AnalysisSettingsEnum.CVA_MONOREG:
          return new CvaAnaFormMgr(_dialogService, _licenseManager);
        case AnalysisSettingsEnum.CBC_COUNTS:
        case AnalysisSettingsEnum.CBC_LOGIT:
        case AnalysisSettingsEnum.CBC_LATENTCLASS:
        case AnalysisSettingsEnum.CBC_HB:
        case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
          return new CbcAnaFormMgr(_dialogService, _licenseManager);
        default:
          throw new Exception("Support more Exercise types.");
      }
    }
    /// <summary>
    /// ExerciseAna supplies the current run's attribute model and receives new level values in
    /// cmdOk_Click.
    /// </summary>
    public IExercise Exercise { get; set; }
    public IExerciseAna ExerciseAna { get; set; }

    private void AnalysisSettingsForm_Load(object sender, EventArgs e)
    {
      // BeginInvoke queues LoadForm on the message loop, so the manager's Init runs after this
      // Load handler has returned.
      BeginInvoke(new Action(LoadForm));
    }

    /// <summary>
    /// If the page that is showing fails verification, the selection change is cancelled and the
    /// user stays on that page; otherwise that node pushes its update before focus leaves it.
    /// </summary>
    private void nvSettings_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      if (nvSettings.VerifySelectedNode())
      {
        nvSettings.SelectedNavigationNode?.FireNavigationUpdate();
      }
      else
      {
        e.Cancel = true;
      }
    }
    private void nvSettings_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // A null node shows the blank page instead of a node panel.
      multiPanel.SelectedPage = e.Node == null ? panelEmpty : ((NavigationTreeNode)e.Node).Panel;

    }

    private void cmdOk_Click(object sender, EventArgs e)
    {
      if (!nvSettings.VerifySelectedNode()) return;

      nvSettings.Save();

      // This is the default result; the branches below overwrite it.
      SaveAction = AnalysisSettingsSaveAction.NOTHING_CHANGED;

      // b reports dirty settings, bActualChange reports a real change, and the list pairs groups
      // of run names with each attribute's level values.
      bool b = m_oFrmMgr.IsDirty(m_strRunName, out bool bActualChange, out var runsAndLevelsNotCompatible);
      if (!bActualChange)
      {
        IAttributeModel newModel = ExerciseAna.GetAttributeModel(false);
        List<int> lstIdx;
        // Adds the current run with its own level values for every attribute named anywhere in the
        // list; lstIdx receives those attribute indices, sorted.
        runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(new List<string>() { m_strRunName }, CreateDictionaryForCurrentRun(newModel, runsAndLevelsNotCompatible, out lstIdx)));

        // Merges entries whose level values match; for each i, j scans down from the end, and a
        // match appends j's names to i's list and removes j. Because j > i, removing j never
        // shifts i. For example, A[1,2], B[1,3], C[1,2] becomes [A, C][1,2] and B[1,3].
        for (int i = 0; i < runsAndLevelsNotCompatible.Count; i++)
        {
          for (int j = runsAndLevelsNotCompatible.Count - 1; j >= 0 && j > i; j--)
          {
            if (i != j)
            {
              var bSame = LevelsSame(runsAndLevelsNotCompatible[i].Value, runsAndLevelsNotCompatible[j].Value);
              if (bSame)
              {
                var names = runsAndLevelsNotCompatible[j].Key;
                runsAndLevelsNotCompatible.RemoveAt(j);
                var names2 = runsAndLevelsNotCompatible[i].Key;
                names2.AddRange(names);
                runsAndLevelsNotCompatible.Insert(i, new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(names2, runsAndLevelsNotCompatible[i].Value));
                runsAndLevelsNotCompatible.RemoveAt(i + 1);
              }
            }
          }
        }


        ChooseLevelValuesViewModel cvm = new ChooseLevelValuesViewModel(m_strRunName, runsAndLevelsNotCompatible, CreateDictionaryOfLevelLabels(newModel, lstIdx));

        var w = new ChooseLevelValuesWindow();
        WindowInteropHelper h = new WindowInteropHelper(w);
        // Setting the WPF window's owner to this form's handle makes it open over this form,
        // centred.
        h.Owner = Handle;
        w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

        w.DataContext = cvm;

        w.ShowDialog();

        // A null selection means the chooser closed without a choice; the return below leaves
        // DialogResult unset, so the dialog stays open.
        if (cvm.SelectedRunLevelValues != null)
        {
          // Collects every run name in all groups except the chosen one; the current run can still
          // be among them.
          var otherRuns = runsAndLevelsNotCompatible.SelectMany(v => v.Key).ToList();
          otherRuns.Remove(cvm.SelectedRunLevelValues.RunName);

          var baseRunName = cvm.SelectedRunLevelValues.RunName;

          // A RunName holding " & " is cut to the text before that separator, and that name is
          // used to load the base run.
          if (baseRunName.Contains(" & "))
          {
            baseRunName = baseRunName.SubstringBefore(" & ");
          }

          var baseRun = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(baseRunName).ToViewModel(_dialogService, _licenseManager);

          // Base values come from this form's exercise when the current run was chosen, and
          // otherwise from the loaded base run.
          IAttributeModel baseModel = cvm.SelectedRunLevelValues.IsCurrentRun ? ExerciseAna.GetAttributeModel(false) : baseRun.Exercise.ExerciseAna.GetAttributeModel(false);

          // Other runs get the base values, a refresh reason, a stored update and a
          // RefreshAnalysisRun callback; the current run only updates ExerciseAna. Utilities and
          // output files are deleted for every listed run, including the current one.
          foreach (var runName in otherRuns)
          {
            if (runName != m_strRunName)
            {
              var run = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(runName).ToViewModel(_dialogService, _licenseManager);
              run.Exercise.ExerciseAna.SetAttributeModelValues(baseModel);
              run.ReasonNeedsRefresh = "Linear attribute codings for this run were updated and results were deleted.";
              RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRun(run);
              RefreshAnalysisRun(runName, run);
            }
            else
            {
              ExerciseAna.SetAttributeModelValues(baseModel);
            }

            RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilities(runName);
            RespondentsDataTable.ActiveRespondentsDataTable.DeleteOutputFiles(runName);
          }
          SaveAction = AnalysisSettingsSaveAction.DELETE_RESULTS;

        }
        else
        {
          return;
        }
      }

      // The prompt appears only for a real change when Excel reports exist; choosing CANCEL
      // returns before DialogResult is set.
      if (m_bHasExcelReport && b && bActualChange)
      {
        var viewModel = new DeleteOrDuplicateAnalysisResultsViewModel
        {
          IntroMessage = "Changes have been detected in the settings for this analysis run.\n\nThis analysis run has results, such as reports and utilities.\n\nHow would you like to proceed?"
        };

        var w = new DeleteOrDuplicateAnalysisResultsWindow();
        WindowInteropHelper h = new WindowInteropHelper(w);
        h.Owner = Handle;
        w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

        w.DataContext = viewModel;

        w.ShowDialog();

        SaveAction = viewModel.Action;
        if (SaveAction == AnalysisSettingsSaveAction.CANCEL) return;
      }
      else if (b)
      {
        SaveAction = AnalysisSettingsSaveAction.DELETE_RESULTS;
      }
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    /// <summary>
    /// Treats two lists as equal only when each key in either list has exactly one match in the
    /// other with an identical value sequence. A key that is missing gives the default pair and
    /// returns false. Duplicate keys make SingleOrDefault throw.
    /// </summary>
    private bool LevelsSame(List<KeyValuePair<string, List<double>>> b1, List<KeyValuePair<string, List<double>>> b2)
    {
      for (int i = 0; i < b1.Count; i++)
      {
        var a = b2.SingleOrDefault(v => v.Key == b1[i].Key);
        if (a.Equals(default(KeyValuePair<string, List<double>>)))
        {
          return false;
        }
        else if (b1[i].Key != a.Key)
        {
          throw new Exception("Oops");
        }
        else if (!b1[i].Value.SequenceEqual(a.Value))
        {
          return false;
        }
      }

      for (int i = 0; i < b2.Count; i++)
      {
        var b = b1.SingleOrDefault(v => v.Key == b2[i].Key);
        if (b.Equals(default(KeyValuePair<string, List<double>>)))
        {
          return false;
        }
        else if (b2[i].Key != b.Key)
        {
          throw new Exception("Oops");
        }
        else if (!b2[i].Value.SequenceEqual(b.Value))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns labels for the indexed attributes only, in model order, to match the rows the
    /// chooser shows.
    /// </summary>
    private List<KeyValuePair<string, List<string>>> CreateDictionaryOfLevelLabels(IAttributeModel model, List<int> lstIdx)
    {
      var result = new List<KeyValuePair<string, List<string>>>();

      for (int i = 0; i < model.AttributeCount; i++)
      {
        if (lstIdx.Contains(i))
        result.Add(new KeyValuePair<string, List<string>>(model.GetAttributeLabel(i), model.GetAttributeLevelLabels(i).ToList()));
      }
      return result;
    }
    /// <summary>
    /// Finds the model index of every attribute label that appears in any entry; the hash set keeps
    /// each index once even when several runs name the same attribute.
    /// </summary>
    private List<KeyValuePair<string, List<double>>> CreateDictionaryForCurrentRun(IAttributeModel currentAttributeModel, List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible, out List<int> lstIdxs)
    {
      var allModelLabels = new List<string>();
      for (int i = 0; i < currentAttributeModel.AttributeCount; i++)
      {
        allModelLabels.Add(currentAttributeModel.GetAttributeLabel(i));
      }
      var idxs = new HashSet<int>();
      foreach (var item in runsAndLevelsNotCompatible)
      {
        for (int i = 0; i < item.Value.Count; i++)
        {
          var attName = item.Value[i].Key;
          var idx = allModelLabels.IndexOf(attName);
          idxs.Add(idx);
        }
      }
      lstIdxs = idxs.ToList();
      lstIdxs.Sort();
      return idxs.Select(idx => new KeyValuePair<string, List<double>>(currentAttributeModel.GetAttributeLabel(idx), currentAttributeModel.GetAttributeLevelValues(idx, false).ToList())).ToList();
    }

    /// <summary>
    /// Sets CANCEL explicitly so that code reading SaveAction afterwards sees the cancel.
    /// </summary>
    private void cmdCancel_Click(object sender, EventArgs e)
    {
      SaveAction = AnalysisSettingsSaveAction.CANCEL;
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    /// <summary>
    /// Resets only top-level nodes that have a Reset delegate, after confirmation, and then has
    /// each of them push its update.
    /// </summary>
    private void cmdReset_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show(this, "Are you sure you want to reset ALL all settings for this exercise (including shared settings such as task and respondent filters)?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
      {
        return; 
      }
      foreach (NavigationTreeNode node in nvSettings.Nodes.Cast<NavigationTreeNode>())
      {
        if (node.Reset != null)
        {
          node.Reset();
          node.FireNavigationUpdate();
        }
      }
    }

    private void AnalysisSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // The help topic comes from the "helpid" entry in the selected node's property bag.
      BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic((string)nvSettings.SelectedNavigationNode.PropertyBag["helpid"]);
      hlpevent.Handled = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Sets up the designer layout: tree on the left, page host on the right, and the buttons along
    /// the bottom. cmdCancel also carries DialogResult.Cancel, and the delete-utilities label
    /// starts hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.cmdOk = new System.Windows.Forms.Button();
      this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.multiPanel = new BRASATEC.ZaldeVia.Components.MultiPanel();
      this.panelEmpty = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.nvSettings = new BRASATEC.ZaldeVia.Components.NavigationTreeView(this.components);
      this.cmdReset = new System.Windows.Forms.Button();
      this.lblDeleteUtilities = new System.Windows.Forms.Label();
      this.multiPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdCancel
      // 
      this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.Location = new System.Drawing.Point(844, 520);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(75, 25);
      this.cmdCancel.TabIndex = 2;
      this.cmdCancel.Text = "&Cancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // cmdOk
      // 
      this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdOk.Location = new System.Drawing.Point(763, 520);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(75, 25);
      this.cmdOk.TabIndex = 1;
      this.cmdOk.Text = "&OK";
      this.cmdOk.UseVisualStyleBackColor = true;
      this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
      // 
      // dataGridViewTextBoxColumn1
      // 
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridViewTextBoxColumn1.HeaderText = "";
      this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
      this.dataGridViewTextBoxColumn1.ReadOnly = true;
      this.dataGridViewTextBoxColumn1.Width = 175;
      // 
      // dataGridViewTextBoxColumn2
      // 
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridViewTextBoxColumn2.HeaderText = "";
      this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
      this.dataGridViewTextBoxColumn2.ReadOnly = true;
      // 
      // multiPanel
      // 
      this.multiPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.multiPanel.Controls.Add(this.panelEmpty);
      this.multiPanel.Location = new System.Drawing.Point(0, 0);
      this.multiPanel.Name = "multiPanel";
      this.multiPanel.Padding = new System.Windows.Forms.Padding(10);
      this.multiPanel.SelectedPage = this.panelEmpty;
      this.multiPanel.Size = new System.Drawing.Size(722, 514);
      this.multiPanel.TabIndex = 0;
      // 
      // panelEmpty
      // 
      this.panelEmpty.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelEmpty.Location = new System.Drawing.Point(10, 10);
      this.panelEmpty.Margin = new System.Windows.Forms.Padding(0);
      this.panelEmpty.Name = "panelEmpty";
      this.panelEmpty.Size = new System.Drawing.Size(702, 494);
      this.panelEmpty.TabIndex = 0;
      this.panelEmpty.Text = "";
      // 
      // splitContainer
      // 
      this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.nvSettings);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.multiPanel);
      this.splitContainer.Size = new System.Drawing.Size(931, 514);
      this.splitContainer.SplitterDistance = 205;
      this.splitContainer.TabIndex = 5;
      // 
      // nvSettings
      // 
      this.nvSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.nvSettings.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
      this.nvSettings.FullRowSelect = true;
      this.nvSettings.HideSelection = false;
      this.nvSettings.ItemHeight = 28;
      this.nvSettings.Location = new System.Drawing.Point(0, 0);
      this.nvSettings.Name = "nvSettings";
      this.nvSettings.ShowLines = false;
      this.nvSettings.ShowRootLines = false;
      this.nvSettings.Size = new System.Drawing.Size(202, 514);
      this.nvSettings.TabIndex = 0;
      this.nvSettings.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.nvSettings_BeforeSelect);
      this.nvSettings.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.nvSettings_AfterSelect);
      // 
      // cmdReset
      // 
      this.cmdReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.cmdReset.AutoSize = true;
      this.cmdReset.Location = new System.Drawing.Point(6, 520);
      this.cmdReset.Name = "cmdReset";
      this.cmdReset.Size = new System.Drawing.Size(122, 25);
      this.cmdReset.TabIndex = 0;
      this.cmdReset.Text = "Restore Defaults";
      this.cmdReset.UseVisualStyleBackColor = true;
      this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
      // 
      // lblDeleteUtilities
      // 
      this.lblDeleteUtilities.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.lblDeleteUtilities.ForeColor = System.Drawing.Color.DarkRed;
      this.lblDeleteUtilities.Location = new System.Drawing.Point(209, 522);
      this.lblDeleteUtilities.Name = "lblDeleteUtilities";
      this.lblDeleteUtilities.Size = new System.Drawing.Size(548, 23);
      this.lblDeleteUtilities.TabIndex = 6;
      this.lblDeleteUtilities.Text = "Clicking OK will delete the existing utilities and reports associated with this u" +
    "tility run.";
      this.lblDeleteUtilities.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblDeleteUtilities.Visible = false;
      // 
      // AnalysisSettingsForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(931, 557);
      this.ControlBox = false;
      this.Controls.Add(this.lblDeleteUtilities);
      this.Controls.Add(this.cmdReset);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.cmdOk);
      this.Controls.Add(this.cmdCancel);
      this.MinimumSize = new System.Drawing.Size(947, 596);
      this.Name = "AnalysisSettingsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "CBC Analysis Settings";
      this.Load += new System.EventHandler(this.AnalysisSettingsForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AnalysisSettingsForm_HelpRequested);
      this.multiPanel.ResumeLayout(false);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// These explicit interface members forward to Form.ShowDialog so the dialog can be shown
    /// through IAnalysisSettingsUI.
    /// </summary>
    DialogResult IAnalysisSettingsUI.ShowDialog()
    {
      return base.ShowDialog();
    }

    DialogResult IAnalysisSettingsUI.ShowDialog(System.Windows.Forms.IWin32Window owner)
    {
      return base.ShowDialog(owner);
    }

  }
}
