/*
 * Lets the user choose to import or export a CVA design, then closes so the caller can read that
 * choice from the Export, Import and IgnoreFirstRow properties. The Load handler resets those
 * flags each time the form is shown. Each action button sets its flag before closing, and Cancel
 * closes with both flags still false. GetControls exposes the controls under fixed names for Jint
 * scripting.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Windows.Application;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.ZaldeVia.Forms
{
  public partial class CvaImportExportDesignForm : Form, IJintControlProviderForm
  {
    public string HelpContextId { get; set; }

    public bool Export { get; private set; }
    public bool IgnoreFirstRow { get; private set; }
    public bool Import { get; private set; }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    private void cmdHelp_Click(object sender, System.EventArgs e)
    {
      HelpProvider.ShowHelpTopic(HelpContextId);
    }

    private void cmdImportDesign_Click(object sender, System.EventArgs e)
    {
      Import = true;
      // The checkbox is read only on import; after export or cancel, IgnoreFirstRow keeps the true
      // set on load.
      IgnoreFirstRow = chkIgnoreFirstRow.Checked;
      Close();
    }

    private void cmdExportDesign_Click(object sender, System.EventArgs e)
    {
      Export = true;
      Close();
    }

    private void dlgCvaImportExportDesign_Load(object sender, System.EventArgs e)
    {
      // Any value assigned before the form loads is replaced here.
      HelpContextId = "HID_WEB_CVA_EXPORTING";

      // default settings
      Export = false;
      IgnoreFirstRow = true;
      Import = false;
    }

    private void dlgCvaImportExportDesign_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      HelpProvider.ShowHelpTopic(HelpContextId);
      // Marking the event handled stops the help request from going on to parent controls.
      hlpevent.Handled = true;
    }

    #region Jint

    public IEnumerable<IJintControl> GetControls()
    {
      yield return new JintWinFormsForm(this, "FormImportExportCvaDesign");
      yield return new JintWinFormsButton(cmdImportDesign, "ButtonImport");
      yield return new JintWinFormsCheckBox(chkIgnoreFirstRow, "CheckboxFirstRow");
      yield return new JintWinFormsButton(cmdExportDesign, "ButtonExport");
      yield return new JintWinFormsButton(cmdHelp, "ButtonHelp");
      yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
    }

    #endregion

    #region Constructors

    public CvaImportExportDesignForm()
    {
      InitializeComponent();
      // NOTE: our standard for form width is 425, height doesn't need to standardize
    }

    #endregion
  }
}
