/*
 * Lets the user edit one ACA exercise on two tabs, an attributes view and a design settings view,
 * both bound to the same exercise and project by Initialize. The form also serves as the UI
 * configuration for the attributes view and answers it with fixed help ids and flags. OK runs two
 * checks in order: at least two attributes, then the design view's own Verify. Only after both
 * pass does it save through the design view and close with DialogResult.OK. Cancel closes the form
 * without calling Save. Rename refreshes the caption, and F1 help picks a topic from the selected
 * tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Dialog for editing an ACA exercise. It also supplies the attribute and prohibition UI
    /// settings that the embedded attributes view reads.
    /// </summary>
    public class AcaAuthoringSettingsForm : Form, IAttributesUIConfiguration, IProhibitionsUIConfiguration
    {
        /// <summary>
        /// Assigned only in Initialize. The rename handler uses it, so Initialize has to run first.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Used by VerifyProperties to show the attribute-count message.
        /// </summary>
        private IDialogService _dialogService;

        /// <summary>
        /// Disposed in Dispose, but only when it is not null.
        /// </summary>
        private IContainer components;
        private AttributesView _attributesView;
        private AcaExerciseSettingsView _acaExerciseSettingsView;
        private Button _cancelButton;
        private Button _okButton;
        private Button _renameButton;
        private TabPage _attributesTabPage;
        private TabPage _designTabPage;
        private TabControl _tabs;
        private TableLayoutPanel _tableLayoutPanel;

        public AcaAuthoringSettingsForm()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Null until Initialize runs. It is read for the caption, by VerifyProperties and by
        /// Rename.
        /// </summary>
        public AcaExercise Exercise { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before the form is shown, because the button and help handlers use Exercise,
        /// the project and the dialog service. preferredQIdx is passed through to the design view
        /// unchanged.
        /// </summary>
        public void Initialize(AcaExercise exercise, ILighthouseProject lighthouseProject, bool isNewExercise, IDialogService dialogService, int preferredQIdx = -1)
        {
            Exercise = exercise;
            _lighthouseProject = lighthouseProject;
            _dialogService = dialogService;

            // The Rename handler rebuilds the caption with this same prefix.
            Text = @"ACA Exercise Settings - " + Exercise.Name;

            // This form is passed as both UI-configuration arguments, so the properties below
            // control how the attributes view behaves.
            _attributesView.Initialize(Exercise, _lighthouseProject, this, null, this);
            // Only the design view receives isNewExercise and preferredQIdx. The attributes view
            // gets neither.
            _acaExerciseSettingsView.Initialize(Exercise, _lighthouseProject, isNewExercise, preferredQIdx);
        }

        #endregion

        #region  IAttributesUIConfiguration , IProhibitionsUIConfiguration Implementation

        public string HelpIdEditAttribute => "aca-attribute-text";

        public string HelpIdEditLevel => "aca-level-text";

        /// <summary>
        /// Together with the next two values, this tells the attributes view to hide its advanced
        /// and null-level tabs and to forbid prohibiting all levels.
        /// </summary>
        public bool AdvancedTab => false;

        public bool AllowProhibitAllLevels => false;

        public bool NullLevelsTab => false;

        public string ProhibitedPairsTabHelpId => "aca-prohibitions";

        public int MaxConceptsPerTask => 0;

        /// <summary>
        /// Tells the attributes view that changing prohibitions may invalidate the design file.
        /// </summary>
        public bool AllowProhibitionsInvalidateDesignFile => true;

        #endregion

        #region Private methods

        private void AcaAuthoringSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)

        {
            // Indexes follow the designer's tab order: 0 is Attributes and 1 is Design. For any
            // other index the event is left unhandled, so default help handling applies.
            var helpId = _tabs.SelectedIndex switch
            {
                0 => "cva-attributes-and-levels",
                1 => "aca-control-parameters",
                _ => null,
            };

            if (helpId == null)
            {
                return;
            }

            HelpProvider.ShowHelpTopic(helpId);
            // Marking the event handled keeps it from reaching parent help handlers once the topic
            // is shown.
            hlpevent.Handled = true;
        }

        private async void RenameButton_Click(object sender, EventArgs e)
        {
            var q = new AcaQuestion
            {
                Name = Exercise.Name,
                QuestionType = QuestionType.AcaRating
            };

            // The rename operates on a temporary question that only carries the exercise name and
            // type.
            q.RenameQuestion(_lighthouseProject);
            // because the name of the Exercise was changed in the line above - we need to change it here too
            Text = @"ACA Exercise Settings - " + Exercise.Name;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Save runs only after both checks pass. A failed check leaves the dialog open and
            // nothing saved.
            if (VerifyProperties())
            {
                // Save runs before DialogResult is set. A caller that sees OK can rely on the
                // design view having saved.
                _acaExerciseSettingsView.Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Returns true only when both checks pass. On failure it selects the tab that has the
        /// problem and focuses its view.
        /// </summary>
        private bool VerifyProperties()
        {
            // The attribute count is checked before the design settings. The user is taken to the
            // Attributes tab first, even if both tabs have problems.
            if (Exercise.AttManager.Count < 2)
            {
                // For example, with one attribute Count is 1, so tab index 0 (Attributes) is
                // selected before the message appears.
                _tabs.SelectedTab = _tabs.TabPages[0];
                _attributesView.Focus();

                // The message only offers OK. After it closes, the method returns false and the
                // dialog stays open.
                _dialogService.Present(
                    "Not enough attributes have been specified.  Please specify a minimum of 2 attributes.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.None);
                return false;
            }

            // No message is shown here when this check fails; the form only switches to the Design
            // tab.
            if (!_acaExerciseSettingsView.Verify())
            {
                // Index 1 is the Design tab in the designer's order.
                _tabs.SelectedTab = _tabs.TabPages[1];
                _acaExerciseSettingsView.Focus();
                return false;
            }

            return true;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed in every case, even when components is null.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab control spans all three columns of row 0. In row 1, Rename sits in the
        /// stretching column 0, so it stays on the left, and OK and Cancel fill the two auto-sized
        /// columns on the right. ControlBox is off and no AcceptButton or CancelButton is set, so
        /// Enter and Escape are not mapped to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            _cancelButton = new Button();
            _okButton = new Button();
            _renameButton = new Button();
            _tabs = new TabControl();
            _attributesTabPage = new TabPage();
            _attributesView = new AttributesView();
            _designTabPage = new TabPage();
            _acaExerciseSettingsView = new AcaExerciseSettingsView();
            _tableLayoutPanel = new TableLayoutPanel();
            _tabs.SuspendLayout();
            _attributesTabPage.SuspendLayout();
            _designTabPage.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _cancelButton.Location = new Point(675, 523);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;

            _okButton.Location = new Point(580, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;

            _renameButton.Location = new Point(3, 523);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += RenameButton_Click;

            _tableLayoutPanel.SetColumnSpan(_tabs, 3);
            _tabs.Controls.Add(_attributesTabPage);
            _tabs.Controls.Add(_designTabPage);
            _tabs.Dock = DockStyle.Fill;
            _tabs.Location = new Point(3, 3);
            _tabs.Name = "_tabs";
            _tabs.SelectedIndex = 0;
            _tabs.Size = new Size(768, 514);
            _tabs.TabIndex = 0;

            _attributesTabPage.Controls.Add(_attributesView);
            _attributesTabPage.Location = new Point(4, 22);
            _attributesTabPage.Name = "_attributesTabPage";
            _attributesTabPage.Size = new Size(760, 488);
            _attributesTabPage.TabIndex = 0;
            _attributesTabPage.Text = "Attributes";

            _attributesView.Dock = DockStyle.Fill;
            _attributesView.Location = new Point(0, 0);
            _attributesView.Name = "_attributesView";
            _attributesView.Size = new Size(760, 488);
            _attributesView.TabIndex = 0;

            _designTabPage.Controls.Add(_acaExerciseSettingsView);
            _designTabPage.Location = new Point(4, 22);
            _designTabPage.Name = "_designTabPage";
            _designTabPage.Size = new Size(192, 74);
            _designTabPage.TabIndex = 1;
            _designTabPage.Text = "Design";

            _acaExerciseSettingsView.AutoScroll = true;
            _acaExerciseSettingsView.Dock = DockStyle.Fill;
            _acaExerciseSettingsView.Location = new Point(0, 0);
            _acaExerciseSettingsView.Name = "_acaExerciseSettingsView";
            _acaExerciseSettingsView.Size = new Size(192, 74);
            _acaExerciseSettingsView.TabIndex = 0;

            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_tabs, 0, 0);
            _tableLayoutPanel.Controls.Add(_cancelButton, 2, 1);
            _tableLayoutPanel.Controls.Add(_renameButton, 0, 1);
            _tableLayoutPanel.Controls.Add(_okButton, 1, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(774, 551);
            _tableLayoutPanel.TabIndex = 4;

            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(784, 561);
            ControlBox = false;
            Controls.Add(_tableLayoutPanel);
            Name = "AcaAuthoringSettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ACA Exercise Settings";
            HelpRequested += AcaAuthoringSettingsForm_HelpRequested;
            _tabs.ResumeLayout(false);
            _attributesTabPage.ResumeLayout(false);
            _designTabPage.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
