/*
 * Flags and limits that a prohibitions UI reads; the invalidation check takes a WPF Window.
 */
using System.Windows;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IProhibitionsUIUser
    {
        bool AdvancedTab { get; }
        bool AllowProhibitAllLevels { get; }
        bool NullLevelsTab { get; }
        string PairsTabHelpId { get; }
        int MaxConceptsPerTask { get; }
        bool AllowProhibitionsInvalidateDesignFile(Window w);
    }
}
