/*
 * Keeps five group panels stacked top to bottom, each placed just below the one above plus that
 * panel's bottom margin. Each SizeChanged handler moves the next panel, then calls that panel's
 * handler, so one resize reflows everything beneath it.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class AcbcUnacceptableSettings : UserControl
	{
		public AcbcUnacceptableSettings()
		{
			InitializeComponent();
		}

		private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
		{
			this.groupSidePanel.Top = this.groupQuestionFormat.Bottom + this.groupQuestionFormat.Margin.Bottom;
			// Moving Top changes location, not size, so the next panel's SizeChanged would not
			// fire; calling its handler directly continues the cascade.
			this.groupSidePanel_SizeChanged(sender, e);
		}

		private void groupSidePanel_SizeChanged(object sender, EventArgs e)
		{
			this.groupQuestionBody.Top = this.groupSidePanel.Bottom + this.groupSidePanel.Margin.Bottom;
			this.groupQuestionBody_SizeChanged(sender, e);
		}

		private void groupQuestionBody_SizeChanged(object sender, EventArgs e)
		{
			this.groupAttributeLevelSettings.Top = this.groupQuestionBody.Bottom + this.groupQuestionBody.Margin.Bottom;
			this.groupAttributeLevelSettings_SizeChanged(sender, e);
		}

		private void groupAttributeLevelSettings_SizeChanged(object sender, EventArgs e)
		{
			this.groupAttributeLevelDisplay.Top = this.groupAttributeLevelSettings.Bottom + this.groupAttributeLevelSettings.Margin.Bottom;
		}
	}
}
