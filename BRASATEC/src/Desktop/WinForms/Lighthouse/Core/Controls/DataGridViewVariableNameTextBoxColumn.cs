using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  [DataGridViewColumnDesignTimeVisible(true)]
  public class DataGridViewVariableNameTextBoxColumn : DataGridViewTextBoxColumn
  {
    public DataGridViewVariableNameTextBoxColumn()
    {
      this.CellTemplate = (DataGridViewCell) new DataGridViewVariableNameTextBoxCell();
      // The cell's SetValue and the editing control both read this limit. It is kept on the cell
      // template, so it is set after the template is in place.
      this.MaxInputLength = 24;
      // In Fill mode, width is shared out in proportion to FillWeight (default 100), so this
      // column gets a small share.
      this.FillWeight = 1f;
    }

    public override DataGridViewCell CellTemplate
    {
      get => base.CellTemplate;
      set
      {
        if (value != null && !value.GetType().IsAssignableFrom(typeof (DataGridViewVariableNameTextBoxCell)))
          throw new InvalidCastException("Must be a DataGridViewVariableNameTextBoxCell");
        base.CellTemplate = value;
      }
    }
  }
}
