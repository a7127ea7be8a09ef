/*
 * Holds the product version as compile-time constants, deriving a four-part revision string and a
 * display name from it.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BRASATEC.ZaldeVia.AssemblyInfo
{
    public class AssemblyConstants
    {
        public const string Version = "9.14.2";
        public const string VersionWithRevision = Version + ".0";
        public const string ProductAndVersion = "Lighthouse Studio " + Version;
    }
}
