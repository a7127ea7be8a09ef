/*
 * Presents the weighting choice as a radio list, with NoneText first and each demographic
 * variable's label after it. It stores the selected position in an IRespondentWeightInfo as
 * WeightingVariable. Initialize and RefreshWeights both rebuild the list and select the stored
 * position when it is in range, otherwise item 0. They disable the control when there is nothing
 * to show.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
	[ExcludeFromCodeCoverage]
	public class RespondentWeightView : RadioListBox
	{
		#region Public members
		/// <summary>
		/// Read only when the list is built, so set it before Initialize or call RefreshWeights
		/// after changing it.
		/// </summary>
		public string NoneText { get; set; }
		#endregion

		#region Constructors
		public RespondentWeightView()
		{
			NoneText = "Do not weight respondents";
		}

		public void Initialize(IDemographicVariableInfo demographics, IRespondentWeightInfo respweights)
		{
			try
			{
				DemographicData = demographics;
				RespondentWeightInfo = respweights;

				Items.Clear();
				if (DemographicData.DemographicVariables.Any())
				{
					Items.Add(NoneText);
					Items.AddRange(DemographicData.DemographicVariables.Select(v => v.Label).ToArray());
					int selectedVariable = RespondentWeightInfo.WeightingVariable;

					// Item 0 is NoneText, so a stored 0 means no weighting and 1 is the first
					// variable.
					if (selectedVariable >= 0 && selectedVariable < Items.Count)
					{
						SelectedIndex = selectedVariable;
					}
					else
					{
						SelectedIndex = 0;
					}
				}
			}
			catch
			{
				Items.Clear();
			}

			Enabled = Items.Count > 0;
		}

		public void RefreshWeights()
		{
			DemographicFileChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Override members

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (RespondentWeightInfo is not null)
			{
				// Stored before the base call, so SelectedIndexChanged listeners run after the
				// weighting variable has changed.
				RespondentWeightInfo.WeightingVariable = SelectedIndex;
			}
			base.OnSelectedIndexChanged(e);
		}
		#endregion

		#region Private members

		private IDemographicVariableInfo DemographicData { get; set; }
		private IRespondentWeightInfo RespondentWeightInfo { get; set; }

		private void DemographicFileChanged(object sender, EventArgs e)
		{
			try
			{
				Items.Clear();
				if (DemographicData.DemographicVariables.Any())
				{
					Items.Add(NoneText);
					Items.AddRange(DemographicData.DemographicVariables.Select(v => v.Label).ToArray());
					int selectedVariable = RespondentWeightInfo.WeightingVariable;

					if (selectedVariable >= 0 && selectedVariable < Items.Count)
					{
						SelectedIndex = selectedVariable;
					}
					else
					{
						SelectedIndex = 0;
					}
				}
			}
			catch
			{
				Items.Clear();
			}

			// Disabled when there are no variables or building the list failed.
			Enabled = Items.Count > 0;
		}
		#endregion
	}
}
