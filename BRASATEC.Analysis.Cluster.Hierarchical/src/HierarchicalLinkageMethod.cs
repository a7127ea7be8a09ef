/*
 * Names the four linkage methods hierarchical clustering can use.
 */
namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    public enum HierarchicalLinkageMethod
    {
        Single,
        Complete,
        Average,
        Wards
    }
}
