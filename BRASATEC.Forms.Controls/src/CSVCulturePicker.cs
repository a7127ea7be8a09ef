using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Provides a control to choose culture when reading CSV files.
    /// </summary>
    public partial class CSVCulturePicker : UserControl
    {
        /// <summary>
        /// Gets or sets the currently selected culture.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            // Returns null when nothing is selected.
            get { return (CultureInfo)cbCultures.SelectedItem; }
            // The list entry is matched by CultureInfo equality, so an instance with the same name
            // selects it.
            set { cbCultures.SelectedItem = value; }
        }

        /// <summary>
        /// Initializes a culture picker control.
        /// </summary>
        public CSVCulturePicker()
        {
            InitializeComponent();
            // Only specific cultures are listed. The list is sorted by NativeName.
            cbCultures.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
        }

        private void cbCultures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection is cleared, the help text keeps its previous value.
            if (cbCultures.SelectedIndex != -1)
            {
                lblHelp.Text = ExpectedCSVFormat((CultureInfo)cbCultures.SelectedItem);
            }
        }

        /// <summary>
        /// Displays an example of the expected CSV format for the corresponding culture.
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        private string ExpectedCSVFormat(CultureInfo culture)
        {
            var builder = new StringBuilder();
            builder.AppendLine("For this locale, data are written in the following form:");
            // For en-US the sample reads "1, 1.123, 2.234, 3.345, ..."; for de-DE it reads "1;
            // 1,123; 2,234; 3,345; ...".
            var values = new double[] { 1.123, 2.234, 3.345 };
            builder.AppendFormat(culture, "{0}", 1);
            foreach (var v in values)
            {
                builder.AppendFormat(culture, "{0} {1}", culture.TextInfo.ListSeparator, v);
            }
            builder.AppendFormat("{0} ...", culture.TextInfo.ListSeparator);
            return builder.ToString();
        }
    }
}
