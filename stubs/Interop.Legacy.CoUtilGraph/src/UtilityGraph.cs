// Stand-in for the COM utility-graph component's interop type UtilityGraph (the interop assembly is not available
// here). Nothing implements it: the object only comes from the installed COM component, created by CLSID.
namespace Interop.Legacy.CoUtilGraph
{
    /// <summary>
    /// The utility graph (analysis reporting) component; its members are those of IUtilityGraph.
    /// </summary>
    public interface UtilityGraph : BRASATEC.Analysis.LegacyHb.IUtilityGraph
    {
    }
}
