/*
 * Lets the user pick attributes to combine into one merged row, name it, choose which original
 * attribute the merged row replaces and how multiple levels are shown, then adds or replaces a
 * MergedRowGroup in the caller's MergedRowManager. The caller passes the full attribute label
 * list, the placeholder indices and the summed price index to the constructor. It then sets
 * MergedRowManager and, when editing, IdxToEdit before the form loads. Load fills the checkbox
 * list from the labels but leaves out the summed price entry, so list positions and attribute
 * indices differ by one past that entry; PopulateMergedRowByIdx and cmdOK_Click convert between
 * the two in opposite directions. Each check change rebuilds the location combo, whose order
 * follows the checked items and so matches the index list that is saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public class MergedRowsForm : Form
    {
        #region Private members

        /// <summary>
        /// the full list of new attributes
        /// </summary>
        private readonly List<String> m_newAttLabels;

        /// <summary>
        /// Index in m_newAttLabels of the attribute left out of the list view; -1 means nothing is
        /// left out and list positions equal attribute indices.
        /// </summary>
        private readonly int m_summedPriceIdx = -1;

        /// <summary>
        /// these are the attributes which do not have a list of levels, i.e. they are considered placeholder attributes, and cannot be merged
        /// </summary>
        private readonly List<int> m_placeholderIdxs;

        #endregion

        #region Controls

        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ScriptTextBox txtMergedAttributeLabel;
        private Label lblMergedLabel;
        private Label label1;
        private Button cmdCancel;
        private Button cmdOK;
        private Label label6;
        private ComboBox cboMergedLocation;
        private ListView lvAttributes;
        private ColumnHeader Attributes;
        private Label label5;
        private ComboBox cboMultipleDisplayMethod;

        #endregion

        #region Public members

        /// <summary>
        /// the singleton MergedRowManager
        /// </summary>
        public MergedRowManager MergedRowManager { get; set; }

        /// <summary>
        /// this is the index of the merged row to edit, or if set to -1 it will be a new row being added
        /// </summary>
        public int IdxToEdit { get; set; }

        #endregion

        /// <summary>
        /// The lists are stored as the given references and are indexed by full attribute index,
        /// not list view position.
        /// </summary>
        public MergedRowsForm(List<String> newAttLabels, List<int> placeholderIdxs, int summedPriceIdx)
        {
            m_newAttLabels = newAttLabels;
            m_placeholderIdxs = placeholderIdxs;
            m_summedPriceIdx = summedPriceIdx;
            InitializeComponent();
            IdxToEdit = -1;

            // Set after InitializeComponent because that is where the combo's three items are
            // added; IdxToEdit starts at -1 so the form adds a new row unless the caller changes
            // it before showing.
            cboMultipleDisplayMethod.SelectedIndex = 0;
        }

        private void MergedRowsForm_Load(object sender, EventArgs e)
        {
            // populate the attribute list
            for (int i = 0; i < m_newAttLabels.Count; i++)
            {
                // Skipping this entry moves later labels up one place in the list view; e.g. with
                // labels A, B, P, C and summedPriceIdx 2, the view shows A, B, C and C sits at
                // position 2.
                if (i == m_summedPriceIdx)
                {
                    continue;
                }

                string label = m_newAttLabels[i];

                lvAttributes.Items.Add(label);
            }

            // IdxToEdit has to be set before Load, since it is used here to pick the group from
            // MergedRowManager.Groups.
            if (IdxToEdit != -1)
            {
                Text = "Edit Merged Row";
                PopulateMergedRowByIdx();
            }
            else
            {
                Text = "Add Merged Row";
            }
        }

        /// <summary>
        /// Populates the controls in the form 
        /// </summary>
        private void PopulateMergedRowByIdx()
        {
            MergedRowGroup mrg = MergedRowManager.Groups[IdxToEdit];

            // check off attributes in the attributes list iterating through the ones in the merged row group
            foreach (int idx in mrg.AttributesInvolved)
            {
                // Turns a stored attribute index back into a list view position: indices past the
                // summed price entry move down one, so with summedPriceIdx 2 a stored 3 checks
                // position 2. Each Checked change raises ItemChecked, which rebuilds the location
                // combo.
                int realIdx = (m_summedPriceIdx != -1) && (idx > m_summedPriceIdx) ? idx - 1 : idx;
                lvAttributes.Items[realIdx].Checked = true;
            }

            // merge attribute label
            txtMergedAttributeLabel.Text = mrg.MergedRowLabel;
            // refresh the cboMergedLoction
            RefreshLocation();
            // get the index of the original attribute that will be replaced (which will have the new label)
            int replaceAttIdx = mrg.AttributesInvolved.IndexOf(mrg.MergedDestination);
            // This lines up because this form saves AttributesInvolved in checked-list order, the
            // same order the combo is filled in; if the destination is not found, IndexOf gives -1
            // and the combo is left with no selection.
            cboMergedLocation.SelectedIndex = replaceAttIdx;

            // populate the multiple value method control
            EnumToUI(mrg.MultipleItemStyle);
        }

        #region Private Methods

        /// <summary>
        /// Maps the style to the combo position that matches the item order set in
        /// InitializeComponent (None, Bulleted List, Numbered List); any other value selects
        /// position 0.
        /// </summary>
        private void EnumToUI(MergedRowsMultipleItemStyle en)
        {
            switch (en)
            {
                case MergedRowsMultipleItemStyle.LineBreak:
                    cboMultipleDisplayMethod.SelectedIndex = 0;
                    break;
                case MergedRowsMultipleItemStyle.Bullets:
                    cboMultipleDisplayMethod.SelectedIndex = 1;
                    break;
                case MergedRowsMultipleItemStyle.Numbered:
                    cboMultipleDisplayMethod.SelectedIndex = 2;
                    break;
                default:
                    cboMultipleDisplayMethod.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// This must stay the inverse of EnumToUI. An unselected or unknown position is saved as
        /// LineBreak.
        /// </summary>
        private MergedRowsMultipleItemStyle UIToEnum()
        {
            switch (cboMultipleDisplayMethod.SelectedIndex)
            {
                case 0:
                    return MergedRowsMultipleItemStyle.LineBreak;
                case 1:
                    return MergedRowsMultipleItemStyle.Bullets;
                case 2:
                    return MergedRowsMultipleItemStyle.Numbered;
                default:
                    return MergedRowsMultipleItemStyle.LineBreak;
            }
        }

        #endregion

        #region Event Handlers

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // MergedRowManager is changed only when validation passes and no checked attribute is
            // a placeholder.
            if (!Verify())
            {
                return;
            }

            // create a list of checked indices
            List<int> checkedIndices = new List<int>();
            for (int i = 0; i < lvAttributes.CheckedIndices.Count; i++)
            {
                int idx = lvAttributes.CheckedIndices[i];
                // Reverses the offset from Load: positions at or past the summed price entry move
                // up one to the full attribute index, e.g. position 2 becomes 3 when
                // summedPriceIdx is 2.
                if ((m_summedPriceIdx != -1) && (idx >= m_summedPriceIdx))
                {
                    idx++;
                }
                // make sure the index is valid (if not, its probably a placeholder attribute that does not have a list of levels)
                if (m_placeholderIdxs.Contains(idx))
                {
                    MessageBox.Show(this, "The attribute '" + m_newAttLabels[idx] + "' does not have an associated List of Levels and therefore cannot be used in a Merged Row.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                checkedIndices.Add(idx);
            }

            // MergedDestination is chosen by combo position, which matches checkedIndices because
            // both follow the checked items in list order.
            MergedRowGroup mrg = new MergedRowGroup()
            {
                AttributesInvolved = checkedIndices,
                MergedDestination = checkedIndices[cboMergedLocation.SelectedIndex],
                MergedRowLabel = txtMergedAttributeLabel.Text,
                MultipleItemStyle = UIToEnum(),
            };

            // -1 appends a new group; any other value replaces the group at that position, so it
            // keeps its place in Groups.
            if (IdxToEdit == -1)
            {
                MergedRowManager.Groups.Add(mrg);
            }
            else
            {
                MergedRowManager.Groups[IdxToEdit] = mrg;
            }

            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Verifies that the user has supplied the correct inputs
        /// </summary>
        /// <returns></returns>
        private bool Verify()
        {
            // Checks run in this order and stop at the first failure, moving focus to the control
            // that needs fixing.
            if (lvAttributes.CheckedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select at least two attributes to merge.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                lvAttributes.Focus();
                return false;
            }

            if (cboMergedLocation.SelectedIndex == -1)
            {
                MessageBox.Show(this, "Please select a merged location (this is the location for the merged attributes new label to replace).", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                cboMergedLocation.Focus();
                return false;
            }

            if (txtMergedAttributeLabel.Text == "")
            {
                MessageBox.Show(this, "The Merged Row Label cannot be left blank.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtMergedAttributeLabel.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on every check or uncheck, including those made in PopulateMergedRowByIdx, so the
        /// location combo tracks the checked items.
        /// </summary>
        private void lvAttributes_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            RefreshLocation();
        }

        /// <summary>
        /// refreshes the merged location, and preserves the same selected index, if possible
        /// </summary>
        private void RefreshLocation()
        {
            // After the rebuild, the old selection is matched by its text, so unchecking a
            // different attribute keeps it. If the selected attribute was itself unchecked, or
            // nothing was selected, the first checked attribute is chosen; an empty list leaves no
            // selection.
            string selected = (string)cboMergedLocation.SelectedItem;
            cboMergedLocation.Items.Clear();
            foreach (ListViewItem item in lvAttributes.CheckedItems)
            {
                cboMergedLocation.Items.Add(item.Text);
            }

            if ((selected != null) && cboMergedLocation.Items.Contains(selected))
            {
                cboMergedLocation.SelectedItem = selected;
            }
            else
            {
                // select the first one
                if (cboMergedLocation.Items.Count > 0)
                {
                    cboMergedLocation.SelectedItem = cboMergedLocation.Items[0];
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMergedLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cboMergedLocation = new System.Windows.Forms.ComboBox();
            this.lvAttributes = new System.Windows.Forms.ListView();
            this.Attributes = new System.Windows.Forms.ColumnHeader();
            this.label5 = new System.Windows.Forms.Label();
            this.cboMultipleDisplayMethod = new System.Windows.Forms.ComboBox();
            this.txtMergedAttributeLabel = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.SuspendLayout();
            // 
            // lblMergedLabel
            // 
            this.lblMergedLabel.AutoSize = true;
            this.lblMergedLabel.Location = new System.Drawing.Point(371, 9);
            this.lblMergedLabel.Name = "lblMergedLabel";
            this.lblMergedLabel.Size = new System.Drawing.Size(97, 13);
            this.lblMergedLabel.TabIndex = 2;
            this.lblMergedLabel.Text = "Merged Row Label";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(233, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select the Attributes to Merge into a Single Row";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(500, 320);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 27);
            this.cmdCancel.TabIndex = 9;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(419, 320);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 27);
            this.cmdOK.TabIndex = 8;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(371, 64);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(143, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Use Merged Row in Place of";
            // 
            // cboMergedLocation
            // 
            this.cboMergedLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMergedLocation.FormattingEnabled = true;
            this.cboMergedLocation.Location = new System.Drawing.Point(374, 80);
            this.cboMergedLocation.Name = "cboMergedLocation";
            this.cboMergedLocation.Size = new System.Drawing.Size(211, 21);
            this.cboMergedLocation.TabIndex = 5;
            // 
            // lvAttributes
            // 
            this.lvAttributes.AutoArrange = false;
            this.lvAttributes.CheckBoxes = true;
            this.lvAttributes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Attributes});
            this.lvAttributes.FullRowSelect = true;
            this.lvAttributes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAttributes.HideSelection = false;
            this.lvAttributes.LabelWrap = false;
            this.lvAttributes.Location = new System.Drawing.Point(16, 25);
            this.lvAttributes.MultiSelect = false;
            this.lvAttributes.Name = "lvAttributes";
            this.lvAttributes.ShowGroups = false;
            this.lvAttributes.Size = new System.Drawing.Size(342, 355);
            this.lvAttributes.TabIndex = 1;
            this.lvAttributes.UseCompatibleStateImageBehavior = false;
            this.lvAttributes.View = System.Windows.Forms.View.Details;
            this.lvAttributes.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvAttributes_ItemChecked);
            // 
            // Attributes
            // 
            this.Attributes.Text = "Attributes";
            this.Attributes.Width = 320;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(371, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Level Format";
            // 
            // cboMultipleDisplayMethod
            // 
            this.cboMultipleDisplayMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMultipleDisplayMethod.FormattingEnabled = true;
            this.cboMultipleDisplayMethod.Items.AddRange(new object[] {
            "None",
            "Bulleted List",
            "Numbered List"});
            this.cboMultipleDisplayMethod.Location = new System.Drawing.Point(374, 130);
            this.cboMultipleDisplayMethod.Name = "cboMultipleDisplayMethod";
            this.cboMultipleDisplayMethod.Size = new System.Drawing.Size(211, 21);
            this.cboMultipleDisplayMethod.TabIndex = 7;
            // 
            // txtMergedAttributeLabel
            // 
            this.txtMergedAttributeLabel.AllowDecimal = false;
            this.txtMergedAttributeLabel.AllowEmpty = false;
            this.txtMergedAttributeLabel.AllowNegative = true;
            this.txtMergedAttributeLabel.AutoSize = true;
            this.txtMergedAttributeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMergedAttributeLabel.HtmlToolbar = false;
            this.txtMergedAttributeLabel.Location = new System.Drawing.Point(374, 25);
            this.txtMergedAttributeLabel.Margin = new System.Windows.Forms.Padding(0);
            this.txtMergedAttributeLabel.Name = "txtMergedAttributeLabel";
            this.txtMergedAttributeLabel.Numeric = false;
            this.txtMergedAttributeLabel.Size = new System.Drawing.Size(211, 28);
            this.txtMergedAttributeLabel.TabIndex = 3;
            // 
            // MergedRowsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(597, 392);
            this.ControlBox = false;
            this.Controls.Add(this.cboMultipleDisplayMethod);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lvAttributes);
            this.Controls.Add(this.cboMergedLocation);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblMergedLabel);
            this.Controls.Add(this.txtMergedAttributeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(613, 431);
            this.MinimumSize = new System.Drawing.Size(613, 431);
            this.Name = "MergedRowsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Merged Rows";
            this.Load += new System.EventHandler(this.MergedRowsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
