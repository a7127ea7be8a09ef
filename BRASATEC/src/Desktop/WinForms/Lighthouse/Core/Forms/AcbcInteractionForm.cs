/*
 * A modal dialog that picks two different attributes to form an interaction. The caller passes the
 * labels to Initialize, shows the form, and after an OK result reads Att1 and Att2 as zero-based
 * positions in that label list. Add validates the choices first, and F1 opens the
 * interaction-effects help topic.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class AcbcInteractionForm : Form
    {

        public AcbcInteractionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both combo boxes get the same labels in the same order, so a selected index equals the
        /// label's position in attributeLabels. A second call appends the labels again.
        /// </summary>
        public void Initialize(IList<string> attributeLabels)
        {
            for (int idx = 0; idx < attributeLabels.Count; idx++)
            {
                _attribute1ComboBox.Items.Add(attributeLabels[idx]);
                _attribute2ComboBox.Items.Add(attributeLabels[idx]);
            }
        }

        /// <summary>
        /// Att1 and Att2 are set only on a successful Add; otherwise they stay 0.
        /// </summary>
        public int Att1 { get; private set; }
        public int Att2 { get; private set; }

        private void AcbcInteractionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("acbc-interaction-effects");
            hlpevent.Handled = true;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Att1 = _attribute1ComboBox.SelectedIndex;
                Att2 = _attribute2ComboBox.SelectedIndex;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Checks run in order: first attribute chosen, second chosen, then the two differ. The
        /// first failure focuses the box at fault, shows a message and keeps the dialog open.
        /// </summary>
        bool Verify()
        {
            if (_attribute1ComboBox.SelectedIndex < 0)
            {
                _attribute1ComboBox.Focus();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select an attribute.", "Lighthouse Studio", UserInteractionOption.OK);
                return false;
            }

            if (_attribute2ComboBox.SelectedIndex < 0)
            {
                _attribute2ComboBox.Focus();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select an attribute.", "Lighthouse Studio", UserInteractionOption.OK);
                return false;
            }

            if (_attribute1ComboBox.SelectedIndex == _attribute2ComboBox.SelectedIndex)
            {
                _attribute2ComboBox.Focus();
                LighthouseApplicationSingleton.Instance.DialogService.Present("The second attribute cannot be the same as the first attribute.", "Lighthouse Studio", UserInteractionOption.OK);
                return false;
            }

            return true;
        }

    }
}
