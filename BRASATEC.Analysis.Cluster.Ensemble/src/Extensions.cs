/*
 * Converts a group membership into a rows-by-groups 0/1 matrix. Example: memberships 0, 2, -1 with
 * three groups give rows 1 0 0, 0 0 1 and all zeros, because a negative value leaves its row
 * unset.
 */
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    internal static class Extensions
    {
        public static double[,] DummyCode(this GroupMembership groupMembership)
        {
            var initialValues = (int[])groupMembership;

            var values = new double[initialValues.Length, groupMembership.GroupCount];
            for (var row = 0; row < initialValues.Length; row++)
            {
                if (initialValues[row] >= 0)
                {
                    values[row, initialValues[row]] = 1.0;
                }
            }
            return values;
        }
    }
}
