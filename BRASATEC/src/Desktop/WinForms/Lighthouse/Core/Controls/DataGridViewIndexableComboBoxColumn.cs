using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class DataGridViewIndexableComboBoxColumn : DataGridViewComboBoxColumn
  {
    /// <summary>Initializes a new instance of the <see cref="DataGridViewIndexableComboBoxColumn"/> class.</summary>
    public DataGridViewIndexableComboBoxColumn() => this.CellTemplate = (DataGridViewCell) new DataGridViewIndexableComboBoxCell();

    /// <summary>Adds the item with the index being the value.</summary>
    /// <param name="item">The item.</param>
    public int AddIndexableItem(string item) => ((DataGridViewIndexableComboBoxCell) this.CellTemplate).AddIndexableItem(item);

    /// <summary>Adds the range of items with the index being the value.</summary>
    /// <param name="items">The items.</param>
    public void AddIndexableRange(params string[] items) => ((DataGridViewIndexableComboBoxCell) this.CellTemplate).AddIndexableRange(items);
  }
}
