/*
 * Builds the pages of an ACA analysis settings form in either its HB or its OLS variant, and
 * writes the user's choices back into the exercise's analysis settings. Init must run first: it
 * stores the form and settings kind, casts the exercise objects, snapshots a clone of the settings
 * for IsDirty, and then adds the tree pages in order. Each page is a NavigationTreeNode with a
 * panel plus Verify, Save, Reset and NavigationUpdate handlers. The handlers share the ExerciseAna
 * object and the page controls kept in fields. Respondent Id and Respondent Filter pages are
 * always added; Constraints and Estimation Settings only for HB; Advanced Output Options only when
 * the chosen analyzer offers misc file options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Page controls are kept in fields because the Verify, Save, Reset and status handlers read
    /// them long after Init has returned.
    /// </summary>
    public class AcaAnaFormMgr : AnaFormMgr
    {
        /// <summary>
        /// Decides the form title, the help ids, whether the HB-only pages are added, and which
        /// settings object the output file options are read from and saved to.
        /// </summary>
        private AnalysisSettingsEnum m_enumSettings;
        private RespondentNumberingMethod m_oRespNumMethod;
        private RespondentFilterView m_oRespFilterCtrl;
        private AcaHbSettingsControl m_oAcaHbSettingsControl;
        private AcaHbConstraintsControl m_oAcaConstraintsCtrl;
        /// <summary>
        /// Data schema columns with a synthetic long column "sys_SequentialRespNum" put first; it
        /// is built in Init before the respondent id page reads it.
        /// </summary>
        private IEnumerable<DataColumn> m_oDataColumns;
        /// <summary>
        /// Display labels for the two built-in numbering methods; NumberingFieldToNumberingMethod
        /// accepts these as well as the column names.
        /// </summary>
        private const string strInternalNum = "Internal Interview Numbers";
        private const string strSequentialNum = "Sequential Assigned Numbers";

        public AcaAnaFormMgr(IDialogService dialogService, Desktop.Licensing.Abstractions.ILicenseManager licenseManager, WritePerlSymbolTable analysisSymbolTable, ICalvaVelConfiguration analysisConfiguration, DataManager dataManager, IEventManager eventManager) 
            : base(dialogService, licenseManager, analysisSymbolTable, analysisConfiguration, dataManager, eventManager)
        {
        }

        private AcaExercise Exercise { get; set; }
        private AcaExerciseAna ExerciseAna { get; set; }
        /// <summary>
        /// Copy of the settings taken before any page is built, used by IsDirty as the baseline for
        /// comparison.
        /// </summary>
        private AcaExerciseAna ExerciseAnaWhenOpened { get; set; }

        public override void Init(AnalysisSettingsForm oForm, AnalysisSettingsEnum enumSettings)
        {
            Form = oForm;
            m_enumSettings = enumSettings;

            // These casts run before the try block, so a form that does not carry ACA objects
            // throws out of Init instead of showing an error dialog.
            Exercise = (AcaExercise)((IAnalysisSettingsUI)Form).Exercise;
            ExerciseAna = (AcaExerciseAna)Form.ExerciseAna;
            // The clone must be taken before the pages are built, because the pages read and edit
            // the same ExerciseAna object.
            ExerciseAnaWhenOpened = (AcaExerciseAna)Form.ExerciseAna.Clone();

            SetFormText();

            try
            {
                // Example: schema columns [sys_RespNum, Q1] become [sys_SequentialRespNum,
                // sys_RespNum, Q1]; ToList fixes the sequence so later reads do not re-enumerate
                // the schema.
                m_oDataColumns = new List<DataColumn> { new DataColumn("sys_SequentialRespNum", typeof(long)) }.Concat(DataManager.Schema.Columns.Cast<DataColumn>()).ToList();

                // The call order sets the tree order, so Respondent Id is always Nodes[0], which
                // is selected below.
                AddRespondentNumberingNode();

                // Respondent filter page
                AddRespondentFilterNode(AnalysisSymbolTable, AnalysisConfiguration);

                // Constraints Page
                AddConstraintsNode();

                // The constraints and estimation pages check the settings kind themselves and add
                // nothing for OLS.
                AddHBSettingsNode();

                // Throws ArgumentOutOfRangeException for any kind other than HB or OLS; the catch
                // below turns that into a message, and pages already added stay in the tree.
                AddFileBloatOptionsNode();

                Form.Tree.SelectedNode = Form.Tree.Nodes[0];
                // Runs the selection check once by hand so the first page's status is refreshed as
                // soon as the form opens.
                Tree_BeforeSelect(Form.Tree, new TreeViewCancelEventArgs(Form.Tree.SelectedNode,
                    false, TreeViewAction.Unknown));
            }
            catch (Exception ex)
            {
                DialogService.Present(ex.Message, "Lighthouse Studio", messageIcon: UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Delegates to the settings object, comparing the live settings with the snapshot taken in
        /// Init; the out values come from that comparison.
        /// </summary>
        public override bool IsDirty(string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            return ExerciseAna.IsDirty(ExerciseAnaWhenOpened, strRunName, out bCompatibleAttributeTables, out runsAndLevelsNotCompatible);
        }

        #region Respondent Numbering Page

        private void AddRespondentNumberingNode()
        {
            NavigationTreeNode oStartNode = Form.Tree.AddNode("Respondent Id", "Respondent Id");
            BRASATEC.Desktop.WinForms.Core.MultiPanelPage oPage = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();

            // The control starts on the stored method; Save reads its method back.
            m_oRespNumMethod = new RespondentNumberingMethod
            {
                NumberingMethod = ExerciseAna.RespNumbering
            };
            // The two system columns are left out of the "other" list because they already stand
            // for the INTERNAL and SEQUENTIAL choices.
            m_oRespNumMethod.OtherItems.AddRange(m_oDataColumns.Where(c => c.ColumnName != "sys_RespNum" && c.ColumnName != "sys_SequentialRespNum").Select(c => c.ColumnName).ToArray());
            // For OTHER the stored column name is selected; otherwise the display label, e.g.
            // "Internal Interview Numbers", is selected.
            m_oRespNumMethod.SelectedItem = ExerciseAna.RespNumbering == ERespondentNumbering.Enum.OTHER
                ? ExerciseAna.RespNumVar
                : NumberingMethodToNumberingField(ExerciseAna.RespNumbering);

            oPage.Controls.Add(m_oRespNumMethod);
            Form.Panel.Controls.Add(oPage);

            oStartNode.Panel = oPage;
            // Verify and Save are events that are added to, while Reset and NavigationUpdate are
            // single delegates that get replaced.
            oStartNode.Verify += VerifyRespNum;
            oStartNode.Reset = ResetRespNum;
            oStartNode.Save += SaveRespNum;

            oStartNode.NavigationUpdate = RespNumNavUpdate;
            oStartNode.PropertyBag.Add("helpid", GetHelpId());
            oStartNode.FireNavigationUpdate();
        }

        /// <summary>
        /// RespNumVar is computed first because, for OTHER with no selection, the conversion resets
        /// the control to INTERNAL; the next line then stores INTERNAL, which matches the
        /// "sys_RespNum" just written.
        /// </summary>
        public void SaveRespNum(object obj, EventArgs args)
        {
            ExerciseAna.RespNumVar = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod, getDBValue: true);
            ExerciseAna.RespNumbering = m_oRespNumMethod.NumberingMethod;
        }

        private void VerifyRespNum(object sender, TreeViewCancelEventArgs e)
        {
            // Only OTHER needs a column; a SelectedIndex of -1 means none was picked, so
            // navigation away from the page is cancelled.
            if (m_oRespNumMethod.NumberingMethod == ERespondentNumbering.Enum.OTHER && m_oRespNumMethod.SelectedIndex == -1)
            {
                DialogService.Present("Please select a respondent numbering method.", "Lighthouse Studio");
                e.Cancel = true;
            }
        }

        private void ResetRespNum()
        {
            m_oRespNumMethod.NumberingMethod = ERespondentNumbering.Enum.INTERNAL;
        }

        private void RespNumNavUpdate(NavigationTreeNode node)
        {
            // Shows the display label, or the chosen column name for OTHER.
            node.Status = NumberingMethodToNumberingField(m_oRespNumMethod.NumberingMethod);
        }        
        /// <summary>
        /// Converts NumberingMethod enum to db value
        /// </summary>
        private string NumberingMethodToNumberingField(ERespondentNumbering.Enum eEnum, bool getDBValue = false)
        {
            // getDBValue switches between the column name and the display label, e.g. SEQUENTIAL
            // gives "sys_SequentialRespNum" or "Sequential Assigned Numbers"; OTHER gives the
            // selected column name in both modes.
            switch (eEnum)
            {
                case ERespondentNumbering.Enum.INTERNAL:
                    return getDBValue ? "sys_RespNum" : strInternalNum;
                case ERespondentNumbering.Enum.SEQUENTIAL:
                    return getDBValue ? "sys_SequentialRespNum" : strSequentialNum;
                case ERespondentNumbering.Enum.OTHER:
                {
                    if (m_oRespNumMethod.SelectedItem == null)
                    {
                        // Has side effects: it shows a message and switches the control to
                        // INTERNAL before returning the INTERNAL value.
                        DialogService.Present("Previous respondent numbering column not found. Resetting respondent numbering to Internal Interview Numbers.", "Lighthouse Studio", messageIcon: UserInteractionIcon.None);
                        ResetRespNum();
                        return getDBValue ? "sys_RespNum" : strInternalNum;
                    }

                    return m_oRespNumMethod.SelectedItem.ToString();
                }
                default:
                    // An enum value that is not handled yields an empty string.
                    return "";
            }
        }

        /// <summary>
        /// Converts db value or nice output to the NumberingMethod enum
        /// </summary>
        private static ERespondentNumbering.Enum NumberingFieldToNumberingMethod(string str)
        {
            // Any other string, such as a data column name like "Q1", maps to OTHER.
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

        #region Respondent Filter Page
        private void AddRespondentFilterNode(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            NavigationTreeNode oStartNode = Form.Tree.AddNode("Respondent Filter", "Respondent Filter");
            
            BRASATEC.Desktop.WinForms.Core.MultiPanelPage oPage = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage { Dock = DockStyle.Fill };
            m_oRespFilterCtrl = new RespondentFilterView { Dock = DockStyle.Fill };
            // Seeded with the study-wide FilterManager and the exercise's current filter list.
            m_oRespFilterCtrl.Initialize(EventManager, LicenseManager, DialogService, GlobalVariablesSingleton.Study.FilterManager, ExerciseAna.RespFilter, symbolTable, configuration, DataManager);

            oPage.Controls.Add(m_oRespFilterCtrl);
            Form.Panel.Controls.Add(oPage);

            oStartNode.Panel = oPage;
            oStartNode.Verify += VerifyRespFilter;
            oStartNode.Save += SaveRespFilter;
            oStartNode.Reset = ResetRespFilter;

            oStartNode.NavigationUpdate = RespFilterNavUpdate;
            oStartNode.PropertyBag.Add("helpid", GetHelpId());
            oStartNode.FireNavigationUpdate();
        }

        private void VerifyRespFilter(object sender, EventArgs e)
        {
            // Runs the control's own Save as this page's verify step; nothing here cancels
            // navigation.
            m_oRespFilterCtrl.Save();
        }

        private void SaveRespFilter(object sender, EventArgs args)
        {
            ExerciseAna.RespFilter = m_oRespFilterCtrl.RespFilter;
            // Writes to the study-wide singleton, so the filter manager change reaches beyond this
            // exercise.
            GlobalVariablesSingleton.Study.FilterManager = m_oRespFilterCtrl.FilterManager;
        }

        private void ResetRespFilter()
        {
            // The list is cleared first, and the control is then re-initialized with its own
            // filter manager and the now empty list.
            m_oRespFilterCtrl.RespFilter.Clear();
            m_oRespFilterCtrl.Initialize(EventManager, LicenseManager, DialogService, m_oRespFilterCtrl.FilterManager, m_oRespFilterCtrl.RespFilter, AnalysisSymbolTable, AnalysisConfiguration, DataManager);
        }

        private void RespFilterNavUpdate(NavigationTreeNode node)
        {
            node.Status = m_oRespFilterCtrl.RespFilter.Count > 0 ? "Filtered" : "Include All Respondents";
        }
        #endregion

        #region Constraints Page

        private void AddConstraintsNode()
        {
            // Only the HB variant has a constraints page.
            if (m_enumSettings == AnalysisSettingsEnum.ACA_HB)
            {
                var oStartNode = Form.Tree.AddNode("Constraints", "Constraints");
                var oPage = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage { Dock = DockStyle.Fill };
                // The constrained attribute indices are copied into a new list, so edits in the
                // control reach the settings only through SaveConstraints.
                m_oAcaConstraintsCtrl = new AcaHbConstraintsControl
                {
                    Dock = DockStyle.Fill,
                    ConstrainedAtts = new List<int>(ExerciseAna.AcaHbSettings.GetConstrainedAtts(Exercise.AttManager)),
                    AttManager = Exercise.AttManager
                };

                oPage.Controls.Add(m_oAcaConstraintsCtrl);
                Form.Panel.Controls.Add(oPage);

                oStartNode.Panel = oPage;
                oStartNode.Verify += VerifyConstraints;
                // The lambda drops the event arguments so SaveConstraints can also be called
                // directly from the status update.
                oStartNode.Save += (a, b) => SaveConstraints();
                oStartNode.Reset = ResetConstraints;

                oStartNode.NavigationUpdate = ConstraintsNavUpdate;
                oStartNode.PropertyBag.Add("helpid", GetHelpId());
                oStartNode.FireNavigationUpdate();
            }
        }

        private void VerifyConstraints(object sender, EventArgs e)
        {
        }

        private void SaveConstraints()
        {
            m_oAcaConstraintsCtrl.Save();
            ExerciseAna.AcaHbSettings.SetConstrainedAtts(m_oAcaConstraintsCtrl.ConstrainedAtts, Exercise.AttManager);
        }

        private void ResetConstraints()
        {
            m_oAcaConstraintsCtrl.Reset();
        }

        private void ConstraintsNavUpdate(NavigationTreeNode node)
        {
            // Refreshing the status also saves the control's constraints into the settings, and
            // the count is then taken from those saved settings.
            SaveConstraints();

            string strStatus = "";
            int nConstrained = ExerciseAna.AcaHbSettings.GetConstrainedAtts(Exercise.AttManager).Count();
            // Example: with 5 attributes, 5 constrained gives "All attributes constrained.", 1
            // gives "There is 1 constraint." and 3 gives "There are 3 constraints."; with 0
            // attributes the first branch wins.
            if (nConstrained == Exercise.AttManager.Count)
            {
                strStatus = "All attributes constrained.";
            }
            else if (nConstrained == 0)
            {
                strStatus = "There are no constraints.";
            }
            else if (nConstrained == 1)
            {
                strStatus = "There is 1 constraint.";
            }
            else
            {
                strStatus = "There are " + nConstrained.ToString() + " constraints.";
            }

            node.Status = strStatus;
        }
        #endregion

        #region HB Estimation Settings

        private void AddHBSettingsNode()
        {
            if (m_enumSettings == AnalysisSettingsEnum.ACA_HB)
            {
                var oStartNode = Form.Tree.AddNode("Estimation Settings", "Estimation Settings");
                var oPage = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
                // The control receives the shared ExerciseAna object itself, so its Save writes
                // straight into the settings being edited.
                m_oAcaHbSettingsControl = new AcaHbSettingsControl(DialogService)
                {
                    ExerciseAna = ExerciseAna
                };

                oPage.Controls.Add(m_oAcaHbSettingsControl);
                Form.Panel.Controls.Add(oPage);

                oStartNode.Panel = oPage;
                oStartNode.Verify += VerifyHbEstimationSettings;
                oStartNode.Save += SaveHbEstimationSettings;
                oStartNode.Reset = ResetHbEstimationSettings;

                oStartNode.NavigationUpdate = HbEstimationSettingsNavUpdate;
                // Fixed help id; GetHelpId would give a different id for HB.
                oStartNode.PropertyBag.Add("helpid", "HID_WEB_CALCULATE_ACA");
                oStartNode.FireNavigationUpdate();
            }
        }

        private void VerifyHbEstimationSettings(object sender, TreeViewCancelEventArgs e)
        {
            // A failed check cancels navigation away from the page.
            if (!m_oAcaHbSettingsControl.Verify())
            {
                e.Cancel = true;
            }
        }

        private void SaveHbEstimationSettings(object obj, EventArgs args)
        {
            m_oAcaHbSettingsControl.Save();
        }

        private void HbEstimationSettingsNavUpdate(NavigationTreeNode node)
        {
            node.Status = m_oAcaHbSettingsControl.IsModified() ? "Modified" : "Default";
        }

        private void ResetHbEstimationSettings()
        {
            m_oAcaHbSettingsControl.Reset();
        }

        #endregion

        #region File Bloat Options

        private void AddFileBloatOptionsNode()
        {
            // The analyzer is used here only to list the output file options that are available
            // for the chosen variant.
            Analyzer oAnalyzer = null;
            NavigationTreeNode oStartNode;
            PanelPageFileBloatOptions oPage;

            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    oAnalyzer = new AcaHbAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    oAnalyzer = new AcaOlsAnalyzer(DialogService, LicenseManager, DataManager, EventManager);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Utility options are offered only when the settings generate utilities; otherwise
            // both the available and the selected lists are empty.
            var vm = new FileBloatOptionsViewModel(
                GetAnalysisFileOptionsHeaderText(m_enumSettings),
                oAnalyzer.GetAvailableReportFileOptions(),
                ExerciseAna.GeneratesUtilities(m_enumSettings) ? oAnalyzer.GetAvailableUtilityFileOptions(syntaxOnly: true) : new ObservableCollection<UtilityFileOptions>(),
                oAnalyzer.GetAvailableMiscFileOptions());
            var selectedReportOptions = GetSelectedReportFileOptions();
            var selectedUtilityOptions = ExerciseAna.GeneratesUtilities(m_enumSettings) ? GetSelectedUtilityFileOptions() : new ObservableCollection<UtilityFileOptions>();
            var selectedMiscOptions = GetSelectedMiscFileOptions();

            // No page is added when the analyzer offers no misc options, even if report or utility
            // options exist.
            if (vm.MiscOptions.Count == 0)
            {
                return;
            }

            oStartNode = Form.Tree.AddNode("Advanced Output Options", "Advanced Output Options");

            // check all that are selected
            foreach (var option in vm.ReportOptions.Where(option => selectedReportOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }
            foreach (var option in vm.UtilityOptions.Where(option => selectedUtilityOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }
            foreach (var option in vm.MiscOptions.Where(option => selectedMiscOptions.IndexOf(v => v.ToDescription() == option.Name) != -1))
            {
                option.IsChecked = true;
            }

            oPage = new PanelPageFileBloatOptions(vm)
            {
                Dock = DockStyle.Fill
            };
            Form.Panel.Controls.Add(oPage);

            oStartNode.Panel = oPage;
            // This page has no validation.
            oStartNode.Verify += (sender, args) => { };
            oStartNode.Reset = () =>
            {
                ResetFileBloatOptions(vm);
            };
            oStartNode.Save += (a, b) =>
            {
                SaveFileBloatOptions(vm);
            };
            // Example: 2 checked report options and 1 misc option give "3 files", exactly one
            // gives "1 file", and none gives "Default".
            oStartNode.NavigationUpdate = treeNode =>
            {
                int checkedOptionsCount = vm.ReportOptions.Count(v => v.IsChecked)
                    + vm.MiscOptions.Count(v => v.IsChecked)
                    + vm.UtilityOptions.Count(v => v.IsChecked);
                string plural = checkedOptionsCount == 1 ? "" : "s";
                treeNode.Status = checkedOptionsCount == 0 ? "Default" : $"{checkedOptionsCount} file{plural}";
            };
            oStartNode.PropertyBag.Add("helpid", GetHelpId());
            oStartNode.FireNavigationUpdate();
        }

        /// <summary>
        /// The reverse of the matching in AddFileBloatOptionsNode: checked option names are turned
        /// back into enum values with FromDescription, so each Name must be a description of its
        /// enum.
        /// </summary>
        private void SaveFileBloatOptions(FileBloatOptionsViewModel vm)
        {
            // Save the results
            var selectedReportOptions = new ObservableCollection<ReportFileOptions>(
                vm.ReportOptions
                    .Where(v => v.IsChecked)
                    .Select(v => v.Name.FromDescription<ReportFileOptions>())
            );
            var selectedUtilityOptions = new ObservableCollection<UtilityFileOptions>(
                vm.UtilityOptions
                    .Where(v => v.IsChecked)
                    .Select(v => v.Name.FromDescription<UtilityFileOptions>())
            );
            var selectedMiscOptions = new ObservableCollection<MiscFileOptions>(
                vm.MiscOptions
                    .Where(v => v.IsChecked)
                    .Select(v => v.Name.FromDescription<MiscFileOptions>())
            );
            // HB settings keep these lists inside AcaHbSettings, while OLS keeps them directly on
            // the exercise settings; the getters below read from the same places.
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    ExerciseAna.AcaHbSettings.FileWriteReportOptions = selectedReportOptions;
                    ExerciseAna.AcaHbSettings.FileWriteUtilityOptions = selectedUtilityOptions;
                    ExerciseAna.AcaHbSettings.FileWriteMiscOptions = selectedMiscOptions;
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    ExerciseAna.SelectedOlsFileWriteReportOptions = selectedReportOptions;
                    ExerciseAna.SelectedOlsFileWriteUtilityOptions = selectedUtilityOptions;
                    ExerciseAna.SelectedOlsFileWriteMiscOptions = selectedMiscOptions;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only the view model is changed; the stored settings change when Save runs.
        /// </summary>
        private void ResetFileBloatOptions(FileBloatOptionsViewModel vm)
        {
            // uncheck everything
            foreach (var option in vm.ReportOptions)
            {
                option.IsChecked = false;
            }
            foreach (var option in vm.UtilityOptions)
            {
                option.IsChecked = false;
            }
            foreach (var option in vm.MiscOptions)
            {
                option.IsChecked = false;
            }
        }

        /// <summary>
        /// Reads from the same place that SaveFileBloatOptions writes the misc options to.
        /// </summary>
        private ObservableCollection<MiscFileOptions> GetSelectedMiscFileOptions()
        {
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    return ExerciseAna.AcaHbSettings.FileWriteMiscOptions;
                case AnalysisSettingsEnum.ACA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteMiscOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        private ObservableCollection<ReportFileOptions> GetSelectedReportFileOptions()
        {
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    return ExerciseAna.AcaHbSettings.FileWriteReportOptions;
                case AnalysisSettingsEnum.ACA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteReportOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        private ObservableCollection<UtilityFileOptions> GetSelectedUtilityFileOptions()
        {
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    return ExerciseAna.AcaHbSettings.FileWriteUtilityOptions;
                case AnalysisSettingsEnum.ACA_OLS:
                    return ExerciseAna.SelectedOlsFileWriteUtilityOptions;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        /// <summary>
        /// A settings kind other than HB or OLS gives an empty help id.
        /// </summary>
        private string GetHelpId()
        {
            var helpId = "";
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    helpId = "HID_WEB_DIFFERACA";
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    helpId = "HID_WEB_CALCULATE_ACA";
                    break;
            }

            return helpId;
        }

        /// <summary>
        /// A settings kind other than HB or OLS leaves the form title as it was.
        /// </summary>
        private void SetFormText()
        {
            switch (m_enumSettings)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    Form.Text = "ACA/HB Settings";
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    Form.Text = "ACA Ordinary Least Squares Settings";
                    break;
            }
        }

        /// <summary>
        /// When Init calls this, the first node has just been selected, so a passing check
        /// refreshes that node's status.
        /// </summary>
        private void Tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Do validation of the current node
            if (Form.Tree.VerifySelectedNode())
            {
                // Update the node being navigated to.
                Form.Tree.SelectedNavigationNode?.FireNavigationUpdate();
            }
            else
            {
                // the form should not continue the selection because CurrentNode failed validation
                e.Cancel = true;
            }
        }
    }
}
