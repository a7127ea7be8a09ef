/*
 * Declares a contract for an indexed list of constraints of three kinds: level, linear-zero and
 * two-linears. Each kind can be read as an object or into ref variables, replaced at an index, or
 * appended from plain values. Any Constraint can also be added or removed directly.
 */
namespace BRASATEC.Data.CBC
{
    public interface IConstraintInfo
    {
        int ConstraintCount { get; }
        Constraint[] Constraints { get; }

        /// <summary>
        /// Reports which of the kinds sits at an index, so the caller can pick the matching typed
        /// getter.
        /// </summary>
        ConstraintType GetConstraintType(int idx);

        LevelConstraint GetLevelConstraint(int idx);
        /// <summary>
        /// Writes the stored values into the caller's variables instead of returning a
        /// LevelConstraint object.
        /// </summary>
        void GetLevelConstraint(int idx, ref int iAtt, ref int iLev1, ref int iLev2);
        bool SetLevelConstraint(int idx, int iAtt, int iLev1, int iLev2);
        bool AddLevelConstraint(int iAtt, int iLev1, int iLev2);

        LinearZeroConstraint GetLinearZeroConstraint(int idx);
        void GetLinearZeroConstraint(int idx, ref int iAtt, ref ConstraintComparator comparator);
        bool SetLinearZeroConstraint(int idx, int iAtt, ConstraintComparator comparator);
        bool AddLinearZeroConstraint(int iAtt, ConstraintComparator comparator);

        TwoLinearsConstraint GetTwoLinearsConstraint(int idx);
        void GetTwoLinearsConstraint(int idx, ref int iAtt1, ref ConstraintComparator comparator, ref int iAtt2);
        bool SetTwoLinearsConstraint(int idx, int iAtt1, ConstraintComparator comparator, int iAtt2);
        bool AddTwoLinearsConstraint(int iAtt1, ConstraintComparator comparator, int iAtt2);

        bool AddConstraint(Constraint con);
        bool RemoveConstraint(int idx);
    }
}
