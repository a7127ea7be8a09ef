/*
 * Filters keystrokes in the grid's text editor so that typed or pasted variable names follow the
 * same rules the cell's SetValue applies. OnKeyDown checks clipboard text on Ctrl+V or
 * Shift+Insert, then filters by key code. OnKeyPress filters by the typed character. Each rejected
 * case marks the key as suppressed or handled and plays the system beep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class DataGridViewVariableNameTextBoxEditingControl : DataGridViewTextBoxEditingControl
  {
    public DataGridViewVariableNameTextBoxEditingControl()
    {
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // The paste checks run independently, so one paste can beep more than once.
      if (e.Shift && e.KeyCode == Keys.Insert || e.Control && e.KeyCode == Keys.V)
      {
        string local1 = Clipboard.GetDataObject()?.GetData(DataFormats.Text) as string;
        if (!string.IsNullOrEmpty(local1))
        {
          if (((IEnumerable<char>) local1).Any<char>((Func<char, bool>) (x => !char.IsLetterOrDigit(x))))
          {
            e.SuppressKeyPress = true;
            SystemSounds.Beep.Play();
          }
          if (!char.IsLetter(local1[0]))
          {
            e.SuppressKeyPress = true;
            SystemSounds.Beep.Play();
          }
          // The length limit applies only when the current cell's column is a variable-name
          // column.
          if (this.EditingControlDataGridView.CurrentCell.OwningColumn is DataGridViewVariableNameTextBoxColumn owningColumn && local1.Length > owningColumn.MaxInputLength)
          {
            e.SuppressKeyPress = true;
            SystemSounds.Beep.Play();
          }
        }
      }
      // Suppresses keys whose key code is not a letter or digit, other than Backspace and Shift+Insert.
      if (!char.IsLetterOrDigit((char) e.KeyValue) && e.KeyCode != Keys.Back && !(e.Shift && e.KeyCode == Keys.Insert))
      {
        e.SuppressKeyPress = true;
        SystemSounds.Beep.Play();
      }
      base.OnKeyDown(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      DataGridViewVariableNameTextBoxColumn owningColumn = this.EditingControlDataGridView.CurrentCell.OwningColumn as DataGridViewVariableNameTextBoxColumn;
      if (!char.IsControl(e.KeyChar))
      {
        string currentText = this.Text;
        // A digit is refused as the first character, for example typing '7' into an empty box.
        if (currentText.Length == 0 && char.IsDigit(e.KeyChar))
        {
          SystemSounds.Beep.Play();
          e.Handled = true;
        }
        if (currentText.Length > owningColumn.MaxInputLength)
        {
          SystemSounds.Beep.Play();
          e.Handled = true;
        }
      }
      // Other non-letter, non-digit characters are dropped without a beep. Control characters such
      // as Backspace pass through to the base handler.
      if (!char.IsControl(e.KeyChar) && !char.IsLetterOrDigit(e.KeyChar))
        e.Handled = true;
      base.OnKeyPress(e);
    }
  }
}
