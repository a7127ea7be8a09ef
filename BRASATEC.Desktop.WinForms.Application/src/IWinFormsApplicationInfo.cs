/*
 * Read-only description of a WinForms application: its identity, license product code, version,
 * help and manual locations, and splash screen image and items.
 */
using System.Drawing;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.WinForms.Application
{
    public interface IWinFormsApplicationInfo
    {
        string AppID { get; }
        ProductCode LicenseProductCode { get; }
        string Name { get; }
        string ShortName { get; }
        System.Version VersionInfo { get; }
        string HelpFile { get; }
        string ManualFile { get; }
        string HelpBaseTopic { get; }
        string AppSettingsHelpTopic { get; }
        Image SplashBackground { get; }
        SplashInfoItem[] SplashInfo { get; }
    }
}
