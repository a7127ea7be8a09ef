/*
 * A user control that edits a CbcLatentClassSettings object. Initialize copies each setting's
 * value, and for the two numeric fields its default and range, into the controls and keeps the
 * object. The change handlers then write each edit straight back into that same object. Initialize
 * must run before any user edit, because every handler dereferences the stored settings. The
 * size-change handlers centre each inner panel in its group and keep the second group stacked
 * under the first.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Extensions.Core;
using System;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    
    [ExcludeFromCodeCoverage]
    public partial class CbcLatentClassAdvancedSettingsView : UserControl {

        /// <summary>
        /// Shared settings object that every change handler writes into; it stays null until
        /// Initialize runs.
        /// </summary>
        private CbcLatentClassSettings m_oSettings;

        #region Ctor

        public CbcLatentClassAdvancedSettingsView() {
            InitializeComponent();
        }

        #endregion

        #region Init

        public void Initialize(CbcLatentClassSettings oSettings) {
            // Assigned first because setting Checked and SelectedIndex below raises designer-wired
            // handlers that write into this object.
            m_oSettings = oSettings;

            ctlTaskWeight.Value = oSettings.TaskWeight;
            ctlTaskWeight.Default = oSettings.TaskWeight.Default;
            ctlTaskWeight.Min = oSettings.TaskWeight.Min;
            ctlTaskWeight.Max = oSettings.TaskWeight.Max;
            // Subscribed only after Value, Default, Min and Max are set, so filling in the control
            // does not write back. A second Initialize call would add a duplicate subscription.
            ctlTaskWeight.ValueChanged += ctlTaskWeight_ValueChanged;

            chkEstimateNone.Checked = oSettings.EstimateNoneIfPresent;

            // Picks the item whose text equals the enum's description. If none matches, IndexOf
            // gives -1 and nothing is selected.
            cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());

            chkTabulateSolutions.Checked = oSettings.TabulateSolutions;
            chkDisplayRescaledUtils.Checked = oSettings.DisplayRescaledUtilities;

            ctlRandomSeed.Value      = oSettings.RandomSeed;
            ctlRandomSeed.Default    = oSettings.RandomSeed.Default;
            ctlRandomSeed.Min        = oSettings.RandomSeed.Min;
            ctlRandomSeed.Max        = oSettings.RandomSeed.Max;
        }
        #endregion

        #region Control event handlers

        private void groupData_SizeChanged(object sender, EventArgs e) {
            // Centres the panel, shifted by half the scroll bar width. For example, a 600-wide
            // group and a 500-wide panel with no scroll bar give (600-500+0)/2 = 50. A narrower
            // group is clamped to 0. The other group then follows 5 pixels below.
            panelBuild.Left = Math.Max((groupData.Width - panelBuild.Width + ScrollBarWidth) / 2, 0);
            groupOther.Top  = groupData.Bottom + 5;
        }

        private void ctlTaskWeight_ValueChanged(object sender, EventArgs e) {
            m_oSettings.TaskWeight.Value = Convert.ToDouble(ctlTaskWeight.Value);
        }

        private void chkEstimateNone_CheckedChanged(object sender, EventArgs e) {
            m_oSettings.EstimateNoneIfPresent.Value = chkEstimateNone.Checked;
        }

        private void cboBestWorst_SelectedIndexChanged(object sender, EventArgs e) {
            // Indices follow the designer's item order. Any other index, such as -1, leaves the
            // setting unchanged.
            switch(cboBestWorst.SelectedIndex) {
                case 0:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
                    break;
                case 1:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly;
                    break;
                case 2:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.WorstOnly;
                    break;
            }
        }

        private void groupOther_SizeChanged(object sender, EventArgs e) {
            panelOther.Left = Math.Max((groupOther.Width - panelOther.Width + ScrollBarWidth) / 2, 0);
        }

        private void chkDisplayRescaledUtils_CheckedChanged(object sender, EventArgs e) {
            m_oSettings.DisplayRescaledUtilities.Value = chkDisplayRescaledUtils.Checked;
        }

        private void chkTabulateSolutions_CheckedChanged(object sender, EventArgs e) {
            m_oSettings.TabulateSolutions.Value = chkTabulateSolutions.Checked;
        }

        private void ctlRandomSeed_ValueChanged(object sender, EventArgs e) {
            // Convert.ToInt32 rounds a fractional value to the nearest integer and throws
            // OverflowException outside the Int32 range.
            m_oSettings.RandomSeed.Value = Convert.ToInt32(ctlRandomSeed.Value);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Non-zero only while this control's own vertical scroll bar is showing.
        /// </summary>
        private int ScrollBarWidth {
            get {
                if (VerticalScroll.Visible) {
                    return SystemInformation.VerticalScrollBarWidth;
                }
                return 0;
            }
        }

        [DefaultValue(false)]
        public bool DataSettingsCollapsed {
            get { return groupData.Closed; }
            set { groupData.Closed = value; }
        }

        [DefaultValue(false)]
        public bool OtherSettingsCollapsed {
            get { return groupOther.Closed; }
            set { groupOther.Closed = value; }
        }

        /// <summary>
        /// The getter reads only the label's state, because the setter keeps the label and combo
        /// box in step.
        /// </summary>
        [DefaultValue(true)]
        public bool BestWorstEnabled {
            get { return lblBestWorst.Enabled; }
            set {
                lblBestWorst.Enabled = value;
                cboBestWorst.Enabled = value;
            }
        }

        [DefaultValue(true)]
        public bool TaskWeightEnabled {
            get { return ctlTaskWeight.Enabled; }
            set {
                ctlTaskWeight.Enabled = value;
            }
        }

        #endregion

    }
}
