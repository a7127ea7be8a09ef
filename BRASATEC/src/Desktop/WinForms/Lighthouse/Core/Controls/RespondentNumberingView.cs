using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// The "Respondent Id" page of the analysis settings forms: internal interview numbers,
    /// sequentially assigned numbers, or another data variable chosen from OtherNumberingVariables.
    /// </summary>
    public class RespondentNumberingView : UserControl
    {
        private RadioButton _internalRadioButton;
        private RadioButton _sequentialRadioButton;
        private RadioButton _otherRadioButton;
        private ComboBox _otherVariableComboBox;
        private FlowLayoutPanel _layoutPanel;

        public RespondentNumberingView()
        {
            InitializeComponent();
            // The setter touches every radio button and the combo box, so it can only run after
            // InitializeComponent has created them. It also starts the combo box disabled.
            NumberingMethod = global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Internal;
        }

        public global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod NumberingMethod
        {
            get
            {
                if (_sequentialRadioButton.Checked)
                {
                    return global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Sequential;
                }
                // With no button checked, this also reports Internal.
                return _otherRadioButton.Checked ? global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Other : global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Internal;
            }
            set
            {
                _internalRadioButton.Checked = value == global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Internal;
                _sequentialRadioButton.Checked = value == global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Sequential;
                _otherRadioButton.Checked = value == global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Other;
                _otherVariableComboBox.Enabled = value == global::BRASATEC.ZaldeVia.Classes.RespondentNumberingMethod.Other;
            }
        }

        /// <summary>
        /// The data variables offered for the "Other" method.
        /// </summary>
        public IEnumerable<string> OtherNumberingVariables
        {
            get => _otherVariableComboBox.Items.Cast<string>().ToList();
            set
            {
                // Items.Clear drops the selection, so the selection is read first and put back
                // afterwards. It survives only if the same name is among the new items.
                var selected = SelectedOtherNumberingVariable;
                _otherVariableComboBox.Items.Clear();
                if (value != null)
                {
                    _otherVariableComboBox.Items.AddRange(value.Cast<object>().ToArray());
                }
                SelectedOtherNumberingVariable = selected;
            }
        }

        /// <summary>
        /// The variable chosen for the "Other" method; empty when none is chosen. A name that is not
        /// among OtherNumberingVariables chooses none.
        /// </summary>
        public string SelectedOtherNumberingVariable
        {
            get => _otherVariableComboBox.SelectedItem as string ?? "";
            // Setting a name that is not in the list, or null, clears the selection instead of
            // keeping the old one.
            set => _otherVariableComboBox.SelectedItem = _otherVariableComboBox.Items.Contains(value ?? "") ? value : null;
        }

        /// <summary>
        /// The data column that numbers the respondents under the chosen method.
        /// </summary>
        public string GetNumberingVariable() => NumberingMethod.ToVariableName(SelectedOtherNumberingVariable);

        private void InitializeComponent()
        {
            _layoutPanel = new FlowLayoutPanel();
            _internalRadioButton = new RadioButton();
            _sequentialRadioButton = new RadioButton();
            _otherRadioButton = new RadioButton();
            _otherVariableComboBox = new ComboBox();
            _layoutPanel.SuspendLayout();
            SuspendLayout();

            _internalRadioButton.AutoSize = true;
            _internalRadioButton.Name = "InternalRadioButton";
            _internalRadioButton.Text = "Internal Interview Numbers";

            _sequentialRadioButton.AutoSize = true;
            _sequentialRadioButton.Name = "SequentialRadioButton";
            _sequentialRadioButton.Text = "Sequentially Assigned Numbers";

            _otherRadioButton.AutoSize = true;
            _otherRadioButton.Name = "OtherRadioButton";
            _otherRadioButton.Text = "Other";
            _otherRadioButton.CheckedChanged += (s, e) => _otherVariableComboBox.Enabled = _otherRadioButton.Checked;

            _otherVariableComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _otherVariableComboBox.Name = "OtherVariableComboBox";
            _otherVariableComboBox.Width = 300;
            _otherVariableComboBox.Margin = new Padding(20, 3, 3, 3);

            _layoutPanel.Dock = DockStyle.Fill;
            _layoutPanel.FlowDirection = FlowDirection.TopDown;
            _layoutPanel.WrapContents = false;
            _layoutPanel.Controls.Add(_internalRadioButton);
            _layoutPanel.Controls.Add(_sequentialRadioButton);
            _layoutPanel.Controls.Add(_otherRadioButton);
            _layoutPanel.Controls.Add(_otherVariableComboBox);

            Controls.Add(_layoutPanel);
            Name = "RespondentNumberingView";
            Size = new System.Drawing.Size(514, 480);

            _layoutPanel.ResumeLayout(false);
            _layoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
