/*
 * Modal dialog for picking one variable name from a list. Initialize must run first: it fills the
 * drop-down and preselects a name. OK closes with DialogResult.OK only while an item is selected,
 * and SelectedVariable maps the chosen index back to the list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using static System.Globalization.CultureInfo;
using static System.Windows.Forms.DialogResult;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class MaxDiffMissingItemTreatmentVariableForm : Form
    {
        IList<string> _referenceVariables;

        public MaxDiffMissingItemTreatmentVariableForm()
        {
            InitializeComponent();
        }

        public void Initialize(IList<string> referenceVariables, string selectedVariable = null)
        {
            _referenceVariables = referenceVariables;
            _treatmentVariable.Items.AddRange(_referenceVariables.ToArray());
            var selectedVariableIndex = 0;
            if (!string.IsNullOrEmpty(selectedVariable))
            {
                // If the name is not in the list, IndexOf gives -1 and nothing is selected, so OK
                // then does nothing.
                selectedVariableIndex = referenceVariables.IndexOf(selectedVariable);
            }

            _treatmentVariable.SelectedIndex = selectedVariableIndex;
        }

        /// <summary>
        /// Combo items were added in list order, so the combo index also indexes the list.
        /// </summary>
        public string SelectedVariable => _referenceVariables[_treatmentVariable.SelectedIndex];

        private void Ok_Click(object sender, System.EventArgs e)
        {
            if (_treatmentVariable.SelectedIndex < 0)
            {
                return;
            }

            DialogResult = OK;
            Close();
        }
    }
}
