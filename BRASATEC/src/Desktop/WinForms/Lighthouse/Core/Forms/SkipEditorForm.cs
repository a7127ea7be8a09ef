using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Edits the skips of every question at once: the skip editor view over all the skips of a
    /// question manager. Callers pass a copy of the manager; OK writes the edited skips back into
    /// that copy (QuestionManager), which the caller then takes over.
    /// </summary>
    public class SkipEditorForm : Form
    {
        private SkipEditorView _skipEditorView;
        private Panel _buttonsPanel;
        private Button _okButton;
        private Button _cancelButton;

        public SkipEditorForm()
        {
            InitializeComponent();
        }

        public void Initialize(ILighthouseProject lighthouseProject, IQuestionManager questionManager)
        {
            // Kept so OK writes into the same manager the caller passed. Initialize must run
            // before OK can be clicked, or this is still null.
            QuestionManager = questionManager;
            _skipEditorView.Initialize(string.Empty, lighthouseProject, questionManager.GetSkips(), null);
        }

        public IQuestionManager QuestionManager { get; private set; }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // A failed check keeps the dialog open and leaves the manager untouched.
            if (!_skipEditorView.Verify())
            {
                return;
            }
            // Written before DialogResult, so the manager already holds the new skips when the
            // caller sees OK.
            QuestionManager.SetSkips(_skipEditorView.Skips);
            DialogResult = DialogResult.OK;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            _skipEditorView = new SkipEditorView();
            _buttonsPanel = new Panel();
            _okButton = new Button();
            _cancelButton = new Button();
            _buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _skipEditorView
            // 
            _skipEditorView.Dock = DockStyle.Fill;
            _skipEditorView.Name = "_skipEditorView";
            _skipEditorView.TabIndex = 0;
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
            _okButton.Location = new System.Drawing.Point(584, 8);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 0;
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(OkButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.Location = new System.Drawing.Point(679, 8);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 1;
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // SkipEditorForm
            // 
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(780, 540);
            Controls.Add(_skipEditorView);
            Controls.Add(_buttonsPanel);
            MinimizeBox = false;
            Name = "SkipEditorForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Skip Logic";
            _buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
