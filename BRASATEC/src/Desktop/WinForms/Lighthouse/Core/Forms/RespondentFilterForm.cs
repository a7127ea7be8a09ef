using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Picks the respondent filters of an export: the respondent filter view of the analysis
    /// settings in a dialog. Callers pass a project clone (the view's Manage Filters edits its
    /// filters) and read RespondentFilters after OK.
    /// </summary>
    public class RespondentFilterForm : Form
    {
        private RespondentFilterView _respondentFilterView;
        private Panel _buttonsPanel;
        private Button _okButton;
        private Button _cancelButton;

        public RespondentFilterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the dialog is shown. The view is filled from this project and these
        /// filters.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, IList<string> respondentFilters)
        {
            _respondentFilterView.Initialize(lighthouseProject, respondentFilters, true);
        }

        /// <summary>
        /// Reads the view directly, so the value means something only after OK.
        /// </summary>
        public IList<string> RespondentFilters => _respondentFilterView.RespondentFilters;

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Save runs before DialogResult so RespondentFilters holds the edits once the caller
            // sees OK.
            _respondentFilterView.Save();
            DialogResult = DialogResult.OK;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Save is not called here.
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            _respondentFilterView = new RespondentFilterView();
            _buttonsPanel = new Panel();
            _okButton = new Button();
            _cancelButton = new Button();
            _buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _respondentFilterView
            // 
            _respondentFilterView.Dock = DockStyle.Fill;
            _respondentFilterView.Name = "_respondentFilterView";
            _respondentFilterView.TabIndex = 0;
            // 
            // _buttonsPanel
            // 
            _buttonsPanel.Controls.Add(_okButton);
            _buttonsPanel.Controls.Add(_cancelButton);
            _buttonsPanel.Dock = DockStyle.Bottom;
            _buttonsPanel.Height = 40;
            _buttonsPanel.Name = "_buttonsPanel";
            // 
            // _okButton
            // 
            _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _okButton.Location = new System.Drawing.Point(404, 8);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 0;
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(OkButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.Location = new System.Drawing.Point(499, 8);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 1;
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // RespondentFilterForm
            // 
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(600, 420);
            Controls.Add(_respondentFilterView);
            Controls.Add(_buttonsPanel);
            MinimizeBox = false;
            Name = "RespondentFilterForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Respondent Filter";
            _buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
