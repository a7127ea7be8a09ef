/*
 * Sets up the shared create-survey dialog for save-as: a fixed title and help context, save-as
 * mode on, and the current study path passed to the base with a trailing folder named after the
 * study cut off.
 */
using System;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels.Create_Survey;

public sealed class SaveStudyAsViewModel : CreateSurveyViewModel
{
	public override string WindowTitle { get; } = "Save Lighthouse Studio Study As";
	public override string HelpContextId { get; } = "save-lighthouse-project-as";
	public override bool IsSaveAsMode { get; } = true;

	public SaveStudyAsViewModel(string defaultStudyFolderPath, string currentStudyName, string currentStudyPath,
		ILicenseManager licenseManager, IDialogService dialogService)
		: base(dialogService, licenseManager, defaultStudyFolderPath, currentStudyName , TrimOffStudyFolderName(currentStudyName, currentStudyPath))
	{
	}

	/// <summary>
	/// Example: "C:\S\Study1\" with name "study1" ends in a backslash, so the search repeats from
	/// two characters earlier, finds the backslash before "Study1", matches the name ignoring case
	/// and returns "C:\S\". A null path, a path with no backslash or a last segment that differs
	/// from the name is returned unchanged.
	/// </summary>
	private static string TrimOffStudyFolderName(string currentStudyName, string currentStudyPath)
	{
		string projectFilePath = currentStudyPath;

		if (projectFilePath is not null)
		{
			int directoryIndex = projectFilePath.LastIndexOf("\\") + 1;
			if (directoryIndex == projectFilePath.Length)
			{
				directoryIndex = projectFilePath.LastIndexOf("\\", Math.Max(directoryIndex - 2, 0)) + 1;
			}

			if (directoryIndex > 0 &&
			    string.Compare(projectFilePath.Substring(directoryIndex).TrimEnd('\\'), currentStudyName,
				    StringComparison.OrdinalIgnoreCase) == 0)
			{
				projectFilePath = projectFilePath.Substring(0, directoryIndex);
			}
		}

		return projectFilePath;
	}
}
