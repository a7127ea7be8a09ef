/*
 * A modal choice dialog. The caller shows it, then reads Import or Export, of which only the
 * clicked button sets one, along with IgnoreFirstRow. Close returns Cancel with both flags false.
 * F1 and the help button open the same help topic.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Application;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
  [ExcludeFromCodeCoverage]
  public partial class CvaImportExportDesignForm : Form
  {

    #region Constructors

    public CvaImportExportDesignForm()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    public bool Import { get; private set; }
    /// <summary>
    /// Read live from the check box, which starts checked, so query it before the form is disposed.
    /// </summary>
    public bool IgnoreFirstRow => _ignoreFirstRowCheckBox.Checked;
    public bool Export { get; private set; }

    #endregion

    #region Event Handling

    private void CvaImportExportDesignForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      HelpButton_Click(sender, hlpevent);
      // Marking it handled keeps parent controls from also acting on the help request.
      hlpevent.Handled = true;
    }

    private void ImportDesignButton_Click(object sender, EventArgs e)
    {
      Import = true;
      // Setting OK before Close makes ShowDialog return OK to the caller.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void ExportDesignButton_Click(object sender, EventArgs e)
    {
      Export = true;
      DialogResult = DialogResult.OK;
      Close();
    }

    private void HelpButton_Click(object sender, EventArgs e) => HelpProvider.ShowHelpTopic("importing-exporting-cva-designs");

    private void CloseButton_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    #endregion

  }
}
