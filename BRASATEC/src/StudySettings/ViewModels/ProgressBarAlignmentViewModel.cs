/*
 * Pairs a display label with a progress bar alignment value, and serves as one entry in an
 * alignment choice list.
 */
namespace StudySettings.ViewModels
{
	public class ProgressBarAlignmentViewModel 
	{
		public ProgressBarAlignmentViewModel(string label, BRASATEC.ZaldeVia.Modules.EAlign.Enum alignment)
		{
			Label = label;
			Alignment = alignment;
		}

		public string Label { get; set; }

		public BRASATEC.ZaldeVia.Modules.EAlign.Enum Alignment { get; set; }
	}
}
