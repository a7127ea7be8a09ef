/*
 * A modal dialog that builds a CVA constraint tuple from three cascading list boxes: attribute,
 * first option, and second option. Choosing an attribute refills the first option list, which
 * refills the second, and every change rewrites the description label. The first option list
 * starts with two fixed entries, so its index is shifted by two: -2 means best to worst, -1 means
 * worst to best, and 0 or more is a real option. Initialize must run before the form is shown,
 * because every refresh reads the attribute manager. Clicking Add stores the tuple in Constraint
 * and closes the dialog with OK.
 */
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddCvaConstraintForm : Form
    {
        private AttributeManager _attributeManager;

        public AddCvaConstraintForm()
        {
            InitializeComponent();
        }

        public void Initialize(AttributeManager attributeManager)
        {
            // The manager must be set before RefreshAttributes, because the refresh chain indexes
            // it.
            _attributeManager = attributeManager;
            RefreshAttributes();
        }

        /// <summary>
        /// Stays null unless Add is clicked. It holds [attribute, 1] for best to worst, [attribute,
        /// 2] for worst to best, or [attribute, option1, option2] for a pairwise preference.
        /// </summary>
        public IntegerTuple Constraint { get; private set; }

        private void AddCvaConstraintForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("cva-estimating-part-worth-utilities");
            // Marking the event handled stops F1 from being passed on to the parent's help
            // handling.
            hlpevent.Handled = true;
        }

        private void AttributesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshOption1();
            RefreshDescription();
        }

        private void Option1ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshOption2();
            RefreshDescription();
        }

        private void Option2ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshDescription();
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            Constraint = new IntegerTuple();

            // SelectedIndex is -1 when nothing is selected, and these defaults match the ones in
            // RefreshDescription. That way the stored tuple agrees with the description the user
            // last saw.
            int attributeIndex = _attributesListBox.SelectedIndex != -1 ? _attributesListBox.SelectedIndex : 0;
            int option1Index = _option1ListBox.SelectedIndex != -1 ? _option1ListBox.SelectedIndex - 2 : -2;
            int option2Index = _option2ListBox.SelectedIndex != -1 ? _option2ListBox.SelectedIndex : 0;

            // The codes 1 and 2 give a two-element tuple, while a real option gives three
            // elements.
            if (option1Index == -2)
            {
                Constraint.Add(attributeIndex);
                Constraint.Add(1);
            }
            else if (option1Index == -1)
            {
                Constraint.Add(attributeIndex);
                Constraint.Add(2);
            }
            else
            {
                Constraint.Add(attributeIndex);
                Constraint.Add(option1Index);
                // The second list leaves out option1's entry, so indices at or past it are shifted
                // up by one. For example, with options A, B, C, D and option1 = B (1), the list
                // shows A, C, D, and picking C (index 1) becomes 2.
                if (option2Index >= option1Index)
                {
                    option2Index++;
                }
                Constraint.Add(option2Index);
            }

            DialogResult = DialogResult.OK;
        }

        private void RefreshAttributes()
        {
            _attributesListBox.Items.Clear();
            for (int i = 0; i < _attributeManager.Count; i++)
            {
                _attributesListBox.Items.Add(_attributeManager[i].GetInternalLabelOrDisplayText());
            }
            // Refilling the options clears their selections, so the cascade repeats downward.
            RefreshOption1();
        }

        private void RefreshOption1()
        {
            _option1ListBox.Items.Clear();

            int attributeIndex = _attributesListBox.SelectedIndices.Count > 0 ? _attributesListBox.SelectedIndices[0] : 0;
            LhsConjointAttribute attribute = _attributeManager[attributeIndex];

            // These two fixed rows come first, which is why every reader subtracts 2 from this
            // list's index.
            _option1ListBox.Items.Add("Constrain best to worst");
            _option1ListBox.Items.Add("Constrain worst to best");
            for (int i = 0; i < attribute.Count; i++)
            {
                _option1ListBox.Items.Add(attribute[i].GetInternalLabelOrDisplayText());
            }
            RefreshOption2();
        }

        private void RefreshOption2()
        {
            _option2ListBox.Items.Clear();

            int attributeIndex = _attributesListBox.SelectedIndices.Count > 0 ? _attributesListBox.SelectedIndices[0] : 0;
            // With no selection this defaults to -2, which disables the second list.
            int option1Index = _option1ListBox.SelectedIndices.Count > 0 ? _option1ListBox.SelectedIndices[0] - 2 : -2;

            // A second option only makes sense for a pairwise preference, so the list stays empty
            // and disabled for the two ordering modes.
            if (option1Index >= 0)
            {
                _option2Label.Enabled = true;
                _option2ListBox.Enabled = true;
                LhsConjointAttribute attribute = _attributeManager[attributeIndex];
                for (int i = 0; i < attribute.Count; i++)
                {
                    if (i != option1Index)
                    {
                        _option2ListBox.Items.Add(attribute[i].GetInternalLabelOrDisplayText());
                    }
                }
            }
            else
            {
                _option2Label.Enabled = false;
                _option2ListBox.Enabled = false;
            }
            RefreshDescription();
        }

        private void RefreshDescription()
        {
            int attributeIndex = _attributesListBox.SelectedIndices.Count > 0 ? _attributesListBox.SelectedIndices[0] : 0;
            int option1Index = _option1ListBox.SelectedIndices.Count > 0 ? _option1ListBox.SelectedIndices[0] - 2 : -2;
            int option2Index = _option2ListBox.SelectedIndices.Count > 0 ? _option2ListBox.SelectedIndices[0] : 0;

            LhsConjointAttribute attribute = _attributeManager[attributeIndex];
            string attributeText = attribute.GetInternalLabelOrDisplayText();

            if (option1Index == -2)
            {
                _descriptionLabel.Text = "\"" + attributeText + "\" will be constrained best to worst";
                return;
            }

            if (option1Index == -1)
            {
                _descriptionLabel.Text = "\"" + attributeText + "\" will be constrained worst to best";
                return;
            }

            // This must use the same remap as AddButton_Click, or the text would name a different
            // option than the one stored.
            if (option2Index >= option1Index)
            {
                option2Index++;
            }

            _descriptionLabel.Text = "For \"" + attributeText + "\", \""
                + attribute[option1Index].GetInternalLabelOrDisplayText() + "\" will be preferred to \""
                + attribute[option2Index].GetInternalLabelOrDisplayText() + "\"";
        }

        #region Designer Generated Code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the three list columns with 5-pixel gaps above a row holding the description,
        /// Add and Cancel. Add is the accept button and Cancel returns DialogResult.Cancel.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            _cancelButton = new Button();
            _addButton = new Button();
            _descriptionLabel = new Label();
            _option2Label = new Label();
            _option1Label = new Label();
            _selectAttributeLabel = new Label();
            _attributesListBox = new ListBox();
            _option1ListBox = new ListBox();
            _option2ListBox = new ListBox();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _constraintsTableLayoutPanel = new TableLayoutPanel();
            _mainTableLayoutPanel.SuspendLayout();
            _constraintsTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(475, 323);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _addButton
            // 
            _addButton.Location = new System.Drawing.Point(380, 323);
            _addButton.Name = "_addButton";
            _addButton.Size = new System.Drawing.Size(89, 25);
            _addButton.TabIndex = 2;
            _addButton.Text = "Add";
            _addButton.UseVisualStyleBackColor = true;
            _addButton.Click += AddButton_Click;
            // 
            // _descriptionLabel
            // 
            _descriptionLabel.AutoSize = true;
            _descriptionLabel.Dock = DockStyle.Fill;
            _descriptionLabel.Location = new System.Drawing.Point(3, 320);
            _descriptionLabel.Name = "_descriptionLabel";
            _descriptionLabel.Size = new System.Drawing.Size(371, 31);
            _descriptionLabel.TabIndex = 1;
            _descriptionLabel.Text = "Description";
            _descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _option2Label
            // 
            _option2Label.AutoSize = true;
            _option2Label.Dock = DockStyle.Fill;
            _option2Label.Location = new System.Drawing.Point(384, 0);
            _option2Label.Name = "_option2Label";
            _option2Label.Size = new System.Drawing.Size(181, 13);
            _option2Label.TabIndex = 2;
            _option2Label.Text = "Select Option";
            // 
            // _option1Label
            // 
            _option1Label.AutoSize = true;
            _option1Label.Dock = DockStyle.Fill;
            _option1Label.Location = new System.Drawing.Point(193, 0);
            _option1Label.Name = "_option1Label";
            _option1Label.Size = new System.Drawing.Size(180, 13);
            _option1Label.TabIndex = 1;
            _option1Label.Text = "Select Option";
            // 
            // _selectAttributeLabel
            // 
            _selectAttributeLabel.AutoSize = true;
            _selectAttributeLabel.Dock = DockStyle.Fill;
            _selectAttributeLabel.Location = new System.Drawing.Point(3, 0);
            _selectAttributeLabel.Name = "_selectAttributeLabel";
            _selectAttributeLabel.Size = new System.Drawing.Size(179, 13);
            _selectAttributeLabel.TabIndex = 0;
            _selectAttributeLabel.Text = "Select Attribute";
            // 
            // _attributesListBox
            // 
            _attributesListBox.Dock = DockStyle.Fill;
            _attributesListBox.Location = new System.Drawing.Point(3, 16);
            _attributesListBox.Name = "_attributesListBox";
            _attributesListBox.Size = new System.Drawing.Size(179, 288);
            _attributesListBox.TabIndex = 3;
            _attributesListBox.SelectedIndexChanged += AttributesListBox_SelectedIndexChanged;
            // 
            // _option1ListBox
            // 
            _option1ListBox.Dock = DockStyle.Fill;
            _option1ListBox.Location = new System.Drawing.Point(193, 16);
            _option1ListBox.Name = "_option1ListBox";
            _option1ListBox.Size = new System.Drawing.Size(180, 288);
            _option1ListBox.TabIndex = 4;
            _option1ListBox.SelectedIndexChanged += Option1ListBox_SelectedIndexChanged;
            // 
            // _option2ListBox
            // 
            _option2ListBox.Dock = DockStyle.Fill;
            _option2ListBox.Location = new System.Drawing.Point(384, 16);
            _option2ListBox.Name = "_option2ListBox";
            _option2ListBox.Size = new System.Drawing.Size(181, 288);
            _option2ListBox.TabIndex = 5;
            _option2ListBox.SelectedIndexChanged += Option2ListBox_SelectedIndexChanged;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_descriptionLabel, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 2, 1);
            _mainTableLayoutPanel.Controls.Add(_addButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_constraintsTableLayoutPanel, 0, 0);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(574, 351);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // _constraintsTableLayoutPanel
            // 
            _constraintsTableLayoutPanel.ColumnCount = 5;
            _mainTableLayoutPanel.SetColumnSpan(_constraintsTableLayoutPanel, 3);
            _constraintsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            _constraintsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5F));
            _constraintsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
            _constraintsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5F));
            _constraintsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
            _constraintsTableLayoutPanel.Controls.Add(_selectAttributeLabel, 0, 0);
            _constraintsTableLayoutPanel.Controls.Add(_option2ListBox, 4, 1);
            _constraintsTableLayoutPanel.Controls.Add(_option1ListBox, 2, 1);
            _constraintsTableLayoutPanel.Controls.Add(_attributesListBox, 0, 1);
            _constraintsTableLayoutPanel.Controls.Add(_option1Label, 2, 0);
            _constraintsTableLayoutPanel.Controls.Add(_option2Label, 4, 0);
            _constraintsTableLayoutPanel.Dock = DockStyle.Fill;
            _constraintsTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            _constraintsTableLayoutPanel.Margin = new Padding(3, 3, 3, 10);
            _constraintsTableLayoutPanel.Name = "_constraintsTableLayoutPanel";
            _constraintsTableLayoutPanel.RowCount = 2;
            _constraintsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _constraintsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _constraintsTableLayoutPanel.Size = new System.Drawing.Size(568, 307);
            _constraintsTableLayoutPanel.TabIndex = 0;
            // 
            // AddCvaConstraintForm
            // 
            AcceptButton = _addButton;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(584, 361);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new System.Drawing.Size(600, 400);
            Name = "AddCvaConstraintForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add CVA Constraint";
            HelpRequested += AddCvaConstraintForm_HelpRequested;
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _constraintsTableLayoutPanel.ResumeLayout(false);
            _constraintsTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// These controls are created in InitializeComponent, and the refresh methods read their
        /// selections.
        /// </summary>
        private Button _cancelButton;
        private Button _addButton;
        private ListBox _attributesListBox;
        private ListBox _option1ListBox;
        private ListBox _option2ListBox;
        private Label _descriptionLabel;
        private Label _option2Label;
        private Label _option1Label;
        private Label _selectAttributeLabel;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _constraintsTableLayoutPanel;
    }
    #endregion

}
