/*
 * Copies format and server settings into the additional settings view model and back again. Create
 * turns stored values into UI state, mapping the time zone id to a system zone and the comma flag
 * to a list index. Save reverses each mapping, filling in defaults where the view model holds no
 * valid number, and then lets the page formatting view model write its own part.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

using StudySettings.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;

using Prism.Events;


public static class StudySettingsAdditionalSettingsControlViewModelHelpers
{
    /// <summary>
    /// Indexes of the decimal character choice in the view model. Create and Save must agree on
    /// them, so period is 0 and comma is 1.
    /// </summary>
    private const int _periodDecimalCharacterIndex = 0;
    private const int _commaDecimalCharacterIndex = 1;

    public static StudySettingsAdditionalSettingsControlViewModel Create(FormatSettings formatSettings,
        ServerSettings serverSettings, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // The same list is shown as TimeZones and searched for the stored id. If nothing matches,
        // including when the stored id is null, the local zone is selected, so SelectedTimeZone
        // never starts out null.
        IList<TimeZoneInfo> timeZones = TimeZoneInfo.GetSystemTimeZones();
        // Only an explicit false for AllowCommaAsDecimal picks the period index. True, or no value
        // if the flag is nullable, picks the comma index.
        return new StudySettingsAdditionalSettingsControlViewModel(eventAggregator, dialogService)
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
            SelectedTimeZone = timeZones.SingleOrDefault(tz => tz.Id == formatSettings.TimeZoneId) ??
                               TimeZoneInfo.Local,
            SelectedDecimalPointCharacter = formatSettings.AllowCommaAsDecimal != false
                ? StudySettingsAdditionalSettingsControlViewModelHelpers._commaDecimalCharacterIndex
                : StudySettingsAdditionalSettingsControlViewModelHelpers._periodDecimalCharacterIndex,
            AdvancedPageFormattingViewModel =
                new StudySettingsPageFormattingWindowViewModel(eventAggregator, dialogService, formatSettings),
            RespondentNumberStart =
            {
                Value = serverSettings.RespNumStart,
            },
            MaxFieldsPerTable =
            {
                Value = serverSettings.MaxDatabaseFields.ToString(),
            },
        };
    }

    public static void Save(StudySettingsAdditionalSettingsControlViewModel vm, FormatSettings formatSettings,
        ServerSettings serverSettings)
    {
        formatSettings.SaveIpAddress = vm.SaveRespondentIpAddress;
        formatSettings.SaveUserAgent = vm.SaveRespondentBrowserOperatingSystem;
        formatSettings.SaveTimePerPage = vm.SaveRespondentTimePerPage;
        formatSettings.DisableBrowserBackButton = vm.DisableBrowserBack;
        formatSettings.RequireModernBrowsers = vm.RequireModernBrowsers;
        formatSettings.UseCustomHtmlDocType = vm.UseCustomDocType;
        formatSettings.CustomDocType = vm.CustomDocType;
        formatSettings.RemoveMetaTags = vm.RemoveMetaTags;
        // SelectedTimeZone is dereferenced here, which relies on Create having set it.
        formatSettings.TimeZoneId = vm.SelectedTimeZone.Id;
        formatSettings.AllowCommaAsDecimal = vm.SelectedDecimalPointCharacter ==
                                             StudySettingsAdditionalSettingsControlViewModelHelpers
                                                 ._commaDecimalCharacterIndex;
        // A respondent start that does not validate is saved as an empty string, and a field count
        // that does not validate falls back to 100.
        int? respNumStart = vm.RespondentNumberStart.ValidatedValue;
        serverSettings.RespNumStart = respNumStart.HasValue ? respNumStart.Value.ToString() : string.Empty;
        serverSettings.MaxDatabaseFields = vm.MaxFieldsPerTable.ValidatedValue ?? 100;
        vm.AdvancedPageFormattingViewModel.Save(formatSettings);
    }
}
