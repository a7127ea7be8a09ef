/*
 * Builds the settings dialog for a CVA analysis run in one of three modes (HB, OLS or monotone
 * regression), chosen by the enum passed to Init. Init records the form and mode, looks up the
 * exercise, keeps a clone of the analysis as it was on opening, and then adds navigation-tree
 * nodes in a fixed order. Each node pairs a panel with verify, save, reset and status-update
 * handlers, and those handlers write the edited control state back into the shared ExerciseAna
 * object. IsDirty compares that object with the clone. Init must run before any handler, because
 * every handler reads fields that Init sets.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Desktop.Application.Abstractions;
    using Desktop.WinForms.Core;
    using Data;
    using Desktop.WinForms.Lighthouse.Core.Controls;
    using Desktop.WinForms.Lighthouse.Core.Forms;
    using LighthouseStudio.Classes;
    using Modules;
    using CalvaVel.Tools.PerlWriter.Visitors;
    using CalvaVel.Tools.Visitors;
    using ViewModels;
    using Extensions.Core;

    /// <summary>
    /// Settings-form manager for CVA analyses, built on AnaFormMgr. Form, DialogService,
    /// DataManager and the other services used here come from the base class, and nodes that do not
    /// apply to the current mode are not created.
    /// </summary>
    public class CvaAnaFormMgr : AnaFormMgr
    {
        /// <summary>
        /// Mode of the dialog. It decides which nodes are added, the help ids, the window title,
        /// and which ExerciseAna option collections are read and written. Any value other than the
        /// three CVA modes makes AddFileBloatOptionsNode throw.
        /// </summary>
        private AnalysisSettingsEnum m_enumSettings;
        /// <summary>
        /// Created only when the respondent numbering node is added. It is also read by
        /// NumberingMethodToNumberingField, which may reset it.
        /// </summary>
        private RespondentNumberingMethod m_oRespNumMethod;
        private RespondentFilterView m_oRespFilterCtrl;
        private CvaConstraintsControl m_oCvaConstraintsCtrl;
        private CvaScaleControl m_oCvaScaleCtrl;
        /// <summary>
        /// Exists only in OLS and monotone regression modes, where the diagnostics node is built.
        /// </summary>
        private CheckBox m_oDisplayDiagnosticsReportOlsMonoReg;
        /// <summary>
        /// Data schema columns with a synthetic sys_SequentialRespNum column placed first, filled
        /// in Init and used to list the choices for the Other numbering option.
        /// </summary>
        private IEnumerable<DataColumn> m_oDataColumns;
        /// <summary>
        /// Only forwards the services to AnaFormMgr and does no setup of its own. Init must be
        /// called before the manager is used.
        /// </summary>
        public CvaAnaFormMgr(Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, Desktop.Licensing.Abstractions.ILicenseManager licenseManager, WritePerlSymbolTable analysisSymbolTable, ICalvaVelConfiguration analysisConfiguration, DataManager dataManager, Interfaces.IEventManager eventManager) 
            : base(dialogService, licenseManager, analysisSymbolTable, analysisConfiguration, dataManager, eventManager)
        {
        }

        /// <summary>
        /// Gets or sets the CVA Exercise from StudyManager
        /// </summary>
        private CvaExercise Exercise { get; set; }

        /// <summary>
        /// Gets or sets the CVA exercise analysis being modified
        /// </summary>
        private CvaExerciseAna ExerciseAna { get; set; }

        /// <summary>
        /// Gets or sets the CVA exercise analysis when the settings layer was launched.
        /// This is so we can tell when the analysis is dirty
        /// </summary>
        private CvaExerciseAna ExerciseAnaWhenOpened { get; set; }

        /// <summary>
        /// Display labels for the two built-in numbering methods. NumberingFieldToNumberingMethod
        /// accepts these labels as well as the database column names.
        /// </summary>
        private const string strInternalNum = "Internal Interview Numbers";
        private const string strSequentialNum = "Sequential Assigned Numbers";

        /// <summary>
        /// True for all three CVA modes, so the Respondent Id node is skipped only for other modes.
        /// </summary>
        private bool EnableRespondentId => m_enumSettings == AnalysisSettingsEnum.CVA_HB ||
                                           m_enumSettings == AnalysisSettingsEnum.CVA_OLS ||
                                           m_enumSettings == AnalysisSettingsEnum.CVA_MONOREG;

        private bool EnableTaskFilter => m_enumSettings == AnalysisSettingsEnum.CVA_HB ||
                                         m_enumSettings == AnalysisSettingsEnum.CVA_OLS ||
                                         m_enumSettings == AnalysisSettingsEnum.CVA_MONOREG;

        /// <summary>
        /// Limited to OLS and monotone regression. HB mode gets the HB estimation node instead, and
        /// since the two conditions never overlap, only one "Estimation Settings" node is ever
        /// added.
        /// </summary>
        private bool EnableShowIndividualRespondentDiagnostics => m_enumSettings == AnalysisSettingsEnum.CVA_OLS ||
                                                                  m_enumSettings == AnalysisSettingsEnum.CVA_MONOREG;
        // We must include the sys_SequentialRespNum since it is not part of the data schema
        
        /// <summary>
        /// Initialize the CVA Analsysis settings form
        /// </summary>
        /// <param name="oForm"></param>
        /// <param name="enumSettings"></param>
        public override void Init(AnalysisSettingsForm oForm, AnalysisSettingsEnum enumSettings)
        {
            // Form and mode are stored first because every Add*Node method and every handler reads
            // them.
            Form = oForm;
            m_enumSettings = enumSettings;

            // The exercise comes from the global study's CVA manager, looked up by the analysis's
            // ExerciseId. The scale, constraints and task filter nodes read its data.
            Exercise = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(Form.ExerciseAna.ExerciseId);
            ExerciseAna = (CvaExerciseAna)Form.ExerciseAna;
            // The clone is taken before any node is built, so it captures the values from before
            // any edit and serves as the baseline for IsDirty.
            ExerciseAnaWhenOpened = (CvaExerciseAna)Form.ExerciseAna.Clone();
            // ToList materializes the sequence, so the synthetic column is created once and is not
            // rebuilt each time m_oDataColumns is enumerated.
            m_oDataColumns = new [] {new DataColumn("sys_SequentialRespNum", typeof(long))}.Concat(DataManager.Schema.Columns.Cast<DataColumn>()).ToList();
            
            SetFormText();

            // Any exception raised while building nodes is reported in a dialog instead of being
            // propagated. Nodes added before the failure stay in the tree.
            try
            {
                // The call order sets the order of nodes in the tree. Methods whose mode condition
                // fails return without adding a node.
                AddRespondentNumberingNode();
                AddRespondentFilterNode(AnalysisSymbolTable, AnalysisConfiguration);
                AddTaskFilterNode();
                AddConstraintsNode();
                AddScaleNode();
                AddHBSettingsNode();
                AddDisplayRespondentDiagnosticsNode();
                AddFileBloatOptionsNode();

                // Selects the first node added, then runs Tree_BeforeSelect by hand so that this
                // node is verified and its status text is refreshed.
                Form.Tree.SelectedNode = Form.Tree.Nodes[0];
                Tree_BeforeSelect(Form.Tree, new TreeViewCancelEventArgs(Form.Tree.SelectedNode, false, TreeViewAction.Unknown));
            }
            catch (Exception e)
            {
                // Shows the exception message with an error icon. Init then returns normally, so
                // the caller still gets the form.
                DialogService.Present(e.Message, "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Error, null);
            }
        }

        /// <summary>
        /// The generic AnaFormMgr is not able to compare the existing
        /// version of an analysis with one that has potentially been modified.
        /// I have to supply the IsDirty method here because we can
        /// then do the comparison of objects (which we cannot easily do
        /// in a legacy class library.
        /// </summary>
        /// <param name="strRunName">Run name parameter</param>
        /// <param name="bCompatibleAttributeTables">Whether the study has been modified to make the attribute tables incompatible</param>
        public override bool IsDirty(string strRunName
            , out bool bCompatibleAttributeTables
            , out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            // Delegates to ExerciseAna.IsDirty, passing the clone taken in Init as the state to
            // compare against. The compatibility outputs come from that method unchanged.
            return ExerciseAna.IsDirty(ExerciseAnaWhenOpened, strRunName, out bCompatibleAttributeTables, out runsAndLevelsNotCompatible);
        }

        #region Respondent Numbering
        /// <summary>
        /// Add a node to the navigation tree for respondent numbering
        /// </summary>
        private void AddRespondentNumberingNode()
        {
            if (EnableRespondentId)
            {
                // The same string is passed as key and text. Later nodes use the same pattern.
                NavigationTreeNode oNavNode = Form.Tree.AddNode("Respondent Id", "Respondent Id", "");
                MultiPanelPage oPageRespNum = new MultiPanelPage();

                m_oRespNumMethod = new RespondentNumberingMethod();
                // The stored numbering method is loaded first, and the column choices are filled
                // in afterwards.
                m_oRespNumMethod.NumberingMethod = ExerciseAna.RespNumbering;

                // The two system columns are left out because the Internal and Sequential choices
                // already cover them. For example, schema columns sys_RespNum, Age and Region give
                // Other choices of Age and Region.
                m_oRespNumMethod.OtherItems.AddRange(
                    m_oDataColumns
                        .Where(c => c.ColumnName != "sys_RespNum" && c.ColumnName != "sys_SequentialRespNum")
                        .Select(c => c.ColumnName).ToArray()
                );

                // Set only after the list is filled, so the stored column name can match one of
                // the entries.
                m_oRespNumMethod.SelectedItem = ExerciseAna.RespNumVar;

                oPageRespNum.Controls.Add(m_oRespNumMethod);
                Form.Panel.Controls.Add(oPageRespNum);

                oNavNode.Panel = oPageRespNum;
                // Verify and Save are events and are subscribed with +=, while Reset and
                // NavigationUpdate are single delegates that are assigned.
                oNavNode.Verify += VerifyRespNum;
                oNavNode.Reset = ResetRespNum;
                oNavNode.Save += SaveRespNum;
                oNavNode.NavigationUpdate = RespNumNavUpdate;
                oNavNode.PropertyBag.Add("helpid", GetHelpId());

                // Computes the node's status text at creation time instead of waiting for the
                // first navigation.
                oNavNode.FireNavigationUpdate();
            }
        }

        /// <summary>
        /// Save the respondent numbering method
        /// </summary>
        public void SaveRespNum(object obj, EventArgs args)
        {
            ExerciseAna.RespNumVar = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod, true);
            ExerciseAna.RespNumbering = m_oRespNumMethod.NumberingMethod;
        }

        /// <summary>
        /// Verification function for navigating off the respondent numbering node
        /// </summary>
        private void VerifyRespNum(object sender, TreeViewCancelEventArgs e)
        {
            // Validate no field for respondent numbering was selected
            if (m_oRespNumMethod.NumberingMethod == ERespondentNumbering.Enum.OTHER && m_oRespNumMethod.SelectedIndex == -1)
            {
                // Stops navigation away from the node when Other is chosen but no column is
                // selected.
                DialogService.Present("Please select a respondent numbering method.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning, null);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reset respondent numbering method
        /// </summary>
        private void ResetRespNum()
        {
            // Changes only the method. The column selected for Other is left as it is.
            m_oRespNumMethod.NumberingMethod = ERespondentNumbering.Enum.INTERNAL;
        }

        /// <summary>
        /// Update the navigation tree respondent numbering status
        /// </summary>
        private void RespNumNavUpdate(NavigationTreeNode node)
        {
            // Passes getDBValue false to get the display label, such as "Sequential Assigned
            // Numbers". For Other, the label is the column name itself.
            node.Status = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod, false);
        }

        /// <summary>
        /// Returns the corresponding column field generated by the LSData RESPNUM command
        /// </summary>
        private string NumberingMethodToNumberingField(ERespondentNumbering.Enum eEnum, bool getDBValue = false)
        {
            // getDBValue chooses between the column name written to the analysis and the label
            // shown in the tree. Note that the Other branch has side effects even when called only
            // for status text.
            switch (eEnum)
            {
                case ERespondentNumbering.Enum.INTERNAL:
                    return getDBValue ? "sys_RespNum" : strInternalNum;
                case ERespondentNumbering.Enum.SEQUENTIAL:
                    return getDBValue ? "sys_SequentialRespNum" : strSequentialNum;
                case ERespondentNumbering.Enum.OTHER:
                    // With Other chosen and nothing selected, the user is told, the control is
                    // switched to Internal, and the call repeats once with Internal. That second
                    // call returns directly, so the recursion stops there.
                    if (m_oRespNumMethod.SelectedItem == null)
                    {
                        DialogService.Present("Previous respondent numbering column not found. Resetting respondent numbering to Internal Interview Numbers.", "Lighthouse Studio", UserInteractionOption.Ok);
                        ResetRespNum();
                        return NumberingMethodToNumberingField(ERespondentNumbering.Enum.INTERNAL, getDBValue);
                    }
                    return m_oRespNumMethod.SelectedItem.ToString();
                case ERespondentNumbering.Enum.UNDEFINED:
                default:
                    // For Undefined or an unknown value, an empty string becomes both the status
                    // text and, on save, RespNumVar.
                    return "";
            }
        }

        /// <summary>
        /// Gets the respondent numbering method from the a data column value
        /// </summary>
        private static ERespondentNumbering.Enum NumberingFieldToNumberingMethod(string str)
        {
            // Reverse mapping that accepts either the database column name or the display label.
            // Any other string, including null or empty, maps to Other.
            switch (str)
            {
                case "sys_RespNum":
                case strInternalNum:
                    return ERespondentNumbering.Enum.INTERNAL;
                case "sys_SequentialRespNum":
                case strSequentialNum:
                    return ERespondentNumbering.Enum.SEQUENTIAL;
                default:
                    return ERespondentNumbering.Enum.OTHER;
            }
        }
        #endregion

        #region Cva Scale
        /// <summary>
        /// Add a node to the navigation tree for the scale
        /// </summary>
        private void AddScaleNode()
        {
            NavigationTreeNode oNavNode = Form.Tree.AddNode("Scale", "Scale", "");
            MultiPanelPage oPage = new MultiPanelPage {Dock = DockStyle.Fill};
            // The scale control is given the live ExerciseAna object itself, whereas the
            // constraints node hands its control clones.
            m_oCvaScaleCtrl = new CvaScaleControl(m_enumSettings, DialogService)
            {
                Dock = DockStyle.Fill,
                Exercise = Exercise,
                ExerciseAna = ExerciseAna
            };
            oPage.Controls.Add(m_oCvaScaleCtrl);
            Form.Panel.Controls.Add(oPage);

            oNavNode.Panel = oPage;
            oNavNode.Verify += VerifyScale;
            oNavNode.Save += SaveScale;
            oNavNode.Reset = ResetScale;
            oNavNode.NavigationUpdate = ScaleNavUpdate;
            // GetHelpId returns an empty string for modes other than the three CVA modes.
            oNavNode.PropertyBag.Add("helpid", GetHelpId());

            oNavNode.FireNavigationUpdate();
        }

        private void VerifyScale(object sender, TreeViewCancelEventArgs e)
        {
            // A false result from the control's Verify cancels the navigation. This manager shows
            // no message of its own.
            if (!m_oCvaScaleCtrl.Verify())
            {
                e.Cancel = true;
            }
        }

        private void SaveScale(object sender, EventArgs args)
        {
            m_oCvaScaleCtrl.Save();
        }

        private void ResetScale()
        {
            m_oCvaScaleCtrl.Reset();
        }

        private void ScaleNavUpdate(NavigationTreeNode node)
        {
            // The status text comes entirely from the scale control.
            node.Status = m_oCvaScaleCtrl.GetStatus();
        }
        #endregion

        #region CVA Constraints
        /// <summary>
        /// Add a node to the navigation tree for constraints
        /// </summary>
        private void AddConstraintsNode()
        {
            NavigationTreeNode oNavNode = Form.Tree.AddNode("Constraints", "Constraints", "");
            MultiPanelPage oPage = new MultiPanelPage {Dock = DockStyle.Fill};
            // The attribute manager and constraints are cloned, so edits stay inside the control
            // until SaveConstraints copies its values back onto ExerciseAna.
            m_oCvaConstraintsCtrl = new CvaConstraintsControl(DialogService)
            {
                Dock = DockStyle.Fill,
                AttMgr = Exercise.AttManager.Clone(),
                ConstraintsFromStudy = ExerciseAna.ConstraintsFromStudy,
                Constraints = ExerciseAna.Constraints.Clone(),
                UseConstraints = ExerciseAna.UseConstraintsHb
            };
            oPage.Controls.Add(m_oCvaConstraintsCtrl);
            Form.Panel.Controls.Add(oPage);

            oNavNode.Panel = oPage;
            oNavNode.Verify += VerifyConstraints;
            oNavNode.Save += SaveConstraints;
            oNavNode.Reset = ResetConstraints;
            oNavNode.NavigationUpdate = ConstraintsNavUpdate;
            oNavNode.PropertyBag.Add("helpid", GetHelpId());

            oNavNode.FireNavigationUpdate();
        }

        /// <summary>
        /// No check is made here, so navigation away from the constraints node is never cancelled
        /// by this manager.
        /// </summary>
        private void VerifyConstraints(object sender, EventArgs e)
        {
        }

        private void SaveConstraints(object sender, EventArgs args)
        {
            // The control's own Save runs first, so that its ConstraintsFromStudy, Constraints and
            // UseConstraints properties are current before they are copied.
            m_oCvaConstraintsCtrl.Save();
            ExerciseAna.ConstraintsFromStudy = m_oCvaConstraintsCtrl.ConstraintsFromStudy;
            ExerciseAna.Constraints = m_oCvaConstraintsCtrl.Constraints;
            ExerciseAna.UseConstraintsHb = m_oCvaConstraintsCtrl.UseConstraints;
        }

        private void ResetConstraints()
        {
            m_oCvaConstraintsCtrl.Reset();
        }

        private void ConstraintsNavUpdate(NavigationTreeNode node)
        {
            // Runs the control's Save before asking for status. This touches only the control:
            // ExerciseAna changes only in SaveConstraints.
            m_oCvaConstraintsCtrl.Save();
            node.Status = m_oCvaConstraintsCtrl.GetStatus();
        }
        #endregion

        #region Respondent Filter
        /// <summary>
        /// Add a node to the navigation tree for the respondent filter
        /// </summary>
        private void AddRespondentFilterNode(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            NavigationTreeNode oNavNode = Form.Tree.AddNode("Respondent Filter", "Respondent Filter", "");
            MultiPanelPage oPage = new MultiPanelPage {Dock = DockStyle.Fill};
            m_oRespFilterCtrl = new RespondentFilterView { Dock = DockStyle.Fill };
            // Starts from the study-wide filter manager and this analysis's filter list.
            m_oRespFilterCtrl.Initialize(EventManager, LicenseManager, DialogService, GlobalVariablesSingleton.Study.FilterManager, ExerciseAna.RespFilter, symbolTable, configuration, DataManager);
            oPage.Controls.Add(m_oRespFilterCtrl);
            Form.Panel.Controls.Add(oPage);

            oNavNode.Panel = oPage;
            oNavNode.Verify += VerifyRespFilter;
            oNavNode.Save += SaveRespFilter;
            oNavNode.Reset = ResetRespFilter;
            oNavNode.NavigationUpdate = RespFilterNavUpdate;
            oNavNode.PropertyBag.Add("helpid", GetHelpId());

            oNavNode.FireNavigationUpdate();
        }

        /// <summary>
        /// Leaving the node commits the control's edits through its Save, so SaveRespFilter can
        /// read RespFilter and FilterManager from the control.
        /// </summary>
        private void VerifyRespFilter(object sender, EventArgs e)
        {
            m_oRespFilterCtrl.Save();
        }

        private void SaveRespFilter(object sender, EventArgs args)
        {
            ExerciseAna.RespFilter = m_oRespFilterCtrl.RespFilter;
            // Replaces the filter manager on the global study. This affects more than this
            // analysis.
            GlobalVariablesSingleton.Study.FilterManager = m_oRespFilterCtrl.FilterManager;
        }

        private void ResetRespFilter()
        {
            // Empties the filter list and then initializes again, using the control's own filter
            // manager rather than the study's. This keeps filter definitions edited in this
            // session while removing all selections.
            m_oRespFilterCtrl.RespFilter.Clear();
            m_oRespFilterCtrl.Initialize
                (EventManager, LicenseManager, DialogService, m_oRespFilterCtrl.FilterManager, 
                    m_oRespFilterCtrl.RespFilter, AnalysisSymbolTable, AnalysisConfiguration, DataManager);
        }

        private void RespFilterNavUpdate(NavigationTreeNode node)
        {
            // A count of zero shows "Include All Respondents", and any count above zero, for
            // example two filters, shows "Filtered".
            node.Status = m_oRespFilterCtrl.RespFilter.Count > 0
                ? "Filtered"
                : "Include All Respondents";
        }
        #endregion

        #region Task Filter
        /// <summary>
        /// Add a node to the navigation tree for the task filter
        /// </summary>
        private void AddTaskFilterNode()
        {
            // Present only in the three CVA modes.
            if (!EnableTaskFilter)
            {
                return;
            }

            NavigationTreeNode oNavNode = Form.Tree.AddNode("Task Filter", "Task Filter", "");

            TaskFilterViewModel vm = new TaskFilterViewModel();
            ObservableCollection<CheckBoxOptionViewModel> observableCollection = new ObservableCollection<CheckBoxOptionViewModel>();
            // Adds one checkbox per task, named with the exercise name and a 1-based number, and
            // checked unless its 0-based index is in TasksNotIncluded. For an exercise "Cars" with
            // three tasks where TasksNotIncluded is [1], the boxes are Cars_1 checked, Cars_2
            // unchecked and Cars_3 checked.
            for (int i = 0, num = Exercise.DesignParams.NumTasks; i < num; i++)
            {
                observableCollection.Add(new CheckBoxOptionViewModel($"{Exercise.Name}_{(i + 1)}", !ExerciseAna.TasksNotIncluded.Contains(i)));
            }
            vm.Items = observableCollection;

            PanelPageCvaTaskFilter panel = new PanelPageCvaTaskFilter(vm);
            Form.Panel.Controls.Add(panel);

            oNavNode.Panel = panel;
            oNavNode.Verify += (object sender, TreeViewCancelEventArgs e) => {  
                // At least one task must stay checked before the user can leave the node.
                if (vm.Items.Count(v => v.IsChecked) < 1)
                {
                    DialogService.Present("At least one task must be included.", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
                    e.Cancel = true;
                }
            };
            oNavNode.Save += (object a, EventArgs b) => { SaveTaskFilter(vm); };
            oNavNode.Reset = () => { ResetTaskFilter(vm); };
            oNavNode.NavigationUpdate = (NavigationTreeNode treeNode) => { TaskFilterNavUpdate(treeNode, vm); };
            // Uses a fixed help id instead of the mode-based one from GetHelpId.
            oNavNode.PropertyBag.Add("helpid", "HID_WEB_ACBC_HB_3");

            oNavNode.FireNavigationUpdate();
        }

        /// <summary>
        /// Stores the 0-based indices of the unchecked boxes, which is the inverse of the mapping
        /// used when building the list. With three tasks and only the second unchecked, the result
        /// is [1]. The new list replaces the previous one.
        /// </summary>
        private void SaveTaskFilter(TaskFilterViewModel vm)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < vm.Items.Count; i++)
            {
                if (!vm.Items[i].IsChecked)
                {
                    list.Add(i);
                }
            }

            ExerciseAna.TasksNotIncluded = list;
        }

        private void TaskFilterNavUpdate(NavigationTreeNode node, TaskFilterViewModel vm)
        {
            // When every box is checked the status is "All included"; otherwise it shows the
            // count, so two of three checked gives "2 included". An empty list counts as all
            // included.
            node.Status = vm.Items.All(v => v.IsChecked) ? "All included" : string.Format("{0} included", vm.Items.Count(v => v.IsChecked));
        }

        private void ResetTaskFilter(TaskFilterViewModel vm)
        {
            // Reset checks every task, which matches having no tasks excluded.
            foreach (CheckBoxOptionViewModel item in vm.Items)
            {
                item.IsChecked = true;
            }
        }
        #endregion

        #region CVA HB Settings
        /// <summary>
        /// Add a node to the navigation tree for HB Settings
        /// </summary>
        private void AddHBSettingsNode()
        {
            // Present only in CVA_HB mode.
            if (m_enumSettings != AnalysisSettingsEnum.CVA_HB)
            {
                return;
            }

            NavigationTreeNode oNavNode = Form.Tree.AddNode("Estimation Settings", "Estimation Settings", "");

            CvaHbSettingsViewModel vm = new CvaHbSettingsViewModel();

            CvaHbSettings cvaHbSettings = ExerciseAna.CvaHbSettings;

            // The view model holds strings for editing, so each numeric setting is turned into
            // text here. PriorVariance is formatted through the NoScientificNotation extension
            // instead of ToString.
            vm.NumberOfBurnIterations = cvaHbSettings.NumBurnInIters.ToString();
            vm.NumberOfDraws = cvaHbSettings.NumDraws.ToString();
            vm.PriorDegreesOfFreedom = cvaHbSettings.PriorDegreesOfFreedom.ToString();
            vm.PriorVariance = cvaHbSettings.PriorVariance.NoScientificNotation();
            vm.RandomStartingSeed = cvaHbSettings.RandomStartingSeed.ToString();

            PanelPageCvaHbSettings panel = new PanelPageCvaHbSettings(vm);
            Form.Panel.Controls.Add(panel);

            oNavNode.Panel = panel;
            // Navigation away from the node is allowed only when the view model's CanSave passes,
            // see VerifyHbEstimationSettings.
            oNavNode.Verify += (object sender, TreeViewCancelEventArgs e) => { VerifyHbEstimationSettings(e, vm); };
            oNavNode.Save += (object a, EventArgs b) => { SaveHbEstimationSettings(vm); };
            oNavNode.Reset = () => { ResetHbEstimationSettings(vm); };
            oNavNode.NavigationUpdate = (NavigationTreeNode treeNode) => { HbEstimationSettingsNavUpdate(treeNode, vm); };
            oNavNode.PropertyBag.Add("helpid", "HID_WEB_ACBC_HB_4");

            oNavNode.FireNavigationUpdate();
        }

        private void SaveHbEstimationSettings(CvaHbSettingsViewModel vm)
        {
            // Reads the typed Backer values rather than the string properties filled in
            // AddHBSettingsNode, and writes them into the analysis's existing CvaHbSettings
            // object.
            ExerciseAna.CvaHbSettings.NumBurnInIters = vm.NumberOfBurnIterationsBacker.Value;
            ExerciseAna.CvaHbSettings.NumDraws = vm.NumberOfDrawsBacker.Value;
            ExerciseAna.CvaHbSettings.PriorDegreesOfFreedom = vm.PriorDegreesOfFreedomBacker.Value;
            ExerciseAna.CvaHbSettings.PriorVariance = vm.PriorVarianceBacker.Value;
            ExerciseAna.CvaHbSettings.RandomStartingSeed = vm.RandomStartingSeedBacker.Value;
        }

        private void HbEstimationSettingsNavUpdate(NavigationTreeNode node, CvaHbSettingsViewModel vm)
        {
            // Status is "Modified" or "Default", depending on the view model's IsModified.
            node.Status = vm.IsModified() ? "Modified" : "Default";
        }

        private void ResetHbEstimationSettings(CvaHbSettingsViewModel vm)
        {
            vm.ResetSettings();
        }

        private void VerifyHbEstimationSettings(TreeViewCancelEventArgs e, CvaHbSettingsViewModel vm)
        {
            // Cancel is set first and then reused as the flag for whether to warn the user.
            e.Cancel = !vm.CanSave();

            if (e.Cancel)
            {
                DialogService.Present("Unable to save current settings.  Fix the errors to continue.",
                    "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Warning);
            }
        }
        #endregion

        #region Individual Respondent Diagnostics
        private void AddDisplayRespondentDiagnosticsNode()
        {
            if (!EnableShowIndividualRespondentDiagnostics)
            {
                return;
            }

            // Uses the same "Estimation Settings" title as the HB node. The two are never both
            // present because their modes do not overlap.
            NavigationTreeNode oNavNode = Form.Tree.AddNode("Estimation Settings", "Estimation Settings", "");
            MultiPanelPage oPageHB = new MultiPanelPage();

            m_oDisplayDiagnosticsReportOlsMonoReg = new CheckBox
            {
                Margin = new Padding(15),
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft
            };

            m_oDisplayDiagnosticsReportOlsMonoReg.Text = "Display individual respondent diagnostics";
            // The checkbox starts from the stored ShowRespDiagnostics value.
            m_oDisplayDiagnosticsReportOlsMonoReg.Checked = ExerciseAna.ShowRespDiagnostics;

            oPageHB.Controls.Add(m_oDisplayDiagnosticsReportOlsMonoReg);
            Form.Panel.Controls.Add(oPageHB);

            oNavNode.Panel = oPageHB;
            oNavNode.Verify += VerifyDisplayRespondentDiagnostics;
            oNavNode.Save += SaveDisplayRespondentDiagnostics;
            oNavNode.Reset = ResetDisplayRespondentDiagnostics;
            oNavNode.NavigationUpdate = DisplayRespondentDiagnosticsNavUpdate;
            // Fixed help id, as with the task filter and HB nodes.
            oNavNode.PropertyBag.Add("helpid", "HID_WEB_ACBC_HB_4_2");

            oNavNode.FireNavigationUpdate();
        }

        private void DisplayRespondentDiagnosticsNavUpdate(NavigationTreeNode node)
        {
            // Checked reads "Modified" and unchecked reads "Default", which matches the reset
            // state of false.
            node.Status = m_oDisplayDiagnosticsReportOlsMonoReg.Checked ? "Modified" : "Default";
        }

        private void ResetDisplayRespondentDiagnostics()
        {
            m_oDisplayDiagnosticsReportOlsMonoReg.Checked = false;
        }

        /// <summary>
        /// No check is made, so this node never blocks navigation.
        /// </summary>
        private void VerifyDisplayRespondentDiagnostics(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void SaveDisplayRespondentDiagnostics(object obj, EventArgs args)
        {
            ExerciseAna.ShowRespDiagnostics = m_oDisplayDiagnosticsReportOlsMonoReg.Checked;
        }
        #endregion

        /// <summary>
        /// Add a node to the navigation tree for utility file options
        /// </summary>
        private void AddFileBloatOptionsNode()
        {
            // An analyzer for the current mode is created only to ask which output file options
            // exist. Any other mode throws, and Init's catch then shows the error.
            Analyzer analyzer = null;
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    analyzer = new CvaHbAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    analyzer = new CvaOlsAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    analyzer = new CvaMonoRegAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Utility options are offered only when ExerciseAna.GeneratesUtilities is true for the
            // mode. Otherwise the view model gets an empty collection, and the stored utility
            // selection below is treated as empty too.
            FileBloatOptionsViewModel vm = new FileBloatOptionsViewModel
                (AnaFormMgr.GetAnalysisFileOptionsHeaderText(m_enumSettings), 
                    analyzer.GetAvailableReportFileOptions(), 
                    ExerciseAna.GeneratesUtilities(m_enumSettings) ? analyzer.GetAvailableUtilityFileOptions(true) : new ObservableCollection<UtilityFileOptions>(), 
                    analyzer.GetAvailableMiscFileOptions());

            ObservableCollection<ReportFileOptions> selectedReportOptions = GetSelectedReportFileOptions();
            ObservableCollection<UtilityFileOptions> selectedUtilityOptions = ExerciseAna.GeneratesUtilities(m_enumSettings) ? GetSelectedUtilityFileOptions() : new ObservableCollection<UtilityFileOptions>();
            ObservableCollection<MiscFileOptions> selectedMiscOptions = GetSelectedMiscFileOptions();

            // The node is skipped completely when there are no miscellaneous options, even if
            // report or utility options exist.
            if (vm.MiscOptions.Count == 0)
            {
                return;
            }

            NavigationTreeNode node = Form.Tree.AddNode("Advanced Output Options", "Advanced Output Options", "");

            // Stored enum values are matched to checkboxes by comparing their ToDescription text
            // with the checkbox Name, where -1 from IndexOf means no match. A stored option with
            // no matching checkbox is not carried over, because SaveFileBloatOptions rebuilds the
            // lists only from the checkboxes.
            foreach (CheckBoxOptionViewModel option in vm.ReportOptions.Where(option => selectedReportOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }
            foreach (CheckBoxOptionViewModel option in vm.UtilityOptions.Where(option => selectedUtilityOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }
            foreach (CheckBoxOptionViewModel option in vm.MiscOptions.Where(option => selectedMiscOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }

            PanelPageFileBloatOptions panel = new PanelPageFileBloatOptions(vm);
            panel.Dock = DockStyle.Fill;
            Form.Panel.Controls.Add(panel);

            node.Panel = panel;
            // The verify handler is empty, so navigation away from this node is never cancelled.
            node.Verify += (object sender, TreeViewCancelEventArgs args) => { };
            node.Reset = () => { ResetFileBloatOptions(vm); };
            node.Save += (object a, EventArgs b) => { SaveFileBloatOptions(vm); };
            node.NavigationUpdate = (NavigationTreeNode treeNode) => {
                // Counts checked boxes across all three groups. A count of 0 gives "Default", 1
                // gives "1 file" and 3 gives "3 files".
                var n = vm.ReportOptions.Count(v => v.IsChecked) + 
                        vm.MiscOptions.Count(v => v.IsChecked) +
                        vm.UtilityOptions.Count(v => v.IsChecked);
                string s = n == 1 ? "" : "s";
                treeNode.Status = n == 0 ? "Default" : string.Format("{0} file{1}", n, s);
            };
            node.PropertyBag.Add("helpid", GetHelpId());

            node.FireNavigationUpdate();
        }

        /// <summary>
        /// Save the file options.
        /// </summary>
        private void SaveFileBloatOptions(FileBloatOptionsViewModel vm)
        {
            // Turns each checked Name back into its enum value with FromDescription, the reverse
            // of the ToDescription match used when building the node.
            ObservableCollection<ReportFileOptions> selectedReportOptions = new ObservableCollection<ReportFileOptions>(vm.ReportOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<ReportFileOptions>()));
            ObservableCollection<UtilityFileOptions> selectedUtilityOptions = new ObservableCollection<UtilityFileOptions>(vm.UtilityOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<UtilityFileOptions>()));
            ObservableCollection<MiscFileOptions> selectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(vm.MiscOptions.Where(v => v.IsChecked).Select(v => v.Name.FromDescription<MiscFileOptions>()));

            // HB keeps its selections inside CvaHbSettings, while OLS and monotone regression keep
            // them directly on ExerciseAna. The Get* methods below must use the same mapping.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    ExerciseAna.CvaHbSettings.SelectedFileWriteReportOptions = selectedReportOptions;
                    ExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions = selectedUtilityOptions;
                    ExerciseAna.CvaHbSettings.SelectedFileWriteMiscOptions = selectedMiscFileOptions;
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    ExerciseAna.SelectedMonoRegFileWriteReportOptions = selectedReportOptions;
                    ExerciseAna.SelectedMonoRegFileWriteUtilityOptions = selectedUtilityOptions;
                    ExerciseAna.SelectedMonoRegFileWriteMiscOptions = selectedMiscFileOptions;
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    ExerciseAna.SelectedOlsFileWriteReportOptions = selectedReportOptions;
                    ExerciseAna.SelectedOlsFileWriteUtilityOptions = selectedUtilityOptions;
                    ExerciseAna.SelectedOlsFileWriteMiscOptions = selectedMiscFileOptions;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reset the file options to the default
        /// </summary>
        private void ResetFileBloatOptions(FileBloatOptionsViewModel vm)
        {
            // Unchecks every option in all three groups, which returns the status to "Default".
            foreach (CheckBoxOptionViewModel option in vm.ReportOptions)
            {
                option.IsChecked = false;
            }
            foreach (CheckBoxOptionViewModel option in vm.UtilityOptions)
            {
                option.IsChecked = false;
            }
            foreach (CheckBoxOptionViewModel option in vm.MiscOptions)
            {
                option.IsChecked = false;
            }
        }

        /// <summary>
        /// Retrieve the currently selected list of miscellaneous file output options being
        /// used by this analysis exercise.
        /// </summary>
        /// <returns>The miscellaneous options being used by this analysis exercise</returns>
        private ObservableCollection<MiscFileOptions> GetSelectedMiscFileOptions()
        {
            // Gives the stored collection itself, not a copy, for the current mode. Modes other
            // than the three CVA ones throw.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    return ExerciseAna.CvaHbSettings.SelectedFileWriteMiscOptions;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    return ExerciseAna.SelectedMonoRegFileWriteMiscOptions;
                case AnalysisSettingsEnum.CVA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteMiscOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Retrieve the currently selected list of report file output options being
        /// used by this analysis exercise.
        /// </summary>
        /// <returns>The report options being used by this analysis exercise</returns>
        private ObservableCollection<ReportFileOptions> GetSelectedReportFileOptions()
        {
            // Same mode-to-storage mapping as GetSelectedMiscFileOptions, here for report options.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    return ExerciseAna.CvaHbSettings.SelectedFileWriteReportOptions;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    return ExerciseAna.SelectedMonoRegFileWriteReportOptions;
                case AnalysisSettingsEnum.CVA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteReportOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Retrieve the currently selected list of utility file output options being
        /// used by this analysis exercise.
        /// </summary>
        /// <returns>The utility options being used by this analysis exercise</returns>
        private ObservableCollection<UtilityFileOptions> GetSelectedUtilityFileOptions()
        {
            // Same mapping again, for utility options. It is called only when the analysis
            // generates utilities for the mode.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    return ExerciseAna.CvaHbSettings.SelectedFileWriteUtilityOptions;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    return ExerciseAna.SelectedMonoRegFileWriteUtilityOptions;
                case AnalysisSettingsEnum.CVA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteUtilityOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps the mode to a help topic id, stored on nodes under the "helpid" key. Modes outside
        /// the three CVA ones get an empty string.
        /// </summary>
        private string GetHelpId()
        {
            string helpId = "";
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    helpId = "ID_CVAHB_RUN";
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    helpId = "HIDD_DLG_CVA_MONO_SETTINGS";
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    helpId = "HIDD_DLG_CVA_OLS_SETTINGS";
                    break;
            }
            return helpId;
        }

        /// <summary>
        /// Set the form title
        /// </summary>
        private void SetFormText()
        {
            // Modes outside the three CVA ones leave the form title unchanged.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    Form.Text = "CVA/HB Settings";
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    Form.Text = "CVA Monotone Regression Settings";
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    Form.Text = "CVA Ordinary Least Squares Settings";
                    break;
            }
        }

        /// <summary>
        /// Refresh and verify the current navigation node.
        /// </summary>
        private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // VerifySelectedNode decides whether the current node's state is acceptable. If it is,
            // the node's status text is refreshed; if not, the pending selection is cancelled.
            // Init calls this once, by hand, for the first node.
            if (Form.Tree.VerifySelectedNode())
            {
                Form.Tree.SelectedNavigationNode?.FireNavigationUpdate();
            }
            else
            {
                e.Cancel = true;
            }
        }
    }
}
