/*
 * Validates values written into a grid cell as variable names and pairs the cell with the
 * variable-name editing control. SetValue checks a string in order: letters and digits only, first
 * character a letter, then length within the owning column's MaxInputLength. It sets ErrorText to
 * the first rule that fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class DataGridViewVariableNameTextBoxCell : DataGridViewTextBoxCell
  {
    public DataGridViewVariableNameTextBoxCell()
    {
    }

    public override Type EditType => typeof (DataGridViewVariableNameTextBoxEditingControl);

    public override Type ValueType => typeof (string);

    public override object DefaultNewRowValue => null;

    protected override bool SetValue(int row, object value)
    {
      string local = value as string;
      if (local != null)
      {
        if (local.Any(x => !char.IsLetterOrDigit(x)))
        {
          this.ErrorText = "Variable names must be alphanumeric (letters and digits only).";
          return false;
        }
        // An empty string passes the character check and is rejected here; "1ab" passes the first
        // check but fails this one.
        if (local.Length == 0 || !char.IsLetter(local[0]))
        {
          this.ErrorText = "Variable names must begin with a letter.";
          return false;
        }
        if (this.OwningColumn is DataGridViewVariableNameTextBoxColumn owningColumn && local.Length > owningColumn.MaxInputLength)
        {
          this.ErrorText = string.Format("Variable names must be less than {0} characters.", owningColumn.MaxInputLength);
          return false;
        }
        this.ErrorText = string.Empty;
        return base.SetValue(row, local);
      }
      // Non-string values, null included, are rejected and ErrorText is left unchanged.
      return false;
    }
  }
}
