/*
 * Pairs a display label with a progress bar position value. It is not bindable, so neither
 * property raises change notifications.
 */
namespace StudySettings.ViewModels
{
	public class ProgressBarPositionViewModel
	{
		public ProgressBarPositionViewModel(string label, BRASATEC.ZaldeVia.Modules.EProgressBarPosition.Enum position)
		{
			Label = label;
			Position = position;
		}

		public string Label
		{
			get; set;
		}

		public BRASATEC.ZaldeVia.Modules.EProgressBarPosition.Enum Position
		{
			get; set;
		}
	}
}
