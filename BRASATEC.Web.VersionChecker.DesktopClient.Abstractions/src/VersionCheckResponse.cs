/*
 * Holds the result of an update check: an optional update entry, the latest version entry, and
 * three optional link strings.
 */
using System.Diagnostics.CodeAnalysis;
namespace BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

[ExcludeFromCodeCoverage]
public class VersionCheckResponse
{
    public VersionInfoModel? Update { get; set; }
    public string? HistoryLink { get; set; }
    public string? DownloadLink { get; set; }
    public VersionInfoModel? Latest { get; set; }
    public string? LatestInstallerUrl { get; set; }
}
