using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Extensions to the version type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class VersionExtensions
    {
        /// <summary>
        /// Formats the Version according to the immediate major/minor is a 1.5 standard.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="separator">The separator between the components.</param>
        /// <param name="includeBuild">Whether or not to include the build.</param>
        /// <param name="includeRevision">Whether or not to include the revision.</param>
        /// <param name="includeSuffix">Whether or not to include the suffix.</param>
        /// <returns>A string representation of the version (i.e. 1.5).</returns>
        public static string FormatAsString(this Version version, char separator = '.', bool includeBuild = true, bool includeRevision = false, bool includeSuffix = false)
        {
            // The separator is placed between every part, including the optional build and
            // revision.
            StringBuilder strb = new StringBuilder($"{version.Major}{separator}{version.Minor}");

            // Optionally add build
            if (includeBuild)
            { strb.Append($"{separator}{version.Build}"); }

            // Optionally add revision
            if (includeRevision)
            { strb.Append($"{separator}{version.Revision}"); }

            // Optionally add suffix
            if (includeSuffix)
            { strb.Append(" " + version.GetSuffix()); }

            return strb.ToString();
        }

        /// <summary>
        /// Gets the version suffix from the attribute defined in the project.
        /// </summary>
        /// <param name="version">The version to interogate.</param>
        /// <returns>The version suffix, or null when none is found.</returns>
        public static string GetSuffix(this Version version)
        {
            // The suffix comes from the entry assembly, not from the version passed in. The entry
            // assembly can be null, for example under some test hosts.
            string informationalVersion = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;

            // Version.ToString includes only the parts that were set. For example, "1.2.3" matches
            // an informational version "1.2.3-beta+abc" and leaves "-beta+abc".
            string strFull = version.ToString();

            // For suffixes, we can optionally use project properties to configure it.  Then we can use the
            // <InformationalVersion></InformationalVersion> in the project which we'll read like this and
            // parse out the suffix (it will have the entire string)
            if (!string.IsNullOrEmpty(informationalVersion) &&
                informationalVersion.StartsWith(strFull) &&
                informationalVersion.Length > strFull.Length)
            {
                // Get the rest of the build
                string suffix = informationalVersion.Substring(strFull.Length);
                // A leading hyphen is dropped, so "-beta" becomes "beta".
                if (suffix.StartsWith("-")) { suffix = suffix.Substring(1); }

                // Sometimes a plus is appended (it should be after the .NET core version number), taking care of that here.
                var plus = suffix.IndexOf('+');
                // Text from "+" onward is build metadata and is cut off, so "beta+abc" becomes
                // "beta".
                if (plus > -1) { suffix = suffix.Substring(0, plus); }

                return suffix;
            }

            // Null when none found
            return null;
        }
    }
}
