/*
 * A DataGridView text box column whose new cells are built from a DataGridViewNumericInputCell
 * template.
 */
using System.Windows;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Components;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGridViewNumericInputColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewNumericInputColumn()
        {
            this.CellTemplate = new DataGridViewNumericInputCell();
        }
    }
}
