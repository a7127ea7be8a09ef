/*
 * Abstract base for dialogs that create a new study or save the current one under a new name;
 * subclasses supply WindowTitle, HelpContextId and IsSaveAsMode. Name and folder are trimmed on
 * set and joined into a study folder path plus a .brasatec file path with normalized separators.
 * Save runs the same validation the command uses for can-execute, asks before deleting an existing
 * study folder, waits for it to vanish, creates the folder and closes with DialogResult true;
 * cancel closes with false. Licensing modes are listed only when the license manager reports more
 * than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using FolderBrowserForWPF;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Extensions;
using Path = System.IO.Path;
using Directory = System.IO.Directory;

namespace BRASATEC.LighthouseStudio.ViewModels
{
	public abstract class CreateSurveyViewModel : ViewModelBase
	{
		private readonly IDialogService _dialogService;
		private readonly string _defaultStudyFolderPath;
		private readonly string _currentStudyName;
		private readonly string _currentStudyFolderPath;
		private string _studyName;
		private string _studyFolderPath;

		private LicensingModeViewModel _selectedLicensingMode;
		private IEnumerable<LicensingModeViewModel> _licensingModes;
		private bool _useNewDefaultFolderLocation;
		private string _errorText;

		/// <summary>
		/// Exposed for binding; nothing in this class applies it.
		/// </summary>
		public string StudyMask { get; } = @"{char:24:a-zA-Z0-9_}";
		abstract public string WindowTitle { get; }
		abstract public string HelpContextId { get; }
		abstract public bool IsSaveAsMode { get; }

		/// <summary>
		/// Trimmed on set, so validation and paths see the trimmed value; null stays null.
		/// </summary>
		public string StudyName { get { return _studyName; } set { _studyName = value?.Trim(); RaisePropertyChanged(nameof(StudyName)); } }
		/// <summary>
		/// IsNewDefaultFolderLocation derives from this path, so it is raised as well.
		/// </summary>
		public string StudyFolderPath { get { return _studyFolderPath; } set { _studyFolderPath = value?.Trim(); RaisePropertyChanged(nameof(StudyFolderPath)); RaisePropertyChanged(nameof(IsNewDefaultFolderLocation)); } }
		/// <summary>
		/// Joins folder and name with one separator after each. For example, "C:/Studies" and "abc"
		/// give "C:\Studies\abc\". FullStudyPath then gives "C:\Studies\abc\abc.brasatec".
		/// </summary>
		private string StudyFolderPathAndStudyFolder { get { return EnsureTrailingSlash(StudyFolderPath) + EnsureTrailingSlash(StudyName); } }
		public string FullStudyPath { get { return StudyFolderPathAndStudyFolder + StudyName + ".brasatec"; } }

		public LicensingModeViewModel SelectedLicensingMode { get { return _selectedLicensingMode; } set { _selectedLicensingMode = value; RaisePropertyChanged(nameof(SelectedLicensingMode)); } }
		public IEnumerable<LicensingModeViewModel> LicensingModes { get { return _licensingModes; } set { _licensingModes = value; RaisePropertyChanged(nameof(LicensingModes)); } }
		/// <summary>
		/// Compares raw strings without separator normalization, so "C:\Studies" and "C:\Studies\"
		/// do not count as equal.
		/// </summary>
		public bool IsNewDefaultFolderLocation { get { return _defaultStudyFolderPath.Equals(StudyFolderPath, StringComparison.OrdinalIgnoreCase); } }
		public bool UseNewDefaultFolderLocation { get { return _useNewDefaultFolderLocation; } set { _useNewDefaultFolderLocation = value; RaisePropertyChanged(nameof(UseNewDefaultFolderLocation)); } }

		public BasicCommand ChooseFolderCommand { get; set; }
		public BasicCommand CloseWindowSaveCommand { get; set; }
		public BasicCommand CloseWindowCancelCommand { get; set; }

		public string ErrorText { get { return _errorText; } set { _errorText = value; RaisePropertyChanged(nameof(ErrorText)); } }
		/// <summary>
		/// Same role as in the folder dialog: false lets an untouched empty name pass can-execute
		/// until input or a save attempt sets it.
		/// </summary>
		private bool haveEnteredChar;

		protected CreateSurveyViewModel(IDialogService dialogService, ILicenseManager licenseManager, string defaultStudyFolderPath, string currentStudyName, string currentStudyFolderPath)
		{
			_dialogService = dialogService;
			_defaultStudyFolderPath = defaultStudyFolderPath;
			_currentStudyName = currentStudyName;
			// Normalized once so the save-as comparison matches the form
			// StudyFolderPathAndStudyFolder produces.
			_currentStudyFolderPath = EnsureTrailingSlash(currentStudyFolderPath);
			StudyFolderPath = _defaultStudyFolderPath;
			// IsSaveAsMode is read here, before any subclass constructor body runs; in save-as
			// mode the current location and name replace the default folder.
			if (IsSaveAsMode)
			{
				StudyFolderPath = _currentStudyFolderPath;
				StudyName = _currentStudyName;
			}
			ChooseFolderCommand = new BasicCommand(ChooseFolder);
			CloseWindowSaveCommand = new BasicCommand(CloseWindowSave, CanCloseWindowSave);
			CloseWindowCancelCommand = new BasicCommand(CloseWindowCancel);

			IList<LicensingMode> licensingModes = licenseManager.LicensingModes;
			LicensingMode currentLicensingMode = licenseManager.CurrentLicensingMode;

			// With one or no modes, LicensingModes and SelectedLicensingMode stay null; otherwise
			// First requires the current mode to be in the list.
			if (licensingModes.Count > 1)
			{
				LicensingModes = licensingModes.Select(lm => new LicensingModeViewModel { LicensingMode = lm, Name = lm.ToDescription() }).ToList();
				SelectedLicensingMode = LicensingModes.First(lm => lm.LicensingMode == currentLicensingMode);
			}

			RaisePropertyChanged(nameof(WindowTitle));
			RaisePropertyChanged(nameof(HelpContextId));
			RaisePropertyChanged(nameof(IsNewDefaultFolderLocation));
		}

		private void ChooseFolder(object a)
		{
			// Browsing starts at the chosen folder if it exists on disk, else at the default
			// folder.
			string path = Directory.Exists(_studyFolderPath) ? _studyFolderPath : _defaultStudyFolderPath;

			Dialog dialog = new Dialog
			{
				Title = "Choose a New Study Location",
				FileName = path
			};

			// Show returns a nullable result; only an explicit true takes the chosen folder, and
			// null counts as cancel.
			if (_dialogService.Show(dialog, true) == true)
			{
				StudyFolderPath = dialog.FileName;
			}
		}

		private bool CanCloseWindowSave(object a)
		{
			ErrorText = "";

			// An empty name before any input is accepted so the save command starts enabled.
			if (!haveEnteredChar && string.IsNullOrEmpty(StudyName))
			{
				return true;
			}

			if (string.IsNullOrEmpty(StudyName) || string.IsNullOrWhiteSpace(StudyName))
			{
				ErrorText = "Study name cannot be blank.";
				return false;
			}
			haveEnteredChar = true;

			// Name rules are delegated; the helper's message is prefixed to the prompt.
			if (!ZaldeVia.Modules.NamingHelpers.IsValidStudyName(StudyName, out string invalidStudyNameMessage))
			{
				ErrorText = invalidStudyNameMessage + "  Please enter a different study name.";
				return false;
			}

			if (string.IsNullOrWhiteSpace(StudyFolderPath))
			{
				ErrorText = "The location cannot be blank.  Please enter a different location or click the \"Browse...\" button.";
				return false;
			}

			// Both sides are normalized with trailing separators, and the comparison ignores case.
			if (IsSaveAsMode && string.Equals(StudyFolderPathAndStudyFolder, _currentStudyFolderPath + EnsureTrailingSlash(_currentStudyName), StringComparison.OrdinalIgnoreCase))
			{
				// Example: current "C:\Studies\" and "abc", with a new folder "c:/studies" and
				// name "ABC", both give "C:\Studies\abc\" ignoring case, so the save is refused.
				ErrorText = "'Save As' cannot save to the same folder as the current study.";
				return false;
			}

			return true;
		}


		private void CloseWindowCancel(object o)
		{
			Window w = (Window)o;
			// The caller of ShowDialog sees false for a cancel.
			w.DialogResult = false;
			CloseWindow(w);
		}
		private static void CloseWindow(Window w) { w.Close(); }

		private void CloseWindowSave(object o)
		{
			haveEnteredChar = true;

			if (CanCloseWindowSave(o))
			{
				Window win = (Window)o;

				// An existing target prompts for overwrite; answering No returns and leaves the
				// dialog open.
				if (Directory.Exists(StudyFolderPathAndStudyFolder))
				{
					string txt = "The specified study location:\n\n" + StudyFolderPathAndStudyFolder + "\n\nalready exists.  Would you like to overwrite this location?\n\n(NOTE: by clicking \"Yes\" ALL folders and files within the specified location will be deleted!)";
					UserInteractionResult res = _dialogService.Present(txt, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Caution);

					if (res == UserInteractionResult.No)
					{
						return;
					}

					try
					{
						// Recursive delete; a false result becomes an IOException so the same
						// catch reports it.
						bool deleted = PathHelpers.TryDeleteDirectory(StudyFolderPathAndStudyFolder, true);
						if (!deleted)
							throw new System.IO.IOException($"Directory '{StudyFolderPathAndStudyFolder}' could not be deleted.");
						// Polls up to 50 times at 100 ms, about 5 seconds, and stops as soon as
						// the directory is gone; if it still exists afterwards, creation is
						// attempted anyway.
						for (int i = 0; Directory.Exists(StudyFolderPathAndStudyFolder) && i < 50; ++i)
						{
							Thread.Sleep(100);
						}
					}
					catch (Exception ex)
					{
						_dialogService.Present("Unable to delete the folder.\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
						return;
					}
				}

				try
				{
					// CreateDirectory also creates any missing parent folders.
					Directory.CreateDirectory(StudyFolderPathAndStudyFolder);
				}
				catch (Exception ex)
				{
					_dialogService.Present("Unable to create the folder.\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					return;
				}

				// True is set only after the study folder exists.
				win.DialogResult = true;
				CloseWindow(win);
			}
			else
			{
				// Invalid input is shown in an error dialog and the window stays open.
				_dialogService.Present(ErrorText, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}

		/// <summary>
		/// Example: "C:/Studies" becomes "C:\Studies\" on Windows, "abc" becomes "abc\", a path
		/// already ending in the separator is unchanged, and null returns null.
		/// </summary>
		private string EnsureTrailingSlash(string dirName)
		{
			if (dirName != null)
			{
				dirName = dirName.Replace('/', Path.DirectorySeparatorChar);
				if (!dirName.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					dirName += Path.DirectorySeparatorChar;
				}
			}
			return dirName;
		}
	}
}
