/*
 * Dialog for choosing to import or export a CBC design and which task kinds to include. The caller
 * reads Import or Export, plus the four checkbox-backed properties, after the dialog returns. The
 * Close button leaves both flags false. F1 and the help button open the same help topic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[ExcludeFromCodeCoverage]
public partial class CbcImportExportDesignForm : Form
{
    //
    // Constructors
    //

    public CbcImportExportDesignForm()
    {
        InitializeComponent();
    }

    //
    // Public Properties
    //

    public bool Import { get; private set; }

    /// <summary>
    /// Passes straight through to the checkbox, so a value set before showing the dialog becomes
    /// the initial state (the designer default is checked).
    /// </summary>
    public bool ImportRandomTasks
    {
        get { return _importRandomTasksCheckBox.Checked; }
        set { _importRandomTasksCheckBox.Checked = value; }
    }

    public bool ImportFixedTasks
    {
        get { return _importFixedTasksCheckBox.Checked; }
        set { _importFixedTasksCheckBox.Checked = value; }
    }

    public bool Export { get; private set; }

    public bool ExportRandomTasks
    {
        get { return _exportRandomTasksCheckBox.Checked; }
        set { _exportRandomTasksCheckBox.Checked = value; }
    }

    public bool ExportFixedTasks
    {
        get { return _exportFixedTasksCheckBox.Checked; }
        set { _exportFixedTasksCheckBox.Checked = value; }
    }

    //
    // Event Handlers
    //

    private void CbcImportExportDesignForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        HelpButton_Click(sender, hlpevent);
        // Marks the request as handled so it does not go on to the parent control's help handling.
        hlpevent.Handled = true;
    }

    private void HelpButton_Click(object sender, System.EventArgs e)
    {
        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("importing-exporting-cbc-designs");
    }

    private void ImportDesignButton_Click(object sender, System.EventArgs e)
    {
        // The flag is set before closing so the caller can read it once the dialog has returned.
        Import = true;
        Close();
    }

    private void ExportDesignButton_Click(object sender, System.EventArgs e)
    {
        Export = true;
        Close();
    }
}
