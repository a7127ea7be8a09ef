/*
 * Lists the banner entries a user can check and keeps the settings object's Banners collection in
 * step with those checks. Initialize stores the settings, rebuilds the list in natural key order
 * and keeps only integer or numeric entries that have an owner and value labels. It also drops any
 * earlier banner that no longer appears in the list. After that, the ItemCheck handler adds or
 * removes each item's text in the same settings object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BRASATEC.Forms.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class CbcCountsAdvancedSettingsControl : UserControl
	{
		#region members

		private CCbcCountsReportSettings m_oSettings;

		#endregion

		#region constructors

		public CbcCountsAdvancedSettingsControl()
		{
			InitializeComponent();
		}

		#endregion

		#region public methods

		public void Initialize(CCbcCountsReportSettings oSettings, Dictionary<string, DataInfo> oInfo)
		{
			m_oSettings = oSettings;

			// The handler is detached while the list is filled, so setting Checked below does not
			// also write to Banners. It is attached again once the list is built.
			lvBanners.ItemCheck -= lvBanners_ItemCheck;
			lvBanners.BeginUpdate();
			lvBanners.Items.Clear();
			var comparer = new NaturalStringComparer(false);
			// A copy is taken before Banners is cleared, so earlier choices can be restored.
			// Afterwards Banners holds only saved keys that still qualify: saved {A, Z} with only
			// A listed leaves {A}.
			HashSet<string> originalBanners = new HashSet<string>(oSettings.Banners);
			oSettings.Banners.Clear();
			foreach (KeyValuePair<string, DataInfo> kvp in oInfo.OrderBy(kvp => kvp.Key, comparer))
			{
				if (kvp.Value.Owner != null && ((kvp.Value.DataType == EDataType.Enum.INTEGER) || (kvp.Value.DataType == EDataType.Enum.NUMERIC)))
				{
					if (kvp.Value.Owner.GetValueLabels(kvp.Value.Name) != null)
					{
						var item = lvBanners.Items.Add(kvp.Key);
						item.Checked = originalBanners.Contains(kvp.Key);
						if (item.Checked)
						{
							oSettings.Banners.Add(kvp.Key);
						}
					}
				}
			}
			lvBanners.ItemCheck += lvBanners_ItemCheck;
			lvBanners.EndUpdate();
		}

		#endregion

		#region public properties

		[System.ComponentModel.DefaultValue(false)]
		public bool BannerCollapsed
		{
			get { return groupCountsBanner.Closed; }
			set { groupCountsBanner.Closed = value; }
		}

		#endregion

		#region event handlers

		/// <summary>
		/// ItemCheck fires before the state changes, so e.NewValue is read rather than the item's
		/// Checked. The Contains test keeps entries unique.
		/// </summary>
		private void lvBanners_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (e.NewValue == CheckState.Checked)
			{
				if (!m_oSettings.Banners.Contains(lvBanners.Items[e.Index].Text))
				{
					m_oSettings.Banners.Add(lvBanners.Items[e.Index].Text);
				}
			}
			else
			{
				m_oSettings.Banners.Remove(lvBanners.Items[e.Index].Text);
			}
		}

		#endregion
	}
}
