using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff
{
    public class Constraint
    {
        public int ItemA { get; set; }
        public int ItemB { get; set; }
        public Constraint() { }
    }

    public static class ConstraintCoder
    {
        public static int[][] Code(IEnumerable<Constraint> constraints, int itemcount, AnchorMethod anchor)
        {
            List<int[]> clauses = new List<int[]>();
            foreach (var constraint in constraints)
            {
                // Under Constant anchoring the anchor is the last item, index itemcount-1.
                // Otherwise it takes the index just past the items, itemcount.
                if (anchor == AnchorMethod.Constant)
                {
                    if (constraint.ItemA == itemcount - 1) //The anchor is item A - we want item B to be less than the theoretical -infinity
                    {
                        clauses.Add(new int[] { constraint.ItemB, Int32.MinValue });
                    }
                    else if (constraint.ItemB == itemcount - 1)//the anchor is item B - we want item a to be greater that +infinity
                    {
                        clauses.Add(new int[] { constraint.ItemA, Int32.MaxValue });
                    }
                    else
                    {
                        clauses.Add(new int[] { constraint.ItemA, constraint.ItemB });
                    }
                }
                else
                {
                    if (constraint.ItemA == itemcount) //The anchor is item A - we want item B to be less than the theoretical -infinity
                    {
                        clauses.Add(new int[] { constraint.ItemB, Int32.MinValue });
                    }
                    else if (constraint.ItemB == itemcount)//the anchor is item B - we want item a to be greater that +infinity
                    {
                        clauses.Add(new int[] { constraint.ItemA, Int32.MaxValue });
                    }
                    else
                    {
                        clauses.Add(new int[] { constraint.ItemA, constraint.ItemB });
                    }
                }
            }

            return clauses.ToArray();
        }
    }
}
