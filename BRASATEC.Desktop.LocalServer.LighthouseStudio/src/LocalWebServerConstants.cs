using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.LocalServer.LighthouseStudio;

/// <summary>
/// Holds any constants that are used throughout the Local Web Server for LHS.
/// </summary>
[ExcludeFromCodeCoverage]
public static class LocalWebServerConstants
{
    /// <summary>
    /// The saved name of the preview library folder.
    /// </summary>
    public const string PreviewLibraryFolderName = "LibraryPreview";

    /// <summary>
    /// The starting recommended port number to use.
    /// </summary>
    public const int StartingRecommendedPortNumber = 45000;

    /// <summary>
    /// The ending recommended port number to use.
    /// </summary>
    public const int EndingRecommendedPortNumber = 48000;

    /// <summary>
    /// The maximum number of times to retry binding to a port if it is already in use.
    /// </summary>
    public const int MaximumBindAttempts = 10;
}
