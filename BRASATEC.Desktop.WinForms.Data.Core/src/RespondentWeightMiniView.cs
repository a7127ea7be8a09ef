/*
 * Shows a single drop-down for choosing the weighting variable and writes the chosen item index
 * straight into an IRespondentWeightInfo. Item 0 is NoneText and variable k (0-based) sits at item
 * k+1, so WeightingVariable uses that same numbering. Initialize stores both sources and fills the
 * list, and RefreshWeights refills it from the current data. An empty variable set or a failure
 * leaves the control disabled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Data.RespondentWeightInfo;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
	[ExcludeFromCodeCoverage]
	public class RespondentWeightMiniView : UserControl
	{
		#region Public members
		/// <summary>
		/// Read only when the list is filled, so set it before Initialize or call RefreshWeights
		/// after changing it.
		/// </summary>
		public string NoneText { get; set; }
		#endregion

		#region Constructors
		public RespondentWeightMiniView()
		{
			InitializeComponent();

			NoneText = "Do not weight respondents";
		}

		public void Initialize(IDemographicVariableInfo demographics, IRespondentWeightInfo respweights)
		{
			DemographicData = demographics;
			RespondentWeightInfo = respweights;
			DemographicFileChanged(this, EventArgs.Empty);
		}

		public void RefreshWeights()
		{
			DemographicFileChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Private members
		private IDemographicVariableInfo DemographicData { get; set; }
		private IRespondentWeightInfo RespondentWeightInfo { get; set; }

		/// <summary>
		/// Any requested height is replaced by 21, matching the combo box, so layout can change
		/// only position and width.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// fixed height of 21
			base.SetBoundsCore(x, y, width, 21, specified);
		}

		private void Variable_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (RespondentWeightInfo is not null)
			{
				RespondentWeightInfo.WeightingVariable = cbVariable.SelectedIndex;
			}
		}

		private void DemographicFileChanged(object sender, EventArgs e)
		{
			try
			{
				cbVariable.Items.Clear();
				if (DemographicData.DemographicVariables.Any())
				{
					cbVariable.Items.Add(NoneText);
					cbVariable.Items.AddRange(DemographicData.DemographicVariables.Select(v => v.Label).ToArray());
					int w = RespondentWeightInfo.WeightingVariable;

					// For example, with variables A and B a stored 2 selects B, while -1 or 3
					// falls back to NoneText.
					if (w >= 0 && w < cbVariable.Items.Count)
					{
						cbVariable.SelectedIndex = w;
					}
					else
					{
						cbVariable.SelectedIndex = 0;
					}
				}
			}
			catch
			{
				cbVariable.Items.Clear();
			}

			// Disabled when there are no variables or filling the list failed.
			Enabled = cbVariable.Items.Count > 0;
		}
		#endregion

		#region Designer members
		private IContainer components;
		private Label lblVariable;
		private ComboBox cbVariable;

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
			lblVariable = new Label();
			cbVariable = new ComboBox();
			SuspendLayout();
			//
			// lblVariable
			//
			lblVariable.AutoSize = true;
			lblVariable.Location = new Point(3, 3);
			lblVariable.Name = "lblVariable";
			lblVariable.Size = new Size(95, 13);
			lblVariable.TabIndex = 0;
			lblVariable.Text = "Weighting variable";
			//
			// cbVariable
			//
			cbVariable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbVariable.DropDownStyle = ComboBoxStyle.DropDownList;
			cbVariable.FormattingEnabled = true;
			cbVariable.Location = new Point(104, 0);
			cbVariable.Name = "cbVariable";
			cbVariable.Size = new Size(296, 21);
			cbVariable.TabIndex = 1;
			cbVariable.SelectedIndexChanged += Variable_SelectedIndexChanged;
			//
			// RespondentWeightMiniView
			//
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(cbVariable);
			Controls.Add(lblVariable);
			Name = "RespondentWeightMiniView";
			Size = new Size(400, 21);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
