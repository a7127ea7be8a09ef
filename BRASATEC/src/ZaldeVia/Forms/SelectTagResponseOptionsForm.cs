/*
 * Asks how many response options to use, starting from "4". The text box's key filter limits
 * typing, and OK copies its text into Response before closing with DialogResult.OK. GetControls
 * wraps the form and three controls under fixed names.
 */
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SelectTagResponseOptionsForm : Form, IJintControlProviderForm
    {
        public string Response { get; private set; }

        public SelectTagResponseOptionsForm()
        {
            InitializeComponent();
        }

        private void txtResponseOptions_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace still pass. char.IsNumber also admits non-ASCII
            // numeric characters.
            if (!char.IsControl(e.KeyChar) && !char.IsNumber(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Kept as unparsed text, so it can be empty if the box was cleared.
            Response = txtResponseOptions.Text;
            DialogResult = DialogResult.OK;
        }

        #region IJintControlProvider

        /// <summary>
        /// Yields lazily, so the wrappers are created only as the caller enumerates.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormSelectTagResponseOptions");
            yield return new JintWinFormsTextBox(txtResponseOptions, "TextBoxResponseOptions");
            yield return new JintWinFormsButton(btOK, "ButtonOK");
            yield return new JintWinFormsButton(btCancel, "ButtonCancel");
        }

        #endregion
    }
}
