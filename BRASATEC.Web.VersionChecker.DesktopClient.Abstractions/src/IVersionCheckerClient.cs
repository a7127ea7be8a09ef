/*
 * Declares the asynchronous call a desktop client uses to check a named product at a given version
 * for updates.
 */
using System;
using System.Threading.Tasks;
using BRASATEC.Web.Shared.Response.Abstractions;

namespace BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

public interface IVersionCheckerClient
{
    Task<ApiResponse<VersionCheckResponse>> CheckForUpdateAsync(string productName, Version productVersion);
}
