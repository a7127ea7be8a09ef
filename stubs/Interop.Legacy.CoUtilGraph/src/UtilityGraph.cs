// Stand-in for the COM utility-graph component's interop type UtilityGraph (the interop assembly is not available
// here). UtilityGraphClass, a plain stand-in that draws nothing, implements it.
namespace Interop.Legacy.CoUtilGraph
{
    /// <summary>
    /// The utility graph (analysis reporting) component; its members are those of IUtilityGraph.
    /// </summary>
    public interface UtilityGraph : BRASATEC.Analysis.LegacyHb.IUtilityGraph
    {
    }
}
