/*
 * Wraps the additional settings view model and forwards Create and Save to it, so callers load and
 * store the advanced settings through one object.
 */
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Classes;

namespace StudySettings.ViewModels
{
	public class StudySettingsAdvancedControlViewModel : BindableBase
	{
		public StudySettingsAdvancedControlViewModel()
		{
			// Starts with an empty child so the property isn't null before Create replaces it with
			// a filled one.
			AdditionalSettingsControlViewModel = new StudySettingsAdditionalSettingsControlViewModel();
		}

		public StudySettingsAdditionalSettingsControlViewModel AdditionalSettingsControlViewModel { get; set; }

		public static StudySettingsAdvancedControlViewModel Create(FormatSettings formatSettings, ServerSettings serverSettings)
		{
			return new StudySettingsAdvancedControlViewModel
			{
				AdditionalSettingsControlViewModel = StudySettingsAdditionalSettingsControlViewModel.Create(formatSettings, serverSettings)
			};
		}

		public static void Save(StudySettingsAdvancedControlViewModel vm, FormatSettings formatSettings, ServerSettings serverSettings)
		{
			StudySettingsAdditionalSettingsControlViewModel.Save(vm.AdditionalSettingsControlViewModel, formatSettings, serverSettings);
		}
	}
}
