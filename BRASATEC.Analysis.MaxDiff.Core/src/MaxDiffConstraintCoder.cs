/*
 * Turns item-pair constraints into two-element int arrays, one per input constraint and in input
 * order. Any pair that names the reference item is recoded to keep only the other item, paired
 * with int.MinValue or int.MaxValue depending on which side the reference was on.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.MaxDiff.Core
{
    public static class MaxDiffConstraintCoder
    {
        public static int[][] Code(IList<MaxDiffConstraint> constraints, int itemCount, MaxDiffAnchorMethod anchorMethod)
        {
            var codedConstraints = new List<int[]>();
            foreach (var c in constraints)
            {
                // With no anchor the reference is the last design item, itemCount - 1; with any
                // anchor it is index itemCount, one past the items. For example, with itemCount 5
                // and no anchor, (4, 2) becomes [2, int.MinValue] and (2, 4) becomes [2,
                // int.MaxValue].
                if (anchorMethod == MaxDiffAnchorMethod.None)
                {
                    // Recode constraints involving the last item in the design.
                    if (c.ItemA == itemCount - 1)
                    {
                        // A pair naming the reference on both sides takes this first branch.
                        codedConstraints.Add(new[] { c.ItemB, int.MinValue });
                    }
                    else if (c.ItemB == itemCount - 1)
                    {
                        codedConstraints.Add(new[] { c.ItemA, int.MaxValue });
                    }
                    else
                    {
                        codedConstraints.Add(new[] { c.ItemA, c.ItemB });
                    }
                }
                else
                {
                    // Recode constraints involving the "constant" item.
                    if (c.ItemA == itemCount)
                    {
                        codedConstraints.Add(new[] { c.ItemB, int.MinValue });
                    }
                    else if (c.ItemB == itemCount)
                    {
                        codedConstraints.Add(new[] { c.ItemA, int.MaxValue });
                    }
                    else
                    {
                        codedConstraints.Add(new[] { c.ItemA, c.ItemB });
                    }
                }
            }

            return codedConstraints.ToArray();
        }
    }
}
