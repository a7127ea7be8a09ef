using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class DataGridViewIndexableComboBoxCell : DataGridViewComboBoxCell
  {
    /// <summary>Initializes a new instance of the <see cref="DataGridViewIndexableComboBoxCell"/> class.</summary>
    public DataGridViewIndexableComboBoxCell()
    {
      // These name the KeyValuePair properties, so the cell shows the text and stores the int.
      this.DisplayMember = "Key";
      this.ValueMember = "Value";
    }

    /// <summary>Adds the item with the index being the value.</summary>
    /// <param name="item">The item.</param>
    public int AddIndexableItem(string item)
    {
      // The value is the item count before the add. For example, "Low" then "High" become 0 and 1,
      // and numbering continues from any items already present.
      return this.Items.Add(new KeyValuePair<string, int>(item, this.Items.Count));
    }

    /// <summary>Adds the range of items with the index being the value.</summary>
    /// <param name="items">The items.</param>
    public void AddIndexableRange(params string[] items)
    {
      foreach (string item in items)
        this.AddIndexableItem(item);
    }
  }
}
