/*
 * Lets the user pick banner (column) variables from a checked list and keeps the caller's
 * CbcCountsSettings.Banners list in step with the checks. Initialize stores the settings object
 * and rebuilds the list from the data dictionary. It also re-seeds Banners with only those earlier
 * picks that are still listed. The ItemCheck handler then adds or removes each item's text as its
 * check changes, so Initialize has to run before the user can toggle anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Comparers;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class CbcCountsAdvancedSettingsView : UserControl
    {
        /// <summary>
        /// Shared with the caller and edited in place, and null until Initialize runs.
        /// </summary>
        CbcCountsSettings m_oSettings;

        private System.ComponentModel.IContainer components;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupCountsBanner;
        private ListView lvBanners;
        private ColumnHeader columnBanners;

        public CbcCountsAdvancedSettingsView()
        {
            InitializeComponent();
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool BannerCollapsed
        {
            get{   return groupCountsBanner.Closed;
            }
            set{   groupCountsBanner.Closed = value;
            }
        }

        public void Initialize(CbcCountsSettings oSettings, ILighthouseProject lighthouseProject, Dictionary<string, DataInfo> oInfo)
        {
            m_oSettings = oSettings;

            // banner
            lvBanners.ItemCheck -= lvBanners_ItemCheck;
            lvBanners.BeginUpdate();
            lvBanners.Items.Clear();
            NaturalStringComparer oComparer = new NaturalStringComparer();
            // Copied before the Clear so earlier picks can be restored: with {A, B} saved and only
            // A listed, Banners ends as {A}.
            var oPrevBanners = new HashSet<string>(oSettings.Banners);
            oSettings.Banners.Clear();
            // Natural ordering lists Q2 before Q10.
            foreach (KeyValuePair<string, DataInfo> kvp in oInfo.OrderBy(kvp => kvp.Key, oComparer))
            {
                // Only variables that have an owner, an integer or numeric type and value labels
                // are listed.
                if (kvp.Value.Owner == null) continue;
                if (kvp.Value.DataType != LegacyDataType.Integer && kvp.Value.DataType != LegacyDataType.Numeric) continue;

                var strValueLabelCategory = kvp.Value.Owner.GetValueLabels(lighthouseProject, kvp.Value.Name);
                if (strValueLabelCategory == null) continue;
                ListViewItem lvItem = lvBanners.Items.Add(kvp.Key);
                lvItem.Checked = oPrevBanners.Contains(kvp.Key);
                if (lvItem.Checked) { oSettings.Banners.Add(kvp.Key); };
            }
            // Subscribed after the items are filled so restoring the checks does not fire the
            // handler; it is removed above, so calling Initialize twice keeps a single handler.
            lvBanners.ItemCheck += lvBanners_ItemCheck;
            lvBanners.EndUpdate();
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue is read rather than the
        /// item's Checked.
        /// </summary>
        private void lvBanners_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked)
            {
                // The Contains guard stops a name from being added twice.
                if (!m_oSettings.Banners.Contains(lvBanners.Items[e.Index].Text))
                { m_oSettings.Banners.Add(lvBanners.Items[e.Index].Text); }
            }
            else
            {
                m_oSettings.Banners.Remove(lvBanners.Items[e.Index].Text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupCountsBanner = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            lvBanners = new ListView();
            columnBanners = new ColumnHeader();
            groupCountsBanner.SuspendLayout();
            SuspendLayout();

            // groupCountsBanner
            groupCountsBanner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupCountsBanner.BackColor = SystemColors.Control;
            groupCountsBanner.Controls.Add(lvBanners);
            groupCountsBanner.Location = new Point(3, 3);
            groupCountsBanner.Name = "groupCountsBanner";
            groupCountsBanner.Size = new Size(494, 203);
            groupCountsBanner.TabIndex = 12;
            groupCountsBanner.TabStop = false;
            groupCountsBanner.Text = "Banners (Column Variables)";

            // lvBanners
            lvBanners.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvBanners.CheckBoxes = true;
            lvBanners.Columns.AddRange(new ColumnHeader[] { columnBanners });
            lvBanners.FullRowSelect = true;
            lvBanners.HeaderStyle = ColumnHeaderStyle.None;
            lvBanners.HideSelection = false;
            lvBanners.Location = new Point(0, 20);
            lvBanners.Name = "lvBanners";
            lvBanners.Size = new Size(494, 183);
            lvBanners.TabIndex = 0;
            lvBanners.UseCompatibleStateImageBehavior = false;
            lvBanners.View = View.Details;

            // columnBanners
            columnBanners.Text = "";
            columnBanners.Width = 520;

            // CbcCountsAdvancedSettingsView
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(groupCountsBanner);
            Name = "CbcCountsAdvancedSettingsControl";
            Size = new Size(500, 206);
            groupCountsBanner.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
