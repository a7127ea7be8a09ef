/*
 * Lets the user edit, for each attribute, the HTML text shown when that attribute has no level to
 * show. The combo box lists every attribute except the summed-price one, so each combo position is
 * mapped back to an attribute index before any read or write. The editor holds one attribute's
 * text at a time. Each selection change first writes the editor back to the previously selected
 * attribute and then loads the new one, and OK writes the current one. Text goes straight into the
 * attribute objects, so Cancel does not undo values already stored by a selection change.
 */
using System;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class ACBCAltSpecMissingLevelTextForm : BRASATECMemoryForm
    {
        /// <summary>
        /// Attribute index (not combo position) whose text is in the editor. It is -1 until the
        /// first selection, so nothing is written back then.
        /// </summary>
        private int LastIdxSelected = -1;

        public ACBCAltSpecMissingLevelTextForm()
        {
            InitializeComponent();
            // -1 means no summed-price attribute was found, so combo positions need no shifting.
            SummedPriceAttIdx = -1;
        }

        public AttributeListManager AttributeListManager { get; set; }

        public ListManager ListManager { get; set; }

        private int SummedPriceAttIdx { get; set; }

        /// <summary>
        /// Converts a combo position to an attribute index by stepping over the skipped
        /// summed-price attribute. Example: with summed price at index 2, position 1 gives 1 and
        /// position 2 gives 3.
        /// </summary>
        private int GetSelectedIdxAdjustedForPriceMissing()
        {
            if (SummedPriceAttIdx == -1 || SummedPriceAttIdx > cboAttributes.SelectedIndex)
            {
                return cboAttributes.SelectedIndex;
            }
            return (cboAttributes.SelectedIndex + 1);
        }

        private void ACBCAltSpecMissingLevelTextForm_Load(object sender, EventArgs e)
        {
            PredefinedList list = ListManager.GetParentListByName(AttributeListManager.AttributeListName);

            for (int i = 0; i < list.Count; i++)
            {
                if (AttributeListManager.Attributes[i].AttributeType != AcbcAttributeType.SummedPrice)
                {
                    cboAttributes.Items.Add(list[i].FriendlyLabelOrDisplayTextIfNone);
                }
                else
                {
                    SummedPriceAttIdx = i;
                }
            }
            // Needs at least one listed item. Setting the index fires SelectedIndexChanged, which
            // loads the first attribute's text.
            cboAttributes.SelectedIndex = 0;
        }

        private void cboAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            IAcbcAttribute attribute;
            // Saves the outgoing attribute before LastIdxSelected is overwritten below; reversing
            // the order would lose the edit.
            if (LastIdxSelected != -1)
            {
                attribute = AttributeListManager.Attributes[LastIdxSelected];
                if (attribute.AttributeType != AcbcAttributeType.Placeholder)
                {
                    ((AcbcAttribute)attribute).MissingLevelText = txtMissingAttText.Text;
                }
            }

            LastIdxSelected = GetSelectedIdxAdjustedForPriceMissing();
            attribute = AttributeListManager.Attributes[LastIdxSelected];

            if (attribute.AttributeType != AcbcAttributeType.Placeholder)
            {
                AcbcAttribute acbcAttribute = (AcbcAttribute)attribute;
                txtMissingAttText.Text = acbcAttribute.MissingLevelText;
                txtMissingAttText.Enabled = true;
                cmdMissingAttText.Enabled = true;
            }
            else
            {
                // Placeholder attributes have no levels, so the editor is cleared and locked and
                // nothing is stored for them.
                txtMissingAttText.Enabled = false;
                cmdMissingAttText.Enabled = false;
                txtMissingAttText.Text = "";
                MessageBox.Show(this, "The selected attribute does not have any levels defined.  Missing level text is not applicable.  Select a level list on the Attributes tab if this was not intentional.",
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdMissingAttText_Click(object sender, EventArgs e)
        {
            using (SyntaxEditorForm f = new SyntaxEditorForm())
            {
                f.HtmlToolBar = true;
                f.EditText = txtMissingAttText.Text;
                f.Language = GlobalVariablesSingleton.HtmlLanguage;

                // The editor text changes only when the HTML editor dialog returns OK.
                if (JintMethods.ShowDialog(f, null) == DialogResult.OK)
                {
                    txtMissingAttText.Text = f.EditText;
                }
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (AttributeListManager.Attributes[LastIdxSelected].AttributeType != AcbcAttributeType.Placeholder)
            {
                ((AcbcAttribute)AttributeListManager.Attributes[LastIdxSelected]).MissingLevelText = txtMissingAttText.Text;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
