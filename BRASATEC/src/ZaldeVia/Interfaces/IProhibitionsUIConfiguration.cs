/*
 * Read-only settings that turn prohibition editor tabs and options on or off, give a help id for
 * the prohibited-pairs tab, and cap concepts per task.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IProhibitionsUIConfiguration
    {
        bool AdvancedTab { get; }
        bool AllowProhibitAllLevels { get; }
        bool NullLevelsTab { get; }
        string ProhibitedPairsTabHelpId { get; }
        int MaxConceptsPerTask { get; }
        bool AllowProhibitionsInvalidateDesignFile { get; }
    }
}
