/*
 * Pairs a version number with a text description; either one may be null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

[ExcludeFromCodeCoverage]
public class VersionInfoModel
{
    public Version? Version { get; set; }
    public string? Description { get; set; }
}
