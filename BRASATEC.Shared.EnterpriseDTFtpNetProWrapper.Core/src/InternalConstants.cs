/*
 * Holds the fixed values shared by the connection classes: license strings, default ports per
 * protocol, an FTP reply code, and path helpers.
 */
namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core;

internal static class InternalConstants
{
	public const string LicenseKey = "LICENSE-KEY-PLACEHOLDER";
	public const string LicenseOwner = "LICENSE-OWNER-PLACEHOLDER";

	public const int DefaultSftpPort = 22;
	public const int DefaultFtpPort = 21;
	public const int DefaultFtpsImplicitPort = 990;
	/// <summary>
	/// Explicit FTPS shares port 21 with plain FTP; only implicit FTPS uses a separate default.
	/// </summary>
	public const int DefaultFtpsExplicitPort = 21;
	public const string FtpSuccessReturnCode = "200";
	/// <summary>
	/// Contains the two pseudo-entries "." and "..".
	/// </summary>
	public static readonly string[] DirectoryFilter = [".", ".."];
	public const string RemotePathSlash = "/";
}
