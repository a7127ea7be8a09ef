/*
 * Extends provider info (name, utility type, fit flag) with a file filter string.
 */
namespace BRASATEC.Analysis.Utilities.Abstractions
{
    public interface IUtilityProviderFileInfo : IUtilityProviderInfo
    {
        string FileFilter { get; }
    }
}
