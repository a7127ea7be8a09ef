/*
 * A text column for numbers. Its settings are read by the numeric cell when values are stored, by
 * the editing control as keys are typed, and by the grid's paste handling.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [
    ExcludeFromCodeCoverage,
    DataGridViewColumnDesignTimeVisible(true)
    ]
    public class DataGridViewNumericTextBoxColumn : DataGridViewTextBoxColumn
    {
        [
        DefaultValue(true)
        ]
        public bool AllowDecimal { get; set; }

        [
        DefaultValue(true)
        ]
        public bool AllowNegative { get; set; }

        /// <summary>
        /// Provides the decimal separator and negative sign that the editing control accepts. It
        /// defaults to the culture that is current when the column is created.
        /// </summary>
        public CultureInfo Locale { get; set; }

        public override DataGridViewCell CellTemplate
        {
            get => base.CellTemplate;
            set
            {
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewNumericTextBoxCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewNumericTextBoxCell");
                }
                base.CellTemplate = value;
            }
        }

        public DataGridViewNumericTextBoxColumn()
        {
            AllowDecimal = true;
            AllowNegative = true;
            Locale = CultureInfo.CurrentCulture;
            CellTemplate = new DataGridViewNumericTextBoxCell();
            FillWeight = 1f;
        }

        public override object Clone()
        {
            // The base clone does not copy the three settings, so they are copied here by hand.
            // The copy shares the same Locale object.
            DataGridViewNumericTextBoxColumn column = (DataGridViewNumericTextBoxColumn)base.Clone();
            column.AllowDecimal = AllowDecimal;
            column.AllowNegative = AllowNegative;
            column.Locale = Locale;
            return column;
        }
    }
}
