/*
 * Binds a shared report-settings object to the level-of-analysis check boxes, the precision
 * spinner and the best/worst combo. Initialize sets each control from the settings before
 * attaching the change handlers, so loading values does not write them back. Each handler then
 * copies a single change into the same settings object.
 */
using System;
using System.Windows.Forms;

using BRASATEC.Analysis.CBC;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class CbcCountsSettingsControl : UserControl
	{
		#region members

		private CCbcCountsReportSettings m_oSettings;

		#endregion

		#region constructors

		public CbcCountsSettingsControl()
		{
			InitializeComponent();
		}

		#endregion

		#region public methods

		public void Initialize(CCbcCountsReportSettings oSettings)
		{
			m_oSettings = oSettings;

			// A box is checked when its level (1, 2 or 3, the same number as the box's Tag)
			// appears in LevelsOfAnalysis.
			chkCountsMainEffects.Checked = oSettings.LevelsOfAnalysis.IndexOf(v => v == 1) != -1;
			chkCountsTwoWay.Checked = oSettings.LevelsOfAnalysis.IndexOf(v => v == 2) != -1;
			chkCountsThreeWay.Checked = oSettings.LevelsOfAnalysis.IndexOf(v => v == 3) != -1;

			chkCountsMainEffects.CheckedChanged += LevelAnalysis_CheckChanged;
			chkCountsTwoWay.CheckedChanged += LevelAnalysis_CheckChanged;
			chkCountsThreeWay.CheckedChanged += LevelAnalysis_CheckChanged;
			

			// The spinner's range is 0 to 16, and NumericUpDown throws if the value is outside
			// that range.
			nudPrecision.Value = oSettings.Precision;
			// Selects the entry whose text equals the enum's description. If no entry matches,
			// IndexOf gives -1 and nothing is selected.
			cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());

			nudPrecision.ValueChanged += nudPrecision_ValueChanged;
			cboBestWorst.SelectedIndexChanged += cboBestWorst_SelectedIndexChanged;
		}

		#endregion

		#region public properties

		[System.ComponentModel.DefaultValue(false)]
		public bool LevelOfAnalysisCollapsed
		{
			get { return groupLevelOfAnalysis.Closed; }
			set { groupLevelOfAnalysis.Closed = value; }
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool DataCodingCollapsed
		{
			get { return groupDataCoding.Closed; }
			set { groupDataCoding.Closed = value; }
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool BestWorstEnabled
		{
			get { return lblBestWorst.Enabled; }
			set
			{
				lblBestWorst.Enabled = value;
				cboBestWorst.Enabled = value;
			}
		}

		#endregion

		#region event handlers

		/// <summary>
		/// The combo order fixes the mapping: 0 is Standard, 1 is Best and 2 is Worst. Any other
		/// index, such as -1, leaves the setting unchanged.
		/// </summary>
		private void cboBestWorst_SelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			switch(cboBestWorst.SelectedIndex)
			{
				case 0:
					m_oSettings.BestWorstTaskType = BestWorstBuildOptions.Standard;
					break;
				case 1:
					m_oSettings.BestWorstTaskType = BestWorstBuildOptions.Best;
					break;
				case 2:
					m_oSettings.BestWorstTaskType = BestWorstBuildOptions.Worst;
					break;
			}
		}

		private void nudPrecision_ValueChanged(object sender, EventArgs eventArgs)
		{
			m_oSettings.Precision = (int)nudPrecision.Value;
		}

		private void LevelAnalysis_CheckChanged(object sender, EventArgs e)
		{
			var chk = (CheckBox)sender;
			// Tag holds the level number set in the designer. Each check adds one entry, and each
			// uncheck removes only the first matching entry.
			var val = (int)chk.Tag;
			if (chk.Checked)
			{
				m_oSettings.LevelsOfAnalysis.Add(val);
			}
			else
			{
				int index = m_oSettings.LevelsOfAnalysis.IndexOf(v => v == val);
				if (index != -1)
				{
					m_oSettings.LevelsOfAnalysis.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Keeps the data-coding group as wide as the analysis group and 5 pixels below it, for
		/// example when the analysis group is collapsed or expanded.
		/// </summary>
		private void groupLevelOfAnalysis_SizeChanged(object sender, EventArgs e)
		{
			groupDataCoding.Width = groupLevelOfAnalysis.Width;
			groupDataCoding.Top = groupLevelOfAnalysis.Bottom + 5;
		}

		#endregion
	}
}
