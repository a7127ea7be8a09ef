/*
 * Binary tree node for the clustering merge history: a node with no children is a leaf naming one
 * record, while an inner node links the two subtrees that were joined, the distance at which they
 * joined, and how many records lie beneath it.
 */
using System.Collections;
using System.Collections.Generic;

using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Mathematics;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    public class DendrogramNode
    {
        public DendrogramNode Left { get; set; }

        public DendrogramNode Right { get; set; }

        public string RecordId { get; set; }

        public double MergeDistance { get; set; }

        public int Count { get; set; }

        public bool IsLeaf
        {
            get
            {
                return Left == null && Right == null;
            }
        }

        /// <summary>
        /// Walks the subtree depth-first, left before right, and yields only leaf ids; each nested
        /// level adds one iterator, so yielding an id costs work proportional to its depth.
        /// </summary>
        public IEnumerable<string> GetAllRecordIds()
        {
            if (IsLeaf)
            {
                yield return RecordId;
            }
            else
            {
                if (Left != null)
                {
                    foreach (string record in Left.GetAllRecordIds())
                    {
                        yield return record;
                    }
                }

                if (Right != null)
                {
                    foreach (string record in Right.GetAllRecordIds())
                    {
                        yield return record;
                    }
                }
            }
        }
    }
}
