/*
 * Describes one requested base clustering: a method, a group count, and an optional k-means start
 * strategy or hierarchical linkage. Entries are immutable and compare by value, so two entries
 * with the same four values are equal and hash alike.
 */
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;
using System;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    public class EnsemblePortfolioEntry : IEquatable<EnsemblePortfolioEntry>
    {
        public EnsemblePortfolioEntry(
            EnsemblePortfolioClusteringMethod method,
            int requestedGroupCount,
            KMeansStartStrategy? kmeansStartStrategy = null,
            HierarchicalLinkageMethod? linkageMethod = null)
        {
            Method = method;
            RequestedGroupCount = requestedGroupCount;
            KMeansStartStrategy = kmeansStartStrategy;
            LinkageMethod = linkageMethod;
        }

        public EnsemblePortfolioClusteringMethod Method { get; }

        public int RequestedGroupCount { get; }

        public KMeansStartStrategy? KMeansStartStrategy { get; }

        public HierarchicalLinkageMethod? LinkageMethod { get; }

        /// <summary>
        /// The copy holds the same four values, so it is equal to the source.
        /// </summary>
        public EnsemblePortfolioEntry Clone()
        {
            return new EnsemblePortfolioEntry(Method, RequestedGroupCount, KMeansStartStrategy, LinkageMethod);
        }

        /// <summary>
        /// All four values must match. A null start strategy differs from an explicit one even when
        /// ToPortfolioSettings would later resolve both to the same default.
        /// </summary>
        public bool Equals(EnsemblePortfolioEntry other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Method == other.Method
                   && RequestedGroupCount == other.RequestedGroupCount
                   && KMeansStartStrategy == other.KMeansStartStrategy
                   && LinkageMethod == other.LinkageMethod;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EnsemblePortfolioEntry);
        }

        /// <summary>
        /// Combines the fields with a 17/23 multiply-and-add inside unchecked, so overflow wraps
        /// instead of throwing; each null optional adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 17;
                hashCode = (hashCode * 23) + Method.GetHashCode();
                hashCode = (hashCode * 23) + RequestedGroupCount.GetHashCode();
                hashCode = (hashCode * 23) + (KMeansStartStrategy?.GetHashCode() ?? 0);
                return (hashCode * 23) + (LinkageMethod?.GetHashCode() ?? 0);
            }
        }
    }
}
