/*
 * Update-check modes held by IApplicationSettings.UpdateCheckOption, numbered from zero in
 * declaration order.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public enum VersionCheckOptions
{
    Latest,
    Update,
    Disable,
    CheckPopup,
    CheckBar,
    OncePerInstall,
    OncePerWindowsSession
};
