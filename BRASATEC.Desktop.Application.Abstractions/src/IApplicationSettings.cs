/*
 * Contract for culture, update-check mode and named settings; Load and Save take an
 * IUserInteraction and report success as a bool.
 */
using System.Globalization;

namespace BRASATEC.Desktop.Application.Abstractions;
public interface IApplicationSettings
{
    CultureInfo CurrentCulture { get;set; }
    VersionCheckOptions UpdateCheckOption { get; set; }

    bool Load(IUserInteraction userInteraction);
    bool Save(IUserInteraction userInteraction);
    object GetSetting(string strSettingName);
}
