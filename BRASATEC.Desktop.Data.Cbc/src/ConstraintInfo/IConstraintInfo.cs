/*
 * Declares the operations for reading and editing an indexed list of level, linear-zero and
 * two-linears constraints. Getters take zero-based attribute and level indices, and setters and
 * adders take zero-based values as well. The bool returned by each Set, Add and Remove method
 * reports whether the implementation is dirty.
 */
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Desktop.Data.Cbc.ConstraintInfo
{
    public interface IConstraintInfo
    {
        int ConstraintCount { get; }
        /// <summary>
        /// Read-only here; the implementation also offers a setter and returns a copy.
        /// </summary>
        CbcConstraint[] Constraints { get; }
        CbcConstraintType GetConstraintType(int idx);
        CbcLevelConstraint GetLevelConstraint(int idx);
        /// <summary>
        /// The ref overloads return the constraint's values through their parameters instead of
        /// returning the constraint object.
        /// </summary>
        void GetLevelConstraint(int idx, ref int iAtt, ref int iLev1, ref int iLev2);
        bool SetLevelConstraint(int idx, int iAtt, int iLev1, int iLev2);
        bool AddLevelConstraint(int iAtt, int iLev1, int iLev2);
        CbcLinearZeroConstraint GetLinearZeroConstraint(int idx);
        void GetLinearZeroConstraint(int idx, ref int iAtt, ref CbcConstraintComparator comparator);
        bool SetLinearZeroConstraint(int idx, int iAtt, CbcConstraintComparator comparator);
        bool AddLinearZeroConstraint(int iAtt, CbcConstraintComparator comparator);
        CbcTwoLinearsConstraint GetTwoLinearsConstraint(int idx);
        void GetTwoLinearsConstraint(int idx, ref int iAtt1, ref CbcConstraintComparator comparator, ref int iAtt2);
        bool SetTwoLinearsConstraint(int idx, int iAtt1, CbcConstraintComparator comparator, int iAtt2);
        bool AddTwoLinearsConstraint(int iAtt1, CbcConstraintComparator comparator, int iAtt2);
        bool AddConstraint(CbcConstraint con);
        bool RemoveConstraint(int idx);
    }
}
