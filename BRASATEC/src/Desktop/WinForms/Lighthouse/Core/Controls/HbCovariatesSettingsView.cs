/*
 * Binds the population model settings passed to Initialize to the two number fields, the custom
 * prior covariance panel and the alpha matrix view. Edits are written straight back into that
 * settings object by the change handlers. Initialize must run before anything else, because the
 * handlers and IsModified all dereference the stored settings. The size handlers keep the alpha
 * group panel 5 pixels below the covariance group panel at the same width. Group panels grow by
 * the pixel deltas their child views report.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;

using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal partial class HbCovariatesSettingsView : UserControl
	{
		/// <summary>
		/// Null until Initialize runs.
		/// </summary>
		private ISupportHbPopulationModelSettings _populationModelSettings;

		public HbCovariatesSettingsView()
		{
			InitializeComponent();
		}

		#region Public Properties
		public bool PriorCovMatrixClosed
		{
			get { return _customPriorCovariancesCheckBoxPanel.Closed; }
			set { _customPriorCovariancesCheckBoxPanel.Closed = value; }
		}

		public bool PriorAlphaClosed
		{
			get { return _alphaMatrixView.PriorAlphaClosed; }
			set { _alphaMatrixView.PriorAlphaClosed = value; }
		}

		public bool CovariatesClosed
		{
			get { return _alphaMatrixView.CovariatesClosed; }
			set { _alphaMatrixView.CovariatesClosed = value; }
		}
		#endregion Public Properties

		#region Public Methods
		public void Initialize(ISupportHbPopulationModelSettings oSettings, Action refreshCovariatesAction)
		{
			_populationModelSettings = oSettings;
			// Values are loaded before ValueChanged is hooked, so filling the field does not write
			// back into the settings.
			InitializeNumberSetting(_priorDegreesOfFreedomNumberSetting, oSettings.PopulationModelSettings.PriorDegreesOfFreedom);
			_priorDegreesOfFreedomNumberSetting.ValueChanged += PriorDegreesOfFreedomNumberSetting_ValueChanged;
			InitializeNumberSetting(_priorVarianceNumberSetting, oSettings.PopulationModelSettings.PriorVariance);
			_priorVarianceNumberSetting.ValueChanged += PriorVarianceNumberSetting_ValueChanged;

			_customPriorCovariancesCheckBoxPanel.CheckedChanged += CustomPriorCovariancesCheckBoxPanel_CheckedChanged;
			_customPriorCovariancesCheckBoxPanel.Checked = oSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled;

			// Called directly so the enabled and closed state is applied even when assigning
			// Checked did not change it and raised no event.
			CustomPriorCovariancesCheckBoxPanel_CheckedChanged(this, EventArgs.Empty);

			_priorCovarianceMatrixView.Initialize(oSettings.PopulationModelSettings.PriorCovarianceMatrixInfo);

			_alphaMatrixView.Initialize(oSettings.PopulationModelSettings.AlphaMatrixInfo, refreshCovariatesAction);
			_alphaMatrixView.AlphaMatrixTypeChanged += AlphaMatrixView_AlphaMatrixTypeChanged;
		}

		public void RefreshDisplay()
		{
			_alphaMatrixView.RefreshDisplay();
		}

		/// <summary>
		/// Reports a change when the settings differ from their defaults or the custom prior
		/// covariance matrix is switched on.
		/// </summary>
		public bool IsModified()
		{
			return !(_populationModelSettings.PopulationModelSettings.IsDefault() &&
			         _populationModelSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled == false);
		}

		/// <summary>
		/// Only the controls are reset here; the alpha matrix view is left untouched.
		/// </summary>
		public void Reset()
		{
			_priorDegreesOfFreedomNumberSetting.Value = _priorDegreesOfFreedomNumberSetting.Default;
			_priorVarianceNumberSetting.Value = _priorVarianceNumberSetting.Default;
			_customPriorCovariancesCheckBoxPanel.Checked = false;
		}

		/// <summary>
		/// Only the two number fields are checked; the matrix views are not validated here.
		/// </summary>
		public bool Verify()
		{
			return _priorDegreesOfFreedomNumberSetting.IsValid() && _priorVarianceNumberSetting.IsValid();
		}
		#endregion Public Methods

		#region Internal Methods
		/// <summary>
		/// Because setting is dynamic, its Value, Default, Min and Max members are bound at run
		/// time. This lets both the whole-number and the decimal setting share the method. A
		/// missing member fails only at run time.
		/// </summary>
		internal static void InitializeNumberSetting(NumberSetting numberSetting, dynamic setting)
		{
			numberSetting.Value = setting.Value;
			numberSetting.Default = setting.Default;
			numberSetting.Min = setting.Min;
			numberSetting.Max = setting.Max;
		}
		#endregion Internal Methods

		#region Event Handlers
		private void CovarianceMatrixGroupPanel_SizeChanged(object a, EventArgs e)
		{
			int GetScrollBarWidth()
			{
				if (VerticalScroll.Visible)
				{
					return SystemInformation.VerticalScrollBarWidth;
				}
				return 0;
			}

			// Centres the number panel, shifted by half the scroll bar width when one shows, and
			// is clamped at 0. Example: group width 500, panel 400 and a 17-pixel scroll bar give
			// (500 - 400 + 17) / 2 = 58.
			_covarianceMatrixPanel.Left = Math.Max((_covarianceMatrixGroupPanel.Width - _covarianceMatrixPanel.Width + GetScrollBarWidth()) / 2, 0);
			_alphaMatrixGroupPanel.Top = _covarianceMatrixGroupPanel.Bottom + 5;
			_alphaMatrixGroupPanel.Width = _covarianceMatrixGroupPanel.Width;
			Invalidate();
		}

		private void PriorDegreesOfFreedomNumberSetting_ValueChanged(object a, EventArgs e)
		{
			// Convert.ToInt32 rounds a fractional double to the nearest integer, with halves going
			// to the even one.
			_populationModelSettings.PopulationModelSettings.PriorDegreesOfFreedom.Value = Convert.ToInt32(_priorDegreesOfFreedomNumberSetting.Value);
		}

		private void PriorVarianceNumberSetting_ValueChanged(object a, EventArgs e)
		{
			_populationModelSettings.PopulationModelSettings.PriorVariance.Value = _priorVarianceNumberSetting.Value;
		}

		private void CustomPriorCovariancesCheckBoxPanel_CheckedChanged(object a, EventArgs e)
		{
			_populationModelSettings.PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = _customPriorCovariancesCheckBoxPanel.Checked;
			_priorCovarianceMatrixView.Enabled = _customPriorCovariancesCheckBoxPanel.Checked;
			// Prior variance can be edited only while the custom matrix is off. The matrix panel
			// opens when the box is checked and collapses when it is cleared.
			_priorVarianceNumberSetting.Enabled = !_customPriorCovariancesCheckBoxPanel.Checked;
			if (_customPriorCovariancesCheckBoxPanel.Checked)
			{
				PriorCovMatrixClosed = false;
			}
			else
			{
				PriorCovMatrixClosed = true;
			}
		}

		private void CustomPriorCovariancesCheckBoxPanel_HeightChanged(object a, int iNumPixels)
		{
			// Growing the group panel raises its SizeChanged event, which moves the alpha panel
			// down by the same amount.
			_covarianceMatrixGroupPanel.Height += iNumPixels;
		}

		private void AlphaMatrixGroupPanel_SizeChanged(object a, EventArgs e)
		{
			_alphaMatrixGroupPanel.Width = _covarianceMatrixGroupPanel.Width;
		}

		private void AlphaMatrixView_HeightChanged(object a, int iNumPixels)
		{
			_alphaMatrixGroupPanel.Height += iNumPixels;
		}

		private void AlphaMatrixView_AlphaMatrixTypeChanged(object a, EventArgs eventArgs )
		{
			// Each known type opens at most one of the prior alpha and covariates sections. Any
			// other value leaves both as they are.
			switch ( _populationModelSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType )
			{
				case AlphaMatrixType.Default:
					PriorAlphaClosed = true;
					CovariatesClosed = true;
					break;
				case AlphaMatrixType.CustomPrior:
					PriorAlphaClosed = false;
					CovariatesClosed = true;
					break;
				case AlphaMatrixType.Covariates:
					PriorAlphaClosed = true;
					CovariatesClosed = false;
					break;
			}
		}
		#endregion Event Handlers
	}
}
