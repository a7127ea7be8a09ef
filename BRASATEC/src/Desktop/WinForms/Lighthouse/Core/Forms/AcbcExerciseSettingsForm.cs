using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// This form is used to edit the ACBC settings.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class AcbcExerciseSettingsForm : Form
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AcbcExerciseSettingsForm"/> class.
        /// </summary>
        public AcbcExerciseSettingsForm()
        {
            InitializeComponent();
        }
        #endregion

        #region  Fields 

        private ILighthouseProject _lighthouseProject;
        #endregion

        #region Properties

        /// <summary>
        /// The exercise being edited; its name also forms the window title.
        /// </summary>
        private AcbcExercise Exercise { get; set; }

        /// <summary>
        /// Gets the ACBC manager.
        /// </summary>
        /// <value>The ACBC manager.</value>
        public AcbcManager AcbcManager { get; private set; }

        /// <summary>
        /// Handed to the settings view unchanged; it is ignored for non-adaptive exercises.
        /// </summary>
        private int PreferredQIdx { get; set; }

        /// <summary>
        /// Gets the help context ID.
        /// </summary>
        /// <value>The help context ID.</value>
        public string HelpContextId { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the specified ACBC manager.
        /// </summary>
        /// <param name="exercise"></param>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="preferredQIdx">Preferred Q# for default new attribute values. Ignored if non-adaptive.</param>
        public void Initialize(AcbcExercise exercise, ILighthouseProject lighthouseProject, int preferredQIdx)
        {
            Exercise = exercise;
            _lighthouseProject = lighthouseProject;
            AcbcManager = lighthouseProject.AcbcManager;
            PreferredQIdx = preferredQIdx;

            Text = @"ACBC Exercise Settings - " + Exercise.Name;

            ctlAcbcSettings.Initialize(Exercise, _lighthouseProject, this.PreferredQIdx);
        }

        /// <summary>
        /// Handles the HelpRequested event of the AcbcExerciseSettingsForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        private void AcbcExerciseSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help is shown only when this form is active, so a help request from a child dialog
            // is not answered here as well.
            if (ActiveForm == this)
            {
                Wpf.Application.HelpProvider.ShowHelpTopic(ctlAcbcSettings.HelpContextId);
                hlpevent.Handled = true;
            }
        }

        private void Rename_Click(object sender, EventArgs e)
        {
            // A temporary question with the exercise's name and the AcbcByo type is used only to
            // reach the rename flow.
            AcbcQuestion tmpQ = new AcbcQuestion() { Name = Exercise.Name, QuestionType = QuestionType.AcbcByo };
            tmpQ.RenameQuestion(_lighthouseProject);
            // The title is read again from Exercise.Name, so it reflects the new name only if
            // RenameQuestion updates the exercise.
            this.Text = @"ACBC Exercise Settings - " + Exercise.Name;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // If the check fails the dialog stays open, nothing is saved and DialogResult is not
            // set.
            if (!Verify())
                return;

            Save();
            // DialogResult is set only after saving, so a caller that gets OK can rely on the
            // settings being written.
            DialogResult = DialogResult.OK;
        }

        private void Save()
        {
            ctlAcbcSettings.Save();
        }

        private bool Verify()
        {
            return ctlAcbcSettings.Verify();
        }
        #endregion
    }
}
