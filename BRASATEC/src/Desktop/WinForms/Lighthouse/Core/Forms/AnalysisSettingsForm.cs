/*
 * Hosts a modal editor for one conjoint analysis run's settings, with a navigation tree on the
 * left and a paged panel on the right. After construction, Initialize must be called: it resolves
 * the run's exercise and picks a per-method configuration object that fills the tree and panel
 * pages. Tree selection is gated by per-node verification. On OK, every node is verified and
 * saved. Conflicts with other runs' attribute levels and with existing results are then resolved
 * through dialogs before the form closes. The outcome is exposed through AnalysisModel and
 * SaveAction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.WPF.Windows;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Excluded from coverage because it is a UI form; window placement is persisted through the
    /// SavesWindowStateInfo attribute.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public class AnalysisSettingsForm : Form
    {
        #region Instance Variables

        /// <summary>
        /// Set by Initialize and used later to look up the exercise, read other runs and delete run
        /// data.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Chosen in Initialize from the analysis type; its IsDirty flag decides whether OK marks
        /// results for deletion.
        /// </summary>
        private IAnalysisSettingsFormConfiguration _analysisSettingsFormConfiguration;
        private IExercise _exercise;

        private IContainer components;
        private Button _cancelButton;
        private Button _okButton;
        private MultiPanel _multiPanel;
        private SplitContainer _splitContainer;
        private NavigationTreeView _navigationTreeView;
        private Button _resetDefaultsButton;
        private Label _errorCheckLabel;
        private TableLayoutPanel _mainTableLayoutPanel;

        #endregion

        #region Instance Properties

        /// <summary>
        /// The exercise analysis model associated with the analysis settings..
        /// </summary>
        public IConjointAnalysisModel AnalysisModel { get; private set; }

        /// <summary>
        /// Gets the save action (only applicable if the user selected OK).
        /// </summary>
        public AnalysisSettingsSaveAction SaveAction { get; private set; }

        #endregion

        #region Constructors

        public AnalysisSettingsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Must run before the form is shown, because every handler depends on the fields set here.
        /// Analysis types that none of the arms list throw NotSupportedException, leaving the form
        /// unconfigured.
        /// </summary>
        public void Initialize(IConjointAnalysisModel analysisModel, ILighthouseProject lighthouseProject)
        {
            AnalysisModel = analysisModel;

            _lighthouseProject = lighthouseProject;

            _exercise = _lighthouseProject.GetExerciseById(AnalysisModel.ExerciseType, AnalysisModel.ExerciseId);

            _analysisSettingsFormConfiguration = AnalysisModel.AnalysisType switch
            {
                AnalysisType.AcaHb or AnalysisType.AcaOls => new AcaAnalysisSettingsFormConfiguration(),
                AnalysisType.AcbcHb or AnalysisType.AcbcMonotoneRegression or AnalysisType.AcbcNoneThreshold or AnalysisType.AcbcCounts or AnalysisType.AcbcInteractionSearch => new AcbcAnalysisSettingsFormConfiguration(),
                AnalysisType.CbcCounts or AnalysisType.CbcLogit or AnalysisType.CbcLatentClass or AnalysisType.CbcHb or AnalysisType.CbcInteractionSearch => new CbcAnalysisSettingsFormConfiguration(),
                AnalysisType.CvaHb or AnalysisType.CvaOls or AnalysisType.CvaMonotoneRegression => new CvaAnalysisSettingsFormConfiguration(),
                AnalysisType.MaxDiffHb or AnalysisType.MaxDiffCounts or AnalysisType.MaxDiffLogit or AnalysisType.MaxDiffLatentClass => new MaxDiffAnalysisSettingsFormConfiguration(),
                _ => throw new NotSupportedException()
            };

            // The configuration is expected to add the navigation nodes and their pages, wiring
            // each node's verify, save, reset and update callbacks.
            _analysisSettingsFormConfiguration.ConfigureSettingsForm(_lighthouseProject, this, AnalysisModel, _exercise, _navigationTreeView, _multiPanel);
        }

        // Open the help
        private void AnalysisSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Uses the help context of the currently selected node, so F1 opens the topic for the
            // visible page; marking the event handled stops it bubbling further.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_navigationTreeView.SelectedNavigationNode.HelpContextId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Runs before the selection moves. If the page being left fails verification, the change
        /// is cancelled so the user stays on it. Otherwise the page's NavigationUpdate callback
        /// fires before the switch.
        /// </summary>
        private void NavigationTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (_navigationTreeView.VerifySelectedNode())
            {
                _navigationTreeView.SelectedNavigationNode?.NavigationUpdate?.Invoke(_navigationTreeView.SelectedNavigationNode);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void NavigationTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A null node falls back to the first page in the panel's control collection.
            _multiPanel.SelectedPage = e.Node != null ? ((NavigationTreeNode)e.Node).PanelPage : (MultiPanelPage)_multiPanel.Controls[ 0 ];
        }

        private void ResetDefaultsButton_Clicked(object sender, EventArgs e)
        {
            // Only an explicit No aborts; any other result proceeds with the reset.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present("Are you sure you want to reset ALL all settings for this exercise (including shared settings such as task and respondent filters)?", "Lighthouse Studio", UserInteractionOption.YesNo,
                UserInteractionIcon.Question) == UserInteractionResult.No)
            {
                return;
            }

            // Iterates only the root nodes of the tree. Nodes without a Reset callback are
            // skipped, and each reset node is refreshed through NavigationUpdate.
            foreach (NavigationTreeNode node in _navigationTreeView.Nodes.Cast<NavigationTreeNode>())
            {
                if (node.Reset != null)
                {
                    node.Reset();

                    node.NavigationUpdate?.Invoke(node);
                }
            }
        }

        /// <summary>
        /// Leaves the form open on any failed check or a declined dialog; DialogResult is set only
        /// at the end, which closes the modal form.
        /// </summary>
        private async void OkButton_Clicked(object sender, EventArgs e)
        {
            if (!_navigationTreeView.VerifyAllNodes())
            {
                return;
            }

            _navigationTreeView.Save();

            // Read after Save, so the dirty flag reflects the values just written.
            SaveAction = _analysisSettingsFormConfiguration.IsDirty ? AnalysisSettingsSaveAction.DeleteResults : AnalysisSettingsSaveAction.NothingChanged;
            //
            // Does this run have an attribute table that is incompatible with the one from other runs?
            // If so, ask the user which one it should be and delete all runs with incompatible levels
            //
            var analysisModelAttributeModel = AnalysisModel.GetAttributeModel();

            // A null list of runs yields null. Otherwise this takes the first other run (by Id)
            // whose levels clash with this run's; the extra flag is true only for ACBC analysis
            // types.
            var incompatibleRun = _lighthouseProject.DataManager.ReadRunsForExercise(_exercise.Name)?.FirstOrDefault(x => x.Id != AnalysisModel.Id && analysisModelAttributeModel.HasIncompatibleLevelValues(x.GetAttributeModel(), AnalysisModel.AnalysisType.ToExerciseType().GetValueOrDefault() == ExerciseType.Acbc));
            if (incompatibleRun != null)
            {
                var chooseLevelValuesViewModel = new ChooseLevelValuesViewModel(AnalysisModel, incompatibleRun);
                var chooseLevelValuesWindow = new ChooseLevelValuesWindow { DataContext = chooseLevelValuesViewModel };
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(chooseLevelValuesWindow, true);
                // The dialog result is a nullable bool, so both false and null return without
                // closing.
                if (result == true)
                {
                    // Whichever run the user keeps wins. When this run is kept, the other run
                    // takes this run's attribute table and its stored data is deleted. When the
                    // other run is kept, this run adopts its table. A name matching neither run
                    // changes nothing.
                    if (chooseLevelValuesViewModel.SelectedRunName == AnalysisModel.Name)
                    {
                        incompatibleRun.UpdateAttributeTable(analysisModelAttributeModel, true);

                        // ConfigureAwait(true) resumes on the UI thread, which the later dialog
                        // and the DialogResult assignment require.
                        await _lighthouseProject.DataManager.DeleteAnalysisRunData(incompatibleRun, true).ConfigureAwait(true);
                    }
                    else if (chooseLevelValuesViewModel.SelectedRunName == incompatibleRun.Name)
                    {
                        AnalysisModel.UpdateAttributeTable(incompatibleRun.GetAttributeModel(), true);
                    }
                }
                else
                {
                    return;
                }
            }

            // Asks only when settings changed and a "report" output already exists for this run.
            if (SaveAction == AnalysisSettingsSaveAction.DeleteResults && _lighthouseProject.DataManager.ReadOutputFile(AnalysisModel, "report") != null)
            {
                var message = "Changes have been detected in the settings for this analysis run. This analysis run has results, such as reports and utilities. How would you like to proceed?";
                // The return value is the index of the chosen button. For example, 0 keeps
                // DeleteResults, 1 switches to Duplicate, and 2 (Cancel) returns with the form
                // still open.
                switch (LighthouseApplicationSingleton.Instance.DialogService.Present(message, Text, AnalysisSettingsSaveAction.DeleteResults.ToDescription(), AnalysisSettingsSaveAction.Duplicate.ToDescription(), AnalysisSettingsSaveAction.Cancel.ToDescription()))
                {
                    case 1:
                        SaveAction = AnalysisSettingsSaveAction.Duplicate;
                        break;
                    case 2:
                        return;
                }
            }

            DialogResult = DialogResult.OK;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // SaveAction is set before DialogResult so callers see Cancel once the form closes.
            SaveAction = AnalysisSettingsSaveAction.Cancel;

            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-row, four-column table: the split container spans all four columns in the
        /// first row, and the second row holds Restore Defaults, the warning label, OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _cancelButton = new Button();
            _okButton = new Button();
            _multiPanel = new MultiPanel();
            _splitContainer = new SplitContainer();
            _navigationTreeView = new NavigationTreeView(components);
            _resetDefaultsButton = new Button();
            _errorCheckLabel = new Label();
            _mainTableLayoutPanel = new TableLayoutPanel();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _cancelButton
            //
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(689, 523);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;
            //
            // _okButton
            //
            _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _okButton.Location = new Point(608, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(75, 25);
            _okButton.TabIndex = 3;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Clicked;
            //
            // _multiPanel
            //
            _multiPanel.Dock = DockStyle.Fill;
            _multiPanel.Location = new Point(0, 0);
            _multiPanel.Name = "_multiPanel";
            _multiPanel.Padding = new Padding(10);
            _multiPanel.Size = new Size(559, 507);
            _multiPanel.TabIndex = 0;
            //
            // _splitContainer
            //
            _mainTableLayoutPanel.SetColumnSpan(_splitContainer, 4);
            _splitContainer.Dock = DockStyle.Fill;
            _splitContainer.FixedPanel = FixedPanel.Panel1;
            _splitContainer.Location = new Point(3, 3);
            _splitContainer.Margin = new Padding(3, 3, 3, 10);
            _splitContainer.Name = "_splitContainer";
            _splitContainer.Panel1.Controls.Add(_navigationTreeView);
            _splitContainer.Panel2.Controls.Add(_multiPanel);
            _splitContainer.Size = new Size(768, 507);
            _splitContainer.SplitterDistance = 205;
            _splitContainer.TabIndex = 5;
            //
            // _navigationTreeView
            //
            _navigationTreeView.Dock = DockStyle.Fill;
            _navigationTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            _navigationTreeView.FullRowSelect = true;
            _navigationTreeView.HideSelection = false;
            _navigationTreeView.ItemHeight = 28;
            _navigationTreeView.Location = new Point(0, 0);
            _navigationTreeView.Name = "_navigationTreeView";
            _navigationTreeView.ShowLines = false;
            _navigationTreeView.ShowRootLines = false;
            _navigationTreeView.Size = new Size(205, 507);
            _navigationTreeView.TabIndex = 0;
            _navigationTreeView.BeforeSelect += NavigationTreeView_BeforeSelect;
            _navigationTreeView.AfterSelect += NavigationTreeView_AfterSelect;
            //
            // _resetDefaultsButton
            //
            _resetDefaultsButton.AutoSize = true;
            _resetDefaultsButton.Location = new Point(3, 523);
            _resetDefaultsButton.Name = "_resetDefaultsButton";
            _resetDefaultsButton.Size = new Size(96, 25);
            _resetDefaultsButton.TabIndex = 1;
            _resetDefaultsButton.Text = "Restore Defaults";
            _resetDefaultsButton.UseVisualStyleBackColor = true;
            _resetDefaultsButton.Click += ResetDefaultsButton_Clicked;
            //
            // _errorCheckLabel
            //
            _errorCheckLabel.Dock = DockStyle.Fill;
            _errorCheckLabel.ForeColor = Color.DarkRed;
            _errorCheckLabel.Location = new Point(105, 520);
            _errorCheckLabel.Name = "_errorCheckLabel";
            _errorCheckLabel.Size = new Size(497, 31);
            _errorCheckLabel.TabIndex = 2;
            _errorCheckLabel.Text = "Clicking OK will delete the existing utilities and reports associated with this utility run.";
            _errorCheckLabel.TextAlign = ContentAlignment.MiddleRight;
            _errorCheckLabel.Visible = false;
            //
            // _mainTableLayoutPanel
            //
            _mainTableLayoutPanel.BackColor = Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 4;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_splitContainer, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 3, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 2, 1);
            _mainTableLayoutPanel.Controls.Add(_errorCheckLabel, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_resetDefaultsButton, 0, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(774, 551);
            _mainTableLayoutPanel.TabIndex = 0;
            //
            // AnalysisSettingsForm
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(784, 561);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new Size(800, 600);
            Name = "AnalysisSettingsForm";
            Padding = new Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Analysis Settings";
            HelpRequested += AnalysisSettingsForm_HelpRequested;
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
