/*
 * A WinForms user control shows the variables that can serve as banners in a checkbox list inside
 * a collapsible group panel. Initialize must run first: it keeps a reference to the caller's
 * settings object, fills the list and rebuilds Banners to match the ticked rows. After that, the
 * ItemCheck handler edits that same Banners list on every tick or untick, so the settings object
 * stays in step with the screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// Lets the user tick banner variables for a counts report and writes the ticks straight into
    /// the settings' Banners list.
    /// </summary>
    public class CbcCountsAdvancedSettingsControl : UserControl
    {
        /// <summary>
        /// Stays null until Initialize runs, but the handler that reads it is only attached at the
        /// end of Initialize.
        /// </summary>
        private CCbcCountsReportSettings m_oSettings;

        private System.ComponentModel.IContainer components;
        private GroupPanel groupCountsBanner;
        private System.Windows.Forms.ListView lvBanners;
        private ColumnHeader columnBanners;

        /// <summary>
        /// DefaultValue(false) stops the designer from serializing the property when the panel is
        /// open.
        /// </summary>
        [DefaultValue(false)]
        public bool BannerCollapsed
        {
            get { return this.groupCountsBanner.Closed; }
            set { this.groupCountsBanner.Closed = value; }
        }

        public CbcCountsAdvancedSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists only variables that have an owner, are integer or numeric, and have value labels,
        /// sorted in natural order, so "Q2" comes before "Q10". Banners is rebuilt from the saved
        /// names that are still listed, so stale names are dropped.
        /// </summary>
        public void Initialize(CCbcCountsReportSettings oSettings, Dictionary<string, DataInfo> oInfo)
        {
            this.m_oSettings = oSettings;

            this.lvBanners.ItemCheck -= lvBanners_ItemCheck;
            this.lvBanners.BeginUpdate();
            this.lvBanners.Items.Clear();

            NaturalStringComparer comparer = new NaturalStringComparer();
            // The saved names are copied before Banners is cleared, because the copy is then the
            // only record of them. For example, saved ["Q10", "Q2", "Old"] with only Q2 and Q10
            // listed becomes ["Q2", "Q10"], in list order.
            HashSet<string> setBanners = new HashSet<string>(oSettings.Banners);
            oSettings.Banners.Clear();
            foreach (var item in oInfo.OrderBy(kvp => kvp.Key, comparer))
            {
                DataInfo oDataInfo = item.Value;
                if (oDataInfo.Owner != null)
                {
                    if (oDataInfo.DataType == LegacyDataType.Integer || oDataInfo.DataType == LegacyDataType.Numeric)
                    {
                        // Variables without value labels are skipped, because a non-null label set
                        // is required here.
                        if (oDataInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, oDataInfo.Name) != null)
                        {
                            ListViewItem oItem = this.lvBanners.Items.Add(item.Key);
                            oItem.Checked = setBanners.Contains(item.Key);
                            if (oItem.Checked) oSettings.Banners.Add(item.Key);
                        }
                    }
                }
            }

            // The handler is added after the items are checked, so the initial checks don't re-add
            // banners. It is removed at the start of Initialize, so calling it again keeps a single handler.
            this.lvBanners.ItemCheck += lvBanners_ItemCheck;

            this.lvBanners.EndUpdate();
        }

        /// <summary>
        /// ItemCheck fires before the item's Checked flag changes, so the new state comes from
        /// e.NewValue and not from the item.
        /// </summary>
        private void lvBanners_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked)
            {
                // The guard keeps a banner from being added twice.
                if (!this.m_oSettings.Banners.Contains(this.lvBanners.Items[e.Index].Text))
                {
                    this.m_oSettings.Banners.Add(this.lvBanners.Items[e.Index].Text);
                }
            }
            else
            {
                this.m_oSettings.Banners.Remove(this.lvBanners.Items[e.Index].Text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list sits 20 pixels below the group's top and is anchored on all sides, so it
        /// resizes with the control. Checkboxes and one header-less column make each row a single
        /// tickable variable name.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupCountsBanner = new GroupPanel();
            this.lvBanners = new System.Windows.Forms.ListView();
            this.columnBanners = new ColumnHeader();
            this.groupCountsBanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupCountsBanner
            // 
            this.groupCountsBanner.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupCountsBanner.BackColor = SystemColors.Control;
            this.groupCountsBanner.Controls.Add(this.lvBanners);
            this.groupCountsBanner.Location = new Point(3, 3);
            this.groupCountsBanner.Name = "groupCountsBanner";
            this.groupCountsBanner.Size = new Size(494, 203);
            this.groupCountsBanner.TabIndex = 12;
            this.groupCountsBanner.TabStop = false;
            this.groupCountsBanner.Text = "Banners (Column Variables)";
            // 
            // lvBanners
            // 
            this.lvBanners.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvBanners.CheckBoxes = true;
            this.lvBanners.Columns.AddRange(new ColumnHeader[] { this.columnBanners });
            this.lvBanners.FullRowSelect = true;
            this.lvBanners.HeaderStyle = ColumnHeaderStyle.None;
            this.lvBanners.HideSelection = false;
            this.lvBanners.Location = new Point(0, 20);
            this.lvBanners.Name = "lvBanners";
            this.lvBanners.Size = new Size(494, 183);
            this.lvBanners.TabIndex = 0;
            this.lvBanners.UseCompatibleStateImageBehavior = false;
            this.lvBanners.View = View.Details;
            // 
            // columnBanners
            // 
            this.columnBanners.Text = "";
            this.columnBanners.Width = 520;
            // 
            // CbcCountsAdvancedSettingsControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.groupCountsBanner);
            this.Name = "CbcCountsAdvancedSettingsControl";
            this.Size = new Size(500, 206);
            this.groupCountsBanner.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
