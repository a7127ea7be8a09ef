/*
 * A text column whose cells default to DataGridViewMultilineTextBoxCell. The constructor installs
 * that template through the CellTemplate setter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [
    ExcludeFromCodeCoverage,
    DataGridViewColumnDesignTimeVisible(true)
    ]
    public class DataGridViewMultilineTextBoxColumn : DataGridViewTextBoxColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get => base.CellTemplate;
            set
            {
                if ((value != null) && !value.GetType().IsAssignableFrom(typeof(DataGridViewMultilineTextBoxCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewMultilineTextBoxCell");
                }
                base.CellTemplate = value;
            }
        }

        public DataGridViewMultilineTextBoxColumn()
        {
            CellTemplate = new DataGridViewMultilineTextBoxCell();
            // A fill weight of 1 gives this column a small share of the width in Fill mode, next
            // to columns left at the default weight of 100.
            FillWeight = 1f;
        }

        public override object Clone() => (DataGridViewMultilineTextBoxColumn)base.Clone();
    }
}
