/*
 * Shows a project's notes as rich text and writes the full RTF back to the project on every
 * change; call Initialize before any editing.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public partial class ProjectNotesView : UserControl
    {
        private IProject _project;

        public ProjectNotesView()
        {
            InitializeComponent();
        }

        public void Initialize(IProject project)
        {
            // Assigned before loading, because setting Rtf raises TextChanged, which writes
            // through _project.
            _project = project;
            richTextBoxNotes.Rtf = project.GetNotes();
        }

        private void RichTextBoxNotes_TextChanged(object sender, EventArgs e)
        {
            _project.SetNotes(richTextBoxNotes.Rtf);
        }
    }
}
