/*
 * A modal dialog for adding or editing one group in a MergedRowGroupList. The user ticks
 * attributes, picks which ticked attribute the merged label stands in for, types a label and
 * chooses a level format. Initialize must be called before the form loads, because Load reads the
 * fields it sets. The attribute list leaves out the summed-price column, so indices are shifted
 * between list positions and attribute indices in both directions. On OK the inputs are checked
 * and converted back to attribute indices, and the resulting group is appended or replaces the
 * edited entry.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public class MergedRowsForm : Form
    {
        private ILighthouseProject _lighthouseProject;
        private List<string> _newAttLabels;
        private List<int> _placeholderIdxs;
        /// <summary>
        /// -1 means there is no summed price column; otherwise it is the attribute index left out
        /// of the attribute list.
        /// </summary>
        private int _summedPriceIdx = -1;
        /// <summary>
        /// -1 means a new group is being added; otherwise it is the position in MergedRowManager of
        /// the group being edited.
        /// </summary>
        private int _idxToEdit = -1;

        public MergedRowsForm()
        {
            InitializeComponent();
            // Starts on the first format so that UIToEnum reads a valid index even if the user
            // never opens this combobox.
            _levelFormatComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The list and manager references are stored as given. On OK, mergedRowManager itself is
        /// modified, so the caller sees the change through the same object.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, MergedRowGroupList mergedRowManager, List<string> newAttLabels, List<int> placeholderIdxs,
            int summedPriceIdx, int idxToEdit = -1)
        {
            _lighthouseProject = lighthouseProject;

            MergedRowManager = mergedRowManager;
            _newAttLabels = newAttLabels;
            _placeholderIdxs = placeholderIdxs;
            _summedPriceIdx = summedPriceIdx;
            _idxToEdit = idxToEdit;
        }

        public MergedRowGroupList MergedRowManager { get; private set; }

        private void MergedRowsForm_Load(object sender, EventArgs e)
        {
            // Converts each stored attribute index to a list position. For example, with
            // _summedPriceIdx 2, attribute 4 is ticked at position 3 and attribute 1 stays at
            // position 1.
            void PopulateMergedRowByIdx()
            {
                //Pull currently-selected MergedRowGroup from MergedRowManager
                var mrg = MergedRowManager[_idxToEdit];

                //Check the corresponding attributes in the attributes grid
                foreach (var idx in mrg.AttributesInvolved)
                {
                    //Adjust the ui index if there is a summed price placeholder
                    var uiIdx = (_summedPriceIdx != -1 && idx > _summedPriceIdx) ? idx - 1 : idx;
                    //Set the attributes grid index for the checkbox
                    _attributesGrid.Items[uiIdx].Checked = true;
                }

                //Set the merged row label to what it was
                _mergedRowTextBox.Text = mrg.MergedRowLabel;

                //Refresh Location combobox
                RefreshLocation();

                // MergedDestination is an attribute index. Its position within AttributesInvolved
                // matches the combobox index because both follow the ticked items in list order.
                var mrgIdx = mrg.AttributesInvolved.IndexOf(mrg.MergedDestination);
                _replaceComboBox.SelectedIndex = mrgIdx;


                EnumToUI(mrg.MultipleItemStyle);
            }
            // Any value not listed falls back to the first format.
            void EnumToUI(MergedRowsMultipleItemStyle en)
            {
                _levelFormatComboBox.SelectedIndex = en switch
                {
                    MergedRowsMultipleItemStyle.LineBreak => 0,
                    MergedRowsMultipleItemStyle.Bullets => 1,
                    MergedRowsMultipleItemStyle.Numbered => 2,
                    _ => 0
                };
            }
            _mergedRowTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            //Populate the attributes, skipping the summed price column
            for (int i = 0; i < _newAttLabels.Count; i++)
            {
                // Skipping the column shifts later labels up by one. With _summedPriceIdx 2,
                // labels 0, 1, 3 and 4 land at positions 0 to 3.
                if (i != _summedPriceIdx)
                {
                    var att = _newAttLabels[i];
                    _attributesGrid.Items.Add(att);
                }
            }
            // Only the edit path fills the controls from an existing group; the add path leaves
            // them blank.
            if (_idxToEdit != -1)
            {
                Text = "Edit Merged Row";
                PopulateMergedRowByIdx();
            }
            else
            {
                Text = "Add Merged Row";
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The checks run in this order and stop at the first failure. Each shows a message,
            // moves focus to the control at fault and leaves the dialog open.
            bool Verify()
            {
                if (_attributesGrid.CheckedItems.Count == 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select at least two attributes to merge.",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);

                    _attributesGrid.Focus();
                    return false;
                }

                if (_replaceComboBox.SelectedIndex == -1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a merged location (this is the location for the merged attributes new label to replace).",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);

                    _replaceComboBox.Focus();
                    return false;
                }

                if (_mergedRowTextBox.Text == "")
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The Merged Row Label cannot be left blank.", "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Information);

                    _mergedRowTextBox.Focus();
                    return false;
                }

                return true;
            }

            // This is the inverse of EnumToUI in Load, and any out-of-range index gives LineBreak.
            MergedRowsMultipleItemStyle UIToEnum() => _levelFormatComboBox.SelectedIndex switch
            {
                0 => MergedRowsMultipleItemStyle.LineBreak,
                1 => MergedRowsMultipleItemStyle.Bullets,
                2 => MergedRowsMultipleItemStyle.Numbered,
                _ => MergedRowsMultipleItemStyle.LineBreak
            };

            if (!Verify())
            {
                return;
            }

            //Create new list would could exclude the fake price column location
            var indices = new List<int>();

            // Turns list positions back into attribute indices. Positions at or past
            // _summedPriceIdx gain one, so with _summedPriceIdx 2, position 2 becomes attribute 3.
            for (int i = 0; i < _attributesGrid.CheckedIndices.Count; i++)
            {
                //Get the UI adjusted index
                //If the fake price column index is greater than or equal to the real location of the real price column, you need to add one to skip over it
                var uiAdjIdx = _attributesGrid.CheckedIndices[i];
                if (_summedPriceIdx != -1 && uiAdjIdx >= _summedPriceIdx)
                {
                    uiAdjIdx += 1;
                }
                //Can't merge attributes which don't have a list of levels
                if (_placeholderIdxs.Contains(uiAdjIdx))
                {
                    // A single placeholder attribute cancels the whole OK before anything is added
                    // to MergedRowManager.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The attribute '" + _newAttLabels[uiAdjIdx] + "' does not have an associated List of Levels and therefore " +
                        "cannot be used in a Merged Row.",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    return;
                }
                //Add the attribute index to our list
                indices.Add(uiAdjIdx);
            }

            // indices follows the ticked order, the same order RefreshLocation uses to fill the
            // combobox, so the combobox index selects the matching attribute index.
            var merge = new MergedRowGroup()
            {
                AttributesInvolved = indices,
                //(Set the name replace comboBox)
                MergedDestination = indices[_replaceComboBox.SelectedIndex],
                MergedRowLabel = _mergedRowTextBox.Text,
                MultipleItemStyle = UIToEnum()
            };

            // Adds a new group when not editing; otherwise overwrites the group at the edited
            // position.
            if (_idxToEdit == -1)
            {
                MergedRowManager.Add(merge);
            }
            else
            {
                MergedRowManager[_idxToEdit] = merge;
            }

            // Setting DialogResult closes the form when it is shown modally. It is only reached
            // after every check has passed.
            DialogResult = DialogResult.OK;
        }

        private void AttributesGrid_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Keeps the location choices matched to the ticked attributes after every check or
            // uncheck.
            RefreshLocation();
        }

        /// <summary>
        /// Rebuilds the location combobox from the ticked items. It keeps the previous choice by
        /// its text when that item is still ticked and otherwise selects the first one. With
        /// nothing ticked it leaves no selection, which Verify reports as a missing location.
        /// </summary>
        private void RefreshLocation()
        {
            //Remember the currently selected value in the combobox
            string toRemember = (string)_replaceComboBox.SelectedItem;

            //Clear the combobox
            _replaceComboBox.Items.Clear();

            //Add each checked attribute
            foreach (ListViewItem lvi in _attributesGrid.CheckedItems)
                _replaceComboBox.Items.Add(lvi.Text);

            //Set the combobox value to what it was before, if it is still there
            if (toRemember != null && _replaceComboBox.Items.Contains(toRemember))
                _replaceComboBox.SelectedItem = toRemember;
            else if (_replaceComboBox.Items.Count > 0)
                _replaceComboBox.SelectedItem = _replaceComboBox.Items[0];
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees only the designer's components container when disposing; the base class
            // releases the controls and the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._mergedRowLabel = new System.Windows.Forms.Label();
            this._attributesLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._replaceLabel = new System.Windows.Forms.Label();
            this._replaceComboBox = new System.Windows.Forms.ComboBox();
            this._attributesGrid = new System.Windows.Forms.ListView();
            this.Attributes = new System.Windows.Forms.ColumnHeader();
            this._levelFormatLabel = new System.Windows.Forms.Label();
            this._levelFormatComboBox = new System.Windows.Forms.ComboBox();

            this._mergedRowTextBox = new ScriptTextBox();
            this.SuspendLayout();
            // 
            // _mergedRowLabel
            // 
            this._mergedRowLabel.AutoSize = true;
            this._mergedRowLabel.Location = new System.Drawing.Point(371, 9);
            this._mergedRowLabel.Name = "_mergedRowLabel";
            this._mergedRowLabel.Size = new System.Drawing.Size(97, 13);
            this._mergedRowLabel.TabIndex = 2;
            this._mergedRowLabel.Text = "Merged Row Label";
            // 
            // _attributesLabel
            // 
            this._attributesLabel.AutoSize = true;
            this._attributesLabel.Location = new System.Drawing.Point(12, 9);
            this._attributesLabel.Name = "_attributesLabel";
            this._attributesLabel.Size = new System.Drawing.Size(233, 13);
            this._attributesLabel.TabIndex = 0;
            this._attributesLabel.Text = "Select the Attributes to Merge into a Single Row";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(547, 372);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 27);
            this._cancelButton.TabIndex = 9;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += this.CancelButton_Click;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(466, 372);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 27);
            this._okButton.TabIndex = 8;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += this.OkButton_Click;
            // 
            // _replaceLabel
            // 
            this._replaceLabel.AutoSize = true;
            this._replaceLabel.Location = new System.Drawing.Point(371, 64);
            this._replaceLabel.Name = "_replaceLabel";
            this._replaceLabel.Size = new System.Drawing.Size(143, 13);
            this._replaceLabel.TabIndex = 4;
            this._replaceLabel.Text = "Use Merged Row in Place of";
            // 
            // _replaceComboBox
            // 
            this._replaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._replaceComboBox.FormattingEnabled = true;
            this._replaceComboBox.Location = new System.Drawing.Point(374, 80);
            this._replaceComboBox.Name = "_replaceComboBox";
            this._replaceComboBox.Size = new System.Drawing.Size(248, 21);
            this._replaceComboBox.TabIndex = 5;
            // 
            // _attributesGrid
            // 
            this._attributesGrid.AutoArrange = false;
            this._attributesGrid.CheckBoxes = true;
            this._attributesGrid.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.Attributes});

            this._attributesGrid.FullRowSelect = true;
            this._attributesGrid.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._attributesGrid.HideSelection = false;
            this._attributesGrid.LabelWrap = false;
            this._attributesGrid.Location = new System.Drawing.Point(12, 25);
            this._attributesGrid.MultiSelect = false;
            this._attributesGrid.Name = "_attributesGrid";
            this._attributesGrid.ShowGroups = false;
            this._attributesGrid.Size = new System.Drawing.Size(346, 341);
            this._attributesGrid.TabIndex = 1;
            this._attributesGrid.UseCompatibleStateImageBehavior = false;
            this._attributesGrid.View = System.Windows.Forms.View.Details;
            this._attributesGrid.ItemChecked += this.AttributesGrid_ItemChecked;
            // 
            // Attributes
            // 
            this.Attributes.Text = "Attributes";
            this.Attributes.Width = 320;
            // 
            // _levelFormatLabel
            // 
            this._levelFormatLabel.AutoSize = true;
            this._levelFormatLabel.Location = new System.Drawing.Point(371, 114);
            this._levelFormatLabel.Name = "_levelFormatLabel";
            this._levelFormatLabel.Size = new System.Drawing.Size(68, 13);
            this._levelFormatLabel.TabIndex = 6;
            this._levelFormatLabel.Text = "Level Format";
            // 
            // _levelFormatComboBox
            // 
            this._levelFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._levelFormatComboBox.FormattingEnabled = true;
            this._levelFormatComboBox.Items.AddRange(new object[] {
            "None",
            "Bulleted List",
            "Numbered List"});
            this._levelFormatComboBox.Location = new System.Drawing.Point(374, 130);
            this._levelFormatComboBox.Name = "_levelFormatComboBox";
            this._levelFormatComboBox.Size = new System.Drawing.Size(248, 21);
            this._levelFormatComboBox.TabIndex = 7;
            // 
            // _mergedRowTextBox
            // 
            this._mergedRowTextBox.AllowDecimal = false;
            this._mergedRowTextBox.AllowEmpty = false;
            this._mergedRowTextBox.AllowNegative = true;
            this._mergedRowTextBox.AutoSize = true;
            this._mergedRowTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._mergedRowTextBox.HtmlToolbar = false;
            this._mergedRowTextBox.Location = new System.Drawing.Point(374, 25);
            this._mergedRowTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._mergedRowTextBox.Name = "_mergedRowTextBox";
            this._mergedRowTextBox.Numeric = false;
            this._mergedRowTextBox.Size = new System.Drawing.Size(248, 22);
            this._mergedRowTextBox.TabIndex = 3;

            // 
            // MergedRowsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(634, 411);
            this.ControlBox = false;
            this.Controls.Add(this._levelFormatComboBox);
            this.Controls.Add(this._levelFormatLabel);
            this.Controls.Add(this._attributesGrid);
            this.Controls.Add(this._replaceComboBox);
            this.Controls.Add(this._replaceLabel);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._attributesLabel);
            this.Controls.Add(this._mergedRowLabel);
            this.Controls.Add(this._mergedRowTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MergedRowsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Merged Rows";
            this.Load += this.MergedRowsForm_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Holds designer-managed components; Dispose releases it when it is not null.
        /// </summary>
        private IContainer components;
        private ScriptTextBox _mergedRowTextBox;
        private System.Windows.Forms.Label _mergedRowLabel;
        private System.Windows.Forms.Label _attributesLabel;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Label _replaceLabel;
        /// <summary>
        /// A drop-down list, so its items can come only from RefreshLocation and the user cannot
        /// type a free value.
        /// </summary>
        private System.Windows.Forms.ComboBox _replaceComboBox;
        private System.Windows.Forms.ListView _attributesGrid;
        private System.Windows.Forms.ColumnHeader Attributes;
        private System.Windows.Forms.Label _levelFormatLabel;
        private System.Windows.Forms.ComboBox _levelFormatComboBox;
    }
}
