/*
 * Supplies the new-study title and help context to the shared create-survey base and passes the
 * folder and current study values through unchanged. IsSaveAsMode has no initializer, so it stays
 * false.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels.Create_Survey;

public sealed class NewStudyViewModel : CreateSurveyViewModel
{
	public override string WindowTitle { get; } = "New Lighthouse Studio Study";
	public override string HelpContextId { get; } = "new-lighthouse-project";

	public NewStudyViewModel(string defaultStudyFolderPath, string? currentStudyName, string? currentStudyPath,
		ILicenseManager licenseManager, IDialogService dialogService)
		: base(dialogService, licenseManager, defaultStudyFolderPath, currentStudyName, currentStudyPath)
	{
	}

	public override bool IsSaveAsMode { get; }
}
