/*
 * ListViewEx greys out every subitem while the list is disabled and restores the default colours
 * when it is enabled again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
  [ExcludeFromCodeCoverage]
  public class ListViewEx : ListView
  {
    public ListViewEx()
    {
      EnabledChanged += CtrlListViewEx_EnabledChanged;
    }

    private void CtrlListViewEx_EnabledChanged(object sender, System.EventArgs e)
    {
      if (Enabled)
      {
        // ResetStyle clears any per-subitem colours, including ones set before the list was
        // disabled, so those are not brought back.
        foreach (ListViewItem item in Items)
          foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            subItem.ResetStyle();
      }
      else
      {
        foreach (ListViewItem item in Items)
          foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
          {
            // These colours apply only to items present now. Items added while the list is
            // disabled keep their normal colours.
            subItem.BackColor = SystemColors.Control;
            subItem.ForeColor = SystemColors.InactiveCaptionText;
          }
      }
    }
  }
}
