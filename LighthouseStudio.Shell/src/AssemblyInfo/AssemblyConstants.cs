/*
 * Holds the product version as plain text, in three-part, four-part and product-name forms.
 */
namespace AssemblyInfo
{
    public class AssemblyConstants
    {
        public const string Version = "9.7.1";
        public const string VersionWithRevision = "9.7.1.0";
        public const string ProductAndVersion = "Lighthouse Studio 9.7.1";
    }
}
