/*
 * Exposes the estimation panel's controls through properties and an event, so callers can set the
 * button state and text, the group header and the helper text, and react to clicks. SetErrorList
 * swaps the list in the error view and tries to keep the old selection.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class ProjectEstimationView : UserControl
    {
        public bool EstimateButtonEnabled
        {
            get { return btEstimate.Enabled; }
            set { btEstimate.Enabled = value; }
        }
        public string EstimateButtonText
        {
            get { return btEstimate.Text; }
            set { btEstimate.Text = value; }
        }
        /// <summary>
        /// Handlers are attached directly to the button's Click, so the sender they receive is the
        /// button, not this control.
        /// </summary>
        public event EventHandler EstimationButtonClicked
        {
            add { btEstimate.Click += value; }
            remove { btEstimate.Click -= value; }
        }

        public string EstimationGroupBoxHeaderText
        {
            get { return groupEstimation.Text; }
            set { groupEstimation.Text = value; }
        }

        public string EstimationHelperText
        {
            get { return lblEstimationSummary.Text; }
            set { lblEstimationSummary.Text = value; }
        }

        public ProjectEstimationView()
        {
            InitializeComponent();
        }

        public void SetErrorList(ErrorQueryResultList projectErrors)
        {
            var priorSelectedIdx = -1;

            if (viewErrors.SelectedIndices != null && viewErrors.SelectedIndices.Count >0)
            {
                priorSelectedIdx = viewErrors.SelectedIndices[0];
            }

            viewErrors.ErrorList = projectErrors;
            // The old selection is restored by row position, not by matching the error. If row 4
            // was selected and the new list has 3 items, nothing is reselected.
            if (priorSelectedIdx > -1 && priorSelectedIdx < viewErrors.Items.Count)
            {
                viewErrors.Items[priorSelectedIdx].Selected = true;
            }
        }


    }
}
