/*
 * Holds the additional study settings for editing and maps them to and from FormatSettings and
 * ServerSettings. These cover response capture, doctype and meta tags, time zone, decimal
 * character, and numeric limits. Create builds a filled instance and Save writes it back; the two
 * mirror each other apart from fallbacks for missing numeric values. The doctype, meta tag and
 * decimal character setters also refresh the preview, while the other options only notify
 * bindings. Advanced page formatting is edited on a clone in a dialog and adopted only when that
 * dialog returns true.
 */
using LighthouseStudio.Core.WPF.Views.SurveySettings;
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StudySettings.ViewModels
{
	public class StudySettingsAdditionalSettingsControlViewModel : StudySettingsRefreshableViewModel
	{
		/// <summary>
		/// These are the values SelectedDecimalPointCharacter takes: 0 means a period and 1 means a
		/// comma.
		/// </summary>
		private const int PeriodDecimalCharacterIndex = 0;
		private const int CommaDecimalCharacterIndex = 1;

		public StudySettingsAdditionalSettingsControlViewModel()
		{
			AdvancedPageFormattingCommand = new DelegateCommand(AdvancedPageFormattingExecute);
		}

		#region Security and Response Options
		private bool _saveRespondentIpAddress;
		public bool SaveRespondentIpAddress
		{
			get { return _saveRespondentIpAddress; }
			set { SetProperty(ref _saveRespondentIpAddress, value); }
		}

		private bool _saveRespondentBrowserOperatingSystem;
		public bool SaveRespondentBrowserOperatingSystem
		{
			get { return _saveRespondentBrowserOperatingSystem; }
			set { SetProperty(ref _saveRespondentBrowserOperatingSystem, value); }
		}

		private bool _saveRespondentTimePerPage;
		public bool SaveRespondentTimePerPage
		{
			get { return _saveRespondentTimePerPage; }
			set { SetProperty(ref _saveRespondentTimePerPage, value); }
		}

		private bool _disableBrowserBack;
		public bool DisableBrowserBack
		{
			get { return _disableBrowserBack; }
			set { SetProperty(ref _disableBrowserBack, value); }
		}

		private bool _requireModernBrowsers;
		public bool RequireModernBrowsers
		{
			get { return _requireModernBrowsers; }
			set { SetProperty(ref _requireModernBrowsers, value); }
		}

		/// <summary>
		/// Accepts 1 to 99999999. Save writes an empty string when there is no validated value.
		/// </summary>
		public ValidatingNumericSettingViewModel<int> RespondentNumberStart { get; } = new ValidatingNumericSettingViewModel<int>(default, 1, 99999999, true);
		#endregion

		#region Doctype and Meta Tags

		private bool _useCustomDocType;
		public bool UseCustomDocType
		{
			get { return _useCustomDocType; }
			set
			{
				// Returning early on an unchanged value means assigning the same value again fires
				// neither a change notification nor a preview refresh; the other refreshing
				// setters use the same guard.
				if (_useCustomDocType == value) return;
				_useCustomDocType = value;
				RaisePropertyChanged(nameof(UseCustomDocType));
				RefreshPreview();
			}
		}
		private string _customDocType;
		public string CustomDocType
		{
			get { return _customDocType; }
			set
			{
				if (_customDocType == value) return;
				_customDocType = value;
				RaisePropertyChanged(nameof(CustomDocType));
				RefreshPreview();
			}
		}

		private bool _removeMetaTags;
		public bool RemoveMetaTags
		{
			get { return _removeMetaTags; }
			set
			{
				if (_removeMetaTags == value) return;
				_removeMetaTags = value;
				RaisePropertyChanged(nameof(RemoveMetaTags));
				RefreshPreview();
			}
		}
		#endregion

		#region Timezone and Decimal Character
		public IList<TimeZoneInfo> TimeZones { get; set; }

		private TimeZoneInfo _selectedTimeZone;
		public TimeZoneInfo SelectedTimeZone
		{
			get { return _selectedTimeZone; }
			// Unlike the doctype and decimal settings, a time zone change notifies bindings but
			// does not refresh the preview.
			set { SetProperty(ref _selectedTimeZone, value); }
		}

		private int _selectedDecimalPointCharacter;
		public int SelectedDecimalPointCharacter
		{
			get { return _selectedDecimalPointCharacter; }
			set
			{
				if (_selectedDecimalPointCharacter == value) return;
				_selectedDecimalPointCharacter = value;
				RaisePropertyChanged(nameof(SelectedDecimalPointCharacter));
				RefreshPreview();
			}
		}
		#endregion

		#region Maximum Fields Per Table
		/// <summary>
		/// Accepts 80 to 300. Save falls back to 100 when there is no validated value.
		/// </summary>
		public ValidatingNumericSettingViewModel<int> MaxFieldsPerTable { get; } = new ValidatingNumericSettingViewModel<int>(default, 80, 300, true);
		#endregion

		#region Advanced Page Formatting
		public DelegateCommand AdvancedPageFormattingCommand { get; }
		public StudySettingsPageFormattingWindowViewModel AdvancedPageFormattingViewModel { get; set; }
		/// <summary>
		/// Edits a clone so that cancelling leaves the current page formatting untouched. Only a
		/// true dialog result swaps in the clone and refreshes the preview. Any exception closes
		/// the window if it was created, then shows the message instead of letting the exception
		/// propagate.
		/// </summary>
		private void AdvancedPageFormattingExecute()
		{
			StudySettingsPageFormattingWindow window = null;
			try
			{
				var vmClone = AdvancedPageFormattingViewModel.Clone();

				window = new StudySettingsPageFormattingWindow
				{
					DataContext = vmClone
				};
				var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(window);
				if (dialogResult == true)
				{
					AdvancedPageFormattingViewModel = vmClone;
					RefreshPreview();
				}
			}
			catch (Exception e)
			{
				window?.Close();
				LighthouseApplicationSingleton.Instance.DialogService.Present($"The following error occurred: {e.Message}");
			}
		}
		#endregion

		public static StudySettingsAdditionalSettingsControlViewModel Create(FormatSettings formatSettings, ServerSettings serverSettings)
		{
			var timeZones = TimeZoneInfo.GetSystemTimeZones();
			// The initializer runs each setter, so any refreshing setter whose value differs from
			// its default also calls RefreshPreview here. If no system zone matches the stored id,
			// the time zone falls back to the local zone. The comma index is chosen unless
			// AllowCommaAsDecimal is false. The nested initializers set Value on the existing
			// get-only validating settings, and MaxDatabaseFields is passed in as text.
			return new StudySettingsAdditionalSettingsControlViewModel
			{
				SaveRespondentIpAddress = formatSettings.SaveIpAddress,
				SaveRespondentBrowserOperatingSystem = formatSettings.SaveUserAgent,
				SaveRespondentTimePerPage = formatSettings.SaveTimePerPage,
				DisableBrowserBack = formatSettings.DisableBrowserBackButton,
				RequireModernBrowsers = formatSettings.RequireModernBrowsers,
				UseCustomDocType = formatSettings.UseCustomHtmlDocType,
				CustomDocType = formatSettings.CustomDocType,
				RemoveMetaTags = formatSettings.RemoveMetaTags,
				TimeZones = timeZones,
				SelectedTimeZone = timeZones.SingleOrDefault(tz => tz.Id == formatSettings.TimeZoneId) ?? TimeZoneInfo.Local,
				SelectedDecimalPointCharacter = formatSettings.AllowCommaAsDecimal != false ? CommaDecimalCharacterIndex : PeriodDecimalCharacterIndex,
				AdvancedPageFormattingViewModel = new StudySettingsPageFormattingWindowViewModel(formatSettings),
				RespondentNumberStart =
				{
					Value = serverSettings.RespNumStart
				},
				MaxFieldsPerTable = 
				{
					Value = serverSettings.MaxDatabaseFields.ToString()
				}
			};
		}

		/// <summary>
		/// Needs SelectedTimeZone and AdvancedPageFormattingViewModel to be set, as Create does;
		/// the page formatting view model writes its own fields last.
		/// </summary>
		public static void Save(StudySettingsAdditionalSettingsControlViewModel vm, FormatSettings formatSettings, ServerSettings serverSettings)
		{
			formatSettings.SaveIpAddress = vm.SaveRespondentIpAddress;
			formatSettings.SaveUserAgent = vm.SaveRespondentBrowserOperatingSystem;
			formatSettings.SaveTimePerPage = vm.SaveRespondentTimePerPage;
			formatSettings.DisableBrowserBackButton = vm.DisableBrowserBack;
			formatSettings.RequireModernBrowsers = vm.RequireModernBrowsers;
			formatSettings.UseCustomHtmlDocType = vm.UseCustomDocType;
			formatSettings.CustomDocType = vm.CustomDocType;
			formatSettings.RemoveMetaTags = vm.RemoveMetaTags;
			formatSettings.TimeZoneId = vm.SelectedTimeZone.Id;
			// True only for the comma index, so index 0 saves false.
			formatSettings.AllowCommaAsDecimal = vm.SelectedDecimalPointCharacter == CommaDecimalCharacterIndex;

			var respNumStart = vm.RespondentNumberStart.ValidatedValue;
			// For example, a validated 1000 is written as "1000"; with no valid value, an empty
			// string is written.
			serverSettings.RespNumStart = respNumStart.HasValue ? respNumStart.Value.ToString() : string.Empty;
			var maxFieldsPerTable = vm.MaxFieldsPerTable.ValidatedValue;
			// The fallback of 100 lies inside the accepted range of 80 to 300.
			serverSettings.MaxDatabaseFields = maxFieldsPerTable.HasValue ? maxFieldsPerTable.Value : 100;

			vm.AdvancedPageFormattingViewModel.Save(formatSettings);
		}
	}
}
