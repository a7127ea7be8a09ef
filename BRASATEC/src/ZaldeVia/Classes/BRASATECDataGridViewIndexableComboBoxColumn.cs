using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    // this is a ComboBox column that has indexable items (up to as many items as there are integers available)
    // Each item name is matched with an integer, which is what will be saved.  This allows item names
    // that are duplicates of each other.
    public class DataGridViewIndexableComboBoxCell : DataGridViewComboBoxCell
    {
        public DataGridViewIndexableComboBoxCell()
        {
            // Items are KeyValuePair<string, int>, so the name is displayed and the int becomes
            // the cell's value.
            this.DisplayMember = "Key";
            this.ValueMember = "Value";
        }
        public int AddIndexableItem(string item)
        {
            // The index is the item count before adding. "Yes", "No", "Yes" therefore get 0, 1, 2,
            // and the duplicate names stay distinct.
            int index = this.Items.Count;
            return this.Items.Add(new KeyValuePair<string, int>(item, index));
        }
        public void AddIndexableRange(params string[] items)
        {
            foreach (string item in items)
            {
                this.AddIndexableItem(item);
            }
        }
    }
    public class DataGridViewIndexableComboBoxColumn : DataGridViewComboBoxColumn
    {
        public DataGridViewIndexableComboBoxColumn()
        {
            this.CellTemplate = new DataGridViewIndexableComboBoxCell();
        }
        public int AddIndexableItem(string item)
        {
            // Items go into the template, which new cells copy.
            return ((DataGridViewIndexableComboBoxCell)this.CellTemplate).AddIndexableItem(item);
        }
        public void AddIndexableRange(params string[] items)
        {
            ((DataGridViewIndexableComboBoxCell)this.CellTemplate).AddIndexableRange(items);
        }
    }

}
